/*
 * Shows one card in learn mode as a grid that flips between front and back with two storyboards
 * aimed at CardGrid. Reversed is set by the storyboards' Completed handlers and decides which
 * storyboard DoFlip runs next. When effects are off, each flip jumps straight to its end state.
 * Both sides render the card text as rich text, and the front's width is resized to keep near a
 * 1.2 width-to-height ratio.
 */
using BlitzCards.EventHandling;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using BlitzCards.Data;

namespace BlitzCards.Views.Components.LearnMode
{
    public partial class LearnGeneral : ILearn
    {
        #region Animations

        protected bool Reversed;
        protected Storyboard Flip;
        protected Storyboard FlipReverse;

        #endregion Animations

        public LearnGeneral()
        {
            InitializeComponent();
            Flip = (Storyboard)Resources["sbFlip"];
            FlipReverse = (Storyboard)Resources["sbFlipReverse"];
            Storyboard.SetTarget(Flip, CardGrid);
            Storyboard.SetTarget(FlipReverse, CardGrid);
            Flip.Completed += sbFlip_Completed;
            FlipReverse.Completed += sbReverse_Completed;
        }

        /// <summary>
        /// Sets Reversed at once and jumps the reverse storyboard to its end, so the front shows
        /// immediately without waiting for Completed.
        /// </summary>
        public void ResetFlip()
        {
            Reversed = false;
            FlipReverse.Begin();
            FlipReverse.SkipToFill();
        }

        public void sbReverse_Completed(object sender, System.EventArgs e)
        {
            Reversed = false;
        }

        public void sbFlip_Completed(object sender, System.EventArgs e)
        {
            Reversed = true;
        }

        /// <summary>
        /// When effects are disabled, SkipToFill moves the flip to its final frame, so the side
        /// switches without visible animation.
        /// </summary>
        public void DoFlip()
        {
            if (!Reversed)
            {
                Flip.Begin();
                if (!Preferences.IsFX)
                {
                    Flip.SkipToFill();
                }
            }
            else
            {
                FlipReverse.Begin();
                if (!Preferences.IsFX)
                {
                    FlipReverse.SkipToFill();
                }
            }
        }

        private LearnResultEventHandler testResultHandler;
        /// <summary>
        /// Custom accessors lock on the instance while combining or removing handlers.
        /// </summary>
        public event LearnResultEventHandler TestResult
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.testResultHandler = ((LearnResultEventHandler)(System.Delegate.Combine(this.testResultHandler, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.testResultHandler = ((LearnResultEventHandler)(System.Delegate.Remove(this.testResultHandler, value)));
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Converts the card's front text into the box's document. A data context that is not a
        /// Card leaves the old document in place.
        /// </summary>
        private void frontRTB_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var card = e.NewValue as Card;
            if (card != null)
            {
                ((RichTextBox)sender).Document = GeneralCardEditor.ToDocument(card.Front);
            }
        }

        private void backRTB_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var card = e.NewValue as Card;
            if (card != null)
            {
                ((RichTextBox)sender).Document = GeneralCardEditor.ToDocument(card.Back);
            }
        }

        #region Resizing

        /// <summary>
        /// Set after this handler changes Width itself, so the SizeChanged that change causes is
        /// skipped once.
        /// </summary>
        private bool noUpdate;

        private void mainRTB_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (noUpdate)
            {
                noUpdate = false;
                return;
            }

            // Exact ratio 1.2 is already the target, so nothing changes.
            if (e.NewSize.Width / e.NewSize.Height == 1.2)
            {
                return;
            }

            // A change in both dimensions from a non-zero previous size is ignored; only
            // single-axis changes or first layouts are handled.
            if (e.NewSize.Height != e.PreviousSize.Height && e.NewSize.Width != e.PreviousSize.Width &&
                e.PreviousSize.Height != 0 && e.PreviousSize.Width != 0)
            {
                return;
            }

            var rtb = sender as RichTextBox;
            // Measures height against 250 px. A height of 500 gives factor 1, which tries widths
            // 330, 360, up to 600. A height of 200 gives -0.2, which shrinks to 294, 288 and so
            // on.
            double factor = rtb.ActualHeight / 250 - 1;

            if (factor == 0)
            {
                rtb.Width = 300;
                noUpdate = true;
                return;
            }

            for (int i = 1; i < 11; i++)
            {
                rtb.Width = 300 * (1 + 0.1 * i * factor);
                // Re-measures after each width step, since the text rewraps and ActualHeight
                // changes.
                rtb.UpdateLayout();

                // Once the ratio passes 1.2, the width is clamped to exactly 1.2 times the current
                // height.
                if (rtb.Width / rtb.ActualHeight > 1.2)
                {
                    rtb.Width = rtb.ActualHeight * 1.2;
                    break;
                }
            }
            noUpdate = true;
        }
        #endregion
    }
}
