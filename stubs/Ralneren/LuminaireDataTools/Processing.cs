// Stand-in for the Ralneren host's COM API (Dial.Ralneren.LuminaireDataTools): starts processes for a plug-in.
using System.ComponentModel;
using System.Diagnostics;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Starts processes.
    /// </summary>
    public static class Processing
    {
        /// <summary>
        /// Starts the process of the file.
        /// </summary>
        /// <param name="fileName">The program to start.</param>
        /// <param name="processWindowStyle">The window style of the new process.</param>
        /// <param name="errorHandling">True: a failing start (file not found, ...) is thrown as Win32Exception;
        /// false: it is ignored.</param>
        public static void StartProcess(string fileName, ProcessWindowStyle processWindowStyle, bool errorHandling)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
            startInfo.WindowStyle = processWindowStyle;
            startInfo.UseShellExecute = false;
            try
            {
                Process.Start(startInfo).Dispose();
            }
            catch (Win32Exception)
            {
                if (errorHandling)
                {
                    throw;
                }
            }
        }
    }
}
