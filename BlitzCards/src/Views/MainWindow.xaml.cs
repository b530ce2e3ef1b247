using System.Windows;
using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    /// <summary>
    /// The main window: the menu ribbon, the categories, the cards of the selected category and the
    /// learn, test and puzzle workspace.
    /// </summary>
    public partial class MainWindow : WindowViewBase
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
