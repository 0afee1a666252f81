/*
 * Holds one node's identifier, type, subtype and tooltip text and icon, together with lists of
 * ancestor ids and error messages that callers fill in after construction.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    internal class NodeInfo
    {
        private int m_ID;
        private string m_Type;
        private string m_SubType;
        private string m_ToolTipText;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string SubType
        {
            get { return m_SubType; }
            set { m_SubType = value; }
        }

        private System.Windows.Forms.ToolTipIcon m_TTIcon;

        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set { m_ToolTipText = value; }
        }

        public System.Windows.Forms.ToolTipIcon TTIcon
        {
            get { return m_TTIcon; }
            set { m_TTIcon = value; }
        }

        /// <summary>
        /// Starts empty for each instance, so callers can add ids without a null check.
        /// </summary>
        public List<int> Ancestors = new List<int>();

        /// <summary>
        /// Starts empty like Ancestors; being a public field, it can still be replaced or set to
        /// null.
        /// </summary>
        public List<string> ErrorList = new List<string>();

        /// <summary>
        /// Leaves Type, SubType and ToolTipText null and TTIcon at the enum's default value.
        /// </summary>
        public NodeInfo(int id)
        {
            ID = id;
        }
        public NodeInfo(int id, string type)
        {
            ID = id;
            Type = type;
        }
    }
}
