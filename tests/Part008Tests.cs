/*
 * Builds a fresh catalogue with three articles in two families, then drives NewDbSupporter through
 * its search workflow. The steps are the version check, building the search table for language 0,
 * narrowing it with two SearchBox controls on a shown form, and reading the result table. A second
 * test shows article details and sends an article to Ralneren's project and user database folders.
 * xUnit creates a new instance for each test, so each test gets its own catalogue file, which
 * Dispose deletes. A last test maps old column names to part and category pairs and expects an
 * unknown name to be refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Runs once per test, because xUnit constructs the class again for every test method.
        /// </summary>
        private readonly string m_Catalogue = MakeCatalogue();
        /// <summary>
        /// The search profile is read from the test data folder, and its criteria decide which
        /// columns GetResultTable returns.
        /// </summary>
        private readonly string m_Profile = Path.Combine(TestPaths.Root, "007_PlugIn", "SearchProfile.stp");

        public void Dispose()
        {
            System.IO.File.Delete(m_Catalogue);
        }

        /// <summary>
        /// A new catalogue of the manufacturer ACME with three articles: "Round" 100.01 and "Square" 100.02 of the
        /// family Downlights, "Round" 200.01 of the family Spots
        /// </summary>
        public static string MakeCatalogue()
        {
            string path = TestCatalogue.Create();
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            // Manufacturer texts are set for language 0, the language the tests later search in.
            ManufacturerInfo manufacturer = new ManufacturerInfo();
            manufacturer.SetName(0, "ACME Lighting");
            manufacturer.SetAdress(0, "1 Lamp Street, Lighttown");
            manufacturer.SetEmailAdress(0, "info@acme.example");
            manufacturer.SetURL(0, "http://www.acme.example");
            manufacturer.SetDescription(0, "Luminaires for inside and outside.");
            manufacturer.SetLogo(0, TestCatalogue.MakeFile(TestCatalogue.Png(Color.Orange), "logo.png", NodeSubTypes.PictureManufacturerLogo, FileCategories.Picture));
            dba.SaveManufacturerInformation(manufacturer, false);
            int downlights = TestCatalogue.AddGroup(dba, "Downlights");
            int spots = TestCatalogue.AddGroup(dba, "Spots");
            TestCatalogue.AddArticle(dba, "Round", "100.01", downlights);
            TestCatalogue.AddArticle(dba, "Square", "100.02", downlights);
            TestCatalogue.AddArticle(dba, "Round", "200.01", spots);
            // Closing here leaves the catalogue free for the supporter, which opens its own
            // connections through OpenCon and CloseCon.
            dba.CloseDBConnection();
            return path;
        }

        [Fact]
        public void SearchTableIsBuiltAndNarrowedByTwoCriteria()
        {
            using (NewDbSupporter supporter = new NewDbSupporter(m_Catalogue, string.Empty, m_Profile))
            {
                // A new catalogue passes the version check, and the same check must fail after the
                // status is lowered at the end of this test.
                Assert.True(supporter.CheckDbVersion());
                // Language 0 has no rows yet, so the table must be built before any search.
                Assert.False(supporter.IsLanguageInSearchTable(0));
                // the progress screen builds the missing table
                Assert.True(supporter.CheckAndBuildSearchTable(false, false));
                Assert.True(supporter.IsLanguageInSearchTable(0));

                // The criteria are kept so that GetResultTable can use them after the form is
                // closed.
                List<KeyValuePair<ProductParts, SearchCategories>> columns = SearchTableProfile.CreateFromFile(m_Profile).Criteria;
                // found stays null until the container raises SelectionChanged, so it also shows
                // whether any event has fired.
                List<int> found = null;
                using (Form form = new Form())
                {
                    SearchContainer container = new SearchContainer();
                    SearchBox family = new SearchBox(ProductParts.Group1, SearchCategories.Name, CategoryType.Text);
                    SearchBox names = new SearchBox(ProductParts.Article, SearchCategories.Name, CategoryType.Text);
                    container.Controls.Add(family);
                    container.Controls.Add(names);
                    form.Controls.Add(container);
                    // Showing the form creates the window handles of the boxes before they are
                    // filled and selected.
                    form.Show();
                    // The handler is attached before the table is assigned and the boxes filled,
                    // and the null check below shows that filling raises no selection event.
                    container.SelectionChanged += delegate(object sender, SearchContainer.SelectionChangedArgs args) { found = args.RemainingIds; };
                    container.SearchTable = supporter.GetDataBaseSearchTable(0);
                    container.FillSearchBoxes();
                    Assert.Null(found);
                    // The first item is the wildcard, followed by the two family names.
                    Assert.Equal(new object[] { "*", "Downlights", "Spots" }, family.Items.Cast<object>());

                    // Choosing Downlights leaves its two articles, 100.01 and 100.02.
                    family.SelectedItem = "Downlights";
                    Assert.Equal(2, found.Count);
                    // the other box offers what the found articles have
                    Assert.Equal(new object[] { "*", "Round", "Square" }, names.Items.Cast<object>());
                    // Round then narrows within Downlights to 100.01 alone; the Spots article
                    // 200.01 of the same name stays out.
                    names.SelectedItem = "Round";
                    Assert.Single(found);
                }

                // found holds the one remaining id, so the result table has a single row carrying
                // the profile's columns.
                DataTable result = supporter.GetResultTable(0, found, columns);
                Assert.Single(result.Rows);
                Assert.Equal("100.01", result.Rows[0]["Article_Number"]);
                Assert.Equal("Round lamp", result.Rows[0]["Lamp_Name"]);
                // Lamp_Flux is compared with a string, so the table holds the flux as text, not as
                // a number.
                Assert.Equal("1000", result.Rows[0]["Lamp_Flux"]);
                // A null id list means no filtering, so all three articles come back.
                Assert.Equal(3, supporter.GetResultTable(0, null, columns).Rows.Count);

                // an older catalogue is refused
                supporter.OpenCon();
                // The supporter's own Dba writes a lower structure version between OpenCon and
                // CloseCon, so the next check must fail.
                supporter.Dba.SetDataBaseStatus("DBStructure", "2.9.0.0", false);
                supporter.CloseCon();
                Assert.False(supporter.CheckDbVersion());
            }
        }

        [Fact]
        public void ArticleDetailsAndSendingToRalneren()
        {
            // HostFolders.Root points to a unique temporary folder so the .uld files land there,
            // and the finally block restores the old value.
            string host = HostFolders.Root;
            HostFolders.Root = Path.Combine(Path.GetTempPath(), "Part008_" + Guid.NewGuid().ToString("N"));
            try
            {
                using (NewDbSupporter supporter = new NewDbSupporter(m_Catalogue, string.Empty, m_Profile))
                {
                    Assert.True(supporter.CheckAndBuildSearchTable(false, false));
                    // Row 1 is the second article of the unfiltered table, which the assertions
                    // below expect to be Square.
                    DataRow row = supporter.GetResultTable(0, null, SearchTableProfile.CreateFromFile(m_Profile).Criteria).Rows[1];
                    int article = (int)row["ArticleNodeId"];

                    // GetSelectedArticle loads the article into SelectedArticle, which the next
                    // line reads.
                    Assert.True(supporter.GetSelectedArticle(article, 0));
                    Assert.Equal("Square", supporter.SelectedArticle.GetName(0));
                    Assert.Equal("A luminaire called Square", supporter.GetProductDescription(article, 0));
                    // The product image is expected at its stored 4 by 3 size, while the LDC
                    // picture takes the asked 120.
                    Assert.Equal(new Size(4, 3), supporter.GetProductImage(article, 0).Size);
                    Assert.Equal(new Size(120, 120), supporter.GetProductLdc(Convert.ToInt32(row["Article_LDC"]), 0, 120).Size);
                    Assert.Equal("100.02.ldt", supporter.GetProductLdcFile(Convert.ToInt32(row["Article_LDC"]), 0).FileName);

                    // true sends to the project folder and false to the user database folder, as
                    // the file check after each call shows; each file is named by the article id.
                    Assert.True(supporter.SendSelectedArticleToRalneren(article, 0, true));
                    Assert.True(System.IO.File.Exists(Path.Combine(HostFolders.Project, article + ".uld")));
                    Assert.True(supporter.SendSelectedArticleToRalneren(article, 0, false));
                    Assert.True(System.IO.File.Exists(Path.Combine(HostFolders.UserDatabase, article + ".uld")));

                    // An unknown id gives false or an empty string rather than an exception.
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
            // Names with and without a dotted prefix are both accepted. For example, Family.Text
            // becomes Group1 with Name and NoLamps becomes Equipment with NrLamps. The pairs come
            // back as ints in the input order.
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

            // The whole call fails with a plain Exception, and its message must name Colour, the
            // entry that cannot be mapped.
            Exception unknown = Assert.Throws<Exception>(() => NewDbSupporter.ColumnsToEnumList("ArticleName;Colour", ";"));
            Assert.Contains("Colour", unknown.Message);
        }
    }
}
