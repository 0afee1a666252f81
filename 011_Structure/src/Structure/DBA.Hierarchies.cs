/*
 * Reads and writes hierarchies stored as a Node row plus a tree of HierarchyNode rows, and loads
 * language-dependent texts attached to nodes. Saving walks the in-memory tree top-down. The
 * hierarchy node is created first. Each item then gets its info node and a group check, receives a
 * new NodeID and is inserted with its parent's ID as PreviousNodeID before its children follow;
 * only objects still carrying ID -1 can be saved. Loading finds top-level items through Link rows
 * from the hierarchy node and every deeper level through PreviousNodeID, recursing until no rows
 * remain. Deletion loads the tree first and removes items children-first before unlinking and
 * deleting the hierarchy node, while the text readers merge rows sharing one text ID into one
 * object per ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Dial.Data;
using Dial.Ralneren.LuminaireDataTools;
using Dial.Data.OleDatabases;
using Dial.Ralneren.UnifiedLuminaireData;

namespace Structure
{
    public partial class DBA
    {
        /// <summary>
        /// Gets the language dependent information list with sort numbers.
        /// </summary>
        /// <param name="nodeID">The node ID.</param>
        /// <param name="langID">The lang ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns></returns>
        public List<NumberedObject> GetLanguageDependentInformationListWithSortNo(int nodeID, int langID, bool transaction)
        {
            // Holds the DialDefined_ID keys already seen, so the rows of one text in several
            // languages fold into a single entry; lstPNC grows in step with it, one wrapper per
            // key.
            List<string> lstKeys = new List<string>();
            List<NumberedObject> lstPNC = new List<NumberedObject>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            oleDbCmdParamColl.Add(param1);

            // Each row is one language version of a text linked to nodeID; the same ID can come
            // back in several rows with different LanguageID values, which the loop below merges.
            DataTable data = ExecuteDBQuery("SELECT LanguageDependentInfo.ID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.SortNo, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.Content\r\n\t\t\tFROM LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID\r\n\t\t\tWHERE LanguageDependentInfoLink.ParentID=[NodeID:]", 
                oleDbCmdParamColl,
                transaction);
            int numRows = data.Rows.Count;
            DataRow row;
            
            for (int i = 0; i < numRows; i++)
            {
                row = data.Rows[i];
                int thisID = Convert.ToInt32(row["ID"]);
                int thisDD = Convert.ToInt32(row["DialDefined"]);
                
                // A null SortNo becomes 0. Only the first row of a key sets the wrapper's SortNo;
                // later rows for the same key change content only.
                int sortNo = 0;
                if (row["SortNo"] != DBNull.Value)
                {
                    sortNo = Convert.ToInt32(row["SortNo"]);
                }

                int infoTypeID = Convert.ToInt32(row["LanguageDependentInfoTypeID"]);
                int thisLangID = Convert.ToInt32(row["LanguageID"]);
                // The direct cast needs Content to be a non-null string; a DBNull value would
                // throw InvalidCastException.
                string content = (string)row["Content"];

                // Rows are keyed by DialDefined and ID together, so the same ID under different
                // DialDefined values gives separate entries; for example DialDefined 1 and ID 5
                // give the key "1_5".
                if (!lstKeys.Contains(thisDD + "_" + thisID))
                {
                    // The first row of a key decides the shape: in the requested language it fills
                    // Content, otherwise Content stays unset and the text goes into Translations
                    // under its own language. In both branches LangID ends up equal to langID.
                    if (thisLangID == langID)
                    {
                        LanguageDependentInformation objLDI = new LanguageDependentInformation();
                        objLDI.ID = thisID;
                        objLDI.Content = content;
                        objLDI.InformationTypeID = infoTypeID;
                        objLDI.DialDefined = thisDD;
                        objLDI.LangID = thisLangID;
                        NumberedObject objNO = new NumberedObject();
                        objNO.SortNo = sortNo;
                        objNO.Content = objLDI;
                        lstPNC.Add(objNO);
                        lstKeys.Add(thisDD + "_" + thisID);
                    }
                    else
                    {
                        LanguageDependentInformation objLDI = new LanguageDependentInformation();
                        objLDI.ID = thisID;
                        objLDI.InformationTypeID = infoTypeID;
                        objLDI.DialDefined = thisDD;
                        objLDI.LangID = langID;
                        objLDI.Translations.Add(thisLangID, content);
                        NumberedObject objNO = new NumberedObject();
                        objNO.SortNo = sortNo;
                        objNO.Content = objLDI;
                        lstPNC.Add(objNO);
                        lstKeys.Add(thisDD + "_" + thisID);
                    }
                }
                else
                {
                    // A repeat key: the entry made for it is found by a linear scan over the list,
                    // matching ID and DialDefined, the same pair that built the key.
                    LanguageDependentInformation objLDI = null;
                    foreach (NumberedObject no in lstPNC)
                    {
                        if (((LanguageDependentInformation)no.Content).ID == thisID && ((LanguageDependentInformation)no.Content).DialDefined == thisDD)
                        {
                            objLDI = (LanguageDependentInformation)no.Content;
                            break;
                        }
                    }

                    if (objLDI == null) { throw new NullReferenceException("LanguageDependentInformation is null"); }
                    
                    // Worked example with langID 1: rows (ID 5, lang 2, "B") then (ID 5, lang 1,
                    // "A") yield one entry whose Content becomes "A" here, with Translations
                    // holding 2 → "B".
                    if (thisLangID == langID)
                    {
                        objLDI.Content = content;
                    }
                    else
                    {
                        objLDI.Translations.Add(thisLangID, content);
                    }

                }
            }

            return lstPNC;
        }

        /// <summary>
        /// Gets the language dependent information.
        /// </summary>
        /// <param name="ldiID">The LDI ID.</param>
        /// <param name="langID">The lang ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns></returns>
        public LanguageDependentInformation GetLanguageDependentInformation(int ldiID, int langID, bool transaction)
        {
            // Stays null when no row has this ID, and is returned as null in that case.
            LanguageDependentInformation returnObj = null;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, ldiID);
            oleDbCmdParamColl.Add(param1);

            // The query filters by ID only, so every row for that ID, whatever its DialDefined
            // value, is merged into the one result; ID, type and DialDefined come from the first
            // row.
            DataTable data = ExecuteDBQuery("SELECT LanguageDependentInfo.ID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.SortNo, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.Content\r\n\t\t\tFROM LanguageDependentInfo WHERE LanguageDependentInfo.ID=[ID:]",
                oleDbCmdParamColl,
                transaction);
            int numRows = data.Rows.Count;
            DataRow row;

            for (int i = 0; i < numRows; i++)
            {
                row = data.Rows[i];
                int thisID = Convert.ToInt32(row["ID"]);
                int thisDD = Convert.ToInt32(row["DialDefined"]);
                int infoTypeID = Convert.ToInt32(row["LanguageDependentInfoTypeID"]);
                int thisLangID = Convert.ToInt32(row["LanguageID"]);
                string content = (string)row["Content"];

                // Same merging as the list readers but without a key list: the first row creates
                // the object, later rows set Content for langID or add a translation for any other
                // language.
                if (returnObj == null)
                {
                    if (thisLangID == langID)
                    {
                        returnObj = new LanguageDependentInformation();
                        returnObj.ID = thisID;
                        returnObj.Content = content;
                        returnObj.InformationTypeID = infoTypeID;
                        returnObj.DialDefined = thisDD;
                        returnObj.LangID = thisLangID;
                    }
                    else
                    {
                        returnObj = new LanguageDependentInformation();
                        returnObj.ID = thisID;
                        returnObj.InformationTypeID = infoTypeID;
                        returnObj.DialDefined = thisDD;
                        returnObj.LangID = langID;
                        returnObj.Translations.Add(thisLangID, content);
                    }
                }
                else
                {
                    if (thisLangID == langID)
                    {
                        returnObj.Content = content;
                    }
                    else
                    {
                        returnObj.Translations.Add(thisLangID, content);
                    }

                }
            }

            return returnObj;
        }

        /// <summary>
        /// Saves a new hierarchy and returns the node ID it received; a hierarchy whose ID is not
        /// -1 raises NotImplementedException. The hierarchy node is created before its infos,
        /// texts, files and items are written, because they all use the ID obtained here.
        /// </summary>
        public int SaveHierarchy(Hierarchy hierarchy, bool transaction)
        {
            if (hierarchy.ID == -1)
            {
                //store information
                hierarchy.ID = CreateNewNode((int)NodeTypes.Hierarchy, 0, string.Empty, transaction);
                SaveInformationList(hierarchy, transaction);
                SaveLangDepInfoList(hierarchy, transaction);
                SaveFileList(hierarchy.ID, hierarchy.Files, transaction);

                //generate link from catalog structure to hierarchy
                if (!CheckLinkInDB((int)SpecialStructureNodes.StandardHierarchy, TableNames.Node, hierarchy.ID, TableNames.Node, transaction))
                {
                    // Places the new hierarchy under the StandardHierarchy special node; the check
                    // before it skips creating a link that already exists.
                    CreateLink((int)SpecialStructureNodes.StandardHierarchy, TableNames.Node, hierarchy.ID, TableNames.Node, 0, transaction);
                }

                //save hierarchy items
                SaveHierarchyItemList(hierarchy, transaction);

                //save links
                foreach (HierarchyItem hi in hierarchy.HierarchyTopLevelItems)
                {
                    // Runs after SaveHierarchyItemList because that call replaces each top-level
                    // ItemID of -1 with its new NodeID; these Link rows from the hierarchy node to
                    // HierarchyNode rows are what GetHierarchy later follows to find the top-level
                    // items.
                    if (!CheckLinkInDB(hierarchy.ID, TableNames.Node, hi.ItemID, TableNames.HierarchyNode, transaction))
                    {
                        CreateLink(hierarchy.ID, TableNames.Node, hi.ItemID, TableNames.HierarchyNode, 0, transaction);
                    }
                }

                return hierarchy.ID;
            }
            else
            {
                //problem ... no update yet!
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Inserts every top-level item and, through SaveHierarchyItem, its subtree; each top-level
        /// row stores the hierarchy's node ID as PreviousNodeID. An item whose ItemID is not -1
        /// stops the loop with NotImplementedException, after any earlier items have already been
        /// written.
        /// </summary>
        private void SaveHierarchyItemList(Hierarchy hierarchy, bool transaction)
        {
            foreach (HierarchyItem hi in hierarchy.HierarchyTopLevelItems)
            {
                if (hi.ItemID == -1)
                {
                    if (hi.ItemNode != null)
                    {
                        if (hi.ItemNode.ID == -1)
                        {
							// A new info node gets a HierarchyItemInfo Node row, its infos, texts
							// and files, and a link under the HierarchyItemNodes special node; an
							// info node that already has an ID is not supported.
							hi.ItemNode.ID = CreateNewNode((int)NodeTypes.HierarchyItemInfo, 0, string.Empty, transaction);
                            SaveInformationList(hi.ItemNode, transaction);
                            SaveLangDepInfoList(hi.ItemNode, transaction);
                            SaveFileList(hi.ItemNode.ID, hi.ItemNode.Files, transaction);

                            if (!CheckLinkInDB((int)SpecialStructureNodes.HierarchyItemNodes, TableNames.Node, hi.ItemNode.ID, TableNames.Node, transaction))
                            {
                                CreateLink((int)SpecialStructureNodes.HierarchyItemNodes, TableNames.Node, hi.ItemNode.ID, TableNames.Node, 0, transaction);
                            }
                        }
                        else
                        {
                            //problem ... no update yet!
                            throw new NotImplementedException();
                        }
                    }

                    // The group must exist as a Group node before the row is inserted; this check
                    // runs after the info node above has already been written.
                    if (AssertNodeInDB(hi.GroupID, (int)NodeTypes.Group, -1, false, transaction) != NodeResult.Success)
                    {
                        throw new ArgumentException("The group node is missing in the database");
                    }

                    // The NodeID comes from GetNextFreeID for HierarchyNode.NodeID and is written
                    // back to the item, which the later link creation and the children's
                    // PreviousNodeID rely on.
                    hi.ItemID = GetNextFreeID("HierarchyNode", "NodeID", transaction);

                    // Column mapping: GroupID is stored in the LanguageID column and the info node
                    // ID in NodePresentationTypeID; GetHierarchy and GetHierarchyItemChildren read
                    // them back the same way.
                    string query = "INSERT INTO HierarchyNode (NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID)\r\n                       VALUES ([ItemID:], [GroupID:], [PrevNodeID:], [Level:], [SortNo:], [InfoNodeID:])";

                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ItemID", OleDbType.Integer, hi.ItemID);
                    OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("GroupID", OleDbType.Integer, hi.GroupID);
                    OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("PrevNodeID", OleDbType.Integer, hierarchy.ID);
                    OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("Level", OleDbType.Integer, hi.Level);
                    OleDatabaseCommandParameter param5 = new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, hi.SortNo);
                    OleDatabaseCommandParameter param6;
                    if (hi.ItemNode != null)
                    {
                        param6 = new OleDatabaseCommandParameter("InfoNodeID", OleDbType.Integer, hi.ItemNode.ID);
                    }
                    else
                    {
                        // -1 is stored for an item that has no info node.
                        param6 = new OleDatabaseCommandParameter("InfoNodeID", OleDbType.Integer, -1);
                    }

                    oleDbCmdParamColl.Add(param1);
                    oleDbCmdParamColl.Add(param2);
                    oleDbCmdParamColl.Add(param3);
                    oleDbCmdParamColl.Add(param4);
                    oleDbCmdParamColl.Add(param5);
                    oleDbCmdParamColl.Add(param6);



                    ExecuteDBNonQuery(query, oleDbCmdParamColl, transaction);

                    // Children are saved only after the parent row is inserted, since each child
                    // writes its ParentItem.ItemID as PreviousNodeID, and that ID was assigned
                    // just above.
                    foreach (HierarchyItem hc in hi.HierarchyChildItems)
                    {
                        SaveHierarchyItem(hc, transaction);
                    }
                }
                else
                {
                    //problem ... no update yet!
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Saves one item below the top level and then its children, depth-first, with the same
        /// steps as the top-level loop. ParentItem must be set and already saved, because its
        /// ItemID becomes this row's PreviousNodeID; a null ParentItem throws when the parameter is
        /// built.
        /// </summary>
        private void SaveHierarchyItem(HierarchyItem item, bool transaction)
        {
            if (item.ItemID == -1)
            {
                if (item.ItemNode != null)
                {
                    if (item.ItemNode.ID == -1)
                    {
                        item.ItemNode.ID = CreateNewNode((int)NodeTypes.HierarchyItemInfo, 0, string.Empty, transaction);
                        SaveInformationList(item.ItemNode, transaction);
                        SaveLangDepInfoList(item.ItemNode, transaction);
                        SaveFileList(item.ItemNode.ID, item.ItemNode.Files, transaction);

                        if (!CheckLinkInDB((int)SpecialStructureNodes.HierarchyItemNodes, TableNames.Node, item.ItemNode.ID, TableNames.Node, transaction))
                        {
                            CreateLink((int)SpecialStructureNodes.HierarchyItemNodes, TableNames.Node, item.ItemNode.ID, TableNames.Node, 0, transaction);
                        }
                    }
                    else
                    {
                        //problem ... no update yet!
                        throw new NotImplementedException();
                    }

                    
                    
                }

                if (AssertNodeInDB(item.GroupID, (int)NodeTypes.Group, -1, false, transaction) != NodeResult.Success)
                {
                    throw new ArgumentException("The group node is missing in the database");
                }
                
                item.ItemID = GetNextFreeID("HierarchyNode", "NodeID", transaction);

                string query = "INSERT INTO HierarchyNode (NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID)\r\n                   VALUES ([ItemID:], [GroupID:], [PrevNodeID:], [Level:], [SortNo:], [InfoNodeID:])";

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ItemID", OleDbType.Integer, item.ItemID);
                OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("GroupID", OleDbType.Integer, item.GroupID);
                // For a child, PreviousNodeID is the parent item's NodeID rather than the
                // hierarchy's node ID; GetHierarchyItemChildren queries on this column.
                OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("PrevNodeID", OleDbType.Integer, item.ParentItem.ItemID);
                // Level is written as given, but loading rejects a child with level 0 and a
                // top-level item with any other level, so the tree must keep that split to be read
                // back.
                OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("Level", OleDbType.Integer, item.Level);
                OleDatabaseCommandParameter param5 = new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, item.SortNo);
                OleDatabaseCommandParameter param6;
                if (item.ItemNode!=null)
                {
                    param6 = new OleDatabaseCommandParameter("InfoNodeID", OleDbType.Integer, item.ItemNode.ID);
                }
                else
                {
                    param6 = new OleDatabaseCommandParameter("InfoNodeID", OleDbType.Integer, -1);
                }

                oleDbCmdParamColl.Add(param1);
                oleDbCmdParamColl.Add(param2);
                oleDbCmdParamColl.Add(param3);
                oleDbCmdParamColl.Add(param4);
                oleDbCmdParamColl.Add(param5);
                oleDbCmdParamColl.Add(param6);



                ExecuteDBNonQuery(query, oleDbCmdParamColl, transaction);

                foreach (HierarchyItem hc in item.HierarchyChildItems)
                {
                    SaveHierarchyItem(hc, transaction);
                }
            }
            else
            {
                //problem ... no update yet!
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the first hierarchy node carrying a DialDefined Information entry of type
        /// LanguageId whose NumericContent equals langID, fully loaded through GetHierarchy, or
        /// null when none matches. With several matches the first row of the query wins, and the
        /// query sets no order.
        /// </summary>
        public Hierarchy GetHierarchyByLangID(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, (int)InfoTypes.LanguageId);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Hierarchy);
            oleDbCmdParamColl.Add(param1);
            oleDbCmdParamColl.Add(param2);
            oleDbCmdParamColl.Add(param3);

            DataTable data = ExecuteDBQuery("SELECT Node.ID FROM Node INNER JOIN (InformationLink INNER JOIN Information ON InformationLink.ChildID = Information.ID) ON InformationLink.ParentID = Node.ID WHERE Information.DialDefined = 1 AND Information.InformationTypeID = [InfoTypeID:] AND Information.NumericContent = [LangID:] AND Node.NodeTypeID = [NodeTypeID:]",
                oleDbCmdParamColl,
                transaction);

            if (data.Rows.Count > 0)
            {
                return GetHierarchy(Convert.ToInt32(data.Rows[0]["ID"]), transaction);
            }
            else
            {
                return null;
            }
        }

        public void DeleteHierarchy(int hierarchyNodeID, bool transaction)
        {
            // The whole tree is loaded first, so every item ID is known before anything is
            // deleted.
            Hierarchy hierarchy = this.GetHierarchy(hierarchyNodeID, transaction);
            foreach (HierarchyItem item in hierarchy.HierarchyTopLevelItems)
            {
                // Items go children-first, so no HierarchyNode row of this tree is removed while
                // rows pointing to it through PreviousNodeID remain.
                this.DeleteHierarchyItems(item, transaction);
            }
            // After the items: the links from this node to HierarchyNode rows, then its info and
            // text links, and finally the Node row itself.
            this.DeleteLinkByChildType(hierarchyNodeID, (int)TableNames.HierarchyNode, transaction);
            this.DeleteAllInfoLinks(hierarchyNodeID, transaction);
            this.DeleteAllLangDepInfoLinks(hierarchyNodeID, transaction);
            this.DeleteNode(hierarchyNodeID, transaction);
        }


        /// <summary>
        /// Deletes an item's subtree post-order: each child's recursion finishes before the item's
        /// own HierarchyNode row is deleted by its NodeID. A null child list is treated as a leaf.
        /// </summary>
        private void DeleteHierarchyItems(HierarchyItem item, bool transaction)
        {
            if (item.HierarchyChildItems != null)
            {
                foreach (HierarchyItem childHierarchyItem in item.HierarchyChildItems)
                {
                    this.DeleteHierarchyItems(childHierarchyItem, transaction);
                }
            }
            
            {
                string query = @"DELETE FROM HierarchyNode WHERE NodeID = [ID:]";
                {
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    {
                        OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, item.ItemID);
                        oleDbCmdParamColl.Add(param1);

                        ExecuteDBNonQuery(query, oleDbCmdParamColl, transaction);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Hierarchy from the database: the node's infos, texts and files, then each
        /// top-level item found through Link rows of child type HierarchyNode, each with its
        /// subtree loaded recursively. Top-level items are added in the order the query returns
        /// them; SortNo is kept but not used for ordering here.
        /// </summary>
        public Hierarchy GetHierarchy(int hierarchyNodeID, bool transaction)
        {
            Hierarchy hierachyItem = new Hierarchy();
            hierachyItem.ID = hierarchyNodeID;
            hierachyItem.Infos = GetInformationList(hierarchyNodeID, transaction);
            // With langID 0, only rows stored with LanguageID 0 land in Content; every other
            // language goes to Translations.
            hierachyItem.LangDepInfos = GetLanguageDependentInformationList(hierarchyNodeID, 0, transaction);
            hierachyItem.Files = GetFileListUsingCache(hierarchyNodeID, transaction);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, hierarchyNodeID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, (int)TableNames.HierarchyNode);
            oleDbCmdParamColl.Add(param1);
            oleDbCmdParamColl.Add(param2);
            
            DataTable data = ExecuteDBQuery("SELECT NodeID, LanguageID, PreviousNodeID, HierarchyLevel, HierarchyNode.SortNo, NodePresentationTypeID FROM HierarchyNode INNER JOIN Link ON HierarchyNode.NodeID = Link.ChildID WHERE Link.ParentID = [NodeID:] AND Link.ChildTableNameID = [TableNameID:]", 
                oleDbCmdParamColl,
                transaction);

            foreach (DataRow row in data.Rows)
            {
                HierarchyItem item = new HierarchyItem();
                // Columns that are null leave the item's own defaults in place.
                if (row["NodeID"] != DBNull.Value)
                {
                    item.ItemID = Convert.ToInt32(row["NodeID"]);
                }

                if (row["LanguageID"] != DBNull.Value)
                {
                    item.GroupID = Convert.ToInt32(row["LanguageID"]);
                }

                // When both PreviousNodeID and HierarchyLevel are set, a top-level row must have
                // level 0; such an item points to the Hierarchy as ParentNode, and ParentItem is
                // not assigned here.
                if (row["PreviousNodeID"] != DBNull.Value && row["HierarchyLevel"] != DBNull.Value)
                {
                    if (Convert.ToInt32(row["HierarchyLevel"]) == 0)
                    {
                        item.ParentNode = hierachyItem;
                        item.Level = 0;
                    }
                    else
                    {
                        throw new Exception("Hierarchy-Item TopNodes must have Level 0");
                    }
                }

                if (row["SortNo"] != DBNull.Value)
                {
                    item.SortNo = Convert.ToInt32(row["SortNo"]);
                }

                // The column holds the info node ID written on save. The -1 stored for an item
                // without an info node is not DBNull, so it also goes through
                // GetHierarchyItemInfoNode.
                if (row["NodePresentationTypeID"] != DBNull.Value)
                {
                    item.ItemNode = GetHierarchyItemInfoNode(Convert.ToInt32(row["NodePresentationTypeID"]), transaction);
                }

                // Children are loaded before the item is added, so each item arrives with its
                // complete subtree.
                this.GetHierarchyItemChildren(item, transaction);
                hierachyItem.HierarchyTopLevelItems.Add(item);
            }

            return hierachyItem;
        }

        /// <summary>
        /// Loads an info node's data by ID with the same three lookups GetHierarchy uses for the
        /// hierarchy node itself; no check is made that the node exists.
        /// </summary>
        private HierarchyItemNode GetHierarchyItemInfoNode(int hierarchyItemNodeID, bool transaction)
        {
            HierarchyItemNode infoNode = new HierarchyItemNode();
            infoNode.ID = hierarchyItemNodeID;
            infoNode.Infos = GetInformationList(hierarchyItemNodeID, transaction);
            infoNode.LangDepInfos = GetLanguageDependentInformationList(hierarchyItemNodeID, 0, transaction);
            infoNode.Files = GetFileListUsingCache(hierarchyItemNodeID, transaction);

            return infoNode;
        }

        /// <summary>
        /// Finds rows whose PreviousNodeID equals parentItem.ItemID, builds an item from each and
        /// recurses into it before adding it to parentItem.HierarchyChildItems, so the subtree is
        /// read depth-first. Recursion ends at an item that no row points to.
        /// </summary>
        private void GetHierarchyItemChildren(HierarchyItem parentItem, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentItem.ItemID);
            oleDbCmdParamColl.Add(param1);

            DataTable data = ExecuteDBQuery("SELECT NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID FROM HierarchyNode WHERE PreviousNodeID = [NodeID:]", 
                oleDbCmdParamColl,
                transaction);

            foreach (DataRow row in data.Rows)
            {
                HierarchyItem item = new HierarchyItem();
                if (row["NodeID"] != DBNull.Value)
                {
                    item.ItemID = Convert.ToInt32(row["NodeID"]);
                }

                if (row["LanguageID"] != DBNull.Value)
                {
                    item.GroupID = Convert.ToInt32(row["LanguageID"]);
                }

                if (row["PreviousNodeID"] != DBNull.Value && row["HierarchyLevel"] != DBNull.Value)
                {
                    // Below the top level, a level of 0 is rejected; any other level is copied as
                    // stored, and the parent item becomes ParentItem.
                    if (Convert.ToInt32(row["HierarchyLevel"]) == 0)
                    {
                        throw new Exception("Hierarchy-Item TopNodes must have Level 0");
                    }
                    else
                    {
                        item.ParentItem = parentItem;
                        item.Level = Convert.ToInt32(row["HierarchyLevel"]);
                    }
                }

                if (row["SortNo"] != DBNull.Value)
                {
                    item.SortNo = Convert.ToInt32(row["SortNo"]);
                }

                if (row["NodePresentationTypeID"] != DBNull.Value)
                {
                    item.ItemNode = GetHierarchyItemInfoNode(Convert.ToInt32(row["NodePresentationTypeID"]),transaction);
                }

                //recursive call
                GetHierarchyItemChildren(item, transaction);
                parentItem.HierarchyChildItems.Add(item);
            }
        }

        /// <summary>
        /// Gets the language dependent information list.
        /// </summary>
        /// <param name="nodeID">The node ID.</param>
        /// <param name="langID">The lang ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns></returns>
        public List<LanguageDependentInformation> GetLanguageDependentInformationList(int nodeID, int langID, bool transaction)
        {
            // Same merging as GetLanguageDependentInformationListWithSortNo, but it returns the
            // text objects directly instead of wrapped with a sort number; SortNo is selected but
            // not read here.
            List<string> lstKeys = new List<string>();
            List<LanguageDependentInformation> lstLDI = new List<LanguageDependentInformation>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            oleDbCmdParamColl.Add(param1);

            DataTable data = ExecuteDBQuery("SELECT LanguageDependentInfo.ID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.SortNo, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.Content\r\n\t\t\tFROM LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID\r\n\t\t\tWHERE LanguageDependentInfoLink.ParentID=[NodeID:]",
                oleDbCmdParamColl,
                transaction);
            int numRows = data.Rows.Count;
            DataRow row;

            for (int i = 0; i < numRows; i++)
            {
                row = data.Rows[i];
                int thisID = Convert.ToInt32(row["ID"]);
                int thisDD = Convert.ToInt32(row["DialDefined"]);
                int infoTypeID = Convert.ToInt32(row["LanguageDependentInfoTypeID"]);
                int thisLangID = Convert.ToInt32(row["LanguageID"]);
                string content = (string)row["Content"];

                // Key "DialDefined_ID", for example "0_12". A new key creates an entry, holding
                // the text in Content when the row's language is langID and in Translations
                // otherwise, with LangID set to langID either way.
                if (!lstKeys.Contains(thisDD + "_" + thisID))
                {
                    if (thisLangID == langID)
                    {
                        LanguageDependentInformation objLDI = new LanguageDependentInformation();
                        objLDI.ID = thisID;
                        objLDI.Content = content;
                        objLDI.InformationTypeID = infoTypeID;
                        objLDI.DialDefined = thisDD;
                        objLDI.LangID = thisLangID;
                        lstLDI.Add(objLDI);
                        lstKeys.Add(thisDD + "_" + thisID);
                    }
                    else
                    {
                        LanguageDependentInformation objLDI = new LanguageDependentInformation();
                        objLDI.ID = thisID;
                        objLDI.InformationTypeID = infoTypeID;
                        objLDI.DialDefined = thisDD;
                        objLDI.LangID = langID;
                        objLDI.Translations.Add(thisLangID, content);
                        lstLDI.Add(objLDI);
                        lstKeys.Add(thisDD + "_" + thisID);
                    }
                }
                else
                {
                    // Later rows for a known key update that entry: the requested language
                    // replaces Content, other languages add to Translations. Entries keep the
                    // order in which their keys first appeared.
                    LanguageDependentInformation objLDI = null;
                    foreach (LanguageDependentInformation ldi in lstLDI)
                    {
                        if (ldi.ID == thisID && ldi.DialDefined == thisDD)
                        {
                            objLDI = ldi;
                            break;
                        }
                    }

                    if (objLDI == null) { throw new NullReferenceException("LanguageDependentInformation is null"); }

                    if (thisLangID == langID)
                    {
                        objLDI.Content = content;
                    }
                    else
                    {
                        objLDI.Translations.Add(thisLangID, content);
                    }

                }
            }

            return lstLDI;
        }

        /// <summary>
        /// Gets the lamp type list.
        /// </summary>
        /// <param name="langID">The lang ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns></returns>
        public List<LanguageDependentInformation> GetLampTypeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.DCLampType);
            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("LDITypeID", OleDbType.Integer, (int)LanguageDependentInfoTypes.Description);
            oleDbCmdParamColl.Add(param1);
            oleDbCmdParamColl.Add(param2);
            oleDbCmdParamColl.Add(param3);
            oleDbCmdParamColl.Add(param4);
            // Only DialDefined Description texts in langID for DesignCriterion nodes of the
            // DCLampType subtype are selected; a lamp type without such a text is left out.
            DataTable data = this.ExecuteDBQuery("SELECT Node.ID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content\r\n            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID\r\n            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDITypeID:]",
                oleDbCmdParamColl,
                transaction);

            // The list always starts with a placeholder entry, with ID and Tag -1 and the
            // NotAssigned resource text, so a caller gets one item even when no lamp type matches.
            List<LanguageDependentInformation> lampTypes = new List<LanguageDependentInformation>();
            LanguageDependentInformation objLDITemp = new LanguageDependentInformation();
            objLDITemp.Content = Resource1.NotAssigned;
            objLDITemp.ID = -1;
            objLDITemp.Tag = -1;
            lampTypes.Add(objLDITemp);

            int numRows = data.Rows.Count;
            if (numRows > 0)
            {
                for (int i = 0; i < numRows; i++)
                {
                    int ldiID = Convert.ToInt32(data.Rows[i]["LangDepInfoID"]);
                    string content = (string)data.Rows[i]["Content"];
                    // ID holds the text's own ID, and Tag holds the design criterion node the text
                    // belongs to.
                    int id = Convert.ToInt32(data.Rows[i]["ID"]);
                    LanguageDependentInformation objLDI = new LanguageDependentInformation();
                    objLDI.ID = ldiID;
                    objLDI.Content = content;
                    objLDI.Tag = id;
                    lampTypes.Add(objLDI);
                }
            }

            return lampTypes;
        }

        /// <summary>
        /// Gets the mounting type list.
        /// </summary>
        /// <param name="langID">The lang ID.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns></returns>
        public List<Item> GetMountingTypeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDbCmdParamColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            oleDbCmdParamColl.Add(param1);

            // Joins each mounting type mapping to its text; mappings without a text in langID are
            // not returned, and no rows gives an empty list.
            DataTable data = this.ExecuteDBQuery("SELECT MountingTypeMapping.ID, Content, RalnerenID FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:]",
                oleDbCmdParamColl,
                transaction);

            List<Item> mountingTypes = new List<Item>();
            int numRows = data.Rows.Count;
            for (int i = 0; i < numRows; i++)
            {
                // Each Item gets the mapping ID, the text in langID and the stored RalnerenID; a
                // null RalnerenID would make Convert.ToInt32 throw.
                int id = Convert.ToInt32(data.Rows[i]["ID"]);
                string content = (string)data.Rows[i]["Content"];
                int ralnerenID = Convert.ToInt32(data.Rows[i]["RalnerenID"]);
                Item objItem = new Item(id, content, ralnerenID);
                mountingTypes.Add(objItem);
            }

            return mountingTypes;
        }
    }
}
