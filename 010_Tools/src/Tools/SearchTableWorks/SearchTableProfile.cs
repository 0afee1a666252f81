/*
 * Serializable description of which languages and which product part/category pairs a search table
 * covers. Helpers load it from bytes or from a file and save it to a file. A new profile starts
 * with no criteria and with language 0.
 */
using System;
using System.Collections.Generic;
// Usings
using System.IO;
using Dial.IO;

namespace SearchTableWorks
{
    [global::System.Serializable]
    public class SearchTableProfile
    {
        public SearchTableProfile()
        {
            m_Criteria = new List<KeyValuePair<ProductParts, SearchCategories>>();
            m_Languages = new List<int>() { 0 };
        }

        #region Fields

        List<int> m_Languages;
        List<KeyValuePair<ProductParts, SearchCategories>> m_Criteria;

        #endregion // Fields

        #region Properties

        public List<int> Languages
        {
            get { return m_Languages; }
            set { m_Languages = value; }
        }

        public List<KeyValuePair<ProductParts, SearchCategories>> Criteria
        {
            get { return m_Criteria; }
            set { m_Criteria = value; }
        }

        #endregion

        #region Helper

        public static SearchTableProfile CreateFromBinary(byte[] binaryContent)
        {
            return (SearchTableProfile)DataStreamUtilities.Deserialize(binaryContent);
        }

        /// <summary>
        /// Throws FileNotFoundException before deserializing when the path is missing. The cast
        /// throws if the stored object is of a different type.
        /// </summary>
        public static SearchTableProfile CreateFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException();
            }

            return (SearchTableProfile)FileUtilities.Deserialize(fileName);
        }

        /// <summary>
        /// An existing file is deleted when overwrite is true; otherwise IOException is raised.
        /// Language 0 is re-added only in the overwrite branch, so saving to a new path writes the
        /// list unchanged.
        /// </summary>
        public void SaveToFile(string fileName, bool overwrite)
        {
            if (File.Exists(fileName))
            {
                if (overwrite)
                {
                    File.Delete(fileName);
                }
                else
                {
                    throw new System.IO.IOException("File already exists.");
                }

                if (!m_Languages.Contains(0))
                {
                    m_Languages.Add(0);
                }
            }

            FileUtilities.Serialize(this, fileName);
        }

        #endregion // Helper
    }
}
