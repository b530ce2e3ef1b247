/*
 * Flow-document section that rebuilds its blocks from scratch whenever ItemsSource or ItemTemplate
 * gets a new value, giving each item a fresh copy of the template with the item as data context.
 * Changes inside the same collection don't trigger a rebuild; only assigning the property does.
 */
using System.Collections;
using System.Windows;
using System.Windows.Documents;

namespace BlitzPrint
{
    /// <summary>
    /// A FlowDocument block that shows each item of its ItemsSource with its ItemTemplate.
    /// </summary>
    public class ItemsContent : Section
    {
        /// <summary>
        /// Both properties share OnItemsChanged, so they can be set in either order; content
        /// appears once the second of them is set.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ItemsContent), new PropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ItemsContent), new PropertyMetadata(null, OnItemsChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ItemsContent)d).GenerateContent();
        }

        private void GenerateContent()
        {
            // Clearing first means that setting either property to null empties the section.
            Blocks.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (object item in ItemsSource)
            {
                // LoadContent builds a new element tree for each item, so no element is shared
                // between blocks.
                DependencyObject content = ItemTemplate.LoadContent();
                Block block = content as Block;
                if (block != null)
                {
                    block.DataContext = item;
                    Blocks.Add(block);
                }
                else if (content is FrameworkElement)
                {
                    ((FrameworkElement)content).DataContext = item;
                    // A UI element isn't a Block, so it is wrapped in a BlockUIContainer; template
                    // content of any other kind is dropped.
                    Blocks.Add(new BlockUIContainer((UIElement)content));
                }
            }
        }
    }
}
