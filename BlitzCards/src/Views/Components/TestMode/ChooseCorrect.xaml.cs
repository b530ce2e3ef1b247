/*
 * A multiple-choice question: the answer card and two wrong cards are turned by
 * SwitchAndCloneDirection, shuffled into Choices and shown on three buttons. A button's Tag picks
 * a choice, which is compared with AnswerCard, and the result goes out together with the original,
 * unturned card. Audio plays on load or on request, from a file named after the card's ID or else
 * by speech.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BlitzCards.Data;
using BlitzCards.EventHandling;

namespace BlitzCards.Views.Components.TestMode
{
    /// <summary>
    /// The front of the answer card and three backs in random order, one of them the answer's.
    /// </summary>
    public partial class ChooseCorrect : UserControl, ITest
    {
        public Card AnswerCard { get; set; }
        public List<Card> Choices { get; set; }

        private Card validationCard;
        public event TestResultEventHandler TestResult;

        public ChooseCorrect(Card answerCard, Card wrongCard1, Card wrongCard2)
        {
            InitializeComponent();
            AnswerCard = Helpers.SwitchAndCloneDirection(answerCard);
            // The original card is kept apart from its turned clone: speech and the test result
            // use it, while Choices hold the clone.
            validationCard = answerCard;
            Random r = new Random();
            // Ordering by a random key shuffles the three cards; e.g. keys 7, 2 and 9 put the
            // first wrong card first, then the answer, then the second wrong card.
            Choices = new List<Card> { AnswerCard, Helpers.SwitchAndCloneDirection(wrongCard1), Helpers.SwitchAndCloneDirection(wrongCard2) }
                .OrderBy(card => r.Next()).ToList();
            DataContext = this;
        }

        /// <summary>
        /// Plays sound file or TTS
        /// </summary>
        private void PlayAudio()
        {
            if (File.Exists(Preferences.WorkDir + "\\" + AnswerCard.ID + ".mp3"))
            {
                SystemContainer.Audio.Play(Preferences.WorkDir + "\\" + AnswerCard.ID + ".mp3");
            }
            else if (Preferences.IsAudioTTSEnabled)
            {
                SystemContainer.SpeechManager.Say(validationCard);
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

        private void Choice_Click(object sender, RoutedEventArgs e)
        {
            // Disabling hit testing first lets only one click per question count.
            this.IsHitTestVisible = false;
            if (TestResult != null)
            {
                // The Tag must be the text "0", "1" or "2"; e.g. Tag "1" picks Choices[1], which
                // is compared with AnswerCard.
                TestResult(this, Choices[int.Parse((string)((Button)sender).Tag)] == AnswerCard, validationCard);
            }
        }

        public void Dispose()
        {
            // Stops the card's audio by the same path that PlayAudio built.
            SystemContainer.Audio.Stop(Preferences.WorkDir + "\\" + AnswerCard.ID + ".mp3");
        }

        public void ShowCorrect()
        {
            // The buttons are indexed like Choices, so the answer's position picks the button to
            // colour green.
            new[] { LeftButton, MiddleButton, RightButton }[Choices.IndexOf(AnswerCard)].Background = Brushes.Green;
        }
    }
}
