/*
 * Carries event data that pairs the completion arguments of a System.Net data download with an
 * optional object from the caller. Both values can be replaced after construction.
 */
using System;
using System.Net;

namespace Dial.Catalogues.Update
{
    #region DownloadUpdateIndexFileCompletedEventArgs
    public class DownloadUpdateIndexFileCompletedEventArgs : EventArgs
    {
        #region Member
        private DownloadDataCompletedEventArgs m_DownloadCompletedEventArgs;
        /// <summary>
        /// Untyped, so a receiver must cast it to whatever the raiser passed, and it may be null.
        /// </summary>
        private object m_Optional;
        public DownloadDataCompletedEventArgs DownloadCompletedArgs
        {
            get { return m_DownloadCompletedEventArgs; }
            set { m_DownloadCompletedEventArgs = value; }
        }
        public object Optional
        {
            get { return m_Optional; }
            set { m_Optional = value; }
        }
        #endregion
        public DownloadUpdateIndexFileCompletedEventArgs(DownloadDataCompletedEventArgs downloadCompletedEventArgs, object optional)
        {
            m_DownloadCompletedEventArgs = downloadCompletedEventArgs;
            m_Optional = optional;
        }
    }
    #endregion
}
