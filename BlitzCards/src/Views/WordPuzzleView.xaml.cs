using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for WordPuzzleView.xaml
    /// </summary>
    public partial class WordPuzzleView : UserControlViewBase
    {
        public WordPuzzleView()
        {
            InitializeComponent();
        }
    }
}
