using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Represents the configuration for the key management
    /// </summary>
    [Serializable]
    public class KeyManagement
    {
        /// <summary>
        /// Member variable for the selected key (only used in the key selection system)
        /// </summary>
        private string m_SelectedKey = string.Empty;
        /// <summary>
        /// Gets or sets the selected key (only used in the key selection system)
        /// </summary>
        public string SelectedKey
        {
            get { return m_SelectedKey; }
            set { m_SelectedKey = value; }
        }

        /// <summary>
        /// Member variable for all available keys
        /// </summary>
        private Dictionary<string, object> m_Keys = new Dictionary<string, object>();
        /// <summary>
        /// Gets or sets the available keys
        /// </summary>
        public Dictionary<string, object> Keys
        {
            get { return m_Keys; }
            set { m_Keys = value; }
        }
    } // class
} // namespace
