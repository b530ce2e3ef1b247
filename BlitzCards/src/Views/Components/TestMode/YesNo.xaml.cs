/*
 * Yes/no test control that pairs a card with either its own answer or a wrong card and asks
 * whether they match. The constructor picks the pairing at random and records whether it matches
 * in isDisplayAnswerCorrect. The Yes and No clicks turn that flag into a result for TestResult,
 * and ShowCorrect highlights the right button afterwards. Audio comes from an mp3 named by the
 * card id, or from speech synthesis when no file exists.
 */
using BlitzCards.Data;
using BlitzCards.EventHandling;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BlitzCards.Views.Components.TestMode
{
    /// <summary>
    /// Interaction logic for YesNo.xaml
    /// </summary>
    public partial class YesNo : UserControl, ITest
    {
        public Card LeftCard { get; set; }
        public Card RightCard { get; set; }

        private Card validationCard;
        private bool isDisplayAnswerCorrect;
        public event TestResultEventHandler TestResult;

        public YesNo(Card answerCard, Card wrongCard1)
        {
            InitializeComponent();
            this.LeftCard = Helpers.SwitchAndCloneDirection(answerCard);
            validationCard = answerCard;
            /// Set random switch
            System.Random r = new System.Random();
            // Next(0, 2) returns 0 or 1, so the matching and mismatching pairs each show about
            // half the time.
            int switchValue = r.Next(0, 2);
            /// Yes switch
            if (switchValue == 0)
            {
                this.RightCard = Helpers.SwitchAndCloneDirection(answerCard);
                isDisplayAnswerCorrect = true;
            }
            /// No switch
            else
            {
                this.RightCard = Helpers.SwitchAndCloneDirection(wrongCard1);
                isDisplayAnswerCorrect = false;
            }
            DataContext = this;
        }

        /// <summary>
        /// Plays sound file or TTS
        /// </summary>
        private void PlayAudio()
        {
            // The mp3 path is built the same way in Dispose, so the playback started here is the
            // one stopped there.
            if (File.Exists(Preferences.WorkDir + "\\" + LeftCard.ID + ".mp3"))
            {
                SystemContainer.Audio.Play(Preferences.WorkDir + "\\" + LeftCard.ID + ".mp3");
            }
            else
            {
                if (Preferences.IsAudioTTSEnabled)
                {
                    SystemContainer.SpeechManager.Say(validationCard);
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Preferences.IsAudioSpeechEnabled)
            {
                PlayAudio();
            }
        }

        private void audioButton_Click(object sender, RoutedEventArgs e)
        {
            if (Preferences.IsAudioEnabled)
            {
                PlayAudio();
            }
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            // Hit testing is turned off first, so the control takes at most one answer click and
            // raises at most one result.
            this.IsHitTestVisible = false;
            if (TestResult != null)
            {
                TestResult(this, isDisplayAnswerCorrect, LeftCard);
            }
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            this.IsHitTestVisible = false;
            if (TestResult != null)
            {
                // No is correct only when the pairing does not match, hence the negated flag.
                TestResult(this, !isDisplayAnswerCorrect, validationCard);
            }
        }

        public void Dispose()
        {
            SystemContainer.Audio.Stop(Preferences.WorkDir + "\\" + LeftCard.ID + ".mp3");
        }

        public void ShowCorrect()
        {
            // A mismatched pairing makes No the correct answer, so No is highlighted; otherwise
            // Yes is.
            if (isDisplayAnswerCorrect == false)
            {
                NoButton.Background = Brushes.Green;
            }
            else
            {
                YesButton.Background = Brushes.Green;
            }
        }
    }
}
