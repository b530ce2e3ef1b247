/*
 * Print preview window that, once its XAML is loaded, scales the document viewer so the page width
 * fills the available space.
 */
using System.Windows;
using System.Windows.Controls;

using BlitzFramework.Presentation;
using System.Windows.Controls.Primitives;
using BlitzFramework.Helpers;
using System.Windows.Media.Animation;
using BlitzFramework;

namespace BlitzCards.Views
{
  /// <summary>
  /// Interaction logic for PrintView.xaml
  /// </summary>
  public partial class PrintView : WindowViewBase
  {
    public PrintView()
    {
      InitializeComponent();
      docViewer.FitToWidth();
    }
  }
}
