/*
 * A serializable data model for geometry parts and lamp equipment, built as nodes on a shared base
 * type and each carrying a list of files. Geometry keeps its scalar shape values in a GeometryData
 * record that is created on the first write. Until then, reads come from a static default record.
 * Name, rotation order and the electrical values of Equipment go through the inherited info-value
 * accessors instead. Special files are found by NodeSubType in the Files list, and only the first
 * match counts. GeometryCombi groups geometries and nested combinations, and it copies itself
 * deeply by binary serialization, which needs serializable types throughout the copied graph.
 */
using System.Collections.Generic;
using Dial.IO;
using Dial.Data;
using Dial.Security.Cryptography;

namespace Structure
{
    /// <summary>
    /// Base for nodes that own files. The list starts empty, and the setter swaps the whole list
    /// reference, so holders of the old list no longer see later changes.
    /// </summary>
    [System.Serializable()]
    public abstract class BasicFilesObject : BasicObject
    {
        protected List<File> m_Files = new List<File>();

        public List<File> Files
        {
            get { return m_Files; }
            set { m_Files = value; }
        }
    }
    /// <summary>
    /// Lamp maintenance record whose ID is -1 until it is set. The four-argument constructor takes
    /// the burning time as an int and widens it to double.
    /// </summary>
    [System.Serializable()]
    public class LampMF
    {
        private int m_ID = -1;
        private double m_BurningTime;
        private double m_LumenMaintenanceFactor;
        private double m_SurvivalFactor;
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public double BurningTime
        {
            get { return m_BurningTime; }
            set { m_BurningTime = value; }
        }
        public double LumenMaintenanceFactor
        {
            get { return m_LumenMaintenanceFactor; }
            set { m_LumenMaintenanceFactor = value; }
        }
        public double SurvivalFactor
        {
            get { return m_SurvivalFactor; }
            set { m_SurvivalFactor = value; }
        }
        public LampMF() {   }
        public LampMF(int id)
        { m_ID = id; }
        public LampMF(int id, int burningTime, double lumenMF, double survivalFactor)
        {
            m_ID = id;
            m_BurningTime = burningTime;
            m_LumenMaintenanceFactor = lumenMF;
            m_SurvivalFactor = survivalFactor;
        }
    }
    /// <summary>
    /// Groups geometries, optional geometries, optional combinations and nested combinations,
    /// together with three axis modifications and mounting types. Both constructors mark it with
    /// NodeType GeometryCombi.
    /// </summary>
    [System.Serializable()]
    public class GeometryCombi : BasicFilesObject, System.ICloneable
    {
        private List<GeometryOptional> m_GeometryOptionals = new List<GeometryOptional>();
        private List<Geometry> m_Geometries = new List<Geometry>();
        private List<GeometryCombiOptional> m_GeometryCombiOptinals = new List<GeometryCombiOptional>();
        private List<GeometryCombi> m_GeometryCombis = new List<GeometryCombi>();
        private GeometryModification m_ModX;
        private GeometryModification m_ModY;
        private GeometryModification m_ModZ;
        private List<MountingType> m_MountingTypes = new List<MountingType>();

        public List<GeometryCombiOptional> GeometryCombiOptionals
        {
            get { return m_GeometryCombiOptinals; }
            set { m_GeometryCombiOptinals = value; }
        }

        public List<GeometryOptional> GeometryOptionals
        {
            get { return m_GeometryOptionals; }
            set { m_GeometryOptionals = value; }
        }
        public GeometryModification ModX
        {
            get { return m_ModX; }
            set { m_ModX = value; }
        }

        public GeometryModification ModY
        {
            get { return m_ModY; }
            set { m_ModY = value; }
        }

        public GeometryModification ModZ
        {
            get { return m_ModZ; }
            set { m_ModZ = value; }
        }
        public List<Geometry> Geometries
        {
            get { return m_Geometries; }
            set { m_Geometries = value; }
        }
        public List<GeometryCombi> GeometryCombis
        {
            get { return m_GeometryCombis; }
            set { m_GeometryCombis = value; }
        }
        public List<MountingType> MountingTypes
        {
            get { return m_MountingTypes; }
            set { m_MountingTypes = value; }
        }
        public GeometryCombi()
        { NodeType = (int)NodeTypes.GeometryCombi; }
        /// <summary>
        /// Writes the inherited field directly, whereas Geometry(int) goes through the ID property.
        /// </summary>
        public GeometryCombi(int id)
        {
            m_ID = id;
            NodeType = (int)NodeTypes.GeometryCombi;
        }
        /// <summary>
        /// Deep copy: the whole object graph is serialized into memory and read back, so nested
        /// GeometryCombis, Geometries and Files return as new instances. Any non-serializable
        /// object reachable from here makes Serialize throw, and the caller must cast the returned
        /// object.
        /// </summary>
        public object Clone()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Serialize(ms, this);
            ms.Position = 0;
            object objectCopy = (object)bf.Deserialize(ms);
            ms.Close();
            return objectCopy;
        }
    }
    /// <summary>
    /// Part geometry whose scalar values live in an optional GeometryData record and whose M3D file
    /// sits in the inherited Files list.
    /// </summary>
    [System.Serializable()]
    public class Geometry : BasicFilesObject
    {
        /// <summary>
        /// Creates the record on the first write. Every scalar setter calls this, so a Geometry
        /// that is only ever read never allocates one.
        /// </summary>
        private void TestAndCreateGeoData()
        {
            if (m_GeoData == null)
            { m_GeoData = new GeometryData(); }
        }
        /// <summary>
        /// Returns the first non-null file whose NodeSubType is M3D, or null if there is none; any
        /// later M3D entries are ignored.
        /// </summary>
        public File M3D
        {
            get
            {
                foreach (File file in Files)
                { if (file != null && file.NodeSubType == (int)NodeSubTypes.M3D) { return file; } }
                return null;
            }
            set { SetM3DFile(value); }
        }
        /// <summary>
        /// If an M3D entry exists, a new file replaces the first one after being stamped as M3D,
        /// and null removes that entry. If there is no M3D entry, a non-null file is stamped and
        /// appended, and null does nothing. Example: Files [A(photometry), B(M3D)] with
        /// SetM3DFile(C) gives [A, C], with C now marked M3D.
        /// </summary>
        private void SetM3DFile(File m3DFile)
        {
            bool flag = false;
            for (int i = 0; i < Files.Count; i++)
            {
                if (Files[i] != null && Files[i].NodeSubType == (int)NodeSubTypes.M3D)
                {
                    if (m3DFile != null)
                    {
                        m3DFile.NodeSubType = (int)NodeSubTypes.M3D;
                        Files[i] = m3DFile;
                        flag = true;
                        break;
                    }
                    else
                    {
                        // Breaking here removes only the first M3D entry. A second one would stay,
                        // and the M3D getter would then return it.
                        Files.RemoveAt(i);
                        break;
                    }
                }
            }
            if (flag == false && m3DFile != null)
            {
                m3DFile.NodeSubType = (int)NodeSubTypes.M3D;
                Files.Add(m3DFile);
            }
        }

        /// <summary>
        /// Shared default record that every getter reads while m_GeoData is null. Such a Geometry
        /// therefore reports GeometryData defaults, such as ID -1 and IncludedInMeasurement true.
        /// The code here only reads it.
        /// </summary>
        private static readonly GeometryData m_InitialGeoData = new GeometryData();
        private GeometryData m_GeoData = null;
        public GeometryData GeoData
        {
            get { return m_GeoData; }
            // Assigning null makes the getters fall back to the shared defaults again. Assigning a
            // record shares that instance with any other holder.
            set { m_GeoData = value; }
        }
        public int GeoDataID
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.ID; }
                else
                { return m_InitialGeoData.ID; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.ID = value;
            }
        }
        public int GeometryTypeID
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.GeometryTypeID; }
                else
                { return m_InitialGeoData.GeometryTypeID; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.GeometryTypeID = value;
            }
        }
        public int Shape2D
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.Shape2D; }
                else
                { return m_InitialGeoData.Shape2D; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.Shape2D = value;
            }
        }
        public int Shape3D
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.Shape3D; }
                else
                { return m_InitialGeoData.Shape3D; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.Shape3D = value;
            }
        }
        public double SizeX
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.SizeX; }
                else
                { return m_InitialGeoData.SizeX; }
            }
            set
            {
                // Negative sizes are dropped without notice: the old value stays and no record is
                // created, so setting SizeX to -1 on a fresh Geometry still reads 0.
                if (value >= 0)
                {
                    TestAndCreateGeoData();
                    m_GeoData.SizeX = value;
                }
            }
        }
        public double SizeY
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.SizeY; }
                else
                { return m_InitialGeoData.SizeY; }
            }
            set
            {
                if (value >= 0)
                {
                    TestAndCreateGeoData();
                    m_GeoData.SizeY = value;
                }
            }
        }
        public double SizeZ
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.SizeZ; }
                else
                { return m_InitialGeoData.SizeZ; }
            }
            set
            {
                if (value >= 0)
                {
                    TestAndCreateGeoData();
                    m_GeoData.SizeZ = value;
                }
            }
        }

        /// <summary>
        /// The axis modifications are plain fields kept apart from the GeometryData record, and the
        /// shared defaults do not cover them.
        /// </summary>
        private GeometryModification m_ModX;
        private GeometryModification m_ModY;
        private GeometryModification m_ModZ;
        public GeometryModification ModX
        {
            get { return m_ModX; }
            set { m_ModX = value; }
        }

        public GeometryModification ModY
        {
            get { return m_ModY; }
            set { m_ModY = value; }
        }

        public GeometryModification ModZ
        {
            get { return m_ModZ; }
            set { m_ModZ = value; }
        }

        public int Color
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.Color; }
                else
                { return m_InitialGeoData.Color; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.Color = value;
            }
        }
        private Spectrum m_SpectrumRef;
        public Spectrum SpectrumRef
        {
            get { return m_SpectrumRef; }
            set { m_SpectrumRef = value; }
        }
        /// <summary>
        /// Stored in the inherited info values under InfoTypes.PartName rather than in
        /// GeometryData, with string.Empty passed as the second argument of the read.
        /// </summary>
        public string PartName
        {
            get { return GetDialDefinedInfoValue(InfoTypes.PartName, string.Empty); }
            set { SetDialDefinedInfoValue(InfoTypes.PartName, value); }
        }
        /// <summary>
        /// Stored as a double info value. The read passes 4d as its second argument and truncates
        /// the result to int, so a stored 2.9 reads as 2.
        /// </summary>
        public int RotationOrder
        {
            get { return (int)GetDialDefinedInfoValue(InfoTypes.RotationOrderId, 4d); }
            set { SetDialDefinedInfoValue(InfoTypes.RotationOrderId, (double)value); }
        }
        private Geometry m_Parent = null;
        public Geometry Parent
        {
            get { return m_Parent; }
            // Null is always accepted. Otherwise both this Geometry and the new parent must have
            // NodeSubType LuminaireCase when the assignment happens, or InvalidOperationException
            // is thrown. A later change of NodeSubType is not checked again.
            set
            {
                if (value == null || (NodeSubType == (int)NodeSubTypes.LuminaireCase
                    && value.NodeSubType == (int)NodeSubTypes.LuminaireCase))
                { m_Parent = value; }
                else
                { throw new System.InvalidOperationException("Both Geometry objects must have NodeSubType LuminaireCase!"); }
            }
        }
        public bool IncludedInMeasurement
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.IncludedInMeasurement; }
                else
                { return m_InitialGeoData.IncludedInMeasurement; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.IncludedInMeasurement = value;
            }
        }
        public bool Rotatable
        {
            get
            {
                if (m_GeoData != null)
                { return m_GeoData.Rotatable; }
                else
                { return m_InitialGeoData.Rotatable; }
            }
            set
            {
                TestAndCreateGeoData();
                m_GeoData.Rotatable = value;
            }
        }

        /// <summary>
        /// Every Geometry, Equipment included, starts with NodeType Geometry; subclasses are told
        /// apart only through NodeSubType.
        /// </summary>
        public Geometry()
        { NodeType = (int)NodeTypes.Geometry; }

        public Geometry(int id)
        {
            NodeType = (int)NodeTypes.Geometry;
            ID = id;
        }
    }
    /// <summary>
    /// Lamp equipment modelled as a Geometry with NodeSubType Equipment. Its electrical values live
    /// in the inherited info values, its photometry file lives in Files, and instances sort by the
    /// inherited SortNo.
    /// </summary>
    [System.Serializable()]
    public class Equipment : Geometry, System.IComparable<Equipment>
    {
        /// <summary>
        /// The read passes 1 as its second argument. Most setters in this class forward through
        /// one-line private helpers to the same info store.
        /// </summary>
        public double FluxCorrectionFactor
        {
            get { return GetDialDefinedInfoValue(InfoTypes.FluxCorrectionFactor, 1d); }
            set { SetFluxCorrectionFactor(value); }
        }
        public double EmergencyBallastLumenFactor
        {
            get { return GetDialDefinedInfoValue(InfoTypes.EmBaLuFa, 1d); }
            set { SetDialDefinedInfoValue(InfoTypes.EmBaLuFa, value); }
        }
        public double StandbyPower
        {
            get { return GetDialDefinedInfoValue(InfoTypes.StandByPower, 0d); }
            set { SetStandbyPower(value); }
        }
        public double ChargingPower
        {
            get { return GetDialDefinedInfoValue(InfoTypes.ChargingPower, 0d); }
            set { SetChargingPower(value); }
        }
        /// <summary>
        /// Stored as a double and cast to int on read, which truncates: a stored 2.7 gives 2.
        /// </summary>
        public int NoLamps
        {
            get { return (int)GetDialDefinedInfoValue(InfoTypes.NoLamps, 0d); }
            set { SetDialDefinedInfoValue(InfoTypes.NoLamps, (double)value); }
        }
        /// <summary>
        /// Stored as 0 or 1. The read rounds with Convert.ToInt32, so only a value that rounds to
        /// exactly 1 counts as true: 0.6 is true, while 1.5 rounds to 2 and is false.
        /// </summary>
        public bool LampCanOverridePhotometry
        {
            get { if (System.Convert.ToInt32(GetDialDefinedInfoValue(InfoTypes.LampCanOverridePhotometry, 0d)) == 1) { return true; } else { return false; } }
            set { SetLampCanOverridePhotometry(value); }
        }
        public double TotalLoad
        {
            get { return GetDialDefinedInfoValue(InfoTypes.TotalLoad, 0d); }
            set { SetTotalLoad(value); }
        }
        public File PhotometryFile
        {
            get
            {
                foreach (File file in Files)
                { if (file != null && file.NodeSubType == (int)NodeSubTypes.Photometry) { return file; } }
                return null;
            }
            set { SetPhotometryFile(value); }
        }
        /// <summary>
        /// Unlike NoLamps, this read rounds instead of truncating, so a stored 2.7 gives 3; -1 is
        /// passed as the second argument.
        /// </summary>
        public int StandardLampID
        {
            get { return System.Convert.ToInt32(GetDialDefinedInfoValue(InfoTypes.StandardLampID, -1d)); }
            set { SetDialDefinedInfoValue(InfoTypes.StandardLampID, (double)value); }
        }
        /// <summary>
        /// Replaces the first Photometry entry, or appends when there is none, without stamping
        /// NodeSubType on the new file. A file not already marked Photometry is therefore stored
        /// but not returned by PhotometryFile. Null overwrites an existing entry with a null
        /// element, which the getter skips. With no existing entry, null adds nothing.
        /// </summary>
        private void SetPhotometryFile(File photometryFile)
        {
            bool flag = false;
            for (int i = 0; i < Files.Count; i++)
            {
                if (Files[i] != null && Files[i].NodeSubType == (int)NodeSubTypes.Photometry)
                {
                    Files[i] = photometryFile;
                    flag = true;
                    break;
                }
            }
            if (flag == false && photometryFile != null)
            {
                Files.Add(photometryFile);
            }
        }
        private void SetLampCanOverridePhotometry(bool lampCanOverridePhotometry)
        {
            int val = 0;
            if (lampCanOverridePhotometry)
            { val = 1; }
            SetDialDefinedInfoValue(InfoTypes.LampCanOverridePhotometry, (double)val);
        }
        private void SetFluxCorrectionFactor(double correctionFactor)
        { SetDialDefinedInfoValue(InfoTypes.FluxCorrectionFactor, correctionFactor); }
        private void SetChargingPower(double chargingPower)
        { SetDialDefinedInfoValue(InfoTypes.ChargingPower, chargingPower); }
        private void SetStandbyPower(double standbyPower)
        { SetDialDefinedInfoValue(InfoTypes.StandByPower, standbyPower); }
        private void SetTotalLoad(double totalLoad)
        { SetDialDefinedInfoValue(InfoTypes.TotalLoad, totalLoad); }
        /// <summary>
        /// Example: NoLamps 2, TotalLoad 36 and EBLF 0.5 give "2x Lamp (36W) (EBLF: 0.500)". The
        /// EBLF part appears only when the factor is not exactly 1, and numbers are formatted with
        /// the current culture.
        /// </summary>
        public override string ToString()
        {
            if (EmergencyBallastLumenFactor != 1d)
            { return NoLamps + "x Lamp (" + TotalLoad + "W) (EBLF: " + EmergencyBallastLumenFactor.ToString("0.000") + ")"; }
            return NoLamps + "x Lamp (" + TotalLoad + "W)";
        }
        /// <summary>
        /// Keeps the NodeType Geometry set by the base and marks the equipment only through
        /// NodeSubType, so NodeType alone does not tell it apart from a plain Geometry.
        /// </summary>
        public Equipment()
        {
            NodeType = (int)NodeTypes.Geometry;
            NodeSubType = (int)NodeSubTypes.Equipment;
        }
        public Equipment(int id, int noLamps, double totalLoad)
        {
            ID = id;
            NodeType = (int)NodeTypes.Geometry;
            NodeSubType = (int)NodeSubTypes.Equipment;
            NoLamps = noLamps;
            TotalLoad = totalLoad;
        }
        /// <summary>
        /// Valid only when both the load and the lamp count are positive; zero or a negative value
        /// in either fails.
        /// </summary>
        public bool Check()
        { return (TotalLoad > 0 && NoLamps > 0); }
        /// <summary>
        /// Hashes the lamp count followed by the load as text. For example, 2 lamps and a load of
        /// 36.5 become "236.5" under a culture that uses a dot separator. The load's text depends
        /// on the current culture.
        /// </summary>
        public string CreateHash()
        {
            string result = NoLamps + TotalLoad.ToString();
            return MD5Hash.ComputeHash(result);
        }
        /// <summary>
        /// Orders by the inherited SortNo alone, so equipment with equal SortNo compares as equal.
        /// </summary>
        public int CompareTo(Equipment other)
        { return SortNo.CompareTo(other.SortNo); }
    }
    /// <summary>
    /// Free-form settings bag keyed by string. The values are arbitrary objects, and all of them
    /// must be serializable for this class to be binary-serialized.
    /// </summary>
    [System.Serializable()]
    public class ToolSettings
    {
        private Dictionary<string, object> m_Content = new Dictionary<string, object>();
        public Dictionary<string, object> Content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }
    }
    /// <summary>
    /// Plain record of a Geometry's scalar data. A new record starts with ID -1, a fixed non-zero
    /// colour value and IncludedInMeasurement true; all other fields start at zero or false.
    /// </summary>
    [System.Serializable()]
    public class GeometryData
    {
        private int m_ID = -1;
        private int m_Shape2D;
        private int m_Shape3D;
        private double m_SizeX;
        private double m_SizeY;
        private double m_SizeZ;
        private int m_Color = 12632256;
        private bool m_IncludedInMeasurement = true;
        private bool m_Rotatable;
        private int m_GeometryTypeID;

        public int GeometryTypeID
        {
            get { return m_GeometryTypeID; }
            set { m_GeometryTypeID = value; }
        }
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public int Shape2D
        {
            get { return m_Shape2D; }
            set { m_Shape2D = value; }
        }
        public int Shape3D
        {
            get { return m_Shape3D; }
            set { m_Shape3D = value; }
        }

        public double SizeX
        {
            get { return m_SizeX; }
            set { m_SizeX = value; }
        }
        public double SizeY
        {
            get { return m_SizeY; }
            set { m_SizeY = value; }
        }

        public double SizeZ
        {
            get { return m_SizeZ; }
            set { m_SizeZ = value; }
        }
        public int Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool IncludedInMeasurement
        {
            get { return m_IncludedInMeasurement; }
            set { m_IncludedInMeasurement = value; }
        }
        public bool Rotatable
        {
            get { return m_Rotatable; }
            set { m_Rotatable = value; }

        }
    }
}
