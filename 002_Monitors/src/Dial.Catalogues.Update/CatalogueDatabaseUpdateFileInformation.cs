/*
 * Holds serializable data about one update file: its kind, its download URL, and the original
 * file's name, version, size and checksum. Every string field starts non-null, so a freshly
 * constructed instance can be read without null checks until the setters fill it.
 */
using System;

namespace Dial.Catalogues.Update
{
    #region CatalogueDatabaseUpdateFileInformation
    [Serializable]
    public class CatalogueDatabaseUpdateFileInformation
    {
        #region Member
        private CatalogueDatabaseUpdateFileType m_UpdateFileType;
        /// <summary>
        /// Starts as an empty string rather than null, so callers can test it with a length check.
        /// </summary>
        private string m_DownloadUrl = "";
        
        private string m_OriginFileName = "";
        private string m_OriginFileVersion = "0.0.0.0";
        private long m_OriginFileSize = 0;
        private string m_OriginFileChecksum = "";
        #endregion
        public CatalogueDatabaseUpdateFileInformation()
        { }

        #region Properties

        public CatalogueDatabaseUpdateFileType UpdateFileType
        {
            get { return m_UpdateFileType; }
            set { m_UpdateFileType = value; }
        }
        public string DownloadUrl
        {
            get { return m_DownloadUrl; }
            set { m_DownloadUrl = value; }
        }
        public string OriginFileName
        {
            get { return m_OriginFileName; }
            set { m_OriginFileName = value; }
        }
        public string OriginFileVersion
        {
            get { return m_OriginFileVersion; }
            set { m_OriginFileVersion = value; }
        }
        public long OriginFileSize
        {
            get { return m_OriginFileSize; }
            set { m_OriginFileSize = value; }
        }
        public string OriginFileChecksum
        {
            get { return m_OriginFileChecksum; }
            set { m_OriginFileChecksum = value; }
        }
        #endregion
    }
    #endregion
    #region CatalogueDatabaseUpdateFileType
    [Serializable]
    public enum CatalogueDatabaseUpdateFileType
    {
        /// <summary>
        /// Unknown is the zero value, so an instance whose UpdateFileType was never set reports
        /// Unknown.
        /// </summary>
        Unknown = 0,
        Database,
        File
    }
    #endregion
}
