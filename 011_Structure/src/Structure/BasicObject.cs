using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Base of every node of the catalogue model: its id, node type and sub type, sort number,
    /// and the informations and language dependent informations linked to the node.
    /// </summary>
    [Serializable()]
    public abstract class BasicObject
    {
        #region Class Member

        /// <summary>
        /// Member variable for the node id (-1 as long as the node is not saved)
        /// </summary>
        protected int m_ID = -1;
        /// <summary>
        /// Member variable for the node type (see NodeTypes)
        /// </summary>
        protected int m_NodeType;
        /// <summary>
        /// Member variable for the node sub type (see NodeSubTypes)
        /// </summary>
        protected int m_NodeSubType;
        /// <summary>
        /// Member variable for the sort number of the node below its parent
        /// </summary>
        protected int m_SortNo;
        /// <summary>
        /// Member variable for the information whether the node is only linked and not saved with its parent
        /// </summary>
        protected bool m_LinkOnly = false;
        /// <summary>
        /// Member variable for the informations of the node
        /// </summary>
        protected List<Information> m_Infos = new List<Information>();
        /// <summary>
        /// Member variable for the language dependent informations of the node
        /// </summary>
        protected List<LanguageDependentInformation> m_LangDepInfos = new List<LanguageDependentInformation>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the node id
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// Gets or sets the node type
        /// </summary>
        public int NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }

        /// <summary>
        /// Gets or sets the node sub type
        /// </summary>
        public int NodeSubType
        {
            get { return m_NodeSubType; }
            set { m_NodeSubType = value; }
        }

        /// <summary>
        /// Gets or sets the sort number of the node
        /// </summary>
        public virtual int SortNo
        {
            get { return m_SortNo; }
            set { m_SortNo = value; }
        }

        /// <summary>
        /// Gets or sets whether the node is only linked (it exists in the database already)
        /// </summary>
        public bool LinkOnly
        {
            get { return m_LinkOnly; }
            set { m_LinkOnly = value; }
        }

        /// <summary>
        /// Gets or sets the informations of the node
        /// </summary>
        public List<Information> Infos
        {
            get { return m_Infos; }
            set { m_Infos = value; }
        }

        /// <summary>
        /// Gets or sets the language dependent informations of the node
        /// </summary>
        public List<LanguageDependentInformation> LangDepInfos
        {
            get { return m_LangDepInfos; }
            set { m_LangDepInfos = value; }
        }

        #endregion

        #region Dial defined informations

        /// <summary>
        /// Tells whether an information is a dial defined one of the given type
        /// </summary>
        private static bool IsDialDefined(Information info, InfoTypes infoType)
        {
            return info != null && info.InformationTypeID == (int)infoType && info.DialDefined == 1;
        }

        /// <summary>
        /// Makes a new dial defined information of the given type and adds it to the node
        /// </summary>
        private Information AddDialDefinedInfo(InfoTypes infoType)
        {
            Information info = new Information();
            info.ID = -1;
            info.DialDefined = 1;
            info.InformationTypeID = (int)infoType;
            m_Infos.Add(info);
            return info;
        }

        /// <summary>
        /// Gets the first dial defined information of the given type, null if there is none
        /// </summary>
        private Information GetDialDefinedInfo(InfoTypes infoType)
        {
            foreach (Information info in m_Infos)
            {
                if (IsDialDefined(info, infoType))
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Gets or creates the dial defined information of the given type
        /// </summary>
        private Information GetOrCreateDialDefinedInfo(InfoTypes infoType)
        {
            Information info = GetDialDefinedInfo(infoType);
            if (info == null)
                info = AddDialDefinedInfo(infoType);
            return info;
        }

        /// <summary>
        /// Gets the text content of a dial defined information
        /// </summary>
        /// <param name="infoType">The information type</param>
        /// <param name="defaultValue">The value given back if the node has no such information</param>
        protected string GetDialDefinedInfoValue(InfoTypes infoType, string defaultValue)
        {
            Information info = GetDialDefinedInfo(infoType);
            if (info == null || info.Content == null)
                return defaultValue;
            return info.Content;
        }

        /// <summary>
        /// Gets the numeric content of a dial defined information
        /// </summary>
        /// <param name="infoType">The information type</param>
        /// <param name="defaultValue">The value given back if the node has no such information</param>
        protected double GetDialDefinedInfoValue(InfoTypes infoType, double defaultValue)
        {
            Information info = GetDialDefinedInfo(infoType);
            if (info == null)
                return defaultValue;
            return info.NumericContent;
        }

        /// <summary>
        /// Sets the text content of a dial defined information, creating the information if needed
        /// </summary>
        protected void SetDialDefinedInfoValue(InfoTypes infoType, string content)
        {
            Information info = GetOrCreateDialDefinedInfo(infoType);
            info.Content = content;
            info.NumericContent = 0;
        }

        /// <summary>
        /// Sets the numeric content of a dial defined information, creating the information if needed
        /// </summary>
        protected void SetDialDefinedInfoValue(InfoTypes infoType, double numericContent)
        {
            Information info = GetOrCreateDialDefinedInfo(infoType);
            info.Content = String.Empty;
            info.NumericContent = numericContent;
        }

        /// <summary>
        /// Gets the text contents of all dial defined informations of a list type
        /// </summary>
        /// <param name="infoType">The information type</param>
        /// <param name="defaultValue">The value taken for an information without text</param>
        protected List<string> GetDialDefinedInfoValueList(InfoTypes infoType, string defaultValue)
        {
            List<string> values = new List<string>();
            foreach (Information info in m_Infos)
            {
                if (IsDialDefined(info, infoType))
                    values.Add(info.Content ?? defaultValue);
            }
            return values;
        }

        /// <summary>
        /// Adds a dial defined information with the given text to a list type
        /// </summary>
        protected void AddDialDefinedInfoToList(InfoTypes infoType, string content)
        {
            AddDialDefinedInfo(infoType).Content = content;
        }

        /// <summary>
        /// Removes the dial defined informations of a list type that carry the given text
        /// </summary>
        protected void DeleteDialDefinedInfoFromList(InfoTypes infoType, string content)
        {
            m_Infos.RemoveAll(delegate(Information info)
            {
                return IsDialDefined(info, infoType) && info.Content == content;
            });
        }

        /// <summary>
        /// Removes all dial defined informations of a list type
        /// </summary>
        protected void ClearDialDefinedInfoList(InfoTypes infoType)
        {
            m_Infos.RemoveAll(delegate(Information info)
            {
                return IsDialDefined(info, infoType);
            });
        }

        #endregion

        #region Dial defined language dependent informations

        /// <summary>
        /// Gets the dial defined language dependent information of the given type, null if there is none
        /// </summary>
        protected LanguageDependentInformation GetDialDefinedLDI(LanguageDependentInfoTypes infoType)
        {
            foreach (LanguageDependentInformation ldi in m_LangDepInfos)
            {
                if (ldi != null && ldi.InformationTypeID == (int)infoType && ldi.DialDefined == 1)
                    return ldi;
            }
            return null;
        }

        /// <summary>
        /// Replaces the dial defined language dependent information of the same type, or adds it
        /// </summary>
        protected void SetDialDefinedLDI(LanguageDependentInformation value)
        {
            for (int i = 0; i < m_LangDepInfos.Count; i++)
            {
                if (m_LangDepInfos[i] != null && m_LangDepInfos[i].InformationTypeID == value.InformationTypeID
                    && m_LangDepInfos[i].DialDefined == 1)
                {
                    m_LangDepInfos[i] = value;
                    return;
                }
            }
            m_LangDepInfos.Add(value);
        }

        /// <summary>
        /// Gets the text of a dial defined language dependent information in the given language
        /// </summary>
        /// <returns>The text, an empty string if there is none in this language</returns>
        protected string GetDialDefinedLDIString(LanguageDependentInfoTypes infoType, int langID)
        {
            LanguageDependentInformation ldi = GetDialDefinedLDI(infoType);
            if (ldi == null)
                return String.Empty;
            return ldi.GetContent(langID) ?? String.Empty;
        }

        /// <summary>
        /// Sets the text of a dial defined language dependent information in the given language:
        /// the information's own language takes the content, any other language a translation.
        /// </summary>
        protected void SetDialDefinedLDIString(LanguageDependentInfoTypes infoType, int langID, string content)
        {
            LanguageDependentInformation ldi = GetDialDefinedLDI(infoType);
            if (ldi == null)
            {
                ldi = new LanguageDependentInformation();
                ldi.ID = -1;
                ldi.DialDefined = 1;
                ldi.InformationTypeID = (int)infoType;
                ldi.LangID = langID;
                ldi.Content = content;
                m_LangDepInfos.Add(ldi);
            }
            else if (ldi.LangID == langID)
            {
                ldi.Content = content;
            }
            else
            {
                ldi.Translations[langID] = content;
            }
        }

        #endregion
    }
}
