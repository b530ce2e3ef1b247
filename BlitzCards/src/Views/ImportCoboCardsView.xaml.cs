using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
  /// <summary>
  /// Interaction logic for ImportCoboCardsView.xaml
  /// </summary>
  public partial class ImportCoboCardsView : WindowViewBase
  {
    public ImportCoboCardsView()
    {
      InitializeComponent();
    }
  }
}
