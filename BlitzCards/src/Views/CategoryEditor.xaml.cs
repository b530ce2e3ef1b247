/*
 * Window view for category editing; its constructor only builds the layout from XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;
using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for CategoryEditor.xaml
    /// </summary>
    public partial class CategoryEditor : WindowViewBase
    {
        public CategoryEditor()
        {
            InitializeComponent();
        }
    }
}
