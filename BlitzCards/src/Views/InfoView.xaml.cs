using System.Reflection;
using System.Windows;

namespace BlitzCards.Views
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class InfoView : Window
    {
        public InfoView()
        {
            InitializeComponent();
            versionText.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
