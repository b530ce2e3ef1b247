/*
 * This base view model raises PropertyChanged for a named property through OnPropertyChanged, but
 * setting ViewTitle raises nothing.
 */
using System.ComponentModel;
namespace BlitzFramework.Presentation {
    public class ViewModelBase : IViewModel, INotifyPropertyChanged {
        public string ViewTitle { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate first stops an unsubscribe on another thread from nulling it
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;

            if(handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
