/*
 * MountingType is a serializable mounting node that holds an ID, a default distance and a mounting
 * height. It can check these values and reduce them to an MD5-based hash string.
 */
using System;
using System.Security.Cryptography;
using Dial.Security.Cryptography;

namespace Structure
{
    [Serializable()]
    public class MountingType:BasicObject
    {
        private int m_MountingTypeID;
        private double m_DefaultDistance;
        private double m_MountingHeight;
        public  int MountingTypeID
        {
            get { return m_MountingTypeID; }
            set { m_MountingTypeID = value; }
        }
        public double DefaultDistance
        {
            get { return m_DefaultDistance; }
            set { m_DefaultDistance = value; }
        }
        public double MountingHeight
        {
            get { return m_MountingHeight; }
            set { m_MountingHeight = value; }
        }
       
        public MountingType():base()
        {
            // Every other constructor chains here, so each instance gets the Mounting node type.
            this.NodeType = (int)NodeTypes.Mounting;
        }
        public MountingType(int mountingTypeID) : this()
        {
            m_MountingTypeID = mountingTypeID;
        }
        public MountingType(int mountingTypeID, double defaultDistance, double mountingHeight) : this()
        {
            m_MountingTypeID = mountingTypeID;
            m_MountingHeight = mountingHeight;
            m_DefaultDistance = defaultDistance;
        }
        public bool Check()
        {
            // The negated comparison also rejects a NaN height, because NaN >= 0 is false. A zero
            // height and a zero ID both pass.
            if (!(m_MountingHeight >= 0) || m_MountingTypeID < 0)
                return false;
            return true;
        }

        public string CreateHash()
        {
            // The three values are joined as culture-dependent text with no separator. For
            // example, ID 1, distance 2.5 and height 3 give "12.53" when the current culture uses
            // a dot as the decimal separator.
            string base64 = m_MountingTypeID.ToString() 
                + m_DefaultDistance.ToString() 
                + m_MountingHeight.ToString();

            return MD5Hash.ComputeHash(base64);
        }

    }
}
