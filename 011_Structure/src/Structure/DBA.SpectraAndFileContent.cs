/*
 * Reads spectra, luminaire geometry records and stored file bytes from an OLE database through
 * ExecuteDBQuery. Each method fills an OleDatabaseCommandParameterCollection whose names match the
 * bracketed placeholders in its SQL, runs one query and maps the first row, or every row, into a
 * result. When no row is found, a method returns a fallback instead: -1 for IDs, a "not assigned"
 * spectrum with ID -1, the not-assigned content string, or null for bytes. Overloads without a
 * transaction flag pass false. File bytes go from an ID to a checksum and then through the shared
 * FileContentCache, unless m_DeactivateFileCache sends them straight to the database.
 */
using System;
using System.Collections.Generic;
using Dial.Data.OleDatabases;
using System.Data.OleDb;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Dial.Ralneren.UnifiedLuminaireData;
using Dial.Ralneren;

namespace Structure
{
    /// <summary>
    /// Handles database operations.
    /// </summary>
    public partial class DBA
    {
		/// <summary>
		/// Returns the spectrum list of the chosen type.
		/// </summary>
		public List<Spectrum> GetSpectrumList(int type)
		{
            List<Spectrum> spectrumList = new List<Spectrum> ( );

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            // The spectrum type is passed as an integer parameter bound to the [TypeID:]
            // placeholder, so only rows whose Type equals it come back.
            OleDatabaseCommandParameter spectrumTypeIDParameter = new OleDatabaseCommandParameter ( "TypeID", OleDbType.Integer, type );
            parameterList.Add ( spectrumTypeIDParameter );

			// Passing false runs the query outside a transaction; the overload below takes the
			// flag from its caller instead.
			DataTable spectrumTable = ExecuteDBQuery ( "SELECT ID, Label, Content, [Type] FROM Spectrum WHERE [Type] = [TypeID:]", parameterList, false );

            int rowCounter = spectrumTable.Rows.Count;

			// Type 1 gets a leading placeholder entry with ID -1 built from the
			// NotAssignedSpectrum resource, so the list offers a "not assigned" choice ahead of
			// the stored rows.
			if (type == 1)
            {
                spectrumList.Add ( new Spectrum ( -1, Resource1.NotAssigned, Resource1.NotAssignedSpectrum ) );
			}

			// Type 2 gets the same ID -1 placeholder but built from the NotAssignedFilterSpectrum
			// resource. Any other type gets no placeholder. For example, type 2 with three
			// matching rows returns four entries, with the placeholder at index 0.
			if (type == 2)
            {
                spectrumList.Add ( new Spectrum ( -1, Resource1.NotAssigned, Resource1.NotAssignedFilterSpectrum ) );
            }

			// Database rows are appended after any placeholder, in the order the DataTable returns
			// them; the query has no ORDER BY.
			for (int i = 0; i < rowCounter; i++)
			{
				int	 id         = Convert.ToInt32 ( spectrumTable.Rows[i]["ID"] );
				// Label and Content are cast straight to string, so a DBNull in either column
				// throws InvalidCastException; both columns must hold text.
				string name     = (string)spectrumTable.Rows[i]["Label"];
				string content  = (string)spectrumTable.Rows[i]["Content"];
				int		spType     = 0;
                
				// Only the Type column is checked for DBNull, which maps to 0 before the
				// four-argument Spectrum constructor is called.
				if (spectrumTable.Rows[i]["Type"] != System.DBNull.Value)
				{
					spType = Convert.ToInt32(spectrumTable.Rows[i]["Type"]);
				}
				
				spectrumList.Add ( new Spectrum ( id, name, content, spType ) );
			}

            return spectrumList;
		}

        /// <summary>
		/// Returns the spectrum list of the chosen type with transaction.
		/// </summary>
        public List<Spectrum> GetSpectrumList(int type, bool transaction)
        {
            List<Spectrum> spectrumList = new List<Spectrum> ( );

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter spectrumTypeIDParameter = new OleDatabaseCommandParameter ( "TypeID", OleDbType.Integer, type );
            parameterList.Add ( spectrumTypeIDParameter );

            // Same query and mapping as the overload above, but the caller decides through the
            // transaction flag whether ExecuteDBQuery runs it in a transaction.
            DataTable spectrumTable = ExecuteDBQuery ( "SELECT ID, Label, Content, [Type] FROM Spectrum WHERE [Type] = [TypeID:]", parameterList, transaction );

            int rowCounter = spectrumTable.Rows.Count;

            // The placeholder rules match the other overload: type 1 and type 2 each get their own
            // ID -1 entry first.
            if (type == 1)
            {
                spectrumList.Add ( new Spectrum ( -1, Resource1.NotAssigned, Resource1.NotAssignedSpectrum ) );
            }

            if (type == 2)
            {
                spectrumList.Add ( new Spectrum ( -1, Resource1.NotAssigned, Resource1.NotAssignedFilterSpectrum ) );
            }

            for (int i = 0; i < rowCounter; i++)
            {
                int id = Convert.ToInt32 ( spectrumTable.Rows[i]["ID"] );
                string name = (string)spectrumTable.Rows[i]["Label"];
                string content = (string)spectrumTable.Rows[i]["Content"];
                int spType = 0;

                if (spectrumTable.Rows[i]["Type"] != System.DBNull.Value)
                {
                    spType = Convert.ToInt32 ( spectrumTable.Rows[i]["Type"] );
                }

                spectrumList.Add ( new Spectrum ( id, name, content, spType ) );
            }

            return spectrumList;
        }
		/// <summary>
		/// Returns the spectrum for a given ID.
		/// </summary>
		public Spectrum GetSpectrum(int id)
		{
			// This fallback, with ID -1 and the literal label "Not Assigned", is returned
			// unchanged when no Spectrum row has the requested ID.
			Spectrum spectrum = new Spectrum(-1, "Not Assigned", Resource1.NotAssignedSpectrum);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter spectrumIDParameter = new OleDatabaseCommandParameter ( "ID", OleDbType.Integer, id );
            parameterList.Add ( spectrumIDParameter );

            // ID is matched by equality, so at most the first returned row is used below.
            DataTable spectrumTable = ExecuteDBQuery ( "SELECT ID, Label, Content, [Type] FROM Spectrum WHERE ID=[ID:]", parameterList, false );
			
            int rowCounter = spectrumTable.Rows.Count;
			
			// With no row the fallback above is kept; otherwise the first row replaces it. Label
			// and Content must be non-null, and a null Type becomes 0.
			if(rowCounter>0)
			{
                int iID = Convert.ToInt32(spectrumTable.Rows[0]["ID"]);
                string sLabel = (string)spectrumTable.Rows[0]["Label"];
                string sContent = (string)spectrumTable.Rows[0]["Content"];
                int sType = 0;
                if (spectrumTable.Rows[0]["Type"] != System.DBNull.Value)
                {
                    sType = Convert.ToInt32(spectrumTable.Rows[0]["Type"]);
                }
            
                spectrum = new Spectrum(iID, sLabel, sContent, sType);
			}

			return spectrum;
		}

		/// <summary>
		/// Returns the spectrum for a given ID with transaction.
		/// </summary>
        public Spectrum GetSpectrum(int id, bool transaction)
		{
			// Same fallback as the overload without a flag; only the transaction handling of the
			// query differs.
			Spectrum spectrum = new Spectrum(-1, "Not Assigned", Resource1.NotAssignedSpectrum);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter spectrumIDParameter = new OleDatabaseCommandParameter ( "ID", OleDbType.Integer, id );
            parameterList.Add ( spectrumIDParameter );

            // The caller's transaction flag is passed through to ExecuteDBQuery.
            DataTable spectrumTable = ExecuteDBQuery ( "SELECT ID, Label, Content, [Type] FROM Spectrum WHERE ID=[ID:]", parameterList, transaction );
			
            int rowCounter = spectrumTable.Rows.Count;
			
			if(rowCounter>0)
			{
				int    iID    = Convert.ToInt32(spectrumTable.Rows[0]["ID"]);
				string sLabel = (string)spectrumTable.Rows[0]["Label"];
				string sContent= (string)spectrumTable.Rows[0]["Content"];
				int		sType   = 0;
                if (spectrumTable.Rows[0]["Type"] != System.DBNull.Value)
                {
                    sType = Convert.ToInt32(spectrumTable.Rows[0]["Type"]);
                }
                
				spectrum = new Spectrum(iID,sLabel,sContent, sType);
			}

			return spectrum;
		}

        /// <summary>
        /// Finds the child node that is linked under the given node through NodeLink and that is a
        /// design criterion of the lamp-type subtype. Returns its ID, or -1 when no such child
        /// exists.
        /// </summary>
        public int GetLampTypeID ( int nodeID, bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeIDParameter = new OleDatabaseCommandParameter ( "NodeID", OleDbType.Integer, nodeID );
            OleDatabaseCommandParameter nodeTypeIDParameter = new OleDatabaseCommandParameter ( "NodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion );
            OleDatabaseCommandParameter nodeSubTypeIDParameter = new OleDatabaseCommandParameter ( "NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.DCLampType );
            parameterList.Add ( nodeIDParameter );
            parameterList.Add ( nodeTypeIDParameter );
            parameterList.Add ( nodeSubTypeIDParameter );

            // NodeLink joins the given node as ParentID to candidate nodes as ChildID. Those
            // candidates are then filtered by NodeTypes.DesignCriterion and
            // NodeSubTypes.DCLampType.
            DataTable lampTable = ExecuteDBQuery ( @"SELECT DCNode.ID
            FROM (Node AS LampNode INNER JOIN NodeLink ON LampNode.ID = NodeLink.ParentID) INNER JOIN Node AS DCNode ON NodeLink.ChildID = DCNode.ID
            WHERE LampNode.ID=[NodeID:] AND DCNode.NodeTypeID=[NodeTypeID:] AND DCNode.NodeSubTypeID=[NodeSubTypeID:]", parameterList, transaction );

            // -1 marks "no lamp type linked". If several children match, only the first returned
            // row is used, and with no ORDER BY which one that is depends on the database.
            int lampTypeID = -1;

            if (lampTable.Rows.Count > 0)
            {
                lampTypeID = Convert.ToInt32 ( lampTable.Rows[0]["ID"] );
            }

            return lampTypeID;
        }

        /// <summary>
        /// Looks up the LuminaireTypeInformation row whose mounting type, light distribution type
        /// and 3D shape all equal the given IDs. Returns its ID, or -1 when none matches.
        /// </summary>
        public int GetLuminaireInfoID ( int mountingTypeID, int shape3DID, int lumDistTypeID, bool transaction )
        {
            int ltiID = -1;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter mountingTypeIDParameter = new OleDatabaseCommandParameter ( "MountingTypeID", OleDbType.Integer, mountingTypeID );
            OleDatabaseCommandParameter lumDistTypeIDParameter = new OleDatabaseCommandParameter ( "LumDistTypeID", OleDbType.Integer, lumDistTypeID );
            OleDatabaseCommandParameter shape3DIDParameter = new OleDatabaseCommandParameter ( "Shape3DID", OleDbType.Integer, shape3DID );
            parameterList.Add ( mountingTypeIDParameter );
            parameterList.Add ( lumDistTypeIDParameter );
            parameterList.Add ( shape3DIDParameter );

            // All three columns must match exactly. For example, mounting 2, shape 5 and
            // distribution 1 find only a row holding exactly those three values.
            DataTable ltiTable = ExecuteDBQuery ( @"SELECT ID FROM LuminaireTypeInformation 
            WHERE MountingType=[MountingTypeID:] AND LumDistType=[LumDistTypeID:] AND Shape3D=[Shape3DID:]", parameterList, transaction );

            // Only the first matching row is read; any further matches are ignored.
            if (ltiTable.Rows.Count > 0)
            {
                ltiID = Convert.ToInt32 ( ltiTable.Rows[0]["ID"] );
            }

            return ltiID;
        }

        /// <summary>
        /// Returns one row per combination of an article node, its internal identifier, its name
        /// text and its article number text. The name and number are restricted to entries flagged
        /// DialDefined=1 with LanguageID 0.
        /// </summary>
        public DataTable GetLuminaireTable ( bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeTypeIDParameter = new OleDatabaseCommandParameter ( "NodeTypeID", OleDbType.Integer, (int)NodeTypes.Article );
            OleDatabaseCommandParameter langDepInfoTypeIDParameter = new OleDatabaseCommandParameter ( "LangDepInfoTypeID", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name );
            OleDatabaseCommandParameter langDepInfoTypeIDParameterNum = new OleDatabaseCommandParameter ( "LangDepInfoTypeIDNum", OleDbType.Integer, (int)LanguageDependentInfoTypes.Number );
            parameterList.Add ( nodeTypeIDParameter );
            parameterList.Add ( langDepInfoTypeIDParameter );
            parameterList.Add ( langDepInfoTypeIDParameterNum );

            // The WHERE clause tests columns of both left-joined LanguageDependentInfo aliases, so
            // rows where either side is null drop out. A node needs both a matching name entry and
            // a matching number entry to appear. A node with several Link or info-link rows can
            // appear more than once.
            DataTable leoTable = ExecuteDBQuery ( @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.[Content], LanguageDependentInfoNum.[Content] AS ArticleNumber
            FROM ((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]", parameterList, transaction );

            return leoTable;
        }

        /// <summary>
        /// Same query as the overload above, further limited to the given article node IDs. An
        /// empty list is changed in place: -1 is added to the caller's list.
        /// </summary>
        public DataTable GetLuminaireTable ( List<int> articleNodeIDs, bool transaction )
        {
            // Adding -1 keeps the IN clause from being empty, since "IN ( )" would not be valid
            // SQL. After this step the list always holds at least one value.
            if (articleNodeIDs.Count == 0)
            {
                articleNodeIDs.Add ( -1 );
            }
            // The IN list is built as text because the placeholder parameters carry single values.
            // Only integers are appended, so the text holds nothing but digits, minus signs,
            // commas and spaces.
            StringBuilder articleNodeIDRestrictions = new StringBuilder ( "( " );
            foreach (int id in articleNodeIDs)
            {
                articleNodeIDRestrictions.Append ( id + ", " );
            }
            string theString = articleNodeIDRestrictions.ToString ( );
            // For IDs 5 and 7 the builder holds "( 5, 7, ". TrimEnd strips the trailing comma and
            // space to give "( 5, 7", and the next line closes it as "( 5, 7 )". An empty input
            // gives "( -1 )".
            theString = theString.TrimEnd ( new char[] { ',', ' ' } );
            theString = theString + " )";

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeTypeIDParameter = new OleDatabaseCommandParameter ( "NodeTypeID", OleDbType.Integer, (int)NodeTypes.Article );
            OleDatabaseCommandParameter langDepInfoTypeIDParameter = new OleDatabaseCommandParameter ( "LangDepInfoTypeID", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name );
            OleDatabaseCommandParameter langDepInfoTypeIDParameterNum = new OleDatabaseCommandParameter ( "LangDepInfoTypeIDNum", OleDbType.Integer, (int)LanguageDependentInfoTypes.Number );
            parameterList.Add ( nodeTypeIDParameter );
            parameterList.Add ( langDepInfoTypeIDParameter );
            parameterList.Add ( langDepInfoTypeIDParameterNum );

            // The three placeholders still go through parameterList; only the trailing Node.ID IN
            // list is concatenated into the SQL.
            DataTable leoTable = ExecuteDBQuery ( @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.[Content], LanguageDependentInfoNum.[Content] AS ArticleNumber
            FROM ((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:] AND Node.ID IN " + theString, parameterList, transaction );

            return leoTable;
        }

        /// <summary>
        /// Returns every LuminaireTypeInformation row for the given mounting type and GUI shape,
        /// with the same column set as GetGeometryValues. The DataTable may be empty, and callers
        /// read it column by column.
        /// </summary>
        public DataTable GetAvailableGeometries ( int ralnerenMountingTypeID, int guiShapeID, bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter mountingTypeIDParameter = new OleDatabaseCommandParameter ( "MountingTypeID", OleDbType.Integer, ralnerenMountingTypeID );
            OleDatabaseCommandParameter guiShapeIDParameter = new OleDatabaseCommandParameter ( "GUIShapeID", OleDbType.Integer, guiShapeID );
            parameterList.Add ( mountingTypeIDParameter );
            parameterList.Add ( guiShapeIDParameter );

            // Both filters are exact equality; no row is preferred over another and none is chosen
            // here.
            DataTable ltiTable = ExecuteDBQuery ( @"SELECT LuminaireTypeInformation.ID, LuminaireTypeInformation.MountingType, LuminaireTypeInformation.GUIShapeID, LuminaireTypeInformation.LumDistType, LuminaireTypeInformation.Shape3D, LuminaireTypeInformation.Shape2D, LuminaireTypeInformation.DataItemPosY, LuminaireTypeInformation.LeoPosX, LuminaireTypeInformation.LeoPosY, LuminaireTypeInformation.LeoPosZ, LuminaireTypeInformation.DefaultDistanceID, LuminaireTypeInformation.MountingHeightID, LuminaireTypeInformation.DataItemTextXID, LuminaireTypeInformation.DataItemTextYID, LuminaireTypeInformation.DataItemTextZID, LuminaireTypeInformation.LeoTextXID, LuminaireTypeInformation.LeoTextYID, LuminaireTypeInformation.LeoTextZID, LuminaireTypeInformation.Picture, LuminaireTypeInformation.Comment
            FROM LuminaireTypeInformation
            WHERE LuminaireTypeInformation.MountingType=[MountingTypeID:] AND LuminaireTypeInformation.GUIShapeID=[GUIShapeID:]", parameterList, transaction );

            return ltiTable;
        }

        /// <summary>
        /// Returns the LuminaireTypeInformation row with the given ID as a DataTable. The table has
        /// at most one row if ID is unique, and none for an unknown ID.
        /// </summary>
        public DataTable GetGeometryValues ( int geoID, bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter geoIDParameter = new OleDatabaseCommandParameter ( "GeoID", OleDbType.Integer, geoID );
            parameterList.Add ( geoIDParameter );

            // Column list matches GetAvailableGeometries, so code that reads one table can read
            // the other.
            DataTable ltiTable = ExecuteDBQuery ( @"SELECT LuminaireTypeInformation.ID, LuminaireTypeInformation.MountingType, LuminaireTypeInformation.GUIShapeID, LuminaireTypeInformation.LumDistType, LuminaireTypeInformation.Shape3D, LuminaireTypeInformation.Shape2D, LuminaireTypeInformation.DataItemPosY, LuminaireTypeInformation.LeoPosX, LuminaireTypeInformation.LeoPosY, LuminaireTypeInformation.LeoPosZ, LuminaireTypeInformation.DefaultDistanceID, LuminaireTypeInformation.MountingHeightID, LuminaireTypeInformation.DataItemTextXID, LuminaireTypeInformation.DataItemTextYID, LuminaireTypeInformation.DataItemTextZID, LuminaireTypeInformation.LeoTextXID, LuminaireTypeInformation.LeoTextYID, LuminaireTypeInformation.LeoTextZID, LuminaireTypeInformation.Picture, LuminaireTypeInformation.Comment
            FROM LuminaireTypeInformation
            WHERE LuminaireTypeInformation.ID = [GeoID:]", parameterList, transaction );

            return ltiTable;
        }

        /// <summary>
        /// Returns the GeometryValues row or rows for a mounting type and 3D shape. These carry the
        /// 2D shape, the enabled flags for distance, height and dimension inputs, and the
        /// PictureSet and Recessed values.
        /// </summary>
        public DataTable GetLuminaireGeometry ( int mountingTypeID, int shape3DID, bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter mountingTypeIDParameter = new OleDatabaseCommandParameter ( "MountingTypeID", OleDbType.Integer, mountingTypeID );
            OleDatabaseCommandParameter shape3DIDParameter = new OleDatabaseCommandParameter ( "Shape3DID", OleDbType.Integer, shape3DID );
            parameterList.Add ( mountingTypeIDParameter );
            parameterList.Add ( shape3DIDParameter );

            // Matching is by mounting type and Shape3D only, so any row with both values comes
            // back; the caller picks from the table.
            DataTable gvTable = ExecuteDBQuery ( @"SELECT Shape2D, DefaultDistanceEnabled, MountingHeightEnabled,
            DataItemWidthEnabled, DataItemLengthEnabled, DataItemHeightEnabled, LeoWidthEnabled, 
            LeoLengthEnabled, PictureSet, Recessed FROM GeometryValues 
            WHERE MountingType=[MountingTypeID:] AND Shape3D=[Shape3DID:]", parameterList, transaction );

            return gvTable;
        }
		/// <summary>
		/// Returns the ID of the spectrum set to the given node (no transaction)
		/// </summary>
		public int GetSpectrumID(int nodeID)
		{
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeIDParameter = new OleDatabaseCommandParameter ( "NodeID", OleDbType.Integer, nodeID );
            parameterList.Add ( nodeIDParameter );

			// Link is a generic parent-to-child table. ChildTableNameID names the child's table
			// through TableName, and only links whose table name is "Spectrum" have their ChildID
			// joined to Spectrum.ID. The query always runs with transaction false.
			DataTable spectrumIDTable = ExecuteDBQuery ( @"SELECT Spectrum.ID
			FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID
			WHERE (((TableName.Content)=""Spectrum"") AND ((Node.ID)=[NodeID:]))", parameterList, false );
			
			// -1 is returned when the node has no spectrum link; with several links, the first
			// returned row wins.
			int spectrumID = -1;
            if (spectrumIDTable.Rows.Count > 0)
			{
                spectrumID = Convert.ToInt32(spectrumIDTable.Rows[0]["ID"]);
			}

			return spectrumID;
		}

		/// <summary>
		/// Returns the content of the spectrum set to the given node (no transaction)
		/// </summary>
		public string GetSpectrumContent(int nodeID)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeIDParameter = new OleDatabaseCommandParameter ( "NodeID", OleDbType.Integer, nodeID );
            parameterList.Add ( nodeIDParameter );

			// Same node-to-spectrum join as GetSpectrumID, selecting the Content text instead of
			// the ID.
			DataTable spectrumContentTable = ExecuteDBQuery ( @"SELECT Spectrum.Content
			FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID
			WHERE (((TableName.Content)=""Spectrum"") AND ((Node.ID)=[NodeID:]))", parameterList, false );
			
			// The NotAssignedSpectrum resource text is the result when no spectrum is linked. A
			// linked row with null Content throws on the string cast.
			string spectrumContent = Resource1.NotAssignedSpectrum;

            if (spectrumContentTable.Rows.Count > 0)
			{
                spectrumContent = (string)spectrumContentTable.Rows[0]["Content"];
			}

			return spectrumContent;
		}

        /// <summary>
        /// Returns the content of a spectrum as byte array
        /// </summary>
        /// <param name="checksum">Checksum of the content</param>
        /// <param name="transaction">Whether this action should be performed in a transaction</param>
        /// <returns>The bytes of the content</returns>
        [Obsolete ( "Use GetFileContentUsingFileCache for improved performance" )]
        public byte[] GetFileContent ( string checksum, bool transaction )
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter ( "FileCheckSum", OleDbType.VarChar, checksum );
            parameterList.Add ( checksumParameter );

            // The checksum is bound as VarChar and compared for equality, so it must match the
            // stored text exactly, including case as the database compares it.
            DataTable spectrumContentTable = ExecuteDBQuery ( "SELECT BinaryContent FROM FileContent WHERE CheckSum = [FileCheckSum:]", parameterList, transaction );

            // null is returned when no row has this checksum. A row with DBNull BinaryContent
            // throws on the byte[] cast.
            byte[] fileContent = null;

            if (spectrumContentTable.Rows.Count > 0)
            {
                fileContent = (byte[])spectrumContentTable.Rows[0]["BinaryContent"];
            }

            return fileContent;
        }

        /// <summary>
        /// Returns the content of a spectrum as byte array and uses a file cache to improve performance
        /// </summary>
        /// <param name="fileContentID">ID of the Content</param>
        /// <param name="transaction">Whether this action should be performed in a transaction</param>
        /// <returns>The bytes of the content</returns>
        public byte[] GetFileContentUsingFileCache ( int fileContentID, bool transaction )
        {
            // With the cache switched off, the ID goes straight to the GetFileContent overload
            // that takes an ID, and no checksum lookup happens.
            if (m_DeactivateFileCache)
            {
                return GetFileContent ( fileContentID, transaction );
            }

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter fileContentIDParameter = new OleDatabaseCommandParameter ( "FileContentID", OleDbType.Integer, fileContentID );
            parameterList.Add ( fileContentIDParameter );


            // The ID is first resolved to its checksum because the cache is keyed by checksum. Two
            // IDs that share a checksum therefore share one cache entry.
            DataTable spectrumContentTable = ExecuteDBQuery ( "SELECT CheckSum FROM FileContent WHERE ID = [FileContentID:]", parameterList, transaction );

            if (spectrumContentTable.Rows.Count > 0)
            {
                string checksum = Convert.ToString ( spectrumContentTable.Rows[0]["CheckSum"] );

                // Delegates to the checksum overload, which serves from or fills FileContentCache.
                return GetFileContentUsingFileCache ( checksum, transaction );
            }

            // An ID with no FileContent row yields null without touching the cache.
            return null;
        }

        /// <summary>
        /// Returns the content of a spectrum as byte array and uses a file cache to improve performance
        /// </summary>
        /// <param name="checksum">Checksum of the content</param>
        /// <param name="transaction">Whether this action should be performed in a transaction</param>
        /// <returns>The bytes of the content</returns>
        public byte[] GetFileContentUsingFileCache ( string checksum, bool transaction )
        {
            // m_DeactivateFileCache is checked again so that callers using the checksum directly
            // also bypass the cache when it is off.
            if (m_DeactivateFileCache)
            {
                return GetFileContent ( checksum, transaction );
            }

            // A hit returns the cached array itself, with no database query. The same array object
            // may be handed to several callers.
            if (FileContentCache.ContainsKey ( checksum ))
            {
                return FileContentCache.GetItem ( checksum );
            }
            else
            {
                // On a miss the bytes are read once and stored under the checksum before being
                // returned. A checksum with no row returns null from GetFileContent, and that null
                // is passed to the cache's Add as well.
                byte[] fileContent = GetFileContent ( checksum, transaction );
                FileContentCache.Add ( checksum, fileContent );
                
                return fileContent;
            }
        }

		/// <summary>
		/// Returns the spectrum for a given nodeID.
		/// </summary>
        public Spectrum GetSpectrumByNodeID ( int nodeID, bool transaction )
		{
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter nodeIDParameter = new OleDatabaseCommandParameter ( "NodeID", OleDbType.Integer, nodeID );
            parameterList.Add ( nodeIDParameter );

            // Same node-to-spectrum join as GetSpectrumID, but it returns the full row so a
            // complete Spectrum can be built. The caller's transaction flag is honoured.
            DataTable spectrumTable = ExecuteDBQuery ( @"SELECT Spectrum.ID, Spectrum.[Label], Spectrum.Content, Spectrum.[Type]
			FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID
			WHERE (((TableName.Content)=""Spectrum"") AND ((Node.ID)=[NodeID:]))", parameterList, transaction );

			// The fallback has ID -1, the literal label "Not assigned" and the NotAssignedSpectrum
			// content. It stays in place when the node has no linked spectrum.
			Spectrum spectrum = new Spectrum(-1, "Not assigned", Resource1.NotAssignedSpectrum);
			if(spectrumTable.Rows.Count>0)
			{
				int		spID	  = Convert.ToInt32(spectrumTable.Rows[0]["ID"]);
				string	spLabel   = (string)spectrumTable.Rows[0]["Label"];
				string	spContent = (string)spectrumTable.Rows[0]["Content"];
				int		spType    = 0;
                if (spectrumTable.Rows[0]["Type"] != System.DBNull.Value)
                {
                    spType = Convert.ToInt32(spectrumTable.Rows[0]["Type"]);
                }

				spectrum = new Spectrum(spID,spLabel,spContent, spType);
			}

			return spectrum;
		}
/// <summary>
        /// Returns the ID of a geometryheightleo by the given height values of all light planes. If the geometryheightleo does not exist the method returns 
        /// -1.
        /// </summary>
        public int CheckGeometryHeightLEOInDB(GeometryHeightLEO geoHeightLEO, bool transaction)
        {
            // Each of the four heights is bound as a Double parameter, read from HeightC0,
            // HeightC90, HeightC180 and HeightC270 of the given object.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter parameterHeightC0 = new OleDatabaseCommandParameter ( "HeightC0", OleDbType.Double, geoHeightLEO.HeightC0 );
            OleDatabaseCommandParameter parameterHeightC90 = new OleDatabaseCommandParameter ( "HeightC90", OleDbType.Double, geoHeightLEO.HeightC90 );
            OleDatabaseCommandParameter parameterHeightC180 = new OleDatabaseCommandParameter ( "HeightC180", OleDbType.Double, geoHeightLEO.HeightC180 );
            OleDatabaseCommandParameter parameterHeightC270 = new OleDatabaseCommandParameter ( "HeightC270", OleDbType.Double, geoHeightLEO.HeightC270 );
            parameterList.Add ( parameterHeightC0 );
            parameterList.Add ( parameterHeightC90 );
            parameterList.Add ( parameterHeightC180 );
            parameterList.Add ( parameterHeightC270 );

            // The match is exact equality on all four doubles. For example, a stored 2.5 is found
            // for 2.5 but not for 2.5000001, so the values must equal the stored ones bit for bit.
            DataTable geoHeightLeoTable = ExecuteDBQuery ( @"SELECT ID FROM GeometryHeightLightEmittingObject WHERE HeightC0=[HeightC0:] AND HeightC90=[HeightC90:] AND HeightC180=[HeightC180:] AND HeightC270=[HeightC270:]", parameterList, transaction );

            // The first matching ID is returned; -1 means no row has all four heights.
            if (geoHeightLeoTable.Rows.Count > 0)
                return Convert.ToInt32 ( geoHeightLeoTable.Rows[0]["ID"] );
            return -1;
        }
/// <summary>
        /// Returns the ID of a photometry property by the given photometry properties. If the photometry property does not exist the method returns 
        /// -1.
        /// </summary>
        /// <param name="photoMF"></param>
        /// <returns></returns>
        public int CheckPhotometryMFInDB(PhotometryMF photoMF, bool transaction)
        {
            // The maintenance interval and the four maintenance factors (very clean, clean,
            // normal, dirty) are bound as Double parameters in the same order their placeholders
            // appear in the query.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ( );
            OleDatabaseCommandParameter parameterInterval = new OleDatabaseCommandParameter ( "Interval", OleDbType.Double, photoMF.MaintenanceInterval );
            OleDatabaseCommandParameter parameterMFVeryClean = new OleDatabaseCommandParameter ( "MFVeryClean", OleDbType.Double, photoMF.MFVeryClean );
            OleDatabaseCommandParameter parameterMFClean = new OleDatabaseCommandParameter ( "MFClean", OleDbType.Double, photoMF.MFClean );
            OleDatabaseCommandParameter parameterMFNormal = new OleDatabaseCommandParameter ( "MFNormal", OleDbType.Double, photoMF.MFNormal );
            OleDatabaseCommandParameter parameterMFDirty = new OleDatabaseCommandParameter ( "MFDirty", OleDbType.Double, photoMF.MFDirty );
            parameterList.Add ( parameterInterval );
            parameterList.Add ( parameterMFVeryClean );
            parameterList.Add ( parameterMFClean );
            parameterList.Add ( parameterMFNormal );
            parameterList.Add ( parameterMFDirty );

            // All five values must equal the stored doubles exactly. The first matching ID is
            // returned below, and -1 when none match.
            DataTable photometryTable= ExecuteDBQuery ( "SELECT ID FROM LightEmittingObjMF WHERE MaintenanceInterval=[Interval:] AND MaintenanceFactorVeryClean=[MFVeryClean:] AND MaintenanceFactorClean=[MFClean:] AND MaintenanceFactorNormal=[MFNormal:] AND MaintenanceFactorDirty=[MFDirty:]", parameterList, transaction );
            if (photometryTable.Rows.Count >0 )
                return Convert.ToInt32 ( photometryTable.Rows[0]["ID"] );
            return -1;
        }
    }

}
