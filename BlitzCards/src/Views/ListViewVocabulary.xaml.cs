/*
 * Vocabulary list that exposes its ListBox as the items view, runs the main view model's EditCard
 * command when an item is clicked, and makes each wheel tick scroll one line. The ScrollViewer for
 * that is looked up once the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Input;

using BlitzFramework.Helpers;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for ListViewVocabulary.xaml
    /// </summary>
    public partial class ListViewVocabulary : UserControl, BlitzCards.Views.Components.IItemsView
    {
        #region Private Variables

        ScrollViewer itemsViewScrollViewer;

        #endregion

        #region Constructors

        public ListViewVocabulary()
        {
            Loaded += new RoutedEventHandler(ListViewVocabulary_Loaded);
            InitializeComponent();
        }

        #endregion

        #region ListBox View

        void ListViewVocabulary_Loaded(object sender, RoutedEventArgs e)
        {
            itemsViewScrollViewer = ItemsView.GetScrollViewer();
        }        

        public ItemsControl ItemsView
        {
            get { return ListBox; }
        }

        /// <summary>
        /// Assumes DataContext is a MainViewModel; the command is executed with a null parameter.
        /// </summary>
        void ItemClicked(object sender, RoutedEventArgs e)
        {
            ((BlitzCards.ViewModels.MainViewModel)DataContext).EditCard.Execute(null);            
        }

        #endregion

        #region Listbox Events

        /// <summary>
        /// Intercepts the Preview Mouse Wheel event, so that only one item is scrolled per tick.
        /// </summary>
        void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Until Loaded has cached the ScrollViewer, the event is left unhandled and the list
            // scrolls normally.
            if (itemsViewScrollViewer != null)
            {
                // A positive Delta means the wheel moved away from the user, so a notch reporting
                // 120 gives one LineUp, while zero or negative gives LineDown.
                if (e.Delta > 0)
                {
                    itemsViewScrollViewer.LineUp();
                }
                else
                {
                    itemsViewScrollViewer.LineDown();
                }
                e.Handled = true;
            }
        }

        #endregion
    }
}
