using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Soap;

namespace Structure
{
    /// <summary>
    /// A cache for file contents
    /// </summary>
    [Serializable]
    public class ContentCache
    {
        private Dictionary<String, FileContentItem> m_Contents = new Dictionary<String, FileContentItem>();
        private List<String> m_DeletionOrder = new List<String>();
        private long m_CurrentSize = 0;
        private Int64 m_Limit = -1;

        /// <summary>
        /// Maximum file size to store in cache (-1 = infinte)
        /// </summary>
        public Int64 Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                if (m_Limit > 0 && m_Limit < m_CurrentSize)
                {
                    while (m_CurrentSize > Limit)
                    {
                        RemoveLeastUsedItem();
                    }
                }
            }
        }

        /// <summary>
        /// Returns current cache size
        /// </summary>
        public long CurrentSize
        {
            get { return m_CurrentSize; }
        }

        /// <summary>
        /// Removes all items in cache
        /// </summary>
        public void Clear()
        {
            m_Contents.Clear();
            m_DeletionOrder.Clear();
            m_CurrentSize = 0;
        }
        /// <summary>
        /// Adds a file to the fileContentCache
        /// </summary>
        /// <param name="checkSum">checksum of filecontent</param>
        /// <param name="content">Content of File</param>
        /// <returns>wether the file was successfully added. If false the file may have been added and then removed because of size</returns>
        public bool Add(string checkSum, byte[] content)
        {
            FileContentItem fci = new FileContentItem();
            fci.Content = content;
            if (Limit > 0 && fci.ContentSize > Limit)
            {
                return false;
            }
            Remove(checkSum);
            if (Limit > 0 && m_CurrentSize + fci.ContentSize > Limit)
            {
                while (m_CurrentSize + fci.ContentSize > Limit)
                {
                    RemoveLeastUsedItem();
                }
            }
            m_Contents.Add(checkSum, fci);
            m_CurrentSize += fci.ContentSize;
            if (m_DeletionOrder.Contains(checkSum))
            {
                m_DeletionOrder.Remove(checkSum);
            }
            m_DeletionOrder.Add(checkSum);
            return true;
        }

        private void RemoveLeastUsedItem()
        {
            String key = null;
            if (m_DeletionOrder.Count > 0)
            {
                key = m_DeletionOrder[0];
                m_DeletionOrder.RemoveAt(0);
            }

            if (!string.IsNullOrEmpty(key))
            {
                Remove(key);
            }
        }
        /// <summary>
        /// Removes the file identified by the key from cache
        /// </summary>
        /// <param name="key">checksum of filecontent</param>
        public void Remove(String key)
        {
            if (m_Contents.ContainsKey(key))
            {
                m_CurrentSize -= m_Contents[key].ContentSize;
                m_Contents.Remove(key);
            }
            if (m_DeletionOrder.Contains(key))
            {
                m_DeletionOrder.Remove(key);
            }
        }

        /// <summary>
        /// Returns the requested file from cache
        /// </summary>
        /// <param name="checkSum">checksum of filecontent</param>
        /// <returns>File contents</returns>
        public byte[] GetItem(String checkSum)
        {
            if (m_Contents.ContainsKey(checkSum))
            {
                m_Contents[checkSum].LastAccess = DateTime.UtcNow;
            }
            if (m_DeletionOrder.Contains(checkSum))
            {
                m_DeletionOrder.Remove(checkSum);
            }
            m_DeletionOrder.Add(checkSum);
            return m_Contents[checkSum].Content;
        }
        /// <summary>
        /// Returns wether the key is in the cache
        /// </summary>
        /// <param name="key">checksum of filecontent</param>
        /// <returns>True if the key is in cache, otherwise false</returns>
        public bool ContainsKey(String key)
        {
            return m_Contents.ContainsKey(key);
        }
        [Serializable]
        private class FileContentItem
        {
            private DateTime m_Added = DateTime.UtcNow;
            private DateTime m_LastAccess = DateTime.UtcNow;
            private byte[] m_Content;
            public long ContentSize
            {
                get
                {
                    return m_Content.LongLength;
                }
            }
            public byte[] Content
            {
                get { return m_Content; }
                set { m_Content = value; }
            }
            public DateTime Added
            {
                get { return m_Added; }
                set { m_Added = value; }
            }
            public DateTime LastAccess
            {
                get { return m_LastAccess; }
                set { m_LastAccess = value; }
            }
        }
    }
}
