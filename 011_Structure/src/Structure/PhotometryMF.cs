using System;
using Dial.Security.Cryptography;

namespace Structure
{
    /// <summary>
    /// Represents a maintenance factor object for photometry
    /// </summary>
    [Serializable]
    public class PhotometryMF
    {
        /// <summary>
        /// Member variable for the maintenance interval
        /// </summary>
        private double m_MaintenanceInterval;
        /// <summary>
        /// Member variable for the very clean MF
        /// </summary>
        private double m_MFVeryClean;
        /// <summary>
        /// Member variable for the clean MF
        /// </summary>
        private double m_MFClean;
        /// <summary>
        /// Member variable for the normal MF
        /// </summary>
        private double m_MFNormal;
        /// <summary>
        /// Member variable for the dirty MF
        /// </summary>
        private double m_MFDirty;

        /// <summary>
        /// Member variable for the ID. It is initially set to -1, which means, it is not initialized.
        /// </summary>
        private int m_ID = -1;
        /// <summary>
        /// Gets or sets the ID. It is initially set to -1, which means, it is not initialized.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        
        /// <summary>
        /// Gets or sets the MaintenanceInterval
        /// </summary>
        public double MaintenanceInterval
        {
            get { return m_MaintenanceInterval; }
            set { m_MaintenanceInterval = value; }
        }
 
        /// <summary>
        /// Gets or sets the MF for very clean environment
        /// </summary>
        public double MFVeryClean
        {
            get { return m_MFVeryClean; }
            set { m_MFVeryClean = value; }
        }
        
        /// <summary>
        /// Gets or sets the MF for clean environment
        /// </summary>
        public double MFClean
        {
            get { return m_MFClean; }
            set { m_MFClean = value; }
        }
        
        /// <summary>
        /// Gets or sets the MF for normal environment
        /// </summary>
        public double MFNormal
        {
            get { return m_MFNormal; }
            set { m_MFNormal = value; }
        }

        /// <summary>
        /// Gets or sets the MF for dirty environment
        /// </summary>
        public double MFDirty
        {
            get { return m_MFDirty; }
            set { m_MFDirty = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PhotometryMF()
        {
            // nothing to do here at the moment.
        }

        /// <summary>
        /// Constructor with ID as parameter 
        /// </summary>
        /// <param name="id">The ID as an int</param>
        public PhotometryMF(int id)
        {
            m_ID = id;
        }

        /// <summary>
        /// Creates a checksum based on the id and the content of the object
        /// </summary>
        public string CreateHash()
        {
            string val = this.m_ID.ToString() + this.m_MaintenanceInterval
                + this.m_MFClean + this.m_MFVeryClean + this.m_MFNormal + this.m_MFDirty;

            
            return MD5Hash.ComputeHash(val);
        }
    }
}
