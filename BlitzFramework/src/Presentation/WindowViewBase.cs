/*
 * Window whose ViewModel property is its DataContext, so XAML bindings resolve against the view
 * model.
 */
using System.Windows;

namespace BlitzFramework.Presentation
{
    public class WindowViewBase : Window, IView
    {
        public IViewModel ViewModel
        {
            get
            {
                // Throws InvalidCastException if the DataContext holds something that doesn't
                // implement IViewModel; a null DataContext gives null.
                return (IViewModel)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
