/*
 * Produces DataTables of filter, module and lamp nodes with their names in one language and a
 * usage count, and separates live entries from those marked deleted. Each list method runs a
 * grouped query for candidate nodes, then a second query for nodes whose built-in information of
 * type 8 holds the FilterStatus.Deleted value as text. It then removes rows from the first table:
 * the plain lists drop the deleted nodes, and the Deleted lists keep only them. Rows are collected
 * first and removed after the loop, since changing DataTable.Rows during a foreach over it throws.
 * IsNodeMarkedDeleted checks one node against the same status and against its article status bits.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Dial.Data.OleDatabases;

namespace Structure
{
	public partial class DBA
	{
		/// <summary>
		/// Returns filter nodes of node type 1 and subtype 31 that have a name of type 0 in the
		/// given language, with columns ID, Name and Used. Used is Count(NodeLink.ChildID) over a
		/// RIGHT JOIN, so a filter that nothing links to still appears, with Used 0. Rows counted
		/// exactly once whose link comes from parent node 3 get Used reset to 0, and deleted
		/// filters are removed.
		/// </summary>
		public DataTable GetFilterList(int langID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 1));
			parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, 31));
			parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID));
			parameters.Add(new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, 0));

			DataTable filters = ExecuteDBQuery("SELECT Node.ID, LEFT(LanguageDependentInfo.Content, 65000) AS Name, Count(NodeLink.ChildID) AS Used\r\n" +
				"FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID\r\n" +
				"GROUP BY Node.ID, LEFT(LanguageDependentInfo.Content, 65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageDependentInfoTypeID\r\n" +
				"HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

			//Search for used filters which are NOT short filters. If the filter is not a short filter, and is used, keep it.
			int rowCount = filters.Rows.Count;
			// Collects IDs whose Used is exactly 1; only these are checked against parent node 3
			// below. For example, Used values 0, 1 and 2 for IDs 10, 11 and 12 collect only 11.
			ArrayList usedNonShortFilterIDs = new ArrayList();
			for (int f = 0; f < rowCount; f++)
			{
				int id = Convert.ToInt32(filters.Rows[f]["ID"]);
				int used = Convert.ToInt32(filters.Rows[f]["Used"]);
				if (used == 1)
				{
					usedNonShortFilterIDs.Add(id);
				}
			}

			//Search for short filters in the set of usednonshortfilters...loop over all nodeIDs in the usedNonShortFilterIDs set.
			//Compare the list of usedNonShortFilterIDs against the ShortFilter list. Remove usedNonShortFilter IDs matching a usedShortFilter in the usedNonShortFilterIDs
			if (usedNonShortFilterIDs.Count > 0)
			{
				//Create a string which can be used in the sql to search for usedNonShortFilters in the short filter list
				string usedNonShortFilterIDString = string.Empty;
				// Joins the IDs with commas and trims the trailing one, so IDs 11 and 14 give
				// "11,14" for the IN list; the Count check above keeps the list from being empty.
				foreach (int usedNonShortFilterID in usedNonShortFilterIDs)
				{
					usedNonShortFilterIDString += usedNonShortFilterID + ",";
				}
				usedNonShortFilterIDString = usedNonShortFilterIDString.TrimEnd(',');

				// Returns which collected filters are children of node 3 in NodeLink; the IDs are
				// integers read from the first query and are written straight into the SQL text.
				DataTable groupIDs = ExecuteDBQuery(@"SELECT NodeLink.ChildID AS ID
					FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
					WHERE ((NodeLink.ParentID=3) AND (NodeLink.ChildID In (" + usedNonShortFilterIDString + ")))", null, transaction);
				int groupCount = groupIDs.Rows.Count;
				for (int g = 0; g < groupCount; g++)
				{
					int groupID = Convert.ToInt32(groupIDs.Rows[g]["ID"]);
					// Every table row with a matching ID gets Used 0, so a filter that occupies
					// several rows, for example with more than one name, is updated in each.
					foreach (DataRow drow in filters.Rows)
					{
						if (Convert.ToInt32(drow["ID"]) == groupID)
						{
							//Set used from 1 to 0, as this filter was used as short filter
							object[] items = drow.ItemArray;
							// Index 2 is the Used column, third in the SELECT list after ID and
							// Name; reordering the SELECT columns would change which value is
							// overwritten.
							items[2] = 0;
							drow.ItemArray = items;
						}
					}
				}
			}

			//------------------------------------------------------------------------------------------------------------
			//REMOVE DEAD FILTERS FROM THE TABLE
			//------------------------------------------------------------------------------------------------------------
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters1 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			// Information type 8 whose content equals the FilterStatus.Deleted number as text
			// marks a node as deleted; every method in this file uses this same pair.
			OleDatabaseCommandParameter informationInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			OleDatabaseCommandParameter informationStatus = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			parameters1.Add(informationInfoType);
			parameters1.Add(informationStatus);

			// Returns the parent node IDs of all such status rows across all node types, not only
			// filters; the match against the filter table below narrows them down.
			DataTable deadFilters = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))"
			, parameters1, transaction);

			ArrayList deadFilterRows = new ArrayList(); //Collect dead filter rows in an array list, then remove them from the datatable afterwards.

			// Compares each filter row against every dead ID; the break stops at the first match,
			// so each row is queued at most once.
			foreach (DataRow drow in filters.Rows)
			{
				foreach (DataRow drow2 in deadFilters.Rows)
				{
					if (Convert.ToInt32(drow["ID"]) == Convert.ToInt32(drow2["ID"]))
					{
						deadFilterRows.Add(drow);
						break;
					}
				}
			}

			foreach(DataRow filter in deadFilterRows)
				filters.Rows.Remove(filter);

			return filters;
		}

		/// <summary>
		/// Uses the same candidate query as GetFilterList but keeps only filters whose node is
		/// marked deleted, and leaves Used exactly as counted, without the node 3 adjustment.
		/// </summary>
		public DataTable GetDeletedFilterList(int langID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 1));
			parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, 31));
			parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID));
			parameters.Add(new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, 0));

			DataTable existingDeletedFilters = ExecuteDBQuery("SELECT Node.ID, Left(LanguageDependentInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used\r\n" +
				"FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID\r\n" +
				"GROUP BY Node.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageDependentInfoTypeID\r\n" +
				"HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

			//REMOVE DEAD FILTERS FROM THE TABLE
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters1 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter informationInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			OleDatabaseCommandParameter informationStatus = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			parameters1.Add(informationInfoType);
			parameters1.Add(informationStatus);

			DataTable deadFilters = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))"
				, parameters1, transaction);


			ArrayList filtersToRemove = new ArrayList(); //Needed, as we don't want to remove a row from a Rows-list we are iterating through...

			//Remove all filters which are not marked for deletion.
			foreach (DataRow item in existingDeletedFilters.Rows)
			{
				// found stays false when no dead ID matches, which queues the row for removal; for
				// example, candidates 10 and 11 with dead ID 11 return only 11.
				bool found = false;
				foreach (DataRow ddrow in deadFilters.Rows)
				{
					if (Convert.ToInt32(item["ID"]) == Convert.ToInt32(ddrow["ID"]))
					{ 
						found = true;
						break;
					}
				}

				if (!found)
					filtersToRemove.Add(item);
			}

			foreach (DataRow filter in filtersToRemove)
				existingDeletedFilters.Rows.Remove(filter);

			return existingDeletedFilters;
		}

		/// <summary>
		/// Same procedure as GetDeletedFilterList, applied to module nodes of node type 23 and
		/// subtype 32: returns only those marked deleted, with their Used counts.
		/// </summary>
		public DataTable GetDeletedModuleList(int langID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 23));
			parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, 32));
			parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID));
			parameters.Add(new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, 0));

			DataTable existingDeletedModules = ExecuteDBQuery("SELECT Node.ID, Left(LanguageDependentInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used\r\n" +
				"FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID\r\n" +
				"GROUP BY Node.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageDependentInfoTypeID\r\n" +
				"HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

			//REMOVE DEAD MODULES FROM THE TABLE
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters1 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter informationInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			OleDatabaseCommandParameter informationStatus = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			parameters1.Add(informationInfoType);
			parameters1.Add(informationStatus);

			DataTable deadModules = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))"
				, parameters1, transaction);


			ArrayList modulesToRemove = new ArrayList(); //Needed, as we don't want to remove a row from a Rows-list we are iterating through...

			//Remove all modules which are not marked for deletion.
			foreach (DataRow item in existingDeletedModules.Rows)
			{
				bool found = false;
				foreach (DataRow dmrow in deadModules.Rows)
				{
					if (Convert.ToInt32(item["ID"]) == Convert.ToInt32(dmrow["ID"]))
					{
						found = true;
						break;
					}
				}

				if (!found)
					modulesToRemove.Add(item);
			}

			foreach (DataRow module in modulesToRemove)
				existingDeletedModules.Rows.Remove(module);

			return existingDeletedModules;
		}

		/// <summary>
		/// Returns named lamp geometry nodes in the given language, limited to lampNodeIDs, with
		/// their LampData values and usage count, minus nodes marked deleted. An empty input list
		/// gets -1 appended to the caller's own list, so the IN clause stays valid and matches
		/// nothing.
		/// </summary>
		public DataTable GetLampList(int langID, System.Collections.Generic.List<int> lampNodeIDs, bool transaction)
		{
			if (lampNodeIDs.Count == 0)
			{
				//Add a faulty id which will ensure no lamps are returned from the query
				lampNodeIDs.Add(-1);
			}

			// Builds the IN list: IDs 5 and 7 give "( 5, 7, ", TrimEnd strips the trailing comma
			// and spaces to "( 5, 7", and appending " )" gives "( 5, 7 )".
			System.Text.StringBuilder sb = new System.Text.StringBuilder("( ");
			foreach (int lampNodeID in lampNodeIDs)
			{
				sb.Append(lampNodeID + ", ");
			}
			string lampIDList = sb.ToString();
			lampIDList = lampIDList.TrimEnd(',', ' ');
			lampIDList += " )";

			// Lamps are selected by the labels Name, LampData, Geometry and Lamp rather than by
			// numeric type IDs. Used counts NodeLink rows through an INNER JOIN, so a lamp that is
			// no NodeLink child is not returned at all. Only LangID is a parameter; the ID list is
			// part of the text.
			string sqlState =
				"SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType\r\n" +
				"\tFROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.DialDefined = LanguageDependentInfo.DialDefined)\r\n" +
				"\tGROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType\r\n" +
				"\tHAVING (((LanguageDependentInfo.DialDefined)=1) AND ((LanguageDependentInfoType.[Label])=\"Name\") AND ((TableName.Content)=\"LampData\") AND ((NodeType.[Label])=\"Geometry\") AND ((NodeSubType.[Label])=\"Lamp\") AND ((LanguageDependentInfo.LanguageID)=[LangID:]) AND (Node.ID IN "
				+ lampIDList + "))";

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter languageID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
			parameters.Add(languageID);

			DataTable lamps = ExecuteDBQuery(sqlState, parameters, transaction);

			int rowCount = lamps.Rows.Count;

			//Search for used lamps which are NOT deleted lamps. If the lamp is not a deleted lamp, and is used, keep it.
			ArrayList usedNonDeletedLampIDs = new ArrayList();
			for (int f = 0; f < rowCount; f++) //Loop over all items first time
			{
				int id = Convert.ToInt32(lamps.Rows[f]["ID"]);
				int used = Convert.ToInt32(lamps.Rows[f]["Used"]);
				if (used == 1)
				{
					usedNonDeletedLampIDs.Add(id);
				}
			}

			//REMOVE DEAD LAMP FROM THE TABLE!
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters1 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter informationInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			OleDatabaseCommandParameter informationStatus = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			parameters1.Add(informationInfoType);
			parameters1.Add(informationStatus);

			// Same deleted-status query as in the filter methods; any listed lamp whose ID appears
			// here is dropped from the result.
			DataTable deadLamps = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))"
				, parameters1, transaction);

			ArrayList deadLampRows = new ArrayList(); //Collect dead lamp rows in an array list, then remove them from the datatable afterwards.

			// Nested scan that queues each lamp row at most once, thanks to the break on the first
			// matching dead ID.
			foreach (DataRow drow in lamps.Rows)
			{
				foreach (DataRow drow2 in deadLamps.Rows)
				{
					if (Convert.ToInt32(drow["ID"]) == Convert.ToInt32(drow2["ID"]))
					{
						deadLampRows.Add(drow);
						break;
					}
				}
			}

			foreach (DataRow drow in deadLampRows)
				lamps.Rows.Remove(drow);

			return lamps;
		}

		#region Transaction Handling

		/// <summary>
		/// Returns true when the node has built-in information of type 8 holding the deleted
		/// status, or otherwise when its article status has the ArticleStatus.Deleted bits set; in
		/// all other cases it returns false.
		/// </summary>
		public bool IsNodeMarkedDeleted(int nodeId, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId);
			// Information.Content is compared as text, so the enum's numeric value is converted to
			// a string before it is bound.
			OleDatabaseCommandParameter statusDeleted = new OleDatabaseCommandParameter("Status", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			OleDatabaseCommandParameter infoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			parameters.Add(nodeID);
			parameters.Add(statusDeleted);
			parameters.Add(infoType);



			DataTable articleStatusTable = ExecuteDBQuery("SELECT Node.ID, Node.NodeTypeID\r\n" +
				"FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID\r\n" +
				"WHERE Node.ID=[NodeID:] AND Information.Content=[Status:] AND Information.DialDefined=1 AND Information.InformationTypeID=[InfoType:]", parameters, transaction);
			// A match here returns at once, so the article status query runs only for nodes
			// without the information flag.
			if (articleStatusTable.Rows.Count > 0)
				return true;

			// The bit test is true only when every bit of ArticleStatus.Deleted is set in the
			// value returned by GetArticleStatus.
			int articleStatus = this.GetArticleStatus(nodeId, transaction);
			if ((articleStatus & (int)(ArticleStatus.Deleted)) == (int)(ArticleStatus.Deleted))
				return true;

			return false;
		}

		/// <summary>
		/// Returns every named lamp in the given language that is marked deleted, with the same
		/// columns as GetLampList but with no restriction on node IDs and no added -1 entry.
		/// </summary>
		public DataTable GetDeletedLampList(int langID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID));

			//Select all lamps from database.
			DataTable lamps = ExecuteDBQuery("SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType\r\n" +
"\tFROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.DialDefined = LanguageDependentInfo.DialDefined)\r\n" +
"\tGROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.DialDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType\r\n" +
"\tHAVING (((LanguageDependentInfo.DialDefined)=1) AND ((LanguageDependentInfoType.[Label])=\"Name\") AND ((TableName.Content)=\"LampData\") AND ((NodeType.[Label])=\"Geometry\") AND ((NodeSubType.[Label])=\"Lamp\") AND ((LanguageDependentInfo.LanguageID)=[LangID:]))"
				, parameters, transaction);



			//REMOVE DEAD LAMP FROM THE TABLE!
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters1 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter informationInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
			OleDatabaseCommandParameter informationStatus = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString((int)(FilterStatus.Deleted)));
			parameters1.Add(informationInfoType);
			parameters1.Add(informationStatus);

			//Select and collect all deleted lamps in the database
			DataTable deadLamps = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
			FROM (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))"
				, parameters1, transaction);

			//Needed, as we don't want to remove a row from a Rows-list we are iterating through...
			ArrayList lampsToRemove = new ArrayList();

			//Remove all lamps which are not marked for deletion.
			foreach (DataRow item in lamps.Rows)
			{
				// found stays false when the lamp's ID is not among the dead IDs, and such lamps
				// are removed, leaving only deleted ones.
				bool found = false;
				foreach (DataRow dlrow in deadLamps.Rows)
				{
					if (Convert.ToInt32(item["ID"]) == Convert.ToInt32(dlrow["ID"]))
					{
						found = true;
						break;
					}
				}

				if (!found)
					lampsToRemove.Add(item);
			}

			foreach (DataRow lamp in lampsToRemove)
				lamps.Rows.Remove(lamp);

			return lamps;
		}

		#endregion Transaction Handling
	}
}
