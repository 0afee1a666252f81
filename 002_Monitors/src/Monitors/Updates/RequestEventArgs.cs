using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Provides an object to describe an event about a request to load data and optional object to be used by the sender.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        private string m_Message = "";
        private object m_Optional;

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

        /// <param name="message">Information about the event.</param>
        /// <param name="optional">Optional object that can be used by the sender.</param>
        public RequestEventArgs(string message, object optional)
        {
            m_Message = message;
            m_Optional = optional;
        }
    }
}
