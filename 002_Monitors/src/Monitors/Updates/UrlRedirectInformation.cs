using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Basic information to help redirect the path to a catalogue available on the internet.
    /// </summary>
    [Serializable()]
    public class UrlRedirectInformation
    {
        private string m_Url;//The path for the file to download.
        private string m_UrlCheckSum;//The check sum of the file to be downloaded.

        /// <summary>
        /// The Url for which to get the update information file from.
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
        /// The checksum of the file present at the url specified, use the checksum for evasion of downloads of unchanged files.
        /// </summary>
        public string UrlCheckSum
        {
            get
            {
                return m_UrlCheckSum;
            }
            set
            {
                m_UrlCheckSum = value;
            }
        }
    }
}
