using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
  /// <summary>
  /// Interaction logic for ImportView.CoboCards.xaml
  /// </summary>
  public partial class ImportCoboCardsView : WindowViewBase
  {
    public ImportCoboCardsView()
    {
      InitializeComponent();
    }
  }
}
