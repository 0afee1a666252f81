using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    ///     Represents the event parameters for a <see cref="CatalogueDatabaseUpdaterBase.UpdateAborted" /> event.
    /// </summary>
    public class AbortEventArgs : EventArgs
    {

        //private variables
        private AbortReason m_Reason;
        private string m_Message = "";
        private object m_Optional;

        #region "Properties"

        /// <summary>
        ///     Gets or sets the reason why the update to the catalogue was aborted.
        /// </summary>
        /// <value>The reason why the update to the catalogue was aborted.</value>
        public AbortReason Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }

        /// <summary>
        ///     Gets or sets a <see cref="System.String" /> that represents a message describing why the update was aborted.
        /// </summary>
        /// <value>A <see cref="System.String" /> that represents a message describing why the update was aborted.</value>
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        /// <summary>
        ///     Gets or sets an optional parameter associated with the abort reason represented by this instance of the
        ///     <see cref="AbortEventArgs" /> object.
        /// </summary>
        /// <value>An optional parameter associated with the abort reason represented by this instance of the <see cref="AbortEventArgs" /> object.</value>
        /// <remarks>
        ///     When <see cref="AbortReason.DownloadError" /> is the abort reason, this parameter may contain a nullable instance of the
        ///     <see cref="Int32" /> primitive type.
        ///     When <see cref="AbortReason.ChecksumMismatch" /> is the abort reason, this parameter may contain a nullable instance of the
        ///     <see cref="CatalogueDatabaseUpdateFileInformation" />
        ///     object representing the file that failed the integrity check.
        /// </remarks>
        public object Optional
        {
            get { return m_Optional; }
            set { m_Optional = value; }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        ///     Insantiates a new instance of the <see cref="AbortEventArgs" /> object.
        /// </summary>
        public AbortEventArgs()
        {
            //Do nothing
        }

        /// <summary>
        ///     Instantiates a new instance of the <see cref="AbortEventArgs" />.
        /// </summary>
        /// <param name="reason">The update abort reason.</param>
        /// <param name="message">A <see cref="String" /> that represents a message that describes why the update was aborted.</param>
        /// <param name="optional">
        ///     An optional parameter associated with the abort reason represented by this instance.
        ///     <para>See remarks.</para>
        /// </param>
        /// <remarks>
        ///     When <see cref="AbortReason.DownloadError" /> is the abort reason, this parameter may contain a nullable instance
        ///     of the <see cref="Int32" />
        ///     primitive type.
        ///     When <see cref="AbortReason.ChecksumMismatch" /> is the abort reason, this parameter may contain a nullable
        ///     instance of the
        ///     <see cref="CatalogueDatabaseUpdateFileInformation" />
        ///     object representing the file that failed the integrity check.
        /// </remarks>
        public AbortEventArgs(AbortReason reason, string message, object optional)
        {
            m_Reason = reason;
            m_Message = message;
            m_Optional = optional;
        }

        #endregion
    }
}
