/*
 * Resolves localized text by key through WPFLocalizeExtension.
 */
using System.Windows;
using WPFLocalizeExtension.Extensions;

namespace BlitzFramework.Helpers
{
    public class LocalizeHelpers
    {
        /// <summary>
        /// This is put in front of every key; when it is null, the key is used alone.
        /// </summary>
        public static string RootNamespace { get; set; }
        #region Public methods

        public static string LocalizeName(string name)
        {
            try
            {
                var text = new LocTextExtension(RootNamespace + name);
                text.ResolveLocalizedValue(out name);
            }
            catch
            {
                // Any exception during lookup yields an empty string instead of the key.
                return string.Empty;
            }
            return name;
        }

        #endregion
    }
}
