/*
 * A UserControl base whose ViewModel property stores the view model in DataContext, so bindings
 * see whatever is assigned.
 */
using System.Windows;
using System.Windows.Controls;

namespace BlitzFramework.Presentation {
    public class UserControlViewBase : UserControl, IView {
        public IViewModel ViewModel {
            get {
                // The cast throws if DataContext holds an object that is not an IViewModel, while
                // null passes through.
                return (IViewModel)this.DataContext;
            }
            set {
                this.DataContext = value;
            }
        }
    }
}
