using System.Windows.Media;

namespace BlitzCards.Data
{
    /// <summary>
    /// A named brush for the colour lists of the preferences.
    /// </summary>
    public class SolidColorBrushComboBoxItem
    {
        public string Name { get; set; }
        public SolidColorBrush Brush { get; set; }
    }
}
