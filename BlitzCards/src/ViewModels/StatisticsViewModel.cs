/*
 * Holds the state of a statistics dialog: the category and card lists, the current selections, the
 * date bounds and a filtered statistics query. Setting SelectedCategory or SelectedCard raises
 * ChangedCategory or ChangedCard before PropertyChanged, so a subscriber can reload cards or
 * statistics. Changing either end of the selected date range raises ChangedCard again with the
 * current card, which lets the same handler re-filter for the new range. FilteredStatistic and the
 * bounds are only stored and announced, so whoever handles the events must set them.
 */
using System.Windows.Data;
using BlitzFramework.Presentation;
using BlitzCards.Data;
using System.Collections.Generic;
using BlitzCards.Data.Statistics;
using System;
using BlitzCards.EventHandling;
using System.Windows;
using System.Linq;
using BlitzStats;

namespace BlitzCards.ViewModels
{
    public class StatisticsViewModel : BlitzFramework.Presentation.DialogViewModel
    {
        private List<IdContainer> categories;
        private IdContainer selectedCategory;
        private List<IdContainer> cards;
        private ListCollectionView cardsView;
        private Visibility chartVisibility = Visibility.Collapsed;
        private IdContainer selectedCard;
        private IQueryable<StatisticsData> filteredStatistic;

        public List<IdContainer> Categories
        {
            get { return categories; }
            set
            {
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        /// <summary>
        /// Raises ChangedCategory on every assignment, even if the value is unchanged, unlike the
        /// date setters below.
        /// </summary>
        public IdContainer SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                selectedCategory = value;
                OnChangedCategory(selectedCategory);
                OnPropertyChanged("SelectedCategory");
            }
        }

        public List<IdContainer> Cards
        {
            get { return cards; }
            set
            {
                cards = value;
                OnPropertyChanged("Cards");
            }
        }

        public ListCollectionView CardsView
        {
            get { return cardsView; }
            set
            {
                cardsView = value;
                OnPropertyChanged("CardsView");
            }
        }

        public Visibility ChartVisibility
        {
            get { return chartVisibility; }
            set
            {
                chartVisibility = value;
                OnPropertyChanged("ChartVisibility");
            }
        }

        /// <summary>
        /// Raises ChangedCard on every assignment, carrying the new card, possibly null.
        /// </summary>
        public IdContainer SelectedCard
        {
            get { return selectedCard; }
            set
            {
                selectedCard = value;
                OnChangedCard(selectedCard);
                OnPropertyChanged("SelectedCard");
            }
        }

        public IQueryable<StatisticsData> FilteredStatistic
        {
            get { return filteredStatistic; }
            set
            {
                filteredStatistic = value;
                OnPropertyChanged("FilteredStatistic");
            }
        }

        public event ChangedCategoryEventHandler ChangedCategory;

        public event ChangedCardEventHandler ChangedCard;

        public void OnChangedCategory(IdContainer container)
        {
            if (ChangedCategory != null)
                ChangedCategory(this, container);
        }

        public void OnChangedCard(IdContainer container)
        {
            if (ChangedCard != null)
                ChangedCard(this, container);
        }

        /// <summary>
        /// Backing field for the upper bound of dates offered; setting it only notifies and
        /// triggers no reload.
        /// </summary>
        DateTime? _MaximumDate;

        public DateTime? MaximumDate
        {
            get { return _MaximumDate; }
            set
            {
                if (_MaximumDate != value)
                {
                    _MaximumDate = value;
                    OnPropertyChanged("MaximumDate");
                }
            }
        }

        DateTime? _MinimumDate;

        public DateTime? MinimumDate
        {
            get { return _MinimumDate; }
            set
            {
                if (_MinimumDate != value)
                {
                    _MinimumDate = value;
                    OnPropertyChanged("MinimumDate");
                }
            }
        }

        DateTime? _SelectedDateMinimum;

        /// <summary>
        /// Raises ChangedCard only when the value really changes, reusing the card handler to
        /// re-filter by date.
        /// </summary>
        public DateTime? SelectedDateMinimum
        {
            get { return _SelectedDateMinimum; }
            set
            {
                if (_SelectedDateMinimum != value)
                {
                    _SelectedDateMinimum = value;
                    OnChangedCard(selectedCard);
                    OnPropertyChanged("SelectedDateMinimum");
                }
            }
        }

        DateTime? _SelectedDateMaximum;

        /// <summary>
        /// Same behavior as SelectedDateMinimum, for the end of the selected range.
        /// </summary>
        public DateTime? SelectedDateMaximum
        {
            get { return _SelectedDateMaximum; }
            set
            {
                if (_SelectedDateMaximum != value)
                {
                    _SelectedDateMaximum = value;
                    OnChangedCard(selectedCard);
                    OnPropertyChanged("SelectedDateMaximum");
                }
            }
        }
    }
}
