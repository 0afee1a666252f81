/*
 * Represents an article node: attached files, group memberships, geometry lists and mounting nodes
 * are held in plain lists and fields, while number, name, description, product type, internal
 * marks and update GUID are read and written through the inherited info helpers of
 * BasicFilesObject. M4D and Picture treat the inherited Files list as keyed by NodeSubType,
 * reading and replacing the first entry of a given subtype. GetLamps, GetEquipments and
 * GetLampData ask ULDEngine for the article's data items and flatten each LEO's main and optional
 * lamp data into one list. Clone produces a deep copy by a binary serialization round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Structure
{
    /// <summary>
    /// The attribute is needed by Clone, which serializes the whole object graph; every base class
    /// and every object reachable from the lists below must also be serializable, otherwise
    /// Serialize throws.
    /// </summary>
    [Serializable()]
    public class Article : BasicFilesObject, ICloneable
    {
        #region Class Member

        /// <summary>
        /// Der Produktstatus des Artikels
        /// </summary>
        private int m_Status = 0;
        /// <summary>
        /// M4D-Datei
        /// </summary>
        public File M4D
        {
            get
            {
                // Returns the first non-null file whose NodeSubType is M4D; null entries in Files
                // are skipped, and null is returned when none matches.
                foreach (File f in this.Files)
                {
                    if (f != null && f.NodeSubType == (int)NodeSubTypes.M4D)
                        return f;
                }
                return null;
            }
            set
            {
                // Only the first M4D entry is affected: a non-null value replaces it in place,
                // keeping its position in Files, and null removes it; any further M4D entries stay
                // in the list.
                bool found = false;
                for (int i = 0; i < this.Files.Count; i++)
                {
                    if (this.Files[i] != null && this.Files[i].NodeSubType == (int)NodeSubTypes.M4D)
                    {
                        if (value == null)
                        {
                            this.Files.RemoveAt(i);
                            break;
                        }
                        // The subtype is stamped onto the incoming file so that the getter finds
                        // it again, whatever subtype it carried before.
                        value.NodeSubType = (int)NodeSubTypes.M4D;
                        this.Files[i] = value;
                        found = true;
                        break;
                    }
                }
                // Reached when no M4D entry existed: a null value then changes nothing, and a file
                // is appended at the end of Files.
                if (!found && value != null)
                {
                    value.NodeSubType = (int)NodeSubTypes.M4D;
                    this.Files.Add(value);
                }
            }

        }

        /// <summary>
        /// Works like M4D but on the PictureProduct subtype: the getter returns the first matching
        /// file, and the setter replaces, removes or appends in the same way.
        /// </summary>
        public File Picture
        {
            get
            {
                foreach (File f in this.Files)
                {
                    if (f != null && f.NodeSubType == (int)NodeSubTypes.PictureProduct)
                        return f;
                }
                return null;
            }
            set
            {
                bool found = false;
                for (int i = 0; i < this.Files.Count; i++)
                {
                    if (this.Files[i] != null && this.Files[i].NodeSubType == (int)NodeSubTypes.PictureProduct)
                    {
                        if (value == null)
                        {
                            this.Files.RemoveAt(i);
                            break;
                        }
                        value.NodeSubType = (int)NodeSubTypes.PictureProduct;
                        this.Files[i] = value;
                        found = true;
                        break;
                    }
                }
                if (!found && value != null)
                {
                    value.NodeSubType = (int)NodeSubTypes.PictureProduct;
                    this.Files.Add(value);
                }
            }
        }
        /// <summary>
        /// Der Produktstatus des Artikels
        /// </summary>
        public int Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        /// <summary>
        /// Liste aller zu diesem Artikel zugeordneten Verkaufskategorien
        /// </summary>
        private List<DesignCategory> m_DesignCategories = new List<DesignCategory>();


        /// <summary>
        /// The getter hands out the live list, so callers add and remove categories on it directly;
        /// the setter swaps the whole list and stores whatever it receives.
        /// </summary>
        public List<DesignCategory> DesignCategories
        {
            get { return m_DesignCategories; }
            set { m_DesignCategories = value; }
        }

        /// <summary>
        /// Liste aller Sortimentszuordnungen
        /// </summary>
        private List<Group> m_Groups = new List<Group>();
        public List<Group> Groups
        {
            get { return m_Groups; }
            set { m_Groups = value; }
        }
        #endregion

        #region DX4 compability items
        private List<GeometryOptional> m_GeometryOptinals = new List<GeometryOptional>();
        public List<GeometryOptional> GeometryOptionals
        {
            get { return m_GeometryOptinals; }
            set { m_GeometryOptinals = value; }
        }
		#endregion

        /// <summary>
        /// Stays -1 until an info ID is assigned.
        /// </summary>
        private int m_ArticleInfoID = -1;
        public int ArticleInfoID
        {
            get { return m_ArticleInfoID; }
            set { m_ArticleInfoID = value; }
        }
        private string m_InternalIdentifier = String.Empty;
        private string m_Manufacturer = String.Empty;
        /// <summary>
        /// Captures the moment the object is constructed; only the constructor taking a timeStamp
        /// overwrites it.
        /// </summary>
        private DateTime m_TimeStamp = DateTime.Now;
        private List<GeometryCombiOptional> m_GeometryCombiOptionals = new List<GeometryCombiOptional>();
        private List<GeometryCombi> m_GeometryCombis = new List<GeometryCombi>();
        private List<Geometry> m_Geometries = new List<Geometry>();
        public List<GeometryCombiOptional> GeometryCombiOptionals
        {
            get { return m_GeometryCombiOptionals; }
            set { m_GeometryCombiOptionals = value; }
        }
        public Mounting MountingNode
        {
            get { return m_MountingNode; }
            set { m_MountingNode = value; }
        }
        public MountingOptional MountingOptionalsNode
        {
            get { return m_MountingOptionalsNode; }
            set { m_MountingOptionalsNode = value; }
        }
        public string InternalIdentifier
        {
            get { return m_InternalIdentifier; }
            set { m_InternalIdentifier = value; }
        }
        public string Manufacturer
        {
            get { return m_Manufacturer; }
            set { m_Manufacturer = value; }
        }
        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }
        public List<GeometryCombi> GeometryCombis
        {
            get { return m_GeometryCombis; }
            set { m_GeometryCombis = value; }
        }
        public List<Geometry> Geometries
        {
            get { return m_Geometries; }
            set { m_Geometries = value; }
        }
        private Mounting m_MountingNode = null;
        private MountingOptional m_MountingOptionalsNode = null;
        
        #region Constructors
        /// <summary>
        /// Every constructor sets NodeType to Article; where an id is passed it goes into the
        /// inherited m_ID, otherwise the base value stays.
        /// </summary>
        public Article()
        {
            NodeType = (int)NodeTypes.Article;
        }
        public Article(int id)
        {
            m_ID = id;
            NodeType = (int)NodeTypes.Article;
        }
        public Article(string internalIdentifier)
        {
            NodeType = (int)NodeTypes.Article;
            m_InternalIdentifier = internalIdentifier;
        }
        public Article(int id, string internalIdentifier)
        {
            NodeType = (int)NodeTypes.Article;
            m_ID = id;
            m_InternalIdentifier = internalIdentifier;
        }
        public Article(int id, string internalIdentifier, DateTime timeStamp)
        {
            NodeType = (int)NodeTypes.Article;
            m_ID = id;
            m_InternalIdentifier = internalIdentifier;
            m_TimeStamp = timeStamp;
        }
		#endregion
        #region Auxiliary functions
        /// <summary>
        /// Loops over all groups without stopping, so when several groups share the requested
        /// subtype the name of the last one wins; with no match the result is an empty string. The
        /// name comes from Group.GetName, which also gives an empty string when the language is
        /// missing.
        /// </summary>
        public string Dx4GetFamiliyName(NodeSubTypes groupType, int langID)
        {
            string result = "";
            foreach (Group curGroup in this.Groups)
            {
                if (curGroup.NodeSubType == (int)groupType)
                {
                    result = curGroup.GetName(langID);
                }
            }
            return result;
        }
        /// <summary>
        /// Delegates to Dx4GetFamiliyName, so both return the same name for the same subtype and
        /// language.
        /// </summary>
        public string Dx4GetAssortmentName(NodeSubTypes groupType, int langID)
        {
            
            return this.Dx4GetFamiliyName(groupType, langID);
        }
        public int ProductTypeID
        {
            // Reads the ProductType info with 0 as the default and casts the result to int.
            get { return (int)GetDialDefinedInfoValue(InfoTypes.ProductType, 0); }
            set { this.SetDialDefinedInfoValue(InfoTypes.ProductType, value); }
        }
        public List<string> GetInternalMarks()
        {
            // Internal marks are kept as a list-valued info of type InternalMarkLI; get, clear,
            // delete and add all pass that same type to the inherited list helpers.
            return this.GetDialDefinedInfoValueList(InfoTypes.InternalMarkLI, string.Empty);
        }
        public void ClearInternalMarks()
        {
            this.ClearDialDefinedInfoList(InfoTypes.InternalMarkLI);
        }
        public void DeleteInternalMark(string value)
        {
            this.DeleteDialDefinedInfoFromList(InfoTypes.InternalMarkLI, value);
        }
        public void AddInternalMark(string value)
        {
            this.AddDialDefinedInfoToList(InfoTypes.InternalMarkLI, value);
        }
        public string UpdateGUID
        {
            get
            {
                return this.GetDialDefinedInfoValue(InfoTypes.UpdateGuid, System.String.Empty);
            }
            // The setter is internal, so code outside this assembly can read the GUID but not
            // change it.
            internal set
            {
                this.SetDialDefinedInfoValue(InfoTypes.UpdateGuid, value);
            }
        }
        /// <summary>
        /// Number, description, advertisement text and name are language-dependent strings; each
        /// getter and setter passes its LanguageDependentInfoTypes value and the caller's langID to
        /// the inherited helpers.
        /// </summary>
        public string GetNumber(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Number, langID);
        }
        public string GetDescription(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID);
        }
        public string GetAdvertisementText(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.AdvertisementText, langID);
        }
        public string GetName(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }
        public void SetName(int langID, string name)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }
        public void SetDescription(int langID, string description)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID, description);
        }
        public void SetAdvertisementText(int langID, string advertisementText)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.AdvertisementText, langID, advertisementText);
        }
        public void SetNumber(int langID, string number)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Number, langID, number);
        }
        public List<LampGeometry> GetLamps()
        {
            // Data items come from ULDEngine for this article; when there are none, the empty list
            // is returned.
            List<DataItem> dataItemList = ULDEngine.GetDataItems(this);
            List<LampGeometry> retVal = new List<LampGeometry>();
            if (dataItemList.Count > 0)
            {
                foreach (DataItem dataItem in dataItemList)
                {
                    List<LEO> leoList = dataItem.LEOList;
                    foreach (LEO leo in leoList)
                    {
                        // For each LEO the main lamp comes first, followed by the lamps of its
                        // optional lamp data; entries whose LampData or Lamp is null are skipped.
                        if (leo.LampData != null && leo.LampData.Lamp != null)
                            retVal.Add(leo.LampData.Lamp);
                        if (leo.LampDataOptionals != null && leo.LampDataOptionals.Count > 0)
                        {
                            // Sort is called on the LEO's own optional list, so the order stored
                            // on the LEO changes too; GetEquipments and GetLampData read the list
                            // without sorting.
                            leo.LampDataOptionals.Sort();
						    foreach (LampData ld in leo.LampDataOptionals)
						    {
							    if (ld != null && ld.Lamp != null)
								    retVal.Add(ld.Lamp);
						    }
                        }
                    }
                }
            }
            return retVal;
        }
        public List<Equipment> GetEquipments()
        {
            // Same walk as GetLamps but collects Equip from the main and optional lamp data,
            // reading the optional list in its stored order.
            List<DataItem> dataItemList = ULDEngine.GetDataItems(this);
            List<Equipment> retVal = new List<Equipment>();
            if (dataItemList.Count > 0)
            {
                foreach (DataItem dataItem in dataItemList)
                {
                    List<LEO> leoList = dataItem.LEOList;
                    foreach (LEO leo in leoList)
                    {
                        if (leo.LampData != null && leo.LampData.Equip != null)
                            retVal.Add(leo.LampData.Equip);
                        if (leo.LampDataOptionals != null && leo.LampDataOptionals.Count > 0)
                        {
						    foreach (LampData ld in leo.LampDataOptionals)
						    {
							    if (ld != null && ld.Equip != null)
								    retVal.Add(ld.Equip);
						    }
                        }
                    }
                }
            }
            return retVal;
        }
        public List<LampData> GetLampData()
        {
            // Collects the LampData objects themselves, main first then optionals, including those
            // whose Lamp or Equip is null; only null LampData entries are skipped.
            List<DataItem> dataItemList = ULDEngine.GetDataItems(this);
            List<LampData> retVal = new List<LampData>();
            if (dataItemList.Count > 0)
            {
                foreach (DataItem dataItem in dataItemList)
                {
                    List<LEO> leoList = dataItem.LEOList;
                    foreach (LEO leo in leoList)
                    {
                        if (leo.LampData != null)
                            retVal.Add(leo.LampData);
                        if (leo.LampDataOptionals != null && leo.LampDataOptionals.Count > 0)
                        {
                            foreach (LampData ld in leo.LampDataOptionals)
                            {
                                if (ld != null)
                                    retVal.Add(ld);
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion

        #region IClonable Members

        /// <summary>
        /// Serializes this article into a memory stream and deserializes it again, so the returned
        /// object shares no references with the original; callers cast the result back to Article.
        /// </summary>
        public object Clone()
        {
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memStream, this);
            // Rewinding is required because Serialize leaves the position at the end, where
            // Deserialize would find no data.
            memStream.Position = 0;
            object newObject = binaryFormatter.Deserialize(memStream);
            memStream.Close();
            return newObject;
        }
        #endregion
    }
}
