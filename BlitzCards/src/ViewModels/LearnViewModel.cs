/*
 * Binds the learn screen: the current card, its position in the run, whether it is turned, a learn
 * average and the control that shows the current card. Each setter raises a change notice so the
 * screen follows the values a listener writes. The four commands only raise events and leave
 * playing audio, cancelling, turning and recording feedback to their listeners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BlitzCards.Data;
using BlitzFramework.Command;
using BlitzFramework.Presentation;

namespace BlitzCards.ViewModels
{
    public class LearnViewModel : ViewModelBase
    {
        private int cardCount;
        /// <summary>
        /// CardNumber and CardCount give the position in the run; neither setter checks that the
        /// number stays within the count.
        /// </summary>
        private int cardNumber;
        private Card card;
        private bool isCardTurned;
        private double cardLearnAverage;
        /// <summary>
        /// Starts at the default Visibility value, Visible, until a listener sets it.
        /// </summary>
        private Visibility answerVisibility;
        /// <summary>
        /// Starts true, so feedback stays enabled until a listener turns it off.
        /// </summary>
        private bool isFeedbackEnabled = true;
        /// <summary>
        /// Holds whichever UserControl shows the current card; setting it notifies the bound
        /// screen.
        /// </summary>
        private UserControl learnComponentView;

        public LearnViewModel()
        {
            PlayAudio = new DelegateCommand(OnPlayAudio);
            Cancel = new DelegateCommand(OnCancel);
            TurnCard = new DelegateCommand(OnTurnCard);
            Feedback = new DelegateCommand(OnFeedback);
        }

        public int CardCount
        {
            get { return cardCount; }
            set
            {
                cardCount = value;
                OnPropertyChanged("CardCount");
            }
        }

        public int CardNumber
        {
            get { return cardNumber; }
            set
            {
                cardNumber = value;
                OnPropertyChanged("CardNumber");
            }
        }

        public Card Card
        {
            get { return card; }
            set
            {
                card = value;
                OnPropertyChanged("Card");
            }
        }

        public bool IsCardTurned
        {
            get { return isCardTurned; }
            set
            {
                isCardTurned = value;
                OnPropertyChanged("IsCardTurned");
            }
        }

        public double CardLearnAverage
        {
            get { return cardLearnAverage; }
            set
            {
                cardLearnAverage = value;
                OnPropertyChanged("CardLearnAverage");
            }
        }

        public Visibility AnswerVisibility
        {
            get { return answerVisibility; }
            set
            {
                answerVisibility = value;
                OnPropertyChanged("AnswerVisibility");
            }
        }

        public bool IsFeedbackEnabled
        {
            get { return isFeedbackEnabled; }
            set
            {
                isFeedbackEnabled = value;
                OnPropertyChanged("IsFeedbackEnabled");
            }
        }

        public UserControl LearnComponentView
        {
            get { return learnComponentView; }
            set
            {
                learnComponentView = value;
                OnPropertyChanged("LearnComponentView");
            }
        }

        /// <summary>
        /// Each command is created once in the constructor; the protected setters let a derived
        /// model replace them.
        /// </summary>
        public ICommand PlayAudio { get; protected set; }
        public ICommand Cancel { get; protected set; }
        public ICommand TurnCard { get; protected set; }
        /// <summary>
        /// The rating of the turned card, from -2 (not known) to 2 (known), as command parameter.
        /// </summary>
        public ICommand Feedback { get; protected set; }

        public event EventHandler PlayAudioEvent;
        public event EventHandler CancelLearnEvent;
        public event EventHandler TurnCardEvent;
        public event LearnFeedbackEventHandler FeedbackEvent;

        public void OnPlayAudio(object commandParameter)
        {
            // Each On method checks for a listener first, so a command without subscribers does
            // nothing.
            if (PlayAudioEvent != null)
            {
                PlayAudioEvent(this, EventArgs.Empty);
            }
        }

        public void OnCancel(object commandParameter)
        {
            if (CancelLearnEvent != null)
            {
                CancelLearnEvent(this, EventArgs.Empty);
            }
        }

        public void OnTurnCard(object commandParameter)
        {
            if (TurnCardEvent != null)
            {
                TurnCardEvent(this, EventArgs.Empty);
            }
        }

        public void OnFeedback(object commandParameter)
        {
            if (FeedbackEvent != null)
            {
                // The parameter arrives as an object, often text from XAML; ToString and int.Parse
                // turn "-2" into -2. With a listener present, a null parameter throws
                // NullReferenceException and non-numeric text throws FormatException, both before
                // the event is raised.
                FeedbackEvent(this, int.Parse(commandParameter.ToString()));
            }
        }
    }
}
