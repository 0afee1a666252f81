/*
 * Reads and writes the Structure database tables for lamp data, information links and file nodes,
 * using parameterised OLE DB statements run through ExecuteDBQuery and ExecuteDBNonQuery. Each
 * method builds a parameter collection whose names match the [Name:] placeholders in its SQL, runs
 * one statement, and maps the returned DataTable rows onto File or NumberedObject objects. A file
 * node reaches its name and bytes through a Link row that points at the FileName table, and then
 * through FileName.FileContentID to FileContent. The cached readers first load files without
 * BinaryContent and then fill it by checksum from FileContentCache, calling GetFileContent and
 * storing the result on a miss; when m_DeactivateFileCache is set they fall back to the full
 * queries instead. Most methods pass their transaction flag straight through to the query helpers
 * and the nested information lookups.
 */
namespace Structure {
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Collections.Generic;
    using Dial.Data.OleDatabases;

    public partial class DBA {
        /// <summary>
        /// Writes every editable column of one LampData row, matched by lampData.ID, and reports
        /// success only when exactly one row changed. An unknown ID (0 rows) gives false, and so do
        /// duplicate IDs (2 or more rows). The statement always runs with the transaction flag set
        /// to true, because this method takes no flag of its own.
        /// </summary>
        public bool UpdateLampData(LampDataObj lampData) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The Load column is filled from lampData.Power; the parameter name follows the
            // column, not the property.
            OleDatabaseCommandParameter loadPara = new OleDatabaseCommandParameter("Load", OleDbType.Double, lampData.Power);
            OleDatabaseCommandParameter fluxPara = new OleDatabaseCommandParameter("Flux", OleDbType.Double, lampData.Flux);
            OleDatabaseCommandParameter colorPara = new OleDatabaseCommandParameter("ColorIndex", OleDbType.Integer, lampData.ColorIndex);
            OleDatabaseCommandParameter correctionFactorPara = new OleDatabaseCommandParameter("CorrectionFactor", OleDbType.Double, lampData.CorrectionFactor);
            OleDatabaseCommandParameter lifeTimePara = new OleDatabaseCommandParameter("LifeTime", OleDbType.Double, lampData.LifeTime);
            OleDatabaseCommandParameter lampTypePara = new OleDatabaseCommandParameter("CIELampTypeID", OleDbType.Integer, lampData.CIELampType);
            OleDatabaseCommandParameter emergencyBallastPara = new OleDatabaseCommandParameter("EmergencyBallastLumenFactor", OleDbType.Double, lampData.EmergencyBallastLumenFactor);
            OleDatabaseCommandParameter manufacturerPara = new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, lampData.Manufacturer);
            OleDatabaseCommandParameter ilcosPara = new OleDatabaseCommandParameter("ILCOS", OleDbType.VarWChar, lampData.ILCOS);
            OleDatabaseCommandParameter voltagePara = new OleDatabaseCommandParameter("Voltage", OleDbType.Double, lampData.Voltage);
            OleDatabaseCommandParameter socketTypePara = new OleDatabaseCommandParameter("Socket", OleDbType.VarWChar, lampData.SocketType);
            OleDatabaseCommandParameter controlGearTypePara = new OleDatabaseCommandParameter("ControlGearType", OleDbType.VarWChar, lampData.ControlGearType);
            // ID is added last because its placeholder is the last one in the statement, in the
            // WHERE clause. Parameters are added in the same order as their placeholders appear,
            // and OleDb commands bind parameters by position, so keep the two in step when adding
            // a column.
            OleDatabaseCommandParameter idPara = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampData.ID);
            paras.Add(loadPara);
            paras.Add(fluxPara);
            paras.Add(colorPara);
            paras.Add(correctionFactorPara);
            paras.Add(lifeTimePara);
            paras.Add(lampTypePara);
            paras.Add(emergencyBallastPara);
            paras.Add(manufacturerPara);
            paras.Add(ilcosPara);
            paras.Add(voltagePara);
            paras.Add(socketTypePara);
            paras.Add(controlGearTypePara);
            paras.Add(idPara);

            string updateCmd = @"UPDATE LampData SET Load=[Load:], Flux=[Flux:], ColorIndex=[ColorIndex:], CorrectionFactor=[CorrectionFactor:], LifeTime=[LifeTime:], CIELampTypeID=[CIELampTypeID:], EmergencyBallastLumenFactor=[EmergencyBallastLumenFactor:], Manufacturer=[Manufacturer:], ILCOS=[ILCOS:], Voltage=[Voltage:], Socket=[Socket:], ControlGearType=[ControlGearType:] WHERE ID=[ID:]";
            // The return value is treated as the number of affected rows; only exactly 1 counts as
            // success.
            if (ExecuteDBNonQuery(updateCmd, paras, true) != 1) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Removes every InformationLink row whose ParentID is nodeID. The affected-row count is
        /// ignored, so a node with no links is not an error. The statement itself touches only the
        /// InformationLink table.
        /// </summary>
        public void DeleteAllInfoLinks(int nodeID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeIDPara = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            paras.Add(nodeIDPara);

            string sqlCommand = "DELETE FROM InformationLink WHERE ParentID=[NodeID:]";
            ExecuteDBNonQuery(sqlCommand, paras, transaction);
        }
        /// <summary>
        /// Does the same as DeleteAllInfoLinks but on the LanguageDependentInfoLink table, again
        /// ignoring how many rows were removed.
        /// </summary>
        public void DeleteAllLangDepInfoLinks(int nodeID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeIDPara = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            paras.Add(nodeIDPara);

            string sqlCommand = "DELETE FROM LanguageDependentInfoLink WHERE ParentID=[NodeID:]";
            ExecuteDBNonQuery(sqlCommand, paras, transaction);

        }
        /// <summary>
        /// Looks up stored content by checksum alone, so identical bytes are found whatever file
        /// name they carry. Returns the ID of the first matching FileContent row, or -1 when none
        /// matches. If several rows share the checksum, which one comes first depends on the
        /// database, because the query has no ORDER BY.
        /// </summary>
        public int CheckFileContentInDB(File file, bool transaction) {
            int fileContentID = -1;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter checkSumPara = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
            paras.Add(checkSumPara);

            string sqlCommand = "SELECT ID FROM FileContent WHERE CheckSum=[CheckSum:]";
            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);
            if (table.Rows.Count > 0) {
                // Convert.ToInt32 accepts whatever integer type the provider returns for the ID
                // column.
                fileContentID = Convert.ToInt32(table.Rows[0]["ID"]);
            }

            return fileContentID;
        }
        /// <summary>
        /// Returns the raw rows (SortNo, FileNodeID, NodeSubTypeID) for the file-type children of
        /// one parent, sorted by NodeLink.SortNo. Only Node and NodeLink are joined, so file nodes
        /// without a FileName link or content still appear here, unlike in the list readers below.
        /// </summary>
        public DataTable GetFileNodesWithSortNo(int parentNodeID, bool transaction){
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parentNodeIDPara = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);

            paras.Add(parentNodeIDPara);
            paras.Add(fileNodeTypeIDPara);

            // Node is joined twice, under the aliases ParentNode and FileNode, linked through
            // NodeLink; the file-type filter applies to the child side only.
            string sqlCommand = @"SELECT NodeLink.SortNo, FileNode.ID AS FileNodeID, FileNode.NodeSubTypeID
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS FileNode ON NodeLink.ChildID = FileNode.ID
            WHERE ParentNode.ID=[ParentNodeID:] AND FileNode.NodeTypeID=[NodeTypeID:] ORDER BY NodeLink.SortNo";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);

            return table;
        }
        /// <summary>
        /// Collects the IDs of the file-type children of parentID in whatever order the database
        /// returns them, without sort numbers.
        /// </summary>
        public List<int> GetFileNodeIDList(int parentID, bool transaction) {
            List<int> ids = new List<int>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parentNodeIDPara = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentID);
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)NodeTypes.File);

            paras.Add(parentNodeIDPara);
            paras.Add(fileNodeTypeIDPara);

            string sqlCommand = @"SELECT Node.ID
            FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
            WHERE NodeLink.ParentID=[ParentNodeID:] AND Node.NodeTypeID=[FileNodeTypeID:]";

            DataTable files = ExecuteDBQuery(sqlCommand, paras, transaction);

            int count = files.Rows.Count;
            for (int i = 0; i < count; i++) {
                // This is a direct unbox, so it needs the ID column to arrive as a 32-bit integer,
                // whereas the other readers use Convert.ToInt32 and accept any convertible type.
                ids.Add((int)files.Rows[i]["ID"]);
            }
            return ids;
        }
        /// <summary>
        /// Builds one NumberedObject per row. Each holds a fully loaded File, with its
        /// BinaryContent, information list and local-language information list, together with the
        /// NodeLink.SortNo the file has under the parent. Every content blob is read in this single
        /// query, and two nested queries run for each file.
        /// </summary>
        [Obsolete("Use GetFileListWithSortNoUsingCache for improved performance")]
        public List<NumberedObject> GetFileListWithSortNo(int parentNodeID, bool transaction) {
            List<NumberedObject> files = new List<NumberedObject>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)NodeTypes.File);
            OleDatabaseCommandParameter fileNameTableIDPara = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)TableNames.FileName);
            OleDatabaseCommandParameter parentNodeIDPara = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);

            paras.Add(fileNodeTypeIDPara);
            paras.Add(fileNameTableIDPara);
            paras.Add(parentNodeIDPara);

            // Join path: parent Node, then NodeLink, then the file Node, then Link (restricted to
            // FileName-table children), then FileName, then FileContent. All joins are inner, so a
            // file node missing any step is dropped, and a file node linked to two FileName rows
            // yields two entries. There is no ORDER BY, so the list follows SortNo only if a
            // caller sorts on it.
            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum, FileNode.NodeSubTypeID, FileNode.Label AS NodeLabel, NodeLink.SortNo, FileNode.ID AS FileNodeID
            FROM (NodeLink INNER JOIN (Node AS FileNode INNER JOIN (Link INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON FileNode.ID = Link.ParentID) ON NodeLink.ChildID = FileNode.ID) INNER JOIN Node AS ParentNode ON NodeLink.ParentID = ParentNode.ID
            WHERE FileNode.NodeTypeID=[FileNodeTypeID:] AND Link.ChildTableNameID=[FileNameTableID:] AND ParentNode.ID=[ParentNodeID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);
            int count = table.Rows.Count;
            for (int i = 0; i < count; i++) {
                int sortNo = Convert.ToInt32(table.Rows[i]["SortNo"]);
                int fileNodeID = Convert.ToInt32(table.Rows[i]["FileNodeID"]);
                int fileNameID = Convert.ToInt32(table.Rows[i]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[i]["FileContentID"]);
                string fileName = (string)table.Rows[i]["Label"];
                int nodeSubType = Convert.ToInt32(table.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                // A DBNull or non-numeric FileCategory makes Convert.ToInt32 throw; the exception
                // is swallowed, so the category stays 0.
                try {
                    fileCategory = Convert.ToInt32(table.Rows[i]["FileCategory"]);
                } catch { }
                // Unlike FileCategory, these casts are unguarded: a DBNull BinaryContent or
                // CheckSum throws InvalidCastException and ends the whole read.
                byte[] binaryContent = (byte[])table.Rows[i]["BinaryContent"];
                string checkSum = (string)table.Rows[i]["CheckSum"];

                File file = new File();
                file.FileNameID = fileNameID;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checkSum;
                file.ID = fileNodeID;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = nodeSubType;
                // Each file costs two more queries here, on top of the main query.
                file.Infos = this.GetInformationList(file.ID, transaction);
                file.LangDepInfos = this.GetLanguageDependentInformationList(file.ID, (int)LanguageTypes.Local, transaction);
                NumberedObject numberedFile = new NumberedObject();
                numberedFile.SortNo = sortNo;
                numberedFile.Content = file;
                files.Add(numberedFile);
            }

            return files;
        }
        /// <summary>
        /// Returns the same shape as GetFileListWithSortNo, but reads the metadata first and then
        /// fills BinaryContent by checksum from FileContentCache, so each distinct content is
        /// fetched from the database at most once while it stays cached. Example: with three files,
        /// two sharing an uncached checksum X, the first X file misses, loads X and adds it. The
        /// second X file is then served from the cache, and the third file, with a new checksum,
        /// loads and adds its own. That makes two content reads instead of three.
        /// </summary>
        public List<NumberedObject> GetFileListWithSortNoUsingCache(int parentNodeID, bool transaction) {
            List<NumberedObject> files;

            if (m_DeactivateFileCache == false) {
                files = this.GetIncompleteFileListWithSortNo(parentNodeID, transaction);
                for (int i = 0; i < files.Count; i++) {
                    // Content is keyed by checksum, not by file or content ID, so files with
                    // identical bytes share one cache entry.
                    if (FileContentCache.ContainsKey(((File)files[i].Content).Checksum)) {
                        ((File)files[i].Content).BinaryContent = FileContentCache.GetItem(((File)files[i].Content).Checksum);
                    } else {
                        ((File)files[i].Content).BinaryContent = this.GetFileContent(((File)files[i].Content).Checksum, transaction);
                        // Adding the content after loading it is what lets later files in this
                        // loop, and later calls with the same checksum, hit the cache.
                        FileContentCache.Add(((File)files[i].Content).Checksum, ((File)files[i].Content).BinaryContent);
                    }
                }
            } else {
                // With the cache switched off, this falls back to the single-query reader, which
                // loads every blob itself.
                files = this.GetFileListWithSortNo(parentNodeID, transaction);
            }

            return files;
        }
        /// <summary>
        /// Uses the same query and mapping as GetFileListWithSortNo, minus the BinaryContent
        /// column. The returned files have BinaryContent set to null, leaving the caller to fill
        /// it, as GetFileListWithSortNoUsingCache does.
        /// </summary>
        public List<NumberedObject> GetIncompleteFileListWithSortNo(int parentNodeID, bool transaction) {
            List<NumberedObject> files = new List<NumberedObject>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)NodeTypes.File);
            OleDatabaseCommandParameter fileNameTableIDPara = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)TableNames.FileName);
            OleDatabaseCommandParameter parentNodeIDPara = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);

            paras.Add(fileNodeTypeIDPara);
            paras.Add(fileNameTableIDPara);
            paras.Add(parentNodeIDPara);

            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.CheckSum, FileNode.NodeSubTypeID, FileNode.Label AS NodeLabel, NodeLink.SortNo, FileNode.ID AS FileNodeID
            FROM (NodeLink INNER JOIN (Node AS FileNode INNER JOIN (Link INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON FileNode.ID = Link.ParentID) ON NodeLink.ChildID = FileNode.ID) INNER JOIN Node AS ParentNode ON NodeLink.ParentID = ParentNode.ID
            WHERE FileNode.NodeTypeID=[FileNodeTypeID:] AND Link.ChildTableNameID=[FileNameTableID:] AND ParentNode.ID=[ParentNodeID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);
            int count = table.Rows.Count;
            for (int i = 0; i < count; i++) {
                int sortNo = Convert.ToInt32(table.Rows[i]["SortNo"]);
                int fileNodeID = Convert.ToInt32(table.Rows[i]["FileNodeID"]);
                int fileNameID = Convert.ToInt32(table.Rows[i]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[i]["FileContentID"]);
                string fileName = (string)table.Rows[i]["Label"];
                int nodeSubType = Convert.ToInt32(table.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                try {
                    fileCategory = Convert.ToInt32(table.Rows[i]["FileCategory"]);
                } catch { }
                string checkSum = (string)table.Rows[i]["CheckSum"];

                File file = new File();
                file.FileNameID = fileNameID;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                // Null marks content not yet loaded; the checksum set below is the key used to
                // fill it later.
                file.BinaryContent = null;
                file.Checksum = checkSum;
                file.ID = fileNodeID;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = nodeSubType;
                file.Infos = this.GetInformationList(file.ID, transaction);
                file.LangDepInfos = this.GetLanguageDependentInformationList(file.ID, (int)LanguageTypes.Local, transaction);
                NumberedObject numberedFile = new NumberedObject();
                numberedFile.SortNo = sortNo;
                numberedFile.Content = file;
                files.Add(numberedFile);
            }

            return files;
        }
        /// <summary>
        /// Reads one file node with its name, content and information list. It returns null when
        /// the ID is not a file node or has no linked FileName and FileContent. If the node links
        /// to several file names, only the first row is used. LangDepInfos is not filled by this
        /// reader.
        /// </summary>
        [Obsolete("Use GetFile(fileNodeID, true, transaction) for improved performance")]
        public File GetFile(int fileNodeID, bool transaction) {
            File file = null;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableIDPara = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)TableNames.FileName);
            OleDatabaseCommandParameter NodeIDPara = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, fileNodeID);
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);

            paras.Add(fileNameTableIDPara);
            paras.Add(NodeIDPara);
            paras.Add(fileNodeTypeIDPara);

            // Uses the same join path as the list queries but is anchored on the file node itself,
            // so no NodeLink or parent is involved.
            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.[Label] AS NodeLabel, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum
            FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND Node.ID=[FileNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);

            if (table.Rows.Count > 0) {
                int fileNameID = Convert.ToInt32(table.Rows[0]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[0]["FileContentID"]);
                string fileName = (string)table.Rows[0]["Label"];
                int nodeSubType = Convert.ToInt32(table.Rows[0]["NodeSubTypeID"]);
                int fileCategory = 0;
                try {
                    fileCategory = Convert.ToInt32(table.Rows[0]["FileCategory"]);
                } catch { }
                byte[] binaryContent = (byte[])table.Rows[0]["BinaryContent"];
                string checkSum = (string)table.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameID;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checkSum;
                file.ID = fileNodeID;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = nodeSubType;
                file.Infos = this.GetInformationList(fileNodeID, transaction);
            }

            return file;
        }
        /// <summary>
        /// When usingCache is false, or the cache is switched off, this delegates to the full
        /// single-query GetFile. Otherwise it reads the file without content and fills
        /// BinaryContent from FileContentCache by checksum, loading and caching the content on a
        /// miss. A null result (no such file node) skips the cache step and is returned as it is.
        /// </summary>
        public File GetFile(int fileNodeID, bool usingCache,  bool transaction) {
            if (usingCache) {
                File file;
                if (m_DeactivateFileCache == false) {
                    file = this.GetFileWithoutContent(fileNodeID, transaction);
                    // This guard is needed because GetFileWithoutContent returns null for unknown
                    // nodes, and reading file.Checksum would then throw.
                    if (file != null) {
                        if (FileContentCache.ContainsKey(file.Checksum)) {
                            file.BinaryContent = FileContentCache.GetItem(file.Checksum);
                        } else {
                            file.BinaryContent = this.GetFileContent(file.Checksum, transaction);
                            FileContentCache.Add(file.Checksum, file.BinaryContent);
                        }
                    }
                } else {
                    file = this.GetFile(fileNodeID, transaction);
                }
                return file;
            } else {
                return this.GetFile(fileNodeID, transaction);
            }
        }
        /// <summary>
        /// Does the same as the two-argument GetFile but leaves BinaryContent null. The checksum it
        /// returns is the key the cached readers use to fetch the content.
        /// </summary>
        public File GetFileWithoutContent(int fileNodeID, bool transaction) {
            File file = null;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableIDPara = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)TableNames.FileName);
            OleDatabaseCommandParameter NodeIDPara = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, fileNodeID);
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);

            paras.Add(fileNameTableIDPara);
            paras.Add(NodeIDPara);
            paras.Add(fileNodeTypeIDPara);

            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.[Label] AS NodeLabel, FileContent.FileCategory, FileContent.CheckSum
            FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND Node.ID=[FileNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);

            if (table.Rows.Count > 0) {
                int fileNameID = Convert.ToInt32(table.Rows[0]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[0]["FileContentID"]);
                string fileName = (string)table.Rows[0]["Label"];
                int nodeSubType = Convert.ToInt32(table.Rows[0]["NodeSubTypeID"]);
                int fileCategory = 0;
                try {
                    fileCategory = Convert.ToInt32(table.Rows[0]["FileCategory"]);
                } catch { }
                string checkSum = (string)table.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameID;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = null;
                file.Checksum = checkSum;
                file.ID = fileNodeID;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = nodeSubType;
                file.Infos = this.GetInformationList(fileNodeID, transaction);
            }

            return file;
        }
        /// <summary>
        /// Builds a File from a FileName row and its FileContent without reading any node. ID is
        /// set to -1, NodeSubType comes from the argument, and no information lists are read.
        /// Returns null when fileNameID matches no FileName row joined to content.
        /// </summary>
        public File GetNewFileNodeByFileNameID(int fileNameID, NodeSubTypes nodeSubType, bool transaction) {
            File file = null;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter NodeIDPara = new OleDatabaseCommandParameter("FileNameID:", OleDbType.Integer, fileNameID);
            
            paras.Add(NodeIDPara);

            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum
            FROM FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID
            WHERE FileName.ID = [FileNameID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);

            if (table.Rows.Count > 0) {
                int fileNameID1 = Convert.ToInt32(table.Rows[0]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[0]["FileContentID"]);
                string fileName = (string)table.Rows[0]["Label"];
                int fileCategory = 0;
                try {
                    fileCategory = Convert.ToInt32(table.Rows[0]["FileCategory"]);
                } catch { }
                byte[] binaryContent = (byte[])table.Rows[0]["BinaryContent"];
                string checkSum = (string)table.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameID1;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checkSum;
                file.ID = -1;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = (int)nodeSubType;
            }

            return file;
        }
        /// <summary>
        /// Returns a flat list of every file-type child of nodeID, without sort numbers. Two flags
        /// can redirect it before any query runs: m_ForSearchTableBuilderOnly returns files without
        /// content, and m_UseFileContentCache with the cache active goes to GetFileListUsingCache.
        /// Only when neither applies does it run the single query that loads all blobs.
        /// </summary>
        [Obsolete("Use GetFileListUsingCache for improved performance")]
        public List<File> GetFileList(int nodeID, bool transaction) {
            // This check comes first, so search-table building never loads content, even when
            // caching is enabled.
            if (m_ForSearchTableBuilderOnly) {
                return this.GetFileListWithoutContent(nodeID, transaction);
            }
            if (m_UseFileContentCache && m_DeactivateFileCache == false) {
                return this.GetFileListUsingCache(nodeID, transaction);
            }
            List<File> files = new List<File>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paras = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableIDPara = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)TableNames.FileName);
            OleDatabaseCommandParameter nodeIDPara = new OleDatabaseCommandParameter("TopNodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter fileNodeTypeIDPara = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);

            paras.Add(fileNameTableIDPara);
            paras.Add(nodeIDPara);
            paras.Add(fileNodeTypeIDPara);

            // Uses the same join path as the sorted reader, with TopNode as the parent;
            // NodeLink.SortNo is not selected.
            string sqlCommand = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.Label AS NodeLabel, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum, Node.ID AS FileNodeID
            FROM (NodeLink INNER JOIN Node AS TopNode ON NodeLink.ParentID = TopNode.ID) INNER JOIN ((Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON NodeLink.ChildID = Node.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND TopNode.ID=[TopNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            DataTable table = ExecuteDBQuery(sqlCommand, paras, transaction);
            int count = table.Rows.Count;
            for (int i = 0; i < count; i++) {
                int fileNodeID = Convert.ToInt32(table.Rows[i]["FileNodeID"]);
                int fileNameID = Convert.ToInt32(table.Rows[i]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[i]["FileContentID"]);
                string fileName = (string)table.Rows[i]["Label"];
                int nodeSubType = Convert.ToInt32(table.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                try {
                    fileCategory = Convert.ToInt32(table.Rows[i]["FileCategory"]);
                } catch { }
                byte[] binaryContent = (byte[])table.Rows[i]["BinaryContent"];
                string checkSum = (string)table.Rows[i]["CheckSum"];

                File file = new File();
                file.ID = fileNodeID;
                file.FileNameID = fileNameID;
                file.FileContentID = fileContentID;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checkSum;
                file.ID = fileNodeID;
                file.NodeType = (int)NodeTypes.File;
                file.NodeSubType = nodeSubType;
                file.Infos = this.GetInformationList(fileNodeID, transaction);
                file.LangDepInfos = this.GetLanguageDependentInformationList(fileNodeID, (int)LanguageTypes.Local, transaction);
                files.Add(file);
            }

            return files;
        }
        /// <summary>
        /// The cached counterpart of GetFileList: it lists files without content and fills each one
        /// by checksum from FileContentCache, loading and adding the content on a miss.
        /// </summary>
        private List<File> GetFileListUsingCache(int nodeID, bool transaction) {
            if (m_DeactivateFileCache == false) {
                List<File> files = this.GetFileListWithoutContent(nodeID, transaction);
                for (int i = 0; i < files.Count; i++) {
                    if (FileContentCache.ContainsKey(files[i].Checksum)) {
                        files[i].BinaryContent = FileContentCache.GetItem(files[i].Checksum);
                    } else {
                        byte[] content = this.GetFileContent(files[i].Checksum, transaction);
                        FileContentCache.Add(files[i].Checksum, content);
                        files[i].BinaryContent = content;
                    }
                }
                return files;
            } else {
                // Reached only when the cache is switched off, so GetFileList's own test of
                // m_DeactivateFileCache fails and it cannot route back here; the two methods do
                // not loop.
                return GetFileList(nodeID, transaction);
            }
        }
    }
}
