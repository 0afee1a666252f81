/*
 * Holds data types and builders that turn an article's tree of geometries and geometry
 * combinations into grouped data items, light-emitting objects and lamp records. GetDataItems
 * calls GetDataItem, which calls GetLEO, which calls GetLampData. Each level reports "not found"
 * by throwing ArgumentException, and its caller swallows that exception and skips the entry. Nodes
 * are recognised by their NodeType and NodeSubType numbers. WorkingPhotometricObject wraps an
 * external photometric object and can mirror its intensity table. The ULDEngine entry points build
 * a product through CreateComplexULD and send it to a project, a database or a file.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Structure {
    /// <summary>
    /// Text that has one primary language (LangID, with the text in the inherited Content) plus
    /// extra translations keyed by language ID.
    /// </summary>
    [Serializable]
    public class LanguageDependentInformation : Information, IComparable<LanguageDependentInformation>
    {
        bool m_SaveTranslations;
        int m_LangID;
        Dictionary<int, string> m_Translations = new Dictionary<int, string>();

        public bool SaveTranslations
        {
            get { return m_SaveTranslations; }
            set { m_SaveTranslations = value; }
        }
        public int LangID
        {
            get { return m_LangID; }
            set { m_LangID = value; }
        }
        public Dictionary<int, string> Translations
        {
            get { return m_Translations; }
            set { m_Translations = value; }
        }
            
        /// <summary>
        /// Returns Content when langID is the primary language, otherwise the stored translation.
        /// If neither exists, the result is an empty string, not null.
        /// </summary>
        public string GetContent(int langID) 
        {
            string content = string.Empty;
            if (LangID == langID) 
            {
                content = Content;
            }
            else if (Translations.ContainsKey(langID)) 
            {
                content = Translations[langID];
            }
            return content;
        }

        #region IComparable<LanguageDependentInformation> Member

        /// <summary>
        /// Orders by Content with string.CompareTo. If either side has no content, the two compare
        /// as equal (0). A null argument throws a NullReferenceException.
        /// </summary>
        public int CompareTo(LanguageDependentInformation other)
        {
            if (!string.IsNullOrEmpty(this.Content) && !string.IsNullOrEmpty(other.Content)) 
            {
                return this.Content.CompareTo(other.Content);
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Adds node type fields so that data can be copied into this text object from another object
    /// by reflection.
    /// </summary>
    public class LanguageDependentInformationInstance : LanguageDependentInformation {
        public int NodeType { get; set; }
        public int NodeSubType { get; set; }

        /// <summary>
        /// Copies every public property whose name and full type name match a property on obj. The
        /// loop takes the first match and breaks. Setter or getter failures, for example on
        /// read-only properties, are silently skipped, so a partial copy is possible.
        /// </summary>
        public void FillFromObject(Object obj) {

            System.Type inst_type = this.GetType();
            System.Type obj_type = obj.GetType();

            System.Reflection.PropertyInfo[] inst_properties = inst_type.GetProperties();
            System.Reflection.PropertyInfo[] obj_properties = obj_type.GetProperties();

            foreach (System.Reflection.PropertyInfo inst_property in inst_properties) {
                foreach (System.Reflection.PropertyInfo obj_property in obj_properties) {
                    if (inst_property.Name == obj_property.Name && inst_property.PropertyType.FullName == obj_property.PropertyType.FullName) {
                        try {
                            inst_property.SetValue(this, obj_property.GetValue(obj, null), null);
                        }
                        catch { }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A container of optional geometries. The constructor sets NodeType 3, the value named
    /// Optional in TLNodeType.
    /// </summary>
    [Serializable]
    public class GeometryOptional : BasicFilesObject
    {
        List<Geometry> m_OptionalGeometries = new List<Geometry>();

        public GeometryOptional()
        {
            NodeType = 3;
        }

        public List<Geometry> Geometries
        {
            get { return m_OptionalGeometries; }
            set { m_OptionalGeometries = value; }
        }
    }

    /// <summary>
    /// Keeps a product, data item and light-emitting object from the external library linked in
    /// that order. PhotoTable mirrors the photometric intensities as a list of C-planes, each
    /// holding (gamma angle, intensity) pairs.
    /// </summary>
    public class WorkingPhotometricObject
    {
        Dial.Ralneren.UnifiedLuminaireData.IProduct P = new Dial.Ralneren.UnifiedLuminaireData.ProductClass();
        Dial.Ralneren.UnifiedLuminaireData.IDataItem DI = new Dial.Ralneren.UnifiedLuminaireData.DataItemClass();
        Dial.Ralneren.UnifiedLuminaireData.LightEmittingObj LEO = new Dial.Ralneren.UnifiedLuminaireData.LightEmittingObjClass();
        List<KVP<double, List<KVP<double, double>>>> PhotoTable = new List<KVP<double, List<KVP<double, double>>>>();

        /// <summary>
        /// Every constructor links the data item into the product and the light-emitting object
        /// into the data item before anything is loaded.
        /// </summary>
        public WorkingPhotometricObject() 
        {
            P.AddDataItem(DI);
            DI.AddLightEmittingObj(LEO);
        }

        public WorkingPhotometricObject(string fileName) 
        {
            P.AddDataItem(DI);
            DI.AddLightEmittingObj(LEO);
            LoadFromFile(fileName);
        }

        public WorkingPhotometricObject(byte[] content) 
        {
            P.AddDataItem(DI);
            DI.AddLightEmittingObj(LEO);
            LoadFromBytes(content);
        }

        public void LoadFromFile(string fileName) 
        {
            LEO.LoadFile(fileName);
            ConvertToPhotoTable();
        }

        /// <summary>
        /// Rebuilds PhotoTable from the loaded photometry. There is one entry per C-plane, keyed by
        /// its angle, and each holds one (gamma angle, intensity) pair per gamma angle taken from
        /// I2[c, gam].
        /// </summary>
        private void ConvertToPhotoTable() 
        {
            PhotoTable.Clear();
            for (int c = 0; c < LEO.PhotometricObj.NrCPlanes; c++) 
            {
                List<KVP<double, double>> cPlanes = new List<KVP<double, double>>();
                for (int gam = 0; gam < LEO.PhotometricObj.NrGAngles; gam++) 
                {
                    cPlanes.Add(new KVP<double,double>(LEO.PhotometricObj.GAngle[gam], LEO.PhotometricObj.I2[c, gam]));
                }
                PhotoTable.Add(new KVP<double, List<KVP<double,double>>>(LEO.PhotometricObj.CPlane[c], cPlanes));
            }
        }

        public void LoadFromBytes(byte[] content) 
        {
            Object oContent = content;
            // The bytes are passed as an object by reference, as the external LoadFromSafearray
            // call requires.
            LEO.LoadFromSafearray(ref oContent);
            ConvertToPhotoTable();
        }

        /// <summary>
        /// Mirrors the distribution in PhotoTable and writes it back into the photometric object.
        /// Each C angle c becomes 360 - c, with 360 wrapped to 0, so 90 becomes 270 and 0 stays 0.
        /// Each gamma g becomes 180 - g, with negative results raised by 360, so 0 and 180 swap and
        /// 200 becomes 340. Planes and angles are then re-sorted by key.
        /// </summary>
        public void Rotate180AroundC0C180() 
        {
            for (int c = 0; c < PhotoTable.Count; c++) 
            {
                // KVP is a class, so the indexer returns a reference and this assignment changes
                // the stored entry in place.
                PhotoTable[c].Key = 360.0 - PhotoTable[c].Key;
                if (PhotoTable[c].Key >= 360.0) 
                {
                    PhotoTable[c].Key -= 360.0;
                }

                for (int gam = 0; gam < PhotoTable[c].Value.Count; gam++) 
                {
                    PhotoTable[c].Value[gam].Key = 180.0 - PhotoTable[c].Value[gam].Key;
                    if (PhotoTable[c].Value[gam].Key < 0.0) 
                    {
                        PhotoTable[c].Value[gam].Key += 360.0;
                    }
                }
                // Sorting uses KVP.CompareTo, which compares keys only. Gamma pairs are ordered by
                // angle and planes by C angle.
                PhotoTable[c].Value.Sort();
            }
            PhotoTable.Sort();

            for (int c = 0; c < LEO.PhotometricObj.NrCPlanes; c++) 
            {
                LEO.PhotometricObj.CPlane[c] = (PhotoTable[c].Key);
            }

            for (int gam = 0; gam < LEO.PhotometricObj.NrGAngles; gam++) 
            {
                // The gamma angles written back are taken from the first plane alone. The
                // write-back loops use the object's NrCPlanes and NrGAngles as bounds on
                // PhotoTable.
                LEO.PhotometricObj.GAngle[gam] = ((double)PhotoTable[0].Value[gam].Key);
            }

            for(int c = 0; c < LEO.PhotometricObj.NrCPlanes; c++)
            {
                for(int gam = 0; gam < LEO.PhotometricObj.NrGAngles; gam++)
                {
                     LEO.PhotometricObj.I2[c, gam] = (double)PhotoTable[c].Value[gam].Value;
                }
            }

            // EtaB is replaced by 100 minus its previous value.
            LEO.PhotometricObj.EtaB = 100.0 - LEO.PhotometricObj.EtaB;
        }

        public double EtaB
        {
            get
            {
                return LEO.PhotometricObj.EtaB;
            }
        }

        public double EtaA
        {
            get
            {
                return LEO.PhotometricObj.EtaA;
            }
        }

        public byte[] GetPhotometry(bool addDMTInfo, string newFileName)
        {
            byte[] saAsIES = (byte[])LEO.SaveAsSafearray(1);
            if (addDMTInfo) {
                Encoding e;
                if (saAsIES[0] == 239 && saAsIES[1] == 187 && saAsIES[2] == 191) {
                    e = new UTF8Encoding();
                }
                else {
                    e = new ASCIIEncoding();
                }

                string s = e.GetString(saAsIES);
                // The text must split into at least 12 CRLF-separated lines, or the tmp[10] and
                // tmp[11] accesses throw IndexOutOfRangeException.
                string[] tmp = s.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (string.IsNullOrEmpty(tmp[10]) && !string.IsNullOrEmpty(newFileName)) {
                    tmp[10] = newFileName;
                }
                if (string.IsNullOrEmpty(tmp[11])) {
                    tmp[11] = "RalneRen Database Editor";
                }
                StringBuilder newDMTInfo = new StringBuilder();
                foreach (string t in tmp) {
                    // AppendLine adds Environment.NewLine after every line, the last one included.
                    // GetBytes writes no byte order mark, so the returned bytes lack one even if
                    // the input had it.
                    newDMTInfo.AppendLine(t);
                }
                saAsIES = e.GetBytes(newDMTInfo.ToString());
            }
            return saAsIES;
        }

        /// <summary>
        /// A mutable key/value pair whose ordering depends only on Key. It is used to sort C-planes
        /// and gamma angles.
        /// </summary>
        class KVP<T1, T2> : IComparable<KVP<T1, T2>>
            where T1 : IComparable<T1>
        {
            public KVP(T1 key, T2 value)
            {
                this.Key = key;
                this.Value = value;
            }

            #region IComparable<KVP<T1,T2>> Members
            public int CompareTo(KVP<T1, T2> other)
            {
                return this.Key.CompareTo(other.Key);
            }
            #endregion



            public T1 Key { get; set; }

            public T2 Value { get; set; }
        }



    }

    /// <summary>
    /// Pairs an equipment with either a lamp geometry or a module. OptionalID and GeoCombiID
    /// default to -1, meaning unset.
    /// </summary>
    [Serializable]
    public class LampData : IComparable<LampData> {
        int m_OptionalID = -1;
        int m_GeoCombiID = -1;
        LampGeometry m_Lamp;
        Equipment m_Equip;
        Module m_Module;

        public int GeoCombiID {
            get { return m_GeoCombiID; }
            set { m_GeoCombiID = value; }
        }

        public LampGeometry Lamp {
            get { return m_Lamp; }
            set { m_Lamp = value; }
        }

        public Equipment Equip {
            get { return m_Equip; }
            set { m_Equip = value; }
        }

        public int OptionalID {
            get { return m_OptionalID; }
            set { m_OptionalID = value; }
        }

        public Module Module {
            get { return m_Module; }
            set { m_Module = value; }
        }

        #region IComparable<LampData> Member

        /// <summary>
        /// Orders first by equipment. On a tie, the side whose lamp or module ID equals its
        /// equipment's StandardLampID sorts first. The module ID overrides the lamp ID when both
        /// exist. For example, if this.Lamp.ID is 5 with StandardLampID 5 and the other side has 7
        /// against 5, the result is -1. Any exception, such as a null Equip, makes the two compare
        /// equal.
        /// </summary>
        public int CompareTo(LampData other) {
            try {
                int r = this.Equip.CompareTo(other.Equip);
                if (r == 0) {
                    int lt = int.MaxValue;
                    int rt = int.MaxValue;
                    if (this.Lamp != null) {
                        lt = this.Lamp.ID;
                    }
                    if (this.Module != null) {
                        lt = this.Module.ID;
                    }
                    if (other.Lamp != null) {
                        rt = other.Lamp.ID;
                    }
                    if (other.Module != null) {
                        rt = other.Module.ID;
                    }

                    if (Equip.StandardLampID == lt && other.Equip.StandardLampID != rt) {
                        r = -1;
                    }
                    else if (Equip.StandardLampID != lt && other.Equip.StandardLampID == rt) {
                        r = 1;
                    }
                }

                return r;
            }
            catch { return 0; }
        }

        #endregion
    }
    /// <summary>
    /// A light-emitting object: one surface geometry, a main lamp record and a list of optional
    /// lamp records.
    /// </summary>
    [Serializable]
    public class LEO : ICloneable, IComparable<LEO>
    {
        List<LampData> m_LampDataOptionals = new List<LampData>();
        PhotometricGeometry m_LES = new PhotometricGeometry();
        LampData m_LampData;
        int m_GeoCombiID = -1;

        public int GeoCombiID
        {
            get { return m_GeoCombiID; }
            set { m_GeoCombiID = value; }
        }

        public PhotometricGeometry LightEmittingSurface
        {
            get { return m_LES; }
            set { m_LES = value; }
        }

        public LampData LampData
        {
            get { return m_LampData; }
            set { m_LampData = value; }
        }

        public List<LampData> LampDataOptionals {
            get { return m_LampDataOptionals; }
            set { m_LampDataOptionals = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Makes a deep copy by round-tripping through BinaryFormatter. Every object reachable from
        /// this one must be serializable, or Serialize throws.
        /// </summary>
        public object Clone() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            object retValue = bFormatter.Deserialize(memoryStream);
            memoryStream.Close();
            return retValue;
        }

        #endregion
        #region IComparable<LEO> Member

        /// <summary>
        /// Orders by the surface's SortNo. If either surface is missing, they compare as equal.
        /// </summary>
        public int CompareTo(LEO other)
        {
            try
            {
                return this.LightEmittingSurface.SortNo.CompareTo(other.LightEmittingSurface.SortNo);
            }
            catch { return 0; }
        }

        #endregion
    }
    /// <summary>
    /// A geometry together with the light-emitting objects built from its child combinations.
    /// Sorted by the geometry's SortNo, with errors treated as equal.
    /// </summary>
    [Serializable]
    public class DataItem : IComparable<DataItem>
    {
        List<LEO> m_LEOList = new List<LEO>();
        Geometry m_Geo;

        public List<LEO> LEOList
        {
            get { return m_LEOList; }
            set { m_LEOList = value; }
        }

        public Geometry Geo
        {
            get { return m_Geo; }
            set { m_Geo = value; }
        }

        #region IComparable<DataItem> Members

        public int CompareTo(DataItem other)
        {
            try
            {
                return this.Geo.SortNo.CompareTo(other.Geo.SortNo);
            }
            catch { return 0; }
        }

        #endregion
    }

    public static partial class ULDEngine
    {
        const string m_MinRequiredDLX = "4.6.0.0";
        private static bool NoSprectrum = false;
        private static bool ImportHack = false;

        public static string MinRequiredDLXVersion
        {
            get { return m_MinRequiredDLX; }
        }

        /// <summary>
        /// Takes the equipment from sub-type 1, the lamp from sub-type 2 and the module from node
        /// type 23. A later match overwrites an earlier one. The lamp and module are flagged
        /// LinkOnly. Throws ArgumentException unless an equipment and at least one of lamp or
        /// module were found, and callers rely on that exception to skip combinations.
        /// </summary>
        private static LampData GetLampData(GeometryCombi geoCombi) 
        {
            LampData ld = new LampData();
            foreach (Geometry geo in geoCombi.Geometries) 
            {
                if (geo.NodeSubType == 1) 
                {
                    ld.Equip = (Equipment) geo;
                }
                if (geo.NodeSubType == 2) 
                {
                    ld.Lamp = (LampGeometry)geo;
                    ld.Lamp.LinkOnly = true;
                }
                if (geo.NodeType == 23) {
                    ld.Module = (Module)geo;
                    ld.Module.LinkOnly = true;
                }
            }

            if (ld.Equip != null && (ld.Lamp != null || ld.Module != null)) 
            {
                return ld;
            }
            else 
            {
                throw new ArgumentException("No LampData found");
            }
        }

        /// <summary>
        /// Uses the first geometry with sub-type 3 as the surface. The main lamp record comes from
        /// the first child combination for which GetLampData succeeds. Child combinations checked
        /// before it, which failed GetLampData, still add their optional lamps (node type 1,
        /// sub-type 2) paired with their equipment.
        /// </summary>
        public static LEO GetLEO(GeometryCombi geoCombi) 
        {
            LEO leo = new LEO();
            int OID = -1;

            // Get les
            foreach (Geometry geo in geoCombi.Geometries) 
            {
                if(geo.NodeSubType == 3)
                {
                    leo.LightEmittingSurface = (PhotometricGeometry) geo;
                    break;
                }
            }

            // Get lamps
            foreach (GeometryCombi geoCombiMain in geoCombi.GeometryCombis) 
            {
                try 
                {
                    leo.LampData = GetLampData(geoCombiMain);
                    break;
                }
                catch { }

                Equipment eq = null;
                foreach (Geometry geo1 in geoCombiMain.Geometries) 
                {
                    if(geo1.NodeType == 1 && geo1.NodeSubType == 1)
                    {
                        eq = (Equipment) geo1;
                    }
                }
                
                if (eq != null) 
                {
                    foreach (GeometryOptional geoOpt in geoCombiMain.GeometryOptionals) 
                    {
                        foreach (Geometry geoOptGeo in geoOpt.Geometries) 
                        {
                            if (geoOptGeo.NodeType == 1 && geoOptGeo.NodeSubType == 2) {
                                LampData ld = new LampData();
                                ld.Equip = eq;
                                ld.Lamp = (LampGeometry) geoOptGeo;
                                leo.LampDataOptionals.Add(ld);
                            }
                        }
                    }
                }
            }

            // OID numbers the optional combination groups 0, 1, 2 and so on. Lamp records built
            // directly from a group get that ID. Optional lamps found inside a group's geometry
            // optionals keep the default -1.
            foreach (GeometryCombiOptional geoCombiOpt in geoCombi.GeometryCombiOptionals) 
            {
                OID++;
                foreach (GeometryCombi geoCombiMain in geoCombiOpt.GeometryCombis) 
                {
                    try 
                    {
                        LampData ld = GetLampData(geoCombiMain);
                        ld.OptionalID = OID;
                        leo.LampDataOptionals.Add(ld);
                    }
                    catch { }
                    Equipment eq = null;
                    foreach (Geometry geo1 in geoCombiMain.Geometries) 
                    {
                        if (geo1.NodeType == 1 && geo1.NodeSubType == 1) 
                        {
                            eq = (Equipment)geo1;
                        }
                    }

                    if (eq != null) 
                    {
                        foreach (GeometryOptional geoOpt in geoCombiMain.GeometryOptionals) 
                        {
                            foreach (Geometry geoOptGeo in geoOpt.Geometries) 
                            {
                                if (geoOptGeo.NodeType == 1 && geoOptGeo.NodeSubType == 2) 
                                {
                                    LampData ld = new LampData();
                                    ld.Equip = eq;
                                    ld.Lamp = (LampGeometry)geoOptGeo;
                                    leo.LampDataOptionals.Add(ld);
                                }
                            }
                        }
                    }
                }
            }

            // Throws unless a surface exists and at least one lamp record, main or optional, was
            // collected.
            if (leo.LightEmittingSurface != null && (leo.LampData != null || leo.LampDataOptionals.Count > 0)) 
            {
                return leo;
            }
            else 
            {
                throw new ArgumentException("No LEO found");
            }
        }

        /// <summary>
        /// The first geometry with sub-type 4 becomes the item's geometry. Child combinations that
        /// do not form a valid LEO are skipped without error. Only a missing geometry makes the
        /// item invalid.
        /// </summary>
        public static DataItem GetDataItem(GeometryCombi geoCombi) 
        {
            DataItem di = new DataItem();
            // Get geo
            foreach (Geometry geo in geoCombi.Geometries) 
            {
                if (geo.NodeSubType == 4) 
                {
                    di.Geo = geo;
                    break;
                }
            }

            foreach (GeometryCombi geoCombiLEO in geoCombi.GeometryCombis) 
            {
                try 
                {
                    LEO leo = GetLEO(geoCombiLEO);
                    di.LEOList.Add(leo);
                }
                catch { }
            }

            if (di.Geo != null) 
            {
                return di;
            }
            else 
            {
                throw new ArgumentException("No DataItem found");
            }
        }

        /// <summary>
        /// Builds one DataItem for each top-level geometry of sub-type 4, then one for each
        /// top-level combination that GetDataItem accepts.
        /// </summary>
        public static List<DataItem> GetDataItems(Article article) 
        {
            List<DataItem> datas = new List<DataItem>();

            DataItem diDEFAULT;
            foreach (Geometry geo in article.Geometries) 
            {
                diDEFAULT = new DataItem();
                if (geo.NodeSubType == 4) 
                {
                    diDEFAULT.Geo = geo;
                }
                if (diDEFAULT.Geo != null) 
                {
                    datas.Add(diDEFAULT);
                }
            }

            // Only when the article has exactly one such top-level geometry are the article's own
            // combinations parsed as LEOs and attached to it. The same combinations are also tried
            // as DataItems below.
            if (datas.Count == 1)
            {
                foreach (GeometryCombi geoCombiLEO in article.GeometryCombis) 
                {
                    try 
                    {
                        LEO leo = GetLEO(geoCombiLEO);
                        datas[0].LEOList.Add(leo);
                    }
                    catch { }
                }
            }

            DataItem di;
            foreach (GeometryCombi geoCombi in article.GeometryCombis) 
            {
                
                try 
                {
                    di = GetDataItem(geoCombi);
                    datas.Add(di);
                }
                catch { }
            }

            return datas;
        }

        /// <summary>
        /// Counts, for every language ID, how many entries have it as primary language or as a
        /// translation key. Returns every ID that reaches the highest count. For example, entries
        /// (7 with a translation for 9) and (7) give 7:2 and 9:1, so the result is [7]. Empty input
        /// returns an empty list.
        /// </summary>
        public static List<int> GetCompleteLanguages(BasicObject input) 
        {
            List<int> langs = new List<int>();
            Dictionary<int, int> counts = new Dictionary<int, int>();

            foreach (LanguageDependentInformation iLdi in input.LangDepInfos) 
            {
                if (counts.ContainsKey(iLdi.LangID))
                    counts[iLdi.LangID]++;
                else
                    counts[iLdi.LangID] = 1;
                foreach (int langID in iLdi.Translations.Keys) 
                {
                    if (counts.ContainsKey(langID))
                        counts[langID]++;
                    else
                        counts[langID] = 1;
                }
            }
            int Max = 0;
          
            {
                foreach (int langID in counts.Keys)
                    {
                        if (counts[langID] > Max)
                            Max = counts[langID];
                }

                foreach (int langID in counts.Keys)
                    {
                        if (counts[langID] == Max)
                            langs.Add(langID);
                    }
        
                return langs;
            }
        }
        public static void CreateULDAndSendToProject(Article luminaire)
        {
            Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
            ULDC.Product = CreateComplexULD(luminaire);
            ULDC.SendToProject();
        }
        /// <summary>
        /// Acts only when the argument is an Article, and swallows any exception from building or
        /// sending.
        /// </summary>
        public static void CreateULDAndSendToProject(Object luminaire)
        {
            try
            {
                if (luminaire != null && luminaire is Article)
                {
                    CreateULDAndSendToProject((Article)luminaire);
                }
            }
            catch { }
        }

        /// <summary>
        /// Gives each test send a negative article ID. On the same day as the last test, the stored
        /// ID is decremented. Otherwise it resets to -1. Missing settings default to -1 and the
        /// current time, so the first test ever gets -2, and a stored -3 from today becomes -4.
        /// </summary>
        public static void CreateTestULDAndSendToProject(Article luminaire) 
        {
            int testID = -1;
            DateTime lastTestID = DateTime.Now;
            try 
            {
                testID = (int)ToolSettingsAccess.GetOption("TestID");
            }
            catch 
            {
                // ignore because key not present
            }
            try 
            {
                lastTestID = (DateTime)ToolSettingsAccess.GetOption("LastLuminaireTest");
            }
            catch 
            {
                // ignore because key not present
            }

            if (lastTestID.Date >= DateTime.Now.Date) 
            {
                testID--;
            }
            else 
            {
                testID = -1;
            }

            // The new date and ID are saved before the product is built. A failed save is ignored,
            // and the computed ID is still used.
            try 
            {
                ToolSettingsAccess.SetOption("LastLuminaireTest", DateTime.Now);
                ToolSettingsAccess.SetOption("TestID", testID);
                ToolSettingsAccess.SaveSettings();
            }
            catch 
            {
                // ignore...
            }

            Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
            ULDC.Product = CreateComplexULD(luminaire);
            ((Dial.Ralneren.UnifiedLuminaireData.IProduct5)ULDC.Product).ArticleID = testID;
            ULDC.SendToProject();
            Console.WriteLine(testID);
        }

        /// <summary>
        /// Returns true when CreateComplexULD completes without throwing. The built product is not
        /// sent anywhere.
        /// </summary>
        public static bool TestULD(Article luminaire)
        {
            try
            {
                Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
                ULDC.Product = CreateComplexULD(luminaire);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void CreateULDAndSaveToDatabase(Article luminaire, string manufacturer)
        {
            Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
            ULDC.Product = CreateComplexULD(luminaire);
            ULDC.SaveToDatabase(manufacturer, 0, 0);
        }

        public static void CreateULDAndSendToUserDatabase(Article luminaire)
        {
            Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
            ULDC.Product = CreateComplexULD(luminaire);
            ULDC.SendToUserDatabase();
        }

        public static void CreateULDAndSaveToFile(Article luminaire, string fileName)
        {
            Dial.Ralneren.LuminaireDataTools.ULDCreator ULDC = new Dial.Ralneren.LuminaireDataTools.ULDCreatorClass();
            ULDC.Product = CreateComplexULD(luminaire);
            ULDC.SaveULD(fileName);
        }

        /// <summary>
        /// Returns the LDC of the module's first photometric geometry that has one. Otherwise, in
        /// each channel, the first equipment with a photometry file counts once and ends that
        /// channel's scan, while each lamp with a file counts and the scan continues. The last file
        /// found is returned only when the count equals the number of channels, else null.
        /// </summary>
        private static File GetModuleLDC(Module module) 
        {
            File ldc = null;

            if (module == null) 
            {
                return null;
            }

            int count = 0; 
            foreach (Geometry g in module.Geometries) 
            {
                if (g is PhotometricGeometry && ((PhotometricGeometry)g).LDC != null) 
                {
                    return ((PhotometricGeometry)g).LDC;
                }
            }

            foreach (Channel c in module.Channels) 
            {
                foreach (Geometry g in c.Geometries) 
                {
                    if (g is Equipment && ((Equipment)g).PhotometryFile != null) 
                    {
                        ldc = (((Equipment)g).PhotometryFile);                        
                        count++;
                        break;
                    }
                    else if (g is LampGeometry && ((LampGeometry)g).PhotometryFile != null) 
                    {
                        ldc = (((LampGeometry)g).PhotometryFile);
                        count++;
                    }
                }
            }

            if (count == module.Channels.Count) 
            {
                return ldc;
            }
            return null;
        }
    }
}
