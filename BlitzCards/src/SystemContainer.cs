/*
 * Holds the program-wide instances in static properties with public setters, so any code can read
 * or replace them; each stays null until something assigns it. ProgramPath derives the program
 * folder from the application domain.
 */
using System;
using System.IO;
using BlitzCards.Data;
using BlitzCards.Manager;
using BlitzCards.Manager.Audio;
using BlitzCards.Views;
using BlitzStats;

namespace BlitzCards
{
    /// <summary>
    /// The program's single instances, filled at start.
    /// </summary>
    public static class SystemContainer
    {
        public static DataManager DataManager { get; set; }
        public static Preferences Preferences { get; set; }
        public static RecentFileManager RecentFileManager { get; set; }
        public static XmlManager XmlManager { get; set; }
        public static NAudioManager Audio { get; set; }
        public static SpeechManager SpeechManager { get; set; }
        public static Statistics StatisticsEntities { get; set; }
        public static MainWindow MainWindow { get; set; }

        public static string ProgramPath
        {
            // Trimming the trailing separator lets callers append their own, e.g. "C:\App\"
            // becomes "C:\App".
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }
    }
}
