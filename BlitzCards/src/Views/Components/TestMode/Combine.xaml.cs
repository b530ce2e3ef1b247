/*
 * A drag-and-drop question: the answer card and two wrong cards are turned by
 * SwitchAndCloneDirection, shuffled into Choices and laid out over three target borders. The thumb
 * carrying the front is registered with the board and with each target under its index, and its
 * HitDetected event judges the drop by the target's position in targets. Audio plays on load or on
 * request, from a file named after the card's ID or else by speech. Dispose unhooks the thumb and
 * stops that file.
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
using BlitzFramework.FrameworkElements.Thumbs;

namespace BlitzCards.Views.Components.TestMode
{
    /// <summary>
    /// The front of the answer card is dragged onto one of three backs in random order, one of them the answer's.
    /// </summary>
    public partial class Combine : UserControl, ITest
    {
        public Card AnswerCard { get; set; }
        public List<Card> Choices { get; set; }

        private Card validationCard;
        private Border[] targets;
        public event TestResultEventHandler TestResult;

        /// <summary>
        /// The test view's Viewbox scales the board; the thumb's moves and hits are taken on the board itself.
        /// </summary>
        public Combine(Card answerCard, Card wrongCard1, Card wrongCard2, Viewbox viewBox)
        {
            InitializeComponent();
            AnswerCard = Helpers.SwitchAndCloneDirection(answerCard);
            validationCard = answerCard;
            Random r = new Random();
            // Ordering by a random key shuffles the three cards; e.g. keys 5, 8 and 1 give the
            // second wrong card, the answer, then the first wrong card.
            Choices = new List<Card> { AnswerCard, Helpers.SwitchAndCloneDirection(wrongCard1), Helpers.SwitchAndCloneDirection(wrongCard2) }
                .OrderBy(card => r.Next()).ToList();
            DataContext = this;

            // targets has the same left-to-right order as Choices, so an index in this array picks
            // the matching choice.
            targets = new[] { LeftTarget, MiddleTarget, RightTarget };
            Thumb.DataContext = FrontTile;
            Thumb.addParent(Board);
            for (int i = 0; i < targets.Length; i++)
            {
                // Each target is registered under its index as text, e.g. "0" for the left one.
                Thumb.addHits(i.ToString(), targets[i]);
            }
            Thumb.HitDetected += Thumb_HitDetected;
        }

        private void Thumb_HitDetected(object sender, MoveThumbHitEventArgs e)
        {
            // The first hit disables the control, so only one drop per question is judged.
            this.IsHitTestVisible = false;
            if (TestResult != null)
            {
                // Array.IndexOf maps the hit border back to its index; a drop on MiddleTarget
                // gives 1 and compares Choices[1] with AnswerCard. A destination that is not in
                // targets gives -1, and indexing Choices with it throws.
                TestResult(this, Choices[Array.IndexOf(targets, e.HitDestination)] == AnswerCard, validationCard);
            }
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

        public void Dispose()
        {
            // Unhooking the handler stops the thumb from calling back into a discarded control.
            Thumb.HitDetected -= Thumb_HitDetected;
            SystemContainer.Audio.Stop(Preferences.WorkDir + "\\" + AnswerCard.ID + ".mp3");
        }

        public void ShowCorrect()
        {
            // Colours the target at the answer's position in Choices green.
            targets[Choices.IndexOf(AnswerCard)].Background = Brushes.Green;
        }
    }
}
