/*
 * Code-behind for an import window whose constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;
using BlitzFramework.Presentation;
using BlitzFramework.Helpers;

namespace BlitzCards.Views
{
  /// <summary>
  /// Interaction logic for ImportQuizletView.xaml
  /// </summary>
  public partial class ImportQuizletView : WindowViewBase
  {
    public ImportQuizletView()
    {
      InitializeComponent();
    }
  }
}
