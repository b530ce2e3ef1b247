/*
 * Test view that takes four storyboards from its XAML resources and aims each at one of its
 * elements, so code holding the view can start them. The correct and wrong storyboards go to the
 * elements named correct and wrong, and the two opacity storyboards both go to ViewBox.
 */
using System.Windows.Media.Animation;
using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for TestView.xaml
    /// </summary>
    public partial class TestView : UserControlViewBase
    {
        public Storyboard CorrectStoryboard { get; set; }
        public Storyboard WrongStoryboard { get; set; }
        public Storyboard OpacityOn { get; set; }
        public Storyboard OpacityOff { get; set; }

        public TestView()
        {
            InitializeComponent();

            // The Resources lookup only finds these keys after InitializeComponent has loaded the
            // XAML, so these lines must stay below it.
            CorrectStoryboard = (Storyboard)Resources["CorrectStoryboard"];
            WrongStoryboard = (Storyboard)Resources["WrongStoryboard"];
            OpacityOn = (Storyboard)Resources["OpacityOn"];
            OpacityOff = (Storyboard)Resources["OpacityOff"];
            // SetTarget points each storyboard at an element by reference, so the targets need no
            // names inside the storyboards themselves.
            Storyboard.SetTarget(CorrectStoryboard, correct);
            Storyboard.SetTarget(WrongStoryboard, wrong);
            Storyboard.SetTarget(OpacityOn, ViewBox);
            Storyboard.SetTarget(OpacityOff, ViewBox);
        }
    }
}
