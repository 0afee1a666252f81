// Stand-in for the Ralneren host's COM API (Dial.Ralneren.LuminaireDataTools): the folders of the stand-in host
// into which products are sent (its project, its user database, its manufacturer databases).
using System;
using System.IO;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// The stand-in host's folders.
    /// </summary>
    public static class HostFolders
    {
        private static string m_Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ralneren stand-in");

        /// <summary>
        /// The folder that holds the host's folders (default: "Ralneren stand-in" in the user's application data).
        /// </summary>
        public static string Root
        {
            get { return m_Root; }
            set { m_Root = value; }
        }

        /// <summary>
        /// The host's current project: products sent to the project.
        /// </summary>
        public static string Project
        {
            get { return Path.Combine(m_Root, "Project"); }
        }

        /// <summary>
        /// The host's user database: products sent to the user database.
        /// </summary>
        public static string UserDatabase
        {
            get { return Path.Combine(m_Root, "UserDatabase"); }
        }

        /// <summary>
        /// The host's manufacturer databases: one folder per manufacturer.
        /// </summary>
        public static string Database
        {
            get { return Path.Combine(m_Root, "Database"); }
        }
    }
}
