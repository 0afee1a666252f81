using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using NewDatabaseSupport;
using PlugInUtilities;
using SearchTableWorks;

namespace PlugIn
{
    /// <summary>
    /// The start of the PlugIn.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Checks the start-up conditions, finds the manufacturer's catalogue, checks its version, builds its
        /// search table when it is missing and opens the main window.
        /// </summary>
        [STAThread]
        static int Main()
        {
            //the PlugIn runs once, and only beside a running Ralneren
            if (!CUtilities.TestStartUpConditionsMet())
            {
                Report("The PlugIn is already running, or Ralneren is not running.");
                return 1;
            }

            string manufacturer = ConfigurationManager.AppSettings["Manufacturer"];
            string databasePath;
            try
            {
                databasePath = CUtilities.SetDBPath(Application.ExecutablePath, manufacturer);
            }
            catch (FileNotFoundException ex)
            {
                CUtilities.WritePlugInErrorInformation("Program.cs", "Main", ex.Message, ex.StackTrace);
                Report("The catalogue of " + manufacturer + " was not found.");
                return 2;
            }

            Application.EnableVisualStyles();

            //the catalogue with the search profile that ships with the PlugIn
            string profilePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ConfigurationManager.AppSettings["SearchProfile"]);
            SearchTableProfile profile = SearchTableProfile.CreateFromFile(profilePath);
            NewDbSupporter dbSupporter = new NewDbSupporter(databasePath, string.Empty, profilePath);
            if (!dbSupporter.CheckDbVersion())
            {
                dbSupporter.Dispose();
                Report("The catalogue of " + manufacturer + " is older than this PlugIn supports.");
                return 3;
            }

            //the search table is built when it is missing, or lacks the language searched in
            int languageId = profile.Languages.Count > 0 ? profile.Languages[0] : 0;
            if (!dbSupporter.CheckAndBuildSearchTable(false, !dbSupporter.IsLanguageInSearchTable(languageId)))
            {
                dbSupporter.Dispose();
                Report("The search table of the catalogue was not built.");
                return 4;
            }

            Application.Run(new MainForm(dbSupporter, profile));
            return 0;
        }

        private static void Report(string message)
        {
            Console.Error.WriteLine(message);
            MessageBox.Show(message, "RalneRen PlugIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
