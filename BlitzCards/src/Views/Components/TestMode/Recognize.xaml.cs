/*
 * A three-choice quiz. The answer card and two wrong cards are placed into the left, middle and
 * right slots in random order. A click, sent as "0", "1" or "2" through the Answer command, is
 * scored by comparing the chosen card's front with the answer's front. randomPlace records the
 * slots in the order they were drawn, so its first entry is the answer's slot, which ShowCorrect
 * highlights.
 */
#region

using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BlitzCards.Data;
using BlitzCards.EventHandling;
using BlitzCards.Manager.Audio;
using BlitzFramework.Command;
using System.IO;

#endregion

namespace BlitzCards.Views.Components.TestMode
{
    public partial class Recognize: ITest
    {
        private readonly Storyboard PixelateStoryboard;
        private Card validationCard;
        private TestResultEventHandler testResultHandler;
        /// <summary>
        /// Holds the slots already taken, in the order Randomize drew them.
        /// </summary>
        private List<int> randomPlace = new List<int>();

        public Recognize(Card answerCard, Card wrongCard1, Card wrongCard2)
        {
            this.Answer = new DelegateCommand(OnAnswer);

            this.AnswerCard = Helpers.SwitchAndCloneDirection(answerCard);
            validationCard = answerCard;

            // Each call returns a slot not yet taken, so the three cards always land in three
            // different slots.
            switch(Randomize())
            {
            case 0: this.LeftCard = Helpers.SwitchAndCloneDirection(answerCard); break;
            case 1: this.MiddleCard = Helpers.SwitchAndCloneDirection(answerCard); break;
            case 2: this.RightCard = Helpers.SwitchAndCloneDirection(answerCard); break;
            }
            switch(Randomize())
            {
            case 0: this.LeftCard = Helpers.SwitchAndCloneDirection(wrongCard1); break;
            case 1: this.MiddleCard = Helpers.SwitchAndCloneDirection(wrongCard1); break;
            case 2: this.RightCard = Helpers.SwitchAndCloneDirection(wrongCard1); break;
            }
            switch(Randomize())
            {
            case 0: this.LeftCard = Helpers.SwitchAndCloneDirection(wrongCard2); break;
            case 1: this.MiddleCard = Helpers.SwitchAndCloneDirection(wrongCard2); break;
            case 2: this.RightCard = Helpers.SwitchAndCloneDirection(wrongCard2); break;
            }

            DataContext = this;
            InitializeComponent();

            this.PixelateStoryboard = (Storyboard) Resources["PixelateStoryBoard"];
            Storyboard.SetTarget(PixelateStoryboard, Picture);
        }

        public int Randomize()
        {
            System.Random rng = new System.Random();
            int iResult = -1;
            do
            {
                // Any result from 0 to 299999 is reduced to 0, 1 or 2. For example, if slot 1 is
                // taken and 300001 % 3 would give 1 again, the loop draws again until it gets 0 or
                // 2.
                iResult = rng.Next(0, 300000) % 3;
            }
            while(randomPlace.Contains(iResult));

            randomPlace.Add(iResult);
            return iResult;
        }
        

        public Card AnswerCard { get; set; }

        public Card LeftCard { get; set; }

        public Card MiddleCard { get; set; }

        public Card RightCard { get; set; }

        public ICommand Answer { get; set; }

        private void OnAnswer(object commandParameter)
        {
            string strParam = commandParameter.ToString();

            // With no subscriber, the click is ignored and the control stays clickable.
            if(testResultHandler == null) return;
            
            var isCorrect = false;
            // Every slot holds a direction-switched clone, just like AnswerCard, so matching
            // fronts identify the answer card.
            if(strParam == "0" && this.AnswerCard.Front == this.LeftCard.Front)
                isCorrect = true;

            if(strParam == "1" && this.AnswerCard.Front == this.MiddleCard.Front)
                isCorrect = true;

            if(strParam == "2" && this.AnswerCard.Front == this.RightCard.Front)
                isCorrect = true;
            
            testResultHandler(this, isCorrect, validationCard);
            // Turning off hit testing after the first answer stops further clicks from being
            // scored.
            this.IsHitTestVisible = false;
        }

        public void Dispose()
        {
            PixelateStoryboard.Stop();
            SystemContainer.Audio.Stop(Preferences.WorkDir + @"\" + AnswerCard.ID + ".mp3");
        }

        public event TestResultEventHandler TestResult
        {
            add { testResultHandler += value; }
            remove { testResultHandler -= value; }
        }

        public void ShowCorrect()
        {
            // The first slot drawn in the constructor belongs to the answer card.
            switch(randomPlace[0])
            {
            case 0:LeftCardButton.Background = Brushes.Green; break;
            case 1: MiddleCardButton.Background = Brushes.Green; break;
            case 2: RightCardButton.Background = Brushes.Green; break;
            }
        }

        private void PlayAudio()
        {
            // Plays <WorkDir>\<AnswerCard.ID>.mp3 when that file exists. Otherwise the original
            // card is spoken if text-to-speech is enabled.
            if(File.Exists(Preferences.WorkDir + @"\" + AnswerCard.ID + ".mp3"))
                SystemContainer.Audio.Play(Preferences.WorkDir + @"\" + AnswerCard.ID + ".mp3");
            else if(Preferences.IsAudioTTSEnabled)
                SystemContainer.SpeechManager.Say(validationCard);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            PixelateStoryboard.Begin();
            if (!Preferences.IsFX)
            {
                PixelateStoryboard.SkipToFill();
            }
            if (Preferences.IsAudioSpeechEnabled)
            {
                PlayAudio();
            }
        }

        private void audioButton_Click(object sender, RoutedEventArgs e)
        {
            if (Preferences.IsAudioEnabled)
                PlayAudio();
        }
    }
}
