using BlitzFramework.Presentation;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for RegisterView.xaml
    /// </summary>
    public partial class RegisterView : WindowViewBase
    {
        public RegisterView()
        {
            InitializeComponent();
        }
    }
}
