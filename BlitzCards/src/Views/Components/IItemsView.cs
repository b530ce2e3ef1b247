/*
 * Contract for views that expose their ItemsControl through the ItemsView property.
 */
using System.Windows.Controls;

namespace BlitzCards.Views.Components
{
    public interface IItemsView
    {
        ItemsControl ItemsView { get; }
    }
}
