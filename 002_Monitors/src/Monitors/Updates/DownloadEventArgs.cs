using System;
using System.Net;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Contains progress information relevant to an attempt to download catalogue information.
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        private DownloadProgressChangedEventArgs m_DownloadProgressEventArgs;
        private object m_Optional = null;

        /// <summary>
        /// Properties relative to the progress of downloading a Dial catalogue.
        /// </summary>
        public DownloadProgressChangedEventArgs DownloadProgressArgs
        {
            get
            {
                return m_DownloadProgressEventArgs;
            }
            set
            {
                m_DownloadProgressEventArgs = value;
            }
        }

        /// <summary>
        /// Optional object that the sender can use to pass useful information.
        /// </summary>
        public object Optional
        {
            get
            {
                return m_Optional;
            }
            set
            {
                m_Optional = value;
            }
        }

        /// <param name="optional">Optional object that the sender can use to pass useful information.</param>
        public DownloadProgressEventArgs(DownloadProgressChangedEventArgs downloadProgressEventArgs, object optional)
        {
            m_DownloadProgressEventArgs = downloadProgressEventArgs;
            m_Optional = optional;
        }
    }
}
