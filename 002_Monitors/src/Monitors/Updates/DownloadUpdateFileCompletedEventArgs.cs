using System;
using System.Net;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Contains the DownloadDataCompletedEventArgs and optional object from a completed download of catalogue data.
    /// </summary> 
    public class DownloadUpdateFileCompletedEventArgs : EventArgs
    {
        private DownloadDataCompletedEventArgs m_DownloadCompletedEventArgs;
        private CatalogueDatabaseUpdateFileInformation m_UpdateFileInformation;
        private object m_Optional = null;

        /// <summary>
        /// The properties and events that are passed back if the download has completed.
        /// </summary>
        public DownloadDataCompletedEventArgs DownloadCompletedEventArgs
        {
            get
            {
                return m_DownloadCompletedEventArgs;
            }
            set
            {
                m_DownloadCompletedEventArgs = value;
            }
        }

        /// <summary>
        /// Properties relevant to the file downloaded.
        /// </summary>
        public CatalogueDatabaseUpdateFileInformation UpdateFileInformation
        {
            get
            {
                return m_UpdateFileInformation;
            }
            set
            {
                m_UpdateFileInformation = value;
            }
        }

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

        public DownloadUpdateFileCompletedEventArgs(DownloadDataCompletedEventArgs downloadCompletedEventArgs, CatalogueDatabaseUpdateFileInformation updateFileInformation, object optional)
        {
            m_DownloadCompletedEventArgs = downloadCompletedEventArgs;
            m_UpdateFileInformation = updateFileInformation;
            m_Optional = optional;
        }
    }
}
