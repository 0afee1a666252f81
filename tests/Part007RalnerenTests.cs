using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Dial.Ralneren.LuminaireDataTools;
using Structure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Articles handed to Ralneren (the host stand-in), the photometry rotation and the LDC picture.
    /// </summary>
    public class Part007RalnerenTests
    {
        /// <summary>
        /// EULUMDAT without symmetry: C0/C90/C180/C270, gamma 0/90/180, intensities per plane as given;
        /// downward flux fraction 80 %, light output ratio 90 %.
        /// </summary>
        private static string Ldt(string name, params int[] intensities)
        {
            StringBuilder ldt = new StringBuilder();
            foreach (object line in new object[] { "Test", 1, 0, 4, 90, 3, 90, "R1", name, name, "", "",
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

        /// <summary>
        /// A light emitting object's combination: the surface with its LDC and an equipment with a lamp.
        /// </summary>
        private static GeometryCombi LeoCombi(string ldt)
        {
            GeometryCombi leoCombi = new GeometryCombi();
            PhotometricGeometry les = new PhotometricGeometry();
            les.LDC = new Structure.File(Encoding.ASCII.GetBytes(ldt)) { FileName = "lum.ldt" };
            leoCombi.Geometries.Add(les);
            GeometryCombi lampCombi = new GeometryCombi();
            lampCombi.Geometries.Add(new Equipment(3, 1, 18));
            lampCombi.Geometries.Add(new LampGeometry());
            leoCombi.GeometryCombis.Add(lampCombi);
            return leoCombi;
        }

        [Fact]
        public void ArticleArrivesInTheHostsProjectUserDatabaseAndDatabase()
        {
            // two data items: the luminaire case with its light emitting object, and a second part with its own
            string ldtCase = Ldt("case", 100, 50, 10, 200, 60, 20, 300, 70, 30, 400, 80, 40);
            string ldtSpot = Ldt("spot", 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2);
            Article article = new Article(77, "DL-77");
            article.Geometries.Add(new Geometry { NodeSubType = (int)NodeSubTypes.LuminaireCase, SortNo = 0 });
            article.GeometryCombis.Add(LeoCombi(ldtCase));
            GeometryCombi spot = new GeometryCombi();
            spot.Geometries.Add(new Geometry { NodeSubType = (int)NodeSubTypes.LuminaireCase, SortNo = 1 });
            spot.GeometryCombis.Add(LeoCombi(ldtSpot));
            article.GeometryCombis.Add(spot);

            string oldRoot = HostFolders.Root;
            HostFolders.Root = Path.Combine(Path.GetTempPath(), "Part007Ralneren_" + Guid.NewGuid().ToString("N"));
            try
            {
                ULDEngine.CreateULDAndSendToProject((object)article);
                ULDEngine.CreateULDAndSendToUserDatabase(article);
                ULDEngine.CreateULDAndSaveToDatabase(article, "ACME");

                foreach (string folder in new[] { HostFolders.Project, HostFolders.UserDatabase, Path.Combine(HostFolders.Database, "ACME") })
                {
                    XmlDocument uld = new XmlDocument();
                    uld.Load(Path.Combine(folder, "77.uld"));
                    Assert.Equal("77", uld.DocumentElement.GetAttribute("ArticleID"));
                    XmlNodeList dataItems = uld.SelectNodes("/Product/DataItem");
                    Assert.Equal(2, dataItems.Count);
                    Assert.Equal(new[] { ldtCase, ldtSpot }, new[] { Photometry(dataItems[0]), Photometry(dataItems[1]) });
                }
            }
            finally
            {
                if (Directory.Exists(HostFolders.Root))
                    Directory.Delete(HostFolders.Root, true);
                HostFolders.Root = oldRoot;
            }
        }

        private static string Photometry(XmlNode dataItem)
        {
            XmlNodeList photometries = dataItem.SelectNodes("LightEmittingObj/Photometry");
            Assert.Equal(1, photometries.Count);
            return Encoding.ASCII.GetString(Convert.FromBase64String(photometries[0].InnerText));
        }

        [Fact]
        public void WorkingPhotometricObjectRotatesByHalfATurn()
        {
            WorkingPhotometricObject photometry = new WorkingPhotometricObject(
                Encoding.ASCII.GetBytes(Ldt("", 100, 50, 10, 200, 60, 20, 300, 70, 30, 400, 80, 40)));
            photometry.Rotate180AroundC0C180();

            // about the C0-C180 axis: gamma turns to 180° - gamma, C90 and C270 change places, the upward
            // flux becomes the downward one; the empty file name and user get the new name and the editor
            Assert.Equal(20.0, photometry.EtaB);
            Assert.Equal(90.0, photometry.EtaA);
            string rotated = Encoding.ASCII.GetString(photometry.GetPhotometry(true, "rotated.ldt"));
            string[] lines = Ldt("", 10, 50, 100, 40, 80, 400, 30, 70, 300, 20, 60, 200).Split(new[] { "\r\n" }, StringSplitOptions.None);
            lines[10] = "rotated.ldt";
            lines[11] = "RalneRen Database Editor";
            lines[21] = "20";
            Assert.Equal(string.Join(Environment.NewLine, lines) + Environment.NewLine, rotated);
        }

        [Fact]
        public void LdcImageHasTheAskedWidth()
        {
            using (Image picture = Helper.GetLdcImage(Encoding.ASCII.GetBytes(Ldt("ldc", 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1)), 120))
            {
                Assert.Equal(new Size(120, 120), picture.Size);
            }
        }
    }
}
