/*
 * Writes a tree of geometry objects into the node database: combinations, optional groups,
 * geometries, their axis modifications, photometric data, mounting heights, maintenance factors
 * and files. Each Save method checks whether the object's ID is -1. If it is, the method creates a
 * new node or row and writes the new ID back onto the object; otherwise it reuses the stored ID
 * and first clears the node's old links. It then saves the object's information lists and recurses
 * into its children. Every child save returns the child's ID, which is linked to the parent node
 * with CreateLink only when CheckLinkInDB reports no such link yet. Combinations can hold
 * combinations, optional groups and geometries, and optional groups can hold combinations again,
 * so one call on the root saves the whole nested tree with the same transaction flag passed down.
 */
using System;
using Dial.Data.OleDatabases;
using System.Data.OleDb;
using Dial.Photometry;

namespace Structure
{
    public partial class DBA
    {
        #region GeometryOptional-Table

        /// <summary>
        /// Saves the given geometry combi to DB and sets its ID accordingly
        /// The IDs of all contained luminaires will be set too if neccessary
        /// </summary>
        /// <param name="geoCombi">The geometry combi to save</param>
        /// <param name="transaction">Enable database transactions</param>
        /// <returns>ID of saved geometry combi</returns>
        public int SaveGeometryCombi(GeometryCombi geoCombi, bool transaction)
        {
            // ID -1 marks a combination that has never been saved: it gets a new node and its
            // whole subtree is written and linked. Any other ID takes the update branch below,
            // which reuses the stored node and removes its old links before writing new ones.
            if (geoCombi.ID == -1)
            {
                // The new node ID is written back onto the object at once, before the information
                // lists are saved with it. A second save of the same object then sees an ID other
                // than -1 and takes the update branch instead of creating another node.
                int nodeID = CreateNewNode((int)NodeTypes.GeometryCombi, 0, string.Empty, transaction);
                geoCombi.ID = nodeID;

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllNodeLinks(geoCombi.ID, transaction);

                //Update/Save Informationen
                SaveInformationList(geoCombi, transaction);

                //Update/Save LangDepInfos (Names of Article, Manufacturer)
                SaveLangDepInfoList(geoCombi, transaction);

                // Each modification ID stays -1 when the combination has no modification for that
                // axis, and the link steps below skip -1. Example: ModX set, ModY and ModZ null
                // gives geoModX the saved row ID and one link to GeometryModification; the Y and Z
                // link steps are skipped.
                int geoModX = -1;
                int geoModY = -1;
                int geoModZ = -1;

                // The axis number passed in is 1 for ModX, 2 for ModY and 3 for ModZ, and
                // SaveGeometryModification writes it into the row's Axis column.
                if (geoCombi.ModX != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModX = SaveGeometryModification(geoCombi.ModX, 1, transaction);
                }
                if (geoCombi.ModY != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModY = SaveGeometryModification(geoCombi.ModY, 2, transaction);
                }
                if (geoCombi.ModZ != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModZ = SaveGeometryModification(geoCombi.ModZ, 3, transaction);
                }
                //NodeLink-Eintrag für NodeType GeometryModification setzen
                if (geoModX != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification, transaction))
                {
                    // The link goes from the node to a row of the modification table, so the child
                    // table here is GeometryModification rather than Node.
                    CreateLink(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification);
                }
                if (geoModY != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification);
                }
                if (geoModZ != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification);
                }

                // childID is shared by all the loops below and holds the ID returned by the most
                // recent child save or, for a link-only geometry, that geometry's own ID.
                int childID = -1;
                //Update/Save für GeometryCombiOptionals
                foreach (GeometryCombiOptional geoCOpt in geoCombi.GeometryCombiOptionals)
                {
                    //kaskadenartige Update/Save für GeometryCombiOptionals                    
                    childID = SaveGeometryCombiOptional(geoCOpt, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        // Optional groups, nested combinations, optional geometries, geometries
                        // and files are all linked with Node as both parent and child table, since
                        // each save returns a node ID.
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für GeometryCombis
                foreach (GeometryCombi gCombi in geoCombi.GeometryCombis)
                {
                    //kaskadenartige Update/Save für Geometry-Combis                    
                    childID = SaveGeometryCombi(gCombi, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        // The recursive call treats a nested combination exactly like this one.
                        // Example: a child with ID -1 gets its own new node and subtree, and the
                        // returned node ID is linked under nodeID; a child with a stored ID is
                        // updated and relinked. The link chain is therefore as deep as the object
                        // tree.
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für GeometryOptionals
                foreach (GeometryOptional geoOpt in geoCombi.GeometryOptionals)
                {
                    //kaskadenartige Update/Save für GeometryOptionals                    
                    childID = SaveGeometryOptional(geoOpt, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für alle Geos   
                foreach (Geometry geo in geoCombi.Geometries)
                {
                    // A link-only geometry is not written here at all; its existing ID is used
                    // only to create the link from this combination.
                    if (!geo.LinkOnly)
                    {
                        childID = SaveGeometry(geo, transaction);
                    }
                    else
                    {
                        childID = geo.ID;
                    }

                    // A link-only geometry that still carries ID -1 gives childID -1, and this
                    // check leaves it without a link.
                    if (childID != -1 && !CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                foreach (File f in geoCombi.Files)
                {
                    // Resetting the ID before SaveFile means the ID that SaveFile returns, not the
                    // one the File object arrived with, is what gets linked to this node.
                    f.ID = -1; // Immer neue ID zuweisen
                    int fileID = SaveFile(f, transaction);
                    // Node-Link erzeugen, falls nicht vorhanden
                    if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                    }
                }

                // The new node ID is returned so the caller can link this combination under its
                // own parent node.
                return nodeID;
            }
            else //Update
            {
                // The update keeps the stored node: no new node is created and the ID on the
                // object stays the same.
                int nodeID = geoCombi.ID;

                //Alle Link-Einträge in Table InformationLink und LangDepInfoLink zum Löschen vormerken
                // -> Die Alternative SQL DELETE FROM Link-Tablename WHERE ID=[:ID] ist ausgeschlossen, 
                // weil in den betreffenden Fällen keine eindeutige ID geliefert werden kann.
                DeleteAllInfoLinks(geoCombi.ID, transaction);
                // Info and language-dependent links are cleared before both lists are saved again.
                // Entries dropped from the object since the last save therefore do not stay linked
                // to the node.
                DeleteAllLangDepInfoLinks(geoCombi.ID, transaction);

                //-------------------------------------------------------------
                //Update/Save Informationen des GeometryCombi
                SaveInformationList(geoCombi, transaction);

                //Update/Save LangDepInfos   (Names of Product, Manufacturer)
                SaveLangDepInfoList(geoCombi, transaction);
                //-------------------------------------------------------------

                DeleteAllNodeLinks(geoCombi.ID, transaction);

                // Old links to modification rows are removed because the steps below only ever add
                // links. Without this, a modification taken off the object since the last save
                // would stay linked to the node.
                DeleteLinkByChildType(geoCombi.ID, (int)TableNames.GeometryModification, transaction);

                // Same -1 convention as in the insert branch. An axis without a modification gets
                // no new link, and since its old link was removed above, it ends up with none.
                int geoModX = -1;
                int geoModY = -1;
                int geoModZ = -1;

                if (geoCombi.ModX != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModX = SaveGeometryModification(geoCombi.ModX, 1, transaction);
                }
                if (geoCombi.ModY != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModY = SaveGeometryModification(geoCombi.ModY, 2, transaction);
                }
                if (geoCombi.ModZ != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModZ = SaveGeometryModification(geoCombi.ModZ, 3, transaction);
                }
                //NodeLink-Eintrag für NodeType GeometryModification setzen
                if (geoModX != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification);
                }
                if (geoModY != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification);
                }
                if (geoModZ != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification);
                }

                // From here to the file step, the child handling matches the insert branch. The
                // two branches differ only in how links are cleared beforehand and in how files
                // are saved afterwards.
                int childID = -1;
                //Update/Save für GeometryCombiOptionals
                foreach (GeometryCombiOptional geoCOpt in geoCombi.GeometryCombiOptionals)
                {
                    //kaskadenartige Update/Save für GeometryCombiOptionals                    
                    childID = SaveGeometryCombiOptional(geoCOpt, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen 
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        // The node's links were cleared above, so children that were linked before
                        // normally have their links created again here alongside new children.
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für GeometryCombis
                foreach (GeometryCombi gCombi in geoCombi.GeometryCombis)
                {
                    //kaskadenartige Update/Save für Geometry-Combis                    
                    childID = SaveGeometryCombi(gCombi, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen   
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        // A nested combination with a stored ID goes through the update branch of
                        // this same method, which clears and rebuilds that child's own links in
                        // turn.
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für GeometryOptionals
                foreach (GeometryOptional geoOpt in geoCombi.GeometryOptionals)
                {
                    //kaskadenartige Update/Save für GeometryOptionals 
                    childID = SaveGeometryOptional(geoOpt, transaction);

                    // NodeLink-Eintrag für NodeType GeometryCombi setzen   
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                //Update/Save für alle Geos
                foreach (Geometry geo in geoCombi.Geometries)
                {
                    if (!geo.LinkOnly)
                    {
                        childID = SaveGeometry(geo, transaction);
                    }
                    else
                    {
                        childID = geo.ID;
                    }

                    // Same guard as in the insert branch: a link-only geometry without an ID is
                    // not linked.
                    if (childID != -1 && !CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                SaveFileList(geoCombi.ID, geoCombi.Files, transaction);

                // Unlike the insert branch, files go to SaveFileList together with the node ID
                // instead of being reset, saved and linked one by one. The node ID is returned
                // unchanged.
                return geoCombi.ID;

            }//end else (Update)
        }

        /// <summary>
        /// Saves an optional group whose children are combinations and files, with the same ID -1
        /// insert/update split as SaveGeometryCombi. The group has no axis modifications or direct
        /// geometries. It returns the group's node ID, which the calling combination links under
        /// itself.
        /// </summary>
        public int SaveGeometryCombiOptional(GeometryCombiOptional geoCombiOpt, bool transaction)
        {
            if (geoCombiOpt.ID == -1)
            {  //Insert
                // The node is created with the GeometryCombiOptionals node type and subtype 0, and
                // its ID is stored on the group before anything else is saved.
                int nodeID = CreateNewNode((int)NodeTypes.GeometryCombiOptionals, 0, string.Empty, transaction);
                geoCombiOpt.ID = nodeID;

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllNodeLinks(geoCombiOpt.ID, transaction);

                //Update/Save Informationen
                SaveInformationList(geoCombiOpt, transaction);

                //Update/Save LangDepInfos (Names of Article, Manufacturer)
                SaveLangDepInfoList(geoCombiOpt, transaction);

                //Update/Save für alle GeometryCombis 
                int childID = -1;
                // Each combination here goes through SaveGeometryCombi, which may in turn save
                // further optional groups. The recursion can therefore alternate between the two
                // methods to any depth.
                foreach (GeometryCombi gCombi in geoCombiOpt.GeometryCombis)
                {
                    //kaskadenartige Update/Save für Geometry-Combis                    
                    childID = SaveGeometryCombi(gCombi, transaction);
                    // NodeLink-Eintrag für NodeType GeometryCombi setzen  
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        // The returned ID is a node ID, so the link uses Node as the child table;
                        // an existing identical link is left as it is.
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                foreach (File f in geoCombiOpt.Files)
                {
                    // As in SaveGeometryCombi's insert branch, the file ID is reset so the ID
                    // returned by SaveFile is the one linked.
                    f.ID = -1; // Immer neue ID zuweisen
                    int fileID = SaveFile(f, transaction);
                    // Node-Link erzeugen, falls nicht vorhanden
                    if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                    }
                }

                // The new node ID is returned for the caller's link step.
                return nodeID;
            }
            else
            {  // Update
                // In this update branch only DeleteAllNodeLinks is called before the information
                // lists are saved again, unlike the combination update, which also calls
                // DeleteAllInfoLinks and DeleteAllLangDepInfoLinks.
                int nodeID = geoCombiOpt.ID;

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllNodeLinks(geoCombiOpt.ID, transaction);

                //-------------------------------------------------------------
                //Update/Save Informationen des GeometryCombiOptionals
                SaveInformationList(geoCombiOpt, transaction);

                //Update/Save LangDepInfos   (Names of Product, Manufacturer)
                SaveLangDepInfoList(geoCombiOpt, transaction);
                //-------------------------------------------------------------

                //Update/Save für alle GeometryCombis
                int childID = -1;
                foreach (GeometryCombi gCombi in geoCombiOpt.GeometryCombis)
                {
                    //kaskadenartige Update/Save für Geometry-Combis                    
                    childID = SaveGeometryCombi(gCombi, transaction);

                    // The node links were cleared above, so each child combination is normally
                    // linked afresh here.
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                foreach (File f in geoCombiOpt.Files)
                {
                    // In the update branch too, every file is reset to ID -1 and saved through
                    // SaveFile rather than passed to SaveFileList.
                    f.ID = -1; // Immer neue ID zuweisen
                    int fileID = SaveFile(f, transaction);
                    // Node-Link erzeugen, falls nicht vorhanden
                    if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                    }
                }

                // The stored node ID is returned unchanged.
                return nodeID;
            }//end else (Update)
        }

        /// <summary>
        /// Saves an optional group of geometries and files, using the same ID -1 insert/update
        /// split as the other node saves. It returns the group's node ID, which the calling
        /// combination links under itself.
        /// </summary>
        public int SaveGeometryOptional(GeometryOptional geoOpt, bool transaction)
        {
            if (geoOpt.ID == -1)
            {  //Insert
                // The node is created with the GeometryOptionals node type and subtype 0.
                int nodeID = CreateNewNode((int)NodeTypes.GeometryOptionals, 0, string.Empty, transaction);
                geoOpt.ID = nodeID;

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllNodeLinks(geoOpt.ID, transaction);

                //Update/Save Informationen
                SaveInformationList(geoOpt, transaction);

                //Update/Save LangDepInfos (Names of Article, Manufacturer)
                SaveLangDepInfoList(geoOpt, transaction);

                //Update/Save für alle Geometries
                int childID;
                foreach (Geometry geo in geoOpt.Geometries)
                {
                    // childID starts as the geometry's stored ID. Only a geometry that is not
                    // link-only is saved, and the ID returned by SaveGeometry then replaces the
                    // stored one.
                    childID = geo.ID;
                    if (!geo.LinkOnly)
                    {
                        childID = SaveGeometry(geo, transaction);
                    }

                    // Geometries are nodes, so Node is both parent and child table of the link.
                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                foreach (File f in geoOpt.Files)
                {
                    // The file ID is reset before saving, so the ID returned by SaveFile is the
                    // one linked.
                    f.ID = -1; // Immer neue ID zuweisen
                    int fileID = SaveFile(f, transaction);
                    // Node-Link erzeugen, falls nicht vorhanden
                    if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                    }
                }

                // The new node ID is returned for the caller's link step.
                return nodeID;
            }
            else
            {  // Update
                // The update reuses the stored node; as in the optional-combination update, only
                // node links are cleared before saving.
                int nodeID = geoOpt.ID;

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllNodeLinks(geoOpt.ID, transaction);

                //-------------------------------------------------------------
                //Update/Save Informationen 
                SaveInformationList(geoOpt, transaction);

                //Update/Save LangDepInfos   (Names of Product, Manufacturer)
                SaveLangDepInfoList(geoOpt, transaction);
                //-------------------------------------------------------------

                //Update/Save für alle Geometries 
                int childID;
                foreach (Geometry geo in geoOpt.Geometries)
                {
                    // As in the insert branch, a link-only geometry keeps its own ID and is linked
                    // without being saved.
                    childID = geo.ID;
                    if (!geo.LinkOnly)
                    {
                        childID = SaveGeometry(geo, transaction);
                    }

                    if (!CheckLinkInDB(nodeID, TableNames.Node, childID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, childID, TableNames.Node);
                    }
                }

                // Save Files
                foreach (File f in geoOpt.Files)
                {
                    // Files are reset and saved again in the update branch as well, not passed to
                    // SaveFileList.
                    f.ID = -1; // Immer neue ID zuweisen
                    int fileID = SaveFile(f, transaction);
                    // Node-Link erzeugen, falls nicht vorhanden
                    if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                    }
                }

                // The stored node ID is returned unchanged.
                return nodeID;
            }//end else (Update)
        }

        #endregion

        #region GeometryModification-Table

        /// <summary>
        /// Update or save Geometry Modfication
        /// depending on whether the given geoMod has an ID or not
        /// </summary>
        /// <param name="geoMod">Geometry Modification</param>
        /// <param name="axis">X = 1, Y = 2, Z = 3</param>
        /// <param name="transaction">Enables SQL transactions</param>
        /// <returns>ID of saved entry</returns>
        public int SaveGeometryModification(GeometryModification geoMod, int axis, bool transaction)
        {
            // ID -1 selects an INSERT with a new row ID; any other ID selects an UPDATE of the row
            // with that ID. The caller uses the returned ID to link the row to its node.
            if (geoMod.ID == -1)
            {  //Insert                
                // GetNextFreeID is given the table name as the enum's string form. The resulting
                // ID is stored on the modification before the insert, so a later save of the same
                // object takes the update branch.
                int id = GetNextFreeID(TableNames.GeometryModification.ToString(), transaction);
                geoMod.ID = id;

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                // Each parameter name matches a [Name:] placeholder in the statement below; the
                // values come straight from the modification's angle, step and displacement
                // properties.
                OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoMod.ID);
                OleDatabaseCommandParameter paramAxis = new OleDatabaseCommandParameter("Axis", OleDbType.Integer, axis);
                OleDatabaseCommandParameter paramMinAngle = new OleDatabaseCommandParameter("MinAngle", OleDbType.Double, geoMod.MinAngle);
                OleDatabaseCommandParameter paramMaxAngle = new OleDatabaseCommandParameter("MaxAngle", OleDbType.Double, geoMod.MaxAngle);
                OleDatabaseCommandParameter paramStep = new OleDatabaseCommandParameter("Step", OleDbType.Double, geoMod.Step);
                OleDatabaseCommandParameter paramDefAngle = new OleDatabaseCommandParameter("DefaultAngle", OleDbType.Double, geoMod.DefaultAngle);
                OleDatabaseCommandParameter paramBasicAngle = new OleDatabaseCommandParameter("BasicAngle", OleDbType.Double, geoMod.BasicAngle);
                OleDatabaseCommandParameter paramDispl = new OleDatabaseCommandParameter("Displacement", OleDbType.Double, geoMod.Displacement);
                OleDatabaseCommandParameter paramMinDispl = new OleDatabaseCommandParameter("MinDisplacement", OleDbType.Double, geoMod.MinDisplacement);
                OleDatabaseCommandParameter paramMaxDispl = new OleDatabaseCommandParameter("MaxDisplacement", OleDbType.Double, geoMod.MaxDisplacement);

                // Parameters are added in the same order as their placeholders appear in the
                // INSERT, with ID first. Keep the two in step when a column is added.
                parameters.Add(paramID);
                parameters.Add(paramAxis);
                parameters.Add(paramMinAngle);
                parameters.Add(paramMaxAngle);
                parameters.Add(paramStep);
                parameters.Add(paramDefAngle);
                parameters.Add(paramBasicAngle);
                parameters.Add(paramDispl);
                parameters.Add(paramMinDispl);
                parameters.Add(paramMaxDispl);

                // Only the table name is concatenated into the SQL text, taken from the enum;
                // every value travels as a parameter.
                int iAffected = ExecuteDBNonQuery("INSERT INTO " + TableNames.GeometryModification + @" (ID,
                    Axis,
                    MinAngle,
                    MaxAngle,
                    Step,                   
                    DefaultAngle,
                    BasicAngle,
                    Displacement,
                    MinDisplacement,
                    MaxDisplacement) " +
                    "VALUES ([ID:]," +
                    "[Axis:]," +
                    "[MinAngle:]," +
                    "[MaxAngle:]," +
                    "[Step:]," +
                    "[DefaultAngle:]," +
                    "[BasicAngle:]," +
                    "[Displacement:]," +
                    "[MinDisplacement:]," +
                    "[MaxDisplacement:])", parameters, transaction);

                // Any count other than one row ends the save with an exception instead of
                // returning an ID that has no row. The exception propagates out of the calling
                // node save, so the rest of that tree is not saved.
                if (iAffected != 1)
                {
                    // Fehler bei Insert
                    throw new Exception("Cannot save Geometry Modification");
                }

                // The new row ID is returned; it is also already stored on geoMod.
                return id;
            }
            else //Update
            {
                // The update rewrites every column of the row with the object's ID, including
                // Axis. A modification moved from one axis slot to another is stored under its new
                // axis number.
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                OleDatabaseCommandParameter paramAxis = new OleDatabaseCommandParameter("Axis", OleDbType.Integer, axis);
                OleDatabaseCommandParameter paramMinAngle = new OleDatabaseCommandParameter("MinAngle", OleDbType.Double, geoMod.MinAngle);
                OleDatabaseCommandParameter paramMaxAngle = new OleDatabaseCommandParameter("MaxAngle", OleDbType.Double, geoMod.MaxAngle);
                OleDatabaseCommandParameter paramStep = new OleDatabaseCommandParameter("Step", OleDbType.Double, geoMod.Step);
                OleDatabaseCommandParameter paramDefAngle = new OleDatabaseCommandParameter("DefaultAngle", OleDbType.Double, geoMod.DefaultAngle);
                OleDatabaseCommandParameter paramBasicAngle = new OleDatabaseCommandParameter("BasicAngle", OleDbType.Double, geoMod.BasicAngle);
                OleDatabaseCommandParameter paramDispl = new OleDatabaseCommandParameter("Displacement", OleDbType.Double, geoMod.Displacement);
                OleDatabaseCommandParameter paramMinDispl = new OleDatabaseCommandParameter("MinDisplacement", OleDbType.Double, geoMod.MinDisplacement);
                OleDatabaseCommandParameter paramMaxDispl = new OleDatabaseCommandParameter("MaxDisplacement", OleDbType.Double, geoMod.MaxDisplacement);
                // ID is the last parameter here because its placeholder sits in the WHERE clause
                // at the end of the statement.
                OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoMod.ID);

                parameters.Add(paramAxis);
                parameters.Add(paramMinAngle);
                parameters.Add(paramMaxAngle);
                parameters.Add(paramStep);
                parameters.Add(paramDefAngle);
                parameters.Add(paramBasicAngle);
                parameters.Add(paramDispl);
                parameters.Add(paramMinDispl);
                parameters.Add(paramMaxDispl);
                // Added last, matching the order of placeholders in the UPDATE text.
                parameters.Add(paramID);

                int iAffected = ExecuteDBNonQuery("UPDATE " + TableNames.GeometryModification +
                    " SET " +
                    "Axis=[Axis:]," +
                    "MinAngle=[MinAngle:]," +
                    "MaxAngle=[MaxAngle:]," +
                    "Step=[Step:]," +
                    "DefaultAngle=[DefaultAngle:]," +
                    "BasicAngle=[BasicAngle:]," +
                    "Displacement=[Displacement:]," +
                    "MinDisplacement=[MinDisplacement:]," +
                    "MaxDisplacement=[MaxDisplacement:]" +
                    " WHERE ID=[ID:]", parameters, transaction);

                // Zero affected rows, for example when the object holds an ID that has no row in
                // the table, ends in this exception instead of a silent no-op.
                if (iAffected != 1)
                {
                    // Fehler bei Update
                    throw new Exception("Cannot update Geometry Modification");
                }

                // The unchanged ID is returned so the caller can recreate the node's link to it.
                return geoMod.ID;
            }
        }

        #endregion

        #region Geometry-Table

        /// <summary>
        /// Update or save Geometry
        /// depending on whether the given geo has an ID or not
        /// </summary>
        /// <param name="geo">lighting equipment geometry</param>        
        /// <param name="transaction">Enables SQL transactions</param>
        /// <returns>ID of saved entry</returns>
        public int SaveGeometry(Geometry geo, bool transaction)
        {
            // The subtype is checked before any write, so a geometry with subtype -1 throws before
            // a node is created, and nothing of it is stored.
            int nodeSubType = geo.NodeSubType;
            if (nodeSubType == -1)
            {
                throw new Exception("NodeSubType unknown");
            }

            if (geo.ID == -1)
            {  //Insert
                // The node is created with the Geometry node type and the geometry's own subtype,
                // unlike the combination and optional nodes, which use subtype 0.
                int nodeID = CreateNewNode((int)NodeTypes.Geometry, nodeSubType, string.Empty, transaction);

                // For a new geometry, the geometry data is always saved as a new row, because its
                // ID is reset to -1 first. The returned row ID is linked with Geometry as the
                // child table.
                if (geo.GeoData != null)
                {
                    geo.GeoData.ID = -1;
                    int geoDataID = SaveGeometryData(geo.GeoData, transaction);

                    if (!CheckLinkInDB(nodeID, TableNames.Node, geoDataID, TableNames.Geometry, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, geoDataID, TableNames.Geometry);
                    }
                }

                // geo.ID is set after the geometry data link and before SaveInformationList and
                // SaveLangDepInfoList, which receive the geometry object itself.
                geo.ID = nodeID;

                //Update/Save Informationen
                SaveInformationList(geo, transaction);

                //Update/Save LangDepInfos (Names of Article, Manufacturer)
                SaveLangDepInfoList(geo, transaction);

                // Same -1 convention as in the node saves above: each axis without a modification
                // keeps -1 and gets no link.
                int geoModX = -1;
                int geoModY = -1;
                int geoModZ = -1;

                if (geo.ModX != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModX = SaveGeometryModification(geo.ModX, 1, transaction);
                }
                if (geo.ModY != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModY = SaveGeometryModification(geo.ModY, 2, transaction);
                }
                if (geo.ModZ != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModZ = SaveGeometryModification(geo.ModZ, 3, transaction);
                }
                //NodeLink-Eintrag für NodeType GeometryModification setzen
                if (geoModX != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification);
                }
                if (geoModY != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification);
                }
                if (geoModZ != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification);
                }

                // Save Files
                foreach (File f in geo.Files)
                {
                    // Null entries in Files are skipped here; the file loops in the combination
                    // and optional-group saves have no such check.
                    if (f != null)
                    {
                        f.ID = -1; // Immer neue ID zuweisen
                        int fileID = SaveFile(f, transaction);
                        // Node-Link erzeugen, falls nicht vorhanden
                        if (!CheckLinkInDB(nodeID, TableNames.Node, fileID, TableNames.Node, transaction))
                        {
                            CreateLink(nodeID, TableNames.Node, fileID, TableNames.Node);
                        }
                    }
                }

                // Only a PhotometricGeometry carries photometry data, heights and maintenance
                // factors. The cast after the type test cannot fail.
                if (geo is PhotometricGeometry)
                {
                    PhotometricGeometry pgeo = (PhotometricGeometry)geo;

                    if (pgeo.PhotoData != null)
                    {
                        // The photometry data ID is reset, so a new geometry always gets its own
                        // photometry row, linked with PhotometryData as the child table.
                        pgeo.PhotoData.ID = -1;
                        int photoDataID = SavePhotometryData(pgeo.PhotoData, transaction);

                        if (!CheckLinkInDB(nodeID, TableNames.Node, photoDataID, TableNames.PhotometryData, transaction))
                        {
                            CreateLink(nodeID, TableNames.Node, photoDataID, TableNames.PhotometryData);
                        }
                    }

                    if (pgeo.CHeights != null)
                    {
                        // CheckGeometryHeightLEOInDB returns the ID of a row it finds for these
                        // heights, or -1. Only on -1 is the ID reset and a new row inserted, so
                        // geometries whose heights the check finds are linked to one shared row.
                        int geoHeightLeoID = CheckGeometryHeightLEOInDB(pgeo.CHeights, transaction);
                        if (geoHeightLeoID == -1)
                        {
                            pgeo.CHeights.ID = -1;
                            geoHeightLeoID = SaveGeometryHeightLEO(pgeo.CHeights, transaction);
                        }

                        if (!CheckLinkInDB(nodeID, TableNames.Node, geoHeightLeoID, TableNames.GeometryHeightLightEmittingObject, transaction))
                        {
                            CreateLink(nodeID, TableNames.Node, geoHeightLeoID, TableNames.GeometryHeightLightEmittingObject);
                        }
                    }

                    if (pgeo.PhotometryMFs != null)
                    {
                        foreach (PhotometryMF pmf in pgeo.PhotometryMFs)
                        {
                            // Each maintenance factor follows the same pattern: an ID found by
                            // CheckPhotometryMFInDB is reused. Otherwise the ID is reset to -1, so
                            // SavePhotometryMF runs its insert branch and a new row is created.
                            int pmfID = CheckPhotometryMFInDB(pmf, transaction);
                            if (pmfID == -1)
                            {
                                pmf.ID = -1;
                                pmfID = SavePhotometryMF(pmf, transaction);
                            }

                            if (!CheckLinkInDB(nodeID, TableNames.Node, pmfID, TableNames.LightEmittingObjMF, transaction))
                            {
                                CreateLink(nodeID, TableNames.Node, pmfID, TableNames.LightEmittingObjMF);
                            }
                        }
                    }
                }

                // Anklemmhilfsgeometrien muessen mit ihrem Vaterknoten ID-verlinkt werden
                if (geo.NodeSubType == (int)GeometryTypes.LuminaireClampAux &&
                    geo.Parent != null && geo.Parent.NodeSubType == (int)GeometryTypes.LuminaireClampAux)
                {
                    // A clamp auxiliary geometry whose parent is also a clamp auxiliary is
                    // recorded in m_TempIDTable, with the geometry as key and its parent as value.
                    // No link between the two is written in this method.
                    m_TempIDTable.Add(geo, geo.Parent);
                }

                // The new node ID is returned for the caller's link step.
                return nodeID;
            }
            else 
            {  //Update

                // The update reuses the stored node; the subtype was still checked above, but the
                // node itself is not recreated.
                int nodeID = geo.ID;

                //Update Geometry Data
                if (geo.GeoData != null)
                {
                    // In the update the geometry data keeps its own ID, which is passed to
                    // SaveGeometryData. The old Geometry-type link is then removed and the
                    // returned ID is linked again, so a data row with a new ID replaces the
                    // previous link.
                    GeometryData geoData = geo.GeoData;
                    int idData = SaveGeometryData(geoData, transaction);
                    DeleteLinkByChildType(nodeID, (int)TableNames.Geometry, transaction);
                    if (!CheckLinkInDB(nodeID, TableNames.Node, idData, TableNames.Geometry, transaction))
                    {
                        CreateLink(nodeID, TableNames.Node, idData, TableNames.Geometry);
                    }
                }

                //Alle Link-Einträge in Table Informationslink, Langdepinfolinks und Nodelink zum Löschen vormerken 
                DeleteAllInfoLinks(geo.ID, transaction);
                DeleteAllLangDepInfoLinks(geo.ID, transaction);

                // Info, language-dependent and node links are cleared before the lists and
                // children are saved again, as in the combination update, so dropped entries do
                // not stay linked.
                DeleteAllNodeLinks(geo.ID, transaction);

                //-------------------------------------------------------------
                //Update/Save Informationen der Geometry
                SaveInformationList(geo, transaction);

                //Update/Save LangDepInfos   (Names of Product, Manufacturer)
                SaveLangDepInfoList(geo, transaction);
                //-------------------------------------------------------------

                DeleteLinkByChildType(nodeID, (int)TableNames.GeometryModification, transaction);

                // The modification links were removed just above, so only axes that still have a
                // modification get a link again.
                int geoModX = -1;
                int geoModY = -1;
                int geoModZ = -1;

                if (geo.ModX != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModX = SaveGeometryModification(geo.ModX, 1, transaction);
                }
                if (geo.ModY != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModY = SaveGeometryModification(geo.ModY, 2, transaction);
                }
                if (geo.ModZ != null)
                {
                    //Update/Save GeoMods for Geos
                    geoModZ = SaveGeometryModification(geo.ModZ, 3, transaction);
                }

                //NodeLink-Eintrag für NodeType GeometryModification neu anlegen
                if (geoModX != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModX, TableNames.GeometryModification);
                }
                if (geoModY != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModY, TableNames.GeometryModification);
                }
                if (geoModZ != -1 && !CheckLinkInDB(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification, transaction))
                {
                    CreateLink(nodeID, TableNames.Node, geoModZ, TableNames.GeometryModification);
                }

                // Save Files
                SaveFileList(geo.ID, geo.Files, transaction);

                // Photometric parts are handled after the files, in the same order as in the
                // insert branch.
                if (geo is PhotometricGeometry)
                {
                    PhotometricGeometry pgeo = (PhotometricGeometry)geo;

                    if (pgeo.PhotoData != null)
                    {
                        // Unlike the insert branch, the photometry data keeps its ID, so
                        // SavePhotometryData receives the stored ID rather than -1.
                        int photoDataID = SavePhotometryData(pgeo.PhotoData, transaction);

                        if (!CheckLinkInDB(nodeID, TableNames.Node, photoDataID, TableNames.PhotometryData, transaction))
                        {
                            CreateLink(nodeID, TableNames.Node, photoDataID, TableNames.PhotometryData);
                        }
                    }

                    //Link-Eintrag zu geoHeightLeo löschen
                    DeleteLinkByChildType(geo.ID, (int)TableNames.GeometryHeightLightEmittingObject, transaction);

                    if (pgeo.CHeights != null)
                    {
                       // The height link was removed just above and is recreated here for the row
                       // found or inserted. If CHeights is null, no height link is recreated.
                       int geoHeightLeoID = CheckGeometryHeightLEOInDB(pgeo.CHeights, transaction);
                        if (geoHeightLeoID == -1)
                        {
                            pgeo.CHeights.ID = -1;
                            geoHeightLeoID = SaveGeometryHeightLEO(pgeo.CHeights, transaction);
                        }

                        if (!CheckLinkInDB(nodeID, TableNames.Node, geoHeightLeoID, TableNames.GeometryHeightLightEmittingObject, transaction))
                        {
                            CreateLink(nodeID, TableNames.Node, geoHeightLeoID, TableNames.GeometryHeightLightEmittingObject);
                        }
                    }

                    //Link-Eintrag zu LightEmittingObjMF löschen
                    DeleteLinkByChildType(geo.ID, (int)TableNames.LightEmittingObjMF, transaction);

                    if (pgeo.PhotometryMFs != null)
                    { //Link-Eintrag zu LightEmittingObjMF neu anlegen                        
                        foreach (PhotometryMF pmf in pgeo.PhotometryMFs)
                        {
                            // The maintenance-factor links were removed just above. Each factor is
                            // found or inserted and linked again; if PhotometryMFs is null, none
                            // are recreated.
                            int pmfID = CheckPhotometryMFInDB(pmf, transaction);
                            if (pmfID == -1)
                            {   //not found in DB

                                pmf.ID = -1;
                                pmfID = SavePhotometryMF(pmf, transaction);
                            }

                            if (!CheckLinkInDB(nodeID, TableNames.Node, pmfID, TableNames.LightEmittingObjMF, transaction))
                            {
                                CreateLink(nodeID, TableNames.Node, pmfID, TableNames.LightEmittingObjMF);
                            }
                        }
                    }
                }

                // Anklemmhilfsgeometrien muessen mit ihrem Vaterknoten ID-verlinkt werden
                if (geo.NodeSubType == (int)GeometryTypes.LuminaireClampAux &&
                    geo.Parent != null && geo.Parent.NodeSubType == (int)GeometryTypes.LuminaireClampAux)
                {
                    // Updated clamp auxiliaries are recorded in m_TempIDTable in the same way as
                    // newly inserted ones.
                    m_TempIDTable.Add(geo, geo.Parent);
                }

                // The stored node ID is returned unchanged.
                return nodeID;

            }//end else (Update)
        }

        #endregion

        #region MaintenanceFactor-Table (LightEmittingObjMF)

        /// <summary>
        /// Update or save MaintenanceFactor data
        /// </summary>
        /// <param name="pmf">PhotometryMF object</param>
        /// <param name="transaction">Enables SQL transactions</param>
        /// <returns>ID of saved entry</returns>
        private int SavePhotometryMF(PhotometryMF pmf, bool transaction)
        {
            // A new maintenance-factor row takes its ID from GetNextFreeID for LightEmittingObjMF.
            // SaveGeometry resets pmf.ID to -1 before each call, so both of its call sites reach
            // this branch.
            if (pmf.ID == -1)
            {  //Insert
                pmf.ID = GetNextFreeID(TableNames.LightEmittingObjMF.ToString(), transaction);

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, pmf.ID);
                // Parameter names such as MFInterval differ from the column names; they only need
                // to match the placeholders in VALUES, which follow the column list in the same
                // order.
                OleDatabaseCommandParameter paramInterval = new OleDatabaseCommandParameter("MFInterval", OleDbType.Double, pmf.MaintenanceInterval);
                OleDatabaseCommandParameter paramVeryClean = new OleDatabaseCommandParameter("MFVeryClean", OleDbType.Double, pmf.MFVeryClean);
                OleDatabaseCommandParameter paramClean = new OleDatabaseCommandParameter("MFClean", OleDbType.Double, pmf.MFClean);
                OleDatabaseCommandParameter paramNormal = new OleDatabaseCommandParameter("MFNormal", OleDbType.Double, pmf.MFNormal);
                OleDatabaseCommandParameter paramDirty = new OleDatabaseCommandParameter("MFDirty", OleDbType.Double, pmf.MFDirty);

                parameters.Add(paramID);
                parameters.Add(paramInterval);
                parameters.Add(paramVeryClean);
                parameters.Add(paramClean);
                parameters.Add(paramNormal);
                parameters.Add(paramDirty);

                // The column list pairs MaintenanceInterval and the four factors with the
                // placeholders in VALUES, position by position.
                int iAffected = ExecuteDBNonQuery("INSERT INTO " + TableNames.LightEmittingObjMF + @" (ID,
                    MaintenanceInterval,
                    MaintenanceFactorVeryClean,
                    MaintenanceFactorClean,
                    MaintenanceFactorNormal,                   
                    MaintenanceFactorDirty) " +
                    "VALUES ([ID:]," +
                    "[MFInterval:]," +
                    "[MFVeryClean:]," +
                    "[MFClean:]," +
                    "[MFNormal:]," +
                    "[MFDirty:])", parameters, transaction);

                // Any count other than one row throws, which stops the calling geometry save
                // before the factor is linked.
                if (iAffected != 1)
                {
                    // Fehler bei Insert
                    throw new Exception();
                }

                // The new row ID is returned; it is also already stored on pmf.
                return pmf.ID;
            }
            else
            {  //Update
                throw new Exception("GeometryHeightLEO-Update not implemented");
            }
        }

        #endregion

        #region GeometryHeightLightEmmittingObject-Table (GeometryHeightLEO)

        /// <summary>
        /// Update or save LEO data
        /// depending on whether the given geoHeightData has an ID or not
        /// </summary>
        /// <param name="geoHeightData">GeometryHeightLEO</param>
        /// <param name="transaction">Enables SQL transactions</param>
        /// <returns>ID of saved entry</returns>
        public int SaveGeometryHeightLEO(GeometryHeightLEO geoHeightData, bool transaction)
        {
            // ID -1 inserts a new row with an ID from GetNextFreeID for the height table.
            // SaveGeometry resets the ID to -1 before calling whenever CheckGeometryHeightLEOInDB
            // finds no row.
            if (geoHeightData.ID == -1)
            {  //Insert
                geoHeightData.ID = GetNextFreeID(TableNames.GeometryHeightLightEmittingObject.ToString(), transaction);

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                // The row holds four heights, one each for C0, C90, C180 and C270, stored as
                // doubles next to the ID.
                OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoHeightData.ID);
                OleDatabaseCommandParameter paramC0 = new OleDatabaseCommandParameter("HeightC0", OleDbType.Double, geoHeightData.HeightC0);
                OleDatabaseCommandParameter paramC90 = new OleDatabaseCommandParameter("HeightC90", OleDbType.Double, geoHeightData.HeightC90);
                OleDatabaseCommandParameter paramC180 = new OleDatabaseCommandParameter("HeightC180", OleDbType.Double, geoHeightData.HeightC180);
                OleDatabaseCommandParameter paramC270 = new OleDatabaseCommandParameter("HeightC270", OleDbType.Double, geoHeightData.HeightC270);

                parameters.Add(paramID);
                parameters.Add(paramC0);
                parameters.Add(paramC90);
                parameters.Add(paramC180);
                parameters.Add(paramC270);                

                int iAffected = ExecuteDBNonQuery("INSERT INTO " + TableNames.GeometryHeightLightEmittingObject + @" (ID,
                    HeightC0,
                    HeightC90,
                    HeightC180,
                    HeightC270) " +
                    "VALUES ([ID:]," +
                    "[HeightC0:]," +
                    "[HeightC90:]," +
                    "[HeightC180:]," +
                    "[HeightC270:])", parameters, transaction);
               
                // Any count other than one row throws, so the geometry is not linked to a height
                // row that was never written.
                if (iAffected != 1)
                {
                    // Fehler bei Insert
                    throw new Exception();
                }

                // The new row ID is returned and is also already stored on geoHeightData for the
                // caller's link step.
                return geoHeightData.ID;
            }
            else
            {  //Update
                throw new Exception("GeometryHeightLEO-Update not implemented");
            }
        }

        #endregion

    }
}
