/*
 * Saves and restores, by reflection rather than a fixed list, the settings held as public static
 * properties of Preferences, in one XML file. SaveApplicationData writes one Value element per
 * stored property, then the font, then the recent file names. LoadApplicationData reads them back,
 * rebuilds the card brushes from the colour strings, sets the font, and adds the recent files. A
 * new writable bool, int, double, string or SortDescription property on Preferences is therefore
 * saved with no change here.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;
using BlitzCards.Manager;

namespace BlitzCards.Data
{
    /// <summary>
    /// Keeps the static Preferences values (colours and font by name) and the recent files in one file
    /// under the user's application-data folder. IsRegistered is not kept: the start sets it by the key check.
    /// </summary>
    public static class PreferencesManager
    {
        public static string FileName
        {
            // The path is rebuilt on every read from the user's application-data folder.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BlitzCards", "Preferences.xml"); }
        }

        private static PropertyInfo[] StoredProperties()
        {
            // Only writable properties of these five types pass; properties of any other type are
            // left out here. IsRegistered is excluded by name.
            return typeof(Preferences).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.CanWrite && p.Name != "IsRegistered" && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(int) || p.PropertyType == typeof(double)
                            || p.PropertyType == typeof(string) || p.PropertyType == typeof(SortDescription)))
                .ToArray();
        }

        public static void SaveApplicationData()
        {
            var root = new XElement("Preferences");
            foreach (PropertyInfo property in StoredProperties())
            {
                object value = property.GetValue(null);
                // A SortDescription is stored as "name|direction", for example "Title|Ascending",
                // and Load splits it at the bar.
                if (value is SortDescription)
                    value = ((SortDescription)value).PropertyName + "|" + ((SortDescription)value).Direction;
                // A null value is left out of the file, so on load that property keeps its current
                // value.
                if (value != null)
                    root.Add(new XElement("Value", new XAttribute("Name", property.Name), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
            }
            if (Preferences.cardFont != null)
                root.Add(new XElement("Font", Preferences.cardFont.Source));
            // The recent files are written in the manager's list order and added back in that
            // order on load.
            foreach (RecentFile recentFile in SystemContainer.RecentFileManager.recentFiles)
                root.Add(new XElement("RecentFile", recentFile.Filename));

            // The folder does not exist before the first save. CreateDirectory does nothing when
            // it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            root.Save(FileName);
        }

        /// <summary>
        /// Loads the saved values and recent files; false when nothing has been saved yet.
        /// </summary>
        public static bool LoadApplicationData()
        {
            // With no file, the properties keep their defaults, and the brushes and the font are
            // not rebuilt here.
            if (!File.Exists(FileName))
                return false;

            XElement root = XElement.Load(FileName);
            foreach (PropertyInfo property in StoredProperties())
            {
                // Values are matched by name, so their order in the file does not matter. A saved
                // name with no matching property is ignored, and among duplicates the first one
                // wins.
                XElement element = root.Elements("Value").FirstOrDefault(e => (string)e.Attribute("Name") == property.Name);
                if (element == null)
                    continue;
                if (property.PropertyType == typeof(SortDescription))
                {
                    string[] parts = element.Value.Split('|');
                    property.SetValue(null, new SortDescription(parts[0], (ListSortDirection)Enum.Parse(typeof(ListSortDirection), parts[1])));
                }
                else
                    property.SetValue(null, Convert.ChangeType(element.Value, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
            }

            // The brushes are rebuilt from the colour strings just loaded, or from the defaults
            // when a colour was not saved. A string the converter cannot read throws here.
            var brushConverter = new BrushConverter();
            Preferences.cardFrontBackground = (SolidColorBrush)brushConverter.ConvertFromString(Preferences.CardFrontBackgroundColor);
            Preferences.cardBackBackground = (SolidColorBrush)brushConverter.ConvertFromString(Preferences.CardBackBackgroundColor);
            Preferences.cardText = (SolidColorBrush)brushConverter.ConvertFromString(Preferences.CardTextColor);
            Preferences.cardBorder = (SolidColorBrush)brushConverter.ConvertFromString(Preferences.CardBorderColor);
            Preferences.cardPictureBackground = (SolidColorBrush)brushConverter.ConvertFromString(Preferences.CardPictureBackgroundColor);
            XElement font = root.Element("Font");
            // Without a saved font, the system status-bar font is used.
            Preferences.cardFont = font != null ? new FontFamily(font.Value) : System.Windows.SystemFonts.StatusFontFamily;

            foreach (XElement recentFile in root.Elements("RecentFile"))
                SystemContainer.RecentFileManager.Add(new RecentFile(recentFile.Value));
            return true;
        }
    }
}
