/*
 * Loads the flip and image-rotation storyboards from the XAML resources into the CardTest fields.
 * Only the flip storyboards get Completed handlers, so Reversed follows the flip alone.
 */
using System.Windows;
using System.Windows.Media.Animation;
using BlitzCards.Data;

namespace BlitzCards.Views
{
    public partial class GeneralCardTest : CardTest
    {
        #region Animations

        public GeneralCardTest()
        {
            InitializeComponent();
            Flip = (Storyboard)Resources["sbFlip"];
            FlipReverse = (Storyboard)Resources["sbFlipReverse"];
            Image = (Storyboard)Resources["sbdRotation_Forward"];
            ImageReverse = (Storyboard)Resources["sbdRotation_Backward"];
            Flip.Completed += new System.EventHandler(sbFlip_Completed);
            FlipReverse.Completed += new System.EventHandler(sbReverse_Completed);
        }

        #endregion Animations
    }
}
