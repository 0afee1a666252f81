/*
 * Writes a luminaire and the objects hanging off it into an OLE DB database as a tree of nodes
 * joined by rows in a Link table, all inside one transaction per save. SaveSimpleLuminaire is the
 * entry point and has two paths: a save-as path that creates a fresh node and fresh rows for
 * everything, and an update path that deletes and rebuilds the luminaire's information and node
 * links on its existing node. Both paths call SaveArticleStatus, SaveMounting,
 * SaveMountingOptionals and the geometry, combi and file savers, and guard each CreateLink with
 * CheckLinkInDB so a link is never inserted twice. Both paths clear the shared m_TempIDTable first
 * and read it last to attach parent ids to geometries as type-26 information.
 */
using System;
using System.Collections.Generic;
using Dial.Data.OleDatabases;
using System.Data.OleDb;
using System.Data;
using Dial.Ralneren.UnifiedLuminaireData;
using Dial.Photometry;
using Structure;
using System.IO;
using Dial.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Soap;

namespace Structure
{
    public partial class DBA
    {
        #region tree creation save methods

        /// <summary>
        /// Returns the luminaire's node id. With newNode true every object is written as new; with
        /// newNode false the luminaire must already have a non-negative ID. On failure an exception
        /// is thrown partway through, after some rows may already have been written in the open
        /// transaction.
        /// </summary>
        public int SaveSimpleLuminaire(Article luminaire, bool newNode)
        {
            // Reset for each call so that entries from an earlier save are not processed again by
            // the type-26 loops at the end of either path.
            m_TempIDTable = new Dictionary<Geometry, object>();

            // A GUID is assigned only when none is set, so an existing UpdateGUID is kept on both
            // save-as and update.
            if (string.IsNullOrEmpty(luminaire.UpdateGUID))
                luminaire.UpdateGUID = System.Guid.NewGuid().ToString();

            if (newNode)
            {
                // The transaction opens before the first database call and stays open until
                // EndTransaction just before the return.
                BeginTransaction();

                // Only the first information entry with DialDefined 1 and type 25 is looked at,
                // because both outcomes end in break. If CheckInformationInDB returns -1 its
                // Content is left as it is; otherwise Content is replaced by a new GUID string.
                foreach (Information cinfo in luminaire.Infos)
                    if (cinfo.DialDefined == 1 && cinfo.InformationTypeID == 25)
                    {
                        if (CheckInformationInDB(cinfo, true) == -1)
                            break;

                        cinfo.Content = System.Guid.NewGuid().ToString();
                        break;
                    }

                // when newNode, that means this method was called because of a SaveAs speicification, so every
                // node must be saved new and the links must be filled new.

                // luminaire must be created as node in any case, because this is also true for savings of e.g. 
                // only an article, geoemtry, or file.

                // so first create a node for saving all the information of an luminaire (beginning with basic
                // data from main article-table

                int anodeid = CreateNewNode(0, 0, string.Empty, true);
                // The id is written back before the -1 check, so after a failed node creation the
                // luminaire carries -1 as its ID when the exception below is thrown.
                luminaire.ID = anodeid;

                if (anodeid != -1)
                {
                    // The article status is stored under the node id, not under ArticleInfoID; the
                    // update path does the same with luminaire.ID.
                    SaveArticleStatus(anodeid, luminaire.Status, true);

                    // Links node 1 to the new node, with 1 in the first position where the
                    // luminaire node appears in the other CreateLink calls.
                    if (!CheckLinkInDB(1, TableNames.Node, anodeid, TableNames.Node, true))
                        CreateLink(1, TableNames.Node, anodeid, TableNames.Node);

                    // Information and language-dependent information are written against the new
                    // node; in this path no old links exist to delete first.
                    SaveInformationList(luminaire, true);
                    SaveLangDepInfoList(luminaire, true);

                    // Groups are only linked, never written. Any group that is not LinkOnly aborts
                    // the save with an exception, leaving the rows written so far inside the open
                    // transaction.
                    foreach (Group group in luminaire.Groups)
                        if (group.LinkOnly)
                        {
                            if (!CheckLinkInDB(anodeid, TableNames.Node, group.ID, TableNames.Node, true))
                                CreateLink(anodeid, TableNames.Node, group.ID, TableNames.Node);
                        }
                        else
                            throw new Exception("Groups should not be saved while luminaire is saved. Groups should be linked");

                    // Same rule as for groups: design categories must be LinkOnly or the save
                    // throws.
                    foreach (DesignCategory dc in luminaire.DesignCategories)
                        if (dc.LinkOnly)
                        {
                            if (!CheckLinkInDB(anodeid, TableNames.Node, dc.ID, TableNames.Node, true))
                                CreateLink(anodeid, TableNames.Node, dc.ID, TableNames.Node);
                        }
                        else
                            throw new Exception("Design criteria should not be saved while luminaire is saved. Design criteria should be linked");

                    // Resetting to -1 right before the check makes the branch below run on every
                    // save-as, so a new Article row is always inserted and the old ArticleInfoID
                    // is never reused.
                    luminaire.ArticleInfoID = -1;
                    if (luminaire.ArticleInfoID == -1)
                    {
                        // The new row's key comes from GetNextFreeID for the Article table and is
                        // stored on the luminaire before the insert.
                        int id = GetNextFreeID("Article", true);
                        luminaire.ArticleInfoID = id;

                        // Unlike the update path, InternalIdentifier is written here without
                        // Helper.ShortenString.
                        string cmd = "INSERT INTO Article (ID, InternalIdentifier, [TimeStamp], Manufacturer)" +
                            " VALUES ([ID:], [InternalIdentifier:], [TimeStamp:], [Manufacturer:])";

                        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                            new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, id);
                        OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("InternalIdentifier",
                            OleDbType.VarWChar, luminaire.InternalIdentifier);
                        OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("TimeStamp",
                            OleDbType.DBTimeStamp, luminaire.TimeStamp.ToString());
                        OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("Manufacturer",
                            OleDbType.VarWChar, luminaire.Manufacturer);
                        // Parameters are added in the order their placeholders appear in the
                        // VALUES list; keep the two in step when editing the statement.
                        parameters.Add(param0); parameters.Add(param1);
                        parameters.Add(param2); parameters.Add(param3);

                        // A result other than 1 from ExecuteDBNonQuery throws, so the Article link
                        // below is created only after a successful insert.
                        if (ExecuteDBNonQuery(cmd, parameters, true) != 1)
                            throw new Exception("Save Article-Information failed");

                        // save link article-information
                        if (!CheckLinkInDB(anodeid, TableNames.Node, id, TableNames.Article, true))
                            CreateLink(anodeid, TableNames.Node, id, TableNames.Article);
                    }

                    //if mount exists on main article, save it and also the link ( a mount exists every time)
                    if (luminaire.MountingNode != null)
                    {
                        // SaveMounting is passed the mounting as it is; its ID decides whether a
                        // new mounting node is inserted or the existing MountingInformation row is
                        // updated.
                        int mountid = SaveMounting(luminaire.MountingNode, true);

                        if (!CheckLinkInDB(anodeid, TableNames.Node, mountid, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, mountid, TableNames.Node);
                    }

                    //if mountoptionals exists on main article, save it and also the link (a mountopt exists every time)
                    if (luminaire.MountingOptionalsNode != null)
                    {
                        // SaveMountingOptionals likewise inserts or rebuilds depending on whether
                        // the optionals' ID is -1.
                        int mountid = SaveMountingOptionals(luminaire.MountingOptionalsNode, true);

                        if (!CheckLinkInDB(anodeid, TableNames.Node, mountid, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, mountid, TableNames.Node);
                    }

                    // A LinkOnly geometry keeps its current ID and is only linked; any other
                    // geometry is written through SaveGeometry and linked under the id it returns.
                    foreach (Geometry ageom in luminaire.Geometries)
                    {
                        int agrpid = ageom.ID;

                        if (!ageom.LinkOnly)
                            agrpid = SaveGeometry(ageom, true);

                        // A result of -1 skips the link, so a geometry without an id is silently
                        // left unlinked rather than failing the save.
                        if (agrpid != -1 && !CheckLinkInDB(anodeid, TableNames.Node, agrpid, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, agrpid, TableNames.Node);
                    }

                    // save geometry combi list
                    foreach (GeometryCombi gc in luminaire.GeometryCombis)
                    {
                        // Each combi is saved and linked unconditionally; there is no LinkOnly
                        // check as for geometries.
                        int gcid = SaveGeometryCombi(gc, true);

                        if (!CheckLinkInDB(anodeid, TableNames.Node, gcid, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, gcid, TableNames.Node);
                    }

                    //files handling
                    foreach (File afile in luminaire.Files)
                    {
                        // save file
                        afile.ID = -1;

                        // With its ID cleared just before, every file is handed to SaveFile
                        // without its previous id, and is linked under whatever id SaveFile
                        // returns.
                        int fileid = SaveFile(afile, true);

                        if (!CheckLinkInDB(anodeid, TableNames.Node, fileid, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, fileid, TableNames.Node);
                    }

                    // for all files without reference add a infoobjekt of type 26 and the parent id in the NumericContent
                    foreach (Geometry fileGeom in m_TempIDTable.Keys)
                    {
                        // Only entries whose value is a Geometry are processed; null values and
                        // values of other types are skipped. The key geometry receives a type-26
                        // information whose NumericContent holds the parent geometry's ID, e.g. a
                        // parent with ID 42 yields NumericContent 42.
                        if (m_TempIDTable[fileGeom] != null && m_TempIDTable[fileGeom] is Geometry)
                        {
                            Geometry parentGeom = (Geometry)m_TempIDTable[fileGeom];
                            // The parent must already have a real id by now; -1 aborts with
                            // NotSupportedException instead of storing -1 as the reference.
                            int parentID = parentGeom.ID;
                            if (parentID == -1)
                                throw new NotSupportedException("ParentID must not be -1");

                            // The key geometry's current information is read back from the
                            // database, not taken from the in-memory object, before it is rebuilt.
                            List<Information> infoList = GetInformationList(fileGeom.ID, true);

                            bool bFound = false;
                            // Only the first DialDefined type-26 entry is reused; its ID is set to
                            // -1 like the new entry below, so both are written as new rows when
                            // the list is saved again.
                            for (int i = 0; i < infoList.Count; i++)
                            {
                                if (infoList[i].InformationTypeID == 26 && infoList[i].DialDefined == 1)
                                {
                                    infoList[i].ID = -1;
                                    infoList[i].NumericContent = parentID;
                                    bFound = true;
                                    break;
                                }
                            }

                            // No existing type-26 entry: a new one with empty Content is appended
                            // so the list always ends up holding exactly one entry carrying the
                            // parent id.
                            if (!bFound)
                            {
                                Information info = new Information();
                                info.ID = -1;
                                info.DialDefined = 1;
                                info.Content = string.Empty;
                                info.InformationTypeID = 26;
                                info.NumericContent = parentID;
                                infoList.Add(info);
                            }

                            // The rebuilt list replaces the geometry's Infos, then its old
                            // information links are deleted before the list is written, so the
                            // previous type-26 row is not left linked alongside the new one.
                            fileGeom.Infos = infoList;

                            DeleteAllInfoLinks(fileGeom.ID, true);
                            SaveInformationList(fileGeom, true);
                        }
                    }

                    // The transaction is closed only on this successful path; every throw above
                    // leaves through the exception instead.
                    EndTransaction();
                    return anodeid;
                }
                else
                    throw new Exception("Article-Node-Creation failed");
            }
            else
            {
                // The update path works on the existing node; nothing new is created for the
                // luminaire itself.
                int anodeid = luminaire.ID;

                // in every other case than newNode, this means no saveAs, has the luminaire to have a node (a not -1 id) to which
                // everything is linked.
                if (anodeid < 0)
                    throw new Exception("Update failed: Invalid node id " + anodeid);

                // Opened after the id check, so an invalid id throws before any transaction is
                // started.
                BeginTransaction();

                SaveArticleStatus(luminaire.ID, luminaire.Status, true);

                // all in the article-table referenced information must be updated (deleted and inserted new)
                DeleteAllInfoLinks(luminaire.ID, true);
                // Language-dependent links are cleared too, so the Save calls below write the
                // lists from the object alone and entries removed in memory disappear from the
                // database.
                DeleteAllLangDepInfoLinks(luminaire.ID, true);
                SaveInformationList(luminaire, true);
                SaveLangDepInfoList(luminaire, true);

                // delete all links to groups and design criterias..
                DeleteAllGroupLinks(luminaire.ID, true);
                // Group and design category links are removed before being recreated below from
                // the luminaire's current lists.
                DeleteAllDesignCategorieLinks(luminaire.ID, true);

                // delete all NODE Links, because Node links are quityfing nodes: quit all node links and add only desired
                // (groups and design criterias are newly linked)
                DeleteAllNodeLinks(luminaire.ID, true);

                // then create link to groups and design criterias
                foreach (Group grp in luminaire.Groups)
                    if (grp.LinkOnly)
                    {
                        if (!CheckLinkInDB(anodeid, TableNames.Node, grp.ID, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, grp.ID, TableNames.Node);
                    }
                    else
                        throw new Exception("Groups should not be saved while luminaire is saved. Groups should be linked");

                // Same LinkOnly rule as in the save-as path; a design category that is not
                // LinkOnly throws while the transaction is open.
                foreach (DesignCategory dc in luminaire.DesignCategories)
                    if (dc.LinkOnly)
                    {
                        if (!CheckLinkInDB(anodeid, TableNames.Node, dc.ID, TableNames.Node, true))
                            CreateLink(anodeid, TableNames.Node, dc.ID, TableNames.Node);
                    }
                    else
                        throw new Exception("Design criteria should not be saved while luminaire is saved. Design criteria should be linked");

                {
                    {
                        // -1 here means the existing node has no Article row yet, so one is
                        // inserted and linked; any other value updates the row it names.
                        if (luminaire.ArticleInfoID == -1)
                        {
                            //get all geometries linked to luminaire (luminaire relative) and delete all links,
                            // the geometries themself stay the same
                            DeleteLinkByChildType(luminaire.ID, 0, true);

                            // this is for the case already existing articles are saved as new article, e.g.
                            // save under another name function
                            int id = GetNextFreeID("Article", true);
                            luminaire.ArticleInfoID = id;

                            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("ID",
                                OleDbType.Integer, id);
                            // InternalIdentifier passes through Helper.ShortenString with a limit
                            // of 255 in both the insert and the update of this path.
                            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("InternalIdentifier",
                                OleDbType.VarWChar, Helper.ShortenString(luminaire.InternalIdentifier, 255));
                            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("TimeStamp",
                                OleDbType.DBTimeStamp, luminaire.TimeStamp.ToString());
                            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("Manufacturer",
                                OleDbType.VarWChar, luminaire.Manufacturer);
                            parameters.Add(param0); parameters.Add(param1);
                            parameters.Add(param2); parameters.Add(param3);

                            string insert = "INSERT INTO Article (ID, InternalIdentifier, [TimeStamp], Manufacturer)" +
                                " VALUES ([ID:], [InternalIdentifier:], [TimeStamp:], [Manufacturer:])";

                            // As in the save-as path, a result other than 1 aborts before the
                            // Article link is created.
                            if (ExecuteDBNonQuery(insert, parameters, true) != 1)
                                throw new Exception("Save Article-Information failed");

                            // save link article-information
                            if (!CheckLinkInDB(anodeid, TableNames.Node, id, TableNames.Article, true))
                                CreateLink(anodeid, TableNames.Node, id, TableNames.Article);
                        }
                        else
                        {
                            // Parameters are added in the same order their placeholders appear in
                            // the statement, with ID last for the WHERE clause.
                            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            OleDatabaseCommandParameter param0 = new OleDatabaseCommandParameter("InternalIdentifier",
                                OleDbType.VarWChar, Helper.ShortenString(luminaire.InternalIdentifier,255));
                            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("TimeStamp",
                                OleDbType.DBTimeStamp, luminaire.TimeStamp.ToString());
                            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("Manufacturer",
                                OleDbType.VarWChar, luminaire.Manufacturer);
                            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("ID",
                                OleDbType.Integer, luminaire.ArticleInfoID);
                            parameters.Add(param0); parameters.Add(param1);
                            parameters.Add(param2); parameters.Add(param3);

                            string update = "UPDATE Article SET InternalIdentifier=[InternalIdentifier:], " +
                                "[TimeStamp]=[TimeStamp:], Manufacturer=[Manufacturer:] WHERE ID=[ID:]";

                            // Zero affected rows, for example when ArticleInfoID points at a
                            // deleted row, throws rather than inserting a replacement.
                            if (ExecuteDBNonQuery(update, parameters, true) != 1)
                                throw new Exception("Update Article-Information failed");
                        }

                        //if mount exists on main article, save it and also the link ( a mount exists every time)
                        if (luminaire.MountingNode != null)
                        {
                            // An existing mounting has its MountingInformation row updated and
                            // keeps its node; the link is recreated because the node links were
                            // deleted above.
                            int mountid = SaveMounting(luminaire.MountingNode, true);

                            if (!CheckLinkInDB(luminaire.ID, TableNames.Node, mountid, TableNames.Node, true))
                                CreateLink(luminaire.ID, TableNames.Node, mountid, TableNames.Node);
                        }

                        //if mountoptionals exists on main article, save it and also the link (a mountopt exists every time)
                        if (luminaire.MountingOptionalsNode != null)
                        {
                            int mountid = SaveMountingOptionals(luminaire.MountingOptionalsNode, true);

                            // The optionals node is relinked for the same reason;
                            // SaveMountingOptionals itself rebuilds the links from the optionals
                            // to their mountings.
                            if (!CheckLinkInDB(luminaire.ID, TableNames.Node, mountid, TableNames.Node, true))
                                CreateLink(luminaire.ID, TableNames.Node, mountid, TableNames.Node);
                        }

                        // now add geometries:
                        foreach (Geometry ageom in luminaire.Geometries)
                        {
                            // Same as in the save-as path: LinkOnly geometries are relinked by
                            // their current ID, others are saved first.
                            int agrpid = ageom.ID;

                            if (!ageom.LinkOnly)
                                agrpid = SaveGeometry(ageom, true);

                            if (agrpid != -1 && !CheckLinkInDB(luminaire.ID, TableNames.Node, agrpid, TableNames.Node, true))
                                CreateLink(luminaire.ID, TableNames.Node, agrpid, TableNames.Node);
                        }

                        // save geometry combi list
                        foreach (GeometryCombi gc in luminaire.GeometryCombis)
                        {
                            // Combis are saved and relinked each time, since their links were
                            // removed with the other node links.
                            int gcid = SaveGeometryCombi(gc, true);

                            if (!CheckLinkInDB(luminaire.ID, TableNames.Node, gcid, TableNames.Node, true))
                                CreateLink(luminaire.ID, TableNames.Node, gcid, TableNames.Node);
                        }

                        // Unlike the save-as path, files keep their ids here; SaveFileList also
                        // removes stored files that are no longer in luminaire.Files.
                        SaveFileList(luminaire.ID, luminaire.Files, true);

                        //files handling

                        // add all parents in direct links of main article, all files are searched but not saved
                        foreach (Geometry fileGeom in m_TempIDTable.Keys)
                        {
                            // Same type-26 parent-id handling as in the save-as path, applied
                            // after geometries and files have been saved in this update.
                            if (m_TempIDTable[fileGeom] != null && m_TempIDTable[fileGeom] is Geometry)
                            {
                                Geometry parentGeom = (Geometry)m_TempIDTable[fileGeom];
                                int parentID = parentGeom.ID;
                                // A parent still at -1 aborts the update inside the open
                                // transaction.
                                if (parentID == -1)
                                    throw new NotSupportedException("ParentID must not be -1");

                                // The key geometry's information is read back from the database
                                // before the type-26 entry is set or added.
                                List<Information> infoList = GetInformationList(fileGeom.ID, true);

                                bool bFound = false;
                                for (int i = 0; i < infoList.Count; i++)
                                {
                                    // Only the first DialDefined type-26 entry is reused; its ID
                                    // is reset to -1 so it is written again as a new row.
                                    if (infoList[i].InformationTypeID == 26 && infoList[i].DialDefined == 1)
                                    {
                                        infoList[i].ID = -1;
                                        infoList[i].NumericContent = parentID;
                                        bFound = true;
                                        break;
                                    }
                                }

                                // If no such entry exists, a new one with empty Content and the
                                // parent id is appended.
                                if (!bFound)
                                {
                                    Information info = new Information();
                                    info.ID = -1;
                                    info.DialDefined = 1;
                                    info.InformationTypeID = 26;
                                    info.Content = string.Empty;
                                    info.NumericContent = parentID;
                                    infoList.Add(info);
                                }

                                fileGeom.Infos = infoList;

                                // Old information links of the key geometry are deleted first so
                                // the rebuilt list replaces them rather than adding to them.
                                DeleteAllInfoLinks(fileGeom.ID, true);
                                SaveInformationList(fileGeom, true);
                            }
                        }
                    }

                    
                    // Runs inside the still-open transaction, after every delete and relink above,
                    // and only in the update path.
                    CleanUpDatabase(true);

                    EndTransaction();
                    // Returns the same node id the luminaire came in with.
                    return luminaire.ID;
                }

            }
        }

        /// <summary>
        /// Makes the stored files under baseObjectID match fileList: stored files whose ID is not
        /// in the list are removed, then every non-null file in the list is saved and linked. For
        /// stored ids 5 and 7 and a list holding 7 and a new file, 5 is deleted, while 7 and the
        /// new file are saved and linked.
        /// </summary>
        public void SaveFileList(int baseObjectID, List<File> fileList, bool transaction)
        {
            // The stored list is read before anything is saved, so files added in this call are
            // never compared against or deleted.
            List<File> old = GetFileList(baseObjectID, transaction);
            bool found;
            foreach (File afile in old)
            {
                found = false;
                foreach (File afile2 in fileList)
                {
                    // Matching is by ID only; null entries in fileList are skipped here and in the
                    // saving loop.
                    if (afile2 != null && afile.ID == afile2.ID)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // A dropped file loses its links, information links, language-dependent links
                    // and its node before the link from the base object is checked.
                    DeleteLinks(afile.ID, transaction);
                    DeleteAllInfoLinks(afile.ID, transaction);
                    DeleteAllLangDepInfoLinks(afile.ID, transaction);
                    DeleteNode(afile.ID, transaction);

                    // delete link from main object
                    if (CheckLinkInDB(baseObjectID, TableNames.Node, afile.ID, TableNames.Node, transaction))
                        DeleteLink(baseObjectID, afile.ID, TableNames.Node, transaction);
                }
            }


            foreach (File afile in fileList)
            {
                if (afile != null)
                {
                    // SaveFile is called with true for its transaction argument whatever value
                    // this method received.
                    int fileid = SaveFile(afile, true);

                    // The link is created only when missing, so files that were already linked are
                    // not linked twice.
                    if (!CheckLinkInDB(baseObjectID, TableNames.Node, fileid, TableNames.Node, transaction))
                        CreateLink(baseObjectID, TableNames.Node, fileid, TableNames.Node);
                }
            }

        }

        /// <summary>
        /// Deletes every Link row with the given ParentID and ChildTableNameID. The affected row
        /// count is not checked, so a parent with no such links is not an error.
        /// </summary>
        public void DeleteLinkByChildType(int parentID, int childTableNameID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentID);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("ChildTableNameID",
                OleDbType.Integer, childTableNameID);
            // Parameters are added in the order NodeID, ChildTableNameID, matching their
            // placeholders in the statement.
            parameters.Add(param1); parameters.Add(param2);

            ExecuteDBNonQuery("DELETE FROM Link WHERE ParentID=[NodeID:]" +
                " AND ChildTableNameID=[ChildTableNameID:]", parameters, transaction);
        }

        /// <summary>
        /// Inserts or updates the single _ArticleStatus row for articleID, choosing by
        /// HasArticleStatus. Either statement must affect exactly one row or an exception is
        /// thrown, so an article with more than one status row makes the update fail.
        /// </summary>
        public void SaveArticleStatus(int articleID, int status, bool transaction)
        {
            if (HasArticleStatus(articleID, transaction))
            {
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ArticleStatusID",
                    OleDbType.Integer, status);
                OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("ArticleID",
                    OleDbType.Integer, articleID);
                // Status is added before ArticleID because SET comes before WHERE in the statement
                // below.
                parameters.Add(param1); parameters.Add(param2);

                if (ExecuteDBNonQuery("UPDATE _ArticleStatus"
                    + " SET ArticleStatusID=[ArticleStatusID:]"
                    + " WHERE ArticleID=[ArticleID:]", parameters, transaction) != 1)
                    throw new Exception("Save Article-Status-Information failed");
            }
            else
            {
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ArticleID",
                    OleDbType.Integer, articleID);
                OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("ArticleStatusID",
                    OleDbType.Integer, status);
                // For the insert, ArticleID comes first, in the column order of the INSERT.
                parameters.Add(param1); parameters.Add(param2);

                if (ExecuteDBNonQuery("INSERT INTO _ArticleStatus (ArticleID, ArticleStatusID)"
                    + " VALUES ([ArticleID:], [ArticleStatusID:])", parameters, transaction) != 1)
                    throw new Exception("Save Article-Status-Information failed");
            }
        }

        /// <summary>
        /// True when at least one _ArticleStatus row exists for articleID, whatever its status
        /// value.
        /// </summary>
        public bool HasArticleStatus(int articleID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ArticleID",
                OleDbType.Integer, articleID);
            parameters.Add(param1);

            // get status for article
            DataTable table = ExecuteDBQuery("SELECT [_ArticleStatus].ArticleStatusID FROM _ArticleStatus"
                + " WHERE [_ArticleStatus].ArticleID=[ArticleID:]", parameters, transaction);
            int rowCount = table.Rows.Count;
            if (rowCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the ArticleStatusID of the first matching row, or 0 when the article has no
        /// status row; 0 therefore cannot be told apart from a stored status of 0.
        /// </summary>
        public int GetArticleStatus(int articleID, bool transaction)
        {
            int articleStatus = 0;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ArticleID",
                OleDbType.Integer, articleID);
            parameters.Add(param1);

            // get status for article
            DataTable table = ExecuteDBQuery("SELECT [_ArticleStatus].ArticleStatusID FROM _ArticleStatus"
                + " WHERE [_ArticleStatus].ArticleID=[ArticleID:]", parameters, transaction);
            int rowCount = table.Rows.Count;
            if (rowCount > 0)
            {
                // Only row 0 is read; further rows for the same article are ignored.
                articleStatus = Convert.ToInt32(table.Rows[0]["ArticleStatusID"]);
            }

            return articleStatus;
        }

        /// <summary>
        /// Writes a mounting-optionals node and returns its id. An ID of -1 creates a new node and
        /// links each mounting below it; any other ID keeps the node, deletes its node links and
        /// rebuilds them from Mountings, then replaces its information lists.
        /// </summary>
        public int SaveMountingOptionals(MountingOptional mountOpt, bool transaction)
        {
            if (mountOpt.ID == -1)
            {
                // insert new mountingOptionals nodes
                int mountOptID = CreateNewNode(11, 0, string.Empty, transaction);

                // Each mounting is saved first, so a new mounting receives its node id before it
                // is linked under the optionals node.
                foreach (Mounting mount in mountOpt.Mountings)
                {
                    int mountingNodeID = SaveMounting(mount, transaction);

                    if (!CheckLinkInDB(mountOptID, TableNames.Node, mountingNodeID, TableNames.Node, transaction))
                        CreateLink(mountOptID, TableNames.Node, mountingNodeID, TableNames.Node, 0, transaction);
                }

                SaveInformationList(mountOpt, transaction);
                SaveLangDepInfoList(mountOpt, transaction);

                // The new id is stored on the object only after its mountings and information
                // lists have been saved.
                mountOpt.ID = mountOptID;

                return mountOptID;
            }
            else
            {
                // delete + insert new mouningOptionals
                DeleteAllNodeLinks(mountOpt.ID, transaction);

                foreach (Mounting mount in mountOpt.Mountings)
                {
                    int mountingNodeID = SaveMounting(mount, transaction);

                    if (!CheckLinkInDB(mountOpt.ID, TableNames.Node, mountingNodeID, TableNames.Node, transaction))
                        CreateLink(mountOpt.ID, TableNames.Node, mountingNodeID, TableNames.Node, 0, transaction);
                }

                // Information links are deleted before saving, so the lists on the object fully
                // replace the stored ones.
                DeleteAllInfoLinks(mountOpt.ID, transaction);
                DeleteAllLangDepInfoLinks(mountOpt.ID, transaction);
                SaveInformationList(mountOpt, transaction);
                SaveLangDepInfoList(mountOpt, transaction);

                return mountOpt.ID;
            }
        }

        /// <summary>
        /// Writes a mounting and returns its node id. ID -1 creates a node plus a
        /// MountingInformation row and links them; any other ID updates the existing
        /// MountingInformation row named by MountingInfoID and replaces the mounting's information
        /// lists, leaving the node and its links as they are.
        /// </summary>
        public int SaveMounting(Mounting mount, bool transaction)
        {
            if (mount.ID == -1)
            {
                // insert new mounting nodes
                int mountNodeID = CreateNewNode(9, 0, "Mounting", transaction);

                if (mountNodeID != -1)
                {
                    // save information and create link

                    int mountInformationID = GetNextFreeID("MountingInformation", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                        new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID",
                        OleDbType.Integer, mountInformationID);
                    OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("DefaultDistance",
                        OleDbType.Double, mount.DefaultDistance);
                    OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("MountingHeight",
                        OleDbType.Double, mount.MountingHeight);
                    OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("MountingTypeMappingID",
                        OleDbType.Integer, mount.MountingType);
                    OleDatabaseCommandParameter param5 = new OleDatabaseCommandParameter("DialDefined",
                        OleDbType.Integer, mount.DialDefined);
                    parameters.Add(param1);
                    parameters.Add(param2);
                    parameters.Add(param3);
                    parameters.Add(param4);
                    parameters.Add(param5);
                    // Anything but exactly one inserted row throws before the ids are stored on
                    // the mounting.
                    if (ExecuteDBNonQuery("INSERT INTO MountingInformation ("
                        + "ID, "
                        + "DefaultDistance, "
                        + "MountingHeight, "
                        + "MountingTypeMappingID, "
                        + "DialDefined"
                        + ") VALUES ([ID:], [DefaultDistance:], [MountingHeight:], [MountingTypeMappingID:], [DialDefined:])"
                        , parameters, transaction) != 1)
                        throw new Exception("Cannot save Mounting-Information");

                    // Both ids are written back to the object so that a later save takes the
                    // update branch and updates this same row.
                    mount.MountingInfoID = mountInformationID;
                    mount.ID = mountNodeID;

                    // The check and link here always run with transaction true, whatever the
                    // caller passed.
                    if (!CheckLinkInDB(mountNodeID, TableNames.Node, mountInformationID, TableNames.MountingInformation, true))
                        CreateLink(mountNodeID, TableNames.Node, mountInformationID, TableNames.MountingInformation);

                    // Information is saved after mount.ID is set to the new node.
                    SaveInformationList(mount, transaction);
                    SaveLangDepInfoList(mount, transaction);

                    return mountNodeID;
                }
                else
                    throw new Exception("Mounting-Node-Creation failed");
            }
            else
            {
                // that means mounts has been saved and only the unterlaying mountinginformation has changed, in most cases
                // the height of mounting, so update the mounting information table row
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("DefaultDistance",
                    OleDbType.Double, mount.DefaultDistance);
                OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("MountingHeight",
                    OleDbType.Double, mount.MountingHeight);
                OleDatabaseCommandParameter param4 = new OleDatabaseCommandParameter("MountingTypeMappingID",
                    OleDbType.Integer, mount.MountingType);
                OleDatabaseCommandParameter param5 = new OleDatabaseCommandParameter("DialDefined",
                    OleDbType.Integer, mount.DialDefined);
                OleDatabaseCommandParameter param6 = new OleDatabaseCommandParameter("ID",
                            OleDbType.Integer, mount.MountingInfoID);
                parameters.Add(param2);
                parameters.Add(param3);
                parameters.Add(param4);
                parameters.Add(param5);
                parameters.Add(param6);
                
                // Updates by MountingInfoID, not by the node id; if that id matches no row the
                // result is not 1 and an exception is thrown.
                if (ExecuteDBNonQuery("UPDATE MountingInformation SET "
                    + "DefaultDistance=[DefaultDistance:], "
                    + "MountingHeight=[MountingHeight:], "
                    + "MountingTypeMappingID=[MountingTypeMappingID:], "
                    + "DialDefined=[DialDefined:]"
                    + " WHERE ID=[ID:]"
                    , parameters, transaction) != 1)
                    throw new Exception("Update Article-Information failed");

                // the node itself has not been changed, also not any linkes, so leave that out

                // delete + insert new mounting information
                DeleteAllInfoLinks(mount.ID, transaction);
                // Language-dependent links are cleared together with the information links so both
                // lists are rewritten from the object.
                DeleteAllLangDepInfoLinks(mount.ID, transaction);
                SaveInformationList(mount, transaction);
                SaveLangDepInfoList(mount, transaction);

                // The existing node id is returned unchanged, so callers can relink it after their
                // own node links were deleted.
                return mount.ID;
            }
        }
#endregion tree creation save methods
    }
}
