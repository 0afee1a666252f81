/*
 * Wraps a DBI database interface with pass-throughs for connection, transaction and state calls,
 * cache settings and read-only lookups over a node-based schema. In that schema, Node rows are
 * tied to Information, LanguageDependentInfo, file and article rows through link tables. Every
 * query builds a named parameter collection and hands SQL with matching [Name:] placeholders to
 * ExecuteDBQuery together with a transaction flag. It then maps the returned DataTable rows into
 * Item, LanguageDependentInformation, DesignCategory or Spectrum objects. The file content cache
 * and its deactivation flag are static and shared by all instances, while the item and article
 * caches and their hit and miss counters belong to each instance.
 */
namespace Structure {
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Dial.Data.OleDatabases;
	
	public partial class DBA {
		#region Definitions
		/// <summary>
		/// Minimum database structure version this code requires; callers read it through the
		/// static MinRequiredDBStructure property.
		/// </summary>
		private const string m_MinDBStructure = "3.0.1.0";
		private Dictionary<Geometry, object> m_TempIDTable;
		private bool m_ForSearchTableBuilderOnly;
		private bool m_UseFileContentCache;
		/// <summary>
		/// Static, so one setting applies to every DBA instance at once; it is read and written
		/// only through the static DeactivateFileCache property.
		/// </summary>
		private static bool m_DeactivateFileCache;
		/// <summary>
		/// Backing value for UseCatalogueCache; it starts as false until a caller sets it.
		/// </summary>
		private bool m_UseCatalogueCache;
		#endregion

		#region Events
		public event DBAEventHandler OperationFailed;
		public event DBAEventHandler OperationDebug;

		/// <summary>
		/// Raises OperationFailed only when at least one handler is attached; with no handlers the
		/// event args are simply dropped.
		/// </summary>
		private void OnOperationFailed(DBAEventArgs e) {
			if(OperationFailed != null) OperationFailed(this, e);
		}

		/// <summary>
		/// Same pattern as OnOperationFailed, for the debug event.
		/// </summary>
		private void OnOperationDebug(DBAEventArgs e) {
			if(OperationDebug != null) OperationDebug(this, e);
		}
		#endregion

		#region Key variables
		private readonly string DBPath = String.Empty;
		/// <summary>
		/// Connection, transaction and ConnectionState calls below pass straight through to this
		/// object, created once per DBA from the same path.
		/// </summary>
		private readonly DBI m_DBI;
		#endregion
		
		/// <summary>
		/// Plain per-instance counters that start at zero for every new DBA.
		/// </summary>
		private int m_NoArticles = 0;
		private int m_ProcessedArticles = 0;
		
		#region Caches
		/// <summary>
		/// Per-instance caches whose limits are set in the constructor and can be changed through
		/// ItemCacheLimit and ArticleCacheLimit.
		/// </summary>
		private ObjectCache m_ObjectCache = new ObjectCache();
		private ObjectCache m_ArticleCache = new ObjectCache();
		/// <summary>
		/// Index 0 holds the hit count and index 1 the miss count, as read by ItemCacheHits and
		/// ItemCacheMisses; ResetItemCacheStats zeroes both.
		/// </summary>
		private long[] m_ObjectCacheStats = new long[2];
		/// <summary>
		/// Same layout as the item counters, index 0 hits and index 1 misses, read by
		/// ArticleCacheHits and ArticleCacheMisses.
		/// </summary>
		private long[] m_ArticleCacheStats = new long[2];
		#endregion

		#region Constructor
		/// <summary>
		/// Stores the path, creates the DBI for it and sets default cache limits. FileContentCache
		/// is static, so constructing any DBA resets the shared file cache limit to 1024 * 1024 *
		/// 20 = 20,971,520, overwriting a value set earlier through FileCacheLimit.
		/// </summary>
		public DBA(string dbPath) {
			DBPath = dbPath;
			m_DBI = new DBI(dbPath);
			
			// Default value 20 MB
			FileContentCache.Limit = (long)1024 * (long)1024 * (long)20;
			// Default value 250 data items
			m_ObjectCache.Limit = (long)250;
			// Default value 10 articles
			m_ArticleCache.Limit = (long)10;
		}
		#endregion

		#region DB operations
		/// <summary>
		/// The transaction and connection methods only forward to the DBI; the order of open,
		/// begin, end or roll back and close is kept by that object, not here.
		/// </summary>
		public void OpenDBConnection() {
			m_DBI.OpenDBConnection();
		}

		public void BeginTransaction() {
			m_DBI.BeginTransaction();
		}

		public void EndTransaction() {
			m_DBI.EndTransaction();
		}

		public void RollBackTransaction() {
			m_DBI.RollBackTransaction();
		}

		public void CloseDBConnection() {
			m_DBI.CloseDBConnection();
		}
		
		/// <summary>
		/// Casts the static DBI.DBType to DatabaseTypes, so it can be read without a DBA instance.
		/// </summary>
		public static DatabaseTypes DBMSType {
			get {return (DatabaseTypes)DBI.DBType;}
		}

		public static string MinRequiredDBStructure {
			get {return m_MinDBStructure;}
		}
		
		/// <summary>
		/// Reads and writes the limit of the static file content cache, so a change affects all
		/// instances until the next DBA constructor resets it to its default.
		/// </summary>
		public static long FileCacheLimit {
			get {
				return FileContentCache.Limit;
			}
			set {
				FileContentCache.Limit = value;
			}
		}
		
		/// <summary>
		/// Limit of this instance's item cache; other DBA instances keep their own limits.
		/// </summary>
		public long ItemCacheLimit {
			get{
				return m_ObjectCache.Limit;
			}
			set {
				m_ObjectCache.Limit = value;
			}
		}
		
		public int ItemCacheCount {
			get {
				return m_ObjectCache.ItemCount;
			}
		}
		
		public long ItemCacheHits {
			get {
				return m_ObjectCacheStats[0];
			}
		}
		
		public long ItemCacheMisses {
			get {
				return m_ObjectCacheStats[1];
			}
		}
		
		/// <summary>
		/// The strategy is stored on the item cache itself; the article cache has its own
		/// independent strategy below.
		/// </summary>
		public CacheStrategy ItemCacheStrategy {
			get {
				return m_ObjectCache.CacheStrategy;
			}
			set {
				m_ObjectCache.CacheStrategy = value;
			}
		}

		/// <summary>
		/// Clears only the counters; the cached items themselves stay in place.
		/// </summary>
		public void ResetItemCacheStats() {
			m_ObjectCacheStats[0] = 0;
			m_ObjectCacheStats[1] = 0;
		}
		
		public long ArticleCacheLimit {
			get{
				return m_ArticleCache.Limit;
			}
			set {
				m_ArticleCache.Limit = value;
			}
		}
		
		public int ArticleCacheCount {
			get {
				return m_ArticleCache.ItemCount;
			}
		}
		
		public long ArticleCacheHits {
			get {
				return m_ArticleCacheStats[0];
			}
		}
		
		public long ArticleCacheMisses {
			get {
				return m_ArticleCacheStats[1];
			}
		}
		
		public CacheStrategy ArticleCacheStrategy {
			get {
				return m_ArticleCache.CacheStrategy;
			}
			set {
				m_ArticleCache.CacheStrategy = value;
			}
		}

		/// <summary>
		/// Clears only the article hit and miss counters, leaving cached articles untouched.
		/// </summary>
		public void ResetArticleCacheStats() {
			m_ArticleCacheStats[0] = 0;
			m_ArticleCacheStats[1] = 0;
		}
		
		public ConnectionState State {
			get {
				return m_DBI.State;
			}
		}
		
		public static bool DeactivateFileCache {
			get {
				return DBA.m_DeactivateFileCache;
			}
			set {
				DBA.m_DeactivateFileCache = value;
			}
		}
		
		/// <summary>
		/// Size reported by the shared static cache, so it covers content loaded through any DBA
		/// instance.
		/// </summary>
		public static long CurrentFileCacheSize {
			get {
				return DBA.FileContentCache.CurrentSize;
			}
		}

		public bool UseCatalogueCache {
			get {
				return m_UseCatalogueCache;
			}
			set {
				m_UseCatalogueCache = value;
			}
		}
		
		
		/// <summary>
		/// Writes the shared file cache to the given file; any exception is caught and ignored, so
		/// the caller gets no sign that the write failed.
		/// </summary>
		public static void SerializeFileCache(string fileName) {
			try {
				Helper.Serialize(FileContentCache, fileName);
			}
			catch {}
		}
		
		/// <summary>
		/// Replaces the shared file cache with the object read from the file; if reading or the
		/// cast fails, an empty ContentCache is installed instead, so the earlier contents are
		/// discarded in both cases.
		/// </summary>
		public static void DeserializeFileCache(string fileName) {
			try {
				FileContentCache = (ContentCache)Helper.Deserialize(fileName);
			}
			catch {
				FileContentCache = new ContentCache();
			}
		}
		#endregion

		#region DB Queries
		/// <summary>
		/// Returns the content of the built-in Information row labelled Comment that is linked to
		/// the node, or an empty string when none exists. The query always runs with the
		/// transaction flag false.
		/// </summary>
		public string GetComment(int nodeID) {
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
			parameters.Add(param);
			
			DataTable result = ExecuteDBQuery(@"SELECT Information.Content AS LampComment
			FROM (InformationLink INNER JOIN Node ON InformationLink.ParentID = Node.ID) INNER JOIN (InformationType INNER JOIN Information ON (InformationType.DialDefined = Information.DialDefined) AND (InformationType.ID = Information.InformationTypeID)) ON InformationLink.ChildID = Information.ID
			WHERE (((InformationType.[Label])=""Comment"") AND ((InformationType.DialDefined)=1) AND ((Node.ID)=[NodeID:]))", parameters, false);

			string comment = String.Empty;
			// If several comments are linked to the node, only the first returned row is used.
			if(result.Rows.Count > 0) comment = (string)result.Rows[0]["LampComment"];
			return comment;
		}

		/// <summary>
		/// Puts a "Not assigned" entry with ID -1 first, followed by one Item per Spectrum row in
		/// query order, so the list is never empty even for an empty table.
		/// </summary>
		public List<Item> GetSpectrumItems() {
			List<Item>  retVal = new List<Item>();
			
			DataTable lanResult = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum", null, false);
			int rows = lanResult.Rows.Count;

			retVal.Add(new Item(-1, "Not assigned", Resource1.NotAssignedSpectrum));
			
			for(int i = 0; i < rows; i++) {
				int ID = Convert.ToInt32(lanResult.Rows[i]["ID"]);
				string label = (string)lanResult.Rows[i]["Label"];
				string content = (string)lanResult.Rows[i]["Content"];
				
				retVal.Add(new Item(ID, label, content));
			}
			return retVal;
		}
		
		/// <summary>
		/// Lists file nodes of the photometry subtype that are linked to a FileName row. It returns
		/// one Item per distinct row, ordered by file label.
		/// </summary>
		public List<Item> GetLDCItems(bool transaction) {
			List<Item>  LDCList = new List<Item>();
			
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeTypeParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);
			OleDatabaseCommandParameter nodeSubTypeParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Photometry);
			OleDatabaseCommandParameter tableNameParam = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, (int)TableNames.FileName);
			parameters.Add(nodeTypeParam);
			parameters.Add(nodeSubTypeParam);
			parameters.Add(tableNameParam);
			
			DataTable LDCResult = ExecuteDBQuery(@"SELECT DISTINCT FileName.ID AS FileNodeID, FileName.Label, FileContent.ID AS FileContentID, FileContent.CheckSum
			FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
			WHERE (((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((Link.ChildTableNameID)=[TableNameID:])) ORDER BY FileName.Label", parameters, transaction);
			int rows = LDCResult.Rows.Count;

			for(int i = 0; i < rows; i++) {
				int fileID = Convert.ToInt32(LDCResult.Rows[i]["FileNodeID"]);
				string fileLabel = (string)LDCResult.Rows[i]["Label"];
				// The file content ID is stored as current tag since the LDC only consists of one file. This might change later therefore DC and LDC are not congruent in terms of data structure.
				int fileContentID = Convert.ToInt32(LDCResult.Rows[i]["FileContentID"]);
				// The Item carries the file node ID, the file label and the file content ID as its
				// third value.
				Item LDCItem = new Item(fileID, fileLabel, fileContentID);
				
				LDCList.Add(LDCItem);
			}
			return LDCList;
		}

		/// <summary>
		/// Builds one name entry per group node of the given subtype that has a built-in name in
		/// the given language. Tag is a two-element array {node ID, groupID}; for example, node 57
		/// in group 4 gives {57, 4}.
		/// </summary>
		public List<LanguageDependentInformation> GetGroupAssignmentList(int langID, int groupID, bool transaction){
			List<LanguageDependentInformation> resultTable = new List<LanguageDependentInformation>();

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeTypeParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Group);
			OleDatabaseCommandParameter nodeSubTypeParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)groupID);
			OleDatabaseCommandParameter langParam = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, (int)langID);
			OleDatabaseCommandParameter LDITypeParam = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
			parameters.Add(nodeTypeParam);
			parameters.Add(nodeSubTypeParam);
			parameters.Add(langParam);
			parameters.Add(LDITypeParam);
			
			// Filtering happens in HAVING, after grouping; the NodeLink inner join means a group
			// node appears only if it is the child of at least one NodeLink row. Content is cut to
			// its first 65000 characters.
			DataTable res1 = ExecuteDBQuery(
				@"SELECT Node.ID AS NodeID, LanguageDependentInfo.ID AS LangDepInfoID, Left(LanguageDependentInfo.Content,65000) AS Content, Count(NodeLink.ParentID)-1 AS Used
				FROM ((LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
				GROUP BY Node.ID, LanguageDependentInfo.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LanguageDependentInfoTypeID
				HAVING ((Node.NodeTypeID=[NodeTypeID:]) AND (Node.NodeSubTypeID=[NodeSubTypeID:]) AND (LanguageDependentInfo.DialDefined=1) AND (LanguageDependentInfo.LanguageID=[LangID:]) AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:])", parameters, transaction);

			int rows = res1.Rows.Count;
			for(int i = 0; i < rows; i++) {
				int id1 = Convert.ToInt32(res1.Rows[i]["LangDepInfoID"]);
				string c = (string)res1.Rows[i]["Content"];
				int j = Convert.ToInt32(res1.Rows[i]["NodeID"]);
				int k = groupID;
				int[] tagArray = { j, k };
				
				LanguageDependentInformation lang = new LanguageDependentInformation();
				lang.ID = id1;
				lang.Content = c;
				lang.LangID = langID;
				lang.InformationTypeID = (int)LanguageDependentInfoTypes.Name;
				lang.DialDefined = 1;
				lang.Tag = tagArray;
				
				resultTable.Add(lang);
			}

			return resultTable;
		}
		
		/// <summary>
		/// Returns the NodeTypeID of the node, or -1 when no node has that ID.
		/// </summary>
		public int GetNodeTypeID(int nodeID, bool transaction) {
			int returnVal = -1;
			
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
			parameters.Add(nodeIDParam);
			
			DataTable result = ExecuteDBQuery("SELECT Node.ID, Node.NodeTypeID FROM Node WHERE Node.ID=[NodeID:]", parameters, transaction);
			int rows = result.Rows.Count;
			
			if(rows > 0) {
				returnVal = Convert.ToInt32(result.Rows[0]["NodeTypeID"]);
			}
			
			return returnVal;
		}
		
		/// <summary>
		/// Returns the NodeSubTypeID of the node, or -1 when no node has that ID; GetDesignCategory
		/// relies on this for the subtype it stores.
		/// </summary>
		public int GetNodeSubTypeID(int nodeID, bool transaction) {
			int returnVal = -1;

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
			parameters.Add(nodeIDParam);
			
			DataTable result = ExecuteDBQuery("SELECT Node.ID, Node.NodeSubTypeID FROM Node WHERE Node.ID=[NodeID:]", parameters, transaction);
			int rows = result.Rows.Count;
			
			if(rows > 0) {
				returnVal = Convert.ToInt32(result.Rows[0]["NodeSubTypeID"]);
			}
			
			return returnVal;
		}

		/// <summary>
		/// Finds the child nodes of the given node through NodeLink whose type is DesignCriterion
		/// and builds a full DesignCategory for each. Every child costs three further lookups
		/// through GetDesignCategory, so the work grows with the number of children.
		/// </summary>
		public List<DesignCategory> GetDesignCategoryList(int nodeID, int langID, bool transaction){
			List<DesignCategory> retVal = new List<DesignCategory>();
			
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
			OleDatabaseCommandParameter DCNodeTypeIDParam = new OleDatabaseCommandParameter("DCNodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion);
			parameters.Add(nodeIDParam);
			parameters.Add(DCNodeTypeIDParam);
			
			DataTable DCResult = ExecuteDBQuery(
				@"SELECT DCNode.ID
				FROM (Node AS ArticleNode INNER JOIN NodeLink ON ArticleNode.ID = NodeLink.ParentID) INNER JOIN Node AS DCNode ON NodeLink.ChildID = DCNode.ID
				WHERE ArticleNode.ID=[NodeID:] AND DCNode.NodeTypeID=[DCNodeTypeID:]", parameters, transaction);
			int DCRows = DCResult.Rows.Count;
			
			for(int i = 0; i < DCRows; i++) {
				int DCNodeID = Convert.ToInt32(DCResult.Rows[i]["ID"]);
				DesignCategory DC = GetDesignCategory(DCNodeID, langID, transaction);
				retVal.Add(DC);
			}
			
			return retVal;
		}

		/// <summary>
		/// Assembles a DesignCategory from the node ID plus its subtype, information list and
		/// language-dependent information list in the given language. The node is not checked for
		/// existence; a missing node gets subtype -1 from GetNodeSubTypeID.
		/// </summary>
		public DesignCategory GetDesignCategory(int nodeID, int langID, bool transaction) {
			DesignCategory DC = new DesignCategory();
			DC.ID = nodeID;
			DC.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
			DC.Infos = GetInformationList(nodeID, transaction);
			DC.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
			return DC;
		}
		
		/// <summary>
		/// Finds the design criterion node of subtype dcID whose built-in RalnerenId information
		/// has NumericContent equal to dxID, then fills it like the three-argument overload.
		/// Returns null when no node matches; with several matches only the first returned row is
		/// used.
		/// </summary>
		public DesignCategory GetDesignCategory(int dxID, int dcID, int langID, bool transaction) {
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter InfoTypeParam = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, (int)InfoTypes.RalnerenId);
			OleDatabaseCommandParameter NodeTypeIDParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion);
			OleDatabaseCommandParameter DCNodeSubTypeID = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, dcID);
			OleDatabaseCommandParameter DXIDParam = new OleDatabaseCommandParameter("DXID", OleDbType.Integer, dxID);
			parameters.Add(InfoTypeParam);
			parameters.Add(NodeTypeIDParam);
			parameters.Add(DCNodeSubTypeID);
			parameters.Add(DXIDParam);
			
			DataTable dcTable = ExecuteDBQuery(
				@"SELECT Node.ID
				FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID
				WHERE Information.DialDefined=1 AND Information.InformationTypeID=[InfoTypeID:] AND Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] 
				AND Information.NumericContent=[DXID:]", parameters, transaction);
			int dcRows = dcTable.Rows.Count;
			if(dcRows > 0) {
				int nodeID = Convert.ToInt32(dcTable.Rows[0]["ID"]);
				DesignCategory DC = new DesignCategory();
				DC.ID = nodeID;
				DC.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
				DC.Infos = GetInformationList(nodeID, transaction);
				DC.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
				return DC;
			}
			return null;
		}

		/// <summary>
		/// Builds a DesignCategory for every DesignCriterion node of subtype searchCriteriaID, in
		/// query order; no matching nodes gives an empty list, not null.
		/// </summary>
		public List<DesignCategory> GetSearchCriteriaList(int langID, int searchCriteriaID, bool transaction) {
			List<DesignCategory> retVal = new List<DesignCategory>();


			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter NodeTypeIDParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion);
			OleDatabaseCommandParameter NodeSubTypeIDParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, searchCriteriaID);
			parameters.Add(NodeTypeIDParam);
			parameters.Add(NodeSubTypeIDParam);
			
			DataTable elementsTable = ExecuteDBQuery(
				@"SELECT Node.ID FROM Node
				WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]", parameters, transaction);
			int elementsRows = elementsTable.Rows.Count;
			for(int i = 0; i < elementsRows; i++) {
				int nodeID = Convert.ToInt32(elementsTable.Rows[i]["ID"]);
				DesignCategory DC = GetDesignCategory(nodeID, langID, transaction);
				retVal.Add(DC);
			}
			
			return retVal;
		}

		/// <summary>
		/// Returns the built-in names, in the given language, of design criterion nodes of the
		/// given subtype that also carry built-in RalnerenId information. Because of the inner
		/// joins, a node with several matching information or name rows yields one entry per
		/// combination.
		/// </summary>
		public List<LanguageDependentInformation> GetDCList(int langID, int designCriterionID, bool transaction){
			List<LanguageDependentInformation> resultTable = new List<LanguageDependentInformation>();

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter nodeTypeParam = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.DesignCriterion);
			OleDatabaseCommandParameter nodeSubTypeParam = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)designCriterionID);
			OleDatabaseCommandParameter infoTypeParam = new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, (int)InfoTypes.RalnerenId);
			OleDatabaseCommandParameter LDITypeParam = new OleDatabaseCommandParameter("LDITypeID", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
			OleDatabaseCommandParameter langParam = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, (int)langID);
			parameters.Add(nodeTypeParam);
			parameters.Add(nodeSubTypeParam);
			parameters.Add(infoTypeParam);
			parameters.Add(LDITypeParam);
			parameters.Add(langParam);
			
			DataTable res1 = ExecuteDBQuery(
				@"SELECT Node.ID AS NodeID, Information.ID AS InformationID, Information.Content AS RalnerenID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content AS DCName
				FROM (((Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) INNER JOIN Information ON InformationLink.ChildID = Information.ID) INNER JOIN LanguageDependentInfoLink ON Node.ID = LanguageDependentInfoLink.ParentID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
				WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND Information.InformationTypeID=[InformationTypeID:] AND Information.DialDefined=1 AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDITypeID:] AND LanguageDependentInfo.LanguageID=[LangID:]", parameters, transaction);
			int rows = res1.Rows.Count;
			for(int i = 0; i < rows; i++) {
				int id1 = Convert.ToInt32(res1.Rows[i]["LangDepInfoID"]);
				string c = (string)res1.Rows[i]["DCName"];
				int j = Convert.ToInt32(res1.Rows[i]["NodeID"]);
				int k = designCriterionID;
				// Tag holds {node ID, designCriterionID}, the same shape as in
				// GetGroupAssignmentList.
				int[] tagArray = { j, k };
				
				LanguageDependentInformation lang = new LanguageDependentInformation();
				lang.ID = id1;
				lang.Content = c;
				lang.LangID = langID;
				// InformationTypeID is set to the RalnerenId information type here, unlike
				// GetGroupAssignmentList, which stores the name type.
				lang.InformationTypeID = (int)InfoTypes.RalnerenId;
				lang.DialDefined = 1;
				lang.Tag = tagArray;
				
				resultTable.Add(lang);
			}

			return resultTable;
		}

		/// <summary>
		/// Returns true when no Article has this internal identifier, meaning it is still free, and
		/// false when at least one article already uses it.
		/// </summary>
		public bool CheckIdentifier(string identifier, bool transaction) {
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter IdentifierParam = new OleDatabaseCommandParameter("Identifier", OleDbType.VarWChar, identifier);
			parameters.Add(IdentifierParam);
			
			DataTable IdentifierTable = ExecuteDBQuery(
				@"SELECT Article.InternalIdentifier FROM Article WHERE Article.InternalIdentifier=[Identifier:]", parameters, transaction);
			if(IdentifierTable.Rows.Count > 0) return false;
			return true;
		}
		
		/// <summary>
		/// Returns the ID of the first Article whose internal identifier matches, or -1 when none
		/// does.
		/// </summary>
		public int GetArticleIDByIdentifier(string identifier, bool transaction) {
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter IdentifierParam = new OleDatabaseCommandParameter("Identifier", OleDbType.VarWChar, identifier);
			parameters.Add(IdentifierParam);
			
			DataTable IdentifierTable = ExecuteDBQuery(
				@"SELECT Article.ID FROM Article WHERE Article.InternalIdentifier=[Identifier:]", parameters, transaction);
			if(IdentifierTable.Rows.Count > 0) {
				int nodeID = Convert.ToInt32(IdentifierTable.Rows[0]["ID"]);
				return nodeID;
			}
			return -1;
		}
	
		/// <summary>
		/// Lists article names in the given language together with their internal identifiers, and
		/// skips articles whose status has bit 16 set.
		/// </summary>
		public List<Item> GetArticleDescriptionList(int langID, bool transaction) {
			List<Item> result = new List<Item>();
			
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter langParam = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
			OleDatabaseCommandParameter LangDepInfoType = new OleDatabaseCommandParameter("LangDepInfoType", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
			OleDatabaseCommandParameter tableName = new OleDatabaseCommandParameter("TableName", OleDbType.Integer, (int)TableNames.Article);
			OleDatabaseCommandParameter nodeType = new OleDatabaseCommandParameter("NodeType", OleDbType.Integer, (int)NodeTypes.Article);
			parameters.Add(langParam);
			parameters.Add(LangDepInfoType);
			parameters.Add(tableName);
			parameters.Add(nodeType);
			
			DataTable articleLDITable = ExecuteDBQuery(
				@"SELECT LanguageDependentInfo.Content, Article.InternalIdentifier, [_ArticleStatus].ArticleStatusID
				FROM _ArticleStatus INNER JOIN ((Link INNER JOIN ((LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON Link.ParentID = Node.ID) INNER JOIN Article ON Link.ChildID = Article.ID) ON [_ArticleStatus].ArticleID = Node.ID
				WHERE LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoType:] AND Link.ChildTableNameID=[TableName:] AND Node.NodeTypeID=[NodeType:]", parameters, transaction);
			int result_rows = articleLDITable.Rows.Count;

			for(int i = 0; i < result_rows; i++) {
				// The DBNull check comes first because Convert.ToUInt64 cannot convert DBNull, so
				// a null status counts as not set. For example, status 18 (binary 10010) has bit
				// 16 set and is skipped, while status 2 is kept.
				if(articleLDITable.Rows[i]["ArticleStatusID"] != DBNull.Value) {
					if((Convert.ToUInt64(articleLDITable.Rows[i]["ArticleStatusID"]) & 16UL) == 16UL) continue;
				}
				// The item ID is the row index, not a database ID, so skipped rows leave gaps:
				// with row 1 skipped, the items get IDs 0 and 2.
				int counter = (int)i;
				string id1 = (string)articleLDITable.Rows[i]["InternalIdentifier"];
				string ldi = (string)articleLDITable.Rows[i]["Content"];

				Item article = new Item(counter, id1, ldi);
				result.Add(article);
			}
			return result;
		}

		/// <summary>
		/// Like GetSpectrumItems but returns Spectrum objects including Type; the -1 placeholder
		/// takes its label from Resource1.NotAssigned.
		/// </summary>
		public List<Spectrum> GetSpectrumList() {
			List<Spectrum>  spectrumList = new List<Spectrum>();
			
			DataTable lanResult = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum", null, false);
			int rows = lanResult.Rows.Count;
			
			spectrumList.Add(new Spectrum(-1, Resource1.NotAssigned, Resource1.NotAssignedSpectrum));

			for(int i = 0; i < rows; i++) {
				int ID = Convert.ToInt32(lanResult.Rows[i]["ID"]);
				string label = (string)lanResult.Rows[i]["Label"];
				string content = (string)lanResult.Rows[i]["Content"];
				int type = 0;
				// A null Type column leaves the default 0.
				if(lanResult.Rows[i]["Type"] != DBNull.Value) {
					type = Convert.ToInt32(lanResult.Rows[i]["Type"]);
				}
				spectrumList.Add(new Spectrum(ID, label, content, type));
			}
			return spectrumList;
		}
		#endregion
	}
}
