/*
 * Window view whose constructor builds its controls from the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using BlitzFramework.Presentation;
using BlitzCards.ViewModels;

namespace BlitzCards.Views
{
    public partial class ImportView : WindowViewBase
    {
        public ImportView()
        {
            // Named XAML controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
