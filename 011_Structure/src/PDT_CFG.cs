/*
 * Checks and maintains a node/link graph held in an Access-style database, and reads and writes
 * file, mounting-type and manufacturer records through parameterized queries. CheckDBStructure
 * first confirms the fixed Assigned (ID 1) and NotAssigned (ID 0) nodes. It then walks the tree
 * below node 1 through the recursive GetChildren. GetChildren queries each node's children and
 * adds one to a shared error counter for every breach found by IsValidChildNumber, IsValidLink,
 * IsLoopFree and LCTest. Progress is reported per Article node through the fields
 * m_ProcessedArticles and m_NoArticles, which CheckDBStructure resets before the walk. The
 * remaining methods wrap ExecuteDBQuery or ExecuteDBNonQuery and pass their transaction flag
 * straight through.
 */
using System;
using System.Data.OleDb;
using Dial.Ralneren.LuminaireDataTools;
using System.Security.Cryptography;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Dial.Data.OleDatabases;
using System.Runtime.Serialization.Formatters.Soap;
using Dial.Security.Cryptography;

namespace Structure
{
    public partial class DBA
    {
        /// <summary>
        /// Lists every node with an ID above 10 that never appears as a child in NodeLink, meaning
        /// it has no parent. Result is true only when no such node exists. AdditionalInfo always
        /// receives the list of IDs, which is empty on success.
        /// </summary>
        public CheckInfo CheckUnusedNodes(System.ComponentModel.BackgroundWorker worker, bool transaction)
        {
            CheckInfo ci = new CheckInfo();

            // When the connection is not open nothing is queried, and the returned CheckInfo keeps
            // its default values.
            if (m_DBI.State == ConnectionState.Open)
            {
                // Query all nodes except SystemNodes, where no link from another node exists
                string query = "SELECT Node.ID AS NodeID, NodeType.[Label] AS NodeType " +
                    "FROM NodeType INNER JOIN (Node LEFT JOIN NodeLink ON Node.[ID] = NodeLink.[ChildID]) ON NodeType.ID = Node.NodeTypeID " +
                    "WHERE (((Node.ID)>10) AND ((NodeLink.ChildID) Is Null))";
                // The LEFT JOIN on NodeLink.ChildID, combined with the Is Null filter, keeps only
                // nodes that have no incoming link. The inner join with NodeType supplies the type
                // label for each row.
                System.Data.DataTable dt = ExecuteDBQuery(query, null, transaction);
                int rows = dt.Rows.Count;

                List<int> unusedNodes = new List<int>();
                if (rows > 0)
                {
                    for (int r = 0; r < rows; r++)
                    {
                        // Convert.ToInt32 accepts whatever integer type the provider returns for
                        // the ID column.
                        int id = Convert.ToInt32(dt.Rows[r]["NodeID"]);
                        string type = (string)dt.Rows[r]["NodeType"];
                        TreeNode childNode = new TreeNode(type + " (" + id + ")");
                        childNode.Tag = new NodeInfo(id, type);
                        unusedNodes.Add(id);
                    }
                }

                // Both branches store the same list and differ only in Result. For example, orphan
                // nodes 12 and 15 give AdditionalInfo [12, 15] and Result false.
                if (rows == 0)
                {
                    ci.AdditionalInfo = unusedNodes;
                    ci.Result = true;
                }
                else
                {
                    ci.AdditionalInfo = unusedNodes;
                    ci.Result = false;
                }
            }

            return ci;
        }

        /// <summary>
        /// Intended to run inside a BackgroundWorker's DoWork handler: it reads CancellationPending
        /// and sets e.Cancel. The returned CheckInfo carries a German status message and the
        /// pass/fail result.
        /// </summary>
        public CheckInfo CheckDBStructure(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            m_ProcessedArticles = 0;
            // GetChildren increments m_ProcessedArticles and divides it by m_NoArticles. Resetting
            // both here means each run's percentages start at 0 instead of continuing from the
            // previous run's count.
            m_NoArticles = GetNoNodesByType(NodeTypes.Article, false);

            CheckInfo ci = new CheckInfo();
            ci.Name = "DB Struktur Check";

            if (m_DBI.State == ConnectionState.Open)
            {
                // /Nachunterverzeichnis - LinkIDs: Assigned(1)/NotAssigned(0) - LinkBeschreibung: Assigned/NotAssigned - TypeLabel: Assigned/NotAssigned

                // Check Assigned / NotAssigned Node
                string query = "SELECT DISTINCT Node.[ID], Node.[Label] FROM ([Node] INNER JOIN NodeType ON Node.NodeTypeID = NodeType.ID )" +
                    "WHERE (Node.[ID] = 1 AND Node.[Label] = \"Assigned\" AND NodeType.[Label] = \"Assigned\") OR (Node.[ID] = 0 AND Node.[Label] = \"NotAssigned\" AND NodeType.[Label] = \"NotAssigned\")";
                // Matches node 1 only if both its label and its type label are "Assigned", and
                // node 0 only if both are "NotAssigned". Exactly two rows therefore means both
                // fixed nodes are present and correctly typed.
                System.Data.DataTable dt = ExecuteDBQuery(query, null, false);
                int rows = dt.Rows.Count;

                // Any other count fails at once. For example, a count of 1 when node 0 is
                // mislabelled fails. Progress is set to 100 so a progress display finishes.
                if (rows != 2)
                {
                    ci.Result = false;
                    ci.Message = "Assigned- und/oder NotAssigned-Knoten fehlen oder sind fehlerhaft!";
                    worker.ReportProgress(100);
                }
                else
                {
                    // Passed by ref through the whole recursion; every rule breach anywhere in the
                    // tree adds one to it.
                    int structureErrors = 0;

                    // Check the DB structure - uses a tree structure to follow the given structure.
                    query = "SELECT DISTINCT TOP 50 [ID], [Label] FROM [Node] WHERE [ID] = 1";
                    // Only rows with ID 1 are selected, so the walk starts at the Assigned node.
                    // The subtree under NotAssigned (ID 0) is not traversed by this check.
                    dt = ExecuteDBQuery(query, null, false);
                    rows = dt.Rows.Count;

                    for (int i = 0; i < rows; i++)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        int nodeID = Convert.ToInt32(dt.Rows[i]["ID"]);
                        string label = (string)dt.Rows[i]["Label"];

                        TreeNode node = new TreeNode(label);
                        NodeInfo nodeInfo = new NodeInfo(nodeID, label);
                        // Seeding the root's ancestor list with its own ID 1 lets IsLoopFree count
                        // a link from node 1 to itself as a loop. Deeper nodes get their ancestors
                        // from GetChildren.
                        nodeInfo.Ancestors.Add(1);
                        node.Tag = nodeInfo; // save node id, the node type and the ancestors as tag
                        
                        // GetChildren fills this node's subtree in place and adds to
                        // structureErrors. The tree exists only to carry the ancestor paths and
                        // parent links the rules need.
                        node = GetChildren(node, worker, ref structureErrors, false);
                    }

                    // Pass/fail depends solely on the accumulated count. One breach is enough to
                    // fail.
                    if (structureErrors == 0)
                    {
                        ci.Result = true;
                        ci.Message = "Die Datenbankstruktur entspricht den gültigen Eingaberegeln!";
                    }
                    else
                    {
                        ci.Result = false;
                        ci.Message = "Die Datenbankstruktur entspricht nicht den gültigen Eingaberegeln!";
                    }
                }
            }
            else
            {
                ci.Result = false;
                ci.Message = "Die Datenbank konnte nicht geöffnet werden!";
            }

            // GetChildren only breaks out of its loops on cancellation and never sets e.Cancel
            // itself. This final check makes sure a cancel during the walk is reported to the
            // worker.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }

            return ci;
        }

        /// <summary>
        /// A whitelist of allowed child types for each parent type. Any parent type without a case,
        /// including File, accepts no children. NotAssigned is the one permissive case. For
        /// example, Article→Geometry is valid but Geometry→Article is not.
        /// </summary>
        private bool IsValidLink(string parentType, string childType)
        {
            switch (parentType)
            {
                // Range has no case of its own further down, so any child found under a Range node
                // is counted as an invalid link.
                case "Assigned":
                    switch (childType)
                    {
                        case "Range":
                        case "Article":
                            return true;
                        default:
                            return false;
                    }
                // The only parent that accepts any child type. It rejects only a link to the
                // Assigned node type.
                case "NotAssigned":
                    switch (childType)
                    {
                        case "Assigned":
                            return false;
                        default:
                            return true;
                    }
                // An Article may hold the geometry, file, mounting, language/country, group and
                // design-criterion types. Any other type, for example another Article, is an
                // error.
                case "Article":
                    switch (childType)
                    {
                        case "Geometry":
                        case "GeometryCombi":
                        case "GeometryOptionals":
                        case "GeometryCombiOptionals":
                        case "Language":
                        case "Country":
                        case "File":
                        case "FileCombi":
                        case "Mounting":
                        case "MountingOptionals":
                        case "Group":
                        case "DesignCriterion":
                            return true;
                        default:
                            return false;
                    }
                // Allows the same children as Article except FileCombi, Group and DesignCriterion.
                // It may also nest further GeometryCombi nodes.
                case "GeometryCombi":
                    switch (childType)
                    {
                        case "Geometry":
                        case "GeometryCombi":
                        case "GeometryOptionals":
                        case "GeometryCombiOptionals":
                        case "Language":
                        case "Country":
                        case "File":
                        case "Mounting":
                        case "MountingOptionals":
                            return true;
                        default:
                            return false;
                    }
                // The Optionals and Combi wrapper types below each admit exactly one child type.
                // IsValidChildNumber additionally requires them to have at least two children.
                case "GeometryCombiOptionals":
                    switch (childType)
                    {
                        case "GeometryCombi":
                            return true;
                        default:
                            return false;
                    }
                // Geometry is the only parent that may hold LampOptionals, and LampOptionals may
                // hold only Lamp.
                case "Geometry":
                    switch (childType)
                    {
                        case "Language":
                        case "Country":
                        case "File":
                        case "DesignCriterion":
                        case "LampOptionals":    
                        case "Mounting":
                        case "MountingOptionals":
                            return true;
                        default:
                            return false;
                    }
                case "GeometryOptionals":
                    switch (childType)
                    {
                        case "Geometry":
                            return true;
                        default:
                            return false;
                    }
                case "File":
                    // a file never has a child
                    return false;
                case "FileCombi":
                    switch (childType)
                    {
                        case "File":
                            return true;
                        default:
                            return false;
                    }
                case "Language":
                    switch (childType)
                    {
                        case "Country":
                        case "File":
                            return true;
                        default:
                            return false;
                    }
                case "Mounting":
                    switch (childType)
                    {
                        case "Language":
                        case "Country":
                        case "File":
                            return true;
                        default:
                            return false;
                    }
                case "MountingOptionals":
                    switch (childType)
                    {
                        case "Mounting":
                            return true;
                        default:
                            return false;
                    }
                // Lamp has no case of its own, so a Lamp node with any child fails the link check.
                case "LampOptionals":
                    switch (childType)
                    {
                        case "Lamp":
                            return true;
                        default:
                            return false;
                    }
                case "Country":
                    switch (childType)
                    {
                        case "Language":
                        case "File":
                            return true;
                        default:
                            return false;
                    }
                case "Group":
                    switch (childType)
                    {
                        case "Language":
                        case "Country":
                        case "File":
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check number of child nodes for a given parent node's structural
        /// requirements.
        /// </summary>
        /// <param name="nodeType">Parent node type.</param>
        /// <param name="noChildren">Number of child nodes to check with parent's structural requirements.</param>
        /// <returns>true if number is valid, false otherwise.</returns>
        private bool IsValidChildNumber(string nodeType, int noChildren)
        {
            // Only the Combi and Optionals container types have a minimum: at least two children.
            // All other types accept any count, including zero. For example, a GeometryCombi with
            // one child returns false and adds one error. The first case is written as >= 2 and
            // the others as < 2, but the rule is the same.
            switch (nodeType)
            {
                case "GeometryCombi":
                    // At least two childs
                    if (noChildren >= 2)
                        return true;
                    return false;
                case "GeometryOptionals":
                    // At least two childs
                    if (noChildren < 2)
                        return false;
                    return true;
                case "FileCombi":
                    // At least two childs
                    if (noChildren < 2)
                        return false;
                    return true;
                case "MountingOptionals":
                    // At least two childs
                    if (noChildren < 2)
                        return false;
                    return true;
                case "GeometryCombiOptionals":
                    // At least two childs
                    if (noChildren < 2)
                        return false;
                    return true;
                case "LampOptionals":
                    // At least two childs
                    if (noChildren < 2)
                        return false;
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Check whether the link from parent to child forms a 
        /// loop-free tree.
        /// Works by comparing all ancestors of the parent with the
        /// child's ID.
        /// </summary>
        /// <param name="parent">Parent tree node with all its ancestors</param>
        /// <param name="child">Child tree node with all its ancestors</param>
        /// <returns>true if the link does not introduce a loop, false otherwise.</returns>
        private bool IsLoopFree(TreeNode parent, TreeNode child)
        {
            // Both Tags must hold NodeInfo objects, or the casts throw. Ancestors holds the ID
            // path from the root. For the path 1→5→9 with child 5, the parent 9 has ancestors [1,
            // 1, 5], which contains 5, so the method returns false.
            NodeInfo nodeInfoChild = (NodeInfo)child.Tag;
            NodeInfo nodeInfoParent = (NodeInfo)parent.Tag;

            // Check if child id is in the parent's ancestors.
            // If yes, the link parent -> child closes a loop
            if (nodeInfoParent.Ancestors.Contains(nodeInfoChild.ID))
                return false;
            
            return true;
        }

        /// <summary>
        /// Depth-first walk in two phases. The first loop loads, validates and attaches all direct
        /// children of node. The second loop recurses into each attached child. Errors accumulate
        /// through ref, and the same node object is returned after being filled.
        /// </summary>
        private TreeNode GetChildren(TreeNode node, System.ComponentModel.BackgroundWorker worker, ref int errors, bool transaction)
        {
            NodeInfo nodeInfo = (NodeInfo)node.Tag;

            // Report Progress of the current query
            if (nodeInfo.Type == "Article")
            {
                // Progress is counted only when an Article node is visited.
                m_ProcessedArticles++;

                // The zero check avoids dividing by zero when the database has no Article nodes.
                // For example, 3 processed of 12 gives 25.
                if (m_NoArticles != 0)
                {
                    double progress = ((double)m_ProcessedArticles / (double)m_NoArticles) * 100;
                    if (worker.WorkerReportsProgress)
                    {
                        worker.ReportProgress((int)progress);
                    }
                }
            }

            int nodeID = nodeInfo.ID;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc
                = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pcNodeID
                = new OleDatabaseCommandParameter("nodeID", OleDbType.Integer, nodeID);
            pc.Add(pcNodeID);

            String query = "SELECT DISTINCT NodeLink.ChildID, NodeType.[Label], NodeSubType.[Label] AS SubType " 
                + "FROM ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) "
                + "INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) "
                + "INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID "
                + "WHERE (((NodeLink.ParentID)=[nodeID:]))";
            // Returns one row per distinct child linked from nodeID, with the child's type label
            // and subtype label. The inner joins drop any child that lacks a matching NodeType or
            // NodeSubType row. The [nodeID:] placeholder corresponds to the pcNodeID parameter.
            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);
            int rows = dt.Rows.Count;

            // The child count is checked once per node, before any individual link is checked.
            if (!IsValidChildNumber(nodeInfo.Type, rows))
            {
                errors++;
            }

            if (rows > 0)
            {
                for (int r = 0; r < rows; r++)
                {
                    // On cancellation the loop stops adding children. The recursion loop below
                    // also checks cancellation before descending.
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    int id = Convert.ToInt32(dt.Rows[r]["ChildID"]);
                    string label = (string)dt.Rows[r]["Label"];
                    string subType = (string)dt.Rows[r]["SubType"];

                    // An invalid link is counted, but the child is still attached and walked, so
                    // breaches beneath it are counted too.
                    if (!IsValidLink(nodeInfo.Type, label))
                    {
                        errors++;
                    }

                    TreeNode childNode = new TreeNode(label);
                    NodeInfo childNodeInfo = new NodeInfo(id, label);

                    // The child's path is the parent's path plus the parent's ID. For example,
                    // parent 5 with ancestors [1, 1] gives the child [1, 1, 5].
                    childNodeInfo.Ancestors.AddRange(nodeInfo.Ancestors);
                    childNodeInfo.Ancestors.Add(nodeInfo.ID);
                    childNodeInfo.SubType = subType;
                    childNode.Tag = childNodeInfo;

                    // A child that closes a loop is counted and never attached, so the recursion
                    // cannot follow the cycle indefinitely. The break also skips any remaining
                    // siblings of this node.
                    if (!IsLoopFree(node, childNode))
                    {
                        errors++;
                        break;
                    }

                    // Attaching the child puts it in node.Nodes, which is where the recursion loop
                    // below finds it.
                    node.Nodes.Add(childNode);

                    // LCTest looks at the grandparent through node.Parent, so it depends on node
                    // itself already being attached to its own parent.
                    if (!LCTest(node, childNode))
                    {
                        errors++;
                    }
                }               
                
                // Recursion happens only after every sibling has been validated. Each child's
                // subtree is filled in place, so the return value is not needed here.
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    GetChildren(childNode, worker, ref errors, transaction);
                }              
            }

            return node;
        }

        /// <summary>
        /// Clears all tables of the DB.
        /// </summary>
        /// <returns>-1 if there is a problem.</returns>
        public int ClearAllTablesInOldDB(bool transaction)
        {
            // List.Contains compares names exactly, so a table is kept only when its name matches
            // one of these entries character for character.
            List<string> exeptionsTables = new List<string>();
            exeptionsTables.Add("_Criteria");
            exeptionsTables.Add("_CriteriaNames");
            exeptionsTables.Add("_CriteriaTables");
            exeptionsTables.Add("_ReturnFields");
            exeptionsTables.Add("_Tables");
            exeptionsTables.Add("CIELampType");
            exeptionsTables.Add("CIELightEmittingObjType");
            exeptionsTables.Add("DataItemType");
            exeptionsTables.Add("Language");
            exeptionsTables.Add("LumDistType");
            exeptionsTables.Add("MountingType");
            exeptionsTables.Add("ReferencePlane");
            exeptionsTables.Add("ProductType");
            exeptionsTables.Add("Shape2D");
            exeptionsTables.Add("Shape3D");

            // ret is reset to 1 at the start of each pass, so only the last pass decides the
            // result. The method returns 1 if every DELETE in that pass succeeded and -1
            // otherwise. A table that fails in an earlier pass can still succeed in a later one.
            int ret = 0;
            for (int i = 0; i < 3; i++)// temporarily increased to 3 (should be 2) because of a bug in MS Jet Engine
            {
                ret = 1;
                // The table list is re-read from the catalog on every pass.
                ArrayList listOfAllTableNames = DBGetTableNames(transaction);
                for (int j = 0; j < listOfAllTableNames.Count; j++)
                {
                    // Every table not in the exception list is emptied. Table rows are deleted,
                    // but the tables themselves remain.
                    if (!exeptionsTables.Contains(listOfAllTableNames[j].ToString()))
                    {
                        if (DBClearTable(listOfAllTableNames[j].ToString(), transaction) == false)
                        {
                            ret = -1;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Determines the names of all tables within the database file (mdb)
        /// </summary>
        private ArrayList DBGetTableNames(bool transaction)
        {
            // Reads table names from the Access system catalog MSysObjects, where Type=1 selects
            // local tables, further filtered by Flags=0. Names come back in alphabetical order.
            string query = "SELECT Name FROM MSysObjects WHERE Type=1 AND Flags=0 ORDER BY Name ;";

            System.Data.DataTable dt = ExecuteDBQuery(query, null, transaction);
            ArrayList names = new ArrayList();
            // z holds the row count fixed before the loop starts. The names are returned as raw
            // column objects, so callers use ToString on them.
            for (int z = dt.Rows.Count, r = 0; r < z; r++)
            {
                names.Add(dt.Rows[r][0]);
            }

            return names;
        }

        /// <summary>
        /// Clears one table within the database file (mdb)
        /// </summary>
        private bool DBClearTable(string TabName, bool transaction)
        {
            // Any exception from the delete is swallowed and reported only as false. This lets
            // ClearAllTablesInOldDB carry on with the remaining tables.
            try{
                // The name is inserted into the SQL inside brackets rather than passed as a
                // parameter, because a table name cannot be given as a query parameter.
                string query = "DELETE * FROM [" + TabName + "] ;";
                ExecuteDBNonQuery(query, null, transaction);
                return true;
            }catch{
                return false;
            }
        }

        /// <summary>
        /// Performs a Luminaire Catalog Test
        /// </summary>
        private bool LCTest(TreeNode parent, TreeNode child)
        {
            // Returns false only when grandparent, parent and child are all Language or Country
            // nodes. This limits Language/Country nesting to two levels. For example,
            // Language→Country→Language fails, while Language→Country→File passes. A parent at the
            // root has no grandparent and always passes.
            if (parent.Parent != null)
            {
                NodeInfo grandParentNodeInfo = (NodeInfo)parent.Parent.Tag;
                NodeInfo parentNodeInfo = (NodeInfo)parent.Tag;
                NodeInfo childNodeInfo = (NodeInfo)child.Tag;

                if ((grandParentNodeInfo.Type == "Language") || (grandParentNodeInfo.Type == "Country"))
                {
                    if ((parentNodeInfo.Type == "Language") || (parentNodeInfo.Type == "Country"))
                    {
                        if ((childNodeInfo.Type == "Language") || (childNodeInfo.Type == "Country"))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the binary content of a picture by FileContent.ID
        /// </summary>
        /// <param name="fileContentID">The file content id.</param>
        /// <param name="transaction">If set to <c>true</c> [transaction].</param>
        /// <returns> The binary content of the image </returns>
        [Obsolete("Use GetFileContentUsingFileCache for improved performance.")]
        public byte[] GetPictureBinaryContent(int fileContentID, bool transaction)
        {
            // Simply forwards to GetFileContent with the same arguments.
            return GetFileContent(fileContentID, transaction);
        }

        [Obsolete("Use GetFileContentUsingFileCache for improved performance")]
        public byte[] GetFileContent(int fileContentID, bool transaction)
        {
            // Returns the BinaryContent of the first matching FileContent row, or null when no row
            // has that ID.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pcFileContentID = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            pc.Add(pcFileContentID);

            string query = "SELECT BinaryContent FROM FileContent WHERE ID = [FileContentID:]";

            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);

            byte[] content = null;
            if (dt.Rows.Count > 0)
            {
                content = (byte[])dt.Rows[0]["BinaryContent"];      
            }

            return content;
        }

        /// <summary>
        /// Looks up the translated name of a mounting type by mapping ID, DialDefined flag and
        /// language ID. It returns string.Empty when no row matches, and the first row's Content
        /// otherwise.
        /// </summary>
        public string GetMountingTypeName(int mountingType, int dialDefined, int langID, bool transaction)
        {
            string content = string.Empty;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc
                = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pclangID
                = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter pcMOuntingType
                = new OleDatabaseCommandParameter("MTID", OleDbType.Integer, mountingType);
            OleDatabaseCommandParameter pcDialdef
                = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);

            pc.Add(pclangID);
            pc.Add(pcMOuntingType);
            pc.Add(pcDialdef);

           string query =
               "SELECT LanguageDependentInfo.[Content] FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID=[LangID:] AND MountingTypeMapping.ID=[MTID:] AND MountingTypeMapping.DialDefined=[DialDefined:]";   
 
            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);
            
            int rows = dt.Rows.Count;
            if (rows > 0)
            {  
                content = (string)dt.Rows[0]["Content"];
            }          

            return content;
        }

        /// <summary>
        /// Same query as GetFileItemList, with the file category fixed at 1.
        /// </summary>
        public List<Item> GetPictureList(bool transaction)
        {
            List<Item> pictureList = new List<Item>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pcFC = new OleDatabaseCommandParameter("FC", OleDbType.Integer, 1);
            pc.Add(pcFC);

            String query = "SELECT [FileName].[Label], [FileName].[ID] AS [FileNameID], [FileContent].[ID] AS [FCID] FROM [FileName] INNER JOIN [FileContent] ON [FileName].[FileContentID] = [FileContent].[ID] "
            + "WHERE [FileContent].[FileCategory]=[FC:] ORDER BY [FileName].[Label]";

            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);
            int rows = dt.Rows.Count;

            for (int r = 0; r < rows; r++)
            {
                int fileNameID = Convert.ToInt32(dt.Rows[r]["FileNameID"]);
                string fileName = (string)dt.Rows[r]["Label"];
                int fileContentID = Convert.ToInt32(dt.Rows[r]["FCID"]);

                // Each Item carries the FileName ID, the file label, and the FileContent ID boxed
                // as its value. The list is ordered by label as returned by the query.
                Item item = new Item(fileNameID, fileName, (object)fileContentID);

                pictureList.Add(item);
            }

            return pictureList;
        }

        public List<Item> GetFileItemList(FileCategories fileCategory, bool transaction)
        {
            List<Item> pictureList = new List<Item>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The FileCategories value is converted to its integer value and compared with
            // FileContent.FileCategory.
            OleDatabaseCommandParameter pcFC = new OleDatabaseCommandParameter("FC", OleDbType.Integer, (int)fileCategory);
            pc.Add(pcFC);

            String query = "SELECT [FileName].[Label], [FileName].[ID] AS [FileNameID], [FileContent].[ID] AS [FCID] FROM [FileName] INNER JOIN [FileContent] ON [FileName].[FileContentID] = [FileContent].[ID] "
            + "WHERE [FileContent].[FileCategory]=[FC:] ORDER BY [FileName].[Label]";

            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);
            int rows = dt.Rows.Count;

            for (int r = 0; r < rows; r++)
            {
                int fileNameID = Convert.ToInt32(dt.Rows[r]["FileNameID"]);
                string fileName = (string)dt.Rows[r]["Label"];
                int fileContentID = Convert.ToInt32(dt.Rows[r]["FCID"]);

                Item item = new Item(fileNameID, fileName, (object)fileContentID);

                pictureList.Add(item);
            }

            return pictureList;
        }

        /// <summary>
        ///  Stores or updates a manufacturer information to/in the database;
        ///  if an ID of -1 is provided it will create a new information set at 
        ///  the manufacturer node, otherwise it will overwrite the existing information set
        ///  together with its files and information, if any exists
        /// </summary>
        /// <param name="manufInfo">The manufacturer information to store/update.</param>
        /// <param name="transaction">Set to <c>true</c> [indiacte use of a transaction].</param>
        /// <returns>The ID of the node used to store the manufacturer informations. </returns>
        public int SaveManufacturerInformation(ManufacturerInfo manufInfo, bool transaction)
        {
            //new information
            if (manufInfo.ID == -1)
            {
                // An ID of -1 marks new information. A node is created with type value 22, the
                // same value GetManufacturerInfoList searches for, and its ID is written back into
                // manufInfo before the lists are saved against it.
                manufInfo.ID = this.CreateNewNode(22, 0, string.Empty, transaction);
                this.SaveInformationList(manufInfo, transaction);
                this.SaveLangDepInfoList(manufInfo, transaction);
                this.SaveFileList(manufInfo.ID, manufInfo.Files, transaction);

                // Creates the link from node 1 only if it does not already exist, so repeated
                // saves do not add duplicate links.
                if (!this.CheckLinkInDB(1, TableNames.Node, manufInfo.ID, TableNames.Node, transaction))
                {
                    this.CreateLink(1, TableNames.Node, manufInfo.ID, TableNames.Node, 0, transaction);	
                }

                return manufInfo.ID;
            }
            //update information
            else
            {
                // The existing information and language-dependent links are removed first, so the
                // lists saved next replace the stored ones instead of adding to them.
                this.DeleteAllInfoLinks(manufInfo.ID, transaction);
                this.DeleteAllLangDepInfoLinks(manufInfo.ID, transaction);
                this.SaveInformationList(manufInfo, transaction);
                this.SaveLangDepInfoList(manufInfo, transaction);
                this.SaveFileList(manufInfo.ID, manufInfo.Files, transaction);

                if (!this.CheckLinkInDB(1, TableNames.Node, manufInfo.ID, TableNames.Node, transaction))
                {
                    this.CreateLink(1, TableNames.Node, manufInfo.ID, TableNames.Node, 0, transaction);
                }

                return manufInfo.ID;
            }
        }

        /// <summary>
        /// Gets the manufacturer information stored at the given node
        /// </summary>
        /// <param name="manufInfoNodeID">The ID of the manufacturer information node.</param>
        /// <param name="transaction">Set to <c>true</c> [indiacte use of a transaction].</param>
        /// <returns>The manufacturer information.</returns>
        public ManufacturerInfo GetManufacturerInformation(int manufInfoNodeID, bool transaction)
        {
            // Builds the record in three reads: the information list, the language-dependent
            // information, and the files obtained through GetFileListUsingCache.
            ManufacturerInfo manufInfo = new ManufacturerInfo();
            manufInfo.ID = manufInfoNodeID;

            //get information
            manufInfo.Infos = this.GetInformationList(manufInfo.ID, transaction);
            manufInfo.LangDepInfos = this.GetLanguageDependentInformationList(manufInfo.ID, 0, transaction);            
            manufInfo.Files = this.GetFileListUsingCache(manufInfo.ID, transaction);
            return manufInfo;
        }

        /// <summary>
        /// Gets all manufacturer informations
        /// </summary>
        /// <param name="transaction">Set to <c>true</c> [indiacte use of a transaction].</param>
        /// <returns>The manufacturer infrmations at list of ManufacturerInfo's.</returns>
        public List<ManufacturerInfo> GetManufacturerInfoList(bool transaction)
        {
            List<ManufacturerInfo> manufInfoList = new List<ManufacturerInfo>();
            // Every sub-node of node 1 with type value 22 is loaded in full through
            // GetManufacturerInformation, so each manufacturer costs its own set of queries.
            List<Node> manufInfoNodeIDs = this.GetSubNodes(1, 22, transaction);

            foreach (Node manufInfoNodeID in manufInfoNodeIDs)
            {
                 manufInfoList.Add(this.GetManufacturerInformation(manufInfoNodeID.Id, transaction));
            }

            return manufInfoList;

        }

        /// <summary>
        /// Gets the luminaire ids by group node.
        /// </summary>
        /// <param name="groupNodeID">The group node ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        public List<int> GetLuminaireIDsByGroupNode(int groupNodeID, bool transaction)
        {
            // Returns the distinct IDs of nodes that link to the given group node as its parent
            // and whose NodeTypeID is 0.
            List<int> luminaireIDList = new List<int>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pcGroupNodeID = new OleDatabaseCommandParameter("GroupNodeID", OleDbType.Integer, groupNodeID);
            // Node is joined twice: the unaliased Node is the parent side of the link, and Node_1
            // is the child, matched to groupNodeID.
            OleDatabaseCommandParameter pcNodeTypeID = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 0);
            pc.Add(pcGroupNodeID);
            pc.Add(pcNodeTypeID);

            String query = "SELECT DISTINCT Node.ID " +
                "FROM (NodeLink INNER JOIN Node ON NodeLink.ParentID = Node.ID) INNER JOIN Node AS Node_1 ON NodeLink.ChildID = Node_1.ID " +
                "WHERE Node_1.ID=[GroupNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            System.Data.DataTable dt = ExecuteDBQuery(query, pc, transaction);
            int rows = dt.Rows.Count;

            for (int r = 0; r < rows; r++)
            {
                int luminaireID = Convert.ToInt32(dt.Rows[r]["ID"]);

                luminaireIDList.Add(luminaireID);
            }

            return luminaireIDList;
        }

        /// <summary>
        /// Builds display items for the requested RalnerenID values. The base entries come from
        /// language 0, and each name is replaced by the langID translation when a non-empty one
        /// exists. An empty input list returns an empty list without querying.
        /// </summary>
        public List<Item> GetMountingTypeList(int langID, List<int> ralnerenMountingTypes, bool transaction)
        {
            List<Item> mountingTypeList = new List<Item>();
            if (ralnerenMountingTypes.Count > 0)
            {
                string dmts = string.Empty;
                foreach (int mounttype in ralnerenMountingTypes)
                {
                    dmts += mounttype + ",";
                }

                // The integers are joined into a comma list for the IN clause. For example, [3, 7]
                // becomes "3,7". Only integer values are inserted into the SQL this way.
                dmts = dmts.TrimEnd(',');

                //Get the mounting type translation, for the given language. For german mounting types
                //there is no content to the D_WEGE type (is 0).
                String query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.DialDefined " +
                    "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID="
                    + "LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:] AND RalnerenID in (" + dmts + ")";

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc
                    = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter pclangID
                    = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);

                pc.Add(pclangID);

                // Holds the translations for langID. When langID is 0, this query and the next one
                // return the same rows.
                System.Data.DataTable dtMountingTranslation = ExecuteDBQuery(query, pc, transaction);

                //Get the mounting type (default is english). Needed to get the entry for RALNEREN_ID = 0 (D_WEGE).
                query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.DialDefined " +
                    "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID="
                    + "LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:] AND RalnerenID in (" + dmts + ")";

                pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                // The second query is identical except for language 0. It supplies every mapping
                // row, including those with no translation in langID.
                pclangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, 0);

                pc.Add(pclangID);

                System.Data.DataTable dtMountingType = ExecuteDBQuery(query, pc, transaction);

                int rows = dtMountingTranslation.Rows.Count;
                int rows2 = dtMountingType.Rows.Count;
                // For each base row, the translation table is scanned for the first row with the
                // same mapping ID and DialDefined value.
                for (int r = 0; r < rows2; r++)
                {
                    int id = Convert.ToInt32(dtMountingType.Rows[r]["ID"]);
                    string nam = (string)dtMountingType.Rows[r]["Content"];
                    int dialDef = Convert.ToInt32(dtMountingType.Rows[r]["DialDefined"]);

                    for (int i = 0; i < rows; i++)
                    {
                        int mtID = Convert.ToInt32(dtMountingTranslation.Rows[i]["ID"]);
                        int mtdialDef = Convert.ToInt32(dtMountingTranslation.Rows[i]["DialDefined"]);

                        if (mtID == id && dialDef == mtdialDef)
                        {
                            // DBNull is checked before the cast. A null or empty translation
                            // leaves the language-0 name in place.
                            if (dtMountingTranslation.Rows[i]["Content"] != System.DBNull.Value)
                            {
                                string tmpnam = (string)dtMountingTranslation.Rows[i]["Content"];
                                if (!string.IsNullOrEmpty(tmpnam))
                                {
                                    nam = tmpnam;
                                    break;
                                }
                            }
                        }
                    }

                    int ralnerenID = Convert.ToInt32(dtMountingType.Rows[r]["RalnerenID"]);

                    // The item's value is a two-element array holding RalnerenID first and
                    // DialDefined second.
                    int[] mounting = new int[2] { ralnerenID, dialDef };

                    Item item = new Item(id, nam, mounting);

                    mountingTypeList.Add(item);

                }
            }
            return mountingTypeList;
        }
    }
}
