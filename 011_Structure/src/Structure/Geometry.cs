using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Represents a module
    /// </summary>
    [Serializable]
	public class Module : Geometry
	{
    	/// <summary>
		/// Ger or Sets a Geometry-collection (which is most probable a geometrygroup).
		/// </summary>
        public List<Geometry> Geometries
        {
            get { return m_Geometries; }
            set { m_Geometries = value; }
        }

    	/// <summary>
		/// Ger or Sets a channel-collection (which is most probable containing all channels).
		/// </summary>
        public List<Channel> Channels
        {
            get { return m_Channels; }
            set { m_Channels = value; }
        }

        private List<Channel> m_Channels = new List<Channel>();
		
		private List<Geometry> m_Geometries = new List<Geometry>();
		
		/// <summary>
		/// Default constructor.
		/// </summary>
        public Module()
            :
            base()
        {
            NodeType = 23;
        }

        /// <summary>
        /// Gets or sets the TotalLoad of the Module
        /// </summary>
        public double TotalLoad
        {
            get
            {
                return GetDialDefinedInfoValue(InfoTypes.TotalLoad, 0d);
            }
            set
            {
                SetDialDefinedInfoValue(InfoTypes.TotalLoad, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the Module
        /// </summary>
        public LanguageDependentInformation Name
        {
            get
            {
                return GetDialDefinedLDI(LanguageDependentInfoTypes.Name);
            }
            set
            {
                if (value == null || value.InformationTypeID != 0 || value.DialDefined != 1)
                {
                    throw new ArgumentException("The LDI is null, has the wrong information type or is not dialdefined!");
                }

                SetDialDefinedLDI(value);
            }
        }

        /// <summary>
        /// Gets the name of the Module for the language ID specified 
        /// </summary>
        public string GetName(int langID)
        {
            return GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }

        /// <summary>
        /// Sets the name of the Module
        /// </summary>
        public void SetName(int langID, string name)
        {
            SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }
    }
}
