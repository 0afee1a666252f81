using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// Provides an object to describe an event regarding the finishing status and optional object to be used by the sender.
    /// </summary>
    public class FinishEventArgs : EventArgs
    {
        private FinishStatus m_Status;
        private string m_Message = "";
        private object m_Optional;

        /// <summary>
        /// The status with which the task has finished.
        /// </summary>
        public FinishStatus Status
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
        
        public FinishEventArgs()
        {
        }

        /// <param name="status">The status with which the task has finished.</param>
        /// <param name="message">Information regarding the processing of the task.</param>
        /// <param name="optional">Optional object that can be used by the sender.</param>
        public FinishEventArgs(FinishStatus status, string message, object optional)
        {
            m_Status = status;
            m_Message = message;
            m_Optional = optional;
        }
    }
}
