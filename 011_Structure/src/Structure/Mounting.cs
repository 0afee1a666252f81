using System;

namespace Structure
{
    /// <summary>
    /// A mounting node: the mounting type with its default distance and mounting height.
    /// </summary>
    [Serializable()]
    public class Mounting : BasicObject
    {
        #region Class Member

        private int m_MountingInfoID = -1;
        private double m_DefaultDistance;
        private double m_MountingHeight;
        private int m_MountingType;
        private int m_DialDefined;
        private int m_RalnerenMountingType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id of the mounting information entry
        /// </summary>
        public int MountingInfoID
        {
            get { return m_MountingInfoID; }
            set { m_MountingInfoID = value; }
        }

        /// <summary>
        /// Gets or sets the default distance
        /// </summary>
        public double DefaultDistance
        {
            get { return m_DefaultDistance; }
            set { m_DefaultDistance = value; }
        }

        /// <summary>
        /// Gets or sets the mounting height
        /// </summary>
        public double MountingHeight
        {
            get { return m_MountingHeight; }
            set { m_MountingHeight = value; }
        }

        /// <summary>
        /// Gets or sets the mounting type (id of the mounting type mapping)
        /// </summary>
        public int MountingType
        {
            get { return m_MountingType; }
            set { m_MountingType = value; }
        }

        /// <summary>
        /// Gets or sets whether the mounting type is dial defined (1) or user defined (0)
        /// </summary>
        public int DialDefined
        {
            get { return m_DialDefined; }
            set { m_DialDefined = value; }
        }

        /// <summary>
        /// Gets or sets the Ralneren mounting type the mounting type is mapped to
        /// </summary>
        public int RalnerenMountingType
        {
            get { return m_RalnerenMountingType; }
            set { m_RalnerenMountingType = value; }
        }

        #endregion

        public Mounting()
        {
            NodeType = (int)NodeTypes.Mounting;
        }
    }
}
