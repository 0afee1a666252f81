using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Soap;

namespace Structure
{
    /// <summary>
    /// A cache for objects
    /// </summary>
    public class ObjectCache
    {
        private Dictionary<String, CacheObjectItem> m_Contents = new Dictionary<String, CacheObjectItem>();
        private List<String> m_Keys = new List<string>();
        private List<String> m_DeletionOrder = new List<string>();
        private Int64 m_Limit = -1;
        private DBA.CacheStrategy m_CacheStrategy = DBA.CacheStrategy.LRU;

        /// <summary>
        /// The caching strategy to use
        /// </summary>
        public DBA.CacheStrategy CacheStrategy
        {
            get { return m_CacheStrategy; }
            set { m_CacheStrategy = value; }
        }

        /// <summary>
        /// The maximum amount of objects to cache (-1 = infinte)
        /// </summary>
        public Int64 Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                if (m_Limit > 0 && m_Limit < m_Contents.Count)
                {
                    while (m_Contents.Count > Limit)
                    {
                        RemoveLeastUsedItem();
                    }
                }
            }
        }
        /// <summary>
        /// Removes all items from cache
        /// </summary>
        public void Clear()
        {
            m_Contents.Clear();
            m_DeletionOrder.Clear();
            m_Keys.Clear();
        }
        /// <summary>
        /// Adds an object to the cache
        /// </summary>
        /// <param name="key">Object key</param>
        /// <param name="content">Object to cache</param>
        /// <returns>wether the object was successfully added</returns>
        public bool Add(String key, object content)
        {
            //Key already cached
            if (m_Contents.ContainsKey(key))
            {
                return false;
            }
            CacheObjectItem coi = new CacheObjectItem();
            coi.Content = content;
            coi.Key = key;
            //Limit exceeded. Cannot add more items.
            if (Limit > 0 && m_Contents.Count > Limit)
            {
                return false;
            }
            //Limit reached. Remove an item according to the cache strategy
            if (Limit > 0 && m_Contents.Count + 1 > Limit)
            {
                RemoveLeastUsedItem();
            }
            m_Contents.Add(key, coi);
            if (m_DeletionOrder.Contains(key))
            {
                m_DeletionOrder.Remove(key);
            }
            m_DeletionOrder.Add(key);
            m_Keys.Add(key);
            return true;
        }
        /// <summary>
        /// Adds an object to the cache
        /// </summary>
        /// <param name="ikey">Object key</param>
        /// <param name="content">Object to cache</param>
        /// <returns>wether the object was successfully added</returns>
        public bool Add(Int32 ikey, object content)
        {
            String key = ikey.ToString();
            return Add(key, content);
        }

        private void RemoveLeastUsedItem()
        {
            switch (m_CacheStrategy)
            {
                case DBA.CacheStrategy.LRU:
                    {
                        string key = null;
                        if (m_DeletionOrder.Count > 0)
                        {
                            key = m_DeletionOrder[0];
                        }

                        if (!string.IsNullOrEmpty(key))
                        {
                            Remove(key);
                        }
                        break;
                    }
                case DBA.CacheStrategy.LFU:
                    {
                        string key = null;
                        long accessCount = long.MaxValue;
                        foreach (string k in m_Contents.Keys)
                        {
                            if (m_Contents[k].AccessCount < accessCount)
                            {
                                key = k;
                                accessCount = m_Contents[k].AccessCount;
                            }
                        }
                        if (!string.IsNullOrEmpty(key))
                        {
                            Remove(key);
                        }
                        break;
                    }
                case DBA.CacheStrategy.FIFO:
                    {
                        if (m_Keys.Count > 0)
                        {
                            m_DeletionOrder.Remove(m_Keys[0]);
                            Remove(m_Keys[0]);
                        }
                        break;
                    }
                case DBA.CacheStrategy.Random:
                    {
                        Random r = new Random(DateTime.Now.Millisecond);
                        Remove(m_Keys[r.Next(m_Keys.Count)]);
                        break;
                    }
            }
        }
        /// <summary>
        /// Removes an object identified by the key from cache
        /// </summary>
        /// <param name="key">Key</param>
        public void Remove(String key)
        {
            if (m_Contents.ContainsKey(key))
            {
                m_Contents.Remove(key);
            }
            if (m_DeletionOrder.Contains(key))
            {
                m_DeletionOrder.Remove(key);
            }
            if (m_Keys.Contains(key))
            {
                m_Keys.Remove(key);
            }
        }
        /// <summary>
        /// Removes an object identified by the key from cache
        /// </summary>
        /// <param name="ikey">Key</param>
        public void Remove(Int32 ikey)
        {
            string key = ikey.ToString();
            Remove(key);
        }
        /// <summary>
        /// Returns the requested object from cache
        /// </summary>
        /// <param name="key">Object key</param>
        /// <returns>Object</returns>
        public object GetItem(String key)
        {
            if (m_Contents.ContainsKey(key))
            {
                m_Contents[key].LastAccess = DateTime.UtcNow;
            }
            if (m_DeletionOrder.Contains(key))
            {
                m_DeletionOrder.Remove(key);
            }
            m_DeletionOrder.Add(key);
            m_Contents[key].AccessCount += 1;
            return m_Contents[key].Content;
        }
        /// <summary>
        /// Gets an object from the cache
        /// </summary>
        /// <param name="ikey">Key</param>
        /// <returns>Object</returns>
        public object GetItem(Int32 ikey)
        {
            String key = ikey.ToString();
            return GetItem(key);
        }
        /// <summary>
        /// Indicates wether an object is cached
        /// </summary>
        /// <param name="key">Object key</param>
        /// <returns>True if object is cached</returns>
        public bool ContainsKey(String key)
        {
            return m_Contents.ContainsKey(key);
        }
        /// <summary>
        /// Indicates wether an object is cached
        /// </summary>
        /// <param name="ikey">Object key</param>
        /// <returns>True if object is cached</returns>
        public bool ContainsKey(Int32 ikey)
        {
            String key = ikey.ToString();
            return m_Contents.ContainsKey(key);
        }
        [Serializable]
        private class CacheObjectItem
        {
            private DateTime m_Added = DateTime.UtcNow;
            private DateTime m_LastAccess = DateTime.UtcNow;
            private Object m_Content;
            private Int64 m_AccessCount = 0;
            public String Key;
            public Object Content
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
            public Int64 AccessCount
            {
                get { return m_AccessCount; }
                set { m_AccessCount = value; }
            }
        }
        /// <summary>
        /// The number of items in cache
        /// </summary>
        public int ItemCount
        {
            get
            {
                return m_Contents.Count;
            }
        }
    }
}
