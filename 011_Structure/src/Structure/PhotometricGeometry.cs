using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Represents a photometic geometry
    /// </summary>
    [Serializable]
    public class PhotometricGeometry : Geometry
    {
        /// <summary>
        /// Gets the name of the luminaire
        /// </summary>
        public LanguageDependentInformation Name
        {
            get
            {
                foreach (LanguageDependentInformation ldi in this.m_LangDepInfos)
                {
                    if (ldi.InformationTypeID == 0 && ldi.DialDefined == 1)
                    {
                        return ldi;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the object for the requested language 
        /// </summary>
        public string GetName(int langID)
        {
            return GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }

        /// <summary>
        /// Sets the name of the object to the requested language
        /// </summary>
        /// <param name="langID">The language ID</param>
        /// <param name="name">The name in the specified language ID</param>
        public void SetName(int langID, string name)
        {
            SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }

        /// <summary>
        /// Represents the Ldc file
        /// </summary>
        public File LDC
        {
            get
            {
                foreach (File f in Files)
                {
                    if (f.NodeSubType == (int)NodeSubTypes.Photometry)
                    {
                        return f;
                    }
                }
                return null;
            }
            set
            {
                bool found = false;
                for (int a = 0; a < Files.Count; a++)
                {
                    if (Files[a].NodeSubType == (int)NodeSubTypes.Photometry)
                    {
                        found = true;
                        if (value == null)
                        {
                            Files.RemoveAt(a);
                        }
                        else
                        {
                            value.NodeSubType = (int)NodeSubTypes.Photometry;
                            Files[a] = value;
                        }
                        break;
                    }
                }

                if (!found && value != null)
                {
                    value.NodeSubType = (int)NodeSubTypes.Photometry;
                    Files.Add(value);
                }
            }
        }

        private void TestAndCreateCHeightsData()
        {
            if (m_CHeights == null)
            {
                m_CHeights = new GeometryHeightLEO();
            }
        }

        private void TestAndCreatePhotoData()
        {
            if (m_PhotoData == null)
            {
                m_PhotoData = new PhotometryData();
            }
        }

        private List<PhotometryMF> m_PhotometryMFs = new List<PhotometryMF>();
       /// <summary>
       /// Gets or sets the PhotometryMF
       /// </summary>
       public List<Structure.PhotometryMF> PhotometryMFs
       {
           get { return m_PhotometryMFs; }
           set { m_PhotometryMFs = value; }
       }

        /// <summary>
        /// Represents the photo data
        /// </summary>
        private PhotometryData m_PhotoData;
        /// <summary>
        /// Represents the C-Heights
        /// </summary>
        private GeometryHeightLEO m_CHeights;

        /// <summary>
        /// Gets or sets the photometry data
        /// </summary>
        public PhotometryData PhotoData
        {
            get { return m_PhotoData; }
            set { m_PhotoData = value; }
        }


        /// <summary>
        /// Gets or sets the heights data for C-Heights
        /// </summary>
        public GeometryHeightLEO CHeights
        {
            get { return m_CHeights; }
            set { m_CHeights = value; }
        }

        /// <summary>
        /// Gets or sets the leo ID
        /// </summary>
        public int LeoID
        {
            get { return (int)GetDialDefinedInfoValue(InfoTypes.LeoID, -1d); }
            set { SetDialDefinedInfoValue(InfoTypes.LeoID, (double)value); }
        }

        /// <summary>
        /// Gets or sets the flux correct factor
        /// </summary>
        public double FluxCorrectionFactor
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.FluxCorrectionFactor; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.FluxCorrectionFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the LDT insertion side
        /// </summary>
        public int LDTInsertionSide
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.LDTInsertionSide; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LDTInsertionSide = value;
            }
        }

       /// <summary>
        /// Gets or sets the LumDistType
        /// </summary>
        public int LumDistType
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.LumDistType; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LumDistType = value;
            }
        }

        /// <summary>
        /// Gets or sets the DimValue
        /// </summary>
        public double DimValue
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.DimValue; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.DimValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the Emergency flag
        /// </summary>
        public bool Emergency
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.Emergency; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.Emergency = value;
            }
        }

        /// <summary>
        /// Gets or sets the CIE Light Emitting obj type
        /// </summary>
        public int CIELightEmittingObjTypeID
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.CIELightEmittingObjTypeID; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.CIELightEmittingObjTypeID = value;
            }
        }

        /// <summary>
        /// Gets or sets the ParasiticPower
        /// </summary>
        public double ParasiticPower
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.ParasiticPower; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.ParasiticPower = value;
            }
        }

        /// <summary>
        /// Gets or sets the lamp can override flag
        /// </summary>
        public bool LampCanOverridePhotometry
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.LampCanOverridePhotometry; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LampCanOverridePhotometry = value;
            }
        }

        /// <summary>
        /// Gets or sets the luminaire update flag.
        /// </summary>
        public int LampUpdateFlag
        {
            get { TestAndCreatePhotoData(); return m_PhotoData.LampUpdateFlag; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LampUpdateFlag = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of C0
        /// </summary>
        public double HeightC0
        {
            get { TestAndCreateCHeightsData(); return m_CHeights.HeightC0; }
            set
            {
                TestAndCreateCHeightsData();
                m_CHeights.HeightC0 = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of C90
        /// </summary>
        public double HeightC90
        {
            get { TestAndCreateCHeightsData(); return m_CHeights.HeightC90; }
            set
            {
                TestAndCreateCHeightsData();
                m_CHeights.HeightC90 = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of C180
        /// </summary>
        public double HeightC180
        {
            get { TestAndCreateCHeightsData(); return m_CHeights.HeightC180; }
            set
            {
                TestAndCreateCHeightsData();
                m_CHeights.HeightC180 = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of C270
        /// </summary>
        public double HeightC270
        {
            get { TestAndCreateCHeightsData(); return m_CHeights.HeightC270; }
            set
            {
                TestAndCreateCHeightsData();
                m_CHeights.HeightC270 = value;
            }
        }
 
        /// <summary>
        /// The default constructor
        /// </summary>
        public PhotometricGeometry() : base()
        {
            this.NodeType = 1;
            this.NodeSubType = 3;
        }

    }
}
