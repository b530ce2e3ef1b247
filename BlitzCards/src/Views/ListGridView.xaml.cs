using System.Windows.Controls;
using BlitzCards.Views.Components;

namespace BlitzCards.Views
{
    /// <summary>
    /// The table view of the cards (Interaction logic for ListGridView.xaml).
    /// </summary>
    public partial class ListGridView : UserControl, IItemsView
    {
        public ListGridView()
        {
            InitializeComponent();
        }

        public ItemsControl ItemsView
        {
            get { return ListView; }
        }
    }
}
