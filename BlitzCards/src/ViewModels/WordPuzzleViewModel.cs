/*
 * Binds the word puzzle screen: the letter board, the number of the current puzzle and the total.
 * Its three commands only raise events and leave cancelling, printing and audio to listeners; the
 * audio command passes on the card it was given.
 */
using System;
using System.Windows.Input;

using BlitzFramework.Command;
using BlitzFramework.Presentation;
using BlitzCards.Data;
using BlitzCards.Data.WordPuzzle;
using BlitzCards.EventHandling;

namespace BlitzCards.ViewModels
{
    public class WordPuzzleViewModel : ViewModelBase
    {
        public ICommand CancelTest { get; protected set; }
        public ICommand PrintTest { get; protected set; }
        public ICommand PlayAudio { get; protected set; }

        public event EventHandler CancelTestEvent;
        public event EventHandler PrintTestEvent;
        public event PlayAudioEventHandler PlayAudioEvent;

        public WordPuzzleViewModel()
        {
            CancelTest = new DelegateCommand(OnCancelTest);
            PrintTest = new DelegateCommand(OnPrintTest);
            PlayAudio = new DelegateCommand(OnPlayAudio);
        }

        /// <summary>
        /// Only replacing the whole board raises the change notice; changes inside a board do not
        /// pass through this setter.
        /// </summary>
        private WordPuzzleBoard letterBoard;
        public WordPuzzleBoard LetterBoard
        {
            get { return letterBoard; }
            set
            {
                letterBoard = value;
                OnPropertyChanged("LetterBoard");
            }
        }

        /// <summary>
        /// TestNr and TestMax are stored as given; nothing here keeps the number within the total.
        /// </summary>
        private int testNr;
        public int TestNr
        {
            get { return testNr; }
            set
            {
                testNr = value;
                OnPropertyChanged("TestNr");
            }
        }

        private int testMax;
        public int TestMax
        {
            get { return testMax; }
            set
            {
                testMax = value;
                OnPropertyChanged("TestMax");
            }
        }

        public void OnCancelTest(object commandParameter)
        {
            // Without listeners these commands have no effect.
            if (CancelTestEvent != null)
                CancelTestEvent(this, EventArgs.Empty);
        }

        public void OnPrintTest(object commandParameter)
        {
            if (PrintTestEvent != null)
                PrintTestEvent(this, EventArgs.Empty);
        }

        // The parameter is the card of the word whose audio the user asked for.
        public void OnPlayAudio(object commandParameter)
        {
            // The as cast gives null instead of throwing when the parameter is not a Card, so a
            // listener may receive a null card.
            if (PlayAudioEvent != null)
                PlayAudioEvent(this, commandParameter as Card);
        }
    }
}
