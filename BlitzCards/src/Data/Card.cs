/*
 * Holds one card's data as bindable properties. Each setter stores the value and then raises a
 * change notification under the property's name, even when the value has not changed. Clone gives
 * a copy that Helpers.SwitchAndCloneDirection can change without touching the stored card.
 */
using System;
using BlitzFramework.Presentation;

namespace BlitzCards.Data
{
    /// <summary>
    /// One card: a title, a front, a back (XAML for general cards, plain text for vocabulary cards),
    /// an optional picture and optional mp3 audio.
    /// </summary>
    public class Card : NotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Each new card gets a fresh GUID string. XmlManager's Open replaces it with the ID stored
        /// in the file.
        /// </summary>
        private string id = Guid.NewGuid().ToString();
        public string ID
        {
            get { return id; }
            set { id = value; OnPropertyChanged("ID"); }
        }

        private string header;
        public string Header
        {
            get { return header; }
            set { header = value; OnPropertyChanged("Header"); }
        }

        private string front;
        public string Front
        {
            get { return front; }
            set { front = value; OnPropertyChanged("Front"); }
        }

        private string back;
        public string Back
        {
            get { return back; }
            set { back = value; OnPropertyChanged("Back"); }
        }

        private byte[] picture;
        public byte[] Picture
        {
            get { return picture; }
            set { picture = value; OnPropertyChanged("Picture"); }
        }

        private byte[] audio;
        public byte[] Audio
        {
            get { return audio; }
            set { audio = value; OnPropertyChanged("Audio"); }
        }

        /// <summary>
        /// The copy keeps the same ID, so the copy and the original share it. Picture and Audio
        /// point to the same byte arrays, so changing bytes in place shows in both. Setting a
        /// property on the copy leaves the original as it was.
        /// </summary>
        public object Clone()
        {
            return new Card { ID = ID, Header = Header, Front = Front, Back = Back, Picture = Picture, Audio = Audio };
        }
    }
}
