/*
 * Lists cards in a ListBox, showing each card's front as rich text. Clicking an item runs EditCard
 * on the MainViewModel data context. Each rich-text box is resized toward a 1.2 width-to-height
 * ratio by the same stepping routine the learn view uses. The mouse wheel scrolls one line per
 * notch once the ScrollViewer has been found on Loaded.
 */
using System.Windows.Controls;
using BlitzCards.Views.Components;
using BlitzFramework.Helpers;
using System.Windows;
using BlitzCards.ViewModels;
using System.Windows.Input;

namespace BlitzCards.Views
{
    public partial class ListViewGeneral : UserControl, IItemsView
    {
        public ListViewGeneral()
        {
            // Required to initialize variables
            this.Loaded += ListViewGeneral_Loaded;
            InitializeComponent();
        }

        /// <summary>
        /// Found on Loaded, once the template exists; until then the wheel handler leaves scrolling
        /// to the default.
        /// </summary>
        private ScrollViewer itemsViewScrollViewer;

        private void ListViewGeneral_Loaded(object sender, RoutedEventArgs e)
        {
            itemsViewScrollViewer = WpfHelpers.GetScrollViewer(this.ItemsView);
        }

        public ItemsControl ItemsView
        {
            get
            {
                return this.ListBox;
            }
        }

        /// <summary>
        /// Assumes the DataContext is a MainViewModel; the cast throws otherwise.
        /// </summary>
        private void ItemClicked(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).EditCard.Execute(null);
        }

        private void mainRTB_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var card = e.NewValue as BlitzCards.Data.Card;
            if (card != null)
            {
                ((RichTextBox)sender).Document = GeneralCardEditor.ToDocument(card.Front);
            }
        }

        #region Resizing

        private bool noUpdate;

        /// <summary>
        /// Steps the width from 300 px by factor = height/250 - 1 in up to ten layouts until the
        /// ratio exceeds 1.2. The noUpdate flag skips the resize event its own width change causes.
        /// </summary>
        private void mainRTB_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (noUpdate)
            {
                noUpdate = false;
                return;
            }

            if (e.NewSize.Width / e.NewSize.Height == 1.2)
            {
                return;
            }

            if (e.NewSize.Height != e.PreviousSize.Height && e.NewSize.Width != e.PreviousSize.Width &&
                e.PreviousSize.Height != 0 && e.PreviousSize.Width != 0)
            {
                return;
            }

            var rtb = sender as RichTextBox;
            double factor = rtb.ActualHeight / 250 - 1;

            if (factor == 0)
            {
                // Height exactly 250 gives factor 0, and width 300 is the 1.2 ratio.
                rtb.Width = 300;
                noUpdate = true;
                return;
            }

            for (int i = 1; i < 11; i++)
            {
                rtb.Width = 300 * (1 + 0.1 * i * factor);
                rtb.UpdateLayout();

                if (rtb.Width / rtb.ActualHeight > 1.2)
                {
                    rtb.Width = rtb.ActualHeight * 1.2;
                    break;
                }
            }
            noUpdate = true;
        }
        #endregion

        /// <summary>
        /// Positive Delta means wheel up. Marking the event handled replaces the default scroll
        /// amount with a single line.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (this.itemsViewScrollViewer != null)
            {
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

    }
}
