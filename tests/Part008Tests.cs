using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dial.Ralneren.LuminaireDataTools;
using NewDatabaseSupport;
using SearchTableWorks;
using Structure;
using Xunit;

namespace Tests
{
    public class Part008Tests : IDisposable
    {
        private readonly string m_Catalogue = SearchCatalogue.Make();
        private readonly string m_Profile = Path.Combine(TestPaths.Root, "007_PlugIn", "SearchProfile.stp");

        public void Dispose()
        {
            System.IO.File.Delete(m_Catalogue);
        }

        [Fact]
        public void SearchTableIsBuiltAndNarrowedByTwoCriteria()
        {
            using (NewDbSupporter supporter = new NewDbSupporter(m_Catalogue, string.Empty, m_Profile))
            {
                Assert.True(supporter.CheckDbVersion());
                Assert.False(supporter.IsLanguageInSearchTable(0));
                // the progress screen builds the missing table
                Assert.True(supporter.CheckAndBuildSearchTable(false, false));
                Assert.True(supporter.IsLanguageInSearchTable(0));

                List<KeyValuePair<ProductParts, SearchCategories>> columns = SearchTableProfile.CreateFromFile(m_Profile).Criteria;
                List<int> found = null;
                using (Form form = new Form())
                {
                    SearchContainer container = new SearchContainer();
                    SearchBox family = new SearchBox(ProductParts.Group1, SearchCategories.Name, CategoryType.Text);
                    SearchBox lamps = new SearchBox(ProductParts.Equipment, SearchCategories.NrLamps, CategoryType.Numeric);
                    container.Controls.Add(family);
                    container.Controls.Add(lamps);
                    form.Controls.Add(container);
                    form.Show();
                    container.SelectionChanged += delegate(object sender, SearchContainer.SelectionChangedArgs args) { found = args.RemainingIds; };
                    container.SearchTable = supporter.GetDataBaseSearchTable(0);
                    container.FillSearchBoxes();
                    Assert.Null(found);
                    Assert.Equal(new object[] { "*", "Downlights", "Floodlights" }, new List<object>(family.Items.Cast<object>()));

                    family.SelectedItem = "Downlights";
                    Assert.Equal(2, found.Count);
                    // the other box offers what the found articles have
                    Assert.Equal(new object[] { "*", "1", "2" }, new List<object>(lamps.Items.Cast<object>()));
                    lamps.SelectedItem = "2";
                    Assert.Single(found);
                }

                DataTable result = supporter.GetResultTable(0, found, columns);
                Assert.Single(result.Rows);
                Assert.Equal("100.02", result.Rows[0]["Article_Number"]);
                Assert.Equal("Indoor", result.Rows[0]["Group2_Name"]);
                Assert.Equal("1200", result.Rows[0]["Lamp_Flux"]);
                Assert.Equal(3, supporter.GetResultTable(0, null, columns).Rows.Count);

                // an older catalogue is refused
                supporter.OpenCon();
                supporter.Dba.SetDataBaseStatus("DBStructure", "2.9.0.0", false);
                supporter.CloseCon();
                Assert.False(supporter.CheckDbVersion());
            }
        }

        [Fact]
        public void ArticleDetailsAndSendingToRalneren()
        {
            string host = HostFolders.Root;
            HostFolders.Root = Path.Combine(Path.GetTempPath(), "Part008_" + Guid.NewGuid().ToString("N"));
            try
            {
                using (NewDbSupporter supporter = new NewDbSupporter(m_Catalogue, string.Empty, m_Profile))
                {
                    Assert.True(supporter.CheckAndBuildSearchTable(false, false));
                    DataRow row = supporter.GetResultTable(0, null, SearchTableProfile.CreateFromFile(m_Profile).Criteria).Rows[1];
                    int article = (int)row["ArticleNodeId"];

                    Assert.True(supporter.GetSelectedArticle(article, 0));
                    Assert.Equal("Downlight 2x18W", supporter.SelectedArticle.GetName(0));
                    Assert.Equal("Downlight 2x18W, number 100.02", supporter.GetProductDescription(article, 0));
                    Assert.Equal(new Size(40, 30), supporter.GetProductImage(article, 0).Size);
                    Assert.Equal(new Size(120, 120), supporter.GetProductLdc(Convert.ToInt32(row["Article_LDC"]), 0, 120).Size);
                    Assert.Equal("LDT of 100.02", Encoding.ASCII.GetString(supporter.GetProductLdcFile(Convert.ToInt32(row["Article_LDC"]), 0).BinaryContent));

                    Assert.True(supporter.SendSelectedArticleToRalneren(article, 0, true));
                    Assert.True(System.IO.File.Exists(Path.Combine(HostFolders.Project, article + ".uld")));
                    Assert.True(supporter.SendSelectedArticleToRalneren(article, 0, false));
                    Assert.True(System.IO.File.Exists(Path.Combine(HostFolders.UserDatabase, article + ".uld")));

                    Assert.False(supporter.SendSelectedArticleToRalneren(99999, 0, true));
                    Assert.False(supporter.GetSelectedArticle(99999, 0));
                    Assert.Equal(string.Empty, supporter.GetProductDescription(99999, 0));
                }
            }
            finally
            {
                if (Directory.Exists(HostFolders.Root))
                    Directory.Delete(HostFolders.Root, true);
                HostFolders.Root = host;
            }
        }

        [Fact]
        public void OldColumnNamesBecomePartsAndCategories()
        {
            List<KeyValuePair<int, int>> columns = NewDbSupporter.ColumnsToEnumList("ProductText.ArticleID;ArticleNo;Family.Text;LampData.Flux;NoLamps;Article_DescriptionId", ";");
            Assert.Equal(new[]
            {
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.ID),
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.Number),
                new KeyValuePair<int, int>((int)ProductParts.Group1, (int)SearchCategories.Name),
                new KeyValuePair<int, int>((int)ProductParts.Lamp, (int)SearchCategories.Flux),
                new KeyValuePair<int, int>((int)ProductParts.Equipment, (int)SearchCategories.NrLamps),
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.DescriptionId),
            }, columns);

            Exception unknown = Assert.Throws<Exception>(() => NewDbSupporter.ColumnsToEnumList("ArticleName;Colour", ";"));
            Assert.Contains("Colour", unknown.Message);
        }
    }

    /// <summary>
    /// A new catalogue made from Database/Catalogue.sql and filled through DBA: a manufacturer and three
    /// articles in two families with picture, photometry, lamp and equipment. (Until the tests share one
    /// maker of catalogues.)
    /// </summary>
    internal static class SearchCatalogue
    {
        public static string Make()
        {
            string path = Path.Combine(Path.GetTempPath(), "Search_" + Guid.NewGuid().ToString("N") + ".dxb");
            System.IO.File.WriteAllBytes(path, new byte[0]);
            DBI schema = new DBI(path);
            schema.OpenDBConnection();
            StringBuilder statement = new StringBuilder();
            foreach (string line in System.IO.File.ReadAllLines(Path.Combine(TestPaths.Root, "Database", "Catalogue.sql")))
            {
                if (line.TrimStart().StartsWith("--"))
                    continue;
                statement.AppendLine(line);
                if (line.TrimEnd().EndsWith(";"))
                {
                    schema.ExecuteDBNonQueryRaw(statement.ToString().Trim().TrimEnd(';'), false);
                    statement.Length = 0;
                }
            }
            schema.CloseDBConnection();

            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            dba.ImportEnums(false);
            dba.ImportNodeSubTypes(false);

            ManufacturerInfo manufacturer = new ManufacturerInfo();
            manufacturer.SetName(0, "Example Lights");
            manufacturer.SetAdress(0, "Lamp Street 1, Lighttown");
            manufacturer.SetEmailAdress(0, "info@example.com");
            manufacturer.SetURL(0, "http://www.example.com");
            manufacturer.SetDescription(0, "Luminaires for inside and outside.");
            dba.SaveManufacturerInformation(manufacturer, false);

            Group downlights = SaveGroup(dba, NodeSubTypes.Group1, "Downlights");
            Group floodlights = SaveGroup(dba, NodeSubTypes.Group1, "Floodlights");
            Group indoor = SaveGroup(dba, NodeSubTypes.Group2, "Indoor");
            Group outdoor = SaveGroup(dba, NodeSubTypes.Group2, "Outdoor");
            SaveArticle(dba, "100.01", "Downlight 1x18W", downlights, indoor, "TC-D 18W", 1200, 1);
            SaveArticle(dba, "100.02", "Downlight 2x18W", downlights, indoor, "TC-D 18W", 1200, 2);
            SaveArticle(dba, "200.01", "Floodlight 150W", floodlights, outdoor, "HIT 150W", 14000, 1);
            dba.CloseDBConnection();
            return path;
        }

        private static Group SaveGroup(DBA dba, NodeSubTypes type, string name)
        {
            Group group = new Group();
            group.NodeSubType = (int)type;
            LanguageDependentInformation ldi = new LanguageDependentInformation();
            ldi.Content = name;
            ldi.DialDefined = 1;
            ldi.InformationTypeID = (int)LanguageDependentInfoTypes.Name;
            NumberedObject no = new NumberedObject();
            no.Content = ldi;
            group.ContentList.Add(no);
            group.ID = dba.SaveGroup(group, true);
            group.LinkOnly = true;
            return group;
        }

        private static void SaveArticle(DBA dba, string number, string name, Group family, Group assortment, string lampName, double flux, int lamps)
        {
            Article article = new Article(number);
            article.Manufacturer = "Example Lights";
            article.SetName(0, name);
            article.SetNumber(0, number);
            article.SetDescription(0, name + ", number " + number);
            article.Groups.Add(family);
            article.Groups.Add(assortment);
            using (Bitmap bitmap = new Bitmap(40, 30))
            using (MemoryStream png = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.SteelBlue);
                bitmap.Save(png, ImageFormat.Png);
                Structure.File picture = new Structure.File(png.ToArray());
                picture.FileName = number + ".png";
                picture.FileCategory = (int)FileCategories.Picture;
                article.Picture = picture;
            }
            article.Geometries.Add(new Geometry { NodeSubType = (int)NodeSubTypes.LuminaireCase, SizeX = 200, SizeY = 200, SizeZ = 80 });
            GeometryCombi leoCombi = new GeometryCombi();
            PhotometricGeometry les = new PhotometricGeometry();
            Structure.File ldc = new Structure.File(Encoding.ASCII.GetBytes("LDT of " + number));
            ldc.FileName = number + ".ldt";
            ldc.FileCategory = (int)FileCategories.LDC;
            les.LDC = ldc;
            leoCombi.Geometries.Add(les);
            GeometryCombi lampCombi = new GeometryCombi();
            lampCombi.Geometries.Add(new Equipment(-1, lamps, 18 * lamps));
            LampGeometry lamp = new LampGeometry();
            lamp.SetName(0, lampName);
            lampCombi.Geometries.Add(lamp);
            leoCombi.GeometryCombis.Add(lampCombi);
            article.GeometryCombis.Add(leoCombi);
            dba.SaveSimpleLuminaire(article, true);

            // the lamp's data, as the lamp editor links it to the lamp's node
            LampDataObj data = new LampDataObj();
            data.Flux = flux;
            data.ID = dba.GetNextFreeID(TableNames.LampData.ToString(), false);
            dba.SaveLampData(data);
            dba.CreateLink(lamp.ID, TableNames.Node, data.ID, TableNames.LampData);
        }
    }
}
