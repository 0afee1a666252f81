/*
 * Reads a tree-shaped lighting structure from an OLE DB database and builds object models from it:
 * channels, geometry combinations, lamps, equipment, luminaire cases and photometric geometries.
 * Each builder creates an object, sets its ID and then fills each part with a separate
 * ExecuteDBQuery call. Most of those queries follow Link or InformationLink rows from a parent
 * node ID to child rows. List builders first call GetSubNodes and then run the matching
 * single-item builder for each subnode, and GeometryCombi reading recurses through nested
 * combinations. The transaction flag is passed unchanged to every nested call, so one object graph
 * is read entirely in one mode. Two members are shared with the rest of DBA: GetLampUsingFileCache
 * switches m_UseFileContentCache around a GetLamp call, and GetLuminaireCase records each case it
 * reads in m_TempIDTable.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Dial.Data.OleDatabases;
using Dial.IO;
using System.Data;

namespace Structure
{
  /// <summary>
  /// DBA - DataBaseAccessor
  /// Access a Ralneren database and get full Ralneren structure.
  /// "the lamps table contains basic information while the table “GeometryComponent” contains how it is displayed in RalneRen."
  /// </summary>
  public partial class DBA
  {

    /// <summary>
    /// Get all channels connected to NodeID
    /// </summary>
    /// <param name="nodeID"></param>
    /// <returns></returns>
    public List<Channel> GetChannelList(int nodeID, int langID, bool transaction)
    {
      // Builds one Channel per subnode that GetSubNodes returns for the constant 24, in the order
      // they are returned. A node with no such subnodes gives an empty list, not null. Each
      // GetChannel call runs its own queries, so the cost grows with the number of channels.
      List<Channel> list = new List<Channel>();
      List<Node> subnodes = GetSubNodes(nodeID, 24, transaction); //all channels
      foreach (Node n in subnodes)
      {
        list.Add(GetChannel(n.Id, langID, transaction));
      }
      return list;
    }

    /// <summary>
    /// GetGeometryCombiList
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public List<GeometryCombi> GetGeometryCombiList(int nodeID, int langID, bool transaction)
    {
      List<GeometryCombi> list = new List<GeometryCombi>();
      // This is one half of a recursion. GetGeometryCombi calls back into this method for its own
      // node, so the whole nested combination tree under nodeID is read depth first. The recursion
      // stops only at nodes where GetSubNodes returns nothing for the constant 2.
      List<Node> subnodes = GetSubNodes(nodeID, 2, transaction); //all GeoComb
      foreach (Node n in subnodes)
      {
        GeometryCombi item = GetGeometryCombi(n.Id, langID, transaction);
        list.Add(item);
      }
      return list;
    }

    /// <summary>
    /// GetGeometryCombiOptionalList
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public List<GeometryCombiOptional> GetGeometryCombiOptionalList(int nodeID, int langID, bool transaction)
    {
      List<GeometryCombiOptional> list = new List<GeometryCombiOptional>();
      // Each optional combination read here loads its own GeometryCombi list, so this method also
      // feeds the combination recursion.
      List<Node> subnodes = GetSubNodes(nodeID, 15, transaction); //all ObtionalGeoComb
      foreach (Node n in subnodes)
      {
        GeometryCombiOptional item = GetGeometryCombiOptional(n.Id, langID, transaction);
        list.Add(item);
      }
      return list;
    }

    /// <summary>
    /// GetGeometryOptionalList
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public List<GeometryOptional> GetGeometryOptionalList(int nodeID, int langID, bool transaction)
    {
      List<GeometryOptional> list = new List<GeometryOptional>();
      // Each subnode becomes a GeometryOptional whose Geometries come from GetGeometryList for
      // that subnode. The result is empty when no subnodes match the constant 3.
      List<Node> subnodes = GetSubNodes(nodeID, 3, transaction); //getall ObtionalGeo
      foreach (Node n in subnodes)
      {
        GeometryOptional item = GetGeometryOptional(n.Id, langID, transaction);
        list.Add(item);
      }
      return list;
    }

    /// <summary>
    /// Get name of the part
    /// </summary>
    /// <param name="nodeID"></param>
    /// <returns></returns>
    public string GetPartName(int nodeID, bool transaction)
    {
      // The empty string is also what a node with no matching name row returns, so callers cannot
      // tell a missing name from a stored empty one.
      string name = string.Empty;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      OleDatabaseCommandParameter infoTypeParam = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, 3); //3=name
      parameters.Add(nodeIDParam);
      parameters.Add(infoTypeParam);
      // The query joins Node through InformationLink to Information and keeps only rows with
      // DialDefined = 1 and the requested type. If several rows match, only the first is used, and
      // without an ORDER BY the database decides which row comes first.
      DataTable table = ExecuteDBQuery(@"SELECT Information.[Content]
            FROM Node INNER JOIN (Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID) ON Node.ID = InformationLink.ParentID
            WHERE (((Node.ID)=[NodeID:]) AND ((Information.DialDefined)=1) AND ((Information.InformationTypeID)=[InfoTypeID:]));", parameters,transaction);
      int count = table.Rows.Count;
      if (count > 0)
      {
        // The cast needs Content to be a non-null string. A DBNull value would make the cast
        // throw.
        name = (string)(table.Rows[0]["Content"]);
      }
      return name;
    }

    /// <summary>
    /// GetGeometryCombiOptional
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public GeometryCombiOptional GetGeometryCombiOptional(int nodeID, int langID, bool transaction)
    {
      // Fills only infos, language-dependent infos and nested combinations. Unlike
      // GetGeometryCombi, it does not read plain geometries or optional lists. The nested
      // combination read starts the recursion through GetGeometryCombiList.
      GeometryCombiOptional geoC = new GeometryCombiOptional();
      geoC.ID = nodeID;
      geoC.Infos = GetInformationList(nodeID, transaction);
      geoC.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      geoC.GeometryCombis = GetGeometryCombiList(nodeID, langID, transaction);
      return geoC;
    }

    /// <summary>
    /// GetGeometryOptional
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public GeometryOptional GetGeometryOptional(int nodeID, int langID, bool transaction)
    {
      GeometryOptional geoO = new GeometryOptional();
      geoO.ID = nodeID;
      geoO.Infos = GetInformationList(nodeID, transaction);
      geoO.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      geoO.Geometries = GetGeometryList(nodeID, langID, transaction);
      return geoO;
    }

    /// <summary>
    /// GetGeometryCombi
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public GeometryCombi GetGeometryCombi(int nodeID, int langID, bool transaction)
    {
      // Reads infos and then four child lists for the same node. The first of these lists recurses
      // into deeper combinations and the other three loop over their own subnodes, so the number
      // of queries grows with the whole subtree below nodeID.
      GeometryCombi geoC = new GeometryCombi();
      geoC.ID = nodeID;
      geoC.Infos = GetInformationList(nodeID, transaction);
      geoC.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      geoC.GeometryCombis = GetGeometryCombiList(nodeID, langID, transaction);
      geoC.Geometries = GetGeometryList(nodeID, langID, transaction);
      geoC.GeometryCombiOptionals = GetGeometryCombiOptionalList(nodeID, langID, transaction);
      geoC.GeometryOptionals = GetGeometryOptionalList(nodeID, langID, transaction);
      return geoC;
    }

    /// <summary>
    /// Read light source
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    [Obsolete("Use GetLampUsingFileCache for improved performance")]
    public LampGeometry GetLamp(int nodeID, int langID, bool transaction)
    {
      // Every assignment is a separate query against nodeID. Files uses cl.ID, which holds nodeID
      // from the line before. GetGeometryModificationList runs last because it reads geo.ID and
      // writes ModX, ModY and ModZ onto the object it is given.
      LampGeometry cl = new LampGeometry();
      cl.ID = nodeID;
      cl.NodeType = GetNodeTypeID(nodeID, transaction);
      cl.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
      cl.SpectrumRef = GetSpectrumByNodeID(nodeID, transaction);
      cl.Infos = GetInformationList(nodeID, transaction);
      cl.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      cl.Files = GetFileList(cl.ID, transaction);
      cl.LampTypeID = GetLampTypeID(nodeID, transaction);
      cl.LampData = GetLampData(nodeID, transaction);
      cl.LampMFs = GetLampMFList(nodeID, transaction);
      GetGeometryModificationList(cl, transaction);
      return cl;
    }

    /// <summary>
    /// Forces m_UseFileContentCache to true only for the duration of one GetLamp call and then puts
    /// back the value it had before. A caller that had the flag off finds it off again afterwards.
    /// </summary>
    public LampGeometry GetLampUsingFileCache(int nodeID, int langID, bool transaction)
    {
      // First store old m_UseFileContentCache member.
      bool oldForclyOverWriteFile = this.m_UseFileContentCache;
      // The local keeps the previous flag value so that the line after GetLamp can restore it.
      // Without that step, the cached mode would stay on for every later read on this DBA.
      m_UseFileContentCache = true;

      // Get the lamp.
      LampGeometry ret = GetLamp(nodeID, langID, transaction);

      // Set back old m_UseFileContentCache member.
      m_UseFileContentCache = oldForclyOverWriteFile;

      // The flag has already been restored when the lamp is returned, so the cached mode does not
      // leak to other calls.
      return ret;
    }
    
    
    /// <summary>
    /// Tries to read EquipmentGeometry with nodeID.
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <param name="transaction"></param>
    /// <returns></returns>
    public Equipment GetEquipmentGeometry(int nodeID, int langID, bool transaction)
    {
      // Passing cl to GetGeometryModificationList, which takes a Geometry, requires Equipment to
      // be a Geometry subtype. Its parts are read in the same order as in GetGeometry.
      Equipment cl = new Equipment();
      cl.NodeType = GetNodeTypeID(nodeID, transaction);
      cl.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
      cl.ID = nodeID;
      cl.GeoData = GetGeometryData(nodeID, transaction);
      cl.Infos = GetInformationList(nodeID, transaction);
      cl.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      cl.Files = GetFileList(nodeID, transaction);
      GetGeometryModificationList(cl, transaction);
      return cl;
    }

    /// <summary>
    /// Get geometry structure of a Ralneren luminaire case
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    public Geometry GetLuminaireCase(int nodeID, int langID, bool transaction)
    {
      // Reads the same parts as GetGeometry and then records the case in m_TempIDTable. It also
      // extracts one numeric info from Infos before returning.
      Geometry cl = new Geometry();
      cl.NodeType = GetNodeTypeID(nodeID, transaction);
      cl.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
      cl.ID = nodeID;
      cl.GeoData = GetGeometryData(nodeID, transaction);
      cl.Infos = GetInformationList(nodeID, transaction);
      cl.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      cl.Files = GetFileList(nodeID, transaction);
      GetGeometryModificationList(cl, transaction);
      // Registers the case object with a null value first. The loop below replaces that null with
      // the volume when a matching info exists, so a null value afterwards means the case had no
      // such info row.
      m_TempIDTable.Add(cl, null);
      // check if volume is defined in cl.Infos, 
      // if so save the value in {key,value}(cl,volume)
      // the remove this info, because it is not a real reference target
      if (cl.Infos.Count > 0)
      {
        // check for volume
        for (int i = cl.Infos.Count - 1; i >= 0; i--)
        {
          // The loop walks backwards so that RemoveAt does not shift items it has not yet visited.
          // Because of the break, only the last matching entry in list order is taken and removed,
          // and any earlier duplicates stay in Infos.
          if ((cl.Infos[i].DialDefined == 1) && (cl.Infos[i].InformationTypeID == (int)InfoTypes.ILIC))
          {
            // The int cast drops any fraction, so a stored 2.9 becomes a volume of 2.
            int volume = (int)cl.Infos[i].NumericContent;
            m_TempIDTable[cl] = volume;
            cl.Infos.RemoveAt(i);
            break;
          }
        }
      }
      // The returned Infos list no longer contains the extracted volume entry, while m_TempIDTable
      // keeps that value keyed by this same object.
      return cl;
    }

    /// <summary>
    /// Get geometry structure of a Ralneren equipment or geometry structure
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="langID"></param>
    /// <returns></returns>
    /// <remarks>This is more low-level than "GetEquipmentGeometry" because it doesnt assume much about structure</remarks>
    public Geometry GetGeometry(int nodeID, int langID, bool transaction)
    {
      // Follows the same sequence as GetLuminaireCase but without any m_TempIDTable bookkeeping,
      // so all info rows stay in Infos.
      Geometry cl = new Geometry();
      cl.ID = nodeID;
      cl.NodeType = GetNodeTypeID(nodeID, transaction);
      cl.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
      cl.GeoData = GetGeometryData(nodeID, transaction);
      cl.Infos = GetInformationList(nodeID, transaction);
      cl.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      cl.Files = GetFileList(nodeID, transaction);
      GetGeometryModificationList(cl, transaction);
      return cl;
    }

    public PhotometricGeometry GetPhotometricGeometry(int nodeID, int langID, bool transaction)
    {
      // Extends the plain geometry read with PhotoData, CHeights and PhotometryMFs. PhotoData and
      // CHeights stay null when the node has no linked row of that kind.
      PhotometricGeometry cl = new PhotometricGeometry();
      cl.ID = nodeID;
      cl.NodeType = GetNodeTypeID(nodeID, transaction);
      cl.NodeSubType = GetNodeSubTypeID(nodeID, transaction);
      cl.GeoData = GetGeometryData(nodeID, transaction);
      cl.Infos = GetInformationList(nodeID, transaction);
      cl.LangDepInfos = GetLanguageDependentInformationList(nodeID, langID, transaction);
      cl.PhotoData = GetPhotoData(nodeID, transaction);
      cl.Files = GetFileList(nodeID, transaction);
      cl.CHeights = GetGeometryHeightLEO(nodeID, transaction);
      cl.PhotometryMFs = GetPhotometryMFList(nodeID, transaction);
      GetGeometryModificationList(cl, transaction);
      return cl;
    }

    private List<PhotometryMF> GetPhotometryMFList(int nodeID, bool transaction)
    {
      // Finds Link rows from the node into table ID 20 and then loads each child by its ID.
      // Children whose ID has no row in LightEmittingObjMF are skipped, so the list can be shorter
      // than the number of links.
      List<PhotometryMF> ret = new List<PhotometryMF>();
      int parentID = nodeID;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentID);
      OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 20); // PhotometryMF
      parameters.Add(nodeIDParam);
      parameters.Add(tableNameIDParam);
      DataTable table = ExecuteDBQuery(@"SELECT Link.ChildID
            FROM Link
            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]", parameters,transaction);
      int count = table.Rows.Count;
      for (int i = 0; i < count; i++)
      {
        int childID = Convert.ToInt32(table.Rows[i]["ChildID"]);
        PhotometryMF mf = GetPhotometryMF(childID, transaction);
        if (mf != null)
        {
          ret.Add(mf);
        }
      }
      return ret;
    }

    private PhotometryMF GetPhotometryMF(int photoMFID, bool transaction)
    {
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter infoidparam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoMFID);
      parameters.Add(infoidparam);
      // Looks up a single row by ID and returns null when no row exists for photoMFID.
      DataTable table = ExecuteDBQuery(@"SELECT MaintenanceInterval, MaintenanceFactorVeryClean, MaintenanceFactorClean, MaintenanceFactorNormal, MaintenanceFactorDirty FROM LightEmittingObjMF WHERE ID=[ID:]", parameters, transaction);
      if (table.Rows.Count > 0)
      {
        double maintenanceInterval = Convert.ToDouble(table.Rows[0]["MaintenanceInterval"]);
        double veryClean = Convert.ToDouble(table.Rows[0]["MaintenanceFactorVeryClean"]);
        double clean = Convert.ToDouble(table.Rows[0]["MaintenanceFactorClean"]);
        double normal = Convert.ToDouble(table.Rows[0]["MaintenanceFactorNormal"]);
        double dirty = Convert.ToDouble(table.Rows[0]["MaintenanceFactorDirty"]);
        PhotometryMF ret = new PhotometryMF();
        ret.ID = photoMFID;
        ret.MaintenanceInterval = maintenanceInterval;
        ret.MFVeryClean = veryClean;
        ret.MFClean = clean;
        ret.MFNormal = normal;
        ret.MFDirty = dirty;
        return ret;
      }
      return null;
    }

    public void GetGeometryModificationList(Geometry geo, bool transaction)
    {
      // The node ID comes from geo.ID, so geo.ID must be set before this method is called. The
      // method returns nothing and only changes geo.
      int nodeID = geo.ID;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 14); //GeometryMofification
      parameters.Add(nodeIDParam);
      parameters.Add(tableNameIDParam);
      DataTable table = ExecuteDBQuery(@"SELECT Link.ChildID
            FROM Link
            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]", parameters,transaction);
      int count = table.Rows.Count;
      for (int i = 0; i < count; i++)
      {
        int childID = Convert.ToInt32(table.Rows[i]["ChildID"]);
        GeometryModification child = GetGeometryModification(childID,transaction);
        if (child != null)
        {
          // Axis values 1, 2 and 3 map to ModX, ModY and ModZ, and any other value is ignored. If
          // two links share an axis, the later row overwrites the earlier one. An axis without a
          // row leaves the existing property untouched, so a repeated call never clears values set
          // earlier.
          if (child.Axis == 1)
          {
            geo.ModX = child;
          }
          if (child.Axis == 2)
          {
            geo.ModY = child;
          }
          if (child.Axis == 3)
          {
            geo.ModZ = child;
          }
        }
      }
    }

    public List<LampMF> GetLampMFList(int parentID, bool transaction)
    {
      // Unlike GetPhotometryMFList, this method adds the result of GetLampMF without a null check.
      // The list can therefore contain null entries when a linked ID has no LampMF row.
      List<LampMF> list = new List<LampMF>();
      int nodeID = parentID;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 19); //19=LampMF
      parameters.Add(nodeIDParam);
      parameters.Add(tableNameIDParam);
      DataTable table = ExecuteDBQuery(@"SELECT Link.ChildID
            FROM Link
            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]", parameters,transaction);
      int count = table.Rows.Count;
      for (int i = 0; i < count; i++)
      {
        int childID = Convert.ToInt32(table.Rows[i]["ChildID"]);
        LampMF item = GetLampMF(childID, transaction);
        list.Add(item);
      }
      return list;
    }

    private GeometryHeightLEO GetGeometryHeightLEO(int nodeID, bool transaction)
    {
      // The parameter named GeoHeightLEO carries the value 18, which is matched against
      // Link.ChildTableNameID. The method returns null when nothing is linked, and if several rows
      // are linked only the first row's heights are used.
      GeometryHeightLEO ghl = null;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("GeoHeightLEO", OleDbType.Integer, 18);
      parameters.Add(nodeIDParam);
      parameters.Add(tableNameIDParam);
      DataTable table = ExecuteDBQuery(@"SELECT GeometryHeightLightEmittingObject.ID, GeometryHeightLightEmittingObject.HeightC0, GeometryHeightLightEmittingObject.HeightC90, GeometryHeightLightEmittingObject.HeightC180, GeometryHeightLightEmittingObject.HeightC270
            FROM Link INNER JOIN GeometryHeightLightEmittingObject ON Link.ChildID = GeometryHeightLightEmittingObject.ID
            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[GeoHeightLEO:]",parameters,transaction);
      int count = table.Rows.Count;
      if (count > 0)
      {
        ghl = new GeometryHeightLEO();
        ghl.ID = Convert.ToInt32(table.Rows[0]["ID"]);
        ghl.HeightC0 = Convert.ToDouble(table.Rows[0]["HeightC0"]);
        ghl.HeightC90 = Convert.ToDouble(table.Rows[0]["HeightC90"]);
        ghl.HeightC180 = Convert.ToDouble(table.Rows[0]["HeightC180"]);
        ghl.HeightC270 = Convert.ToDouble(table.Rows[0]["HeightC270"]);
      }
      return ghl;
    }

    public PhotometryData GetPhotoData(int nodeID, bool transaction)
    {
      // Uses the same Link pattern with the value 9 and returns null when the node has no linked
      // PhotometryData row.
      PhotometryData pd = null;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("PhotometryDataTableNameID", OleDbType.Integer, 9);
      parameters.Add(nodeIDParam);
      parameters.Add(tableNameIDParam);
      // The repeated Node.ID = Link.ParentID conditions in the join are identical, so together
      // they act as one condition. Only the first returned row is mapped below.
      DataTable table = ExecuteDBQuery(@"SELECT PhotometryData.ID, PhotometryData.PosX, PhotometryData.PosY, PhotometryData.PosZ, PhotometryData.RotX, PhotometryData.RotY, PhotometryData.RotZ, PhotometryData.LumDistTypeID, PhotometryData.DimValue, PhotometryData.Emergency, PhotometryData.CIELightEmittingObjTypeID, PhotometryData.ParasiticPower, PhotometryData.FluxCorrectionFactor, PhotometryData.LampCanOverridePhotometry, PhotometryData.LampUpdateFlag, PhotometryData.LDTInsertionSide
            FROM (Node INNER JOIN Link ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)) INNER JOIN PhotometryData ON Link.ChildID = PhotometryData.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[PhotometryDataTableNameID:]",parameters,transaction);
      int count = table.Rows.Count;
      if (count > 0)
      {
        pd = new PhotometryData();
        pd.ID = Convert.ToInt32(table.Rows[0]["ID"]);
        pd.PosX = Convert.ToDouble(table.Rows[0]["PosX"]);
        pd.PosY = Convert.ToDouble(table.Rows[0]["PosY"]);
        pd.PosZ = Convert.ToDouble(table.Rows[0]["PosZ"]);
        pd.RotX = Convert.ToDouble(table.Rows[0]["RotX"]);
        pd.RotY = Convert.ToDouble(table.Rows[0]["RotY"]);
        pd.RotZ = Convert.ToDouble(table.Rows[0]["RotZ"]);
        pd.LumDistType = Convert.ToInt32(table.Rows[0]["LumDistTypeID"]);
        pd.DimValue = Convert.ToDouble(table.Rows[0]["DimValue"]);
        // The bool casts on Emergency and LampCanOverridePhotometry need non-null boolean column
        // values, otherwise the cast throws.
        pd.Emergency = (bool)table.Rows[0]["Emergency"];
        pd.CIELightEmittingObjTypeID = Convert.ToInt32(table.Rows[0]["CIELightEmittingObjTypeID"]);
        pd.ParasiticPower = Convert.ToDouble(table.Rows[0]["ParasiticPower"]);
        pd.FluxCorrectionFactor = Convert.ToDouble(table.Rows[0]["FluxCorrectionFactor"]);
        pd.LampCanOverridePhotometry = (bool)table.Rows[0]["LampCanOverridePhotometry"];
        pd.LampUpdateFlag = Convert.ToInt32(table.Rows[0]["LampUpdateFlag"]);
        pd.LDTInsertionSide = Convert.ToInt32(table.Rows[0]["LDTInsertionSide"]);
      }
      return pd;
    }

    /// <summary>
    /// GetGeometryData
    /// </summary>
    /// <param name="nodeID"></param>
    /// <returns></returns>
    public GeometryData GetGeometryData(int nodeID, bool transaction)
    {
      GeometryData gd = null;
      // Geometry.ID is aliased as GeometryDataID, and the row is read under that alias below. Any
      // change to the alias must be matched in the Rows lookup.
      string instruction = @"SELECT Geometry.ID AS GeometryDataID, Geometry.Shape2DID, Geometry.Shape3DID, Geometry.SizeX, Geometry.SizeY, Geometry.SizeZ, Geometry.Color, Geometry.IncludedInMeasurement, Geometry.Rotatable
            FROM (Node INNER JOIN Link ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)) INNER JOIN Geometry ON Link.ChildID = Geometry.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[GeometryTableName:]";
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      // The constant 13 is matched against Link.ChildTableNameID, and the inner join to Geometry
      // then keeps only links whose ChildID exists in that table.
      OleDatabaseCommandParameter geometryParam = new OleDatabaseCommandParameter("GeometryTableName", OleDbType.Integer, 13);
      parameters.Add(nodeIDParam);
      parameters.Add(geometryParam);
      DataTable table = ExecuteDBQuery(instruction, parameters,transaction);
      int count = table.Rows.Count;
      if (count > 0)
      {
        // Only the first returned row is mapped. The method returns null when the node has no
        // geometry link.
        gd = new GeometryData();
        gd.ID = Convert.ToInt32(table.Rows[0]["GeometryDataID"]);
        gd.Shape2D = Convert.ToInt32(table.Rows[0]["Shape2DID"]);
        gd.Shape3D = Convert.ToInt32(table.Rows[0]["Shape3DID"]);
        gd.SizeX = Convert.ToDouble(table.Rows[0]["SizeX"]);
        gd.SizeY = Convert.ToDouble(table.Rows[0]["SizeY"]);
        gd.SizeZ = Convert.ToDouble(table.Rows[0]["SizeZ"]);
        gd.Color = Convert.ToInt32(table.Rows[0]["Color"]);
        gd.IncludedInMeasurement = (bool)table.Rows[0]["IncludedInMeasurement"];
        gd.Rotatable = (bool)table.Rows[0]["Rotatable"];
      }
      return gd;
    }

    /// <summary>
    /// GetLampMF
    /// </summary>
    /// <param name="lampMFID"></param>
    /// <returns></returns>
    public LampMF GetLampMF(int lampMFID, bool transaction)
    {
      // Returns null when no LampMF row has lampMFID. GetLampMFList passes that null straight into
      // its list.
      LampMF mf = null;
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter infoidparam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampMFID);
      parameters.Add(infoidparam);
      DataTable table = ExecuteDBQuery(@"SELECT ID, BurningTime, LumenMaintenanceFactor, SurvivalFactor
            FROM LampMF WHERE ID = [ID:]", parameters, transaction);
      int count = table.Rows.Count;
      if (count > 0)
      {
        mf = new LampMF();
        // The ID is taken from the argument rather than from the selected ID column. Both hold the
        // same value because of the WHERE clause.
        mf.ID = lampMFID;
        mf.BurningTime = Convert.ToDouble(table.Rows[0]["BurningTime"]);
        mf.LumenMaintenanceFactor = Convert.ToDouble(table.Rows[0]["LumenMaintenanceFactor"]);
        mf.SurvivalFactor = Convert.ToDouble(table.Rows[0]["SurvivalFactor"]);
      }
      return mf;
    }

    /// <summary>
    /// Get information list with ordering
    /// </summary>
    /// <param name="nodeID"></param>
    /// <returns></returns>
    /// <remarks>Just like GetInformationList but this also returns the sorting info</remarks>
    public List<NumberedObject> GetInformationListWithSortNo(int nodeID, bool transaction)
    {
      List<NumberedObject> ret = new List<NumberedObject>();
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      parameters.Add(nodeIDParam);
      // SortNo comes from InformationLink, so the position belongs to the link and a shared
      // Information row can sit at different positions under different parents. The rows are not
      // sorted here, so callers must order by SortNo themselves.
      DataTable table = ExecuteDBQuery(@"SELECT Information.ID, Information.DialDefined, InformationLink.SortNo, Information.InformationTypeID, Information.Content, Information.NumericContent
			FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((InformationLink.ParentID)=[NodeID:]))", parameters,transaction);
      int count = table.Rows.Count;
      for (int i = 0; i < count; i++)
      {
        int id = Convert.ToInt32(table.Rows[i]["ID"]);
        int dial = Convert.ToInt32(table.Rows[i]["DialDefined"]);
        int sortNo = 0;
        // A link without a SortNo gets 0, so such entries sort together with any entry whose
        // number is explicitly 0.
        if (table.Rows[i]["SortNo"] != DBNull.Value)
        {
          sortNo = Convert.ToInt32(table.Rows[i]["SortNo"]);
        }
        int infoTypeID = Convert.ToInt32(table.Rows[i]["InformationTypeID"]);
        // As in GetInformationList, Content must be non-null or the string cast throws.
        string content = (string)(table.Rows[i]["Content"]);
        double numericContent = Convert.ToDouble(table.Rows[i]["NumericContent"]);
        Information info = new Information(content);
        info.ID = id;
        info.InformationTypeID = infoTypeID;
        info.DialDefined = dial;
        info.NumericContent = numericContent;
        NumberedObject no = new NumberedObject();
        no.SortNo = sortNo;
        no.Content = info;
        ret.Add(no);
      }
      return ret;
    }

    /// <summary>
    /// Read information list
    /// </summary>
    /// <param name="nodeID"></param>
    /// <returns></returns>
    public List<Information> GetInformationList(int nodeID, bool transaction)
    {
      List<Information> ret = new List<Information>();
      OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
      OleDatabaseCommandParameter nodeIDParam = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
      parameters.Add(nodeIDParam);
      // There is no ORDER BY, so the list order is whatever the database returns.
      // GetInformationListWithSortNo is the variant that carries a per-link sort number.
      DataTable table = ExecuteDBQuery(@"SELECT Information.ID, Information.DialDefined, Information.SortNo, Information.InformationTypeID, Information.Content, Information.NumericContent
			FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
			WHERE (((InformationLink.ParentID)=[NodeID:]))",parameters,transaction);
      int count = table.Rows.Count;
      for (int i = 0; i < count; i++)
      {
        int id = Convert.ToInt32(table.Rows[i]["ID"]);
        int dial = Convert.ToInt32(table.Rows[i]["DialDefined"]);
        int infoTypeID = Convert.ToInt32(table.Rows[i]["InformationTypeID"]);
        string content = (string)(table.Rows[i]["Content"]);
        double numericContent = Convert.ToDouble(table.Rows[i]["NumericContent"]);
        Information info = new Information(content);
        info.ID = id;
        info.InformationTypeID = infoTypeID;
        info.DialDefined = dial;
        info.NumericContent = numericContent;
        ret.Add(info);
      }
      // A node without InformationLink rows returns an empty list, never null. GetLuminaireCase
      // relies on that when it checks Infos.Count.
      return ret;
    }
  }
}
