/*
 * Saves, loads and deletes the records behind modules, channels and filters, plus their photometry
 * and geometry data, and manages PostgreSQL login roles for the current licensee. A module,
 * channel or filter is a Node row. The node is linked to its language-dependent infos, plain
 * infos, geometries, channels, files or spectrum through CreateLink and DeleteAll*Links. Save
 * methods take ID == -1 to mean a new record. Otherwise they rewrite the existing one by removing
 * its links and linking its current children again. Most calls pass a transaction flag down to the
 * shared DBA helpers, and SaveModule and the user methods open and close their own transaction.
 * AssertNodeInDB checks a node's type, subtype and deleted state and reports the result as a set
 * of NodeResult flags.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Dial;
using Dial.Data.OleDatabases;
using Dial.Photometry;
using Dial.Ralneren.LuminaireDataTools;
using Dial.Ralneren.UnifiedLuminaireData;
using Structure;

namespace Structure
{
	public partial class DBA
	{
		#region Photometry

		// ______________________________________________
		/// <summary>
		/// Speichert die Photometrie-Daten.
		/// </summary>
		/// <param name="photoData">Photometrie-Daten für die Komponente.</param>
		/// <returns>ID zum gesicherten Datensatz.</returns>
		public int SavePhotometryData( PhotometryData photoData, bool transaction ) 
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParams;
			OleDatabaseCommandParameter id,posX,posY,posZ,rotX,rotY,rotZ,lumDistTypeID,dimValue,emergency,fluxCorrectionFactor;
			OleDatabaseCommandParameter CIELightEmittingObjTypeID, parasiticPower, lampCanOverridePhotometry, ldtInsertionSide, lampUpdateFlag;

			// An ID of -1 marks data that has no row yet. That case takes the INSERT path and
			// returns early. Any other ID is treated as an existing row and updated in place.
			if( photoData.ID == -1 ) 
			{
				// The new ID is written back into photoData before the insert, so the caller's
				// object carries the database ID even if the insert then throws.
				photoData.ID = GetNextFreeID("PhotometryData", transaction);
                cmdParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoData.ID);
                posX = new OleDatabaseCommandParameter("PosX", OleDbType.Double, photoData.PosX);
                posY = new OleDatabaseCommandParameter("PosY", OleDbType.Double, photoData.PosY);
                posZ = new OleDatabaseCommandParameter("PosZ", OleDbType.Double, photoData.PosZ);
                rotX = new OleDatabaseCommandParameter("RotX", OleDbType.Double, photoData.RotX);
                rotY = new OleDatabaseCommandParameter("RotY", OleDbType.Double, photoData.RotY);
                rotZ = new OleDatabaseCommandParameter("RotZ", OleDbType.Double, photoData.RotZ);
                lumDistTypeID = new OleDatabaseCommandParameter("LumDistTypeID", OleDbType.Integer, photoData.LumDistType);
                dimValue = new OleDatabaseCommandParameter("DimValue", OleDbType.Double, photoData.DimValue);
                emergency = new OleDatabaseCommandParameter("Emergency", OleDbType.Boolean, photoData.Emergency);
                CIELightEmittingObjTypeID = new OleDatabaseCommandParameter("CIELightEmittingObjTypeID", OleDbType.Integer, photoData.CIELightEmittingObjTypeID);
                parasiticPower = new OleDatabaseCommandParameter("ParasiticPower", OleDbType.Double, photoData.ParasiticPower);
                fluxCorrectionFactor = new OleDatabaseCommandParameter("FluxCorrectionFactor", OleDbType.Double, photoData.FluxCorrectionFactor);
                lampCanOverridePhotometry = new OleDatabaseCommandParameter("LampCanOverridePhotometry", OleDbType.Boolean, photoData.LampCanOverridePhotometry);
                lampUpdateFlag = new OleDatabaseCommandParameter("LampUpdateFlag", OleDbType.Integer, photoData.LampUpdateFlag);
                ldtInsertionSide = new OleDatabaseCommandParameter("LDTInsertionSide", OleDbType.Integer, photoData.LDTInsertionSide);
                // Parameters are added in the same order as their placeholders appear in the
                // INSERT text, with ID first. Keep the column list, the VALUES list and this order
                // in step when a column is added.
                cmdParams.Add(id); cmdParams.Add(posX); cmdParams.Add(posY); cmdParams.Add(posZ); cmdParams.Add(rotX); cmdParams.Add(rotY); cmdParams.Add(rotZ);
                cmdParams.Add(lumDistTypeID); cmdParams.Add(dimValue); cmdParams.Add(emergency); cmdParams.Add(CIELightEmittingObjTypeID); cmdParams.Add(parasiticPower);
                cmdParams.Add(fluxCorrectionFactor); cmdParams.Add(lampCanOverridePhotometry); cmdParams.Add(lampUpdateFlag); cmdParams.Add(ldtInsertionSide);
                // Exactly one row must be inserted. Any other count raises a plain Exception with
                // no message, and the ID already assigned to photoData stays set.
                if( ExecuteDBNonQuery(@"INSERT INTO PhotometryData (ID, PosX, PosY, PosZ, RotX, RotY, RotZ, LumDistTypeID, DimValue, Emergency, CIELightEmittingObjTypeID, ParasiticPower, FluxCorrectionFactor, LampCanOverridePhotometry, LampUpdateFlag, LDTInsertionSide) 
                                VALUES ([ID:], [PosX:], [PosY:], [PosZ:], [RotX:], [RotY:], [RotZ:], [LumDistTypeID:], [DimValue:], [Emergency:], [CIELightEmittingObjTypeID:], [ParasiticPower:], [FluxCorrectionFactor:], [LampCanOverridePhotometry:], [LampUpdateFlag:], [LDTInsertionSide:])", cmdParams, transaction) != 1 )
				{
					throw new Exception();
				}
			return photoData.ID;
			}

            // Update path for an existing row. It rewrites every column except ID, so each
            // property of photoData must hold its current value and not a partial change.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdP = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter posXParam = new OleDatabaseCommandParameter("PosX", OleDbType.Double, photoData.PosX);
            OleDatabaseCommandParameter posYParam = new OleDatabaseCommandParameter("PosY", OleDbType.Double, photoData.PosY);
            OleDatabaseCommandParameter posZParam = new OleDatabaseCommandParameter("PosZ", OleDbType.Double, photoData.PosZ);
            OleDatabaseCommandParameter rotXParam = new OleDatabaseCommandParameter("RotX", OleDbType.Double, photoData.RotX);
            OleDatabaseCommandParameter rotYParam = new OleDatabaseCommandParameter("RotY", OleDbType.Double, photoData.RotY);
            OleDatabaseCommandParameter rotZParam = new OleDatabaseCommandParameter("RotZ", OleDbType.Double, photoData.RotZ);
            OleDatabaseCommandParameter lumDistTypeParam = new OleDatabaseCommandParameter("LumDistTypeID", OleDbType.Integer, photoData.LumDistType);
            OleDatabaseCommandParameter dimValueParam = new OleDatabaseCommandParameter("DimValue", OleDbType.Double, photoData.DimValue);
            OleDatabaseCommandParameter emergencyParam = new OleDatabaseCommandParameter("Emergency", OleDbType.Boolean, photoData.Emergency);
            OleDatabaseCommandParameter cieTypeParam = new OleDatabaseCommandParameter("CIELightEmittingObjTypeID", OleDbType.Integer, photoData.CIELightEmittingObjTypeID);
            OleDatabaseCommandParameter parasiticPowerParam = new OleDatabaseCommandParameter("ParasiticPower", OleDbType.Double, photoData.ParasiticPower);
            OleDatabaseCommandParameter fluxCorrectionParam = new OleDatabaseCommandParameter("FluxCorrectionFactor", OleDbType.Double, photoData.FluxCorrectionFactor);
            OleDatabaseCommandParameter lampOverrideParam = new OleDatabaseCommandParameter("LampCanOverridePhotometry", OleDbType.Boolean, photoData.LampCanOverridePhotometry);
            OleDatabaseCommandParameter lampUpdateFlagParam = new OleDatabaseCommandParameter("LampUpdateFlag", OleDbType.Integer, photoData.LampUpdateFlag);
            OleDatabaseCommandParameter ldtInsertionSideParam = new OleDatabaseCommandParameter("LDTInsertionSide", OleDbType.Integer, photoData.LDTInsertionSide);
            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoData.ID);
            // Here ID is added last because its placeholder comes last, in the WHERE clause. The
            // parameter order again follows the order of placeholders in the statement.
            cmdP.Add(posXParam); cmdP.Add(posYParam); cmdP.Add(posZParam); cmdP.Add(rotXParam); cmdP.Add(rotYParam); cmdP.Add(rotZParam); cmdP.Add(lumDistTypeParam); cmdP.Add(dimValueParam); cmdP.Add(emergencyParam); cmdP.Add(cieTypeParam);
            cmdP.Add(parasiticPowerParam); cmdP.Add(fluxCorrectionParam); cmdP.Add(lampOverrideParam); cmdP.Add(lampUpdateFlagParam); cmdP.Add(ldtInsertionSideParam); cmdP.Add(idParam);
            // An affected-row count other than 1 throws. This covers an ID that no longer exists
            // in PhotometryData, which gives zero rows.
            if( ExecuteDBNonQuery(@"UPDATE PhotometryData SET PosX=[PosX:], PosY=[PosY:], PosZ=[PosZ:], RotX=[RotX:], RotY=[RotY:], RotZ=[RotZ:], LumDistTypeID=[LumDistTypeID:], DimValue=[DimValue:], Emergency=[Emergency:], 
                CIELightEmittingObjTypeID=[CIELightEmittingObjTypeID:], ParasiticPower=[ParasiticPower:], FluxCorrectionFactor=[FluxCorrectionFactor:], LampCanOverridePhotometry=[LampCanOverridePhotometry:], LampUpdateFlag=[LampUpdateFlag:], LDTInsertionSide=[LDTInsertionSide:] WHERE ID=[ID:]", cmdP, transaction) != 1 )
			{
				throw new Exception();
			}
			return photoData.ID;
		}

		#endregion

		#region Geometry

		// ______________________________________________
		/// <summary>
		/// Speichert die Geometrie-Daten.
		/// </summary>
		/// <param name="geoData">Geometrie-Daten für die Komponente.</param>
		/// <returns>ID zum gesicherten Datensatz.</returns>
		public int SaveGeometryData( GeometryData geoData, bool transaction ) 
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParams;
            OleDatabaseCommandParameter ID, geometryTypeID, shape2DID, shape3DID, sizeX, sizeY, sizeZ, color, includedInMeasurement, rotatable;
			// Same scheme as SavePhotometryData: -1 inserts into the Geometry table under a
			// freshly allocated ID, and any other value updates the row with that ID.
			if( geoData.ID == -1 ) 
			{
				// The free ID is taken from the "Geometry" table, the same table the INSERT writes
				// to. The two names must stay identical.
				geoData.ID = GetNextFreeID("Geometry", transaction);
                cmdParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoData.ID);
                geometryTypeID = new OleDatabaseCommandParameter("GeometryTypeID", OleDbType.Integer, geoData.GeometryTypeID);
                shape2DID = new OleDatabaseCommandParameter("Shape2DID", OleDbType.Integer, geoData.Shape2D);
                shape3DID = new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer, geoData.Shape3D);
                sizeX = new OleDatabaseCommandParameter("SizeX", OleDbType.Double, geoData.SizeX);
                sizeY = new OleDatabaseCommandParameter("SizeY", OleDbType.Double, geoData.SizeY);
                sizeZ = new OleDatabaseCommandParameter("SizeZ", OleDbType.Double, geoData.SizeZ);
                color = new OleDatabaseCommandParameter("Color", OleDbType.Integer, geoData.Color);
                includedInMeasurement = new OleDatabaseCommandParameter("IncludedInMeasurement", OleDbType.Boolean, geoData.IncludedInMeasurement);
                rotatable = new OleDatabaseCommandParameter("Rotatable", OleDbType.Boolean, geoData.Rotatable);
                cmdParams.Add(ID); cmdParams.Add(geometryTypeID); cmdParams.Add(shape2DID); cmdParams.Add(shape3DID); cmdParams.Add(sizeX); cmdParams.Add(sizeY);
                cmdParams.Add(sizeZ); cmdParams.Add(color); cmdParams.Add(includedInMeasurement); cmdParams.Add(rotatable);
                // The insert must affect exactly one row, or a plain Exception is thrown.
                // geoData.ID has already been overwritten by then.
                if( ExecuteDBNonQuery(@"INSERT INTO Geometry (ID, GeometryTypeID, Shape2DID, Shape3DID, SizeX, SizeY, SizeZ, Color, IncludedInMeasurement, Rotatable) VALUES ([ID:], [GeometryTypeID:], [Shape2DID:], [Shape3DID:], [SizeX:], [SizeY:], [SizeZ:], [Color:], [IncludedInMeasurement:], [Rotatable:])", cmdParams, transaction) != 1 ) 
				{
					throw new Exception();
				}
				return geoData.ID;
			}
            // Update path. All nine data columns are overwritten, and ID is bound last to match
            // the WHERE clause at the end of the statement.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdP = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter geometryTypeIdParam = new OleDatabaseCommandParameter("GeometryTypeID", OleDbType.Integer, geoData.GeometryTypeID);
            OleDatabaseCommandParameter shape2DParam = new OleDatabaseCommandParameter("Shape2DID", OleDbType.Integer, geoData.Shape2D);
            OleDatabaseCommandParameter shape3DParam = new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer, geoData.Shape3D);
            OleDatabaseCommandParameter sizeXParam = new OleDatabaseCommandParameter("SizeX", OleDbType.Double, geoData.SizeX);
            OleDatabaseCommandParameter sizeYParam = new OleDatabaseCommandParameter("SizeY", OleDbType.Double, geoData.SizeY);
            OleDatabaseCommandParameter sizeZParam = new OleDatabaseCommandParameter("SizeZ", OleDbType.Double, geoData.SizeZ);
            OleDatabaseCommandParameter colorParam = new OleDatabaseCommandParameter("Color", OleDbType.Integer, geoData.Color);
            OleDatabaseCommandParameter includedInMeasurementParam = new OleDatabaseCommandParameter("IncludedInMeasurement", OleDbType.Boolean, geoData.IncludedInMeasurement);
            OleDatabaseCommandParameter rotatableParam = new OleDatabaseCommandParameter("Rotatable", OleDbType.Boolean, geoData.Rotatable);
            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoData.ID);
            cmdP.Add(geometryTypeIdParam); cmdP.Add(shape2DParam); cmdP.Add(shape3DParam); cmdP.Add(sizeXParam); cmdP.Add(sizeYParam); cmdP.Add(sizeZParam);
            cmdP.Add(colorParam); cmdP.Add(includedInMeasurementParam); cmdP.Add(rotatableParam); cmdP.Add(idParam);
            // Zero or several affected rows raise an Exception whose message text is fixed in the
            // code.
            if( ExecuteDBNonQuery(@"UPDATE Geometry SET GeometryTypeID=[GeometryTypeID:], Shape2DID=[Shape2DID:], Shape3DID=[Shape3DID:], SizeX=[SizeX:], SizeY=[SizeY:], SizeZ=[SizeZ:], Color=[Color:], IncludedInMeasurement=[IncludedInMeasurement:], Rotatable=[Rotatable:] WHERE ID=[ID:]", cmdP, transaction) != 1 ) 
			{
				throw new Exception("Update Article-Information failed");
			}
			return geoData.ID;
		}
		#endregion

		#region PlotSet
		// ______________________________________________
		public int SaveModule(Module module)
		{
			// Both branches run inside a transaction opened here, and every helper is called with
			// transaction = true. SaveModule therefore does not take a transaction flag from its
			// caller.
			if (module.ID == -1)
			{
				BeginTransaction();
				// Create node and link to record
				module.ID = CreateNewNode(module.NodeType, module.NodeSubType, string.Empty, true);
				// Links node 3 as parent of the new module, unless that link already exists. The
				// check stops a duplicate link row from being written.
				if (!CheckLinkInDB(3,TableNames.Node,module.ID,TableNames.Node,true))
				{
					CreateLink( 3, TableNames.Node, module.ID, TableNames.Node );
				}

				// Store lang dependent information
				SaveLangDepInfoList(module,true);

				// Store information
				SaveInformationList(module,true);

				// Check all geometries
				foreach (Geometry geo in module.Geometries)
				{
					// For a LinkOnly geometry, the existing geo.ID is linked as it is and nothing
					// is saved. Otherwise SaveGeometry stores the geometry and returns the ID to
					// link.
					int geoDataID=geo.ID;

					if (!geo.LinkOnly)
						geoDataID = SaveGeometry(geo,true);

					if (!CheckLinkInDB(module.ID,TableNames.Node,geoDataID,TableNames.Node,true))
						CreateLink(module.ID,TableNames.Node,geoDataID,TableNames.Node);
				}

				// Store channel nodes
				foreach (Channel cn in module.Channels)
				{
					// SaveChannel inserts or updates the channel, with its own infos, geometries
					// and files, and returns its node ID. That ID is then linked under the module.
					int dbId = SaveChannel(cn,true);

					// link components
					if (!CheckLinkInDB(module.ID,TableNames.Node,dbId,TableNames.Node,true))
						CreateLink(module.ID,TableNames.Node,dbId,TableNames.Node);
				}
				// Only the existing-module branch calls CleanUpDatabase. A new module commits
				// right after its links are created.
				EndTransaction();
			}
			else
			{
				// ID ist schon vorhanden, dann nur die veränderbaren
				// Attribute updaten bzw. als eigene Funktion aus einer
				// anderen Datenstruktur heraus aufrufen.

				BeginTransaction();

				// Links deleten, falls die Info aktuell nicht vorhanden ist
				DeleteAllLangDepInfoLinks(module.ID,true);
				// Store lang dependent information
				SaveLangDepInfoList(module,true);
				// Each info list is first unlinked and then saved again. Infos removed from the
				// module in memory therefore lose their link and are not carried over.
				DeleteAllInfoLinks(module.ID,true);
				// Store information
				SaveInformationList(module,true);

				// All child links of the module go here, before geometries and channels are linked
				// again. After that, the module's links match exactly the Geometries and Channels
				// it holds now.
				DeleteAllNodeLinks(module.ID,true);

				// Check all geometries
				foreach (Geometry geo in module.Geometries)
				{
					// Same per-geometry rule as for a new module: LinkOnly geometries are only
					// linked, and the others are saved first.
					int geoDataID=geo.ID;

					if (!geo.LinkOnly)
						geoDataID = SaveGeometry(geo,true);

					if (!CheckLinkInDB(module.ID,TableNames.Node,geoDataID,TableNames.Node,true))
						CreateLink(module.ID,TableNames.Node,geoDataID,TableNames.Node);
				}

				// Store channel nodes
				foreach (Channel cn in module.Channels)
				{
					// Existing channels keep their ID and go through the update branch of
					// SaveChannel. A channel with ID -1 is created as a new node.
					int dbId = SaveChannel(cn,true);

					// link components
					if (!CheckLinkInDB(module.ID,TableNames.Node,dbId,TableNames.Node,true))
						CreateLink(module.ID,TableNames.Node,dbId,TableNames.Node);
				}

				// CleanUpDatabase runs after every link has been recreated and before the commit,
				// inside the same transaction.
				CleanUpDatabase(true);
				EndTransaction();
			}

			return module.ID;
		}

		// ______________________________________________
		/// <summary>
		/// Löscht ein Modul.
		/// </summary>
		/// <param name="moduleID">ID des Moduls</param>
		public void DeleteModule(int moduleID, bool transaction) 
		{	
			// A module is deleted by removing its node links and then running CleanUpDatabase, in
			// the caller's transaction. DestroyLamp and DeleteFilter use the same two calls.
			DeleteNodeLinks( moduleID, transaction );
			CleanUpDatabase( transaction );
		}


		// ______________________________________________
		/// <summary>
		/// Löscht eine Lampe.
		/// </summary>
		/// <param name="lampID">ID der Lampe, die vernichtet werden soll</param>
		public void DestroyLamp(int lampID, bool transaction) 
		{	
			// Same two steps as DeleteModule, applied to the lamp's node ID.
			DeleteNodeLinks( lampID, transaction );
			CleanUpDatabase( transaction );
		}


		// ______________________________________________
		/// <summary>
		/// Löscht einen Filter.
		/// </summary>
		/// <param name="filterID">ID des Filters</param>
		public void DeleteFilter(int filterID, bool transaction) 
		{	
			// Same two steps as DeleteModule, applied to the filter's node ID.
			DeleteNodeLinks( filterID, transaction );
			CleanUpDatabase( transaction );
		}

		// ______________________________________________
		public Module GetModule(int moduleID, int langID, bool transaction)
		{
			// The module is built from separate queries on its node ID. NodeType is not read here,
			// unlike in GetFilter, so it keeps whatever value Module starts with.
			Module sm = new Module();
			sm.NodeSubType = GetNodeSubTypeID( moduleID, transaction );
			sm.ID       = moduleID;
			sm.Infos      = GetInformationList(moduleID, transaction);
			sm.LangDepInfos = GetLanguageDependentInformationList(moduleID, langID, transaction);
			// Geometries and channels are read through the module's links. langID selects which
			// language's texts come back.
			sm.Geometries = GetGeometryList(moduleID, langID, transaction);
			sm.Channels   = GetChannelList(moduleID, langID, transaction);
			return sm;
		}

		// ______________________________________________
		private Channel GetChannel(int channelID, int langID, bool transaction)
		{
			// Reads a channel like GetModule reads a module, but loads the attached files where a
			// module loads its child channels.
			Channel c = new Channel();
			c.NodeSubType = GetNodeSubTypeID( channelID, transaction );
			c.ID       = channelID;
			c.Infos      = GetInformationList(channelID, transaction);
			c.LangDepInfos = GetLanguageDependentInformationList(channelID, langID, transaction);
			c.Geometries = GetGeometryList(channelID, langID, transaction);
			// Files are read only for channels. The module and filter loaders each use their own
			// list of children.
			c.Files    = GetFileList(channelID, transaction);
			return c;
		}

		// ______________________________________________
		public Filter GetFilter(int filterNodeID, bool transaction)
		{
			// Loads both NodeType and NodeSubType from the node row, so that a later SaveFilter
			// writes the same node type.
			Filter f = new Filter();
			f.NodeType  = GetNodeTypeID( filterNodeID, transaction );
			f.NodeSubType  = GetNodeSubTypeID( filterNodeID, transaction );
			f.ID      = filterNodeID;
			f.Infos     = GetInformationList(filterNodeID, transaction);
			// Language-dependent infos for filters are always read with language ID 0, not with a
			// caller-chosen language.
			f.LangDepInfos = GetLanguageDependentInformationList(filterNodeID, 0, transaction);
			f.Files   = GetFileList(filterNodeID, transaction);
			
			// Load referenced spectrum
			f.Spectrum = GetSpectrumByNodeID( filterNodeID, transaction );
			
			// f.Spectrum is whatever GetSpectrumByNodeID returned. SaveFilter only links a
			// spectrum when this value is non-null.
			return f;
		}
		#endregion

		#region Store Channel / Filter
		// ______________________________________________
		/// <summary>
		/// Speichert einen Kanal in DB.
		/// </summary>
		/// <param name="channel">Daten für den Kanal.</param>
		/// <param name="transaction"></param>
		/// <returns>ID des gesicherten Kanals.</returns>
		private int SaveChannel( Channel channel, bool transaction)
		{
			// Has no transaction of its own. It runs inside whatever transaction the caller
			// opened, as SaveModule does with transaction = true.
			if( channel.ID == -1)
			{
				// A new channel gets its own node. Unlike modules and filters, it is not linked
				// under node 3 here, because SaveModule links it under the module.
				channel.ID = CreateNewNode(channel.NodeType, channel.NodeSubType, string.Empty, transaction);
				SaveLangDepInfoList(channel, transaction);
				SaveInformationList(channel, transaction);

				// Store geometries
				foreach ( Geometry geo in channel.Geometries )
				{
					int geoDataID=geo.ID;
					if (!geo.LinkOnly)
						geoDataID = SaveGeometry(geo,transaction);
					if (!CheckLinkInDB(channel.ID,TableNames.Node, geoDataID,TableNames.Node,transaction))
						CreateLink(channel.ID,TableNames.Node,geoDataID,TableNames.Node);
				}
				// SaveFileList receives the channel ID and its file list after the geometry links
				// are in place. The create and update branches end the same way.
				SaveFileList(channel.ID, channel.Files, transaction);
				return channel.ID;
			}
			else // ID ist schon vorhanden, dann nur die veränderbaren Attribute updaten bzw. als eigene -funktion aus einer anderen Datenstruktur heraus aufrufen.
			{
				// Links deleten, falls die Info aktuell nicht vorhanden ist
				DeleteAllLangDepInfoLinks(channel.ID,transaction);
				// Store lang dependent information
				SaveLangDepInfoList(channel, transaction);
				// Info links are dropped before SaveInformationList, so the stored infos match
				// channel.Infos exactly.
				DeleteAllInfoLinks(channel.ID,transaction);
				// Store information
				SaveInformationList(channel, transaction);

				// Removes the channel's node links so that only the geometries in
				// channel.Geometries are linked again below.
				DeleteAllNodeLinks(channel.ID,transaction);

				// Store geometries
				foreach ( Geometry geo in channel.Geometries )
				{
					int geoDataID=geo.ID;
					if (!geo.LinkOnly)
						geoDataID = SaveGeometry(geo,transaction);
					if (!CheckLinkInDB(channel.ID,TableNames.Node, geoDataID,TableNames.Node,transaction))
						CreateLink(channel.ID,TableNames.Node,geoDataID,TableNames.Node);
				}
				// Files are saved again on update too. What happens to files no longer in the list
				// depends on SaveFileList.
				SaveFileList(channel.ID, channel.Files, transaction);
				return channel.ID;
			}
		}

		// ______________________________________________
		/// <summary>
		/// Speichert einen Filter in DB.
		/// </summary>
		/// <param name="filter">Daten für den Filter.</param>
		/// <param name="transaction"></param>
		/// <returns>ID des gesicherten Filters.</returns>
		public int SaveFilter(Filter filter, bool transaction)
		{
			// A missing UpdateGUID is filled in before either branch runs. New and existing
			// filters therefore both leave this method with a non-empty value.
			if ( string.IsNullOrEmpty( filter.UpdateGUID ) )
				filter.UpdateGUID = System.Guid.NewGuid().ToString();

			// As with the other save methods, -1 creates a new node and any other ID rewrites the
			// links of the existing one.
			if( filter.ID == -1 )
			{
				filter.ID = CreateNewNode( filter.NodeType, filter.NodeSubType, string.Empty, transaction );
				// This uses the CreateLink overload with an extra 0 and the transaction flag,
				// unlike SaveModule, which calls the shorter overload.
				if( !CheckLinkInDB(3,TableNames.Node, filter.ID,TableNames.Node,transaction) )
					CreateLink( 3, TableNames.Node, filter.ID, TableNames.Node,0, transaction );

				// Store lang dependent information
				SaveLangDepInfoList( filter, transaction );

				// Store information
				SaveInformationList( filter, transaction );

				// The spectrum is linked by its own ID in TableNames.Spectrum, not as a node. A
				// filter without a spectrum gets no such link.
				if ( filter.Spectrum != null && !CheckLinkInDB( filter.ID, TableNames.Node, filter.Spectrum.ID, TableNames.Spectrum, transaction) )
					CreateLink( filter.ID, TableNames.Node, filter.Spectrum.ID, TableNames.Spectrum, 0, transaction );
	
				// Now save the required files:
				SaveFileList(filter.ID, filter.Files, transaction);

				// Return the ID of the filter
				return filter.ID;
			}
			else // ID ist schon vorhanden, dann nur die veränderbaren Attribute updaten bzw. als eigene -funktion aus einer anderen Datenstruktur heraus aufrufen.
			{
				// The node-3 link is checked on update as well. An existing filter that lacks it
				// is linked again here.
				if( !CheckLinkInDB(3,TableNames.Node, filter.ID,TableNames.Node,transaction) )
					CreateLink( 3, TableNames.Node, filter.ID, TableNames.Node,0, transaction );

				// Links deleten, falls die Info aktuell nicht vorhanden ist
				DeleteAllInfoLinks(filter.ID,transaction);
				// Both info link sets are dropped before saving. Unlike SaveChannel, SaveFilter
				// does not call DeleteAllNodeLinks, so other node links of the filter remain.
				DeleteAllLangDepInfoLinks(filter.ID,transaction);

				// Store lang dependent information
				SaveLangDepInfoList( filter, transaction );

				// Store information
				SaveInformationList( filter, transaction );

				// Delete the old spectrum link
				DeleteLinkByChildType( filter.ID, (int) ChildType.Spectrum, transaction );

				// Only the spectrum-typed link was deleted just before, so this check mainly
				// guards against linking the same spectrum twice. Setting Spectrum to null leaves
				// the filter with no spectrum link.
				if ( filter.Spectrum != null && !CheckLinkInDB( filter.ID, TableNames.Node, filter.Spectrum.ID, TableNames.Spectrum, transaction) )
					CreateLink( filter.ID, TableNames.Node, filter.Spectrum.ID, TableNames.Spectrum, 0, transaction );


				// Now save the required files:
				SaveFileList(filter.ID, filter.Files, transaction);

				// return the ID of the filter
				return filter.ID;
			}
		}
		#endregion

		#region Database User Management

		/// <summary>
		/// Doubles every single quote so the value can sit inside a '...' SQL string literal. For
		/// example, it's becomes it''s. A null input returns null.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Doubles every double quote so the value can sit inside a "..." quoted identifier. For
		/// example, a"b becomes a""b. A null input returns null.
		/// </summary>
		private static string EscapeSqlIdentifier(string value)
		{
			return value == null ? null : value.Replace("\"", "\"\"");
		}

		public DataTable GetUserTable()
		{
			DataTable results = new System.Data.DataTable();

			// Only PostgreSQL is queried. For any other DBMSType the method returns an empty
			// DataTable with no columns.
			if (DBA.DBMSType == DatabaseTypes.PostgreSQL)
			{
				// The licensee name comes from the configured license key and is upper-cased. Role
				// names are built as licensee + "_" + user name, and the same form is used in
				// CreateUser and ChangeUserPassword.
				string license = ToolLicense.GetLicensee((string)ToolSettingsAccess.GetOption("LicenseKey")).ToUpper();

				// Lists login-capable roles whose names start with the upper-cased licensee, and
				// returns them in one column named Username.
				string sqlStr =
					"SELECT "+
					"rolname AS [Username] " +
					"FROM pg_roles WHERE "+
					"rolname LIKE \""+EscapeSqlIdentifier(license)+"_%\" AND "+
					"rolcanlogin = \"true\"";

				// Runs without parameters and outside any transaction, with the transaction flag
				// set to false.
				results = ExecuteDBQuery(sqlStr, null, false);
			}

			// This is either the query result or the empty table created at the start.
			return results;
		}

		public void CreateUser(string userName, string password)
		{
			if (DBA.DBMSType == DatabaseTypes.PostgreSQL)
			{
				// Both statements below run through m_DBI's raw execution with transaction = true,
				// inside the transaction opened here.
				BeginTransaction();

				// Same licensee prefix as in GetUserTable. A role created here, for licensee ABC
				// and user " user1 ", is named ABC_user1.
				string license = ToolLicense.GetLicensee((string)ToolSettingsAccess.GetOption("LicenseKey")).ToUpper();

				string sql;

				// Calls the server-side function create_user_log with the prefixed role name, the
				// trimmed password and the application's product version. Each value is quoted as
				// a literal.
				sql = "SELECT create_user_log('" + EscapeSqlLiteral(license + "_" + userName.Trim()) + "','" + EscapeSqlLiteral(password.Trim()) + "','" + EscapeSqlLiteral(Application.ProductVersion) + "');";
				m_DBI.ExecuteDBNonQueryRaw( sql, true );

				// The grant runs second because it names the role that the previous call creates.
				// The new role is made a member of the licensee's "Users_<LICENSEE>" role.
				sql = "GRANT \"Users_" + EscapeSqlIdentifier(license) + "\" TO \"" + EscapeSqlIdentifier(license + "_" + userName.Trim()) + "\"";
				m_DBI.ExecuteDBNonQueryRaw( sql, true );

				EndTransaction();
			}
		}

		public void ChangeUserPassword(string userName, string password)
		{
			if (DBA.DBMSType == DatabaseTypes.PostgreSQL)
			{
				BeginTransaction();

				string license = ToolLicense.GetLicensee((string)ToolSettingsAccess.GetOption("LicenseKey")).ToUpper();
				string sql;

				// Builds the role name the same way as CreateUser, so a user created there is
				// found here. The new password is trimmed and sent in an ALTER ROLE ... ENCRYPTED
				// PASSWORD statement.
				sql = "ALTER ROLE \"" + EscapeSqlIdentifier(license +"_"+ userName.Trim()) + "\" WITH ENCRYPTED PASSWORD '" + EscapeSqlLiteral(password.Trim()) + "'";
				m_DBI.ExecuteDBNonQueryRaw( sql, true );
				
				EndTransaction();
			}
		}

		public bool DeleteUser(string userName)
		{
			if (DBA.DBMSType == DatabaseTypes.PostgreSQL)
			{
				bool returnValue = false;

				BeginTransaction();

				// The trimmed userName goes to delete_user_log as given. No licensee prefix is
				// added here, unlike in CreateUser and ChangeUserPassword, whereas GetUserTable
				// returns names that include the prefix.
				string sql = "SELECT delete_user_log('" + EscapeSqlLiteral(userName.Trim()) + "', '"+ EscapeSqlLiteral(Application.ProductVersion) + "');";
				DataTable dt = m_DBI.ExecuteDBQueryRaw( sql, true );
				// The return value is the first column of the first result row, converted to bool.
				// An empty result gives false.
				if (dt.Rows.Count > 0)
				{
					returnValue = Convert.ToBoolean(dt.Rows[0][0]);
				}
				EndTransaction();
				return returnValue;
			}
			// Any DBMS other than PostgreSQL gives false without touching the database.
			return false;
		}

		#endregion

		/// <summary>
		/// Returns NodeResult flags describing the node with nodeID. Passing -1 for nodeType or
		/// nodeSubType skips that comparison. checkDeleted adds the article-status and deleted-flag
		/// checks.
		/// </summary>
		public NodeResult AssertNodeInDB(int nodeID, int nodeType, int nodeSubType, bool checkDeleted, bool transaction)
		{
			// The query is by primary key, so the normal case is exactly one row. Zero rows and
			// duplicate rows are reported by the branches at the end.
			string sqlStr = "SELECT ID, NodeTypeID, NodeSubTypeID FROM Node WHERE ID=[NodeID:]";

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter tmpParam;

			tmpParam = new OleDatabaseCommandParameter("NodeID",OleDbType.Integer, nodeID);
			cmdParams.Add(tmpParam);

			DataTable node = ExecuteDBQuery( sqlStr, cmdParams, transaction );
			if ( node.Rows.Count == 1)
			{
				// Problems found are ORed into result. If none are added, it is turned into
				// Success at the end.
				NodeResult result = NodeResult.Undefined;
				// -2 is kept when NodeTypeID is NULL. It is neither -1 nor 0, so a NULL type does
				// not by itself trigger the article-status check below.
				int typeId = -2;

				if (node.Rows[0]["NodeTypeID"] != DBNull.Value)
				{
					typeId = Convert.ToInt32(node.Rows[0]["NodeTypeID"]);
					// Example: nodeType = 4 and a stored type of 2 add NodeTypeMismatch. nodeType
					// = -1 accepts any stored type.
					if (nodeType != -1 && typeId != nodeType)
						result |= NodeResult.NodeTypeMismatch;
				}
				else
					result |= NodeResult.NodeTypeNull;

				if (node.Rows[0]["NodeSubTypeID"] != DBNull.Value)
				{
					int subId = Convert.ToInt32(node.Rows[0]["NodeSubTypeID"]);
					// Same rule for the subtype. Example: nodeSubType = 5 and a stored subtype of
					// 7 add NodeSubTypeMismatch, while a NULL subtype adds NodeSubTypeNull
					// instead.
					if (nodeSubType != -1 && subId != nodeSubType)
						result |= NodeResult.NodeSubTypeMismatch;
				}
				else
					result |= NodeResult.NodeSubTypeNull;

				// Two checks are combined here. Type-0 nodes are looked up in _ArticleStatus, and
				// every node is then checked with IsNodeMarkedDeleted. Either one can add
				// NodeMarkedDeleted.
				if (checkDeleted)
				{
					// check article status
					if (nodeType == 0 || typeId == 0)
					{
						// This runs if either the requested type or the stored type is 0. The same
						// parameter collection is cleared and reused for the new query.
						sqlStr = "SELECT ArticleID, ArticleStatusID FROM _ArticleStatus WHERE ArticleID=[ArticleNodeID:]";
						cmdParams.Clear();
						tmpParam = new OleDatabaseCommandParameter("ArticleNodeID",OleDbType.Integer, nodeID);
						cmdParams.Add(tmpParam);

						DataTable article = ExecuteDBQuery( sqlStr, cmdParams, transaction );
						// A type-0 node with no _ArticleStatus row gets ArticleStatusMissing. With
						// a row, only its first row is examined.
						if (article.Rows.Count == 0)
							result |= NodeResult.ArticleStatusMissing;
						else if (article.Rows[0]["ArticleStatusID"] != DBNull.Value)
						{
							int statusID = Convert.ToInt32(article.Rows[0]["ArticleStatusID"]);
							// This is a bit test: every bit of ArticleStatus.Deleted must be set
							// in statusID, and other status bits may be set as well.
							if ((statusID & (int)ArticleStatus.Deleted) == (int)ArticleStatus.Deleted)
								result |= NodeResult.NodeMarkedDeleted;
						}
						else
							result |= NodeResult.ArticleStatusNull;
					}

					// check global deleted flag of node
					if (IsNodeMarkedDeleted(nodeID, transaction))
						result |= NodeResult.NodeMarkedDeleted;
				}

				// Example: a single row matching both type and subtype, with checkDeleted false,
				// adds no flag and returns Success. A subtype mismatch alone returns just
				// NodeSubTypeMismatch.
				if (result == NodeResult.Undefined)
					result = NodeResult.Success;

				return result;
			}
			else if (node.Rows.Count > 1)
			{
				// Debug.Assert only fires in debug builds. In every build the method returns
				// NodeIDNotUnique for duplicate node IDs.
				Debug.Assert( false, "Inkonsistente DB - Doppelte NodeIDs in der DB vergeben." );
				return NodeResult.NodeIDNotUnique;
			}
			else
			{
				// Zero rows means no node has this ID. After the debug assertion, the method
				// returns NodeNotFound.
				Debug.Assert( false, "Inkonsistente DB - Defekte Links bzw. Node nicht gefunden!" );
				return NodeResult.NodeNotFound;
			}
		}
	}
}
