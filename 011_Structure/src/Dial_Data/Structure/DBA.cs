using System;
using System.Data;
using System.Collections.Generic;
using Dial.IO;
using System.Data.OleDb;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;
using Dial.Data.OleDatabases;
using Dial.Ralneren.LuminaireDataTools;
using System.ComponentModel;


namespace Structure
{
    public partial class DBA
    {
        /// <summary>
        /// The caching strategy to use
        /// </summary>
        public enum CacheStrategy
        {
            /// <summary>
            /// The oldest cache item will be removed when needed
            /// </summary>
            FIFO,
            /// <summary>
            /// The least recently used cache item will be removed when needed
            /// </summary>
            LRU,
            /// <summary>
            /// The least frequently used cache item will be removed when needed
            /// </summary>
            LFU,
            /// <summary>
            /// A random cache item will be removed when needed
            /// </summary>
            Random,
            /// <summary>
            /// Items are cached while the limit is not reached; then no item is removed
            /// </summary>
            CacheIfEmptyLimitElseWeaken
        }
        /// <summary>
        /// The event handler for the DBA event
        /// </summary>
        /// <param name="sender">Object raising the message</param>
        /// <param name="e">Object containing event data</param>
        public delegate void DBAEventHandler(Object sender, DBAEventArgs e);
        /// <summary>
        /// Describes possible check results for articles. Several validation combined with an OR.
        /// </summary>
        [FlagsAttribute] 
        public enum NodeResult
        {
            Success = 1,
            NodeNotFound = 2,
            NodeTypeMismatch = 4,
            NodeSubTypeMismatch = 8,
            NodeMarkedDeleted = 16,
            NodeIDNotUnique = 32,
            NodeTypeNull = 64,
            NodeSubTypeNull = 128,
            ArticleStatusMissing = 256,
            ArticleStatusNull = 512,
            Undefined = 0,
        }

        private static Structure.ContentCache FileContentCache = new Structure.ContentCache();

        /// <summary>
        /// Saves database information 
        /// </summary>
        /// <param name="property">Property of the database</param>
        /// <param name="value">Value to set the property to </param>
        /// <param name="transaction">Wether an open transaction is used</param>
        public void SetDataBaseStatus(string property, string value, bool transaction)
        {
            String sqlquery = "SELECT [Property], [Value] FROM [_DatabaseStatus] WHERE [Property]=[Property:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pam1 = new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property);
            pams.Add(pam1);
            DataTable dt = ExecuteDBQuery(sqlquery, pams, transaction);
            if (dt.Rows.Count > 0)
            {
                sqlquery = "UPDATE [_DatabaseStatus] SET [Value]=[Value:] WHERE [Property]=[Property:]";
                pams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                pam1 = new OleDatabaseCommandParameter("Value", OleDbType.VarWChar, value);
                OleDatabaseCommandParameter pam2 = new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property);
                pams.Add(pam1);
                pams.Add(pam2);
                ExecuteDBNonQuery(sqlquery, pams, transaction);
            }
            else
            {
                sqlquery = "INSERT INTO [_DatabaseStatus] ([Property], [Value]) VALUES ([Property:],[Value:])";
                pams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                pam1 = new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property);
                OleDatabaseCommandParameter pam2 = new OleDatabaseCommandParameter("Value", OleDbType.VarWChar, value);
                pams.Add(pam1);
                pams.Add(pam2);
                ExecuteDBNonQuery(sqlquery, pams, transaction);
            }
        }

        /// <summary>
        /// Retreives a database information
        /// </summary>
        /// <param name="property">The property to look up</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>The value of the property, null if the property does not exist or no value is assigned</returns>
        public string GetDatabaseStatus(string property, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pam1 = new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property);
            pams.Add(pam1);
            DataTable table = ExecuteDBQuery("SELECT [Property], [Value] FROM [_DatabaseStatus] WHERE [Property]=[Property:]", pams, transaction);
            if (table.Rows.Count > 0)
            {
                if (table.Rows[0]["Value"] != DBNull.Value)
                {
                    return (string)table.Rows[0]["Value"];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Finds lamp nodes in the node structure.
        /// </summary>
        /// <param name="NodeID">The id to look for</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of lamp node IDs found</returns>
        public List<int> SearchLampNodes(int NodeID, bool transaction)
        {
            List<int> ret = new List<int>();
            List<Node> subNodes = GetSubNodes(NodeID, transaction);
            foreach (Node node in subNodes)
            {
                if (node.Type != NodeTypes.Geometry)
                {  
                    List<int> ids = SearchLampNodes(node.Id, transaction);
                    foreach (int id in ids)
                    {
                        if (!ret.Contains(id))
                        {
                            ret.Add(id);
                        }
                    }
                }
                else if (node.Type == NodeTypes.Geometry && node.SubType == NodeSubTypes.Lamp && !ret.Contains(node.Id))
                {
                    ret.Add(node.Id);
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds module nodes in the node structure
        /// </summary>
        /// <param name="NodeID">The node id to look for</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of module node IDs found</returns>
        public List<int> SearchModuleNodes(int NodeID, bool transaction)
        {
            List<int> ret = new List<int>();
            List<Node> subNodes = GetSubNodes(NodeID, transaction);
            foreach (Node node in subNodes)
            {
                if (node.Type != NodeTypes.Module)
                {
                    List<int> ids = SearchModuleNodes(node.Id, transaction);
                    foreach (int id in ids)
                    {
                        if (!ret.Contains(id))
                        {
                            ret.Add(id);
                        }
                    }
                }
                else if (node.Type == NodeTypes.Module && !ret.Contains(node.Id))
                {
                    ret.Add(node.Id);
                }
            }
            return ret;
        }

        /// <summary>
        /// Indicates wether a lamp is used in any product node (deleted node or deleted product node)
        /// </summary>
        /// <param name="lampNodeID">The lamp node id</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>Wether the lamp is used in an undeleted product</returns>
        public bool IsLampUsed(int lampNodeID, bool transaction)
        {
            bool ret = false;
            List<Node> tables = GetTopNodes(lampNodeID, transaction);
            foreach (Node node in tables)
            {
                if (node.Type != NodeTypes.Article && node.Type != NodeTypes.Module)
                {
                    if (IsLampUsed(node.Id, transaction))
                    {
                        return true;
                    }
                }
                else if (node.Type == NodeTypes.Article || node.Type == NodeTypes.Module)
                {
                    if (node.Type == NodeTypes.Article)
                    {
                        int articleStatus = GetArticleStatus(node.Id, transaction);
                        if ((articleStatus & 16) != 0x10)
                        {
                            return true;
                        }
                    }
                    if (node.Type == NodeTypes.Module && !IsNodeMarkedDeleted(node.Id, transaction))
                    {
                        return true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Lists product nodes that contain a certain lamp
        /// </summary>
        /// <param name="lampNodeID">The id of the lamp node</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of IDs of product nodes</returns>
        public List<int> LampUsedInProducts(int lampNodeID, bool transaction)
        {
            List<int> ret = new List<int>();
            List<Node> tables = GetTopNodes(lampNodeID, transaction);
            foreach (Node node in tables)
            {
                if (node.Type != NodeTypes.Article)
                {
                    ret.AddRange(LampUsedInProducts(node.Id, transaction));
                }
                else if (node.Type == NodeTypes.Article)
                {
                    int articleStatus = GetArticleStatus(node.Id, transaction);
                    if ((articleStatus & 16) != 0x10)
                    {
                        if (!ret.Contains(node.Id))
                        {
                            ret.Add(node.Id);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Lists languageIds of groups used in hierarchies
        /// </summary>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of group ids used in model studio hierarchies</returns>
        public List<int> GetGroupsUsedInHierarchies(bool transaction)
        {
            List<int> groupsUsed = new List<int>();
            DataTable tableGroupIds = ExecuteDBQuery("SELECT DISTINCT LanguageID FROM HierarchyNode", null, transaction);
            for (int i = 0; i < tableGroupIds.Rows.Count; i++)
            {
                if (tableGroupIds.Rows[i][0] != DBNull.Value)
                {
                    int groupId = Convert.ToInt32(tableGroupIds.Rows[i][0]);
                    if (!groupsUsed.Contains(groupId))
                    {
                        groupsUsed.Add(groupId);
                    }
                }
            }
            return groupsUsed;
        }

        /// <summary>
        /// Lists modules that contain a certain lamp
        /// </summary>
        /// <param name="lampNodeID">The id of a lamp node</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of IDs of module nodes</returns>
        public List<int> LampUsedInModules(int lampNodeID, bool transaction)
        {
            List<int> ret = new List<int>();
            List<Node> tables = GetTopNodes(lampNodeID, transaction);
            foreach (Node node in tables)
            {
                if (node.Type != NodeTypes.Module)
                {
                    List<int> nodes = LampUsedInModules(node.Id, transaction);
                    foreach (int i in nodes)
                    {
                        if (!ret.Contains(i))
                        {
                            ret.Add(i);
                        }
                    }
                }
                else if (node.Type == NodeTypes.Module && !IsNodeMarkedDeleted(node.Id, transaction) && !ret.Contains(node.Id))
                {
                    ret.Add(node.Id);
                }
            }
            return ret;
        }

        /// <summary>
        /// Executes a database query on the database
        /// </summary>
        /// <param name="sqlQuery">The SQL query</param>
        /// <param name="parameters">A list of parameters</param>
        /// <param name="transaction">Boolean, indicating wether the semantic Action calling this procedure is wrapped in a transaction.</param>
        /// <returns>A DataTable holding the result</returns>
        public DataTable ExecuteDBQuery(String sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, Boolean transaction)
        {
            return m_DBI.ExecuteDBQuery(sqlQuery, parameters, transaction);
        }

        /// <summary>
        /// Executes a database query on the database
        /// </summary>
        /// <param name="sqlQuery">The SQL query</param>
        /// <param name="parameters">A list of parameters</param>
        /// <param name="transaction">Boolean, indicating wether the semantic Action calling this procedure is wrapped in a transaction.</param>
        /// <returns>The last error code if sqlQuery failed. If sqlQuery succeeded the number of records affected</returns>
        public int ExecuteDBNonQuery(String sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, Boolean transaction)
        {
            return m_DBI.ExecuteDBNonQuery(sqlQuery, parameters, transaction);
        }

        /// <summary>
        /// Gets all parent nodes
        /// </summary>
        /// <param name="nodeId">Id of the node to get parents for</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of Nodes</returns>
        public List<Node> GetTopNodes(int nodeId, bool transaction)
        {
            List<Node> ret = new List<Node>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter pam = new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, nodeId);
            pams.Add(pam);
            DataTable table = ExecuteDBQuery(
                "SELECT Node.ID AS ParentID, Node.NodeTypeID, Node.NodeSubTypeID\r\n            " +
                "FROM ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID\r\n            " +
                "WHERE NodeLink.ChildID=[NodeID:]\r\n            ORDER BY NodeLink.SortNo",
                pams, transaction);

            foreach (DataRow row in table.Rows)
            {
                int rowParentId = Convert.ToInt32(row["ParentID"]);
                int rowNodeType = Convert.ToInt32(row["NodeTypeID"]);
                int rowNodeSubType = Convert.ToInt32(row["NodeSubTypeID"]);
                NodeTypes rowNodeTypeEnum = (NodeTypes)rowNodeType;
                NodeSubTypes rowNodeSubTypeEnum = (NodeSubTypes)rowNodeSubType;
                ret.Add(new Node(rowParentId, rowNodeTypeEnum, rowNodeSubTypeEnum));
            }

            return ret;
        }

        /// <summary>
        /// Gets all Parent IDs for an ID with the tableID specified
        /// </summary>
        /// <param name="id">Id of child node</param>
        /// <param name="tableId">TableId of child node</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of Nodes</returns>
        public List<Node> GetTopNodes(int id, int tableId, bool transaction)
        {
            List<Node> ret = new List<Node>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter pam = new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, id);
            OleDatabaseCommandParameter pam1 = new OleDatabaseCommandParameter("TableNameID:", OleDbType.Integer, tableId);
            pams.Add(pam);
            pams.Add(pam1);
            DataTable table = ExecuteDBQuery(
                "SELECT Node.ID AS ParentID, Node.NodeTypeID, Node.NodeSubTypeID\r\n            " +
                "FROM ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) INNER JOIN [Link] ON Node.ID = [Link].ParentID\r\n            " +
                "WHERE [Link].ChildID=[NodeID:] AND [Link].ChildTableNameID=[TableNameID:]\r\n            " +
                "ORDER BY [Link].SortNo", pams, transaction);

            foreach (DataRow row in table.Rows)
            {
                int rowParentId = Convert.ToInt32(row["ParentID"]);
                int rowNodeType = Convert.ToInt32(row["NodeTypeID"]);
                int rowNodeSubType = Convert.ToInt32(row["NodeSubTypeID"]);
                NodeTypes rowNodeTypeEnum = (NodeTypes)rowNodeType;
                NodeSubTypes rowNodeSubTypeEnum = (NodeSubTypes)rowNodeSubType;
                ret.Add(new Node(rowParentId, rowNodeTypeEnum, rowNodeSubTypeEnum));
            }

            return ret;
        }

        /// <summary>
        /// Returns a list of Nodes for the parent Node`s childs
        /// </summary>
        /// <param name="parentNodeId">Id from the parent node.</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of Nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, bool transaction)
        {
            List<Node> ret = new List<Node>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parentNodeIdParam = new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, parentNodeId);

            pams.Add(parentNodeIdParam);

            DataTable table = ExecuteDBQuery(
                "SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID " +
                "FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID " +
                "WHERE (((NodeLink.ParentID)=[NodeID:])) ORDER BY NodeLink.SortNo", pams, transaction);
            foreach (DataRow row in table.Rows)
            {
                int rowChildId = Convert.ToInt32(row["ChildID"]);
                int rowNodeType = Convert.ToInt32(row["NodeTypeID"]);
                int rowNodeSubType = Convert.ToInt32(row["NodeSubTypeID"]);
                NodeTypes rowNodeTypeEnum = (NodeTypes)rowNodeType;
                NodeSubTypes rowNodeSubTypeEnum = (NodeSubTypes)rowNodeSubType;
                ret.Add(new Node(rowChildId, rowNodeTypeEnum, rowNodeSubTypeEnum));
            }
            return ret;
        }

        /// <summary>
        /// Returns a list of Nodes for the parent Node`s childs filtered by type id
        /// </summary>
        /// <param name="parentNodeId">Id from the parent node.</param>
        /// <param name="nodeType">The type of subnodes to return</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of Nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, bool transaction)
        {
            List<Node> ret = new List<Node>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parentNodeIdParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentNodeId);
            OleDatabaseCommandParameter nodeTypeParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeType);

            pams.Add(parentNodeIdParam);
            pams.Add(nodeTypeParam);

            DataTable table = ExecuteDBQuery(
                "SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID " +
                "FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID " +
                "WHERE NodeLink.ParentID=[NodeID:] AND Node.NodeTypeID=[NodeTypeID:] ORDER BY NodeLink.SortNo",
                pams, transaction);

            foreach (DataRow row in table.Rows)
            {
                int rowChildId = Convert.ToInt32(row["ChildID"]);
                int rowNodeType = Convert.ToInt32(row["NodeTypeID"]);
                int rowNodeSubType = Convert.ToInt32(row["NodeSubTypeID"]);
                NodeTypes rowNodeTypeEnum = (NodeTypes)rowNodeType;
                NodeSubTypes rowNodeSubTypeEnum = (NodeSubTypes)rowNodeSubType;
                ret.Add(new Node(rowChildId, rowNodeTypeEnum, rowNodeSubTypeEnum));
            }

            return ret;
        }


        /// <summary>
        /// Returns a list of Nodes for the parent Node`s childs filtered by type id, sub type id
        /// </summary>
        /// <param name="parentNodeId">Id from the parent node.</param>
        /// <param name="nodeType">The type of subnodes to return</param>
        /// <param name="nodeSubType">The sub type of subnodes to return</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <returns>A list of Nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, int nodeSubType, bool transaction)
        {
            List<Node> ret = new List<Node>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pams =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parentNodeIdParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentNodeId);
            OleDatabaseCommandParameter nodeTypeParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeType);
            OleDatabaseCommandParameter nodeSubTypeParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubType);

            pams.Add(parentNodeIdParam);
            pams.Add(nodeTypeParam);
            pams.Add(nodeSubTypeParam);

            DataTable table = ExecuteDBQuery(
                "SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID " +
                "FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID " +
                "WHERE NodeLink.ParentID=[NodeID:] AND Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] ORDER BY NodeLink.SortNo",
                pams, transaction);

            foreach (DataRow row in table.Rows)
            {
                int rowChildId = Convert.ToInt32(row["ChildID"]);
                int rowNodeType = Convert.ToInt32(row["NodeTypeID"]);
                int rowNodeSubType = Convert.ToInt32(row["NodeSubTypeID"]);
                NodeTypes rowNodeTypeEnum = (NodeTypes)rowNodeType;
                NodeSubTypes rowNodeSubTypeEnum = (NodeSubTypes)rowNodeSubType;
                ret.Add(new Node(rowChildId, rowNodeTypeEnum, rowNodeSubTypeEnum));
            }

            return ret;
        }

        /// <summary>
        /// Retreives a search criterion from the database
        /// </summary>
        /// <param name="criterionName">The name of the criterion. More than one criteria with the same name may exist.</param>
        /// <param name="criterionValue">The return value of the criterion. Not case-sensitive</param>
        /// <param name="langId">The language id</param>
        /// <param name="transaction">Wether an open transaction is used</param>
        /// <param name="category">The DesignCategory object that was found containing the given criteria, first one if more than one criteria with the same name exist</param>
        /// <returns>Result True: Node found, category is set; False: Node not found, category set to null</returns>
        public bool GetSearchCriterion(string criterionName, string criterionValue, int langId, bool transaction, out DesignCategory category)
        {
            NodeSubTypes nodeSubType = (NodeSubTypes) Enum.Parse(typeof (NodeSubTypes), criterionName, true);
            List<DesignCategory> dCats = GetDesignCategoryList(2, langId, transaction);
            category = null;
            foreach (DesignCategory designCategory in dCats)
            {
                if (designCategory.NodeSubType == (int) nodeSubType)
                {
                    foreach (LanguageDependentInformation langDepInfo in designCategory.LangDepInfos)
                    {
                        if (langDepInfo.InformationTypeID == 10 && langDepInfo.DialDefined == 1)
                        {
                            if (string.Equals(langDepInfo.Content, criterionValue, StringComparison.InvariantCultureIgnoreCase))
                            {
                                category = designCategory;
                                category.LinkOnly = true;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
