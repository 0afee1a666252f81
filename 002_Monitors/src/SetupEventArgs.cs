using System;

namespace Dial.Catalogues.Update
{
    /// <summary>
    ///     Represents the event parameters for the <see cref="CatalogueDatabaseUpdaterBase.SetupProgressChanged" /> event.
    /// </summary>
    public class SetupEventArgs : EventArgs
    {
        //private variables
        private SetupProgressStatus m_ProgressStatus;
        private string m_Message = "";
        private object m_Optional;

        #region "Properties"

        /// <summary>
        ///     Gets or sets the condition of the progress.
        /// </summary>
        /// <value>The condition of the progress.</value>
        public SetupProgressStatus ProgressStatus
        {
            get { return m_ProgressStatus; }
            set { m_ProgressStatus = value; }
        }

        /// <summary>
        ///     Gets or sets a <see cref="String" /> that represents a message that describes the progress.
        /// </summary>
        /// <value>A <see cref="String" /> that represents a message that describes the progress.</value>
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        /// <summary>
        ///     Gets or sets an optional parameter associated with the change in progress status represented by this instance of
        ///     the
        ///     <see cref="SetupEventArgs" /> object.
        /// </summary>
        /// <value>
        ///     An optional parameter associated with the change in progress status represented by this instance of the
        ///     <see cref="SetupEventArgs" /> object.
        /// </value>
        /// <remarks>
        ///     When <see cref="SetupProgressStatus.FileInstalling" /> is the progress status, this parameter may contain an
        ///     instance of a
        ///     <see cref="CatalogueDatabaseUpdateFileInformation" /> object
        ///     that represents the file that is being installed.
        /// </remarks>
        public object Optional
        {
            get { return m_Optional; }
            set { m_Optional = value; }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        ///     Initializes a new instance of the <see cref="SetupEventArgs" />.
        /// </summary>
        /// <param name="progressStatus">The condition of the installation.</param>
        /// <param name="message">A <see cref="String" /> that represents a message that describes the progress.</param>
        /// <param name="optional">
        ///     An optional parameter associated with the change in progress status represented by this instance.
        ///     <para>See remarks</para>
        /// </param>
        /// <remarks>
        ///     When <see cref="SetupProgressStatus.FileInstalling" /> is the progress status, this parameter may contain an
        ///     instance of a
        ///     <see cref="CatalogueDatabaseUpdateFileInformation" /> object
        ///     that represents the file that is being installed.
        /// </remarks>
        public SetupEventArgs(SetupProgressStatus progressStatus, string message, object optional)
        {
            m_ProgressStatus = progressStatus;
            m_Message = message;
            m_Optional = optional;
        }

        #endregion

    }
}
