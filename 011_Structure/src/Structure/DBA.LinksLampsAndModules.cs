/*
 * Reads and writes catalogue data through the partial DBA class: mounting types with their
 * translated names, 3D shape labels, lamp colours, lamp lists and module lists. It also creates
 * parent/child link rows in whichever link table fits the pair of tables involved. Every query
 * goes through ExecuteDBQuery or ExecuteDBNonQuery, which take a parameter collection whose names
 * match the [Name:] placeholders in the SQL text. The lamp and module lists share one pattern.
 * They run an aggregate query, reset the Used count of nodes whose only link comes from one fixed
 * parent, and then drop rows for nodes whose status information marks them deleted.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

using Dial.Data.OleDatabases;

namespace Structure
{
    public partial class DBA
    {
        #region Mounting Types

        /// <summary>
        /// Returns one Item per mounting type found under language 0. The tag is {RalnerenID,
        /// DialDefined}, and the name is replaced by the langID translation when a non-empty one
        /// exists with the same ID and DialDefined.
        /// </summary>
        public List<Item> GetMountingTypeListExtended(int langID, bool transaction)
        {
            List<Item> resultList = new List<Item>();

            // The requested-language rows are only a lookup of overriding names; the same SQL is
            // reused below with language 0 to decide which mounting types exist.
            string qry = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.DialDefined " +
                "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID " +
                "WHERE LanguageDependentInfo.LanguageID = [LangID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            qryParamCollection.Add(langIDParam);

            DataTable mountingTypeMapping = this.ExecuteDBQuery(qry, qryParamCollection, transaction);

            // Language 0 drives the result, so a mounting type whose name exists only in langID
            // and not in language 0 is not returned.
            qry = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.DialDefined " +
                "FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID " +
                "WHERE LanguageDependentInfo.LanguageID = [LangID:]";
            qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, 0);
            qryParamCollection.Add(langIDParam);

            DataTable primaryTable = this.ExecuteDBQuery(qry, qryParamCollection, transaction);

            // The override search is a nested scan, primary rows × secondary rows, with no index,
            // which is fine for small mapping tables.
            int primaryRows = primaryTable.Rows.Count;
            int secondaryRows = mountingTypeMapping.Rows.Count;

            for (int i = 0; i < primaryRows; i++)
            {
                int id = Convert.ToInt32(primaryTable.Rows[i]["ID"]);
                string name = (string)primaryTable.Rows[i]["Content"];
                int dialDefined = Convert.ToInt32(primaryTable.Rows[i]["DialDefined"]);
                int id1, dialDefined1;
                string name1;

                for (int j = 0; j < secondaryRows; j++)
                {
                    id1 = Convert.ToInt32(mountingTypeMapping.Rows[j]["ID"]);
                    dialDefined1 = Convert.ToInt32(mountingTypeMapping.Rows[j]["DialDefined"]);

                    // A match needs both ID and DialDefined to agree, because the same ID can
                    // appear under different DialDefined values. DBNull content is skipped before
                    // the string cast, which would otherwise throw.
                    if (id1 == id && dialDefined1 == dialDefined && mountingTypeMapping.Rows[j]["Content"] != System.DBNull.Value)
                    {
                        name1 = (string)mountingTypeMapping.Rows[j]["Content"];

                        // An empty translation does not override. Example: primary row ID 5,
                        // DialDefined 1, Content "A", and langID row ID 5, DialDefined 1, Content
                        // "" gives the name "A"; with Content "B" it gives "B" and stops at the
                        // first such match.
                        if (!String.IsNullOrEmpty(name1))
                        {
                            name = name1;
                            break;
                        }
                    }
                }

                int ralnerenID = Convert.ToInt32(primaryTable.Rows[i]["RalnerenID"]);

                // The two-element int array carries RalnerenID first and DialDefined second, so
                // callers read the tag by position.
                Item mountingType = new Item(id, name, new int[2] { ralnerenID, dialDefined });
                resultList.Add(mountingType);
            }

            return resultList;
        }

        /// <summary>
        /// Adds a mounting type as three writes in order: a name entry in LanguageDependentInfo, a
        /// link from node 3 to that entry, and a MountingTypeMapping row referencing it. It returns
        /// false without adding anything if an identical name entry already exists, or false if the
        /// mapping insert does not affect exactly one row.
        /// </summary>
        public bool SaveNewMountingType(string mountingTypeName, int ralnerenMountingType, int dialDefined, int langID, bool transaction)
        {
            // Begin/rollback/end are issued only when transaction is true, so with false the
            // earlier writes remain even when false is returned later.
            if (transaction) this.BeginTransaction();

            LanguageDependentInformation ldi = new LanguageDependentInformation();
            ldi.Content = mountingTypeName;
            ldi.InformationTypeID = 8; // name
            // The name entry always gets DialDefined 1, whatever dialDefined value is passed; the
            // parameter only affects the mapping row and its ID.
            ldi.DialDefined = 1;
            ldi.LangID = langID;

            // A result of -1 means no matching entry was found; any other value is treated as a
            // duplicate name and aborts before anything is written.
            int existingID = this.CheckLanguageDependentInformationInDB(ldi, transaction);

            if (existingID == -1)
            {
                // The new entry takes the next free ID of LanguageDependentInfo, and that same ID
                // is then used for the link and for the mapping's LanguageDependentInfoID.
                existingID = this.GetNextFreeID("LanguageDependentInfo", transaction);
                ldi.ID = existingID;
                this.SaveLanguageDependentInformation(ldi);
            }
            else
            {
                if (transaction) this.RollBackTransaction();
                return false;
            }

            // The link from node 3 is created only if absent, so a repeated call does not add a
            // second link row; CreateLink throws if its insert fails.
            if (!this.CheckLinkInDB(3, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo, transaction))
            {
                this.CreateLink(3, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo);
            }

            // The mapping ID comes from GetNextFreeID with dialDefined as an extra argument,
            // unlike the two-argument call used for the name entry.
            int id = this.GetNextFreeID("MountingTypeMapping", dialDefined, transaction);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("ID", System.Data.OleDb.OleDbType.Integer, id);
            OleDatabaseCommandParameter ralnerenIDParam = new OleDatabaseCommandParameter("RalnerenID", System.Data.OleDb.OleDbType.Integer, ralnerenMountingType);
            OleDatabaseCommandParameter ldiIDParam = new OleDatabaseCommandParameter("LanguageDependentInfoID", System.Data.OleDb.OleDbType.Integer, ldi.ID);
            OleDatabaseCommandParameter dialDefinedParam = new OleDatabaseCommandParameter("DialDefined", System.Data.OleDb.OleDbType.Integer, dialDefined);

            qryParamCollection.Add(idParam);
            qryParamCollection.Add(ralnerenIDParam);
            qryParamCollection.Add(ldiIDParam);
            qryParamCollection.Add(dialDefinedParam);

            // Any affected-row count other than 1 rolls back (when a transaction was started) and
            // reports failure instead of throwing.
            if (this.ExecuteDBNonQuery("INSERT INTO MountingTypeMapping (ID, RalnerenID, LanguageDependentInfoID, DialDefined ) VALUES ([ID:], [RalnerenID:], [LanguageDependentInfoID:], [DialDefined:])", qryParamCollection, true) != 1)
            {
                if (transaction) this.RollBackTransaction();
                return false;
            }

            if (transaction) this.EndTransaction();
            return true;
        }

        /// <summary>
        /// Returns the Label of the first Shape3D row matching both shapeID and langID, or an empty
        /// string when none matches.
        /// </summary>
        public string GetShape3DName(int shapeID, int langID, bool transaction)
        {
            string name = String.Empty;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter shapeIDParam = new OleDatabaseCommandParameter("ShapeID", System.Data.OleDb.OleDbType.Integer, shapeID);
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);

            qryParamCollection.Add(shapeIDParam);
            qryParamCollection.Add(langIDParam);

            DataTable shapesInfo = this.ExecuteDBQuery("SELECT Label FROM Shape3D WHERE ID=[ShapeID:] AND LanguageID=[LangID:] ", qryParamCollection, transaction);
            int rows = shapesInfo.Rows.Count;

            if (rows > 0)
            {
                name = (string)shapesInfo.Rows[0]["Label"];
            }

            return name;
        }

        /// <summary>
        /// Lists all 3D shapes that have a label in langID, ordered by ID, as Items of (ID, Label);
        /// an empty table gives an empty list.
        /// </summary>
        public List<Item> GetShapeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            qryParamCollection.Add(langIDParam);

            DataTable shapesInfo = this.ExecuteDBQuery("SELECT ID, Label FROM Shape3D WHERE LanguageID=[LangID:] ORDER BY ID", qryParamCollection, transaction);
            List<Item> returnList = new List<Item>();
            int rows = shapesInfo.Rows.Count;

            for (int i = 0; i < rows; i++)
            {
                int id = Convert.ToInt32(shapesInfo.Rows[i]["ID"]);
                string name = (string)shapesInfo.Rows[i]["Label"];
                Item item = new Item(id, name);
                returnList.Add(item);
            }

            return returnList;
        }

        #endregion

        #region Linking Methods

        /// <summary>
        /// Shortcut that always passes true for transaction to the full overload.
        /// </summary>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo)
        {
            this.CreateLink(parentId, parentTable, childId, childTable, sortNo, true);
        }

        /// <summary>
        /// Shortcut using SortNo 0 and transaction true.
        /// </summary>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable)
        {
            this.CreateLink(parentId, parentTable, childId, childTable, 0, true);
        }

        /// <summary>
        /// Links every parent node to every child in childTableName, skipping pairs already linked;
        /// for example 2 parents and 3 children give up to 6 new links. An empty list on either
        /// side creates nothing.
        /// </summary>
        public void CreateLinks(List<int> parentIDs, List<int> childIDs, TableNames childTableName, bool transaction)
        {
            foreach (int parentID in parentIDs)
            {
                foreach(int childID in childIDs)
                {
                    if (!this.CheckLinkInDB(parentID, TableNames.Node, childID, childTableName, transaction))
                    {
                        this.CreateLink(parentID, TableNames.Node, childID, childTableName, 0, transaction);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the target table from the table pair and inserts one row, throwing if the insert
        /// does not affect exactly one row. A non-Node parent is allowed only with a
        /// LanguageDependentInfo child and goes to PropertyTranslation. A Node parent goes to
        /// InformationLink, LanguageDependentInfoLink or NodeLink by child table, and any other
        /// child table goes to the generic Link table.
        /// </summary>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo, bool transaction)
        {
            string sqlString;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection;
            OleDatabaseCommandParameter parentTableParam;
            OleDatabaseCommandParameter parentIDParam;
            OleDatabaseCommandParameter childIDParam;
            OleDatabaseCommandParameter sortNoParam;

            // The enum value of childTable is stored in Link.ChildTableNameID only in the default
            // branch; the dedicated link tables imply the child table themselves.
            int childTableNameID = (int)childTable;

            if (parentTable != TableNames.Node)
            {
                if (childTable != TableNames.LanguageDependentInfo)
                {
                    // Any non-Node parent paired with a child other than LanguageDependentInfo has
                    // no target table, so it throws before touching the database.
                    throw new Exception("Invalid parent table.");
                }

                sqlString = "INSERT INTO PropertyTranslation (ParentTableID, ParentID, LanguageDependentInfoID, SortNo) VALUES ([ParentTable:], [ParentID:], [ChildID:], [SortNo:])";

                qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                // PropertyTranslation records which table the parent belongs to through the
                // integer value of the parentTable enum, since ParentID alone is ambiguous there.
                parentTableParam = new OleDatabaseCommandParameter("ParentTable", System.Data.OleDb.OleDbType.Integer, (int)parentTable);
                parentIDParam = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentId);
                childIDParam = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childId);
                sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, sortNo);

                qryParamCollection.Add(parentTableParam);
                qryParamCollection.Add(parentIDParam);
                qryParamCollection.Add(childIDParam);
                qryParamCollection.Add(sortNoParam);
            }
            else
            {
                switch (childTable)
                {
                    case TableNames.Information:
                        {
                            sqlString = "INSERT INTO InformationLink (ParentID, ChildID, SortNo) VALUES ([ParentID:], [ChildID:], [SortNo:])";

                            qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            parentIDParam = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentId);
                            childIDParam = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childId);
                            sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, sortNo);

                            qryParamCollection.Add(parentIDParam);
                            qryParamCollection.Add(childIDParam);
                            qryParamCollection.Add(sortNoParam);

                            break;
                        }
                    case TableNames.LanguageDependentInfo:
                        {
                            sqlString = "INSERT INTO LanguageDependentInfoLink (ParentID, ChildID, SortNo) VALUES ([ParentID:], [ChildID:], [SortNo:])";

                            qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            parentIDParam = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentId);
                            childIDParam = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childId);
                            sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, sortNo);

                            qryParamCollection.Add(parentIDParam);
                            qryParamCollection.Add(childIDParam);
                            qryParamCollection.Add(sortNoParam);

                            break;
                        }
                    case TableNames.Node:
                        {
                            sqlString = "INSERT INTO NodeLink (ParentID, ChildID, SortNo) VALUES ([ParentID:], [ChildID:], [SortNo:])";

                            qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            parentIDParam = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentId);
                            childIDParam = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childId);
                            sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, sortNo);

                            qryParamCollection.Add(parentIDParam);
                            qryParamCollection.Add(childIDParam);
                            qryParamCollection.Add(sortNoParam);

                            break;
                        }
                    default:
                        {
                            // The generic Link table needs ChildTableNameID because its ChildID
                            // can point into any table not covered by the cases above.
                            sqlString = "INSERT INTO Link (ParentID, ChildID, ChildTableNameID, SortNo) VALUES ([ParentID:], [ChildID:], [ChildTableID:], [SortNo:])";

                            qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            parentIDParam = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentId);
                            childIDParam = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childId);
                            OleDatabaseCommandParameter childTableIDParam = new OleDatabaseCommandParameter("ChildTableID", System.Data.OleDb.OleDbType.Integer, childTableNameID);
                            sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, sortNo);

                            qryParamCollection.Add(parentIDParam);
                            qryParamCollection.Add(childIDParam);
                            qryParamCollection.Add(childTableIDParam);
                            qryParamCollection.Add(sortNoParam);

                            break;
                        }
                }
            }

            // A count other than 1 throws rather than returning a flag, unlike
            // SaveNewMountingType, so callers that began a transaction must handle the exception
            // themselves.
            if (this.ExecuteDBNonQuery(sqlString, qryParamCollection, transaction) != 1)
            {
                throw new Exception("Failed to create link.");
            }
        }

        #endregion 

        #region LED Methods

        /// <summary>
        /// Returns the LampColor text in langID linked to the node id through
        /// LanguageDependentInfoLink, or an empty string if there is none; only the first matching
        /// row is used.
        /// </summary>
        public string GetLampColor(int id, int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, id);
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);

            qryParamCollection.Add(nodeIDParam);
            qryParamCollection.Add(langIDParam);

            // The info type is chosen by its Label "LampColor" with DialDefined 1, joined on both
            // ID and DialDefined, because type IDs are only unique together with DialDefined.
            DataTable lampData = this.ExecuteDBQuery(@"SELECT LanguageDependentInfo.Content AS LampColor
			FROM (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN (LanguageDependentInfoType INNER JOIN LanguageDependentInfo ON (LanguageDependentInfoType.DialDefined = LanguageDependentInfo.DialDefined) AND (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID)) ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
			WHERE (((LanguageDependentInfoType.Label)=""LampColor"") AND ((LanguageDependentInfoType.DialDefined)=1) AND ((Node.ID)=[NodeID:]) AND ((LanguageDependentInfo.LanguageID)=[LangID:]))", qryParamCollection, transaction);

            int rows = lampData.Rows.Count;
            string lampColor = String.Empty;

            if (rows > 0)
            {
                lampColor = (string)lampData.Rows[0]["LampColor"];
            }

            return lampColor;
        }

        #endregion

        #region Lamps Methods

        /// <summary>
        /// Returns one row per lamp node in langID with its LampData fields and a Used count of its
        /// parent links. Used is lowered to 0 where the single link comes from node 0, and nodes
        /// flagged deleted are removed.
        /// </summary>
        public DataTable GetLampList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            qryParamCollection.Add(langIDParam);

            // Used counts NodeLink rows where the lamp node is the child. Because NodeLink is
            // inner-joined, lamp nodes with no parent link at all do not appear. The name is
            // grouped as Left(Content, 65000), so the Name column is that truncated text.
            DataTable lampData = this.ExecuteDBQuery(@"SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType
			FROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.DialDefined = LanguageDependentInfo.DialDefined)
			GROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType
			HAVING (((LanguageDependentInfo.DialDefined)=1) AND ((LanguageDependentInfoType.[Label])=""Name"") AND ((TableName.Content)=""LampData"") AND ((NodeType.[Label])=""Geometry"") AND ((NodeSubType.[Label])=""Lamp"") AND ((LanguageDependentInfo.LanguageID)=[LangID:]))", qryParamCollection, transaction);

            // Column order matters later: Name, Power and Used are the first three columns, so
            // Used sits at index 2 in ItemArray.
            int rows = lampData.Rows.Count;

            // which nodes are linked to the root node
            List<int> rootLinkedNodes = new List<int>();

            for (int i = 0; i < rows; i++)
            {
                int id = Convert.ToInt32(lampData.Rows[i]["ID"]);
                int used = Convert.ToInt32(lampData.Rows[i]["Used"]);

                // Only nodes with exactly one parent link can be linked to node 0 alone; nodes
                // with several links keep their count.
                if (used == 1)
                {
                    rootLinkedNodes.Add(id);
                }
            }

            // which nodes are linked to a node but aren't linked to the root node
            if (rootLinkedNodes.Count > 0)
            {
                // Builds a comma list from the integer IDs for the IN clause, for example ids 12
                // and 40 give "12,40"; the trailing comma is trimmed. The block is skipped when
                // the list is empty, so the IN clause is never empty.
                string sqlRootLinkedNodes = String.Empty;

                foreach (int id in rootLinkedNodes)
                {
                    sqlRootLinkedNodes = sqlRootLinkedNodes + id + ",";
                }

                sqlRootLinkedNodes = sqlRootLinkedNodes.TrimEnd(',');

                // Any returned ID is a node whose one link comes from parent 0, and its Used is
                // then set to 0.
                DataTable parentChildTable =
                    this.ExecuteDBQuery(
                    @"SELECT NodeLink.ChildID AS ID
            			FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
            			WHERE ((NodeLink.ParentID=0) AND (NodeLink.ChildID In (" + sqlRootLinkedNodes + ")))", null, transaction);

                int parentChildTableRows = parentChildTable.Rows.Count;

                for (int i = 0; i < parentChildTableRows; i++)
                {
                    int id = Convert.ToInt32(parentChildTable.Rows[i]["ID"]);

                    foreach (DataRow row in lampData.Rows)
                    {
                        if (Convert.ToInt32(row["ID"]) == id)
                        {
                            object[] items = row.ItemArray;
                            // ItemArray returns a copy, so the edited array must be assigned back
                            // for the row to change; index 2 is the Used column.
                            items[2] = 0; // set [Used] to 0
                            row.ItemArray = items;
                        }
                    }
                }
            }

            // which nodes are flagged as DELETED
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> deletionQryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoTypeParam = new OleDatabaseCommandParameter("InfoType", System.Data.OleDb.OleDbType.Integer, (int)InfoTypes.Status);
            // Information.Content is text, so the Deleted status is compared as the decimal string
            // of the StatusInfo.Deleted enum value.
            OleDatabaseCommandParameter statusDeletedIParam = new OleDatabaseCommandParameter("StatusDeleted", System.Data.OleDb.OleDbType.VarWChar, Convert.ToString((int)StatusInfo.Deleted));

            deletionQryParamCollection.Add(infoTypeParam);
            deletionQryParamCollection.Add(statusDeletedIParam);

            // InformationLink.ParentID is the node carrying the status, so these IDs are compared
            // with the lamp node IDs.
            DataTable deletedNodes =
                this.ExecuteDBQuery(
                @"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", deletionQryParamCollection, transaction);

            // Matching rows are gathered first and removed afterwards, because removing rows from
            // lampData.Rows while it is being enumerated would end the foreach with an exception.
            List<DataRow> rowsToRemove = new List<DataRow>();

            foreach (DataRow row in lampData.Rows)
            {
                foreach (DataRow row1 in deletedNodes.Rows)
                {
                    // If the [ID] of lampData is the same with a row [ID] from deletedNodes mark if for deletion.
                    if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(row1["ID"]))
                    {
                        rowsToRemove.Add(row);
                        break;
                    }
                }
            }

            // Delete all marked rows.
            foreach (DataRow row in rowsToRemove)
            {
                lampData.Rows.Remove(row);
            }

            return lampData;
        }

        #endregion

        #region Modules Methods

        /// <summary>
        /// Filters the full module list down to the given node IDs, keeping the order of nodeIds. A
        /// duplicated ID adds its rows twice, an ID with no module adds nothing, and an empty list
        /// returns an empty table with the same columns.
        /// </summary>
        public DataTable GetModuleList(int langID, List<int> nodeIds, bool transaction)
        {
            DataTable fullModuleList = this.GetModuleList(langID, transaction);
            // Clone copies only the column schema, so rows are added afterwards from each source
            // row's values.
            DataTable resultsList = fullModuleList.Clone();

            if (nodeIds.Count > 0)
            {
                foreach (int nodeID in nodeIds)
                {
                    foreach (DataRow row in fullModuleList.Rows)
                    {
                        if (Convert.ToInt32(row["ID"]) == nodeID)
                        {
                            // Rows.Add(ItemArray) makes a new row in resultsList; a DataRow cannot
                            // be added directly to a second table while it belongs to the first.
                            resultsList.Rows.Add(row.ItemArray);
                        }
                    }
                }
            }

            return resultsList;
        }

        /// <summary>
        /// Returns module nodes (NodeTypes.Module, subtype none) named in langID with a Used count
        /// of their parent links. Used is reset for nodes whose single link is from node 3, and
        /// nodes flagged deleted are removed.
        /// </summary>
        public DataTable GetModuleList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> qryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeTypeIDParam = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Module);
            OleDatabaseCommandParameter nodeSubTypeIDParam = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeSubTypes.none);
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            // The name entry is selected by its LanguageDependentInfoTypes.Name value and
            // DialDefined 1, so other language entries linked to the node are left out.
            OleDatabaseCommandParameter ldiTypeParam = new OleDatabaseCommandParameter("LDIType", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);

            qryParamCollection.Add(nodeTypeIDParam);
            qryParamCollection.Add(nodeSubTypeIDParam);
            qryParamCollection.Add(langIDParam);
            qryParamCollection.Add(ldiTypeParam);

            // Fetch Modules Data

            DataTable modulesData = this.ExecuteDBQuery(
                @"SELECT Node.ID, LEFT(LanguageDependentInfo.Content, 65000) AS Name, Count(NodeLink.ChildID) AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, LEFT(LanguageDependentInfo.Content, 65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", qryParamCollection, transaction);

            // Columns are ID, Name, Used, so Used is at index 2 below. The RIGHT JOIN to NodeLink
            // keeps modules with no parent link, and Count of a null ChildID gives them Used 0.
            int rows = modulesData.Rows.Count;

            // which nodes are linked to the root node
            List<int> rootLinkedNodes = new List<int>();

            for (int i = 0; i < rows; i++)
            {
                int id = Convert.ToInt32(modulesData.Rows[i]["ID"]);
                int used = Convert.ToInt32(modulesData.Rows[i]["Used"]);

                // As in GetLampList, only single-link nodes are checked against the fixed parent.
                if (used == 1)
                {
                    rootLinkedNodes.Add(id);
                }
            }

            // which nodes are linked to a node but aren't linked to the root node
            if (rootLinkedNodes.Count > 0)
            {
                // Same ID list construction as in GetLampList; the query below tests parent 3
                // rather than parent 0.
                string sqlRootLinkedNodes = String.Empty;

                foreach (int id in rootLinkedNodes)
                {
                    sqlRootLinkedNodes = sqlRootLinkedNodes + id + ",";
                }

                sqlRootLinkedNodes = sqlRootLinkedNodes.TrimEnd(',');

                DataTable parentChildTable =
                    this.ExecuteDBQuery(
                    @"SELECT NodeLink.ChildID AS ID
            			FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
            			WHERE ((NodeLink.ParentID=3) AND (NodeLink.ChildID In (" + sqlRootLinkedNodes + ")))", null, transaction);

                int parentChildTableRows = parentChildTable.Rows.Count;

                for (int i = 0; i < parentChildTableRows; i++)
                {
                    int id = Convert.ToInt32(parentChildTable.Rows[i]["ID"]);

                    foreach (DataRow row in modulesData.Rows)
                    {
                        if (Convert.ToInt32(row["ID"]) == id)
                        {
                            object[] items = row.ItemArray;
                            // The changed array is assigned back because ItemArray hands out a
                            // copy.
                            items[2] = 0; // set [Used] to 0
                            row.ItemArray = items;
                        }
                    }
                }
            }

            // which nodes are flagged as DELETED
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> deletionQryParamCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoTypeParam = new OleDatabaseCommandParameter("InfoType", System.Data.OleDb.OleDbType.Integer, (int)InfoTypes.Status);
            // The same deletion lookup as in GetLampList: Status information whose text equals the
            // Deleted enum value as a string.
            OleDatabaseCommandParameter statusDeletedIParam = new OleDatabaseCommandParameter("StatusDeleted", System.Data.OleDb.OleDbType.VarWChar, Convert.ToString((int)StatusInfo.Deleted));

            deletionQryParamCollection.Add(infoTypeParam);
            deletionQryParamCollection.Add(statusDeletedIParam);

            DataTable deletedNodes =
                this.ExecuteDBQuery(
                @"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", deletionQryParamCollection, transaction);

            // Rows to drop are collected before removal so the enumeration of modulesData.Rows is
            // not changed mid-loop.
            List<DataRow> rowsToRemove = new List<DataRow>();

            foreach (DataRow row in modulesData.Rows)
            {
                foreach (DataRow row1 in deletedNodes.Rows)
                {
                    // If the [ID] of modulesData is the same with a row [ID] from deletedNodes mark if for deletion.
                    if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(row1["ID"]))
                    {
                        rowsToRemove.Add(row);
                        break;
                    }
                }
            }

            // Delete all marked rows.
            foreach (DataRow row in rowsToRemove)
            {
                modulesData.Rows.Remove(row);
            }

            // The returned table keeps the adjusted Used values in memory only; nothing is written
            // back to the database.
            return modulesData;
        }

        #endregion // Modules Methods
    }
}
