/*
 * Base for controllers that build a view and its view model through abstract factories and link
 * them.
 */
using System.Windows.Controls;

namespace BlitzFramework.Presentation
{
    public abstract class UserControlControllerBase<V, VM> where V : UserControlViewBase where VM : ViewModelBase
    {
        protected V View;
        protected VM ViewModel;

        public abstract VM CreateViewModel();
        public abstract V CreateView();

        public UserControlControllerBase()
        {
            // The factories run inside the base constructor, before any subclass constructor body
            // assigns its fields.
            View = CreateView();
            ViewModel = CreateViewModel();

            View.ViewModel = ViewModel;
        }
    }
}
