using System;
using System.Collections.Generic;

namespace Dial.Catalogues.Update
{
    /// <summary>
    ///     Represents the update information of a catalogue database.
    /// </summary>
    [SerializableAttribute()]
    public class CatalogueDatabaseUpdateInformation
    {
        //Private members
        private List<CatalogueDatabaseUpdateFileInformation> m_UpdateFiles = new List<CatalogueDatabaseUpdateFileInformation>();
        private string m_UpdateDescription = "";

        #region "Constructors"

        /// <summary>
        ///     Represents the update information of a catalogue database.
        /// </summary>
        public CatalogueDatabaseUpdateInformation()
        {
            //Nothing to do here
        }

        #endregion
        #region "Properties"

        /// <summary>
        ///     Gets or sets a <see cref="List{T}" /> that contains the updated files.
        /// </summary>
        /// <value>
        ///     A <see cref="List{T}" /> that contains the updated files.
        /// </value>
        public List<CatalogueDatabaseUpdateFileInformation> UpdateFiles
        {
            get { return m_UpdateFiles; }
            set
            {
                m_UpdateFiles = value;
            }
        }

        /// <summary>
        ///     Gets or sets the new description of the catalogue (optional).
        /// </summary>
        /// <value>The new description of the catalogue (optional).</value>
        public string UpdateDescription
        {
            get { return m_UpdateDescription; }
            set
            {
                m_UpdateDescription = value;
            }
        }

        #endregion
    }
}
