using System.Diagnostics;
using System.IO;

namespace Watcher
{
    /// <summary>
    /// Watches the processes of other programs.
    /// </summary>
    public static class WatchDog
    {
        /// <summary>
        /// Tells whether a process of the given program runs.
        /// </summary>
        /// <param name="exeName">The program's file name, with or without ".exe"</param>
        /// <returns>true while a process of that name runs</returns>
        public static bool IsRunning(string exeName)
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName)).Length > 0;
        }
    }
}
