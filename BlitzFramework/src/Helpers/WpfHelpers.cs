/*
 * Finds the first ScrollViewer at or below an element by a depth-first search of the visual tree.
 * The element itself is checked first, then each child's whole subtree in child order before the
 * next child.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BlitzFramework.Helpers
{
    public static class WpfHelpers
    {
        /// <summary>
        /// The first ScrollViewer in the visual tree below the element, or null.
        /// </summary>
        public static ScrollViewer GetScrollViewer(this DependencyObject element)
        {
            if (element is ScrollViewer)
                return (ScrollViewer)element;

            // Only visual children are searched, so a ScrollViewer that sits in a template not yet
            // applied isn't found and null is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                ScrollViewer result = GetScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
