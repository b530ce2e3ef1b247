using BlitzFramework.Helpers;

namespace BlitzCards.Data
{
    public static class Helpers
    {
        /// <summary>
        /// The text of the key in the program's resources, in the current language.
        /// </summary>
        public static string LocalizeName(string key)
        {
            return LocalizeHelpers.LocalizeName(key);
        }
    }
}
