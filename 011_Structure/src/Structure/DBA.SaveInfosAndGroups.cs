/*
 * Saves files, information items, language-dependent information and groups into an OLE DB
 * database made of Node, content and link tables, and provides helpers that create nodes and
 * delete links. Saving reuses existing rows: an item is first looked up, and only when the lookup
 * returns -1 is a fresh ID taken from GetNextFreeID and a row inserted, after which a link row
 * ties it to its parent node. SaveGroup runs in its own transaction and sends every content entry
 * through the same lookup, insert and link steps, calling SaveFile for files; any exception rolls
 * back and yields -1. GetAllLDI walks a node tree recursively. CheckAndCorrectUpdateGUIDs gives
 * each node its own copy of an update-GUID information row that several nodes share. Most methods
 * take a transaction flag, which they forward to most of the query helpers they call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Dial.Data.OleDatabases;
using System.Windows.Forms;
using System.IO;

namespace Structure
{
    public partial class DBA
    {
        #region methods (ready)


        #region methods (ready)
        #region overloaded:
        #region content (ready)
        /// <summary>
        /// Stores a file's content row and name row and returns the FileName row ID, or -2 when an
        /// update changes nothing. Content is inserted only when CheckFileContentInDB returns -1,
        /// so a file whose content it finds reuses that row. The name lookup gets both the name and
        /// the resolved content ID. The resolved IDs are written back into file.FileContentID and
        /// file.FileNameID, and any insert that doesn't affect exactly one row throws a bare
        /// Exception.
        /// </summary>
        public int SaveFileWithoutNode(File file, bool update, bool transaction)
        {
            // The ContainsKey guard means the first content stored for a checksum stays in the
            // cache; a later file with the same checksum doesn't replace it.
            if (!m_DeactivateFileCache && !FileContentCache.ContainsKey(file.Checksum))
            {
                FileContentCache.Add(file.Checksum, file.BinaryContent);
            }

        #region save
        // Insert path: there are no earlier rows to clean up, so only missing rows are created.
        if (!update)
            {
                //prüfen, ob content vorhanden
                file.FileContentID = CheckFileContentInDB(file, transaction);
                // -1 means no matching content row, so a new ID is allocated and the row inserted;
                // if anything other than one row is affected, an exception aborts the save.
                if (file.FileContentID == -1)
                {
                    file.FileContentID = GetNextFreeID("FileContent", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                    OleDatabaseCommandParameter binaryContent = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                    OleDatabaseCommandParameter checkSum = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                    OleDatabaseCommandParameter fileCategory = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                    parameterList.Add(id);
                    parameterList.Add(binaryContent);
                    parameterList.Add(checkSum);
                    parameterList.Add(fileCategory);
                    if (ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", parameterList, transaction) != 1)
                        throw new Exception();
                }

                //Prüfen, ob dateiname vorhanden. addiere fileContentID mit ein
                file.FileNameID = GetFileNameID(file.FileName, file.FileContentID, transaction);
                if (file.FileNameID == -1)
                {
                    file.FileNameID = GetNextFreeID("FileName", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                    // The placeholders BinaryContent and CheckSum are reused here to fill the
                    // Label and FileContentID columns, so the parameter names must match the
                    // placeholders in the SQL, not the column names.
                    OleDatabaseCommandParameter binaryContent = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                    OleDatabaseCommandParameter checkSum = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);
                    parameterList.Add(id);
                    parameterList.Add(binaryContent);
                    parameterList.Add(checkSum);
                    if (ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", parameterList, transaction) != 1)
                        throw new Exception();
                }

                // The FileName ID is returned, not the content ID.
                return file.FileNameID;
            }
            else
            {
                // Update path: the previous IDs are kept so that the old rows can be relinked and
                // removed once the new rows exist.
                int oldFileContentID = file.FileContentID;
                file.FileContentID = CheckFileContentInDB(file, transaction);
                if (file.FileContentID == -1)
                {
                    file.FileContentID = GetNextFreeID("FileContent", transaction);

                    string str = "INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> list = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                    OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                    OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                    OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                    list.Add(param);
                    list.Add(param2);
                    list.Add(param3);
                    list.Add(param4);
                    if (this.ExecuteDBNonQuery(str, list, transaction) != 1)
                    {
                        throw new Exception();
                    }
                }
                int oldFileNameID = file.FileNameID;
                file.FileNameID = this.GetFileNameID(file.FileName, file.FileContentID, transaction);
                // If both lookups land on the rows the file already had, for example content 7 and
                // name 12 before and after, RollBackTransaction is called and -2 tells the caller
                // that nothing changed.
                if ((file.FileNameID == oldFileNameID) && (file.FileContentID == oldFileContentID))
                {
                    RollBackTransaction();
                    return -2;
                }
                // Same FileName insert as in the insert path, with the same placeholder naming.
                if (file.FileNameID == -1)
                {
                    file.FileNameID = GetNextFreeID("FileName", transaction);
                    string str2 = "INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> list2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter parameter5 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                    OleDatabaseCommandParameter parameter6 = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                    OleDatabaseCommandParameter parameter7 = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);
                    list2.Add(parameter5);
                    list2.Add(parameter6);
                    list2.Add(parameter7);
                    if (ExecuteDBNonQuery(str2, list2, transaction) != 1)
                    {
                        throw new Exception();
                    }

                }

                // If the file had a name row, every Link row that points at it with child table
                // FileName is repointed to the new name row first. Only then is the old name row
                // deleted, so no link is left aimed at the removed ID.
                if (oldFileNameID != -1)
                {
                    string command = "UPDATE Link SET ChildID=[NewChildID:] WHERE ChildTableNameID=[ChildTableNameID:] AND ChildID=[ChildID:]";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter newChildID = new OleDatabaseCommandParameter("NewChildID", OleDbType.Integer, file.FileNameID);
                    OleDatabaseCommandParameter childTableNameID = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, (int)TableNames.FileName);
                    OleDatabaseCommandParameter childID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, oldFileNameID);
                    parameterList.Add(newChildID);
                    parameterList.Add(childTableNameID);
                    parameterList.Add(childID);
                    ExecuteDBNonQuery(command, parameterList, transaction);

                    command = "DELETE FileName.* FROM FileName WHERE ID=[OldFileNameID:]";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter oldFileNameIDPara = new OleDatabaseCommandParameter("OldFileNameID", OleDbType.Integer, oldFileNameID);
                    parameterList.Add(oldFileNameIDPara);
                    ExecuteDBNonQuery(command, parameterList, transaction);
                }

                // Old content is deleted only when no FileName row still uses it. This check runs
                // after the old name row has been deleted, so that row no longer counts. If the
                // content ID stayed the same, the new name row still references it and keeps it.
                if (oldFileContentID != -1)
                {
                    // count starts at 1, so nothing is deleted when the query returns no row
                    // because the old content ID isn't in FileContent.
                    int count = 1;
                    // The LEFT JOIN keeps a content row that has no names, and Count over
                    // FileName.ID counts only matched rows, so an orphaned content row gives Used
                    // = 0. For example, content 7 whose only name row was just deleted gives 0 and
                    // is deleted below.
                    string command = @"SELECT FileContent.ID, Count(FileName.ID) AS Used FROM FileContent LEFT JOIN FileName ON FileContent.ID = FileName.FileContentID
                    GROUP BY FileContent.ID HAVING FileContent.ID=[FileContentID:]";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter fileContentID = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, oldFileContentID);
                    parameterList.Add(fileContentID);
                    DataTable tempDB = ExecuteDBQuery(command, parameterList, transaction);
                    if (tempDB.Rows.Count > 0)
                    {
                        count = Convert.ToInt32(tempDB.Rows[0]["Used"]);
                    }

                    if (count == 0)
                    {
                        command = "DELETE FileContent.* FROM FileContent WHERE FileContent.ID=[FileContentID:]";
                        parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        fileContentID = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, oldFileContentID);
                        parameterList.Add(fileContentID);
                        if (ExecuteDBNonQuery(command, parameterList, transaction) != 1)
                            throw new Exception();
                    }
                }

                return file.FileNameID;
            }
        #endregion
        }
        #endregion
        #region information
        /// <summary>
        /// Makes sure every information item of baseObj exists in the Information table and is
        /// linked to baseObj's node. A new item gets its ID from GetNextFreeID, written into
        /// info.ID. An existing item is linked through the found ID, and info.ID is left unchanged.
        /// A link is created only when CheckLinkInDB finds none, so a repeated call adds no
        /// duplicate links. SaveInformation and CreateLink are called here without the transaction
        /// flag.
        /// </summary>
        public void SaveInformationList(BasicObject baseObj, bool transaction)
        {
            foreach (Information info in baseObj.Infos)
            {
                int infoID = CheckInformationInDB(info, transaction);
                if (infoID == -1)
                {
                    int tempID = GetNextFreeID("Information", transaction);//from ID
                    info.ID = tempID;
                    SaveInformation(info);//Information
                    // info.ID was just set, so the check and the link use the newly inserted row.
                    if (!CheckLinkInDB(baseObj.ID, TableNames.Node, info.ID, TableNames.Information, transaction))
                        CreateLink(baseObj.ID, TableNames.Node, info.ID, TableNames.Information);//Link
                }
                else
                {
                    // The found ID is used here because info.ID was not updated in this branch.
                    if (!CheckLinkInDB(baseObj.ID, TableNames.Node, infoID, TableNames.Information, transaction))
                        CreateLink(baseObj.ID, TableNames.Node, infoID, TableNames.Information);//Link
                }
            }
        }
        #endregion
        #region langDepInfo
        /// <summary>
        /// Same lookup, insert and link steps as SaveInformationList, applied to
        /// baseObj.LangDepInfos, the LanguageDependentInfo table and its links.
        /// </summary>
        public void SaveLangDepInfoList(BasicObject baseObj, bool transaction)
        {
            foreach (LanguageDependentInformation ldi in baseObj.LangDepInfos)
            {
                int ldiID = CheckLanguageDependentInformationInDB(ldi, transaction);
                if (ldiID == -1)
                {
                    int tempID = GetNextFreeID("LanguageDependentInfo", transaction);//from ID
                    ldi.ID = tempID;
                    SaveLanguageDependentInformation(ldi);//Information
                    if (!CheckLinkInDB(baseObj.ID, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, transaction))
                        CreateLink(baseObj.ID, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo);//Link
                }
                else
                {
                    if (!CheckLinkInDB(baseObj.ID, TableNames.Node, ldiID, TableNames.LanguageDependentInfo, transaction))
                        CreateLink(baseObj.ID, TableNames.Node, ldiID, TableNames.LanguageDependentInfo);//Link
                }
            }
        }
        #endregion
        #endregion
        #region grouping
        /// <summary>
        /// Writes a group and its content in one transaction and returns the group node ID, or -1
        /// after rollback on any exception. With newGroup set, a new node is created; otherwise the
        /// existing group's file nodes and links are removed and rebuilt from ContentList. Each
        /// entry's SortNo is stored on the link that attaches it, which keeps its position within
        /// the group.
        /// </summary>
        public int SaveGroup(Group groupItem, bool newGroup)
        {
            // An empty UpdateGUID is replaced with a fresh GUID string before anything is stored.
            if (groupItem.UpdateGUID == string.Empty)
                groupItem.UpdateGUID = Guid.NewGuid().ToString();

        #region save new group
        if (newGroup)
            {
                BeginTransaction();
                try
                {
                    // Only the first Information entry with DialDefined 1 and InformationTypeID 25
                    // is examined, because the break ends the scan there. If CheckInformationInDB
                    // finds that entry already stored, its Content is replaced by a new GUID, so
                    // the new group is saved with a fresh value rather than the stored one.
                    foreach (NumberedObject no in groupItem.ContentList)
                        if (no.Content is Information)
                            if (((Information)no.Content).DialDefined == 1)
                                if (((Information)no.Content).InformationTypeID == 25)
                                {
                                    if (CheckInformationInDB((Information)no.Content, true) != -1)
                                        //neuspeicherung => neue GUID vergeben
                                        ((Information)no.Content).Content = Guid.NewGuid().ToString();
                                    break;
                                }

                    // The group node is created with type 19, the group's sub type and an empty
                    // label. A -1 result becomes an exception, so the catch block rolls back.
                    int newId = CreateNewNode(19, groupItem.NodeSubType, "", true);
                    if (newId == -1)
                        throw new Exception();
                    // Links node 3 as parent of the new group node.
                    CreateLink(3, TableNames.Node, newId, TableNames.Node);
                    foreach (NumberedObject no in groupItem.ContentList)
                    {
                        int sortNo = no.SortNo;
                        // Excluding LanguageDependentInformation sends such items to the next
                        // branch even if they also pass the Information test; reordering these
                        // tests would change where they are stored.
                        if (no.Content is Information && !(no.Content is LanguageDependentInformation))
                        {
                            Information info = (Information)no.Content;
                            // Same lookup, insert and link steps as SaveInformationList, but
                            // inside the group's transaction and with the entry's SortNo on the
                            // link.
                            int infoID = CheckInformationInDB(info, true);
                            if (infoID == -1)
                            {
                                int tempID = GetNextFreeID("Information", true);//from ID
                                info.ID = tempID;
                                SaveInformation(info);//Information
                                if (!CheckLinkInDB(newId, TableNames.Node, info.ID, TableNames.Information, true))
                                    CreateLink(newId, TableNames.Node, info.ID, TableNames.Information, sortNo);//Link
                            }
                            else
                            {
                                if (!CheckLinkInDB(newId, TableNames.Node, infoID, TableNames.Information, true))
                                    CreateLink(newId, TableNames.Node, infoID, TableNames.Information, sortNo);//Link
                            }
                        }
                        else if (no.Content is LanguageDependentInformation)
                        {
                            LanguageDependentInformation ldi = (LanguageDependentInformation)no.Content;
                            int ldiID = CheckLanguageDependentInformationInDB(ldi, true);
                            if (ldiID == -1)
                            {
                                int tempID = GetNextFreeID("LanguageDependentInfo", true);
                                ldi.ID = tempID;
                                SaveLanguageDependentInformation(ldi);
                                if (!CheckLinkInDB(newId, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, true))
                                    CreateLink(newId, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, sortNo);
                            }
                            else
                            {
                                if (!CheckLinkInDB(newId, TableNames.Node, ldiID, TableNames.LanguageDependentInfo, true))
                                    CreateLink(newId, TableNames.Node, ldiID, TableNames.LanguageDependentInfo, sortNo);
                            }
                        }
                        else if (no.Content is File)
                        {
                            File f = (File)no.Content;
                            // SaveFile returns a node ID, and the group links to that node with
                            // the entry's SortNo; a result of -1 aborts the whole group.
                            int fileNodeID = SaveFile(f, true);
                            if (fileNodeID == -1)
                                throw new Exception("File not saved");

                            CreateLink(newId, TableNames.Node, fileNodeID, Structure.TableNames.Node, sortNo);
                        }
                        else
                            throw new Exception("Type unknown");

                    }

                    // Reached only when every entry was saved; an unknown content type throws
                    // before this point and is rolled back.
                    EndTransaction();

                    return newId;
                }
                catch
                {
                    // Any failure, including the bare exceptions thrown above, rolls back
                    // everything written for this group and returns -1.
                    RollBackTransaction();
                    return -1;
                }
            }
        #endregion
        #region save existing group
        else
            {
                BeginTransaction();
                try
                {
                    //delete existing group

                    List<int> list = GetFileNodeIDList(groupItem.ID, true);

                    // Every file node of the group is deleted together with its links, because the
                    // file entries below are saved again. For example, a group with file nodes 40
                    // and 41 loses both before its content is rebuilt.
                    foreach (int i in list)
                    {
                        // The node's links are cleared before its row is deleted, so no link row
                        // keeps pointing at the deleted ID.
                        DeleteLinks(i, true);
                        DeleteAllInfoLinks(i, true);
                        DeleteAllLangDepInfoLinks(i, true);
                        DeleteAllNodeLinks(i, true);
                        DeleteNode(i, true);
                    }

                    // The group node itself is kept and its ID reused below; only its information,
                    // language-dependent information and node links are cleared.
                    DeleteAllInfoLinks(groupItem.ID, true);
                    DeleteAllLangDepInfoLinks(groupItem.ID, true);
                    DeleteAllNodeLinks(groupItem.ID, true);

                    // The rebuild links everything to the existing ID. Unlike the new-group
                    // branch, this path does not refresh the type-25 GUID.
                    int newId = groupItem.ID;

                    foreach (NumberedObject no in groupItem.ContentList)
                    {
                        int sortNo = no.SortNo;
                        if (no.Content is Information && !(no.Content is LanguageDependentInformation))
                        {
                            Information info = (Information)no.Content;
                            int infoID = CheckInformationInDB(info, true);
                            if (infoID == -1)
                            {
                                int tempID = GetNextFreeID("Information", true);//from ID
                                info.ID = tempID;
                                SaveInformation(info);//Information
                                if (!CheckLinkInDB(newId, TableNames.Node, info.ID, TableNames.Information, true))
                                    CreateLink(newId, TableNames.Node, info.ID, TableNames.Information, sortNo);//Link
                            }
                            else
                            {
                                if (!CheckLinkInDB(newId, TableNames.Node, infoID, TableNames.Information, true))
                                    CreateLink(newId, TableNames.Node, infoID, TableNames.Information, sortNo);//Link
                            }
                        }
                        else if (no.Content is LanguageDependentInformation)
                        {
                            LanguageDependentInformation ldi = (LanguageDependentInformation)no.Content;

                            int ldiID = CheckLanguageDependentInformationInDB(ldi, true);
                            if (ldiID == -1)
                            {
                                int tempID = GetNextFreeID("LanguageDependentInfo", true);
                                ldi.ID = tempID;
                                SaveLanguageDependentInformation(ldi);
                                if (!CheckLinkInDB(newId, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, true))
                                    CreateLink(newId, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, sortNo);
                            }
                            else
                            {
                                if (!CheckLinkInDB(newId, TableNames.Node, ldiID, TableNames.LanguageDependentInfo, true))
                                    CreateLink(newId, TableNames.Node, ldiID, TableNames.LanguageDependentInfo, sortNo);
                            }
                        }
                        else if (no.Content is File)
                        {
                            File f = (File)no.Content;
                            // The file's ID is reset to -1 before SaveFile, because the node that
                            // held it was deleted above.
                            f.ID = -1;
                            int fileNodeID = SaveFile(f, true);
                            if (fileNodeID == -1)
                                throw new Exception("File not saved");

                            CreateLink(newId, TableNames.Node, fileNodeID, Structure.TableNames.Node, sortNo);
                        }
                        else
                            throw new Exception("Type unknown");

                    }

                    // On success the unchanged group ID is returned.
                    EndTransaction();

                    return newId;
                }
                catch
                {
                    RollBackTransaction();
                    return -1;
                }
            }
        #endregion
        }
        #endregion
        #region LDI-Transition
        /// <summary>
        /// Collects the language-dependent information of a node and of every node below it. Each
        /// item is wrapped as an instance stamped with the type and sub type of the node it was
        /// found on.
        /// </summary>
        public List<LanguageDependentInformationInstance> GetAllLDI(int nodeID, bool transaction)
        {
            List<LanguageDependentInformationInstance> ldIs = new List<LanguageDependentInformationInstance>();
            List<LanguageDependentInformation> list = GetLanguageDependentInformationList(nodeID, 0, transaction);
            int typeID = GetNodeTypeID(nodeID, transaction);
            int subTypeID = GetNodeSubTypeID(nodeID, transaction);

            foreach (LanguageDependentInformation ldi in list)
            {
                LanguageDependentInformationInstance ldInstance = new LanguageDependentInformationInstance();
                ldInstance.FillFromObject(ldi);
                ldInstance.NodeType = typeID;
                ldInstance.NodeSubType = subTypeID;
                ldIs.Add(ldInstance);
            }

            // Depth-first recursion: each subnode's results, already deduplicated at that level,
            // are appended after this node's own items.
            List<Node> subNodes = GetSubNodes(nodeID, transaction);
            foreach (Node n in subNodes)
                ldIs.AddRange(GetAllLDI(n.Id, transaction));

            // Duplicate IDs are removed while scanning from the end, so the last occurrence
            // survives and the remaining items keep their relative order. For example, if LDI 40
            // sits at index 0 for this node and again at index 3 for a subnode, index 3 is kept,
            // with the subnode's type and sub type.
            List<int> ids = new List<int>();
            for (int i = ldIs.Count - 1; i >= 0; i--)
            {
                if (ids.Contains(ldIs[i].ID))
                    ldIs.RemoveAt(i);
                else
                    ids.Add(ldIs[i].ID);
            }


            return ldIs;
        }

        #endregion

        #region various

        /// <summary>
        /// Finds update-GUID information rows with DialDefined 1 that more than one node links to,
        /// and gives each of those nodes its own new row with a fresh GUID. Returns the number of
        /// nodes found on shared rows, or -1 if anything throws; the catch block does not undo
        /// changes made before the exception.
        /// </summary>
        public int CheckAndCorrectUpdateGUIDs(bool transaction)
        {

            try
            {
                int result = 0;

                // The INNER JOIN drops information rows that have no links. Grouping by ID and
                // counting ParentID gives the number of link rows for each information row.
                string command = @"SELECT Information.ID, Count(InformationLink.ParentID) AS ItemCount
FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
GROUP BY Information.ID, Information.DialDefined, Information.InformationTypeID
HAVING (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoTypeID:]));";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter demoTypeID = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, (int)InfoTypes.UpdateGuid);
                parameterList.Add(demoTypeID);
                DataTable db = ExecuteDBQuery(command, parameterList, transaction);
                List<int> infoIDs = new List<int>();

                foreach (System.Data.DataRow dr in db.Rows)
                {
                    int id = Convert.ToInt32(dr["ID"]);
                    int itemCount = Convert.ToInt32(dr["ItemCount"]);

                    // Only rows linked more than once are corrected; for example, info 9 linked
                    // from nodes 4 and 6 has ItemCount 2 and is collected.
                    if (itemCount > 1)
                        infoIDs.Add(id);
                }

                foreach (int id in infoIDs)
                {
                    command = @"SELECT Node.ID
FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID
WHERE (((Information.ID)=[ID:]));";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter infoIDParam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, id);
                    parameterList.Add(infoIDParam);
                    // Returns the parent node IDs of the shared row, one for each link.
                    db = ExecuteDBQuery(command, parameterList, transaction);
                    List<int> nodeIDs = new List<int>();

                    foreach (System.Data.DataRow dr in db.Rows)
                    {
                        int nodeid = Convert.ToInt32(dr["ID"]);
                        nodeIDs.Add(nodeid);
                    }
                    // result counts the nodes found, whether or not the save below succeeds for
                    // them.
                    result += nodeIDs.Count;

                    // Every linking node, including the first, gets a new row. If all saves
                    // succeed, the shared row keeps no links from these nodes; for info 9 with
                    // nodes 4 and 6, two rows are created and result grows by 2.
                    foreach (int nodeid in nodeIDs)
                    {
                        Information i = new Information();
                        i.ID = GetNextFreeID("Information", transaction);
                        i.DialDefined = 1;
                        i.InformationTypeID = (int)InfoTypes.UpdateGuid;
                        i.Content = System.Guid.NewGuid().ToString();
                        // The link is repointed only if SaveInformation reports success; otherwise
                        // that node keeps the shared row.
                        if (SaveInformation(i, transaction))
                        {
                            command = @"UPDATE InformationLink SET ChildID=[NewChildID:] WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                            parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            OleDatabaseCommandParameter newChildID = new OleDatabaseCommandParameter("NewChildID", OleDbType.Integer, i.ID);
                            OleDatabaseCommandParameter parentID = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, nodeid);
                            OleDatabaseCommandParameter childID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, id);
                            parameterList.Add(newChildID);
                            parameterList.Add(parentID);
                            parameterList.Add(childID);
                            ExecuteDBNonQuery(command, parameterList, transaction);
                        }
                    }

                }

                // CleanUpUnusedInfos runs only after relinking, when the shared rows may have lost
                // all their links.
                CleanUpUnusedInfos(transaction);

                return result;
            }
            catch
            {
                return -1;
            }
        }

        #endregion
        #endregion
        #region wrapped
        /// <summary>
        /// Inserts a Node row under the next free ID and returns that ID, or -1 if the insert
        /// doesn't affect exactly one row. ID allocation is always called with true, while the
        /// insert uses the caller's transaction flag.
        /// </summary>
        public int CreateNewNode(int nodeTypeID, int nodeSubTypeID, string label, bool transaction)
        {
            int newId = GetNextFreeID("Node", true);
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeIDPara = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, newId);
            OleDatabaseCommandParameter nodeTypeIDPara = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeTypeID);
            OleDatabaseCommandParameter nodeSubTypeIDPara = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubTypeID);
            OleDatabaseCommandParameter labelPara = new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, label);
            parameterList.Add(nodeIDPara);
            parameterList.Add(nodeTypeIDPara);
            parameterList.Add(nodeSubTypeIDPara);
            parameterList.Add(labelPara);


            if (ExecuteDBNonQuery("INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID, Label) VALUES ([NodeID:], [NodeTypeID:], [NodeSubTypeID:], [Label:])", parameterList, transaction) != 1)
                return -1;

            return newId;
        }

        /// <summary>
        /// Removes every existing link between each parent node and each child of the given table
        /// by testing all pairs; 2 parents and 3 children mean 6 CheckLinkInDB calls. Pairs without
        /// a link are skipped, and empty lists do nothing.
        /// </summary>
        public void DeleteLinks(List<int> parentIDs, List<int> childIDs, TableNames childTableNameID, bool transaction)
        {
            foreach (int i in parentIDs)
                foreach (int j in childIDs)
                {
                    if (CheckLinkInDB(i, TableNames.Node, j, childTableNameID, transaction))
                        DeleteLink(i, j, childTableNameID, transaction);
                }
        }

        /// <summary>
        /// Deletes one parent-child link and picks the table by the kind of child. Information,
        /// LanguageDependentInfo and Node each have their own link table keyed by ParentID and
        /// ChildID. Every other kind goes to the shared Link table, which also filters on
        /// ChildTableNameID to tell the child tables apart.
        /// </summary>
        public void DeleteLink(int parentID, int childID, TableNames childTableNameID, bool transaction)
        {
            string command;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList;
            switch (childTableNameID)
            {
                case TableNames.Information:
                    command = "DELETE FROM InformationLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter iID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
                    OleDatabaseCommandParameter iiChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                    parameterList.Add(iID);
                    parameterList.Add(iiChildID);
                    break;
                case TableNames.LanguageDependentInfo:
                    command = "DELETE FROM LanguageDependentInfoLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter liID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
                    OleDatabaseCommandParameter liChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                    parameterList.Add(liID);
                    parameterList.Add(liChildID);
                    break;
                case TableNames.Node:
                    command = "DELETE FROM NodeLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter nID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
                    OleDatabaseCommandParameter nChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                    parameterList.Add(nID);
                    parameterList.Add(nChildID);
                    break;
                default:
                    command = "DELETE FROM Link WHERE ParentID=[ID:] AND ChildTableNameID=[ChildTableNameID:] AND ChildID=[ChildID:]";
                    parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
                    OleDatabaseCommandParameter ChildTableNameID = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, (int)childTableNameID);
                    OleDatabaseCommandParameter ChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                    parameterList.Add(ID);
                    parameterList.Add(ChildTableNameID);
                    parameterList.Add(ChildID);
                    break;
            }

            // The affected-row count isn't checked here, so a missing link is not reported as a
            // failure.
            ExecuteDBNonQuery(command, parameterList, transaction);
        }

        #endregion
        #endregion
    }
}
