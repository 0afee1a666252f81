using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using PlugInUtilities;

namespace PlugIn
{
    /// <summary>
    /// The start of the PlugIn.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Checks the start-up conditions, finds the manufacturer's catalogue and opens the main window.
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
            Application.Run(new MainForm(databasePath));
            return 0;
        }

        private static void Report(string message)
        {
            Console.Error.WriteLine(message);
            MessageBox.Show(message, "RalneRen PlugIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
