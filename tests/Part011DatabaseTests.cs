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
        private readonly string m_Path;
        private readonly DBA m_Dba;
        private readonly List<DBAEventArgs> m_Failures = new List<DBAEventArgs>();

        public Part011DatabaseTests()
        {
            m_Path = TestCatalogue.Create();
            m_Dba = new DBA(m_Path);
            m_Dba.OperationFailed += (sender, e) => m_Failures.Add(e);
            m_Dba.OpenDBConnection();
        }

        public void Dispose()
        {
            m_Dba.CloseDBConnection();
            System.IO.File.Delete(m_Path);
        }

        /// <summary>Empties the static file content cache, so that contents come from the catalogue again.</summary>
        private static void EmptyFileCache()
        {
            long limit = DBA.FileCacheLimit;
            DBA.FileCacheLimit = 0;
            DBA.FileCacheLimit = limit;
        }

        #region Type tables and status

        [Fact]
        public void ImportEnumsFillsTheTypeTables()
        {
            string path = TestCatalogue.Create(Path.Combine(Path.GetTempPath(), "Part011Db_" + Guid.NewGuid().ToString("N") + ".dxb"), false);
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            try
            {
                Assert.Equal(0, dba.GetNoEntries("NodeType", false));
                dba.ImportEnums(false);
                dba.ImportNodeSubTypes(false);
                // a second import adds nothing: the rows are there already
                dba.ImportEnums(false);

                Assert.Equal(Enum.GetValues(typeof(TableNames)).Length, dba.GetNoEntries("TableName", false));
                Assert.Equal(Enum.GetValues(typeof(NodeTypes)).Length, dba.GetNoEntries("NodeType", false));
                Assert.Equal(Enum.GetValues(typeof(NodeSubTypes)).Length, dba.GetNoEntries("NodeSubType", false));
                Assert.Equal(Enum.GetValues(typeof(InfoTypes)).Length, dba.GetNoEntries("InformationType", false));
                Assert.Equal(Enum.GetValues(typeof(LanguageDependentInfoTypes)).Length, dba.GetNoEntries("LanguageDependentInfoType", false));
                // the fixed nodes are found through their types now
                Assert.Equal(1, dba.GetNoNodesByType(NodeTypes.Assigned, false));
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
            Assert.Equal(DBA.MinRequiredDBStructure, m_Dba.GetDatabaseStatus("DBStructure", false));
            m_Dba.SetDataBaseStatus("DBStructure", "3.1.0.0", false);
            m_Dba.SetDataBaseStatus("Released", "2024-05-01", false);
            Assert.Equal("3.1.0.0", m_Dba.GetDatabaseStatus("DBStructure", false));
            Assert.Equal("2024-05-01", m_Dba.GetDatabaseStatus("Released", false));
            Assert.Null(m_Dba.GetDatabaseStatus("Unknown", false));
            Assert.Equal(2, m_Dba.GetNoEntries("_DatabaseStatus", false));
        }

        #endregion

        #region Articles

        [Fact]
        public void ArticleIsReadBackWhole()
        {
            Article saved = TestCatalogue.AddArticle(m_Dba, "Downlight", "DL-100");
            EmptyFileCache();

            Article article = m_Dba.GetLuminaireUsingFileCache(saved.ID, TestCatalogue.German);
            Assert.Equal("DL-100", article.InternalIdentifier);
            Assert.Equal("ACME", article.Manufacturer);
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

            Geometry luminaireCase = Assert.Single(article.Geometries);
            Assert.Equal((int)NodeSubTypes.LuminaireCase, luminaireCase.NodeSubType);
            Assert.Equal(90, luminaireCase.SizeZ);

            // the light emitting object: its surface with the LDT, the equipment and the lamp with its own LDT
            DataItem dataItem = Assert.Single(ULDEngine.GetDataItems(article));
            LEO leo = Assert.Single(dataItem.LEOList);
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
            Assert.Equal(lamp.PhotometryFile.BinaryContent, Assert.Single(plain.GetLamps()).PhotometryFile.BinaryContent);
        }

        #endregion
    }
}
