/*
 * These tests run PhotometryExporter against a new catalogue from TestCatalogue. Each test gets a
 * full article "DL-100" with photometry and a bare article that has only a luminaire case. The
 * Export helper runs one export into a temp folder, requires exactly one written file and returns
 * its lines. The tests check the LDT and IES files built from the article's data, the source
 * format kept with NONE, that an article without photometry is skipped, the article texts with
 * their language fallback, and the catalogue version check.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Text;
using Dial.Data.OleDatabases;
using PhotometryExport;
using Structure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Part 009: PhotometryExporter on a new catalogue (TestCatalogue), as a connector calls it.
    /// </summary>
    public class Part009Tests : IDisposable
    {
        private readonly string m_Path;
        /// <summary>
        /// The test never creates this folder, so Dispose deletes it only if it exists.
        /// </summary>
        private readonly string m_Target = Path.Combine(Path.GetTempPath(), "Part009_" + Guid.NewGuid().ToString("N"));
        private readonly Article m_Article;
        private readonly Article m_Bare;

        public Part009Tests()
        {
            m_Path = TestCatalogue.Create();
            // One connection serves both articles and is closed at the end of the constructor.
            DBA dba = new DBA(m_Path);
            dba.OpenDBConnection();
            m_Article = TestCatalogue.AddArticle(dba, "Downlight", "DL-100");

            // an article with a luminaire case only: no light emitting object, no photometry
            m_Bare = new Article("BARE-1");
            m_Bare.Manufacturer = "ACME";
            m_Bare.SetName(0, "Bare case");
            m_Bare.SetNumber(0, "BARE-1");
            Geometry luminaireCase = new Geometry();
            // The geometry is marked as the luminaire case by its sub type. The article gets no
            // light emitting object, so it has no photometry to export.
            luminaireCase.NodeSubType = (int)NodeSubTypes.LuminaireCase;
            luminaireCase.SizeX = 0.3;
            m_Bare.Geometries.Add(luminaireCase);
            // The test later reads m_Bare.ID, which it then has after this save.
            dba.SaveSimpleLuminaire(m_Bare, true);
            dba.CloseDBConnection();
        }

        public void Dispose()
        {
            // File is written out in full because the Structure namespace, imported above, has a
            // File type of its own.
            System.IO.File.Delete(m_Path);
            if (Directory.Exists(m_Target))
            {
                Directory.Delete(m_Target, true);
            }
        }

        /// <summary>
        /// Each call makes a new exporter and returns it through out, so the test can check its
        /// Errors. Several ids may still give one file when only one article has photometry.
        /// </summary>
        private string[] Export(PhotometryType type, out PhotometryExporter exporter, params int[] articleIds)
        {
            exporter = new PhotometryExporter(m_Path);
            // The export must report 1 and leave exactly one file. The manufacturer text passed
            // here appears as the first LDT line and in the IES [MANUFAC] tag.
            Assert.Equal(1, exporter.ExportPhotometries(new List<int>(articleIds), 0, m_Target, "ACME Lighting", type));
            string[] files = Directory.GetFiles(m_Target);
            Assert.Single(files);
            return System.IO.File.ReadAllLines(files[0]);
        }

        [Fact]
        public void ExportAsLdtWritesTheArticlesHeaderSizesAndLamp()
        {
            PhotometryExporter exporter;
            string[] ldt = Export(PhotometryType.LDT, out exporter, m_Article.ID);

            // The name starts with the article number. ldt[10] must repeat the same file name.
            string fileName = Path.GetFileName(Directory.GetFiles(m_Target)[0]);
            Assert.StartsWith("DL-100-", fileName);
            Assert.EndsWith(".ldt", fileName);
            Assert.Equal("ACME Lighting", ldt[0]);
            Assert.Equal(new[] { "Downlight", "DL-100", fileName }, new[] { ldt[8], ldt[9], ldt[10] });
            // case length, width, height, surface length, width and C-plane heights in mm
            Assert.Equal(new[] { "200", "200", "90", "100", "100", "10", "10", "10", "10" }, new ArraySegment<string>(ldt, 12, 9));
            // one lamp set: number, lamp, flux (lamp flux x lamps x flux correction), colour, colour index, power
            Assert.Equal(new[] { "1", "1", "Downlight lamp", "1000" }, new ArraySegment<string>(ldt, 25, 4));
            // Index 29, the colour, is not checked. 80 and 18 are the colour index and the power.
            Assert.Equal(new[] { "80", "18" }, new ArraySegment<string>(ldt, 30, 2));
            Assert.Empty(exporter.Errors);
        }

        [Fact]
        public void ExportAsIesConvertsTheLdtAndWritesTheArticlesHeader()
        {
            PhotometryExporter exporter;
            List<string> ies = new List<string>(Export(PhotometryType.IES, out exporter, m_Article.ID));

            Assert.EndsWith(".ies", Directory.GetFiles(m_Target)[0]);
            Assert.Equal("IESNA:LM-63-2002", ies[0]);
            Assert.Contains("[MANUFAC] ACME Lighting", ies);
            Assert.Contains("[LUMCAT] DL-100", ies);
            Assert.Contains("[LUMINAIRE] Downlight", ies);
            Assert.Contains("[LAMPCAT] Downlight lamp", ies);
            Assert.Contains("[LAMP] Downlight lamp 18W 1000lm", ies);
            // lamps, lumens, multiplier, angles, type, units (2 = metres), width, length, height, factors, watts
            string[] numbers = ies[ies.FindIndex(line => line.StartsWith("TILT=")) + 1].Split(' ');
            Assert.Equal(new[] { "1", "1000" }, new ArraySegment<string>(numbers, 0, 2));
            Assert.Equal(new[] { "2", "0.1", "0.1", "0.09" }, new ArraySegment<string>(numbers, 6, 4));
            Assert.Equal("18", numbers[12]);
            Assert.Empty(exporter.Errors);

            // an LDT with LF line ends is converted the same
            byte[] ldt = TestCatalogue.Ldt("Downlight", "DL-100");
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The stored LDT is replaced by the same bytes with each CRLF turned into LF. The
            // UPDATE finds the row by its old content and must change exactly one row.
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.Binary, Encoding.ASCII.GetBytes(Encoding.ASCII.GetString(ldt).Replace("\r\n", "\n"))));
            parameters.Add(new OleDatabaseCommandParameter("Old", OleDbType.Binary, ldt));
            DBA dba = new DBA(m_Path);
            dba.OpenDBConnection();
            Assert.Equal(1, dba.ExecuteDBNonQuery("UPDATE FileContent SET BinaryContent = [Content:], CheckSum = 'LF' WHERE BinaryContent = [Old:]", parameters, false));
            dba.CloseDBConnection();
            // The target is emptied so that Export's check for a single file holds on the second
            // run.
            Directory.Delete(m_Target, true);
            Assert.Contains(" 300.0 120.0 0.0", Export(PhotometryType.IES, out exporter, m_Article.ID));
        }

        [Fact]
        public void ExportAsNoneKeepsTheSourceFormat()
        {
            PhotometryExporter exporter;
            // NONE writes the file in its stored format, here LDT, still with the article's header
            // lines.
            string[] ldt = Export(PhotometryType.NONE, out exporter, m_Article.ID);

            Assert.EndsWith(".ldt", Directory.GetFiles(m_Target)[0]);
            Assert.Equal(new[] { "ACME Lighting", "Downlight", "DL-100" }, new[] { ldt[0], ldt[8], ldt[9] });
        }

        [Fact]
        public void AnArticleWithoutPhotometryIsSkipped()
        {
            PhotometryExporter exporter = new PhotometryExporter(m_Path);
            // The bare article gives 0 files and no error, so a missing photometry is skipped
            // without a report.
            Assert.Equal(0, exporter.ExportPhotometries(new List<int> { m_Bare.ID }, 0, m_Target, "ACME", PhotometryType.LDT));
            Assert.Empty(Directory.GetFiles(m_Target));
            Assert.Empty(exporter.Errors);

            // with other articles: theirs are written
            Export(PhotometryType.LDT, out exporter, m_Bare.ID, m_Article.ID);
        }

        [Fact]
        public void ChecksTheCatalogueVersionAndReadsArticleTexts()
        {
            PhotometryExporter exporter = new PhotometryExporter(m_Path);
            Assert.True(exporter.CheckDbVersion());
            // Selecting the article fills SelectedArticle, whose InternalIdentifier is the article
            // number.
            Assert.True(exporter.GetSelectedArticle(m_Article.ID, 0));
            Assert.Equal("DL-100", exporter.SelectedArticle.InternalIdentifier);
            Assert.Equal("Eine Leuchte namens Downlight", exporter.GetProductDescription(m_Article.ID, TestCatalogue.German));

            // The id of the article's Description entry lets the text be read directly by id.
            int descriptionId = m_Article.LangDepInfos.Find(ldi => ldi.InformationTypeID == (int)LanguageDependentInfoTypes.Description).ID;
            Assert.Equal("Eine Leuchte namens Downlight", exporter.GetProductDescriptionById(descriptionId, TestCatalogue.German));
            // a language without a text falls back to the catalogue's own
            Assert.Equal("A luminaire called Downlight", exporter.GetProductDescriptionById(descriptionId, 1036));

            DBA dba = new DBA(m_Path);
            dba.OpenDBConnection();
            dba.SetDataBaseStatus("DBStructure", "2.9.0.0", false);
            dba.CloseDBConnection();
            Assert.False(exporter.CheckDbVersion());
        }
    }
}
