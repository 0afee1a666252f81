using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Provides an object to describe an event regarding the loading statue and optional object to be used by the sender.
    /// </summary>
    public class CatalogueEventArgs : EventArgs
    {
        private CatalogueStatus m_Status;
        private string m_Message = "";
        private object m_Optional;
        
        /// <param name="catalogueStatus">The status of the catalogue loading.</param>
        /// <param name="message">Information regarding the processing of the task.</param>
        /// <param name="optional">Optional object that can be used by the sender.</param>
        public CatalogueEventArgs(CatalogueStatus catalogueStatus, string message, object optional)
        {
            m_Status = catalogueStatus;
            m_Message = message;
            m_Optional = optional;
        }

        /// <summary>
        /// The status of the catalogue loading.
        /// </summary>
        public CatalogueStatus Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }

        /// <summary>
        /// Information regarding the processing of the task.
        /// </summary>
        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }

        /// <summary>
        /// Optional object that can be used by the sender.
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
    }
}
