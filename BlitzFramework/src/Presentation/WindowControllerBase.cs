/*
 * Creates a window and its view model through the subclass's factory methods, joins them by making
 * the view model the window's data context, and sets the window's owner.
 */
using System.Windows;

namespace BlitzFramework.Presentation
{
    public abstract class WindowControllerBase<V, VM> where V : WindowViewBase where VM : ViewModelBase
    {
        protected V View;
        protected VM ViewModel;

        public abstract VM CreateViewModel();
        public abstract V CreateView();

        public WindowControllerBase(Window owner)
        {
            // These abstract calls run in the base constructor, before the subclass's constructor
            // body, so overrides can't rely on state that body sets.
            View = CreateView();
            ViewModel = CreateViewModel();

            View.ViewModel = ViewModel;
            // A window can't own itself, and a null owner leaves the window unowned.
            if (owner != null && owner != View)
                View.Owner = owner;
        }
    }
}
