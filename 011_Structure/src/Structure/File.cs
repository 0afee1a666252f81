using System;
using Dial.Security.Cryptography;

namespace Structure
{
    /// <summary>
    /// A file node of the catalogue (picture, photometry, M3D, PDF...): its file name entry,
    /// its content entry and the content itself.
    /// </summary>
    [Serializable()]
    public class File : BasicObject, ICloneable
    {
        #region Class Member

        private int m_FileNameID = -1;
        private int m_FileContentID = -1;
        private string m_FileName = String.Empty;
        private int m_FileCategory;
        private byte[] m_BinaryContent;
        private string m_Checksum = String.Empty;
        private object m_VolatileTag = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id of the file name entry
        /// </summary>
        public int FileNameID
        {
            get { return m_FileNameID; }
            set { m_FileNameID = value; }
        }

        /// <summary>
        /// Gets or sets the id of the file content entry
        /// </summary>
        public int FileContentID
        {
            get { return m_FileContentID; }
            set { m_FileContentID = value; }
        }

        /// <summary>
        /// Gets or sets the file name
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        /// <summary>
        /// Gets or sets the file category (see FileCategories)
        /// </summary>
        public int FileCategory
        {
            get { return m_FileCategory; }
            set { m_FileCategory = value; }
        }

        /// <summary>
        /// Gets or sets the content of the file (setting it computes the checksum of the content)
        /// </summary>
        public byte[] BinaryContent
        {
            get { return m_BinaryContent; }
            set
            {
                m_BinaryContent = value;
                if (value != null)
                    m_Checksum = MD5Hash.ComputeHash(value);
            }
        }

        /// <summary>
        /// Gets or sets the checksum of the content
        /// </summary>
        public string Checksum
        {
            get { return m_Checksum; }
            set { m_Checksum = value; }
        }

        /// <summary>
        /// Gets or sets the language of the file (language dependent additional files)
        /// </summary>
        public int LanguageID
        {
            get { return (int)GetDialDefinedInfoValue(InfoTypes.LanguageId, 0d); }
            set { SetDialDefinedInfoValue(InfoTypes.LanguageId, (double)value); }
        }

        /// <summary>
        /// Gets or sets the internal name of the file
        /// </summary>
        public string InternalName
        {
            get { return GetDialDefinedInfoValue(InfoTypes.InternalName, String.Empty); }
            set { SetDialDefinedInfoValue(InfoTypes.InternalName, value); }
        }

        /// <summary>
        /// Gets or sets a tag an editor keeps on the file while it is edited (not saved)
        /// </summary>
        public object VolatileTag
        {
            get { return m_VolatileTag; }
            set { m_VolatileTag = value; }
        }

        #endregion

        #region Constructors

        public File()
        {
            NodeType = (int)NodeTypes.File;
        }

        public File(byte[] binaryContent)
            : this()
        {
            BinaryContent = binaryContent;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            binaryFormatter.Serialize(memStream, this);
            memStream.Position = 0;
            object newObject = binaryFormatter.Deserialize(memStream);
            memStream.Close();
            return newObject;
        }

        #endregion
    }
}
