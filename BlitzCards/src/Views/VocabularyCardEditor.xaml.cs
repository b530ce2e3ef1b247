/*
 * Editor view for vocabulary cards that loads its flip and rotation storyboards from XAML
 * resources and hooks their completion. Its image and audio buttons open their context menus with
 * a left click.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;


namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for VocabularyCardEditor.xaml
    /// </summary>
    public partial class VocabularyCardEditor : CardEditor
    {
        public VocabularyCardEditor()
        {
            InitializeComponent();
            /// Set animations
            Flip = (Storyboard)Resources["sbFlip"];
            // The resource keys must exist in the XAML, or the lookup and cast fail while the
            // editor is being built.
            FlipReverse = (Storyboard)Resources["sbFlipReverse"];
            Image = (Storyboard)Resources["sbdRotation_Forward"];
            ImageReverse = (Storyboard)Resources["sbdRotation_Backward"];
            /// Set handler for association between flip and flip reverse
            Flip.Completed += new global::System.EventHandler(sbFlip_Completed);
            FlipReverse.Completed += new global::System.EventHandler(sbReverse_Completed);
        }

        private void imageButton_Click(object sender, RoutedEventArgs e)
        {
            // A WPF context menu opens only on right-click by default, so the menu is placed at
            // the clicked button and opened here.
            imageContextMenu.PlacementTarget = (UIElement)sender;
            imageContextMenu.IsOpen = true;
        }

        private void audioButton_Click(object sender, RoutedEventArgs e)
        {
            audioContextMenu.PlacementTarget = (UIElement)sender;
            audioContextMenu.IsOpen = true;
        }
    }
}
