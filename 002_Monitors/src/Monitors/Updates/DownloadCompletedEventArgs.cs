using System;
using System.Net;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Contains the DownloadDataCompletedEventArgs and optional object from a completed download of catalogue data.
    /// </summary> 
    public class DownloadCompletedEventArgs : EventArgs
    {
        private CatalogueUpdateReleaseInformation m_DownloadFileInfo;
        private DownloadDataCompletedEventArgs m_DownloadCompletedEventArgs;
        private object m_Optional = null;

        /// <summary>
        /// Properties relevant to the catalogue that has been downloaded.
        /// </summary>
        public CatalogueUpdateReleaseInformation DownloadFileInfo
        {
            get
            {
                return m_DownloadFileInfo;
            }
            set
            {
                m_DownloadFileInfo = value;
            }
        }

        /// <summary>
        /// The events are passed back if the download has completed.
        /// </summary>
        public DownloadDataCompletedEventArgs DownloadCompletedArgs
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
        /// The optional object that the sender can use to store some additional information.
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

        /// <param name="catalogueUpdateInformation">Properties relevant to the catalogue that has been downloaded.</param>
        /// <param name="downloadCompletedEventArgs">Events passed back when the download has completed.</param>
        /// <param name="optional">An optional object that the sender can use to store some additional information.</param>
        public DownloadCompletedEventArgs(CatalogueUpdateReleaseInformation catalogueUpdateInformation, DownloadDataCompletedEventArgs downloadCompletedEventArgs, object optional)
        {
            m_DownloadFileInfo = catalogueUpdateInformation;
            m_DownloadCompletedEventArgs = downloadCompletedEventArgs;
            m_Optional = optional;
        }
    }
}
