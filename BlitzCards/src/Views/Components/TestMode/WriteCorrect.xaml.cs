/*
 * A typing quiz for one card. The user types an answer, presses Enter, and the text is compared
 * against the card's back side, with optional leniency for case, punctuation and outer whitespace.
 * The result goes once to the TestResult subscribers. The card's sound plays on load, when speech
 * is enabled, and again on the audio button.
 */
#region

using System.IO;
using System.Windows;
using System.Windows.Input;
using BlitzCards.Data;
using BlitzCards.EventHandling;
using BlitzFramework.Converter;

#endregion

namespace BlitzCards.Views.Components.TestMode
{
    public partial class WriteCorrect: ITest
    {
        public Card validationCard;
        private TestResultEventHandler testResultHandler;

        /// <summary>
        /// LeftCard is a direction-switched clone that the view shows and checks against.
        /// validationCard keeps the original card, which is passed to result handlers and to
        /// speech. DataContext is set before InitializeComponent so bindings resolve to this
        /// instance.
        /// </summary>
        public WriteCorrect(Card answerCard)
        {
            LeftCard = Helpers.SwitchAndCloneDirection(answerCard);
            validationCard = answerCard;
            DataContext = this;
            InitializeComponent();
        }

        public Card LeftCard { get; set; }
        public string AnswerText { get; set; }

        private void PlayAudio()
        {
            // Uses the recorded file <WorkDir>\<LeftCard.ID>.mp3 if it exists. Otherwise, when
            // text-to-speech is enabled, the original card is read aloud.
            if(File.Exists(Preferences.WorkDir + @"\" + LeftCard.ID + ".mp3"))
                SystemContainer.Audio.Play(Preferences.WorkDir + @"\" + LeftCard.ID + ".mp3");
            else if(Preferences.IsAudioTTSEnabled)
                SystemContainer.SpeechManager.Say(validationCard);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Preferences.IsAudioSpeechEnabled)
            {
                PlayAudio();
            }
            // Focus moves to the box so the user can type at once.
            WriteBox.Focus();
        }

        private void audioButton_Click(object sender, RoutedEventArgs e)
        {
            if (Preferences.IsAudioEnabled)
                PlayAudio();
        }

        private string RemoveSpecialChars(string originalValue)
        {
            // Each entry is removed by its own Replace call, so "e-mail!" becomes "email". Spaces
            // are not in the list.
            var removableChars = new[] { ",", ";", ":", ".", "-", "_", "<", ">", "/", "!", "=", "?", "+", "*", "#", "@", "(", ")" };
            
            foreach (string c in removableChars)
            {
                originalValue = originalValue.Replace(c, "");
            }

            return originalValue;
        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == Key.Return || e.Key == Key.Enter)
            {
                // The box turns read-only on the first Enter, so later Enter presses don't report
                // a second result; once the time is up nobody listens and Enter reports nothing.
                if(WriteBox.IsReadOnly == false && testResultHandler != null)
                {
                    WriteBox.IsReadOnly = true;
                    var converter = new XamlTextConverter();
                    
                    var cardBack = ((string)converter.Convert(LeftCard.Back, typeof(string), null, null));
                    var wordTyped = AnswerText == null ? string.Empty : (string) AnswerText.Clone();
                    
                    
                    if(Preferences.IsWriteIgnoreCase)
                    {
                        wordTyped = wordTyped.ToLower();
                        cardBack = cardBack.ToLower();
                    }
                    
                    // With all three options on, "Hello, World " against "hello world" becomes
                    // "hello, world ", then "hello world ", then "hello world", which counts as
                    // correct.
                    if(Preferences.IsWriteIgnoreSpecialChars)
                    {
                        wordTyped = RemoveSpecialChars(wordTyped);
                        cardBack = RemoveSpecialChars(cardBack);
                    }
                    
                    // Trim removes only leading and trailing whitespace. Inner spaces still have
                    // to match.
                    if(Preferences.IsWriteIgnoreWhitespaces)
                    {
                        wordTyped = wordTyped.Trim();
                        cardBack = cardBack.Trim();
                    }
                    
                    if(wordTyped == cardBack)
                        testResultHandler(this, true, validationCard);
                    else
                        testResultHandler(this, false, validationCard);
                    
                }
            }
        }

        public event TestResultEventHandler TestResult
        {
            add { testResultHandler += value; }
            remove { testResultHandler -= value; }
        }

        public void Dispose()
        {
            
            // The path matches the key that PlayAudio used, so the audio manager can find and
            // release that stream.
            SystemContainer.Audio.Stop(Preferences.WorkDir + @"\" + LeftCard.ID + ".mp3");
        }

        public void ShowCorrect()
        {
            var converter = new XamlTextConverter();
            // Puts the expected answer, as plain text, into the box.
            WriteBox.Text = (string)converter.Convert(LeftCard.Back, typeof(string), null, null);
        }
    }
}
