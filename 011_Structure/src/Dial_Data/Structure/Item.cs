using System;

namespace Structure
{
    public class Item
    {
        private Int32 m_Key;
        private String m_Value;
        private Object m_Tag;

        /// <summary>
        /// Item table id
        /// </summary>
        public Int32 Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        /// <summary>
        /// Item table entry
        /// </summary>
        public String Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Custom Tag object
        /// </summary>
        public Object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary>
        /// Initializes a new instance of Item with the specified key and value
        /// </summary>
        /// <param name="key">The id of the key</param>
        /// <param name="value">The value</param>
        public Item(Int32 key, String value)
        {
            m_Key = key;
            m_Value = value;
        }
        public Item(Int32 key, String value, Object tag)
        {
            m_Key = key;
            m_Value = value;
            m_Tag = tag;
        }
    }
}
