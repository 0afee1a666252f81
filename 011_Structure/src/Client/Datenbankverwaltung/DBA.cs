/*
 * Reads and writes files, templates and log entries in the structure database, building each
 * statement with named parameters that the SQL text refers to as [Name:] and running it through
 * ExecuteDBQuery or ExecuteDBNonQuery with the caller's transaction flag. A file is stored in
 * three layers: a FileContent row holds the bytes and checksum, a FileName row gives it a label,
 * and a Node row is tied to that FileName through a Link row. SaveFile reuses matching content and
 * name rows before inserting new ones, then links information lists to the node. A template is a
 * node whose information, language-dependent information and sub-node links are rebuilt whenever
 * it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using Dial.Data.OleDatabases;
using Dial.Ralneren.LuminaireDataTools;

namespace Structure
{
    public partial class DBA
    {
        #region GetFileListWithoutContent
        /// <summary>
        /// Loads every file node under the top node nodeID, with names, checksums and information
        /// lists but no binary content. The query walks NodeLink from the top node to a child Node,
        /// then Link from that Node to a FileName row, then joins that row's FileContent. Only Link
        /// rows whose ChildTableNameID is 26 and nodes whose NodeTypeID is 5 are kept. A node with
        /// no matching rows gives an empty list. Each row costs two further queries for its
        /// information lists.
        /// </summary>
        private List<File> GetFileListWithoutContent(int nodeID, bool transaction)
        {
            List<File> fileList = new List<File>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableID = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, 26);
            OleDatabaseCommandParameter tID = new OleDatabaseCommandParameter("TopNodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter ntID = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 5);
            commandParameters.Add(fileNameTableID);
            commandParameters.Add(tID);
            commandParameters.Add(ntID);
            // The three parameters added above are the ones the query names in its
            // [FileNameTableID:], [TopNodeID:] and [NodeTypeID:] placeholders.
            System.Data.DataTable FileTable = ExecuteDBQuery("SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.Label AS NodeLabel, FileContent.FileCategory, FileContent.CheckSum, Node.ID AS FileNodeID\r\n            FROM (NodeLink INNER JOIN Node AS TopNode ON NodeLink.ParentID = TopNode.ID) INNER JOIN ((Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON NodeLink.ChildID = Node.ID\r\n            WHERE Link.ChildTableNameID=[FileNameTableID:] AND TopNode.ID=[TopNodeID:] AND Node.NodeTypeID=[NodeTypeID:]", commandParameters, transaction);
            int count = FileTable.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                // FileNodeID is the id of the file's own Node row, not the top node, so it becomes
                // the File's ID and the key for its information lists.
                int nodeId = Convert.ToInt32(FileTable.Rows[i]["FileNodeID"]);
                int fileNameId = Convert.ToInt32(FileTable.Rows[i]["FileNameID"]);
                int fileContentId = Convert.ToInt32(FileTable.Rows[i]["FileContentID"]);
                // Label and CheckSum are cast straight to string, so a DBNull in either column
                // throws InvalidCastException and ends the whole load.
                string fileName = (string)FileTable.Rows[i]["Label"];
                int nodeSubType = Convert.ToInt32(FileTable.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                // FileCategory falls back to 0 when conversion fails. For example, a DBNull makes
                // Convert.ToInt32 throw InvalidCastException, which is caught here.
                try
                {
                    fileCategory = Convert.ToInt32(FileTable.Rows[i]["FileCategory"]);
                }
                catch
                {
                    fileCategory = 0;
                }
                string checksum = (string)FileTable.Rows[i]["CheckSum"];
                File file = new File();
                file.ID = nodeId;
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.Checksum = checksum;
                file.ID = nodeId;
                // Set to 5, the same node type value the query filtered on, because that column is
                // not part of the result.
                file.NodeType = 5;
                file.NodeSubType = nodeSubType;
                // Both lists are keyed by the file's node id. The language-dependent list is
                // requested with a second argument of 0.
                file.Infos = this.GetInformationList(nodeId, transaction);
                file.LangDepInfos = this.GetLanguageDependentInformationList(nodeId, 0, transaction);
                fileList.Add(file);
            }
            return fileList;
        }
        #endregion

        #region GetFileTable
        /// <summary>
        /// Returns every distinct FileName/FileContent pair, sorted by category and then by label,
        /// with an added Used column. Used counts how many Link rows point at each FileName id. The
        /// GROUP BY lists every selected column, so it only merges rows that are identical. No
        /// binary content is selected.
        /// </summary>
        public DataTable GetFileTable(bool transaction)
        {
            string sqlString = "SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.CheckSum\r\n            FROM FileContent INNER JOIN FileName ON FileContent.ID = FileName.FileContentID\r\n            GROUP BY FileName.ID, FileName.Label, FileContent.ID, FileContent.FileCategory, FileContent.CheckSum\r\n            ORDER BY FileContent.FileCategory, FileName.Label";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            DataTable fileTable = this.ExecuteDBQuery(sqlString, commandParameter, transaction);

            // Counts Link rows per ChildID for children of table 26. The HAVING filter works
            // because ChildTableNameID is one of the grouping columns, so each ChildID gets one
            // count row.
            sqlString = "SELECT Link.ChildID, Count(Link.ChildID) AS Used FROM Link\r\n            GROUP BY Link.ChildID, Link.ChildTableNameID\r\n            HAVING Link.ChildTableNameID=[FileNameTableID:]";
            commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableID = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, 26);
            commandParameter.Add(fileNameTableID);
            DataTable usageTable = this.ExecuteDBQuery(sqlString, commandParameter, transaction);

            // The Used column is added after the first query so it can be filled from the second.
            // Each file row then searches all usage rows, which costs file rows times usage rows
            // comparisons.
            fileTable.Columns.Add("Used", System.Type.GetType("System.Int32"));
            for (int i = 0; i < fileTable.Rows.Count; i++)
            {
                bool foundIt = false;
                for (int j = 0; j < usageTable.Rows.Count; j++)
                {
                    // Ids from both tables are converted to UInt32 before comparing, so the match
                    // does not depend on the numeric type each query returns.
                    if (Convert.ToUInt32(usageTable.Rows[j]["ChildID"]) == Convert.ToUInt32(fileTable.Rows[i]["FileNameID"]))
                    {
                        // For example, a FileName with ID 7 that two nodes link to has a usage row
                        // ChildID 7 with Used 2, so its row gets 2.
                        fileTable.Rows[i]["Used"] = Convert.ToUInt32(usageTable.Rows[j]["Used"]);
                        foundIt = true;
                        break;
                    }
                }
                // A file name that no Link row refers to has no usage row, so it gets 0 rather
                // than staying DBNull.
                if (!foundIt)
                {
                    fileTable.Rows[i]["Used"] = 0;
                }
            }
            return fileTable;
        }
        #endregion

        #region GetLangDepInfoTopNodes
        /// <summary>
        /// Finds the distinct nodes that act as parents of the given language-dependent info in
        /// LanguageDependentInfoLink. The result has their id, type and subtype. An unknown id
        /// gives an empty table.
        /// </summary>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ldiID = new OleDatabaseCommandParameter("LangDepInfoID", OleDbType.Integer, langDepInfoID);
            commandParameters.Add(ldiID);
            DataTable topNodes = this.ExecuteDBQuery("SELECT DISTINCT Node.ID, Node.NodeTypeID, Node.NodeSubTypeID\r\n            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID\r\n            WHERE LanguageDependentInfo.ID=[LangDepInfoID:]", commandParameters, transaction);
            return topNodes;
        }

        /// <summary>
        /// Collects the ids of MountingTypeMapping rows that belong to the given language-dependent
        /// info, in query order. An unknown id gives an empty list.
        /// </summary>
        public List<int> GetMountingTypeIDs(int langDepInfoID, bool transaction)
        {
            List<int> mountingList = new List<int>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ldiID = new OleDatabaseCommandParameter("LDIID", OleDbType.Integer, langDepInfoID);
            commandParameters.Add(ldiID);
            DataTable mounting = this.ExecuteDBQuery("SELECT MountingTypeMapping.ID\r\n            FROM MountingTypeMapping\r\n            WHERE MountingTypeMapping.LanguageDependentInfoID=[LDIID:]", commandParameters, transaction);
            foreach(DataRow row in mounting.Rows)
            {
                // A direct unbox to int only succeeds when the provider returns ID as a 32-bit
                // integer. Any other numeric type throws InvalidCastException.
                mountingList.Add((int)row["ID"]);
            }
            return mountingList;
        }

        /// <summary>
        /// Same lookup as the two-argument overload, but it only keeps link rows whose SortNo
        /// equals sortNo.
        /// </summary>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoID, int sortNo, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ldiID = new OleDatabaseCommandParameter("LangDepInfoID", OleDbType.Integer, langDepInfoID);
            OleDatabaseCommandParameter sID = new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo);
            commandParameters.Add(ldiID);
            commandParameters.Add(sID);
            DataTable topNodes = this.ExecuteDBQuery("SELECT DISTINCT Node.ID, Node.NodeTypeID, Node.NodeSubTypeID\r\n            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID\r\n            WHERE LanguageDependentInfo.ID=[LangDepInfoID:] AND LanguageDependentInfoLink.SortNo=[SortNo:]", commandParameters, transaction);
            return topNodes;
        }
        #endregion

        #region GetFileNameID
        /// <summary>
        /// Finds a FileName row that has exactly this label and points at this FileContent id, and
        /// returns its id or -1 when none exists. SaveFile relies on the -1 to decide when to
        /// insert a name. The same content stored under two labels therefore gets two FileName
        /// rows.
        /// </summary>
        public int GetFileNameID(string fileName, int fileContentID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameParam = new OleDatabaseCommandParameter("FileName", OleDbType.VarWChar, fileName);
            OleDatabaseCommandParameter fileContentIDParam = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            commandParameters.Add(fileNameParam);
            commandParameters.Add(fileContentIDParam);
            DataTable nameTable = this.ExecuteDBQuery("SELECT FileName.ID AS FileNameID\r\n\t\t\tFROM FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID\r\n\t\t\tWHERE (((FileName.Label)=[FileName:]) AND ((FileContent.ID)=[FileContentID:]))", commandParameters, transaction);
            // If several rows match, only the first one the query returns is used.
            if (nameTable.Rows.Count > 0)
            {
                return Convert.ToInt32(nameTable.Rows[0]["FileNameID"]);
            }
            return -1;
        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes one row to _Logging, stamped with the local time of the call, with the event
        /// stored as its integer value. An affected-row count other than 1 is raised as an
        /// exception, so the caller never silently loses a log entry.
        /// </summary>
        public void AddLoggingInformation(LoggingEvent logEvent, string toolVersion, string manufacturer, string description, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter time = new OleDatabaseCommandParameter("TimeStamp", OleDbType.Date, System.DateTime.Now);
            OleDatabaseCommandParameter action = new OleDatabaseCommandParameter("Action", OleDbType.Integer, (int)logEvent);
            OleDatabaseCommandParameter version = new OleDatabaseCommandParameter("ToolVersion", OleDbType.VarWChar, toolVersion);
            OleDatabaseCommandParameter man = new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, manufacturer);
            OleDatabaseCommandParameter desc = new OleDatabaseCommandParameter("Description", OleDbType.VarWChar, description);
            commandParameter.Add(time);
            commandParameter.Add(action);
            commandParameter.Add(version);
            commandParameter.Add(man);
            commandParameter.Add(desc);
            int result = this.ExecuteDBNonQuery("INSERT INTO _Logging ([TimeStamp], [Action], [ToolVersion], [Manufacturer], [Description]) VALUES ([TimeStamp:], [Action:], [ToolVersion:], [Manufacturer:], [Description:])", commandParameter, transaction);
            if (result != 1)
            {
                throw new Exception("Adding log entry failed");
            }
        }
        #endregion

        #region Save & Delete Template
        /// <summary>
        /// Saves a template and returns its node id. An ID of -1 marks a template that has never
        /// been stored. Otherwise the existing node's links are replaced.
        /// </summary>
        public int SaveTemplate(Template template, bool transaction)
        {
            if (template.ID == -1)
            {
                // The node is created first so that template.ID holds the new id before the
                // information lists and links that use it are saved.
                template.ID = this.CreateNewNode(21, 27, string.Empty, transaction);
                this.SaveInformationList(template, transaction);
                this.SaveLangDepInfoList(template, transaction);
                foreach (Node subNode in template.SubNodes)
                {
                    // Each sub-node link is only created when it is missing, so a sub-node listed
                    // twice gets a single link.
                    if (!this.CheckLinkInDB(template.ID, TableNames.Node, subNode.Id, TableNames.Node, transaction))
                    {
                        this.CreateLink(template.ID, TableNames.Node, subNode.Id, TableNames.Node);
                    }
                }
                // A new template is also attached under node 3 as a child. The update branch does
                // not repeat this step.
                if (!this.CheckLinkInDB(3, TableNames.Node, template.ID, TableNames.Node, transaction))
                {
                    this.CreateLink(3, TableNames.Node, template.ID, TableNames.Node);
                }
            }
            else
            {
                // On update the information, language-dependent and node links are removed first
                // and then rebuilt from the object. Items removed from the template therefore lose
                // their links rather than lingering.
                this.DeleteAllInfoLinks(template.ID, transaction);
                this.DeleteAllLangDepInfoLinks(template.ID, transaction);
                this.DeleteAllNodeLinks(template.ID, transaction);
                this.SaveInformationList(template, transaction);
                this.SaveLangDepInfoList(template, transaction);
                foreach (Node subNode in template.SubNodes)
                {
                    if (!this.CheckLinkInDB(template.ID, TableNames.Node, subNode.Id, TableNames.Node, transaction))
                    {
                        this.CreateLink(template.ID, TableNames.Node, subNode.Id, TableNames.Node);
                    }
                }
            }
            return template.ID;
        }

        /// <summary>
        /// Removes all link kinds the node takes part in before deleting the node itself, so the
        /// node row goes last.
        /// </summary>
        public void DeleteTemplate(int nodeID, bool transaction)
        {
            this.DeleteAllInfoLinks(nodeID, transaction);
            this.DeleteAllLangDepInfoLinks(nodeID, transaction);
            this.DeleteAllNodeLinks(nodeID, transaction);
            this.DeleteNodeLinks(nodeID, transaction);
            this.DeleteNode(nodeID, transaction);
        }
        #endregion

        #region Save & Delete File
        /// <summary>
        /// Stores a file and returns its node id. An ID of -1 creates a new node. Otherwise the
        /// existing node is re-pointed at its current content and name, and its information links
        /// are rebuilt. Content and name rows are shared whenever matching ones already exist.
        /// </summary>
        public int SaveFile(File file, bool transaction)
        {
            // The static cache keeps the first bytes seen for each checksum unless the cache is
            // switched off. A later file with the same checksum leaves the cached entry unchanged.
            if (!DBA.m_DeactivateFileCache && !DBA.FileContentCache.ContainsKey(file.Checksum))
            {
                DBA.FileContentCache.Add(file.Checksum, file.BinaryContent);
            }
            if (file.ID == -1)
            {
                // CheckFileContentInDB gives -1 when no stored content matches. In that case the
                // next free FileContent id is claimed and a new row is inserted with the bytes,
                // checksum and category.
                file.FileContentID = this.CheckFileContentInDB(file, transaction);
                if (file.FileContentID == -1)
                {
                    file.FileContentID = this.GetNextFreeID("FileContent", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                    OleDatabaseCommandParameter blob = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                    OleDatabaseCommandParameter checksum = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                    OleDatabaseCommandParameter category = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                    commandParameter.Add(id);
                    commandParameter.Add(blob);
                    commandParameter.Add(checksum);
                    commandParameter.Add(category);
                    if (this.ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", commandParameter, transaction) != 1)
                    {
                        // An insert that does not affect exactly one row aborts the save with an
                        // exception.
                        throw new Exception();
                    }
                }
                // The name is resolved against the content id chosen just above, so this step has
                // to follow the content step. For example, a file whose checksum and label are
                // both already stored reuses both rows, and only a Node row and links are added.
                file.FileNameID = this.GetFileNameID(file.FileName, file.FileContentID, transaction);
                if (file.FileNameID == -1)
                {
                    file.FileNameID = this.GetNextFreeID("FileName", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                    OleDatabaseCommandParameter title = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                    OleDatabaseCommandParameter fileContentID = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);
                    commandParameter.Add(id);
                    commandParameter.Add(title);
                    commandParameter.Add(fileContentID);
                    if (this.ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", commandParameter, transaction) != 1)
                    {
                        throw new Exception();
                    }
                }
                // A new node always gets a fresh id from GetNextFreeID, with node type 5 and the
                // file's own subtype.
                file.ID = this.GetNextFreeID("Node", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter filenodeIDParam = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, file.ID);
                OleDatabaseCommandParameter nodeTypeIDParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 5);
                OleDatabaseCommandParameter nodeSubTypeIDParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, file.NodeSubType);
                commandParameters.Add(filenodeIDParam);
                commandParameters.Add(nodeTypeIDParam);
                commandParameters.Add(nodeSubTypeIDParam);
                if (this.ExecuteDBNonQuery("INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID) VALUES ([FileNodeID:], [NodeTypeID:], [NodeSubTypeID:])", commandParameters, transaction) != 1)
                {
                    throw new Exception();
                }
                // This link from the node to its FileName row is what GetFileListWithoutContent
                // follows to find the file again.
                if (!this.CheckLinkInDB(file.ID, TableNames.Node, file.FileNameID, TableNames.FileName, transaction))
                {
                    this.CreateLink(file.ID, TableNames.Node, file.FileNameID, TableNames.FileName);
                }
                // Each language-dependent info is matched against stored rows first. A new one
                // gets the next free id and is saved. Either way the node gets one link to it.
                foreach (LanguageDependentInformation ldi in file.LangDepInfos)
                {
                    int resID = this.CheckLanguageDependentInformationInDB(ldi, transaction);
                    if (resID == -1)
                    {
                        int ldiID = this.GetNextFreeID("LanguageDependentInfo", transaction);
                        ldi.ID = ldiID;
                        this.SaveLanguageDependentInformation(ldi);
                        if (!this.CheckLinkInDB(file.ID, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, transaction))
                        {
                            this.CreateLink(file.ID, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo);
                        }
                    }
                    else if (!this.CheckLinkInDB(file.ID, TableNames.Node, resID, TableNames.LanguageDependentInfo, transaction))
                    {
                        this.CreateLink(file.ID, TableNames.Node, resID, TableNames.LanguageDependentInfo);
                    }
                }
                // Plain information entries follow the same rule: reuse a matching row or save a
                // new one under a fresh id, then link it once.
                foreach (Information info in file.Infos)
                {
                    int resID = this.CheckInformationInDB(info, transaction);
                    if (resID == -1)
                    {
                        int infoID = this.GetNextFreeID("Information", transaction);
                        info.ID = infoID;
                        this.SaveInformation(info);
                        if (!this.CheckLinkInDB(file.ID, TableNames.Node, info.ID, TableNames.Information, transaction))
                        {
                            this.CreateLink(file.ID, TableNames.Node, info.ID, TableNames.Information);
                        }
                    }
                    else if (!this.CheckLinkInDB(file.ID, TableNames.Node, resID, TableNames.Information, transaction))
                    {
                        this.CreateLink(file.ID, TableNames.Node, resID, TableNames.Information);
                    }
                }
                return file.ID;
            }
            // For an existing file, links from the node to children of table 26, the value the
            // queries use as FileNameTableID, are removed first. The name link is then recreated
            // from the current name and content.
            this.DeleteLinkByChildType(file.ID, 26, transaction);
            // Content and name are resolved as on the create path, so changing the bytes or label
            // of a stored file points the node at new or existing shared rows. The old rows are
            // left in place.
            file.FileContentID = this.CheckFileContentInDB(file, transaction);
            if (file.FileContentID == -1)
            {
                file.FileContentID = this.GetNextFreeID("FileContent", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                OleDatabaseCommandParameter blob = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                OleDatabaseCommandParameter checksum = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                OleDatabaseCommandParameter category = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                commandParameter.Add(id);
                commandParameter.Add(blob);
                commandParameter.Add(checksum);
                commandParameter.Add(category);
                if (this.ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", commandParameter, transaction) != 1)
                {
                    throw new Exception();
                }
            }
            file.FileNameID = this.GetFileNameID(file.FileName, file.FileContentID, transaction);
            if (file.FileNameID == -1)
            {
                file.FileNameID = this.GetNextFreeID("FileName", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                OleDatabaseCommandParameter title = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                OleDatabaseCommandParameter fileContentID = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);
                commandParameter.Add(id);
                commandParameter.Add(title);
                commandParameter.Add(fileContentID);
                if (this.ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", commandParameter, transaction) != 1)
                {
                    throw new Exception();
                }
            }
            if (!this.CheckLinkInDB(file.ID, TableNames.Node, file.FileNameID, TableNames.FileName, transaction))
            {
                this.CreateLink(file.ID, TableNames.Node, file.FileNameID, TableNames.FileName);
            }
            // The information links are cleared and then rebuilt by the list savers, in the same
            // way that SaveTemplate replaces its links.
            this.DeleteAllInfoLinks(file.ID, transaction);
            this.DeleteAllLangDepInfoLinks(file.ID, transaction);
            this.SaveLangDepInfoList(file, transaction);
            this.SaveInformationList(file, transaction);
            return file.ID;
        }
        #endregion
    }
}
