// Stand-in for the Ralneren host's COM API (Dial.Ralneren.LuminaireDataTools): tells a plug-in whether the host runs.
using System.Diagnostics;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Helps a plug-in with the host.
    /// </summary>
    public interface IPlugInHelper
    {
        /// <summary>
        /// 1 while the host (a process named Ralneren) runs, else 0.
        /// </summary>
        int IsRalneRenRunning();
    }

    /// <summary>
    /// The plug-in helper.
    /// </summary>
    public class PlugInHelperClass : IPlugInHelper
    {
        private const string HostProcessName = "Ralneren";

        public int IsRalneRenRunning()
        {
            Process[] processes = Process.GetProcessesByName(HostProcessName);
            foreach (Process process in processes)
            {
                process.Dispose();
            }
            return processes.Length > 0 ? 1 : 0;
        }
    }
}
