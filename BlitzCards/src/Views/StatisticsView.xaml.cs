/*
 * Code-behind for the statistics window; its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using BlitzFramework.Presentation;


namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for StatisticsView.xaml
    /// </summary>
    public partial class StatisticsView : WindowViewBase
    {
        public StatisticsView()
        {
            InitializeComponent();
        }
    }
}
