/*
 * Reads and writes mounting type mappings, language-dependent texts, group nodes, external
 * mounting type IDs and stored pictures for the partial DBA class. Each query method fills an
 * OleDatabaseCommandParameterCollection with the values for the bracketed placeholders in its SQL
 * and passes both, with the caller's transaction flag, to ExecuteDBQuery or ExecuteDBNonQuery. The
 * group loaders share instance state: m_UseFileContentCache chooses between plain and cached file
 * loading, and m_UseCatalogueCache enables m_ObjectCache, which GetNodeGroupList fills and counts
 * hits and misses for. The *UsingFileCache wrappers set the file-cache flag, delegate, and then
 * restore the previous value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using Dial.Data.OleDatabases;
using Dial.Ralneren.LuminaireDataTools;
using Dial.Photometry;

namespace Structure
{
    public partial class DBA
    {
        #region Database Inquiries



        /// <summary>
        /// Lists the user-defined mapping rows (DialDefined = 0) in one language as a table with
        /// the columns No, Name, RalnerenMT and Used, where Used is the number of
        /// MountingInformation rows that refer to the mapping.
        /// </summary>
        public DataTable GetUserDefinedMountingTypes(int langID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            ocpc.Add(param0);

            // The RIGHT JOIN keeps mappings that no MountingInformation row uses; Count over
            // MountingTypeMappingID counts only non-null values, so such a mapping reports Used =
            // 0, and one referenced by three rows reports 3. A reference only counts when its
            // DialDefined flag matches the mapping's. The language and DialDefined filters sit in
            // HAVING, after grouping, so they act on grouped columns.
            DataTable data = ExecuteDBQuery("SELECT MountingTypeMapping.ID AS [No], LanguageDependentInfo.[Content] AS Name, " +
                "MountingTypeMapping.RalnerenID AS RalnerenMT, Count(MountingInformation.MountingTypeMappingID) AS Used\r\n" +
                "FROM MountingInformation RIGHT JOIN (MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping." +
                "LanguageDependentInfoID = LanguageDependentInfo.ID) ON (MountingInformation.MountingTypeMappingID = MountingTypeMapping." +
                "ID AND MountingInformation.DialDefined = MountingTypeMapping.DialDefined)\r\n" +
                "GROUP BY MountingTypeMapping.ID, LanguageDependentInfo.[Content], MountingTypeMapping.RalnerenID, LanguageDependentInfo." +
                "LanguageID, MountingTypeMapping.DialDefined\r\n" +
                "HAVING (((LanguageDependentInfo.LanguageID)=[LangID:]) AND ((MountingTypeMapping.DialDefined)=0))", ocpc, transaction);
            return data;
        }



        /// <summary>
        /// Returns the language-dependent text linked to one mapping row, chosen by mapping ID,
        /// DialDefined flag and language, or null when no row matches. Parameters are added in the
        /// order their placeholders appear in the WHERE clause; keep the two in step when editing
        /// the SQL.
        /// </summary>
        public LanguageDependentInformation GetMountingTypeLanguageDependentInfo(int mountingTypeID, int dialDefined, int langID, bool transaction) {
            LanguageDependentInformation info = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);
            ocpc.Add(param0);
            ocpc.Add(param1);
            ocpc.Add(param2);

            DataTable data = ExecuteDBQuery("SELECT LanguageDependentInfo.ID, LanguageDependentInfo.Content, " +
                "LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.SortNo, LanguageDependentInfo.DialDefined " +
                "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo." +
                "ID " +
                "WHERE MountingTypeMapping.ID = [ID:] AND LanguageDependentInfo.LanguageID = [LangID:] AND MountingTypeMapping.DialDefined=" +
                "[DialDefined:]", ocpc, transaction);
            // Only the first row is read. The result is filled with the langID argument, the row's
            // ID, content, type ID and DialDefined flag.
            int count = data.Rows.Count;
            if (count > 0) {
                int ldInfoID = Convert.ToInt32(data.Rows[0]["ID"]);
                string ldInfo = (string)data.Rows[0]["Content"];
                int langDependentInfoTypeID = Convert.ToInt32(data.Rows[0]["LanguageDependentInfoTypeID"]);
                int dialDefinedFlag = Convert.ToInt32(data.Rows[0]["DialDefined"]);

                info = new LanguageDependentInformation();
                info.LangID = langID;
                info.InformationTypeID = langDependentInfoTypeID;
                info.ID = ldInfoID;
                info.Content = ldInfo;
                info.DialDefined = dialDefinedFlag;
            }

            return info;
        }



        #endregion



        #region DatabaseChanges



        /// <summary>
        /// Deletes the mapping rows whose ID and DialDefined flag both match. The linked
        /// LanguageDependentInfo rows are left in place; DeleteUserDefinedMountingType removes them
        /// separately.
        /// </summary>
        public void DeleteMountingTypeMappingEntry(int mountingTypeID, int dialDefined, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);
            ocpc.Add(param0);
            ocpc.Add(param1);

            ExecuteDBNonQuery("DELETE FROM MountingTypeMapping WHERE ID=" +
                "[ID:] AND DialDefined=[DialDefined:]", ocpc, transaction);
        }



        /// <summary>
        /// Removes a user-defined mounting type (DialDefined = 0) together with its
        /// language-dependent text and the links to that text.
        /// </summary>
        public void DeleteUserDefinedMountingType(int mountingTypeID, bool transaction) {
            // The text ID must be fetched before the mapping row is deleted, because the lookup
            // joins through MountingTypeMapping and would find nothing afterwards. The lookup uses
            // language ID 0 and only needs the ID, which is shared by the texts of all languages.
            LanguageDependentInformation ldinfo = GetMountingTypeLanguageDependentInfo(mountingTypeID, 0, 0, transaction);
            int ldinfoid = ldinfo.ID;

            DeleteMountingTypeMappingEntry(mountingTypeID, 0, transaction);

            List<int> ldinfoIDlist = new List<int>();
            ldinfoIDlist.Add(ldinfoid);
            // The single ID is wrapped in a list because DeleteLangDepInformation takes a list of
            // IDs.
            DeleteLangDepInformation(ldinfoIDlist, transaction);
            DeleteLink(3, ldinfoid, TableNames.LanguageDependentInfo, transaction);
		}



        /// <summary>
        /// Writes a spectrum's Label and Content back to the row with its ID.
        /// </summary>
        public bool UpdateSpectrum(Spectrum spec, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, spec.Label);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, spec.Content);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, spec.ID);

            ocpc.Add(param0);
            ocpc.Add(param1);
            ocpc.Add(param2);

            int rowsAffected = ExecuteDBNonQuery("UPDATE Spectrum SET Label=[Label:], [Content]=[Content:] WHERE ID=[ID:]", ocpc, transaction);
            // Success means exactly one row changed. Zero rows (no row with that ID) and more than
            // one row both return false.
            if(rowsAffected != 1) {
                return false;
            }else {
                return true;
            }
        }



        /// <summary>
        /// Points a mapping row, chosen by its ID and DialDefined flag, at another RalnerenID.
        /// Returns true only when exactly one row was updated.
        /// </summary>
        public bool UpdateMountingTypeMapping(int userDefinedMountingTypeID, int ralnerenMountingTypeID, int dialDefined, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("RalnerenID", OleDbType.Integer, ralnerenMountingTypeID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, userDefinedMountingTypeID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);
            ocpc.Add(param0);
            ocpc.Add(param1);
            ocpc.Add(param2);

            int rowsAffected = ExecuteDBNonQuery("UPDATE MountingTypeMapping SET RalnerenID=[RalnerenID:] WHERE ID=[ID:] " +
                "AND DialDefined=[DialDefined:]", ocpc, transaction);
            if(rowsAffected != 1) {
                return false;
            }else {
                return true;
            }
        }



        /// <summary>
        /// Updates the content of one LanguageDependentInfo row, keyed by ID and language, and
        /// then, when SaveTranslations is set, writes each entry of Translations under the same ID.
        /// Rows of different languages share an ID and differ by LanguageID.
        /// </summary>
        public bool UpdateLanguageDependentInfo(LanguageDependentInformation langDepInfo, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, langDepInfo.Content);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langDepInfo.LangID);
            ocpc.Add(param0);
            ocpc.Add(param1);
            ocpc.Add(param2);

            int rowsAffected = ExecuteDBNonQuery("UPDATE LanguageDependentInfo SET Content=[Content:] WHERE ID=" +
                "[ID:] AND LanguageID=[LangID:]", ocpc, transaction);
            // When the primary update does not hit exactly one row, the method returns false at
            // once and no translation is written.
            if(rowsAffected != 1) {
                return false;
            }

            // update other language dependent entries
            bool retVal = true;
            // Translations maps a language ID to its text. Each entry is tried as an update first,
            // with the same ID and the entry's key as the language.
            if(langDepInfo.SaveTranslations) {
                foreach(KeyValuePair<int, string> entry in langDepInfo.Translations) {
                    ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    param0 = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, entry.Value);
                    param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID);
                    param2 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, entry.Key);
                    ocpc.Add(param0);
                    ocpc.Add(param1);
                    ocpc.Add(param2);

                    rowsAffected = ExecuteDBNonQuery("UPDATE LanguageDependentInfo SET Content=[Content:] WHERE ID=" +
                        "[ID:] AND LanguageID=[LangID:]", ocpc, transaction);
                    // Any count other than one, including zero, leads to an insert. For example,
                    // with Translations {2: "a", 3: "b"} where only the language 2 row exists, the
                    // first update changes 1 row, the second changes 0, and a language 3 row is
                    // inserted that copies the ID, DialDefined flag and type ID of langDepInfo.
                    if(rowsAffected != 1) {
                        // there is probably no translation registered yet --> make new entry
                        ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        ocpc.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID));
                        ocpc.Add(new OleDatabaseCommandParameter("LanguageID", OleDbType.Integer, entry.Key));
                        ocpc.Add(new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, langDepInfo.DialDefined));
                        ocpc.Add(new OleDatabaseCommandParameter("LanguageDependentInfoTypeID", OleDbType.Integer, langDepInfo.InformationTypeID));
                        ocpc.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, entry.Value));

                        // Only inserts affect the result: retVal turns false when an insert does
                        // not add exactly one row and stays false for the rest of the loop, while
                        // the remaining entries are still processed.
                        retVal &= ExecuteDBNonQuery("INSERT INTO LanguageDependentInfo (ID, LanguageID, DialDefined, LanguageDependentInfoTypeID, "
                            + "Content) VALUES ([ID:], [LanguageID:], [DialDefined:], [LanguageDependentInfoTypeID:], [Content:])", ocpc,
                            transaction) == 1;
                    }
                }
            }
            return retVal;
        }



        #endregion



        #region Group Inquiries




        /// <summary>
        /// Lists the group nodes of one subtype (groupID is matched against Node.NodeSubTypeID)
        /// with their name in the given language, how often they are used and their sort number.
        /// </summary>
        public DataTable GetGroupTable(int groupID, int langID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Group);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, groupID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, (int)InfoTypes.SortNo);
            OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            ocpc.Add(param0);
            ocpc.Add(param1);
            ocpc.Add(param2);
            ocpc.Add(param3);
            ocpc.Add(param4);

            // Used is the number of NodeLink rows in which the group is the child, minus one; a
            // group under exactly one parent reports 0, and a group with no parent link does not
            // appear because NodeLink is inner-joined. Information is left-joined and filtered to
            // the SortNo type or null, so a group without a sort number still appears with SortNo
            // null. The content is cut to its first 65000 characters by Left.
            DataTable data = ExecuteDBQuery("SELECT Node.ID AS NodeID, LanguageDependentInfo.ID AS LangDepInfoID, Left(LanguageDependentInfo." +
                "Content,65000) AS Content, Count(NodeLink.ParentID)-1 AS Used, Information.NumericContent AS SortNo\r\n" +
                "FROM (((LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo " +
                "ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) LEFT JOIN (InformationLink " +
                "LEFT JOIN Information ON Information.ID = InformationLink.ChildID) ON Node.ID = InformationLink.ParentID\r\n" +
                "GROUP BY Node.ID, LanguageDependentInfo.ID, Left(LanguageDependentInfo.Content,65000), Information.NumericContent, Node.NodeTypeID, " +
                    "Node.NodeSubTypeID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageID, Information.DialDefined, " +
                    "Information.InformationTypeID, LanguageDependentInfo.LanguageDependentInfoTypeID" +
                "\r\n" +
                "HAVING (((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((LanguageDependentInfo.DialDefined)=1) " +
                "AND ((LanguageDependentInfo.LanguageID)=[LangID:]) AND ((Information.DialDefined)=1 Or (Information.DialDefined) Is Null) AND " +
                "((Information.InformationTypeID)=[InfoType:] OR (Information.InformationTypeID) Is Null) AND ((LanguageDependentInfo." +
                "LanguageDependentInfoTypeID)=[LDIType:]));", ocpc, transaction);
            return data;
        }



        /// <summary>
        /// Returns the group nodes that are direct children of nodeID in NodeLink, loading each one
        /// completely; an empty list when the node has no group children.
        /// </summary>
        public List<Group> GetNodeGroupList(int nodeID, int langID, bool transaction) {
            List<Group> groupList = new List<Group>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeTypeGroup", OleDbType.Integer, (int)NodeTypes.Group);
            ocpc.Add(param0);
            ocpc.Add(param1);

            // Node is the parent side of NodeLink and GroupNode the child side; only children
            // whose node type is Group are returned.
            DataTable data = ExecuteDBQuery("SELECT GroupNode.ID AS GroupNodeID\r\n" +
                "FROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN Node AS GroupNode ON NodeLink.ChildID = GroupNode.ID\r\n" +
                "WHERE Node.ID=[NodeID:] AND GroupNode.NodeTypeID=[NodeTypeGroup:]", ocpc, transaction);
            int count = data.Rows.Count;
            for(int i = 0; i < count; i++) {
                int groupNodeID = Convert.ToInt32(data.Rows[i]["GroupNodeID"]);

                Group group;
                // With the catalogue cache on, groups are looked up in m_ObjectCache by node ID,
                // and the hit and miss counters in m_ObjectCacheStats are increased. The key is
                // the node ID alone, so a group cached during a call for one language is returned
                // as is on later calls with another langID, and callers receive the same cached
                // instance.
                if(m_UseCatalogueCache) {
                    if(m_ObjectCache.ContainsKey(groupNodeID)) {
                        // Cache hit:
                        m_ObjectCacheStats[(int)ObjectCacheData.Hits]++;
                        group = (Group)m_ObjectCache.GetItem(groupNodeID);
                    } else {
                        // Cache miss:
                        m_ObjectCacheStats[(int)ObjectCacheData.Misses]++;
                        // The group is loaded through GetGroup or its file-cache wrapper,
                        // following the current m_UseFileContentCache flag; since the wrapper is
                        // only chosen when the flag is already true, here it leaves the flag
                        // unchanged.
                        if(!m_UseFileContentCache) {
                            group = GetGroup(groupNodeID, langID, transaction);
                        } else {
                            group = GetGroupUsingFileCache(groupNodeID, langID, transaction);
                        }
                        m_ObjectCache.Add(groupNodeID, group);
                    }
                } else {
                    if(!m_UseFileContentCache) {
                        group = GetGroup(groupNodeID, langID, transaction);
                    } else {
                        group = GetGroupUsingFileCache(groupNodeID, langID, transaction);
                    }
                }
                groupList.Add(group);
            }

            return groupList;
        }


        
        /// <summary>
        /// Loads every node of type Group with the given subtype, one GetGroup or
        /// GetGroupUsingFileCache call per node, without using m_ObjectCache. The result keeps the
        /// row order of the query.
        /// </summary>
        [Obsolete("Use GetGroupListUsingFileCache for improved performance")]
        public List<Group> GetGroupList(int groupSubTypeID, int langID, bool transaction) {
            List<Group> groupList = new List<Group>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Group);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, groupSubTypeID);
            ocpc.Add(param0);
            ocpc.Add(param1);

            DataTable data = ExecuteDBQuery("SELECT Node.ID FROM Node\r\n" +
                "WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]", ocpc, transaction);
            int count = data.Rows.Count;
            for(int i = 0; i < count; i++) {
                int groupID = Convert.ToInt32(data.Rows[i]["ID"]);

                Group group;
                if(!m_UseFileContentCache) {
                    group = GetGroup(groupID, langID, transaction);
                } else {
                    group = GetGroupUsingFileCache(groupID, langID, transaction);
                }
                groupList.Add(group);
            }
            return groupList;
        }



        /// <summary>
        /// Builds a group for each entry returned by GetGroupAssignmentList. Each group holds only
        /// that entry's text as its single content item, with sort number 0, and no information or
        /// file content.
        /// </summary>
        public List<Group> GetIncompleteGroupList(int groupSubTypeID, int langID, bool transaction) {
            List<Group> groupList = new List<Group>();
            List<LanguageDependentInformation> unassignedEntries = GetGroupAssignmentList(langID, groupSubTypeID, transaction);
            foreach(LanguageDependentInformation entry in unassignedEntries) {
                Group group = new Group();
                // Each entry's Tag must be an int array with the group ID at index 0 and the node
                // subtype at index 1.
                group.ID = ((int[])entry.Tag)[0];
                group.NodeSubType = ((int[])entry.Tag)[1];
                NumberedObject no = new NumberedObject();
                no.Content = entry;
                no.SortNo = 0;
                group.ContentList.Add(no);
                groupList.Add(group);
            }
            return groupList;
        }



        /// <summary>
        /// Runs GetGroupList with m_UseFileContentCache forced to true and then puts back the
        /// previous value, so the caller's setting is unchanged once the call returns.
        /// </summary>
        public List<Group> GetGroupListUsingFileCache(int groupSubTypeID, int langID, bool transaction) {
            bool buffUseFileContentCache = m_UseFileContentCache;
            m_UseFileContentCache = true;
            List<Group> ret = GetGroupList(groupSubTypeID, langID, transaction);
            m_UseFileContentCache = buffUseFileContentCache;
            return ret;
        }



        /// <summary>
        /// Loads one node as a Group: its subtype from Node, then its language-dependent texts, its
        /// information and its files, each paired with a sort number.
        /// </summary>
        [Obsolete("Use GetGroupUsingFileCache for improved performance")]
        public Group GetGroup(int groupNodeID, int langID, bool transaction) {
            Group group = new Group();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, groupNodeID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT Node.NodeSubTypeID\r\n" +
                "FROM Node\r\n" +
                "WHERE Node.ID=[NodeID:]", ocpc, transaction);

            // return 'null' if there isn't an entry with the Node-ID groupNodeID
            int count = data.Rows.Count;
            // The subtype is read from the first row for the ID. The node's type is not read, so
            // any existing node ID yields a Group with NodeType set to Group.
            int nodeSubType;
            if(count > 0) {
                nodeSubType = (int)data.Rows[0]["NodeSubTypeID"];
            } else {
                return null;
            }
            group.NodeType = (int)NodeTypes.Group;
            group.ID = groupNodeID;
            group.NodeSubType = nodeSubType;

            // Texts are loaded for langID only; information and files do not depend on the
            // language. m_UseFileContentCache decides whether files come from
            // GetFileListWithSortNo or the cached variant.
            List<NumberedObject> langDepInfoLinks = GetLanguageDependentInformationListWithSortNo(groupNodeID, langID, transaction);
            List<NumberedObject> infoLinks = GetInformationListWithSortNo(groupNodeID, transaction);
            List<NumberedObject> fileLinks;
            if(!m_UseFileContentCache) {
                fileLinks = GetFileListWithSortNo(groupNodeID, transaction);
            } else {
                fileLinks = GetFileListWithSortNoUsingCache(groupNodeID, transaction);
            }

            // ContentList receives texts first, then information, then files, each block in the
            // order its loader returned; no sorting across the blocks is done here.
            group.ContentList.AddRange(langDepInfoLinks);
            group.ContentList.AddRange(infoLinks);
            group.ContentList.AddRange(fileLinks);

            return group;
        }



        /// <summary>
        /// Runs GetGroup with m_UseFileContentCache forced to true and restores the previous value
        /// before returning the group, which is null when the node does not exist.
        /// </summary>
        public Group GetGroupUsingFileCache(int groupNodeID, int langID, bool transaction) {
            bool buffUseFileContentCache = m_UseFileContentCache;
            m_UseFileContentCache = true;
            Group ret = GetGroup(groupNodeID, langID, transaction);
            m_UseFileContentCache = buffUseFileContentCache;
            return ret;
        }



        #endregion



        #region External ID Handling
        /// <summary>
        /// Lists the predefined mappings (DialDefined = 1) as items pairing each RalnerenID with
        /// its name in the given language; user-defined mappings with DialDefined = 0 are not
        /// included.
        /// </summary>
        public List<Item> GetRalnerenMountingTypeList(int langID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT Content, RalnerenID " +
                "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo " +
                "ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID " +
                "WHERE LanguageID = [LangID:] AND MountingTypeMapping.DialDefined=1", ocpc, transaction);

            List<Item> mountingTypes = new List<Item>();
            int count = data.Rows.Count;
            for(int i = 0; i < count; i++) {
                string name = (string)data.Rows[i]["Content"];
                int id = Convert.ToInt32(data.Rows[i]["RalnerenID"]);
                Item item = new Item(id, name);
                mountingTypes.Add(item);
            }

            return mountingTypes;
        }



        /// <summary>
        /// Returns the RalnerenID stored for the mapping row with the given ID and DialDefined
        /// flag, or -1 when no such row exists.
        /// </summary>
        public int GetRalnerenMountingTypeID(int mountingTypeID, int dialDefined, bool transaction) {
            int ralnerenMTypeID = -1;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("MTID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);
            ocpc.Add(param0);
            ocpc.Add(param1);

            DataTable data = ExecuteDBQuery("SELECT MountingTypeMapping.RalnerenID\r\n" +
                "FROM MountingTypeMapping\r\n" +
                "WHERE MountingTypeMapping.ID=[MTID:] AND MountingTypeMapping.DialDefined=[DialDefined:]", ocpc, transaction);
            int count = data.Rows.Count;
            if(count > 0) {
                // Only the first matching row is read.
                ralnerenMTypeID = (int)data.Rows[0]["RalnerenID"];
            }

            return ralnerenMTypeID;
        }



        /// <summary>
        /// Returns the distinct MountingType values of all LuminaireTypeInformation rows with the
        /// given GUIShapeID, despite the local list's name; an empty list when none match.
        /// </summary>
        public List<int> GetRalnerenMountingTypeIDs(int guiShapeID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("guiShapeID", OleDbType.Integer, guiShapeID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT DISTINCT LuminaireTypeInformation.MountingType\r\n" +
                                            "FROM LuminaireTypeInformation\r\n" +
                                            "WHERE (((LuminaireTypeInformation.GUIShapeID)=[guiShapeID:]))", ocpc, transaction);

            List<int> guiShapeIDList = new List<int>();
            int count = data.Rows.Count;
            for(int i = 0; i < count; i++) {
                int igID = Convert.ToInt32(data.Rows[i]["MountingType"]);
                guiShapeIDList.Add(igID);
            }

            return guiShapeIDList;
        }



        /// <summary>
        /// Returns the GUIShapeID of LuminaireTypeInformation rows whose Shape3D equals the
        /// argument, or -1 when none match.
        /// </summary>
        public int GetGUIShapeID(int dxShape3DID, bool transaction) {
            int guiShapeID = -1;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("dxShape3DID", OleDbType.Integer, dxShape3DID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT DISTINCT LuminaireTypeInformation.GUIShapeID\r\n" +
                                            "FROM LuminaireTypeInformation\r\n" +
                                            "WHERE LuminaireTypeInformation.Shape3D=[dxShape3DID:]", ocpc, transaction);
            int count = data.Rows.Count;
            if(count > 0) {
                // When the rows carry several distinct GUIShapeIDs, only the first row returned is
                // used, and without ORDER BY that row is not fixed by the SQL.
                guiShapeID = Convert.ToInt32(data.Rows[0]["GUIShapeID"]);
            }

            return guiShapeID;
        }
        #endregion



        #region Picture Load
        /// <summary>
        /// Loads the BinaryContent bytes of a FileContent row and decodes them into an Image;
        /// returns null when no row has that ID.
        /// </summary>
        public Image GetPicture(int fileContentID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT BinaryContent FROM FileContent WHERE ID=[FileContentID:]", ocpc, transaction);
            int count = data.Rows.Count;
            byte[] fileContent;
            if(count > 0) {
                fileContent = (byte[])data.Rows[0]["BinaryContent"];
            } else {
                return null;
            }

            // The bytes are decoded by Image.FromStream, which throws ArgumentException when they
            // are not a supported image format. The stream is left open, as an Image created this
            // way needs its stream for as long as the image is used.
            MemoryStream ms = new MemoryStream(fileContent);
            Image img = Image.FromStream(ms);
            return img;
        }



        /// <summary>
        /// Same as GetPicture, but reads BinaryContent from the LuminairePictures table by picture
        /// ID; null when no row matches.
        /// </summary>
        public Image GetLuminairePicture(int pictureID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ocpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("pictureID", OleDbType.Integer, pictureID);
            ocpc.Add(param0);

            DataTable data = ExecuteDBQuery("SELECT BinaryContent FROM LuminairePictures WHERE ID=[pictureID:]", ocpc, transaction);
            int count = data.Rows.Count;
            byte[] fileContent;
            if (count > 0)
            {
                fileContent = (byte[])data.Rows[0]["BinaryContent"];
            }
            else
            {
                return null;
            }

            MemoryStream ms = new MemoryStream(fileContent);
            Image img = Image.FromStream(ms);
            return img;
        }


        #endregion



        #region Checking Functions


        /// <summary>
        /// Passes the worker on to the overload that takes a second argument, with that argument
        /// set to false.
        /// </summary>
        public CheckInfo CheckUnusedNodes(System.ComponentModel.BackgroundWorker worker) {
            return CheckUnusedNodes(worker, false);
        }
        #endregion
    }
}
