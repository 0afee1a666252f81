/*
 * Carries event data that pairs one relevant update entry with the update index it came from. Both
 * values can be replaced through their setters.
 */
using System;

namespace Dial.Catalogues.Update
{
    public class ReportRelevantUpdateEventArgs : EventArgs
    {
        public CatalogueDatabaseUpdateInformation RelevantUpdate
        {
            get { return m_RelevantUpdate; }
            set { m_RelevantUpdate = value; }
        }
        public CatalogueDatabaseUpdateIndex OrigionCatalogueDataUpdateIndex
        {
            get { return m_OrigionCatalogueDataUpdateIndex; }
            set { m_OrigionCatalogueDataUpdateIndex = value; }
        }
        #region Member
        /// <summary>
        /// These initializers create empty objects, but the only constructor then overwrites both
        /// fields, so a null argument leaves the field null.
        /// </summary>
        CatalogueDatabaseUpdateInformation m_RelevantUpdate = new CatalogueDatabaseUpdateInformation();
        CatalogueDatabaseUpdateIndex m_OrigionCatalogueDataUpdateIndex = new CatalogueDatabaseUpdateIndex();
        #endregion
        public ReportRelevantUpdateEventArgs(CatalogueDatabaseUpdateInformation relevantUpdate, CatalogueDatabaseUpdateIndex catalogueDatabaseUpdateIndex)
        {
            m_RelevantUpdate = relevantUpdate;
            m_OrigionCatalogueDataUpdateIndex = catalogueDatabaseUpdateIndex;
        }
    }
}
