/*
 * A WindowViewBase window whose content comes entirely from its XAML markup.
 */
using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    public partial class PropertiesView : WindowViewBase
    {
        public PropertiesView()
        {
            InitializeComponent();
        }
    }
}
