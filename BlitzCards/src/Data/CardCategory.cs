/*
 * Holds a named group of cards for binding, and every setter raises a change notification under
 * its own name. XmlManager fills these from a set file: the General style gets a GeneralCategory,
 * and any other style gets a CardCategory with CardStyle set.
 */
using System;
using System.Collections.ObjectModel;
using BlitzFramework.Presentation;

namespace BlitzCards.Data
{
    /// <summary>
    /// A category of cards of one style.
    /// </summary>
    public class CardCategory : NotifyPropertyChanged
    {
        /// <summary>
        /// Each instance gets a fresh GUID, which is overwritten with the stored ID when a set is
        /// opened.
        /// </summary>
        private string id = Guid.NewGuid().ToString();
        public string ID
        {
            get { return id; }
            set { id = value; OnPropertyChanged("ID"); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        private string overview;
        public string Overview
        {
            get { return overview; }
            set { overview = value; OnPropertyChanged("Overview"); }
        }

        private CardStyle cardStyle;
        public CardStyle CardStyle
        {
            get { return cardStyle; }
            set { cardStyle = value; OnPropertyChanged("CardStyle"); }
        }

        /// <summary>
        /// Starts empty, not null. Replacing the whole collection notifies "Cards", while adding or
        /// removing cards is reported by the collection itself.
        /// </summary>
        private ObservableCollection<Card> cards = new ObservableCollection<Card>();
        public ObservableCollection<Card> Cards
        {
            get { return cards; }
            set { cards = value; OnPropertyChanged("Cards"); }
        }
    }
}
