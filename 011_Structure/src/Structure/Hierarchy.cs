using System.Collections.Generic;
using System.Windows.Forms;
using Structure;

namespace Structure
{
    /// <summary>
    /// Represents a hierarchy.
    /// Such a hierarchy is the "tree" containing all items.
    /// </summary>
    public class Hierarchy:BasicFilesObject
    {
        /// <summary>
        /// Gets or sets the langauge ID of the ralneren-file
        /// </summary>
        public int LanguageID
        {
            get { return (int)GetDialDefinedInfoValue(InfoTypes.LanguageId, 0d); }
            set { SetDialDefinedInfoValue(InfoTypes.LanguageId, (double)value); }
        }

        /// <summary>
        /// list of all top level hierarchy items
        /// </summary>
        private List<HierarchyItem> m_HierarchyTopLevelItems = new List<HierarchyItem>();


        /// <summary>
        /// Gets or sets the list of the top level items (like rooms)
        /// </summary>
        public List<HierarchyItem> HierarchyTopLevelItems
        {
            get { return m_HierarchyTopLevelItems; }
            set { m_HierarchyTopLevelItems = value; }
        }
    }

    public class HierarchyItem
    {
        private HierarchyItem m_ParentItem;
        private List<HierarchyItem> m_HierarchyChildItems = new List<HierarchyItem>();
        private int m_ItemID;
        private int m_Level;
        private int m_SortNo;
        private HierarchyItemNode m_ItemNode;
        private int m_GroupID = -1;
        private Hierarchy m_ParentNode;

        /// <summary>
        /// Gets or sets the child hierarchy items
        /// </summary>
        public List<HierarchyItem> HierarchyChildItems
        {
            get { return m_HierarchyChildItems; }
            set { m_HierarchyChildItems = value; }
        }

        /// <summary>
        /// Gets or sets the parent item of this hierarchy item
        /// </summary>
        public HierarchyItem ParentItem
        {
            get { return m_ParentItem; }
            set { m_ParentItem = value; }
        }

        /// <summary>
        /// Gets or sets the ID of this hierarchy item
        /// </summary>
        public int ItemID
        {
            get { return m_ItemID; }
            set { m_ItemID = value; }
        }

        /// <summary>
        /// Gets or sets the level of this hierarchy item
        /// </summary>
        public int Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }

        /// <summary>
        /// Gets or sets the sorting number of this hierarchy item
        /// </summary>
        public int SortNo
        {
            get { return m_SortNo; }
            set { m_SortNo = value; }
        }

        /// <summary>
        /// Gets or sets the hierarchy item node
        /// </summary>
        public HierarchyItemNode ItemNode
        {
            get { return m_ItemNode; }
            set { m_ItemNode = value; }
        }

        /// <summary>
        /// Gets or sets the group ID for the hierarchy item
        /// </summary>
        public int GroupID
        {
            get { return m_GroupID; }
            set { m_GroupID = value; }
        }

        /// <summary>
        /// Gets or sets the hierarchy node
        /// </summary>
        public Hierarchy ParentNode
        {
            get { return m_ParentNode; }
            set { m_ParentNode = value; }
        }
    }

    public class HierarchyItemNode:BasicFilesObject
    {
    }
}
