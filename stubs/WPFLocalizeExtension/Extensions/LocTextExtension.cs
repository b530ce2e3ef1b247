/*
 * Stand-in for the WPFLocalizeExtension package, which no registry here serves: only the members
 * that BlitzFramework calls. A key "Assembly:Dictionary:Key" is read from the resource named
 * Dictionary in that assembly, in LocalizeDictionary.Instance.Culture (falling back as .NET does).
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    public class LocTextExtension
    {
        private readonly string key;

        public LocTextExtension(string key)
        {
            this.key = key;
        }

        public bool ResolveLocalizedValue(out string value)
        {
            value = null;
            string[] parts = key.Split(':');
            if (parts.Length != 3)
                return false;

            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0])
                                ?? Assembly.Load(parts[0]);
            string resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n == parts[1] + ".resources" || n.EndsWith("." + parts[1] + ".resources"));
            if (resource == null)
                return false;

            var manager = new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly);
            value = manager.GetString(parts[2], LocalizeDictionary.Instance.Culture);
            return value != null;
        }
    }
}
