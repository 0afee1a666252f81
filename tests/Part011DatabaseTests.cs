/*
 * Exercises the DBA class against a fresh catalogue file for each test. xUnit builds a new
 * instance of the class for every fact, so the constructor creates a catalogue with
 * TestCatalogue.Create, opens one DBA connection and collects every OperationFailed event in
 * m_Failures. Dispose closes that connection and deletes the file. The tests save objects through
 * DBA or the TestCatalogue helpers, then read them back through both the cached and the uncached
 * getters. They also check row counts, links and the results of the check and clean-up calls.
 * EmptyFileCache runs before any read that must take its contents from the catalogue instead of
 * from the static cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Structure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Part 011: DBA's jobs on a new catalogue made from the schema (TestCatalogue), as the program uses them.
    /// </summary>
    public class Part011DatabaseTests : IDisposable
    {
        /// <summary>
        /// Path of the catalogue file made for this test instance; Dispose deletes it.
        /// </summary>
        private readonly string m_Path;
        /// <summary>
        /// The one connection the facts of this instance share;
        /// RepairAndCompactDatabaseLeavesAWorkingCatalogue closes it and opens it again in the
        /// middle of the test.
        /// </summary>
        private readonly DBA m_Dba;
        /// <summary>
        /// Event args of every failed DBA operation, in order, so a test can assert on the message,
        /// code and exception of the first, second and later failures, or assert that none
        /// occurred.
        /// </summary>
        private readonly List<DBAEventArgs> m_Failures = new List<DBAEventArgs>();

        public Part011DatabaseTests()
        {
            m_Path = TestCatalogue.Create();
            m_Dba = new DBA(m_Path);
            // Subscribed before any test call, so every failure the facts provoke ends up in
            // m_Failures.
            m_Dba.OperationFailed += (sender, e) => m_Failures.Add(e);
            m_Dba.OpenDBConnection();
        }

        public void Dispose()
        {
            // The connection is closed first, so the catalogue file is no longer held open when it
            // is deleted.
            m_Dba.CloseDBConnection();
            System.IO.File.Delete(m_Path);
        }

        /// <summary>Empties the static file content cache, so that contents come from the catalogue again.</summary>
        private static void EmptyFileCache()
        {
            // The limit setter is used here to drop the cached contents, the way ContentCache
            // drops items when its Limit is lowered. Setting 0 removes every cached content. The
            // old limit is then restored, so caching works as before for the rest of the test.
            long limit = DBA.FileCacheLimit;
            DBA.FileCacheLimit = 0;
            DBA.FileCacheLimit = limit;
        }

        #region Type tables and status

        [Fact]
        public void ImportEnumsFillsTheTypeTables()
        {
            // A second catalogue, separate from m_Path, created with false as its second argument.
            // The first assertion shows that this leaves the type tables empty. A GUID in the name
            // keeps the file apart from those of other tests.
            string path = TestCatalogue.Create(Path.Combine(Path.GetTempPath(), "Part011Db_" + Guid.NewGuid().ToString("N") + ".dxb"), false);
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            // Dispose only handles m_Path, so this finally block closes and deletes the extra file
            // even when an assertion fails.
            try
            {
                Assert.Equal(0, dba.GetNoEntries("NodeType", false));
                dba.ImportEnums(false);
                dba.ImportNodeSubTypes(false);
                // a second import adds nothing: the rows are there already
                dba.ImportEnums(false);

                // Each enum member yields exactly one row, even after ImportEnums has run twice.
                Assert.Equal(Enum.GetValues(typeof(TableNames)).Length, dba.GetNoEntries("TableName", false));
                Assert.Equal(Enum.GetValues(typeof(NodeTypes)).Length, dba.GetNoEntries("NodeType", false));
                Assert.Equal(Enum.GetValues(typeof(NodeSubTypes)).Length, dba.GetNoEntries("NodeSubType", false));
                Assert.Equal(Enum.GetValues(typeof(InfoTypes)).Length, dba.GetNoEntries("InformationType", false));
                Assert.Equal(Enum.GetValues(typeof(LanguageDependentInfoTypes)).Length, dba.GetNoEntries("LanguageDependentInfoType", false));
                // queries find types by these labels (GetComment, GetLampList...)
                Assert.Equal("Comment", dba.ExecuteDBQuery("SELECT [Label] FROM InformationType WHERE ID=6", null, false).Rows[0]["Label"]);
            }
            finally
            {
                dba.CloseDBConnection();
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void DatabaseStatusRoundTrip()
        {
            // A new catalogue starts with DBStructure at DBA.MinRequiredDBStructure.
            Assert.Equal(DBA.MinRequiredDBStructure, m_Dba.GetDatabaseStatus("DBStructure", false));
            m_Dba.SetDataBaseStatus("DBStructure", "3.1.0.0", false);
            m_Dba.SetDataBaseStatus("Released", "2024-05-01", false);
            Assert.Equal("3.1.0.0", m_Dba.GetDatabaseStatus("DBStructure", false));
            Assert.Equal("2024-05-01", m_Dba.GetDatabaseStatus("Released", false));
            Assert.Null(m_Dba.GetDatabaseStatus("Unknown", false));
            // Two rows: DBStructure was updated in place and Released was added. Asking for an
            // unknown key returns null and adds no row.
            Assert.Equal(2, m_Dba.GetNoEntries("_DatabaseStatus", false));
        }

        #endregion

        #region Articles

        [Fact]
        public void ArticleIsReadBackWhole()
        {
            // AddArticle stores an article together with its picture, group, case geometry, light
            // emitting object and lamp, as the asserts below read back.
            Article saved = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            // Emptied so that the read below must fetch the file contents from the catalogue, not
            // from what the save left in the cache.
            EmptyFileCache();

            Article article = m_Dba.GetLuminaireUsingFileCache(saved.ID, TestCatalogue.German);
            Assert.Equal("DL-100", article.InternalIdentifier);
            Assert.Equal("ACME", article.Manufacturer);
            // Compared in the sortable "s" format, so only the time down to whole seconds has to
            // survive the round trip.
            Assert.Equal(saved.TimeStamp.ToString("s"), article.TimeStamp.ToString("s"));
            Assert.Equal("Downlight (de)", article.GetName(TestCatalogue.German));
            Assert.Equal("Downlight", article.GetName(0));
            Assert.Equal("DL-100", article.GetNumber(0));
            Assert.Equal("Eine Leuchte namens Downlight", article.GetDescription(TestCatalogue.German));
            Assert.Equal(saved.UpdateGUID, article.UpdateGUID);
            Assert.Equal(TestCatalogue.Png(Color.SteelBlue), article.Picture.BinaryContent);
            Assert.Equal("DL-100.png", article.Picture.FileName);
            Assert.Equal(2.5, article.MountingNode.MountingHeight);
            Assert.Equal("Downlight family (de)", Assert.Single(article.Groups).GetName(TestCatalogue.German));

            // The article carries exactly one geometry: its luminaire case, 0.09 high.
            Geometry luminaireCase = Assert.Single(article.Geometries);
            Assert.Equal((int)NodeSubTypes.LuminaireCase, luminaireCase.NodeSubType);
            Assert.Equal(0.09, luminaireCase.SizeZ);

            // the light emitting object: its surface with the LDT, the equipment and the lamp with its own LDT
            DataItem dataItem = Assert.Single(ULDEngine.GetDataItems(article));
            LEO leo = Assert.Single(dataItem.LEOList);
            // Both photometries are generated by TestCatalogue.Ldt: the surface's from the article
            // name and number, the lamp's from the lamp name given twice.
            Assert.Equal(TestCatalogue.Ldt("Downlight", "DL-100"), leo.LightEmittingSurface.LDC.BinaryContent);
            Assert.Equal(1, leo.LightEmittingSurface.LumDistType);
            Assert.Equal(1, leo.LampData.Equip.NoLamps);
            Assert.Equal(18, leo.LampData.Equip.TotalLoad);
            LampGeometry lamp = leo.LampData.Lamp;
            Assert.Equal("Downlight lamp (de)", lamp.GetName(TestCatalogue.German));
            Assert.Equal(1000, lamp.LampData.Flux);
            Assert.Equal("GU10", lamp.LampData.SocketType);
            Assert.Equal(TestCatalogue.Ldt("Downlight lamp", "Downlight lamp"), lamp.PhotometryFile.BinaryContent);

            // the same without the file cache, in the catalogue's own language
            Article plain = m_Dba.GetSimpleLuminaire(saved.ID, 0);
            Assert.Equal("Downlight", plain.GetName(0));
            Assert.Equal("Downlight (de)", plain.GetName(TestCatalogue.German));
            Assert.Equal(TestCatalogue.Png(Color.SteelBlue), plain.Picture.BinaryContent);
            // The lamp photometry must match byte for byte whether it is read with or without the
            // file cache.
            Assert.Equal(lamp.PhotometryFile.BinaryContent, Assert.Single(plain.GetLamps()).PhotometryFile.BinaryContent);
        }

        [Fact]
        public void SavingAnArticleAgainReplacesWhatChanged()
        {
            Article saved = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            int other = TestCatalogue.AddGroup(m_Dba, "Spots");
            // Read in language 0 and then changed in four places: name, group link, picture and
            // case height.
            Article article = m_Dba.GetLuminaireUsingFileCache(saved.ID, 0);
            article.SetName(0, "Recessed downlight");
            // Pointing the existing group entry at the ID of another stored group is enough to
            // move the article's group link.
            article.Groups[0].ID = other;
            // A null picture makes the save remove the article's picture.
            article.Picture = null;
            article.Geometries[0].SizeZ = 120;

            // Saving an article that is already stored updates it and returns its existing ID; no
            // new node is created.
            Assert.Equal(saved.ID, m_Dba.SaveSimpleLuminaire(article, false));
            Article read = m_Dba.GetLuminaireUsingFileCache(saved.ID, 0);
            Assert.Equal("Recessed downlight", read.GetName(0));
            Assert.Equal("Spots", Assert.Single(read.Groups).GetName(0));
            Assert.Null(read.Picture);
            Assert.Equal(120, read.Geometries[0].SizeZ);
            // The lamp was not touched by the change and is still read back with its flux of 1000.
            Assert.Equal(1000, Assert.Single(read.GetLamps()).LampData.Flux);
            // the old group stays, only its link is gone; the picture's node went with the save's clean-up
            Assert.Empty(m_Dba.GetLuminaireIDsByGroupNode(saved.Groups[0].ID, false));
            // Result true: no unlinked node is left after the save.
            Assert.True(m_Dba.CheckUnusedNodes(null, false).Result);
        }

        [Fact]
        public void ALampIsMarkedDeletedRestoredAndSavedAgain()
        {
            int lampID = TestCatalogue.AddLamp(m_Dba, "Spot lamp", 500);
            // With false as the second argument the lamp is only marked deleted; the later
            // deletion test passes true and its links go as well.
            Assert.True(m_Dba.DeleteLamp(lampID, false));
            Assert.True(m_Dba.IsNodeMarkedDeleted(lampID, false));
            // A marked lamp leaves the normal lamp list and shows up in the deleted lamp list.
            // After UndeleteLamp it is back in the normal list under its name.
            Assert.Equal(0, m_Dba.GetLampList(0, false).Rows.Count);
            Assert.Equal(lampID, m_Dba.GetDeletedLampList(0, false).Rows[0]["ID"]);
            Assert.True(m_Dba.UndeleteLamp(lampID));
            Assert.False(m_Dba.IsNodeMarkedDeleted(lampID, false));
            Assert.Equal("Spot lamp", m_Dba.GetLampList(0, false).Rows[0]["Name"]);

            LampGeometry lamp = m_Dba.GetLampUsingFileCache(lampID, 0, false);
            lamp.SetName(0, "Bright spot lamp");
            lamp.LampData.Flux = 650;
            // no spectrum: the program's "not assigned" spectrum is no reference to save
            lamp.SpectrumRef = null;
            // Updating an existing lamp returns its own ID.
            Assert.Equal(lampID, m_Dba.SaveLamp(lamp, false));
            LampGeometry read = m_Dba.GetLamp(lampID, 0, false);
            Assert.Equal("Bright spot lamp", read.GetName(0));
            Assert.Equal(650, read.LampData.Flux);
            // The maintenance factor and the photometry file name stored by AddLamp survive the
            // update.
            Assert.Equal(0.9, Assert.Single(read.LampMFs).LumenMaintenanceFactor);
            Assert.Equal("Spot lamp.ldt", read.PhotometryFile.FileName);

            // lamp data that is not stored yet is stored with the lamp
            lamp.LampData.ID = m_Dba.GetNextFreeID("LampData", false);
            Assert.Equal(lampID, m_Dba.SaveLamp(lamp, false));
            // None of the saves and reads in this test raised OperationFailed.
            Assert.Empty(m_Failures);
        }

        #endregion

        #region Groups, hierarchies, files, manufacturer information

        [Fact]
        public void GroupsAndHierarchiesAreSavedAndReadBack()
        {
            int family = TestCatalogue.AddGroup(m_Dba, "Downlights");
            int room = TestCatalogue.AddGroup(m_Dba, "Office");
            // Both articles go into the family group; the room group stays without articles.
            Article first = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100", family);
            Article second = TestCatalogue.AddArticle(m_Dba, "Spot", "SP-200", family);

            Group group = m_Dba.GetGroupUsingFileCache(family, TestCatalogue.German, false);
            Assert.Equal("Downlights (de)", group.GetName(TestCatalogue.German));
            Assert.Equal("Downlights", group.GetName(0));
            List<int> members = m_Dba.GetLuminaireIDsByGroupNode(family, false);
            // Sorted first, because the test does not assert on the order in which the IDs come
            // back.
            members.Sort();
            Assert.Equal(new[] { first.ID, second.ID }, members);
            // Lists the groups of subtype Group1 and compares their language 0 names in sorted
            // order.
            List<string> names = m_Dba.GetGroupListUsingFileCache((int)NodeSubTypes.Group1, 0, false).ConvertAll(g => g.GetName(0));
            names.Sort();
            Assert.Equal(new[] { "Downlights", "Office" }, names);

            // a room with the family below it, for the German catalogue
            Hierarchy hierarchy = new Hierarchy();
            hierarchy.LanguageID = TestCatalogue.German;
            // The items are built with ItemID -1. The child points back to its parent through
            // ParentItem, sits on Level 1, and gets its own text from a language dependent entry
            // on the item node.
            HierarchyItem top = new HierarchyItem { ItemID = -1, GroupID = room, SortNo = 1, ItemNode = new HierarchyItemNode() };
            top.ItemNode.LangDepInfos.Add(new LanguageDependentInformation { ID = -1, DialDefined = 1, LangID = 0, Content = "Ground floor" });
            top.HierarchyChildItems.Add(new HierarchyItem { ItemID = -1, GroupID = family, Level = 1, SortNo = 1, ParentItem = top });
            hierarchy.HierarchyTopLevelItems.Add(top);
            // Stores the whole tree in one call and returns the hierarchy's ID, which
            // GetHierarchyByLangID must report again.
            int hierarchyID = m_Dba.SaveHierarchy(hierarchy, false);

            Hierarchy read = m_Dba.GetHierarchyByLangID(TestCatalogue.German, false);
            Assert.Equal(hierarchyID, read.ID);
            HierarchyItem readTop = Assert.Single(read.HierarchyTopLevelItems);
            Assert.Equal(room, readTop.GroupID);
            Assert.Equal("Ground floor", Assert.Single(readTop.ItemNode.LangDepInfos).Content);
            HierarchyItem readChild = Assert.Single(readTop.HierarchyChildItems);
            Assert.Equal(family, readChild.GroupID);
            Assert.Equal(1, readChild.Level);
            List<int> used = m_Dba.GetGroupsUsedInHierarchies(false);
            used.Sort();
            // Both groups are reported as used: the room as top item and the family as its child.
            Assert.Equal(new[] { family, room }, used);
            // No hierarchy was saved for language 0, so the lookup returns null.
            Assert.Null(m_Dba.GetHierarchyByLangID(0, false));

            // a hierarchy item names a group node, not an article
            Hierarchy wrong = new Hierarchy();
            wrong.HierarchyTopLevelItems.Add(new HierarchyItem { ItemID = -1, GroupID = first.ID });
            // An article ID given as GroupID makes SaveHierarchy throw an ArgumentException.
            Assert.Throws<ArgumentException>(() => m_Dba.SaveHierarchy(wrong, false));
        }

        [Fact]
        public void FilesAreSavedListedAndReadThroughTheFileCache()
        {
            byte[] red = TestCatalogue.Png(Color.Red);
            Structure.File picture = TestCatalogue.MakeFile(red, "red.png", NodeSubTypes.PictureGroup, FileCategories.Picture);
            // The same bytes as the picture under another name, to show that the content is stored
            // once.
            Structure.File copy = TestCatalogue.MakeFile(red, "another red.png", NodeSubTypes.PictureGroup, FileCategories.Picture);
            Structure.File sheet = TestCatalogue.MakeFile(new byte[] { 37, 80, 68, 70 }, "sheet.pdf", NodeSubTypes.none, FileCategories.PDF);
            int pictureNode = m_Dba.SaveFile(picture, false);
            m_Dba.SaveFile(copy, false);
            m_Dba.SaveFile(sheet, false);

            // one content, two names
            Assert.Equal(picture.FileContentID, copy.FileContentID);
            Assert.Equal(2, m_Dba.GetNoEntries("FileContent", false));
            List<Item> pictures = m_Dba.GetFileItemList(FileCategories.Picture, false);
            // Picture items come back sorted by name. Key holds the file name ID, Value the name
            // and Tag the content ID, so "red.png" is at index 1.
            Assert.Equal(new[] { "another red.png", "red.png" }, pictures.ConvertAll(item => item.Value));
            Assert.Equal(picture.FileNameID, pictures[1].Key);
            Assert.Equal(picture.FileContentID, pictures[1].Tag);
            Assert.Equal("sheet.pdf", Assert.Single(m_Dba.GetFileItemList(FileCategories.PDF, false)).Value);

            EmptyFileCache();
            // Read straight after the cache was emptied. Name, bytes, checksum and subtype must
            // all come from the catalogue.
            Structure.File read = m_Dba.GetFile(pictureNode, true, false);
            Assert.Equal("red.png", read.FileName);
            Assert.Equal(red, read.BinaryContent);
            Assert.Equal(picture.Checksum, read.Checksum);
            Assert.Equal((int)NodeSubTypes.PictureGroup, read.NodeSubType);
            Assert.Equal(red, m_Dba.GetFileContentUsingFileCache(picture.FileContentID, false));
            // GetPicture returns an Image, which the using block disposes. The 4 x 3 size is that
            // of the PNG TestCatalogue.Png produces.
            using (Image image = m_Dba.GetPicture(picture.FileContentID, false))
            {
                Assert.Equal(new Size(4, 3), image.Size);
            }
        }

        [Fact]
        public void ManufacturerInformationIsSavedAndRead()
        {
            ManufacturerInfo info = new ManufacturerInfo();
            info.SetName(0, "ACME Lighting");
            info.SetAdress(0, "Main Street 1");
            // Name, address and logo are all set for language 0; the logo is a picture file with
            // the manufacturer logo subtype.
            info.SetLogo(0, TestCatalogue.MakeFile(TestCatalogue.Png(Color.Gold), "logo.png", NodeSubTypes.PictureManufacturerLogo, FileCategories.Picture));
            int id = m_Dba.SaveManufacturerInformation(info, false);

            ManufacturerInfo read = Assert.Single(m_Dba.GetManufacturerInfoList(false));
            Assert.Equal(id, read.ID);
            Assert.Equal("ACME Lighting", read.GetName(0));
            Assert.Equal("Main Street 1", read.GetAdress(0));
            Assert.Equal(TestCatalogue.Png(Color.Gold), read.GetLogo(0).BinaryContent);

            // saved again with another name: the same information node
            read.SetName(0, "ACME");
            // Saving again keeps the same information node ID. The address and logo, which were
            // not changed, read back as before.
            Assert.Equal(id, m_Dba.SaveManufacturerInformation(read, false));
            ManufacturerInfo again = Assert.Single(m_Dba.GetManufacturerInfoList(false));
            Assert.Equal("ACME", again.GetName(0));
            Assert.Equal("Main Street 1", again.GetAdress(0));
            Assert.Equal("logo.png", again.GetLogo(0).FileName);
        }

        #endregion

        #region Deleting and cleaning up

        [Fact]
        public void DeletingALampAModuleAFilterAGroupAndAFileRemovesTheirLinks()
        {
            Article article = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            int lampID = Assert.Single(article.GetLamps()).ID;
            int groupID = Assert.Single(article.Groups).ID;

            // The lamp is in use while the article links to it.
            Assert.True(m_Dba.IsLampUsed(lampID, false));
            // With true the lamp's links are removed too: it has no top nodes, it is no longer in
            // use, and the article reads back without lamps.
            Assert.True(m_Dba.DeleteLamp(lampID, true));
            Assert.Empty(m_Dba.GetTopNodes(lampID, false));
            Assert.False(m_Dba.IsLampUsed(lampID, false));
            Assert.Empty(m_Dba.GetLuminaireUsingFileCache(article.ID, 0).GetLamps());

            // the group saved again with a picture below it: deleting the group takes its picture's node too
            Group group = m_Dba.GetGroup(groupID, 0, false);
            // A picture is added to the group's content list with SortNo 1, then the group is
            // saved again so that the picture node ends up below it.
            group.ContentList.Add(new NumberedObject { SortNo = 1, Content = TestCatalogue.MakeFile(TestCatalogue.Png(Color.Red), "family.png", NodeSubTypes.PictureGroup, FileCategories.Picture) });
            Assert.Equal(groupID, m_Dba.SaveGroup(group, false));
            int pictureNode = Assert.Single(m_Dba.GetFileNodeIDList(groupID, false));
            // Deleting with true removes the group and the picture node below it. GetNodeTypeID
            // returns -1 for a node that no longer exists, and the article loses its group link.
            Assert.True(m_Dba.DeleteGroup(groupID, true));
            Assert.Null(m_Dba.GetGroup(groupID, 0, false));
            Assert.Equal(-1, m_Dba.GetNodeTypeID(pictureNode, false));
            Assert.Empty(m_Dba.GetLuminaireUsingFileCache(article.ID, 0).Groups);

            Module module = new Module();
            module.SetName(0, "Twin module");
            // SaveModule takes no flag argument and returns the new node's ID. Deleting the module
            // removes the node, so GetNodeTypeID returns -1.
            int moduleID = m_Dba.SaveModule(module);
            Assert.Equal("Twin module", m_Dba.GetModuleList(0, false).Rows[0]["Name"]);
            m_Dba.DeleteModule(moduleID, false);
            Assert.Equal(0, m_Dba.GetModuleList(0, false).Rows.Count);
            Assert.Equal(-1, m_Dba.GetNodeTypeID(moduleID, false));

            Filter filter = new Filter();
            // The filter's node type and subtype are set by hand before saving.
            filter.NodeType = (int)NodeTypes.Geometry;
            filter.NodeSubType = (int)NodeSubTypes.Filter;
            filter.SetName(0, "Blue filter");
            int filterID = m_Dba.SaveFilter(filter, false);
            Assert.Equal("Blue filter", m_Dba.GetFilterList(0, false).Rows[0]["Name"]);
            m_Dba.DeleteFilter(filterID, false);
            Assert.Equal(0, m_Dba.GetFilterList(0, false).Rows.Count);

            // Deleting by file name ID with true removes the article's picture link and the name
            // from the picture list.
            m_Dba.DeleteFile(article.Picture.FileNameID, true, false);
            Assert.Null(m_Dba.GetLuminaireUsingFileCache(article.ID, 0).Picture);
            Assert.DoesNotContain("DL-100.png", m_Dba.GetFileItemList(FileCategories.Picture, false).ConvertAll(item => item.Value));
        }

        [Fact]
        public void CleanUpRemovesWhatAnUnlinkedArticleLeavesBehind()
        {
            Article article = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            int lampID = Assert.Single(article.GetLamps()).ID;
            // A freshly added article passes all five checks.
            Assert.True(m_Dba.CheckUnusedNodes(null, false).Result);
            Assert.True(m_Dba.CheckInformationOrphans(false).Result);
            Assert.True(m_Dba.CheckLangDepInfoOrphans(false).Result);
            Assert.True(m_Dba.CheckLampMFOrphans(false).Result);
            Assert.True(m_Dba.CheckGeoHeightLEOOrphans(false).Result);

            // taken out of the catalogue: the article node is unused, the nodes below it follow when it goes
            m_Dba.DeleteNodeLinks(article.ID, false);
            CheckInfo unused = m_Dba.CheckUnusedNodes(null, false);
            Assert.False(unused.Result);
            Assert.Equal(new List<int> { article.ID }, unused.AdditionalInfo);
            int nodes = m_Dba.GetNoNodes(false);
            // CleanUpDatabase returns the number of nodes it removed, so the count before minus
            // that number must equal the count after.
            int removed = m_Dba.CleanUpDatabase(false);
            Assert.Equal(nodes - removed, m_Dba.GetNoNodes(false));
            Assert.True(m_Dba.CheckUnusedNodes(null, false).Result);
            Assert.Equal(-1, m_Dba.GetNodeTypeID(article.ID, false));
            Assert.Equal(0, m_Dba.GetNoEntries("Article", false));
            // the lamp stays: it is linked below node 3
            Assert.Equal("Downlight lamp", m_Dba.GetLamp(lampID, 0, false).GetName(0));

            // the texts, informations and C-plane heights of the removed nodes are left over
            Assert.False(m_Dba.CheckLangDepInfoOrphans(false).Result);
            Assert.False(m_Dba.CheckInformationOrphans(false).Result);
            // Exactly one C-plane height entry is left without its light emitting object.
            Assert.Single((List<int>)m_Dba.CheckGeoHeightLEOOrphans(false).AdditionalInfo);
            // Removes those leftovers but keeps the texts of the lamp, which is still linked, as
            // the next read shows.
            m_Dba.CleanUpUnusedInfos(false);
            Assert.True(m_Dba.CheckLangDepInfoOrphans(false).Result);
            Assert.True(m_Dba.CheckInformationOrphans(false).Result);
            Assert.True(m_Dba.CheckGeoHeightLEOOrphans(false).Result);
            Assert.Equal("Downlight lamp", m_Dba.GetLamp(lampID, 0, false).GetName(0));

            // the lamp removed the same way leaves its maintenance factor
            m_Dba.DestroyLamp(lampID, false);
            // Exactly one lamp maintenance factor is reported as orphaned.
            Assert.Single((List<int>)m_Dba.CheckLampMFOrphans(false).AdditionalInfo);
        }

        [Fact]
        public void RepairAndCompactDatabaseLeavesAWorkingCatalogue()
        {
            Article article = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            // 200000 zero bytes are saved and then deleted, which leaves space in the file for
            // compaction to reclaim.
            Structure.File big = TestCatalogue.MakeFile(new byte[200000], "big.m3d", NodeSubTypes.M3D, FileCategories.M3D);
            m_Dba.SaveFile(big, false);
            m_Dba.DeleteFile(big.FileNameID, true, false);
            // RepairAndCompactDatabase runs while the connection is closed, and the connection is
            // opened again afterwards.
            m_Dba.CloseDBConnection();
            long size = new FileInfo(m_Path).Length;

            m_Dba.RepairAndCompactDatabase();
            // The file shrinks, and no .BAK copy is left beside the catalogue.
            Assert.True(new FileInfo(m_Path).Length < size);
            Assert.False(System.IO.File.Exists(m_Path + ".BAK"));
            m_Dba.OpenDBConnection();
            EmptyFileCache();
            Assert.Equal(TestCatalogue.Png(Color.SteelBlue), m_Dba.GetLuminaireUsingFileCache(article.ID, 0).Picture.BinaryContent);
            // the picture and the two photometries
            Assert.Equal(3, m_Dba.GetNoEntries("FileContent", false));
        }

        [Fact]
        public void StructureCheckTakesAGeometrysLampOptionals()
        {
            // Assigned -> article -> geometry -> lamp optionals -> two lamps
            int article = m_Dba.CreateNewNode((int)NodeTypes.Article, 0, "Downlight", false);
            int geometry = m_Dba.CreateNewNode((int)NodeTypes.Geometry, 0, string.Empty, false);
            int lampOptionals = m_Dba.CreateNewNode((int)NodeTypes.LampOptionals, 0, string.Empty, false);
            m_Dba.CreateLink(1, TableNames.Node, article, TableNames.Node, 0, false);
            m_Dba.CreateLink(article, TableNames.Node, geometry, TableNames.Node, 0, false);
            m_Dba.CreateLink(geometry, TableNames.Node, lampOptionals, TableNames.Node, 0, false);
            for (int i = 0; i < 2; i++)
            {
                int lamp = m_Dba.CreateNewNode((int)NodeTypes.Lamp, 0, string.Empty, false);
                m_Dba.CreateLink(lampOptionals, TableNames.Node, lamp, TableNames.Node, i, false);
            }
            // CheckDBStructure is called directly with a new worker and empty DoWorkEventArgs, and
            // the test reads Result from the check info it returns.
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
            Assert.True(m_Dba.CheckDBStructure(worker, new System.ComponentModel.DoWorkEventArgs(null)).Result);
        }

        #endregion

        #region Error paths

        [Fact]
        public void ReferencesThatAreNotFoundAreRefused()
        {
            // Node count taken first, to show that the refused save adds no node.
            int nodes = m_Dba.GetNoNodes(false);
            LampGeometry lamp = new LampGeometry();
            lamp.SetName(0, "Lamp of no type");
            lamp.LampData = new LampDataObj();
            // No lamp type with ID 999 exists in the catalogue.
            lamp.LampTypeID = 999;
            // The save returns -1 and raises one failure with code 2 carrying a
            // ReferenceNotFoundException. The lamp keeps ID -1 and the node count is unchanged.
            Assert.Equal(-1, m_Dba.SaveLamp(lamp, true));
            DBAEventArgs failure = Assert.Single(m_Failures);
            Assert.Equal(2, failure.MessageCode);
            Assert.IsType<ReferenceNotFoundException>(failure.ThrownException);
            Assert.Equal(-1, lamp.ID);
            Assert.Equal(nodes, m_Dba.GetNoNodes(false));

            // an existing lamp is updated, a node of another type is not taken for one
            Article article = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            // The lamp is pointed at the article's node, so the save is refused with "Lamp node
            // check failed!" as the second failure.
            lamp.ID = article.ID;
            lamp.LampTypeID = -1;
            Assert.Equal(-1, m_Dba.SaveLamp(lamp, false));
            Assert.Equal("Lamp node check failed!", m_Failures[1].Message);
            // The flags combine with a bitwise OR: the article node matches neither the Geometry
            // type nor the Lamp subtype.
            Assert.Equal(DBA.NodeResult.NodeTypeMismatch | DBA.NodeResult.NodeSubTypeMismatch,
                m_Dba.AssertNodeInDB(article.ID, (int)NodeTypes.Geometry, (int)NodeSubTypes.Lamp, false, false));

            // an article not saved yet cannot be updated
            Exception update = Assert.Throws<Exception>(() => m_Dba.SaveSimpleLuminaire(new Article("DL-200"), false));
            Assert.Equal("Update failed: Invalid node id -1", update.Message);
            // CheckLinkInDB throws a plain Exception for this link instead of returning a result.
            Assert.Throws<Exception>(() => m_Dba.CheckLinkInDB(article.ID, TableNames.Article, 1, TableNames.Node, false));
        }

        #endregion
    }
}
