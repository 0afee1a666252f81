using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Properties relevant to a Dial catalogue update including the url of where it is located.
    /// </summary>
    [Serializable()]
    public class CatalogueUpdateReleaseInformation
    {
        private string m_Version = "0.0.0.0";//The version of the application and/or database files that this update applies to.
        private string m_Url;//The location where the update can be downloaded from.
        private int m_Priority = 5;//The priority of the update. (1 Highest - 10 Lowest)
        private bool m_IgnoreReleaseCutOffDate = true;//True to ignore the release cut off date and encourage a user to update, otherwise false to make sure the user the release has been made available widely ahead of application upgrade.
        private DateTime m_ReleaseCutOffDate = DateTime.Now;//The date the update was released to everyone.
        private string m_FileName;//The name of the file in the path Url.
        private long m_FileSize;//The file size of the file being downloaded in bytes (binary).
        private string m_FileChecksum;//The checksum of the file being downloaded. The checksum is used to determine if the file has already been downloaded so that it doesn't need to be downloaded again.
        private string m_DescriptionText;//Information relevant to the users of this update.

        /// <summary>
        /// The location on a http server where this file exists.
        /// </summary>
        public string Url
        {
            get
            {
                return m_Url;
            }
            set
            {
                m_Url = value;
            }
        }

        /// <summary>
        /// The version of the update file that is available for download.
        /// </summary>
        public string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }

        /// <summary>
        /// Important updates are given priority 1
        /// </summary>
        public int Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                m_Priority = value;
            }
        }

        /// <summary>
        /// True to ignore the release cut off date and encourage a user to update, otherwise false to make sure the user the release has been made available widely ahead of application upgrade.
        /// </summary>
        public bool IgnoreReleaseCutOffDate
        {
            get
            {
                return m_IgnoreReleaseCutOffDate;
            }
            set
            {
                m_IgnoreReleaseCutOffDate = value;
            }
        }

        /// <summary>
        /// The date that the release was made available widely.
        /// </summary>
        public DateTime ReleaseCutOffDate
        {
            get
            {
                return m_ReleaseCutOffDate;
            }
            set
            {
                m_ReleaseCutOffDate = value;
            }
        }

        /// <summary>
        /// Information relevant to the user.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                return m_DescriptionText;
            }
            set
            {
                m_DescriptionText = value;
            }
        }

        /// <summary>
        /// The name of the file in the Url path.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }

        /// <summary>
        /// The file size in bytes (binary).
        /// </summary>
        public long FileSize
        {
            get
            {
                return m_FileSize;
            }
            set
            {
                m_FileSize = value;
            }
        }

        /// <summary>
        /// The checksum of the file to help evade downloading a file that does not need to be downloaded after a user interrupts the download. 
        /// </summary>
        public string FileChecksum
        {
            get
            {
                return m_FileChecksum;
            }
            set
            {
                m_FileChecksum = value;
            }
        }
    }
}
