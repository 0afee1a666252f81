/*
 * Group keeps all its data in one list of NumberedObject entries, each pairing a sort number with
 * untyped content such as Information, LanguageDependentInformation or File objects. Accessors
 * scan that list for the first entry of the wanted content type whose info type matches and whose
 * DialDefined flag is 1, or for a PictureGroup file with the wanted SortNo. The name found this
 * way drives ToString, which in turn drives sorting through CompareTo and SortMode.
 * SetDialDefinedInfoValueNO and GetDialDefinedInfoValueNO let derived classes store and fetch
 * plain info values tagged with a sort number.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Implementing IComparable&lt;Group&gt; lets a List&lt;Group&gt; be sorted with Sort; the
    /// comparison mode is taken from the left-hand group's SortMode only.
    /// </summary>
    [Serializable()]
    public class Group : BasicObject, IComparable<Group>
    {
        /// <summary>
        /// List of NumberedObjects
        /// </summary>
        private List<NumberedObject> m_ContentList = new List<NumberedObject>();
        /// <summary>
        /// Is set, when a new language had been added, but no translation exist! 
        /// Then the group is displayed in the "old" language
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        private int m_DisplayLanguage = 0;

        /// <summary>
        /// Determines which sort mode is mainly used to sort the articles within the <see cref="Group"/>.
        /// This is not a savestate variable!
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        private SortMode m_SortMode = SortMode.Index;
        #region Properties
        /// <summary>
        /// Determines which sort mode is mainly used to sort the articles within the <see cref="Group"/>.
        /// This is not a savestate variable!
        /// </summary>
        public SortMode SortMode
        {
            // m_SortMode is an OptionalField: when a stream lacks it, deserialization leaves the
            // enum's zero value instead of running the Index initializer, since field initializers
            // do not run during binary deserialization.
            get { return m_SortMode; }
            set { m_SortMode = value; }
        }

        /// <summary>
        /// Exposes the live list; entries added here are found by all the lookups below.
        /// </summary>
        public List<NumberedObject> ContentList
        {
            get { return m_ContentList; }
            set { m_ContentList = value; }
        }
        #endregion
        #region Function
        /// <summary>
        /// Uses only the first dial-defined Name entry: if its LangID equals langID its Content is
        /// returned, otherwise the translation stored under langID. A missing entry or translation
        /// gives an empty string, and a translation that is not a string gives null through the as
        /// cast.
        /// </summary>
        public string GetName(int langID)
        {
            LanguageDependentInformation ldi = null;
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is LanguageDependentInformation
                    && ((LanguageDependentInformation)no.Content).InformationTypeID == (int)LanguageDependentInfoTypes.Name
                    && ((LanguageDependentInformation)no.Content).DialDefined == 1)
                {
                    ldi = (LanguageDependentInformation)no.Content;
                    break;
                }
            }
            if (ldi == null)
                return System.String.Empty;
            else
            {
                string ret = System.String.Empty;
                if (ldi.LangID == langID)
                {
                    ret = ldi.Content;
                }
                else
                {
                    if (ldi.Translations.ContainsKey(langID))
                        ret = ldi.Translations[langID] as string;
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns the stored Name object itself, not a copy, after writing [ID, NodeSubType] into
        /// its Tag, so the tag stays on the group's entry; with no Name entry a new empty object
        /// without a tag is returned and nothing is added to the list.
        /// </summary>
        public LanguageDependentInformation GetNameLDI()
        {
            LanguageDependentInformation ldi = new LanguageDependentInformation();
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is LanguageDependentInformation
                    && ((LanguageDependentInformation)no.Content).InformationTypeID == (int)LanguageDependentInfoTypes.Name
                    && ((LanguageDependentInformation)no.Content).DialDefined == 1)
                {
                    ldi = (LanguageDependentInformation)no.Content;
                    ldi.Tag = new int[] { this.ID, this.NodeSubType };
                    break;
                }
            }
            return ldi;
        }
        public String NameString
        {
            get
            {
                return this.ToString();
            }
        }
        #endregion
        #region IComparable<Group> Members

        /// <summary>
        /// Index mode orders by SortNo and breaks ties by name: SortNo 2 against 5 returns -1,
        /// while two groups with SortNo 3 are ordered by their names. Name mode ignores SortNo, any
        /// other mode throws ArgumentException, and a null other throws NullReferenceException when
        /// its members are read.
        /// </summary>
        public int CompareTo(Group other)
        {
            switch (this.SortMode)
            {
                case SortMode.Index:
                    if (this.SortNo > other.SortNo)
                        return 1;
                    if (this.SortNo < other.SortNo)
                        return -1;
                    // string.CompareTo compares culture-sensitively using the current culture.
                    return this.ToString().CompareTo(other.ToString());
                case SortMode.Name:
                    return this.ToString().CompareTo(other.ToString());
                default:
                    throw new ArgumentException("SortMode");
            }
        }

        #endregion
        /// <summary>
        /// Falls back to language 0 when the display language has no name; when both are missing
        /// the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            if (this.GetName(this.DisplayLanguage) == String.Empty)
                return this.GetName(0);
            else
                return this.GetName(this.DisplayLanguage);
        }

        /// <summary>
        /// Get the SortNo of this Group
        /// </summary>
        public override int SortNo
        {
            // Reads the first dial-defined SortNo info and converts its numeric content with
            // Convert.ToInt32, which rounds to the nearest integer with ties to even: 2.5 gives 2,
            // 3.5 gives 4. With no such entry the value is 0. This is the info value, not the
            // SortNo field of the wrapping NumberedObject.
            get
            {
                Information info = null;
                foreach (NumberedObject no in m_ContentList)
                {
                    if (no.Content is Information
                       && ((Information)no.Content).InformationTypeID == (int)InfoTypes.SortNo
                       && ((Information)no.Content).DialDefined == 1)
                    {
                        info = (Information)no.Content;
                        break;
                    }
                }
                if (info == null)
                    return 0;

                return Convert.ToInt32(info.NumericContent);
            }
        }


        /// <summary>
        /// The getter returns the first dial-defined Description entry or null; the setter
        /// overwrites that entry's content, or appends a new entry with SortNo 0 when none exists.
        /// </summary>
        public LanguageDependentInformation Description
        {
            get
            {
                LanguageDependentInformation ldi = null;
                foreach (NumberedObject no in m_ContentList)
                {
                    if (no.Content is LanguageDependentInformation
                       && ((LanguageDependentInformation)no.Content).InformationTypeID == (int)LanguageDependentInfoTypes.Description
                       && ((LanguageDependentInformation)no.Content).DialDefined == 1)
                    {
                        ldi = (LanguageDependentInformation)no.Content;
                        break;
                    }
                }
                return ldi;
            }
            set
            {
                bool found = false;
                foreach (NumberedObject no in m_ContentList)
                {
                    if (no.Content is LanguageDependentInformation
                       && ((LanguageDependentInformation)no.Content).InformationTypeID == (int)LanguageDependentInfoTypes.Description
                       && ((LanguageDependentInformation)no.Content).DialDefined == 1)
                    {
                        // Replacing the content keeps the wrapper and its SortNo; a null value
                        // leaves an entry that later lookups do not match, because the is-test
                        // fails for null.
                        no.Content = value;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    //create a new entry
                    NumberedObject no = new NumberedObject();
                    no.SortNo = 0;
                    no.Content = value;
                    m_ContentList.Add(no);
                }
            }
        }




        /// <summary>
        /// Picture1 and Picture2 are both PictureGroup files, told apart only by their wrapper's
        /// SortNo, 0 and 1; the getter returns the first match.
        /// </summary>
        public File Picture1
        {

            get
            {
                File ret = null;
                foreach (NumberedObject no in m_ContentList)
                {
                    if (no.Content is File
                        && no.Content != null
                        && ((File)no.Content).NodeSubType == (int)NodeSubTypes.PictureGroup
                        && no.SortNo == 0)
                    {
                        ret = (File)no.Content;
                        break;
                    }
                }
                return ret;
            }
            set
            {
                // Files of any other subtype are rejected before the list is touched; null is
                // allowed and means remove.
                if (value != null && value.NodeSubType != (int)NodeSubTypes.PictureGroup)
                    throw new ArgumentException("File must have NodeSubType PictureGroup");
                bool found = false;
                // The scan runs from the end, so with several matches the last one is replaced or
                // removed while the getter reads the first; with a single match both refer to the
                // same entry.
                for (int i = this.m_ContentList.Count - 1; i >= 0; i--)
                {
                    NumberedObject no = this.m_ContentList[i];
                    if (no.Content is File
                        && no.Content != null
                        && ((File)no.Content).NodeSubType == (int)NodeSubTypes.PictureGroup
                        && no.SortNo == 0)
                    {
                        if (value != null)
                        {
                            no.Content = value;
                            found = true;
                            break;
                        }
                        else
                        {
                            this.m_ContentList.Remove(no);
                            break;
                        }
                    }
                }
                // No slot-0 picture existed: a file is appended with SortNo 0, while a null value
                // changes nothing.
                if (!found && value != null)
                {
                    //create a new entry
                    NumberedObject no = new NumberedObject();
                    no.SortNo = 0;
                    no.Content = value;
                    m_ContentList.Add(no);
                }
            }
        }

        /// <summary>
        /// Same as Picture1, for the wrapper with SortNo 1.
        /// </summary>
        public File Picture2
        {
            get
            {
                File ret = null;
                foreach (NumberedObject no in m_ContentList)
                {
                    if (no.Content is File
                        && no.Content != null
                        && ((File)no.Content).NodeSubType == (int)NodeSubTypes.PictureGroup
                        && no.SortNo == 1)
                    {
                        ret = (File)no.Content;
                        break;
                    }
                }
                return ret;
            }
            set
            {
                if (value != null && value.NodeSubType != (int)NodeSubTypes.PictureGroup)
                    throw new ArgumentException("File must have NodeSubType PictureGroup");
                bool found = false;
                for (int i = this.m_ContentList.Count - 1; i >= 0; i--)
                {
                    NumberedObject no = this.m_ContentList[i];
                    if (no.Content is File
                        && no.Content != null
                        && ((File)no.Content).NodeSubType == (int)NodeSubTypes.PictureGroup
                        && no.SortNo == 1)
                    {
                        if (value != null)
                        {
                            no.Content = value;
                            found = true;
                            break;
                        }
                        else
                        {
                            this.m_ContentList.Remove(no);
                            break;
                        }
                    }
                }
                if (!found && value != null)
                {
                    //create a new entry
                    NumberedObject no = new NumberedObject();
                    no.SortNo = 1;
                    no.Content = value;
                    m_ContentList.Add(no);
                }
            }
        }

        /// <summary>
        /// Updates the first dial-defined plain Information of the given type, skipping
        /// language-dependent entries, or appends a new one. Text and number are kept exclusive, so
        /// storing text zeroes NumericContent, and the wrapper is moved to sortNumber.
        /// </summary>
        protected void SetDialDefinedInfoValueNO(InfoTypes infoType, string content, int sortNumber)
        {
            bool found = false;
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is Information
                    && !(no.Content is LanguageDependentInformation)
                    && ((Information)no.Content).InformationTypeID == (int)infoType
                    && ((Information)no.Content).DialDefined == 1)
                {
                    ((Information)no.Content).Content = content;
                    ((Information)no.Content).NumericContent = 0;
                    no.SortNo = sortNumber;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                //create a new entry
                Information info = new Information();
                info.DialDefined = 1;
                info.InformationTypeID = (int)infoType;
                info.NumericContent = 0;
                info.Content = content;
                NumberedObject no = new NumberedObject();
                no.SortNo = sortNumber;
                no.Content = info;
                m_ContentList.Add(no);
            }
        }
        /// <summary>
        /// Numeric counterpart: stores the number, clears Content to an empty string and sets the
        /// wrapper's SortNo, appending a new dial-defined entry when none exists.
        /// </summary>
        protected void SetDialDefinedInfoValueNO(InfoTypes infoType, double numericContent, int sortNumber)
        {
            bool found = false;
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is Information
                    && !(no.Content is LanguageDependentInformation)
                    && ((Information)no.Content).InformationTypeID == (int)infoType
                    && ((Information)no.Content).DialDefined == 1)
                {
                    ((Information)no.Content).Content = System.String.Empty;
                    ((Information)no.Content).NumericContent = numericContent;
                    no.SortNo = sortNumber;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                //create a new entry
                Information info = new Information();
                info.DialDefined = 1;
                info.InformationTypeID = (int)infoType;
                info.NumericContent = numericContent;
                info.Content = System.String.Empty;
                NumberedObject no = new NumberedObject();
                no.SortNo = sortNumber;
                no.Content = info;
                m_ContentList.Add(no);
            }
        }
        /// <summary>
        /// Returns the text of the first dial-defined plain Information of the type whose wrapper
        /// has sortNumber, where -1 accepts any sort number; with no match defaultValue is
        /// returned. Example: after UpdateGUID stored a value under 0, asking with 0 or -1 finds
        /// it, asking with 1 returns the default.
        /// </summary>
        protected string GetDialDefinedInfoValueNO(InfoTypes infoType, string defaultValue, int sortNumber)
        {
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is Information
                    && !(no.Content is LanguageDependentInformation)
                    && ((Information)no.Content).InformationTypeID == (int)infoType
                    && ((Information)no.Content).DialDefined == 1)
                {
                    if (no.SortNo == sortNumber || sortNumber == -1)
                        return ((Information)no.Content).Content;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Same search as the text overload, returning NumericContent instead.
        /// </summary>
        protected double GetDialDefinedInfoValueNO(InfoTypes infoType, double defaultValue, int sortNumber)
        {
            foreach (NumberedObject no in m_ContentList)
            {
                if (no.Content is Information
                    && !(no.Content is LanguageDependentInformation)
                    && ((Information)no.Content).InformationTypeID == (int)infoType
                    && ((Information)no.Content).DialDefined == 1)
                {
                    if (no.SortNo == sortNumber || sortNumber == -1)
                        return ((Information)no.Content).NumericContent;
                }
            }
            return defaultValue;
        }

        public string UpdateGUID
        {
            get
            {
                // -1 makes the read independent of the sort number the GUID was stored with.
                return GetDialDefinedInfoValueNO(InfoTypes.UpdateGuid, System.String.Empty, -1);
            }
            set
            {
                // Ein Sortierindex wird durch das Setzen der UpdateGuid automatisch 0 gesetzt 
                SetDialDefinedInfoValueNO(InfoTypes.UpdateGuid, value, 0);
            }
        }
        /// <summary>
        /// m_DisplayLanguage is an OptionalField, so streams without it still deserialize and leave
        /// it at 0; ToString then reads language 0, the same language it falls back to.
        /// </summary>
        public int DisplayLanguage
        {
            get { return m_DisplayLanguage; }
            set { m_DisplayLanguage = value; }
        }
    }
    [Serializable()]
    public class NumberedObject
    {
        /// <summary>
        /// SortNo selects between entries of the same kind, such as the two group pictures or info
        /// values fetched by sort number; Content may hold any object, and the lookups skip entries
        /// whose content is null or of another type.
        /// </summary>
        public int SortNo;
        public object Content;
    }
}
