using System;
using System.Collections.Generic;


namespace Structure
{
    /// <summary>
    /// Represents a channel tree node
    /// </summary>
    [Serializable]
    public class Channel : BasicFilesObject, IComparable<Channel>
    {
        /// <summary>
        /// Gets or sets the geometry of the channel
        /// </summary>
        public List<Geometry> Geometries
        {
            get { return m_Geometries; }
            set { m_Geometries = value; }
        }

        private List<Geometry> m_Geometries = new List<Geometry>();
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public Channel()
            : base()
        {
            NodeType = 24;
        }

        /// <summary>
        /// Gets or sets the internal name of the channel
        /// </summary>
        public string InternalName
        {
            get { return GetDialDefinedInfoValue(InfoTypes.InternalName, string.Empty); }
            set { SetDialDefinedInfoValue(InfoTypes.InternalName, value); }
        }

        /// <summary>
        /// Sets the display name of the channel
        /// </summary>
        /// <param name="langID">The language ID</param>
        /// <param name="name">The name</param>
        public void SetDisplayName(int langID, string name)
        {
            SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }

        /// <summary>
        /// Gets the display name of the channel
        /// </summary>
        /// <param name="langID">The language ID</param>
        /// <returns>The display name</returns>
        public string GetDisplayName(int langID)
        {
            return GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }


        #region IComparable<Channel> Members

        /// <summary>
        /// Compares a channel with another channel
        /// </summary>
        /// <param name="other">The other channel</param>
        /// <returns>A value less than zero if the sort no of this channel is smaller than the one of the given channel, greater than zero if it is greater, 0 if both are equal or the comparison fails.</returns>
        public int CompareTo(Channel other)
        {
            try
            {
                int c = this.SortNo.CompareTo(other.SortNo);
                return c;
            }
            catch
            {
            	return 0;   
            }
        }

        #endregion
    }
}
