/*
 * Shows one card in learn mode and turns it with two storyboards from its resources, both aimed at
 * the card grid. Reversed records which side is up and changes only when a storyboard completes or
 * ResetFlip runs, so DoFlip picks its direction from the last finished turn.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BlitzCards.Data;
using BlitzCards.EventHandling;

namespace BlitzCards.Views.Components.LearnMode
{
    /// <summary>
    /// A plain-text card in learn mode; it turns like LearnGeneral.
    /// </summary>
    public partial class LearnVocabulary : UserControl, ILearn
    {
        protected bool Reversed;
        protected Storyboard Flip;
        protected Storyboard FlipReverse;

        public LearnVocabulary()
        {
            InitializeComponent();
            Flip = (Storyboard)Resources["sbFlip"];
            FlipReverse = (Storyboard)Resources["sbFlipReverse"];
            Storyboard.SetTarget(Flip, CardGrid);
            Storyboard.SetTarget(FlipReverse, CardGrid);
            Flip.Completed += (sender, e) => Reversed = true;
            FlipReverse.Completed += (sender, e) => Reversed = false;
        }

        public void ResetFlip()
        {
            // Clearing Reversed and jumping FlipReverse to its end shows the front at once,
            // without playing the turn.
            Reversed = false;
            FlipReverse.Begin();
            FlipReverse.SkipToFill();
        }

        public void DoFlip()
        {
            Storyboard storyboard = Reversed ? FlipReverse : Flip;
            storyboard.Begin();
            // With effects off, SkipToFill jumps the turn to its last frame instead of animating
            // it.
            if (!Preferences.IsFX)
            {
                storyboard.SkipToFill();
            }
        }

        private LearnResultEventHandler testResultHandler;
        public event LearnResultEventHandler TestResult
        {
            add { testResultHandler += value; }
            remove { testResultHandler -= value; }
        }

        public void Dispose()
        {
            // Stopping both storyboards ends any running turn when the control is discarded.
            Flip.Stop();
            FlipReverse.Stop();
        }
    }
}
