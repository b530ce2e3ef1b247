/*
 * Maps a point in an items control to the data item shown there. The element hit at that point is
 * found, then its visual ancestors are climbed until one is an item container of this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BlitzFramework.Extensions
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// The data item under the given point of the items control, or null.
        /// </summary>
        public static object GetDataFromItemsControl(this ItemsControl source, Point point)
        {
            var element = source.InputHitTest(point) as DependencyObject;
            // The climb stops at the control itself, so a hit on its own frame, on empty space or
            // on nothing at all returns null.
            while (element != null && element != source)
            {
                object data = source.ItemContainerGenerator.ItemFromContainer(element);
                // ItemFromContainer answers UnsetValue for elements that aren't containers of this
                // control.
                if (data != DependencyProperty.UnsetValue)
                    return data;
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }
    }
}
