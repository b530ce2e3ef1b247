/*
 * Base window for card tests that flip a card with storyboards. Subclasses must load the four
 * storyboards and attach the two Completed handlers. Reversed then tracks which side is showing.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    public class CardTest : WindowViewBase
    {
        #region Animations

        /// <summary>
        /// Changes only when a flip storyboard completes, so a click during an animation starts the
        /// same direction again.
        /// </summary>
        protected bool Reversed;
        protected Storyboard Flip;
        protected Storyboard FlipReverse;
        protected Storyboard Image;
        protected Storyboard ImageReverse;

        #endregion Animations

        public CardTest()
        {
        }

        public void sbReverse_Completed(object sender, System.EventArgs e)
        {
            Reversed = false;
        }

        public void sbFlip_Completed(object sender, System.EventArgs e)
        {
            Reversed = true;
        }

        #region Clicks

        protected void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Reversed)
            {
                Flip.Begin();
                // Begins the image storyboard with the window as its containing object, unlike
                // Flip.
                Image.Begin(this);
            }
            else
            {
                FlipReverse.Begin();
                ImageReverse.Begin(this);
            }
        }
        #endregion
    }
}
