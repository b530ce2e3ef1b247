using System;
using BlitzCards.Data;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using BlitzCards.Views.Components.LearnMode;
using BlitzCards.Manager;
using System.IO;
using BlitzStats;
using System.ComponentModel;
using BlitzFramework.Presentation;

namespace BlitzCards.Controllers
{
    public class LearnController : UserControlControllerBase<LearnView, LearnViewModel>
    {
        /// <summary>
        /// Current category
        /// </summary>
        private CardCategory category;
        Statistics entities;
        Card nextCard;

        /// <summary>
        /// Index of current card
        /// </summary>
        private int cardIndex { get { return index; } set { index = value; } }
        private int index = -1;

        public LearnController(CardCategory category)
            : base()
        {
            cardInitializer = new BackgroundWorker();
            cardInitializer.DoWork += new DoWorkEventHandler(cardInitializer_DoWork);
            cardInitializer.RunWorkerCompleted += new RunWorkerCompletedEventHandler(cardInitializer_RunWorkerCompleted);

            /// Set card number
            this.ViewModel.CardCount = category.Cards.Count();
            /// Set current category
            this.category = category;
            entities = SystemContainer.StatisticsEntities;
            /// Create learn user and get next card
            ViewModel.LearnComponentView = (UserControl)CreateLearn();
            ViewModel.Card = GetNextCard();
            GetCardValue();
            /// Set card number
            ViewModel.CardNumber = cardIndex + 1;
            ViewModel.IsCardTurned = false;
            /// Get next the card preliminary
            cardInitializer.RunWorkerAsync();
            /// Set visibility of audio buttons for cards with audio
            if (Preferences.IsShowButtonAudio)
            {
                ViewModel.AnswerVisibility = Visibility.Visible;
            }
            else
            {
                ViewModel.AnswerVisibility = Visibility.Collapsed;
            }
            /// Hook up events
            View.MoveAwayCard.Completed += new EventHandler(MoveAwayCard_Completed);
            View.MoveBackCard.Completed += new EventHandler(MoveBackCard_Completed);
        }

        private BackgroundWorker cardInitializer;

        void cardInitializer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            nextCard = (Card)e.Result;
        }

        void cardInitializer_DoWork(object sender, DoWorkEventArgs e)
        {
            nextCard = null;
            // The card fetched in advance is picked from the card shown: cardIndex stays that
            // card's until the fetched one is shown.
            lock (category)
            {
                int shownIndex = cardIndex;
                e.Result = GetNextCard();
                cardIndex = shownIndex;
            }
        }

        private event EventHandler CardReady;

        private void Initialize()
        {
            LearnController_CardReady(this, EventArgs.Empty);
        }

        private void LearnController_CardReady(object sender, EventArgs e)
        {
            lock (category)
            {
                // A card fetched before the one shown was picked on the UI thread is not shown again.
                if (nextCard != null && nextCard.ID != ViewModel.Card.ID)
                {
                    ViewModel.Card = (Card)nextCard.Clone();
                }
                else
                {
                    ViewModel.Card = GetNextCard();
                }
                cardIndex = category.Cards.IndexOf(category.Cards.First(card => card.ID == ViewModel.Card.ID));
            }
            /// Set value
            GetCardValue();
            ViewModel.IsCardTurned = false;
            /// Get next the card preliminary
            if (!cardInitializer.IsBusy)
            {
                cardInitializer.RunWorkerAsync();
            }
            /// Set visibility of audio buttons for cards with audio
            if (Preferences.IsShowButtonAudio)
            {
                ViewModel.AnswerVisibility = Visibility.Visible;
            }
            else
            {
                ViewModel.AnswerVisibility = Visibility.Collapsed;
            }

        }

        private void GetCardValue()
        {
            if (Preferences.IsStatisticsEnabled)
            {
                var values = from entry in SystemContainer.StatisticsEntities.StatisticsData
                             where entry.CardID == ViewModel.Card.ID
                             select entry.Value;
                if (values.Count() > 0)
                {
                    ViewModel.CardLearnAverage = values.ToList().Average();
                }
                else
                {
                    ViewModel.CardLearnAverage = 0;
                }
            }
        }

        public event EventHandler CancelLearn;

        /// <summary>
        /// Creates the Learn View View
        /// </summary>
        public override LearnView CreateView()
        {
            return new LearnView();
        }

        /// <summary>
        /// Creates the VIew Model
        /// </summary>
        public override LearnViewModel CreateViewModel()
        {
            LearnViewModel vm = new LearnViewModel();
            vm.PlayAudioEvent += new EventHandler(vm_PlayAudioEvent);
            vm.CancelLearnEvent += new EventHandler(vm_CancelLearnEvent);
            vm.TurnCardEvent += new EventHandler(vm_TurnCardEvent);
            vm.FeedbackEvent += new LearnFeedbackEventHandler(vm_FeedbackEvent);
            return vm;
        }

        void vm_FeedbackEvent(object sender, int feedback)
        {
            /// Disable feedback
            ViewModel.IsFeedbackEnabled = false;
            /// Save feedback
            entities.StatisticsData.InsertOnSubmit(new StatisticsData()
            {
                CardID = ViewModel.Card.ID,
                DatabaseID = SystemContainer.DataManager.ID,
                CategoryID = category.ID,
                TimeStamp = DateTime.Now,
                UserID = Guid.Empty.ToString(),
                Value = feedback,
                LearnMode = true
            });
            entities.SubmitChanges();
            /// Move card away
            Helpers.HandleStoryboard(View.MoveAwayCard, MoveAwayCard_Completed, false, 0);

        }

        /// <summary>
        /// Events occurs when the card has moved away and the card moves back and a new card is set. After all, these actions are done, this events is invoked and learning with the new card begins.
        /// </summary>
        void MoveAwayCard_Completed(object sender, EventArgs e)
        {
            Initialize();
            /// Hide the answer of the card.
            (ViewModel.LearnComponentView as ILearn).ResetFlip();
            /// Play moving card sound
            if (Preferences.IsFX)
            {
                SystemContainer.Audio.Play(SystemContainer.ProgramPath + "/AudioNotifications/card_move.mp3");
            }
            ViewModel.IsCardTurned = false;
            Helpers.HandleStoryboard(View.MoveBackCard, MoveBackCard_Completed, false, 0);
        }

        /// <summary>
        /// Event occurs when the card has moved away and the card moves back. It sets the correct number for the current card.
        /// </summary>
        void MoveBackCard_Completed(object sender, EventArgs e)
        {
            /// The fetch in advance may be moving cardIndex on its thread: the number comes from the card shown
            ViewModel.CardNumber = category.Cards.IndexOf(category.Cards.First(card => card.ID == ViewModel.Card.ID)) + 1;
            ViewModel.IsFeedbackEnabled = true;
        }

        void vm_TurnCardEvent(object sender, EventArgs e)
        {
            ViewModel.AnswerVisibility = Visibility.Visible;
            switch (category.CardStyle)
            {
                case CardStyle.General:
                    (ViewModel.LearnComponentView as LearnGeneral).DoFlip();
                    break;
                case CardStyle.Vocabulary:
                    (ViewModel.LearnComponentView as LearnVocabulary).DoFlip();
                    break;
                default:
                    break;
            }
            ViewModel.IsCardTurned = true;
        }

        /// <summary>
        /// Learning has been canceled.
        /// </summary>
        void vm_CancelLearnEvent(object sender, EventArgs e)
        {
            SystemContainer.Audio.Stop(Preferences.WorkDir + "\\" + ViewModel.Card.ID + ".mp3");
            View.MoveAwayCard.Stop();
            View.MoveBackCard.Stop();
            CancelLearn.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Play/stop audio of current card.
        /// </summary>
        void vm_PlayAudioEvent(object sender, EventArgs e)
        {
            if (File.Exists(Preferences.WorkDir + "\\" + ViewModel.Card.ID + ".mp3"))
            {
                SystemContainer.Audio.Play(Preferences.WorkDir + "\\" + ViewModel.Card.ID + ".mp3");
            }
            else
            {
                if (Preferences.IsAudioTTSEnabled)
                {
                    SystemContainer.SpeechManager.Say(ViewModel.Card);
                }
            }
        }

        public LearnView GetLearnWorkspace()
        {
            return View;
        }

        /// <summary>
        /// Creates the user control for the learning view.
        /// </summary>
        public ILearn CreateLearn()
        {
            /// Show card specific learn controls.
            UserControl learn = null;
            switch (category.CardStyle)
            {
                case CardStyle.General:
                    learn = new LearnGeneral();
                    break;
                case CardStyle.Vocabulary:
                    learn = new LearnVocabulary();
                    break;
                default:
                    break;
            }
            learn.DataContext = ViewModel;
            return (ILearn)learn;
        }

        /// <summary>
        /// Gets next card that will appear in learn mode.
        /// </summary>
        public Card GetNextCard()
        {
            System.Random r = new Random();
            /// Get cord specific on weak known
            if (Preferences.IsSortByStatistic)
            {
                Card weakestCard = null;
                if (cardIndex == -1)
                {
                    weakestCard = StatisticsManager.GetNextWeakestCard(category, null);
                }
                else
                {
                    weakestCard = StatisticsManager.GetNextWeakestCard(category, category.Cards[cardIndex]);
                }
                cardIndex = category.Cards.IndexOf(weakestCard);
                return weakestCard;
            }
            /// Get card in specific order
            else if (Preferences.IsSortByOrder)
            {
                cardIndex += 1;
                if (cardIndex >= category.Cards.Count)
                {
                    cardIndex = 0;
                }
                /// Get card
                return category.Cards[cardIndex];
            }
            /// Get completly random card
            else
            {
                cardIndex = r.Next(0, category.Cards.Count);
                /// Get card
                return category.Cards[cardIndex];
            }
        }
    }
}
