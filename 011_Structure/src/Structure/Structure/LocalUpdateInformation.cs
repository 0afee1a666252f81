/*
 * Remembers the result of the last update check, namely when it ran and the version, information
 * text, priority, download URL and checksum it found, as a serializable record of plain
 * properties.
 */
using System;

namespace Structure
{
    [Serializable()]
    public class LocalUpdateInformation
    {
        /// <summary>
        /// DateTime.MinValue stands for no check yet, since every real check time compares later
        /// than it.
        /// </summary>
        private DateTime m_LastUpdateCheck = DateTime.MinValue;

        /// <summary>
        /// Version, text, URL and checksum start as these placeholders and the priority starts at 5
        /// until a check result is stored.
        /// </summary>
        private string m_LastVersionFound = "0.0.0.0";
        private string m_LastUpdateInformation = String.Empty;
        private int m_LastPriority = 5;
        private string m_LastDownloadURL = String.Empty;
        private string m_LastCheckSum = String.Empty;



        public string LastCheckSum
        {
            get { return m_LastCheckSum; }
            set { m_LastCheckSum = value; }
        }
        public string LastDownloadURL
        {
            get { return m_LastDownloadURL; }
            set { m_LastDownloadURL = value; }
        }
        public int LastPriority
        {
            get { return m_LastPriority; }
            set { m_LastPriority = value; }
        }
        public string LastUpdateInformation
        {
            get { return m_LastUpdateInformation; }
            set { m_LastUpdateInformation = value; }
        }

        public string LastVersionFound
        {
            get { return m_LastVersionFound; }
            set { m_LastVersionFound = value; }
        }

        public DateTime LastUpdateCheck
        {
            get { return m_LastUpdateCheck; }
            set { m_LastUpdateCheck = value; }
        }
    }
}
