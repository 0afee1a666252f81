using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    ///     Represents the event parameters for the <see cref="CatalogueDatabaseUpdaterBase.ErrorOccurred" /> event.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        //Private variables
        private ErrorType m_Type;
        private string m_Message = "";
        private object m_Optional;

        #region "Properties"

        /// <summary>
        ///     Gets or sets the type of error that has been encountered.
        /// </summary>
        /// <value>The type of error that has been encountered.</value>
        public ErrorType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        ///     Gets or sets a <see cref="String" /> that represents a error message.
        /// </summary>
        /// <value>A <see cref="String" /> that represents a error message.</value>
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        /// <summary>
        ///     Gets or sets an optional parameter associated with the error.
        /// </summary>
        /// <value>An optional parameter associated with the error.</value>
        /// <remarks>
        ///     When <see cref="ErrorType.DownloadError" />, this parameter may contain an
        ///     instance of a <see cref="Int32" /> value.
        /// </remarks>
        public object Optional
        {
            get { return m_Optional; }
            set { m_Optional = value; }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        ///     Initializes a new instance of the <see cref="ErrorEventArgs" />.
        /// </summary>
        public ErrorEventArgs()
        {
            // Do nothing
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ErrorEventArgs" />.
        /// </summary>
        /// <param name="type">The type of error that has been encountered.</param>
        /// <param name="message">A <see cref="String" /> that represents a error message.</param>
        /// <param name="optional">
        ///     An optional parameter associated with the error.
        ///     <para>
        ///         See remarks.
        ///     </para>
        /// </param>
        /// <remarks>
        ///     When <see cref="ErrorType.DownloadError" />, this parameter may contain an
        ///     instance of a <see cref="Int32" /> value.
        /// </remarks>
        public ErrorEventArgs(ErrorType type, string message, object optional)
        {
            m_Type = type;
            m_Message = message;
            m_Optional = optional;
        }

        #endregion
    }
}
