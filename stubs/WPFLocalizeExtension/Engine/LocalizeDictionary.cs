/*
 * Stand-in for the WPFLocalizeExtension package, which no registry here serves: only the members
 * that BlitzFramework and BlitzCards call. It holds the culture in which texts are looked up.
 */
using System.Globalization;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        private static readonly LocalizeDictionary instance = new LocalizeDictionary();

        public static LocalizeDictionary Instance
        {
            get { return instance; }
        }

        private CultureInfo culture = CultureInfo.CurrentUICulture;

        public CultureInfo Culture
        {
            get { return culture; }
            set { culture = value ?? CultureInfo.CurrentUICulture; }
        }
    }
}
