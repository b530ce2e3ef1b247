/*
 * Base class that raises PropertyChanged for a named property; derived classes call
 * OnPropertyChanged with the changed property's name.
 */
using System.ComponentModel;

namespace BlitzFramework.Presentation
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so an unsubscription between the null check and the call can't
            // leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
