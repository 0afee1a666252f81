using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Dial.Ralneren.LuminaireDataTools;
using Structure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Articles handed to Ralneren (the host stand-in) and the photometry rotation.
    /// </summary>
    public class Part007RalnerenTests
    {
        /// <summary>
        /// EULUMDAT without symmetry: C0/C90/C180/C270, gamma 0/90/180, intensities per plane as given;
        /// downward flux fraction 80 %, light output ratio 90 %.
        /// </summary>
        private static string Ldt(params int[] intensities)
        {
            StringBuilder ldt = new StringBuilder();
            foreach (object line in new object[] { "Test", 1, 0, 4, 90, 3, 90, "R1", "Spot", "SP-7", "", "",
                200, 200, 90, 180, 0, 0, 0, 0, 0, 80, 90, 1, 0, 1, 1, "LED", 1000, 3000, 80, 10,
                0.5, 0.6, 0.7, 0.8, 0.9, 0.9, 1, 1, 1, 1, 0, 90, 180, 270, 0, 90, 180 })
            {
                ldt.Append(Convert.ToString(line, System.Globalization.CultureInfo.InvariantCulture)).Append("\r\n");
            }
            foreach (int i in intensities)
            {
                ldt.Append(i).Append("\r\n");
            }
            return ldt.ToString();
        }

        [Fact]
        public void ArticleFromACatalogueArrivesInTheHostsProjectUserDatabaseAndDatabase()
        {
            string path = TestCatalogue.Create();
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            string oldRoot = HostFolders.Root;
            HostFolders.Root = Path.Combine(Path.GetTempPath(), "Part007Ralneren_" + Guid.NewGuid().ToString("N"));
            try
            {
                int id = TestCatalogue.AddArticle(dba, "Spot", "SP-7").ID;
                // an empty file cache: the photometry comes from the catalogue
                long limit = DBA.FileCacheLimit;
                DBA.FileCacheLimit = 0;
                DBA.FileCacheLimit = limit;
                Article article = dba.GetLuminaireUsingFileCache(id, TestCatalogue.German);

                ULDEngine.CreateULDAndSendToProject((object)article);
                ULDEngine.CreateULDAndSendToUserDatabase(article);
                ULDEngine.CreateULDAndSaveToDatabase(article, "ACME");

                // the article's data item (its luminaire case) with its light emitting object and LDT photometry
                foreach (string folder in new[] { HostFolders.Project, HostFolders.UserDatabase, Path.Combine(HostFolders.Database, "ACME") })
                {
                    XmlDocument uld = new XmlDocument();
                    uld.Load(Path.Combine(folder, id + ".uld"));
                    Assert.Equal(id.ToString(), uld.DocumentElement.GetAttribute("ArticleID"));
                    XmlNode dataItem = Assert.Single(uld.SelectNodes("/Product/DataItem").Cast<XmlNode>());
                    XmlNode photometry = Assert.Single(dataItem.SelectNodes("LightEmittingObj/Photometry").Cast<XmlNode>());
                    Assert.Equal(TestCatalogue.Ldt("Spot", "SP-7"), Convert.FromBase64String(photometry.InnerText));
                }
            }
            finally
            {
                dba.CloseDBConnection();
                System.IO.File.Delete(path);
                if (Directory.Exists(HostFolders.Root))
                    Directory.Delete(HostFolders.Root, true);
                HostFolders.Root = oldRoot;
            }
        }

        [Fact]
        public void WorkingPhotometricObjectRotatesByHalfATurn()
        {
            WorkingPhotometricObject photometry = new WorkingPhotometricObject(
                Encoding.ASCII.GetBytes(Ldt(100, 50, 10, 200, 60, 20, 300, 70, 30, 400, 80, 40)));
            photometry.Rotate180AroundC0C180();

            // about the C0-C180 axis: gamma turns to 180° - gamma, C90 and C270 change places, the upward
            // flux becomes the downward one; the empty file name and user get the new name and the editor
            Assert.Equal(20.0, photometry.EtaB);
            Assert.Equal(90.0, photometry.EtaA);
            string rotated = Encoding.ASCII.GetString(photometry.GetPhotometry(true, "rotated.ldt"));
            string[] lines = Ldt(10, 50, 100, 40, 80, 400, 30, 70, 300, 20, 60, 200).Split(new[] { "\r\n" }, StringSplitOptions.None);
            lines[10] = "rotated.ldt";
            lines[11] = "RalneRen Database Editor";
            lines[21] = "20";
            Assert.Equal(string.Join(Environment.NewLine, lines) + Environment.NewLine, rotated);
        }
    }
}
