/*
 * Code-behind for the preferences window; the constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using BlitzFramework.Presentation;
using System.Windows.Controls;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for PreferencesView.xaml
    /// </summary>
    public partial class PreferencesView : WindowViewBase
    {
        public PreferencesView()
        {
            InitializeComponent();
        }
    }
}
