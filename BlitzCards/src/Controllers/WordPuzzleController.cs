/*
 * Runs a word-search test built from one card category. The constructor runs three steps in a
 * fixed order. First it gathers the distinct letters from the chosen card side, then it builds and
 * resets the board from those letters and the preferences, and finally it starts the stopwatch.
 * Mouse handlers on the view turn a drag across the letter grid into a temporary placement on the
 * board. On release, that placement marks any matching word solved. Board events count solved
 * words, play sounds and report the elapsed time, and view-model events handle cancel, print
 * preview and card audio.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BlitzCards.Data.WordPuzzle;
using BlitzCards.Data;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using System.Windows.Threading;
using BlitzCards.EventHandling;
using System.Diagnostics;
using BlitzPrint;
using BlitzCards.PrintTemplates;
using BlitzCards.Manager;
using System.Windows.Data;
using System.Linq;
using System.IO;
using BlitzFramework.Presentation;

namespace BlitzCards.Controllers
{
    public class WordPuzzleController : UserControlControllerBase<WordPuzzleView, WordPuzzleViewModel>
    {
        /// <summary>
        /// Source of the cards; InitTestEngine skips adding words when it is null.
        /// </summary>
        private CardCategory category;
        private WordPuzzleBoard _letterBoard;
        private WordPuzzleBoardConfig _setup;
        /// <summary>
        /// Temporary placement for the drag in progress. It is non-null only between a left
        /// mouse-down and the following mouse-up, and it lives inside the board's Words collection
        /// while the drag lasts.
        /// </summary>
        private WordPlacement _selection;
        private Stopwatch stopWatch;
        /// <summary>
        /// Deferred Distinct query over the collected letters, so duplicates are dropped whenever
        /// the board enumerates it.
        /// </summary>
        private IEnumerable<char> Letters;

        public WordPuzzleController(CardCategory category)
        {
            this.category = category;
            // Must run before InitTestEngine, which passes Letters to the board constructor.
            DetectUsedLetterArea(category.Cards);
            InitTestEngine();
            Initialize();
        }

        #region TestEngine

        /// <summary>
        /// Collects every letter, and no digits, spaces or punctuation, from the side of each card
        /// that becomes the searchable word. That side is the back when WordPuzzleBackFront is set,
        /// otherwise the front.
        /// </summary>
        private void DetectUsedLetterArea(IEnumerable<Card> cards)
        {
            List<char> letters = new List<char>();

            foreach (var card in cards)
            {
                if (Preferences.WordPuzzleBackFront)
                {
                    foreach (char letter in card.Back)
                    {
                        if (char.IsLetter(letter))
                            letters.Add(letter);
                    }
                }
                else
                {
                    foreach (char letter in card.Front)
                    {
                        if (char.IsLetter(letter))
                            letters.Add(letter);
                    }
                }
            }

            //entferne Duplikate:
            Letters = letters.Distinct();
        }

        /// <summary>
        /// Builds the board configuration from the preferences with upper-case letters and
        /// independent width and height. It adds one Word per card whose text is the same side
        /// DetectUsedLetterArea scanned. It then resets the board and publishes it to the view
        /// model.
        /// </summary>
        private void InitTestEngine()
        {
            WordPuzzleBoardConfig setup = new WordPuzzleBoardConfig();
            setup.AllowDiagonal = Preferences.PuzzleDiagonal;
            setup.AllowBackwards = Preferences.PuzzleReverse;
            setup.CharacterCasing = CharacterCasing.Upper;
            setup.IsSquare = false;
            setup.Height = Preferences.PuzzleHeight;
            setup.Width = Preferences.PuzzleWidth;

            /*  Add all cards to the Wordseacher */

            if (category != null)
            {
                List<Card> cards = category.Cards.ToList<Card>();

                if (Preferences.WordPuzzleBackFront)
                {
                    foreach (var card in cards)
                    {
                        setup.Words.Add(new Word(card.Back, card.Front, card.Front, card));
                    }
                }
                else
                {
                    foreach (var card in cards)
                    {
                        setup.Words.Add(new Word(card.Front, card.Back, card.Back, card));
                    }
                }
            }
            
            var board = new WordPuzzleBoard(Letters);
            board.Reset(setup);

            _letterBoard = ViewModel.LetterBoard = board;
            // Taken from the board after Reset rather than from the card count, so it reflects the
            // words the board actually holds.
            ViewModel.TestMax = board.Words.Count;

            board.IsSolvedChanged += board_IsSolvedChanged;
            board.PuzzleCompleted += board_PuzzleCompleted;
        }

        /// <summary>
        /// Stops timing and shows hours, minutes and seconds unpadded, so 3 min 7 s reads 0:3:7. It
        /// then raises CancelTest to close the test.
        /// </summary>
        private void board_PuzzleCompleted(object sender, EventArgs e)
        {
            stopWatch.Stop();

            this.PlayAudioFinished();
            MessageBox.Show(string.Format(Helpers.LocalizeName("WordPuzzle_Solved") + "\n\n" + Helpers.LocalizeName("TimeElapsed") + " {0}:{1}:{2}", stopWatch.Elapsed.Hours, stopWatch.Elapsed.Minutes, stopWatch.Elapsed.Seconds), Helpers.LocalizeName("Menu_WordPuzzle"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            if (CancelTest != null)
                CancelTest(this, System.EventArgs.Empty);

        }

        /// <summary>
        /// Counts solved words. The correct sound plays only while TestNr stays below TestMax. With
        /// TestMax 5, solves one to four play it and the fifth does not.
        /// </summary>
        private void board_IsSolvedChanged(object sender, EventArgs e)
        {
            ViewModel.TestNr += 1;
            if (ViewModel.TestNr < ViewModel.TestMax)
            {
                this.PlayAudioCorrect();
            }
        }

        private void PlayAudioFinished()
        {
            if (Preferences.IsAudioNotificationEnabled)
                SystemContainer.Audio.Play(SystemContainer.ProgramPath + @"\AudioNotifications\test_finished.mp3");
        }

        private void PlayAudioCorrect()
        {
            if (Preferences.IsAudioNotificationEnabled)
                SystemContainer.Audio.Play(SystemContainer.ProgramPath + @"\AudioNotifications\result_correct.mp3");
        }

        private void Initialize()
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();
        }

        #endregion TestEngine

        public event System.EventHandler CancelTest;

        public event System.EventHandler FinishedTest;

        public override WordPuzzleView CreateView()
        {
            WordPuzzleView result = new WordPuzzleView();
            result.letterItemsControl.MouseDown += letterItemsControl_MouseDown;
            result.letterItemsControl.MouseUp += letterItemsControl_MouseUp;
            result.letterItemsControl.MouseMove += letterItemsControl_MouseMove;
            return result;
        }

        #region Input Handling

        /// <summary>
        /// Starts a new drag selection. Any leftover selection is removed first. The click's pixel
        /// position is scaled to a grid cell and truncated, so x = 130 on a 600 px control with 15
        /// columns gives 130/600*15 = 3.25, which is column 3.
        /// </summary>
        private void letterItemsControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_selection != null)
                    _letterBoard.Words.Remove(_selection);

                var element = (FrameworkElement)sender;
                var position = e.GetPosition((IInputElement)sender);
                var startPosition = new LetterCoordinate((int)(position.X / element.ActualWidth * _letterBoard.Width), (int)(position.Y / element.ActualHeight * _letterBoard.Height));

                // Placeholder word of one letter, already solved and selected, that MouseMove
                // reshapes as the pointer moves.
                _selection = new WordPlacement(new Word("A", "", ""), startPosition, Direction.LeftToRight, _letterBoard);
                _selection.IsSolved = true;
                _selection.IsSelected = true;
                _selection.Visibility = Visibility.Collapsed;
                _letterBoard.Words.Add(_selection);
            }
        }

        /// <summary>
        /// Reshapes the selection toward the cell under the pointer. An axis contributes a
        /// direction only when its offset exceeds half the straight-line distance. For dx 4, dy 1
        /// the distance is about 4.12, so only the horizontal axis counts. For dx 3, dy 3 the
        /// distance is about 4.24, both axes count, and the length becomes 3.
        /// </summary>
        private void letterItemsControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (_selection != null)
            {
                var element = (FrameworkElement)sender;
                var position = e.GetPosition((IInputElement)sender);
                var endPosition = new LetterCoordinate((int)(position.X / element.ActualWidth * _letterBoard.Width), (int)(position.Y / element.ActualHeight * _letterBoard.Height));

                var length = Math.Sqrt(Math.Pow(endPosition.X - _selection.StartPosition.X, 2) + Math.Pow(endPosition.Y - _selection.StartPosition.Y, 2));

                Direction directionValue = Direction.None;

                // With no movement the length is 0, neither test passes, and the direction stays
                // None.
                if (Math.Abs(endPosition.X - _selection.StartPosition.X) > length / 2)
                {
                    if (endPosition.X > _selection.StartPosition.X)
                        directionValue |= Direction.LeftToRight;
                    else
                        directionValue |= Direction.RightToLeft;
                }

                if (Math.Abs(endPosition.Y - _selection.StartPosition.Y) > length / 2)
                {
                    if (endPosition.Y > _selection.StartPosition.Y)
                        directionValue |= Direction.UpDown;
                    else
                        directionValue |= Direction.DownUp;
                }

                // A diagonal spans fewer cells than its Euclidean distance, so the length is
                // divided by the square root of 2 to get a cell count.
                if ((directionValue & Direction.Vertical) != Direction.None && (directionValue & Direction.Horizontal) != Direction.None)
                    length /= 1.4142;

                _selection.Direction = directionValue;
                // The text length sets how many cells the placement covers, start cell included,
                // hence the +1.
                _selection.Word.Text = new string('?', (int)length + 1);
                // Forces bound views of Words to re-read the reshaped placement.
                CollectionViewSource.GetDefaultView(_letterBoard.Words).Refresh();
            }
        }

        /// <summary>
        /// Marks as solved every board word whose start and end cells both equal the selection's. A
        /// drag made in the reverse direction has swapped ends and does not match. The selection
        /// itself also matches but is removed right after.
        /// </summary>
        private void letterItemsControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_selection != null)
            {
                foreach (var word in _letterBoard.Words)
                {
                    if (word.StartPosition == _selection.StartPosition && word.EndPosition == _selection.EndPosition)
                    {
                        word.IsSolved = true;
                    }
                }
                _letterBoard.Words.Remove(_selection);
                _selection = null;
            }
        }

        #endregion Input Handling

        public override WordPuzzleViewModel CreateViewModel()
        {
            WordPuzzleViewModel vm = new WordPuzzleViewModel();
            vm.CancelTestEvent += vm_CancelTestEvent;
            vm.PrintTestEvent += vm_PrintTestEvent;
            vm.PlayAudioEvent += vm_PlayAudioEvent;
            return vm;
        }

        /// <summary>
        /// Plays the card's own recording from WorkDir named by its ID when that file exists.
        /// Otherwise it falls back to speech synthesis if enabled. A null card does nothing.
        /// </summary>
        private void vm_PlayAudioEvent(object sender, Card audioCard)
        {
            if (audioCard != null)
            {
                if (File.Exists(Preferences.WorkDir + @"\" + audioCard.ID + ".mp3"))
                {
                    SystemContainer.Audio.Play(Preferences.WorkDir + @"\" + audioCard.ID + ".mp3");
                }
                else if (Preferences.IsAudioTTSEnabled)
                {
                    SystemContainer.SpeechManager.Say(audioCard);
                }
            }
        }

        private void vm_CancelTestEvent(object sender, EventArgs e)
        {
            if (CancelTest != null)
                CancelTest(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Opens a print preview of the current board. The registration state and work directory
        /// are passed to the print controller.
        /// </summary>
        private void vm_PrintTestEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            var testPrintTemplate = new PrintWordPuzzle();
            testPrintTemplate.LetterBoard = ViewModel.LetterBoard;

            PrintableController printController = new PrintableController(testPrintTemplate);
            printController.PrintPreview(Preferences.IsRegistered, Preferences.WorkDir);
        }

        public WordPuzzleView GetTestWorkspace()
        {
            return this.View;
        }
    }
}
