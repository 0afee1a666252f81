/*
 * Unit tests for code that needs no catalogue: matrix and vector math, the surface fit check, the
 * content and object caches, model classes, ULD export, licence key checks and the
 * NumericUpDownSave control. Each fact builds its own objects. Only the ULD test touches the disk,
 * and it deletes its temp file in a finally block.
 */
using System;
using System.IO;
using Structure;
using Xunit;
using Vector3D = Structure.GeometricUtilities.Vector3D;
using Matrix44 = Structure.GeometricUtilities.Matrix44;

namespace Tests
{
    public class Part011Tests
    {
        #region Geometry

        [Fact]
        public void RotationsAndInverseOfMatrix44()
        {
            Matrix44 rotZ = new Matrix44();
            rotZ.SetRotz(Math.PI / 2);
            // A quarter turn about Z maps the X axis onto the Y axis. The 1e-9 tolerance absorbs
            // floating point error.
            Assert.True(Vector3D.ApproxEqual(rotZ * Vector3D.XAxis, Vector3D.YAxis, 1e-9));

            // rotation about an axis through (1,0,0): the origin goes to (1,-1,0)
            Matrix44 arb = new Matrix44();
            // The first vector is a point on the axis, the second its direction.
            arb.SetArbRot(new Vector3D(1, 0, 0), Vector3D.ZAxis, Math.PI / 2);
            Assert.True(Vector3D.ApproxEqual(arb * Vector3D.Zero, new Vector3D(1, -1, 0), 1e-9));

            Matrix44 m = new Matrix44();
            m.SetRotZRXRY(0.3, 0.2, 0.1);
            Matrix44 t = new Matrix44();
            t.SetTranslation(5, -2, 7);
            Matrix44 product = t * m;
            // The inverse is taken on a copy built from product. Applying product and then the
            // inverse must return p within 1e-9.
            Matrix44 inverse = new Matrix44(product);
            inverse.Inv();
            Vector3D p = new Vector3D(3, 4, 5);
            Assert.True(Vector3D.ApproxEqual(inverse * (product * p), p, 1e-9));

            Assert.Equal(Vector3D.ZAxis, Vector3D.CrossProduct(Vector3D.XAxis, Vector3D.YAxis));
            // The 3-4-5 triangle: the length of (3, 4, 0) is 5, compared to 9 decimal places.
            Assert.Equal(5d, new Vector3D(3, 4, 0).GetLength(), 9);
        }

        /// <summary>
        /// Builds a flat surface (SizeZ 0) of sizeX by sizeY, shifted posX along X and 10 along Z,
        /// and turned rotZ about Z.
        /// </summary>
        private static LEO MakeLeo(double sizeX, double sizeY, double posX, double rotZ)
        {
            LEO leo = new LEO();
            leo.LightEmittingSurface.SizeX = sizeX;
            leo.LightEmittingSurface.SizeY = sizeY;
            leo.LightEmittingSurface.SizeZ = 0;
            leo.LightEmittingSurface.ModX = new GeometryModification { Displacement = posX };
            leo.LightEmittingSurface.ModZ = new GeometryModification { Displacement = 10, BasicAngle = rotZ };
            return leo;
        }

        [Fact]
        public void DoesLeoFitIntoDataItem()
        {
            DataItem item = new DataItem();
            // The case is 1000 long, 100 wide and 50 high.
            item.Geo = new Geometry { SizeX = 1000, SizeY = 100, SizeZ = 50 };

            // An unshifted, unturned 800 x 80 surface fits inside the case.
            Assert.True(GeometricUtilities.DoesLeoFitIntoDataItem(MakeLeo(800, 80, 0, 0), item));
            // moved out at the end of the case
            Assert.False(GeometricUtilities.DoesLeoFitIntoDataItem(MakeLeo(800, 80, 400, 0), item));
            // turned across the narrow case
            Assert.False(GeometricUtilities.DoesLeoFitIntoDataItem(MakeLeo(800, 80, 0, 90), item));

            // The overload takes sizes and placement as plain numbers. Changing only the ninth
            // argument from 0 to 90 turns the same 800 x 80 surface so that it no longer fits.
            Assert.True(GeometricUtilities.DoesLeoFitIntoDataItem(1000, 100, 50, 0, 0, 0, 0, 0, 0, 800, 80, Planes.XY));
            Assert.False(GeometricUtilities.DoesLeoFitIntoDataItem(1000, 100, 50, 0, 0, 0, 0, 0, 90, 800, 80, Planes.XY));
        }

        #endregion

        #region Caches

        [Fact]
        public void ContentCacheRemovesTheLeastRecentlyUsedContent()
        {
            ContentCache cache = new ContentCache();
            // Limit 10 bytes. Two 4-byte items use 8. Reading "a" makes "b" the least recently
            // used, so adding "c" (12 > 10) evicts "b" and the size is 8 again.
            cache.Limit = 10;
            Assert.True(cache.Add("a", new byte[4]));
            Assert.True(cache.Add("b", new byte[4]));
            cache.GetItem("a");
            Assert.True(cache.Add("c", new byte[4]));
            Assert.True(cache.ContainsKey("a") && cache.ContainsKey("c"));
            Assert.False(cache.ContainsKey("b"));
            Assert.Equal(8, cache.CurrentSize);

            // An 11-byte item is larger than the whole limit and is refused.
            Assert.False(cache.Add("big", new byte[11]));
            // Lowering the limit to 4 evicts down to one item and keeps "c".
            cache.Limit = 4;
            Assert.Equal(4, cache.CurrentSize);
            Assert.True(cache.ContainsKey("c"));
        }

        /// <summary>
        /// Item 2 is read twice and then item 1 once. FIFO drops 1 as the oldest, LRU drops 2
        /// because 1 was read last, and LFU drops 1 because it was read fewer times.
        /// </summary>
        [Theory]
        [InlineData(DBA.CacheStrategy.FIFO, 1)]
        [InlineData(DBA.CacheStrategy.LRU, 2)]
        [InlineData(DBA.CacheStrategy.LFU, 1)]
        public void ObjectCacheEvictsByStrategy(DBA.CacheStrategy strategy, int evicted)
        {
            ObjectCache cache = new ObjectCache();
            cache.CacheStrategy = strategy;
            cache.Limit = 2;
            cache.Add(1, "one");
            cache.Add(2, "two");
            cache.GetItem(2);
            cache.GetItem(2);
            cache.GetItem(1);
            Assert.True(cache.Add(3, "three"));
            Assert.Equal(2, cache.ItemCount);
            Assert.False(cache.ContainsKey(evicted));
            Assert.Equal("three", cache.GetItem(3));
        }

        [Fact]
        public void ObjectCacheRandomStrategyKeepsTheLimit()
        {
            ObjectCache cache = new ObjectCache();
            cache.CacheStrategy = DBA.CacheStrategy.Random;
            cache.Limit = 2;
            for (int i = 0; i < 5; i++)
            {
                // Every add succeeds while eviction keeps two items; the newest key, 4, is present
                // and adding it again returns false.
                Assert.True(cache.Add(i, i));
            }
            Assert.Equal(2, cache.ItemCount);
            Assert.True(cache.ContainsKey(4));
            Assert.False(cache.Add(4, "again"));
        }

        #endregion

        #region Model

        [Fact]
        public void ArticleCloneCarriesItsLanguageDependentTexts()
        {
            Article article = new Article(7, "DL-100");
            article.SetName(0, "Downlight");
            article.SetName(1031, "Einbauleuchte");
            article.SetNumber(0, "100.01");
            article.Files.Add(new Structure.File(new byte[] { 1, 2, 3 }) { FileName = "dl.ldt" });

            Article clone = (Article)article.Clone();
            // Changing the clone's 1031 text leaves the original's untouched. A language with no
            // text returns an empty string.
            clone.SetName(1031, "Deckenleuchte");

            Assert.Equal("Downlight", clone.GetName(0));
            Assert.Equal("Deckenleuchte", clone.GetName(1031));
            Assert.Equal("Einbauleuchte", article.GetName(1031));
            Assert.Equal("100.01", clone.GetNumber(0));
            Assert.Equal(string.Empty, clone.GetName(1036));
            Assert.Equal("DL-100", clone.InternalIdentifier);
            Assert.Equal(article.Files[0].Checksum, clone.Files[0].Checksum);
            Assert.Equal((int)NodeTypes.Article, clone.NodeType);
        }

        [Fact]
        public void EquipmentCheckNeedsLampsAndLoad()
        {
            // Check fails when either the second argument (lamp count) or the third (load) is 0.
            // ToString renders 2 and 58 as "2x Lamp (58W)".
            Assert.True(new Equipment(1, 2, 58).Check());
            Assert.False(new Equipment(1, 0, 58).Check());
            Assert.False(new Equipment(1, 2, 0).Check());
            Assert.Equal("2x Lamp (58W)", new Equipment(1, 2, 58).ToString());
        }

        [Fact]
        public void ComplexULDCarriesTheArticlesPhotometry()
        {
            // A case geometry plus a combination holding a surface with photometry, and a nested
            // combination with equipment and a lamp.
            Article article = new Article(42, "DL-42");
            article.Geometries.Add(new Geometry { NodeSubType = (int)NodeSubTypes.LuminaireCase, SizeX = 100, SizeY = 100, SizeZ = 20 });
            GeometryCombi leoCombi = new GeometryCombi();
            PhotometricGeometry les = new PhotometricGeometry();
            les.LDC = new Structure.File(System.Text.Encoding.ASCII.GetBytes("photometry of DL-42")) { FileName = "dl42.ldt" };
            leoCombi.Geometries.Add(les);
            GeometryCombi lampCombi = new GeometryCombi();
            lampCombi.Geometries.Add(new Equipment(3, 1, 18));
            lampCombi.Geometries.Add(new LampGeometry());
            leoCombi.GeometryCombis.Add(lampCombi);
            article.GeometryCombis.Add(leoCombi);

            string fileName = Path.Combine(Path.GetTempPath(), "Part011_" + Guid.NewGuid().ToString("N") + ".uld");
            try
            {
                // The written ULD must carry the article ID as an attribute and the photometry
                // bytes in Base64.
                ULDEngine.CreateULDAndSaveToFile(article, fileName);
                string uld = System.IO.File.ReadAllText(fileName);
                Assert.Contains("ArticleID=\"42\"", uld);
                Assert.Contains(Convert.ToBase64String(les.LDC.BinaryContent), uld);
            }
            finally
            {
                System.IO.File.Delete(fileName);
            }

            // an article without data items gives no product
            Assert.False(ULDEngine.TestULD(new Article(43, "empty")));
        }

        #endregion

        #region Licence and controls

        [Fact]
        public void ToolLicenseRefusesKeys()
        {
            // A key of the expected dash-separated shape that is not valid is refused by every
            // query: it is not valid, has no feature, reports INVALID as licensee and has no
            // languages.
            string forged = "ACME-1FF-1-1-FFFFFFF-" + new string('A', 1024);
            Assert.False(ToolLicense.IsValidLicense(forged));
            Assert.False(ToolLicense.HasLicenseFeature(forged, LicenseFeatures1.AdditionalFiles));
            Assert.Equal("INVALID", ToolLicense.GetLicensee(forged));
            Assert.Empty(ToolLicense.GetLicenseLanguages(forged));
            Assert.False(ToolLicense.IsValidLicense("no key at all"));
        }

        [Fact]
        public void NumericUpDownSaveModes()
        {
            using (NumericUpDownSave upDown = new NumericUpDownSave())
            {
                upDown.Minimum = 0;
                upDown.Maximum = 360;
                upDown.DefaultValue = 90;

                // BestFit clamps 400 to the Maximum of 360.
                upDown.UpDownType = UpDownType.BestFit;
                upDown.Value = 400;
                Assert.Equal(360m, upDown.Value);

                // Rotation wraps around the range: 400 becomes 40 (400 - 360) and -30 becomes 330
                // (-30 + 360).
                upDown.UpDownType = UpDownType.Rotation;
                upDown.Value = 400;
                Assert.Equal(40m, upDown.Value);
                upDown.Value = -30;
                Assert.Equal(330m, upDown.Value);

                // UseDefaultValue keeps values in range and replaces out-of-range ones with
                // DefaultValue 90.
                upDown.UpDownType = UpDownType.UseDefaultValue;
                upDown.Value = 12;
                Assert.Equal(12m, upDown.Value);
                upDown.Value = 400;
                Assert.Equal(90m, upDown.Value);

                // Lowering Maximum below DefaultValue pulls the default down to 45.
                upDown.Maximum = 45;
                Assert.Equal(45m, upDown.DefaultValue);
            }
        }

        #endregion
    }
}
