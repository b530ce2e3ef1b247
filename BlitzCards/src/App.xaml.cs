using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Windows;
using BlitzCards.Controllers;
using BlitzCards.Data;
using BlitzCards.Manager;
using BlitzCards.Manager.Audio;
using BlitzFramework.Helpers;
using BlitzStats;

namespace BlitzCards
{
    /// <summary>
    /// The start: fills SystemContainer, loads the preferences and recent files and shows the main window.
    /// MainController ends the process itself (after closing, or after the final save), so the
    /// program does not shut down on its own.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LocalizeHelpers.RootNamespace = "BlitzCards:Strings:";

            SystemContainer.DataManager = new DataManager();
            SystemContainer.Preferences = new Preferences();
            SystemContainer.RecentFileManager = new RecentFileManager();
            SystemContainer.XmlManager = new XmlManager();
            SystemContainer.SpeechManager = new SpeechManager();
            SystemContainer.Audio = new NAudioManager();

            if (!PreferencesManager.LoadApplicationData())
            {
                SystemContainer.Preferences.Initialize();
            }
            Preferences.IsRegistered = RegisterManager.IsValidKey(Preferences.RegisterName, Preferences.RegisterKey);
            Directory.CreateDirectory(Preferences.WorkDir);

            // LINQ to SQL does not expand |DataDirectory|: the context gets the database file's full path in the work folder.
            var connectionBuilder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["Statistics"].ConnectionString);
            connectionBuilder.AttachDBFilename = Path.GetFullPath(connectionBuilder.AttachDBFilename.Replace("|DataDirectory|", Preferences.WorkDir));
            SystemContainer.StatisticsEntities = new Statistics(connectionBuilder.ConnectionString);
            if (!SystemContainer.StatisticsEntities.DatabaseExists())
            {
                SystemContainer.StatisticsEntities.CreateDatabase();
            }

            SystemContainer.Audio.Init();

            new MainController().ShowDialog();
        }
    }
}
