/*
 * A registration dialog model whose Key and Name properties raise change notifications for
 * binding.
 */
using BlitzFramework.Presentation;

namespace BlitzCards.ViewModels
{
    public class RegisterViewModel : DialogViewModel
    {
        private string _Key = string.Empty;
        private string _Name = string.Empty;

        public string Key
        {
            get { return _Key; }
            set {
                // Notification fires only when the value actually changes, so setting the same
                // value again triggers no update.
                if(value != _Key)
                {
                    _Key = value;
                    OnPropertyChanged("Key");
                }
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
    }
}
