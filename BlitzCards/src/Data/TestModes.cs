/*
 * Holds one on/off flag per test mode, and each flag raises a change notification named after its
 * property so the view can bind to it. IsOneSelected reports whether any of the modes it checks is
 * switched on.
 */
using BlitzFramework.Presentation;

namespace BlitzCards.Data
{
    /// <summary>
    /// Holds status about all 5 test modes
    /// </summary>
    public class TestModes : NotifyPropertyChanged
    {
        /// <summary>
        /// Each flag follows the same pattern: store the value, then notify under the exact
        /// property name, which bindings match as a string.
        /// </summary>
        private bool isChooseCorrect;
        public bool IsChooseCorrect
        {
            get
            {
                return isChooseCorrect;
            }
            set
            {
                isChooseCorrect = value;
                OnPropertyChanged("IsChooseCorrect");
            }
        }

        private bool isListen;
        public bool IsListen
        {
            get
            {
                return isListen;
            }
            set
            {
                isListen = value;
                OnPropertyChanged("IsListen");
            }
        }

        private bool isCombine;
        public bool IsCombine
        {
            get
            {
                return isCombine;
            }
            set
            {
                isCombine = value;
                OnPropertyChanged("IsCombine");
            }
        }

        private bool isWriteCorrect;
        public bool IsWriteCorrect
        {
            get
            {
                return isWriteCorrect;
            }
            set
            {
                isWriteCorrect = value;
                OnPropertyChanged("IsWriteCorrect");
            }
        }

        private bool isRecognize;
        public bool IsRecognize
        {
            get
            {
                return isRecognize;
            }
            set
            {
                isRecognize = value;
                OnPropertyChanged("IsRecognize");
            }
        }

        private bool isYesNo;
        public bool IsYesNo
        {
            get
            {
                return isYesNo;
            }
            set
            {
                isYesNo = value;
                OnPropertyChanged("IsYesNo");
            }
        }

        public bool IsOneSelected()
        {
            // Returns true as soon as one of the five listed flags is set; for example, only
            // IsYesNo on gives true, and all of them off gives false.
            return IsChooseCorrect || IsCombine || IsRecognize || IsWriteCorrect || IsYesNo;
        }
    }
}
