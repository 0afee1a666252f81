/*
 * These tests cover the search table. SearchDataTable holds rows of a value per article, product
 * part and category. It selects rows, finds article ids by value and turns rows into a table with
 * one row per article. SearchTableProfile saves and loads a list of criteria and languages.
 * SearchTableManager builds the table in a catalogue on a background worker, reports through
 * OnProgressChanged and OnFinished, and reads it back. The Build helper turns that asynchronous
 * build into a blocking call, so the tests can check progress, the left-out values and the table
 * after each mode of building.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using SearchTableWorks;
using Xunit;

namespace Tests
{
    public class Part010Tests
    {
        /// <summary>
        /// Rows as the search table gives them for a language: article 1 "Alpha" with 3000 lm and picture 21,
        /// article 2 "Beta" with two lamps of 3000 and 5000 lm.
        /// </summary>
        private static SearchDataTable MakeSearchTable()
        {
            // A row's value sits in Value, NumericValue or IdValue. The cells not used in a row
            // are left null.
            DataTable rows = new DataTable();
            rows.Columns.Add("ArticleNodeId", typeof(int));
            rows.Columns.Add("ProductPart", typeof(string));
            rows.Columns.Add("Category", typeof(string));
            rows.Columns.Add("Value", typeof(string));
            rows.Columns.Add("NumericValue", typeof(double));
            rows.Columns.Add("IdValue", typeof(int));
            rows.Columns.Add("Id", typeof(int));
            rows.Rows.Add(1, "Article", "Name", "Alpha", null, null, 1);
            rows.Rows.Add(1, "Lamp", "Flux", null, 3000d, null, 11);
            rows.Rows.Add(1, "Article", "Picture", null, null, 21, 31);
            rows.Rows.Add(2, "Article", "Name", "Beta", null, null, 2);
            rows.Rows.Add(2, "Lamp", "Flux", null, 3000d, null, 12);
            rows.Rows.Add(2, "Lamp", "Flux", null, 5000d, null, 13);
            // The search table is made from the prepared rows.
            return new SearchDataTable(0, rows);
        }

        [Fact]
        public void SearchDataTableSelectsValuesAndMakesTheArticleInfoTable()
        {
            SearchDataTable table = MakeSearchTable();
            // The search table keeps every given row.
            Assert.Equal(6, table.Rows.Count);

            DataTable selected;
            Assert.Equal(QueryResult.SUCCESS, table.Select(ProductParts.Article, SearchCategories.Name, "Beta", out selected));
            Assert.Single(selected.Rows);
            Assert.Equal(2, selected.Rows[0]["ArticleNodeId"]);
            // Without a value, every Lamp Flux row is selected: one of Alpha and two of Beta.
            Assert.Equal(QueryResult.SUCCESS, table.Select(ProductParts.Lamp, SearchCategories.Flux, out selected));
            Assert.Equal(3, selected.Rows.Count);

            List<int> ids;
            // 3000 lm is in rows 11 and 12, of articles 1 and 2. 5000 lm is only in row 13, so
            // only article 2 is returned.
            Assert.Equal(QueryResult.SUCCESS, table.GetArticleNodeIdList(ProductParts.Lamp, SearchCategories.Flux, 3000d, out ids));
            Assert.Equal(new[] { 1, 2 }, ids);
            table.GetArticleNodeIdList(ProductParts.Lamp, SearchCategories.Flux, 5000d, out ids);
            Assert.Equal(new[] { 2 }, ids);

            DataTable info;
            // The info rows follow the order of the requested ids, 2 then 1. Their ids come back
            // as strings, and the columns are named part_category.
            Assert.Equal(QueryResult.SUCCESS, table.GetArticleInfoTable(new List<int> { 2, 1 }, out info));
            Assert.Equal(new object[] { "2", "1" }, new[] { info.Rows[0]["ArticleNodeId"], info.Rows[1]["ArticleNodeId"] });
            Assert.Equal("Alpha", info.Rows[1]["Article_Name"]);
            Assert.Equal("3000", info.Rows[1]["Lamp_Flux"]);
            // an id value is taken when there is neither text nor number
            Assert.Equal("21", info.Rows[1]["Article_Picture"]);
            // Beta has no Picture row, so its cell is DBNull.
            Assert.Equal(DBNull.Value, info.Rows[0]["Article_Picture"]);

            DataRow first = table.Rows[0];
            Assert.True(table.Contains(first));
            // Contains and Remove work on the rows, and one removal leaves five.
            Assert.True(table.Remove(first));
            Assert.Equal(5, table.Rows.Count);
        }

        [Fact]
        public void SearchTableProfileIsSavedAndLoaded()
        {
            // A new Guid keeps the file name from clashing with other runs.
            string fileName = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid() + ".stp");
            try
            {
                SearchTableProfile profile = new SearchTableProfile();
                profile.Languages = new List<int> { 3 };
                profile.Criteria.Add(new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Group1, SearchCategories.Name));
                profile.Criteria.Add(new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Lamp, SearchCategories.Flux));
                profile.SaveToFile(fileName, false);

                SearchTableProfile loaded = SearchTableProfile.CreateFromFile(fileName);
                Assert.Equal(profile.Criteria, loaded.Criteria);
                Assert.Equal(new[] { 3 }, loaded.Languages);
                // CreateFromBinary reads the bytes of a saved file the same way CreateFromFile
                // reads the file.
                Assert.Equal(profile.Criteria, SearchTableProfile.CreateFromBinary(File.ReadAllBytes(fileName)).Criteria);

                // With false as the second argument, saving over an existing file throws
                // IOException.
                Assert.Throws<IOException>(() => profile.SaveToFile(fileName, false));
                // saved over an old profile, the default language is added
                profile.SaveToFile(fileName, true);
                Assert.Equal(new[] { 3, 0 }, SearchTableProfile.CreateFromFile(fileName).Languages);
            }
            finally
            {
                File.Delete(fileName);
            }
            // Once the file is deleted, loading it throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => SearchTableProfile.CreateFromFile(fileName));
        }

        /// <summary>
        /// Builds the search table and waits for the end; gives the values that were left out.
        /// </summary>
        private static List<EntryError> Build(SearchTableManager manager, List<KeyValuePair<ProductParts, SearchCategories>> criteria, bool overrideExisting, bool alwaysRefill, List<int> progress)
        {
            // The handlers are added before the build starts so no event is missed, and the event
            // blocks until OnFinished sets it. The handlers are removed afterwards, so later
            // builds on the same manager don't write into this call's lists.
            using (ManualResetEvent finished = new ManualResetEvent(false))
            {
                RunWorkerCompletedEventArgs end = null;
                ProgressChangedEventHandler onProgress = delegate(object sender, ProgressChangedEventArgs e) { progress.Add(e.ProgressPercentage); };
                RunWorkerCompletedEventHandler onFinished = delegate(object sender, RunWorkerCompletedEventArgs e) { end = e; finished.Set(); };
                manager.OnProgressChanged += onProgress;
                manager.OnFinished += onFinished;
                manager.BuildSearchTableInDb(new List<int> { 0 }, criteria, overrideExisting, alwaysRefill);
                // The wait is capped at 60 s, so a build that never ends makes the test fail
                // rather than hang.
                Assert.True(finished.WaitOne(60000));
                manager.OnProgressChanged -= onProgress;
                manager.OnFinished -= onFinished;
                Assert.Null(end.Error);
                Assert.False(end.Cancelled);
                // A build that ended without error or cancelling gives the list of values it left
                // out as its result.
                return (List<EntryError>)end.Result;
            }
        }

        [Fact]
        public void SearchTableIsBuiltRefilledAndRead()
        {
            string catalogue = Part008Tests.MakeCatalogue();
            try
            {
                List<KeyValuePair<ProductParts, SearchCategories>> criteria = new List<KeyValuePair<ProductParts, SearchCategories>>
                {
                    new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Article, SearchCategories.Name),
                    new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Lamp, SearchCategories.Flux),
                    new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Article, SearchCategories.Picture),
                    new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Equipment, SearchCategories.Socket),
                };
                // The manager is disposed at the end of the block, before finally deletes the
                // catalogue.
                using (SearchTableManager manager = new SearchTableManager(catalogue, string.Empty))
                {
                    // Before the first build the table doesn't exist and holds no language.
                    Assert.False(manager.DoesTableExist("SearchTable"));
                    Assert.False(manager.IsLangIdInSearchTable(0));

                    List<int> progress = new List<int>();
                    List<EntryError> errors = Build(manager, criteria, false, false, progress);
                    // The build reports progress three times, in whole percents: 33, 66 and 100.
                    Assert.Equal(new[] { 33, 66, 100 }, progress);
                    // an equipment has no socket: left out, once for each article
                    Assert.Equal(3, errors.Count);
                    Assert.Equal(SearchCategories.Socket, errors[0].Category);
                    Assert.True(manager.DoesTableExist("SearchTable"));
                    Assert.True(manager.IsLangIdInSearchTable(0));
                    Assert.False(manager.IsLangIdInSearchTable(1));

                    SearchDataTable table = manager.GetSearchTableFromDb(0);
                    // The three criteria that have values give 9 rows. With Name alone, below,
                    // there are 3.
                    Assert.Equal(9, table.Rows.Count);
                    List<int> ids;
                    // Two articles are named "Round". Their ids serve the info query below.
                    table.GetArticleNodeIdList(ProductParts.Article, SearchCategories.Name, "Round", out ids);
                    Assert.Equal(2, ids.Count);

                    // refilled: the rows of each article are replaced, not doubled
                    Build(manager, criteria, false, true, new List<int>());
                    Assert.Equal(9, manager.GetSearchTableFromDb(0).Rows.Count);
                    // made anew with one criterion
                    Build(manager, criteria.GetRange(0, 1), true, false, new List<int>());
                    Assert.Equal(3, manager.GetSearchTableFromDb(0).Rows.Count);
                    // existing and neither made anew nor refilled: left as it is
                    progress.Clear();
                    // With the table present and neither flag set, the build does nothing and
                    // reports no progress.
                    Build(manager, criteria, false, false, progress);
                    Assert.Empty(progress);
                    Assert.Equal(3, manager.GetSearchTableFromDb(0).Rows.Count);

                    DataTable info;
                    // The unknown id 99999 gives no row, so 2 rows remain, in the requested order
                    // with ids[1] first. The columns come from the first two criteria.
                    Assert.Equal(QueryResult.SUCCESS, manager.GetArticleInfoTable(0, out info, new List<int> { ids[1], 99999, ids[0] }, false, criteria.GetRange(0, 2)));
                    Assert.Equal(new[] { "ArticleNodeId", "Article_Name", "Lamp_Flux" }, new[] { info.Columns[0].ColumnName, info.Columns[1].ColumnName, info.Columns[2].ColumnName });
                    Assert.Equal(2, info.Rows.Count);
                    Assert.Equal(ids[1], info.Rows[0]["ArticleNodeId"]);
                    Assert.Equal("Round", info.Rows[0]["Article_Name"]);
                    // Lamp_Flux is no longer in the table made anew
                    Assert.Equal(DBNull.Value, info.Rows[0]["Lamp_Flux"]);
                    // This call, with true and all four criteria, must throw ArgumentException for
                    // the list holding only the unknown id.
                    Assert.Throws<ArgumentException>(() => manager.GetArticleInfoTable(0, out info, new List<int> { 99999 }, true, criteria));
                }
            }
            finally
            {
                // The catalogue is deleted in finally, so it goes even when an assertion fails.
                File.Delete(catalogue);
            }
        }
    }
}
