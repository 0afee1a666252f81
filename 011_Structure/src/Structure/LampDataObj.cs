using System;
using System.Collections.Generic;
using Dial.Security.Cryptography;

namespace Structure
{
    /// <summary>
    /// Represents the lamp data
    /// </summary>
    [Serializable]
    public class LampDataObj : BasicObject
    {
        /// <summary>
        /// Member variable for the socket type of the lamp
        /// </summary>
        private string m_SocketType = string.Empty;

        /// <summary>
        /// Member variable for the power of the lamp
        /// </summary>
        private double m_Power;

        /// <summary>
        /// Member variable for the control gear type
        /// </summary>
        private string m_ControlGearType = string.Empty;

        /// <summary>
        /// Member variable for the voltage
        /// </summary>
        private double m_Voltage = 0;

        /// <summary>
        /// Member variable for the flux of the lamp
        /// </summary>
        private double m_Flux;

        /// <summary>
        /// Member variable for the color index of the lamp
        /// </summary>
        private int m_ColorIndex;

        /// <summary>
        /// Member variable for the correction factor of the lamp
        /// </summary>
        private double m_CorrectionFactor = 1;

        /// <summary>
        /// Member variable for the life time in hours of the lamp
        /// </summary>
        private double m_LifeTime;

        /// <summary>
        /// Member variable for the CIE lamp type of the lamp
        /// </summary>
        private int m_CIELampType;

        /// <summary>
        /// Member variable for the emergency ballast lumen factor of the lamp
        /// </summary>
        private double m_EmergencyBallastLumenFactor;

        /// <summary>
        /// Member variable for the manufacturer of the lamp
        /// </summary>
        private string m_Manufacturer;

        /// <summary>
        /// Member variable for a collection of lamp maintenance factors
        /// </summary>
        private List<LampMF> m_MaintenanceFactors = new List<LampMF>();
        /// <summary>
        /// Member variable for the ILCOS identifier
        /// </summary>
        private string m_ILCOS;

        /// <summary>
        /// The default constructor
        /// </summary>
        public LampDataObj()
        {
            // nothing to do here at the moment.
        }

        /// <summary>
        /// Constructor for the lamp-data-object
        /// </summary>
        /// <param name="id">The ID of the lamp</param>
        public LampDataObj(int id)
        {
            m_ID = id;
        }


        /// <summary>
        /// Gets or sets the Control Gear Type
        /// </summary>
        /// <value>The Control Gear Type</value>
        public string ControlGearType
        {
            get { return m_ControlGearType; }
            set { m_ControlGearType = value; }
        }

        /// <summary>
        /// Gets or sets the voltage
        /// </summary>
        public double Voltage
        {
          get { return m_Voltage; }
          set { m_Voltage = value; }
        }

        /// <summary>
        /// Gets or sets the socket type
        /// </summary>
        public string SocketType
        {
            get { return m_SocketType; }
            set { m_SocketType = value; }
        }

        /// <summary>
        /// Gets or sets the power
        /// </summary>
        public double Power
        {
            get { return m_Power; }
            set { m_Power = value; }
        }

        /// <summary>
        /// Gets or sets the flux
        /// </summary>
        public double Flux
        {
            get { return m_Flux; }
            set { m_Flux = value; }
        }

        /// <summary>
        /// Gets or sets the color index
        /// </summary>
        public int ColorIndex
        {
            get { return m_ColorIndex; }
            set { m_ColorIndex = value; }
        }

        /// <summary>
        /// Gets or sets the correction factor
        /// </summary>
        public double CorrectionFactor
        {
            get { return m_CorrectionFactor; }
            set { m_CorrectionFactor = value; }
        }

        /// <summary>
        /// Gets or sets the life time in hours
        /// </summary>
        public double LifeTime
        {
            get { return m_LifeTime; }
            set { m_LifeTime = value; }
        }

        /// <summary>
        /// Gets or sets the CIE lamp type
        /// </summary>
        public int CIELampType
        {
            get { return m_CIELampType; }
            set { m_CIELampType = value; }
        }

        /// <summary>
        /// Gets or sets the emergency ballast lumen factor
        /// </summary>
        public double EmergencyBallastLumenFactor
        {
            get { return m_EmergencyBallastLumenFactor; }
            set { m_EmergencyBallastLumenFactor = value; }
        }


        /// <summary>
        /// Gets or sets the manufacturer
        /// </summary>
        public string Manufacturer
        {
            get { return m_Manufacturer; }
            set { m_Manufacturer = value; }
        }

        /// <summary>
        /// Gets or sets the name of the ILCOS
        /// </summary>
        public string ILCOS
        {
            get { return m_ILCOS; }
            set { m_ILCOS = value; }
        }

        /// <summary>
        /// Creates a checksum based on the id and the content of the object
        /// </summary>
        public string CreateHash()
        {
            string val = this.m_ID + this.m_Power.ToString() + this.m_Flux + this.m_ColorIndex + this.m_CorrectionFactor
                + this.m_LifeTime + this.m_CIELampType + this.m_EmergencyBallastLumenFactor + this.m_Manufacturer;

            foreach (LampMF maintenanceFactor in this.m_MaintenanceFactors)
            {
                val += maintenanceFactor.ID.ToString();
            }
            
            return MD5Hash.ComputeHash(val);
        }
    }
}
