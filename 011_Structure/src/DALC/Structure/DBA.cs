/*
 * Deletes and reads the parts of a tree of rows kept in Node, NodeLink, Link and typed detail
 * tables, and rebuilds lamps, photometry files, mountings, templates, geometries and whole
 * articles from them. Every statement goes through ExecuteDBQuery or ExecuteDBNonQuery, and the
 * bool transaction argument tells those helpers whether a transaction opened by BeginTransaction
 * is already running. DeleteLamp, UndeleteLamp(int) and GetSimpleLuminaire open their own
 * transaction, pass true to each nested call, and then either commit with EndTransaction or roll
 * back on failure. GetSimpleLuminaire assembles an article from the other getters in this class
 * and can keep results in the catalogue caches.
 */
namespace Structure
{
    using System;
    using System.IO;
    using System.Data;
    using System.Reflection;
    using System.Collections.Generic;

    using Dial.IO;
    using Dial.Data;
    using Dial.Security.Cryptography;

    using Dial.Ralneren;
    using Dial.Ralneren.UnifiedLuminaireData;
    using Dial.Ralneren.LuminaireDataTools;

    using System.Data.OleDb;
    using Dial.Data.OleDatabases;

    public partial class DBA
    {
        /// <summary>
        /// Delete all subnodes from the given parent node
        /// </summary>
        /// <param name="parentID">the id of the parent node</param>
        public void DeleteSubNodes(int parentID, bool transaction)
        {
            // Only the SQL dialect depends on DBMSType: the Access form deletes through the join
            // with DISTINCTROW, the SQL Server form names the target table before FROM, and every
            // other type falls through to the USING form. All three remove the Node rows whose ID
            // is the ChildID of a NodeLink row with this parent. Only direct children are removed,
            // and the NodeLink rows stay, so this must run before DeleteSubNodeLinks; run
            // afterwards, the join would find no links and delete nothing.
            String sql;
            if(DBMSType == DatabaseTypes.MSAccess)
            {
                sql = @"DELETE DISTINCTROW Node.* FROM NodeLink INNER JOIN Node ON NodeLink.ChildID = Node.ID WHERE NodeLink.ParentID=[ParentID:]";
            }
            else if(DBMSType == DatabaseTypes.MSSQL)
            {
                sql = @"DELETE Node FROM NodeLink INNER JOIN Node ON NodeLink.ChildID = Node.ID WHERE NodeLink.ParentID=[ParentID:]";
            }
            else
            {
                sql = @"DELETE FROM Node USING NodeLink WHERE Node.ID = NodeLink.ChildID AND NodeLink.ParentID=[ParentID:]";
            }

            // A single parameter named ParentID carries the value for the [ParentID:] placeholder
            // in whichever statement was chosen above, so the ID is bound as a parameter rather
            // than pasted into the SQL text.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parentIDCP = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
            parameters.Add(parentIDCP);

            this.ExecuteDBNonQuery(sql, parameters, transaction);
        }

        /// <summary>
        /// Delete all nodelinks with the given child id
        /// </summary>
        /// <param name="childID">the id used to delete the nodelinks</param>
        public void DeleteNodeLinks(int childID, bool transaction)
        {
            // Removes every NodeLink row in which this node is the child, which detaches it from
            // all of its parents. The Node row and the node's links to its own children stay in
            // place.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childID);
            parameters.Add(childIDCP);

            this.ExecuteDBNonQuery(@"DELETE FROM NodeLink WHERE ChildID=[ChildID:]", parameters, transaction);
        }

        /// <summary>
        /// Delete all subnodelinks with the given parent id
        /// </summary>
        /// <param name="parentID">the id used to delete the nodelinks</param>
        public void DeleteSubNodeLinks(int parentID, bool transaction)
        {
            // Counterpart of DeleteNodeLinks on the parent side: it removes the links from this
            // node to all of its direct children but leaves the child Node rows, so call
            // DeleteSubNodes first if the children should go as well.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parentIDCP = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
            parameters.Add(parentIDCP);

            this.ExecuteDBNonQuery(@"DELETE FROM NodeLink WHERE ParentID=[ParentID:]", parameters, transaction);
        }

        /// <summary>
        /// Delete the given lamp and all nodelinks pointing to the lamp
        /// </summary>
        /// <param name="nodeID">the id of the lamp to delete</param>
        /// <param name="removeLinks">indicator if existing nodelinks should be removed</param>
        /// <returns>the state of the deletion (successful or not)</returns>
        public bool DeleteLamp(int nodeID, bool removeLinks)
        {
            // The lamp's Node row is never removed. Deleting means linking the node to a shared
            // marker Information record and, if asked, dropping its parent links. Every step runs
            // in the one transaction opened here, which is why each nested call receives true.
            this.BeginTransaction();
            try
            {
                // first get the no photometry info
                Information info = new Information();
                // The marker record is identified by this exact combination of content "0",
                // DialDefined 1 and InformationTypeID 8. Both UndeleteLamp overloads look it up
                // with the same values, so a change here has to be mirrored there.
                info.Content = 0.ToString();
                info.DialDefined = 1;
                info.InformationTypeID = 8;
                // A result of -1 means no matching record exists, as the branch below shows; the
                // result is copied into info.ID in either case.
                int foundInformID = this.CheckInformationInDB(info, true);

                info.ID = foundInformID;
                // On the first delete in a database the marker record is created once, under the
                // next free Information ID, and every later delete reuses it.
                if (foundInformID == -1)
                {
                    info.ID = this.GetNextFreeID("Information", true);
                    this.SaveInformation(info);
                }

                // create link to no photometry, if no link already exists
                if (!this.CheckLinkInDB(nodeID, TableNames.Node, info.ID, TableNames.Information, true))
                {
                    this.CreateLink(nodeID, TableNames.Node, info.ID, TableNames.Information);
                }

                // cleanup node links
                if (removeLinks)
                {
                    // delete all the links
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
                    parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                    OleDatabaseCommandParameter childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, nodeID);
                    parameters.Add(childIDCP);

                    this.ExecuteDBNonQuery(@"DELETE FROM NodeLink WHERE ChildID=[ChildID:]", parameters, true);
                }

                // The commit happens only after every step has succeeded. Any exception above goes
                // to the catch, which writes the failing method and message to the console, rolls
                // back, and returns false without rethrowing.
                this.EndTransaction();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.TargetSite + ": " + e.Message);
                this.RollBackTransaction();
                return false;
            }
        }

        /// <summary>
        /// Undelete the given lamp by checking the no photometry info
        /// </summary>
        /// <param name="nodeID">the id of the lamp to undelete</param>
        /// <returns>the state of the undeletion (successful or not)</returns>
        public bool UndeleteLamp(int nodeID)
        {
            // Reverses only the marker link that DeleteLamp sets; NodeLink rows removed with
            // removeLinks are not restored. The method runs in its own transaction and, on any
            // exception, rolls back and returns false.
            this.BeginTransaction();
            try
            {
                // first get the no photometry info
                Information info = new Information();
                info.Content = 0.ToString();
                info.DialDefined = 1;
                info.InformationTypeID = 8;
                // The marker record is found by the same three values DeleteLamp uses. Its ID goes
                // straight to DeleteLink, and that includes -1 when no such record exists.
                int outInfoID = this.CheckInformationInDB(info, true);

                // remove the no photometry link from the lamp
                this.DeleteLink(nodeID, outInfoID, TableNames.Information, true);
               

                this.EndTransaction();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.TargetSite + ": " + e.Message);
                this.RollBackTransaction();
                return false;
            }
        }

        /// <summary>
        /// Undelete the given lamp by checking the no photometry info
        /// </summary>
        /// <param name="nodeID">the id of the lamp to undelete</param>
        /// <returns>the state of the undeletion (successful or not)</returns>
        public bool UndeleteLamp(int nodeID, bool transaction)
        {
            // Does the same work as UndeleteLamp(int) but inside the caller's transaction state.
            // It never begins, commits or rolls back a transaction, and it turns any exception
            // into false, so rolling back is left to the caller.
            try
            {
                // first get the no photometry info
                Information info = new Information();
                info.Content = 0.ToString();
                info.DialDefined = 1;
                info.InformationTypeID = 8;
                int outInfoID = this.CheckInformationInDB(info, transaction);

                // remove the no photometry link from the lamp
                this.DeleteLink(nodeID, outInfoID, TableNames.Information, transaction);
               return true;
            }
            catch
            {
                return false;
            }
        }


        
        public void DeleteInformation(List<int> infoIDs, bool transaction)	
        {
            // Builds a comma-separated list of the IDs and deletes them all in one statement. For
            // {4, 7, 9} the loop gives "4,7,9,", TrimEnd leaves "4,7,9", and the statement becomes
            // DELETE FROM Information WHERE ID In (4,7,9). An empty list leaves an empty string,
            // and the method returns without running anything.
            string infoIDSln = string.Empty;
            foreach (int id in infoIDs)
            {
                infoIDSln += id + ",";
            }
            infoIDSln = infoIDSln.TrimEnd(',');
            if (infoIDSln == String.Empty)
            {
                return;
            }

            // The table name is the enum member's name as returned by ToString, so the TableNames
            // member and the database table have to be spelled alike.
            string sql = @"DELETE FROM " + TableNames.Information.ToString() + " WHERE ID In (" + infoIDSln + ")";

            this.ExecuteDBNonQuery(sql, null, transaction);
        }


        public void DeleteLampMF(List<int> lampMFIDs, bool transaction)
        {
            // Uses the same comma-list delete as DeleteInformation, against LampMF. An empty list
            // returns before any statement is built, and a null list throws on the Count access.
            if(lampMFIDs.Count > 0)
            {
                string lightCenterIDSln = string.Empty;
                foreach (int id in lampMFIDs)
                {
                    lightCenterIDSln += id + ",";
                }
                lightCenterIDSln = lightCenterIDSln.TrimEnd(',');
                if (lightCenterIDSln == string.Empty)
                {
                    return;
                }

                string sql = @"DELETE FROM LampMF WHERE ID In (" + lightCenterIDSln + ")";

                this.ExecuteDBNonQuery(sql, null, transaction);
            }
            
        }


        public void DeleteGeometryHeightLEO(List<int> geoHeightLEOIDs, bool transaction)
        {
            // Uses the same pattern for GeometryHeightLightEmittingObject rows: for IDs {3, 5} the
            // statement is DELETE FROM GeometryHeightLightEmittingObject WHERE ID In (3,5).
            if (geoHeightLEOIDs.Count > 0)
            {
                string geoHeightLEOlEODIDSln = string.Empty;
                foreach (int id in geoHeightLEOIDs)
                {
                    geoHeightLEOlEODIDSln += id + ",";
                }
                geoHeightLEOlEODIDSln = geoHeightLEOlEODIDSln.TrimEnd(',');
                if (geoHeightLEOlEODIDSln == string.Empty)
                {
                    return;
                }

                string sql = @"DELETE FROM GeometryHeightLightEmittingObject WHERE ID In (" + geoHeightLEOlEODIDSln + ")";

                this.ExecuteDBNonQuery(sql, null, transaction);
            }

        }

        
        public void DeleteLangDepInformation(List<int> infoIDs, bool transaction)	
        {
            // Works the same as DeleteInformation, with the table name taken from
            // TableNames.LanguageDependentInfo. Only those rows are deleted; nothing here touches
            // LanguageDependentInfoLink.
            string infoIDSln = string.Empty;
            foreach (int id in infoIDs)
            {
                infoIDSln += id + ",";
            }
            infoIDSln = infoIDSln.TrimEnd(',');
            if (infoIDSln == String.Empty)
            {
                return;
            }

            string sql = @"DELETE FROM " + TableNames.LanguageDependentInfo.ToString() + " WHERE ID In (" + infoIDSln + ")";

            this.ExecuteDBNonQuery(sql, null, transaction);
        }

        /// <summary>
        /// Retrieve the photometry file for a specific lamp node
        /// </summary>
        /// <param name="lampNodeID">the lamp node id</param>
        /// <param name="langID">the id of the desired language</param>
        /// <param name="transaction">indicates if a transaction is already running</param>
        /// <returns>the lamp photometry</returns>
        public File GetLampPhotometry(int lampNodeID, int langID, bool transaction)
        {
            // One query walks from the lamp node through NodeLink to a child file node, then
            // through Link to FileName and on to FileContent. It keeps only file nodes of type 5
            // and subtype 3 whose Link child table is FileName. Only the first row is used, and
            // the method returns null when there is no row.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // query for the file with FileNode.NodeTypeID = 5 AND FileNode.NodeSubTypeID = 3 AND Link.ChildTableNameID = 26
            OleDatabaseCommandParameter fileNodeTypeCP = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, 5);
            OleDatabaseCommandParameter fileNodeSubTypeCP = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, 3);
            OleDatabaseCommandParameter lampCP = new OleDatabaseCommandParameter("LampNodeID", System.Data.OleDb.OleDbType.Integer, lampNodeID);
            // The Link filter uses the integer value of TableNames.FileName, the same convention
            // CheckLinkInDB follows in its generic Link branch.
            OleDatabaseCommandParameter tableNameIDCP = new OleDatabaseCommandParameter("TableNameID", System.Data.OleDb.OleDbType.Integer, (int)TableNames.FileName);
            parameters.Add(fileNodeTypeCP);
            parameters.Add(fileNodeSubTypeCP);
            parameters.Add(lampCP);
            parameters.Add(tableNameIDCP);

            DataTable results = this.ExecuteDBQuery(@"SELECT FileNode.ID AS FileNodeID, FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.BinaryContent, FileContent.CheckSum
			FROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN (((Node AS FileNode INNER JOIN Link ON FileNode.ID = Link.ParentID) INNER JOIN FileName ON Link.ChildID = FileName.ID) INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON NodeLink.ChildID = FileNode.ID
			WHERE (((FileNode.NodeTypeID)=[NodeTypeID:]) AND ((FileNode.NodeSubTypeID)=[NodeSubTypeID:]) AND ((Node.ID)=[LampNodeID:]) AND ((Link.ChildTableNameID)=[TableNameID:]))", parameters, transaction);

            // there should be only one photometry...
            File photometry = null;
            // The BinaryContent, CheckSum and Label columns are cast directly, so if any of them
            // is NULL it arrives as DBNull and the cast throws InvalidCastException.
            if (results.Rows.Count > 0)
            {
                int fileNodeID = Convert.ToInt32(results.Rows[0]["FileNodeID"]);
                int fileNameID = Convert.ToInt32(results.Rows[0]["FileNameID"]);
                int fileContentID = Convert.ToInt32(results.Rows[0]["FileContentID"]);
                byte[] binContent = (byte[])results.Rows[0]["BinaryContent"];
                string checkSum = (string)results.Rows[0]["CheckSum"];
                string fileName = (string)results.Rows[0]["Label"];

                // The File object is built from the raw bytes and then given the IDs of all three
                // rows: file node, FileName and FileContent. NodeType and NodeSubType repeat the
                // filter values used in the query.
                photometry = new File(binContent);
                photometry.Checksum = checkSum;
                photometry.FileNameID = fileNameID;
                photometry.FileContentID = fileContentID;
                photometry.ID = fileNodeID;
                photometry.FileName = fileName;
                photometry.NodeType = 5;
                photometry.NodeSubType = 3;

                // Information and language-dependent entries are read from the file node, not from
                // the lamp, and the language-dependent ones are filtered to langID.
                photometry.Infos = this.GetInformationList(fileNodeID, transaction);
                photometry.LangDepInfos = this.GetLanguageDependentInformationList(fileNodeID, langID, transaction);
            }

            return photometry;
        }

        /// <summary>
        /// Check if a given link is stored in the database
        /// </summary>
        /// <param name="parentID">the id of the parent</param>
        /// <param name="parentTable">the name of the table the parent belongs to</param>
        /// <param name="childID">the id of the child</param>
        /// <param name="childTable">the name of the table the child belongs to</param>
        /// <param name="transaction">indicates if a transaction is already running</param>
        /// <returns>a boolean value that indicates if the link is stored in the database</returns>
        public bool CheckLinkInDB(int parentID, TableNames parentTable, int childID, TableNames childTable, bool transaction)
        {
            // Only links whose parent is a Node are supported; any other parent table throws
            // before a query is run.
            if (parentTable != TableNames.Node)
            {
                throw new Exception("Invalid parent table.");
            }

            string sql;
            int tableNameID = (int)childTable;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The child table decides which link table is searched. Information,
            // LanguageDependentInfo and Node each have their own link table keyed by ParentID and
            // ChildID. All other tables share Link and are told apart by ChildTableNameID, which
            // holds the enum's integer value.
            switch (childTable)
            {
                case TableNames.Information:
                    sql = @"SELECT ParentID FROM InformationLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                    OleDatabaseCommandParameter parentIDCP = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
                    OleDatabaseCommandParameter childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childID);
                    parameters.Add(parentIDCP);
                    parameters.Add(childIDCP);
                    break;

                case TableNames.LanguageDependentInfo:
                    sql = @"SELECT ParentID FROM  LanguageDependentInfoLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                    parentIDCP = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
                    childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childID);
                    parameters.Add(parentIDCP);
                    parameters.Add(childIDCP);
                    break;

                case TableNames.Node:
                    sql = @"SELECT ParentID FROM  NodeLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                    parentIDCP = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
                    childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childID);
                    parameters.Add(parentIDCP);
                    parameters.Add(childIDCP);
                    break;

                default:
                    // In this branch the variable named parentIDCP carries the ChildTableNameID
                    // value and parentTableName carries ParentID. The parameters are added in the
                    // order their placeholders appear in the statement.
                    sql = @"SELECT ParentID FROM Link WHERE ChildTableNameID=[ChildTableNameID:] AND ParentID=[ParentID:] AND ChildID=[ChildID:]";
                    parentIDCP = new OleDatabaseCommandParameter("ChildTableNameID", System.Data.OleDb.OleDbType.Integer, tableNameID);
                    OleDatabaseCommandParameter parentTableName = new OleDatabaseCommandParameter("ParentID", System.Data.OleDb.OleDbType.Integer, parentID);
                    childIDCP = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, childID);
                    parameters.Add(parentIDCP);
                    parameters.Add(parentTableName);
                    parameters.Add(childIDCP);
                    break;
            }

            DataTable results = this.ExecuteDBQuery(sql, parameters, transaction);

            // Exactly one row means the link exists. Both zero rows and two or more duplicate rows
            // give false, so a link stored twice reads as absent.
            int entryInTable = results.Rows.Count;

            if (entryInTable != 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Retrieve the lampdata for a specific lamp node
        /// </summary>
        /// <param name="nodeID">the lamp node id</param>
        /// <param name="transaction">indicate if a transaction is already running</param>
        /// <returns>the lampdata</returns>
        public LampDataObj GetLampData(int nodeID, bool transaction)
        {
            // Finds the LampData row linked from this node through Link with ChildTableNameID set
            // to TableNames.LampData, and maps the first such row. Returns null when the node has
            // no such link.
            LampDataObj lampData = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idCP = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter tableNameCP = new OleDatabaseCommandParameter("TableName", System.Data.OleDb.OleDbType.Integer, (int)TableNames.LampData);
            parameters.Add(idCP);
            parameters.Add(tableNameCP);

            DataTable results = this.ExecuteDBQuery(@"SELECT LampData.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.Manufacturer, LampData.ILCOS, LampData.Voltage, LampData.Socket, LampData.ControlGearType
            FROM (LampData INNER JOIN Link ON LampData.ID = Link.ChildID) INNER JOIN Node ON Link.ParentID = Node.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[TableName:]", parameters, transaction);

            int foundLampData = results.Rows.Count;

            if (foundLampData > 0)
            {
                int lampDataID = Convert.ToInt32(results.Rows[0]["ID"]);
                // The Load column goes to Power, CIELampTypeID to CIELampType and Socket to
                // SocketType; every other column goes to the property of the same name.
                double load = Convert.ToDouble(results.Rows[0]["Load"]);
                double flux = Convert.ToDouble(results.Rows[0]["Flux"]);
                int ci = Convert.ToInt32(results.Rows[0]["ColorIndex"]);
                double cf = Convert.ToDouble(results.Rows[0]["CorrectionFactor"]);
                int life = Convert.ToInt32(results.Rows[0]["LifeTime"]);
                int ciel = Convert.ToInt32(results.Rows[0]["CIELampTypeID"]);
                // The text columns are cast directly, so a NULL Manufacturer, ILCOS or Socket
                // throws InvalidCastException. The numeric columns go through Convert, which also
                // throws when given DBNull.
                string manuf = (string)results.Rows[0]["Manufacturer"];
                string ils = (string)results.Rows[0]["ILCOS"];
                double vol = Convert.ToDouble(results.Rows[0]["Voltage"]);
                string sock = (string)results.Rows[0]["Socket"];

                lampData = new LampDataObj();
                lampData.ID = lampDataID;
                lampData.Power = load;
                lampData.Flux = flux;
                lampData.ColorIndex = ci;
                lampData.CorrectionFactor = cf;
                lampData.LifeTime = life;
                lampData.CIELampType = ciel;
                lampData.Manufacturer = manuf;
                lampData.ILCOS = ils;
                lampData.Voltage = vol;
                lampData.SocketType = sock;
            }

            return lampData;
        }

        /// <summary>
        /// Retrieve the geometry modification for a specific geometry
        /// </summary>
        /// <param name="geometryModID">key</param>
        /// <param name="transaction">indicate if a transaction is already running</param>
        /// <returns>GeometryModification</returns>
        public GeometryModification GetGeometryModification(int geometryModID, bool transaction)
        {
            // Reads one GeometryModification row by its primary key and returns null when the ID
            // is unknown.
            GeometryModification result = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idCP = new OleDatabaseCommandParameter("GeoModID", System.Data.OleDb.OleDbType.Integer, geometryModID);
            parameters.Add(idCP);

            DataTable results = this.ExecuteDBQuery(@"SELECT GeometryModification.Axis, GeometryModification.MinAngle, GeometryModification.MaxAngle, GeometryModification.Step, GeometryModification.DefaultAngle, GeometryModification.BasicAngle, GeometryModification.Displacement, GeometryModification.MinDisplacement, GeometryModification.MaxDisplacement
            FROM GeometryModification
            WHERE GeometryModification.ID=[GeoModID:]", parameters, transaction);

            int foundRecord = results.Rows.Count;

            if (foundRecord > 0)
            {
                result = new GeometryModification();

                int id = geometryModID;
                int axis = Convert.ToInt32(results.Rows[0]["Axis"]);
                double minangle = Convert.ToDouble(results.Rows[0]["MinAngle"]);
                double maxangle = Convert.ToDouble(results.Rows[0]["MaxAngle"]);
                double step = Convert.ToDouble(results.Rows[0]["Step"]);
                // The local named basic holds the DefaultAngle column and the local named actual
                // holds BasicAngle; below, each value is stored in the property named after its
                // own column.
                double basic = Convert.ToDouble(results.Rows[0]["DefaultAngle"]);
                double actual = Convert.ToDouble(results.Rows[0]["BasicAngle"]);
                double displace = Convert.ToDouble(results.Rows[0]["Displacement"]);
                // Only the two displacement limits may be NULL. When they are, MinDisplacement and
                // MaxDisplacement keep the values GeometryModification starts with, while a NULL
                // in any other column makes Convert throw.
                if (results.Rows[0]["MinDisplacement"] != DBNull.Value)
                {
                    double mindisplace = Convert.ToDouble(results.Rows[0]["MinDisplacement"]);
                    result.MinDisplacement = mindisplace;
                }
                if (results.Rows[0]["MaxDisplacement"] != DBNull.Value)
                {
                    double maxdisplace = Convert.ToDouble(results.Rows[0]["MaxDisplacement"]);
                    result.MaxDisplacement = maxdisplace;
                }

                result.ID = id;
                result.MinAngle = minangle;
                result.MaxAngle = maxangle;
                result.Step = step;
                result.DefaultAngle = basic;
                result.BasicAngle = actual;
                result.Displacement = displace;
                result.Axis = axis;
            }

            return result;
        }

        /// <summary>
        /// Retrieve a template and its subnodes (geometries) from the database from a knwown nodeid.
        /// If the node type ist wrong an empty Template node is returned.
        /// </summary>
        /// <param name="nodeID">the id of the template node</param>
        /// <param name="transaction">the bool indicator of a running transaction</param>
        /// <returns>the template container node with its subnodes</returns>
        public Template GetTemplate(int nodeID, bool transaction)
        {
            // A node of any other type yields a fresh Template with none of these fields set, not
            // null, so a null check cannot tell a wrong ID from an empty template.
            // Language-dependent info is always read with language ID 0.
            Template template = new Template();

            if (this.GetNodeTypeID(nodeID, transaction) == (int)NodeTypes.Template)
            {
                template.ID = nodeID;
                template.NodeSubType = this.GetNodeSubTypeID(nodeID, transaction);
                template.Infos = this.GetInformationList(nodeID, transaction);
                template.LangDepInfos = this.GetLanguageDependentInformationList(nodeID, 0, transaction);
                template.SubNodes = this.GetSubNodes(nodeID, transaction);
            }

            return template;
        }

        /// <summary>
        /// Retrieve the a list of templates from the datbase.
        /// </summary>
        /// <param name="transaction">the bool indicator of a running transaction</param>
        /// <returns>the list of templates</returns>
        public List<Template> GetTemplateList(int nodeSubType, bool transaction)
        {
            // Selects the IDs of all Template nodes with the given subtype and loads each one
            // through GetTemplate. GetTemplate queries the node type again and then the infos and
            // subnodes, so each template costs several queries. When nothing matches, the result
            // is an empty list.
            List<Template> templates = new List<Template>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeTypeIDCP = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Template);
            OleDatabaseCommandParameter nodeSubTypeIDCP = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, nodeSubType);
            parameters.Add(nodeTypeIDCP);
            parameters.Add(nodeSubTypeIDCP);

            DataTable results = this.ExecuteDBQuery(@"SELECT Node.ID FROM Node
            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]", parameters, transaction);

            foreach (DataRow row in results.Rows)
            {
                int id = Convert.ToInt32(row["ID"]);
                templates.Add(this.GetTemplate(id, transaction));
            }

            return templates;
        }

        /// <summary>
        /// Retrieve the mounting for a sp
        /// ecific subnode
        /// </summary>
        /// <param name="nodeID">the parent node id</param>
        /// <param name="langID">the id of the desired language</param>
        /// <param name="transaction">indicates if a transaction is already running</param>
        /// <returns>a Mounting obj</returns>
        public Mounting GetMounting(int nodeID, int langID, bool transaction)
        {
            // Joins the node through Link to its MountingInformation row and takes the first
            // match; returns null when the node has no mounting information.
            Mounting groupMounting = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idCP = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter mountingInfoTableCP = new OleDatabaseCommandParameter("MountingInfoTable", System.Data.OleDb.OleDbType.Integer, (int)TableNames.MountingInformation);
            parameters.Add(idCP);
            parameters.Add(mountingInfoTableCP);

            DataTable results = this.ExecuteDBQuery(@"SELECT MountingInformation.ID, MountingInformation.DefaultDistance, MountingInformation.MountingHeight, MountingInformation.MountingTypeMappingID, MountingInformation.DialDefined
            FROM (Node INNER JOIN Link ON Node.ID = Link.ParentID) INNER JOIN MountingInformation ON Link.ChildID = MountingInformation.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[MountingInfoTable:]", parameters, true);

            int foundMounting = results.Rows.Count;

            if (foundMounting > 0)
            {
                int mountingInfoID = Convert.ToInt32(results.Rows[0]["ID"]);
                double defaultDist = Convert.ToDouble(results.Rows[0]["DefaultDistance"]);
                double mountHeight = Convert.ToDouble(results.Rows[0]["MountingHeight"]);
                int mountTypeID = Convert.ToInt32(results.Rows[0]["MountingTypeMappingID"]);
                int dialDefined = Convert.ToInt32(results.Rows[0]["DialDefined"]);
                
                groupMounting = new Mounting();
                // ID is the mounting node's ID, while MountingInfoID holds the ID of the
                // MountingInformation row. Infos and language-dependent infos are read from the
                // node itself.
                groupMounting.ID = nodeID;
                groupMounting.MountingHeight = mountHeight;
                groupMounting.MountingInfoID = mountingInfoID;
                groupMounting.DefaultDistance = defaultDist;
                groupMounting.MountingType = mountTypeID;
                groupMounting.Infos = this.GetInformationList(nodeID, transaction);
                groupMounting.LangDepInfos = this.GetLanguageDependentInformationList(nodeID, langID, transaction);
                groupMounting.DialDefined = dialDefined;
                // This call must come after MountingType and DialDefined are assigned, because its
                // arguments are read back from groupMounting.
                groupMounting.RalnerenMountingType = GetRalnerenMountingTypeID(groupMounting.MountingType, groupMounting.DialDefined, transaction);
                
            }

            return groupMounting;
        }

        /// <summary>
        /// Retrieve the a specific simple luminaire for the given id.
        /// </summary>
        /// <param name="nodeID">the id of the simple luminaire</param>
        /// <param name="langID">the id of the desired language</param>
        /// <returns>the specific simple luminaire</returns>
        public Article GetIncompleteLuminaire(int nodeID, int langID)
        {
            // Sets m_ForSearchTableBuilderOnly for the length of one GetSimpleLuminaire call, and
            // the finally block clears it even when that call throws. An article already in the
            // article cache is returned from the cache, before the flag can affect any loading.
            try
            {
                m_ForSearchTableBuilderOnly = true;
                return GetSimpleLuminaire(nodeID, langID);
            }
            finally
            {
                m_ForSearchTableBuilderOnly = false;
            }
        }

        /// <summary>
        /// Retrieve the a specific simple luminaire for the given id.
        /// Uses the FileContent rather than the FileName tables to retrieve the luminaire data - uses much less memory.
        /// </summary>
        /// <param name="nodeID">the id of the simple luminaire</param>
        /// <param name="langID">the id of the desired language</param>
        /// <returns>the specific simple luminaire</returns>
        public Article GetLuminaireUsingFileCache(int nodeID, int langID)
        {
            // Sets m_UseFileContentCache for one GetSimpleLuminaire call in the same way, with
            // finally resetting it whether the call returns or throws. A hit in the article cache
            // again returns before any loading happens.
            try
            {
                m_UseFileContentCache = true;
                return GetSimpleLuminaire(nodeID, langID);
            }
            finally 
            {
                m_UseFileContentCache = false;
            }
        }

        /// <summary>
        /// Retrieve the a specific simple luminaire for the given id.
        /// </summary>
        /// <param name="nodeID">the id of the simple luminaire</param>
        /// <param name="langID">the id of the desired language</param>
        /// <returns>the specific simple luminaire</returns>
        [Obsolete("Use GetLuminaireUsingFileCache for improved performance")]
        public Article GetSimpleLuminaire(int nodeID, int langID)
        {
            // A cache hit returns the cached entry and counts in m_ArticleCacheStats[0]. A miss is
            // counted in slot 1 only after the article has been fully built and added to the
            // cache.
            if (m_UseCatalogueCache && m_ArticleCache.ContainsKey(nodeID))
            {
                m_ArticleCacheStats[0]++;
                return (Article)m_ArticleCache.GetItem(nodeID);
            }

            // m_TempIDTable is replaced before any loading starts, so only entries added during
            // this call take part in the parent relinking further down.
            this.m_TempIDTable = new Dictionary<Geometry, object>();

            // All reads share the one transaction opened here, so each nested call is passed true.
            this.BeginTransaction();
            Article simpleLuminaire;
            try
            {
                // Retrieve simple luminaire
                simpleLuminaire = new Article();

                simpleLuminaire.ID = nodeID;
                simpleLuminaire.Status = this.GetArticleStatus(nodeID, true);

                // Retrieve simple luminaire information infos
                simpleLuminaire.Infos = this.GetInformationList(nodeID, true);

                // Retrieve simple luminaire language dependent Information
                simpleLuminaire.LangDepInfos = this.GetLanguageDependentInformationList(nodeID, langID, true);

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
                parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter tableNameCP = new OleDatabaseCommandParameter("ArticleTableName", System.Data.OleDb.OleDbType.Integer, (int)TableNames.Article);
                OleDatabaseCommandParameter idCP = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, nodeID);
                parameters.Add(tableNameCP);
                parameters.Add(idCP);

                // Reads the Article row linked to this node. If there is none, the article keeps
                // its default ArticleInfoID, InternalIdentifier, TimeStamp and Manufacturer, and
                // loading carries on.
                DataTable results = this.ExecuteDBQuery(@"SELECT Article.ID AS ArticleID, Article.InternalIdentifier, Article.TimeStamp, Article.Manufacturer
                FROM Node INNER JOIN (Article INNER JOIN Link ON Article.ID = Link.ChildID) ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)
                WHERE Link.ChildTableNameID=[ArticleTableName:] AND Node.ID=[NodeID:]", parameters, true);

                int foundSimpleLuminaire = results.Rows.Count;

                if (foundSimpleLuminaire > 0)
                {
                    simpleLuminaire.ArticleInfoID = Convert.ToInt32(results.Rows[0]["ArticleID"]);
                    simpleLuminaire.InternalIdentifier = (string)results.Rows[0]["InternalIdentifier"];
                    simpleLuminaire.TimeStamp = Convert.ToDateTime(results.Rows[0]["TimeStamp"]);
                    simpleLuminaire.Manufacturer = (string)results.Rows[0]["Manufacturer"];
                }

                simpleLuminaire.Geometries = this.GetGeometryList(nodeID, langID, true);
                simpleLuminaire.GeometryCombis = this.GetGeometryCombiList(nodeID, langID, true);
                simpleLuminaire.GeometryCombiOptionals = this.GetGeometryCombiOptionalList(nodeID, langID, true);
                simpleLuminaire.GeometryOptionals = this.GetGeometryOptionalList(nodeID, langID, true);

                // Only the first Mounting subnode is used. If reading it fails, MountingNode is
                // set to null instead of the whole article failing, and because the exception is
                // caught here, the transaction is not rolled back.
                List<Node> MountingNodes = this.GetSubNodes(nodeID, (int)NodeTypes.Mounting, true);
                try
                {
                    if (MountingNodes.Count > 0)
                    {
                        simpleLuminaire.MountingNode = this.GetMounting(MountingNodes[0].Id, langID, true);
                    }
                    else
                    {
                        simpleLuminaire.MountingNode = null;
                    }
                }
                catch
                {
                    simpleLuminaire.MountingNode = null;
                }

                // The first MountingOptionals subnode gets the same handling: a failure while
                // reading it leaves MountingOptionalsNode null and the load continues.
                List<Node> MountingOptionalsNodes = this.GetSubNodes(nodeID, (int)NodeTypes.MountingOptionals, true);
                try
                {
                    if (MountingOptionalsNodes.Count > 0)
                    {
                        simpleLuminaire.MountingOptionalsNode = GetMountingOptionals(MountingOptionalsNodes[0].Id, langID, true);
                    }
                    else
                    {
                        simpleLuminaire.MountingOptionalsNode = null;
                    }
                }
                catch
                {
                    simpleLuminaire.MountingOptionalsNode = null;
                }

                simpleLuminaire.Files = this.GetFileList(nodeID, true);
                simpleLuminaire.Groups = this.GetNodeGroupList(nodeID, langID, true);
                // Every group and design category returned for the article is flagged LinkOnly
                // once its list has been loaded.
                foreach (Group g in simpleLuminaire.Groups)
                {
                    g.LinkOnly = true;
                }
                simpleLuminaire.DesignCategories = this.GetDesignCategoryList(nodeID, langID, true);
                foreach (DesignCategory d in simpleLuminaire.DesignCategories)
                {
                    d.LinkOnly = true;
                }

                // re-link all the geometries that have their parent set
                // initial problem: 
                // parent ids will not be known until all geometry objects have been created
                // however geometry children may be created BEFORE the geometry seen by
                // getgeometrylist! 
                // We could make getgeometrylist sort itself or create the tree before 
                // appending it to the geometrylist...
                // Clean solution would be to transatct the geometries in use in the
                // client SHARED between template and luminaire!
                foreach (Geometry g in this.m_TempIDTable.Keys)
                {
                    // Entries whose value is an int hold the ID of the geometry's parent; entries
                    // with null or non-int values are skipped. For a key with ID 12 and value 10,
                    // the inner loop finds the key whose ID is 10 and sets it as Parent. The
                    // search is linear, so n entries can take up to n squared comparisons.
                    if (this.m_TempIDTable[g] != null && this.m_TempIDTable[g] is int)
                    {
                        int parentID = (int)this.m_TempIDTable[g];
                        // A parent ID of -1 is rejected with NotSupportedException, and so is a
                        // parent ID that matches no geometry among the keys. Both exceptions reach
                        // the outer catch, which rolls back and rethrows.
                        if (parentID == -1)
                        {
                            throw new NotSupportedException("ParentID of geometry with ID " + g.ID + " must not be -1");
                        }

                        Geometry parent = null;
                        foreach (Geometry g2 in this.m_TempIDTable.Keys)
                        {
                            if (g2.ID == parentID)
                            {
                                parent = g2;
                                break;
                            }
                        }

                        if (parent == null)
                        {
                            throw new NotSupportedException("Unable to locate parent geometry in current article.");
                        }

                        g.Parent = parent;
                    }
                }

                this.EndTransaction();
            }
            catch (Exception)
            {
                this.RollBackTransaction();
                throw;
            }

            // Only an article that was built and committed reaches the cache; a load that was
            // rolled back leaves the cache as it was.
            if (m_UseCatalogueCache)
            {
                m_ArticleCacheStats[1]++;
                m_ArticleCache.Add(nodeID, simpleLuminaire);
            }

            return simpleLuminaire;
        }

        /// <summary>
        /// retrieve mounting optionals
        /// </summary>
        /// <param name="nodeID">the node ID</param>
        /// <param name="langID">the lang ID</param>
        /// <param name="transaction">indicate if a transaction is already running</param>
        /// <returns>a mounting optional</returns>
        public MountingOptional GetMountingOptionals(int nodeID, int langID, bool transaction)
        {
            // Collects every Mounting subnode through GetMounting, in the order the subnodes are
            // returned. A subnode without mounting information adds a null entry, and a node with
            // no Mounting subnodes adds nothing.
            MountingOptional mountingNode = new MountingOptional();
            mountingNode.ID = nodeID;

            List<Node> mount = this.GetSubNodes(nodeID, (int)NodeTypes.Mounting, transaction);
            if (mount.Count > 0)
            {
                foreach (Node n in mount)
                {
                    mountingNode.Mountings.Add(this.GetMounting(n.Id, langID, transaction));
                }
            }

            mountingNode.LangDepInfos = this.GetLanguageDependentInformationList(nodeID, langID, transaction);
            mountingNode.Infos = this.GetInformationList(nodeID, transaction);

            return mountingNode;
        }

        /// <summary>
        /// Retrieve the geometries of a specific node from the database
        /// </summary>
        /// <param name="nodeID">the parent nodeID</param>
        /// <param name="langID">the id of the desired language</param>
        /// <param name="transaction">indicates if a transaction is already running</param>
        /// <returns>the geometry list</returns>
        public List<Geometry> GetGeometryList(int nodeID,int langID,bool transaction)
		{
			// Modules are added to the list first, then the geometry subnodes in the order
			// GetSubNodes returns them. Each subnode's Type is checked again before it is loaded.
			List <Geometry> geometries = new List<Geometry>();
			List<Node> modules = this.GetSubNodes(nodeID, (int)NodeTypes.Module, transaction);
			foreach (Node n in modules)
			{
				if (n.Type == NodeTypes.Module)
				{
					Module m = this.GetModule(n.Id,langID,transaction);
                    // Modules are flagged LinkOnly and are never looked up in or added to the
                    // object cache.
                    m.LinkOnly = true;
					geometries.Add((Geometry) m);
				}
			}

			List<Node> childNodes = this.GetSubNodes(nodeID, (int)NodeTypes.Geometry, transaction);
			foreach (Node n in childNodes)
			{
                // The cache lookup comes before the type test, so any cached ID is taken from the
                // cache whatever its subtype, and counts as a hit in m_ObjectCacheStats[0].
                if (m_UseCatalogueCache && m_ObjectCache.ContainsKey(n.Id))
                {
                    geometries.Add((Geometry)m_ObjectCache.GetItem(n.Id));
                    m_ObjectCacheStats[0]++;
                    continue;
                }
				if (n.Type == NodeTypes.Geometry)
				{
					if (n.SubType == NodeSubTypes.Lamp)
					{
						LampGeometry l = this.GetLamp(n.Id,langID,transaction);
                        l.LinkOnly = true; // disables loading of photometry data - load on request only
						geometries.Add((Geometry) l);
                        // Without the catalogue cache, this continue only skips the caching step
                        // below, because the lamp is already in the list. Lamps are the only
                        // geometries this method stores in m_ObjectCache and counts as misses in
                        // slot 1; other subtypes are reloaded on every call.
                        if (!m_UseCatalogueCache)
                        {
                            continue;
                        }

                        m_ObjectCache.Add(n.Id, l);
                        m_ObjectCacheStats[1]++;
					}
					else if (n.SubType == NodeSubTypes.Equipment)
					{
						Equipment eg = this.GetEquipmentGeometry(n.Id,langID,transaction);
						geometries.Add((Geometry) eg);
					}
					else if (n.SubType == NodeSubTypes.Photometry)
					{
						PhotometricGeometry pg = this.GetPhotometricGeometry(n.Id,langID,transaction);
						geometries.Add((Geometry) pg);
					}
					else if (n.SubType == NodeSubTypes.LuminaireCase)
					{
						Geometry LuminaireCase = this.GetLuminaireCase(n.Id,langID,transaction);
						geometries.Add(LuminaireCase);
					}
					else
					{
                        // Any subtype not handled above falls back to the generic GetGeometry.
                        Geometry g = this.GetGeometry(n.Id, langID, transaction);
                        geometries.Add(g);
                    }
				}
			}
			return geometries;
		}
    }
}
