/*
 * Code-behind for an import window whose constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
  /// <summary>
  /// Interaction logic for ImportFlashcardExchangeView.xaml
  /// </summary>
  public partial class ImportFlashcardExchangeView : WindowViewBase
  {
    public ImportFlashcardExchangeView()
    {
      InitializeComponent();
    }
  }
}
