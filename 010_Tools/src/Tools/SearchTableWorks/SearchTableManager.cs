/*
 * BuildSearchTableInDb stores the override and refill flags, starts a fresh error list and runs
 * Worker_DoWork on a background worker. Worker_DoWork opens the catalogue twice, as a DBA for
 * reading articles and as a DBI for the search table. It creates or drops the table as the flags
 * require, then for each language and article reads the values through ReadEntries and GetValues
 * and writes them with WriteEntries in one transaction per pair. The worker's progress and
 * completion are forwarded unchanged, with the manager as sender, through OnProgressChanged and
 * OnFinished. The query methods each open their own DBI connection, run their query and close it
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using Dial.Data.OleDatabases;
using Structure;

namespace SearchTableWorks
{
    /// <summary>
    /// Builds the search table of a catalogue in the background and reads it. The table holds one row for each
    /// value of an article in a language: the product part and search category it belongs to, the value as text,
    /// number or id, and the id of the node it was taken from.
    /// </summary>
    public class SearchTableManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// Every statement in this class concatenates this name, so CREATE, DROP, DELETE, INSERT
        /// and the queries all address the same table.
        /// </summary>
        private const string c_SearchTableName = "SearchTable";

        private readonly string m_DatabaseFileName;
        private readonly string m_DatabasePassword;
        private readonly BackgroundWorker m_Worker;
        /// <summary>
        /// Filled by ReadEntries on the worker thread when nagMode is false. Each build replaces it
        /// with a new list, and Worker_DoWork hands that same list out as its result, so OnFinished
        /// gets only the errors of its own build.
        /// </summary>
        private List<EntryError> m_Errors = new List<EntryError>();
        /// <summary>
        /// Both flags are written by BuildSearchTableInDb before the worker starts and read on the
        /// worker thread by Worker_DoWork and WriteEntries.
        /// </summary>
        private bool m_OverrideExisting;
        private bool m_AlwaysRefill;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Raised while the search table is built, with the share of the work done in percent
        /// </summary>
        public event ProgressChangedEventHandler OnProgressChanged;

        /// <summary>
        /// Raised when building the search table has ended, was cancelled or failed; a build that ended
        /// gives the list of <see cref="EntryError"/>s of the values left out as its result
        /// </summary>
        public event RunWorkerCompletedEventHandler OnFinished;

        #endregion // Events

        /// <summary>
        /// A manager of the search table of the given catalogue
        /// </summary>
        /// <param name="dbPath">the catalogue file</param>
        /// <param name="dbPass">the catalogue's password</param>
        public SearchTableManager(string dbPath, string dbPass)
        {
            m_DatabaseFileName = dbPath;
            m_DatabasePassword = dbPass;
            m_Worker = new BackgroundWorker();
            // Progress reporting and cancellation are enabled because Worker_DoWork calls
            // ReportProgress and checks CancellationPending, and Dispose calls CancelAsync.
            m_Worker.WorkerReportsProgress = true;
            m_Worker.WorkerSupportsCancellation = true;
            m_Worker.DoWork += Worker_DoWork;
            m_Worker.ProgressChanged += Worker_ProgressChanged;
            m_Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        #region Build

        /// <summary>
        /// Starts building the search table for all articles of the catalogue in the background
        /// </summary>
        /// <param name="languages">the languages to write the values in</param>
        /// <param name="criteria">the product parts and categories to write</param>
        /// <param name="overrideExisting">if true, an existing search table is erased and made anew</param>
        /// <param name="alwaysRefill">if true, the table is filled even when it already exists: the rows of
        /// each article and language built replace the ones it had</param>
        public void BuildSearchTableInDb(IEnumerable<int> languages, List<KeyValuePair<ProductParts, SearchCategories>> criteria, bool overrideExisting, bool alwaysRefill)
        {
            m_OverrideExisting = overrideExisting;
            m_AlwaysRefill = alwaysRefill;
            m_Errors = new List<EntryError>();
            // RunWorkerAsync throws while an earlier build still runs, so a caller has to wait for
            // OnFinished before starting another build.
            m_Worker.RunWorkerAsync(new BwArgument(null, criteria, languages, false));
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BwArgument argument = (BwArgument)e.Argument;
            // The result is set first, so the error list is the result both on the early return
            // below and at the normal end. After e.Cancel is set, reading Result in the completion
            // handler throws instead.
            e.Result = m_Errors;
            // Articles are read through a DBA made from the file name alone, while the search
            // table is written through a DBI that also gets the password. Both stay open for the
            // whole build and are closed in the finally below, also on cancel or exception.
            DBA dba = new DBA(m_DatabaseFileName);
            StructureCacheSettings.SetDbaCache(dba);
            DBI searchTable = new DBI(m_DatabaseFileName, m_DatabasePassword);

            dba.OpenDBConnection();
            searchTable.OpenDBConnection();
            try
            {
                bool exists = TableExists(searchTable, c_SearchTableName);
                // When the table exists and neither flag is set, nothing is built and OnFinished
                // receives an empty error list.
                if (exists && !m_OverrideExisting && !m_AlwaysRefill)
                {
                    return;
                }
                // Only overrideExisting drops the table; resetting exists lets the CREATE below
                // make it anew. With alwaysRefill alone, the table is kept and WriteEntries
                // replaces its rows article by article.
                if (exists && m_OverrideExisting)
                {
                    searchTable.ExecuteDBNonQueryRaw("DROP TABLE " + c_SearchTableName, false);
                    exists = false;
                }
                if (!exists)
                {
                    // The column order matches the INSERT in WriteEntries. Value is bracketed in
                    // both statements, and the ID column receives the [Parent:] parameter.
                    searchTable.ExecuteDBNonQueryRaw("CREATE TABLE " + c_SearchTableName + " (ArticleNodeID LONG, LanguageID LONG, ProductPart TEXT(50), Category TEXT(50), [Value] MEMO, NumericValue DOUBLE, IdValue LONG, ID LONG)", false);
                }

                // A null id list means every article of the catalogue's luminaire table.
                List<int> articleIds = argument.IDList ?? GetArticleIds(dba);
                List<int> languageIds = new List<int>(argument.LangIdList);
                // all counts article-language pairs, for example 40 articles in 2 languages give
                // 80 steps. With no articles or no languages it is 0, and the loops never reach
                // the division below.
                int all = articleIds.Count * languageIds.Count;
                int done = 0;

                foreach (int langId in languageIds)
                {
                    foreach (int articleId in articleIds)
                    {
                        // Cancellation is checked once per pair, so a pair already being read and
                        // written finishes first.
                        if (m_Worker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Each pair is read and then written in its own transaction. An exception
                        // from either step ends the build, but pairs written earlier stay in the
                        // table.
                        List<SearchTableEntry> entries = ReadEntries(dba, articleId, langId, argument.InfoList, argument.NagMode);
                        WriteEntries(searchTable, articleId, langId, entries);

                        done++;
                        // Integer percent: after 3 of 8 steps, 3 * 100 / 8 gives 37; the last step
                        // always gives 100.
                        m_Worker.ReportProgress(done * 100 / all);
                    }
                }
            }
            finally
            {
                // The search table connection closes before the article connection, in the same
                // way on normal end, early return, cancel and exception.
                searchTable.CloseDBConnection();
                dba.CloseDBConnection();
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Nothing is raised when no handler is attached or when Dispose has cleared the
            // handlers; the sender passed on is the manager, not the worker.
            if (OnProgressChanged != null)
            {
                OnProgressChanged(this, e);
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnFinished != null)
            {
                OnFinished(this, e);
            }
        }

        /// <summary>
        /// The ids of all articles of the catalogue
        /// </summary>
        private static List<int> GetArticleIds(DBA dba)
        {
            List<int> ids = new List<int>();
            // An id repeated in the luminaire table is kept once, in the order of its first
            // appearance.
            foreach (DataRow row in dba.GetLuminaireTable(false).Rows)
            {
                int id = Convert.ToInt32(row["ArticleNodeID"]);
                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Writes the entries of an article in a language; when the table is refilled, the rows it had for
        /// them are taken out first
        /// </summary>
        private void WriteEntries(DBI searchTable, int articleId, int langId, List<SearchTableEntry> entries)
        {
            // The delete and the inserts of one pair commit together. Any exception rolls both
            // back and is rethrown to Worker_DoWork, which then ends the build.
            searchTable.BeginTransaction();
            try
            {
                // Without overrideExisting the table may hold rows from an earlier build, so this
                // pair's rows are removed first. After an override the table was just created and
                // the delete is skipped.
                if (!m_OverrideExisting)
                {
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> keys = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    keys.Add(new OleDatabaseCommandParameter("ArtID", OleDbType.Integer, articleId));
                    keys.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, langId));
                    searchTable.ExecuteDBNonQuery("DELETE * FROM " + c_SearchTableName + " WHERE ArticleNodeID=[ArtID:] AND LanguageID=[LangId:]", keys, true);
                }

                foreach (SearchTableEntry entry in entries)
                {
                    // The placeholder names must match the parameter names that
                    // SearchTableEntry.ToParamCollection produces, or the insert fails.
                    searchTable.ExecuteDBNonQuery("INSERT INTO " + c_SearchTableName + " (ArticleNodeID, LanguageID, ProductPart, Category, [Value], NumericValue, IdValue, ID) " +
                        "VALUES ([ArtID:], [LangId:], [ProdPart:], [Cat:], [Val:], [NumVal:], [IdVal:], [Parent:])", entry.ToParamCollection(), true);
                }
                searchTable.EndTransaction();
            }
            catch
            {
                searchTable.RollBackTransaction();
                throw;
            }
        }

        #endregion // Build

        #region Values of an article

        /// <summary>
        /// Reads the values of an article in a language for the given product parts and categories
        /// </summary>
        /// <param name="nagMode">if true, a value that cannot be read stops the work with its exception, else
        /// it is left out and kept as an <see cref="EntryError"/></param>
        private List<SearchTableEntry> ReadEntries(DBA dba, int articleId, int langId, List<KeyValuePair<ProductParts, SearchCategories>> infos, bool nagMode)
        {
            List<SearchTableEntry> entries = new List<SearchTableEntry>();
            // The article is loaded once per language and serves all criteria of that pair.
            Article article = dba.GetIncompleteLuminaire(articleId, langId);

            foreach (KeyValuePair<ProductParts, SearchCategories> info in infos)
            {
                try
                {
                    foreach (KeyValuePair<int, object> value in GetValues(dba, article, langId, info.Key, info.Value))
                    {
                        // Nulls and empty strings are skipped, so an article without a name gets
                        // no Name row. Numbers never equal string.Empty and are always kept.
                        if (value.Value != null && !string.Empty.Equals(value.Value))
                        {
                            entries.Add(new SearchTableEntry(articleId, langId, info.Key, info.Value, value.Value, value.Key));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An info that throws adds none of its values, because GetValues returns its
                    // list only when it completes. With nagMode off, the remaining infos of the
                    // article still run.
                    if (nagMode)
                    {
                        throw;
                    }
                    m_Errors.Add(new EntryError(articleId, langId, info.Value, info.Key, ex, ex.Message, article.InternalIdentifier));
                }
            }
            return entries;
        }

        /// <summary>
        /// The values of one product part and category of an article, each with the id of the node it belongs to:
        /// texts as string, measures as double, ids as int
        /// </summary>
        private static List<KeyValuePair<int, object>> GetValues(DBA dba, Article article, int langId, ProductParts part, SearchCategories cat)
        {
            // The key of each pair is the id of the node the value was read from; for ID
            // categories the id is both the key and the value.
            List<KeyValuePair<int, object>> values = new List<KeyValuePair<int, object>>();

            switch (part)
            {
                case ProductParts.Article:
                    switch (cat)
                    {
                        case SearchCategories.ID:
                            values.Add(new KeyValuePair<int, object>(article.ID, article.ID));
                            break;
                        case SearchCategories.Name:
                            values.Add(new KeyValuePair<int, object>(article.ID, article.GetName(langId)));
                            break;
                        case SearchCategories.Number:
                            values.Add(new KeyValuePair<int, object>(article.ID, article.GetNumber(langId)));
                            break;
                        case SearchCategories.DescriptionText:
                            values.Add(new KeyValuePair<int, object>(article.ID, article.GetDescription(langId)));
                            break;
                        case SearchCategories.TenderText:
                            values.Add(new KeyValuePair<int, object>(article.ID, article.GetAdvertisementText(langId)));
                            break;
                        case SearchCategories.DescriptionId:
                            foreach (LanguageDependentInformation ldi in article.LangDepInfos)
                            {
                                // Only description infos with DialDefined equal to 1 give ids, and
                                // an article can give several of them.
                                if (ldi.InformationTypeID == (int)LanguageDependentInfoTypes.Description && ldi.DialDefined == 1)
                                {
                                    values.Add(new KeyValuePair<int, object>(ldi.ID, ldi.ID));
                                }
                            }
                            break;
                        case SearchCategories.Picture:
                            if (article.Picture != null)
                            {
                                values.Add(new KeyValuePair<int, object>(article.Picture.ID, article.Picture.ID));
                            }
                            break;
                        case SearchCategories.LDC:
                            foreach (DataItem dataItem in ULDEngine.GetDataItems(article))
                            {
                                foreach (LEO leo in dataItem.LEOList)
                                {
                                    Structure.File ldc = leo.LightEmittingSurface != null ? leo.LightEmittingSurface.LDC : null;
                                    // Only the first LDC found is kept, because the Count check
                                    // stops later ones, although the loops still walk every data
                                    // item.
                                    if (ldc != null && values.Count == 0)
                                    {
                                        values.Add(new KeyValuePair<int, object>(ldc.ID, ldc.ID));
                                    }
                                }
                            }
                            break;
                        case SearchCategories.MountingType:
                            // No mounting node, or no mounting-type info in this language, gives
                            // no value rather than an error.
                            if (article.MountingNode != null)
                            {
                                LanguageDependentInformation mountingType = dba.GetMountingTypeLanguageDependentInfo(article.MountingNode.MountingType, article.MountingNode.DialDefined, langId, false);
                                if (mountingType != null)
                                {
                                    values.Add(new KeyValuePair<int, object>(article.MountingNode.ID, mountingType.Content));
                                }
                            }
                            break;
                        case SearchCategories.ProductType:
                            // The product type is stored as double, in the same way as the other
                            // numeric categories ColorIndex and NrLamps.
                            values.Add(new KeyValuePair<int, object>(article.ID, (double)article.ProductTypeID));
                            break;
                        default:
                            // Every other article category is taken as a design category.
                            // GetDesignCategoryType throws for a category it does not map, and it
                            // does so before the loop, so such a criterion fails even for an
                            // article without design categories.
                            NodeSubTypes designCategoryType = GetDesignCategoryType(cat);
                            foreach (DesignCategory designCategory in article.DesignCategories)
                            {
                                if (designCategory.NodeSubType == (int)designCategoryType)
                                {
                                    values.Add(new KeyValuePair<int, object>(designCategory.ID, designCategory.GetName(langId)));
                                }
                            }
                            break;
                    }
                    break;

                case ProductParts.Group1:
                case ProductParts.Group2:
                case ProductParts.Group3:
                case ProductParts.Group4:
                case ProductParts.Group5:
                case ProductParts.Group6:
                case ProductParts.Group7:
                case ProductParts.Group8:
                case ProductParts.Group9:
                case ProductParts.Group10:
                    // The ten group parts map onto consecutive node sub types, for example Group3
                    // gives (int)NodeSubTypes.Group1 + 2. This needs both enums to list Group1 to
                    // Group10 in order.
                    int groupType = (int)NodeSubTypes.Group1 + (part - ProductParts.Group1);
                    foreach (Group group in article.Groups)
                    {
                        if (group.NodeSubType != groupType)
                        {
                            continue;
                        }
                        switch (cat)
                        {
                            case SearchCategories.ID:
                                values.Add(new KeyValuePair<int, object>(group.ID, group.ID));
                                break;
                            case SearchCategories.Name:
                                values.Add(new KeyValuePair<int, object>(group.ID, group.GetName(langId)));
                                break;
                            default:
                                // The throw sits inside the loop, so an unsupported category fails
                                // only for articles that have a group of that level; other
                                // articles yield an empty list. The lamp and equipment cases
                                // behave the same way.
                                throw new NotSupportedException(string.Format("{0}_{1} is no search criterion.", part, cat));
                        }
                    }
                    break;

                case ProductParts.Lamp:
                    foreach (LampGeometry lamp in article.GetLamps())
                    {
                        // When LampData is null, the Flux, Power, ColorIndex, ILCOS and Socket
                        // values are left out, while ID, Name and Color still come from the lamp
                        // itself.
                        LampDataObj lampData = lamp.LampData;
                        switch (cat)
                        {
                            case SearchCategories.ID:
                                values.Add(new KeyValuePair<int, object>(lamp.ID, lamp.ID));
                                break;
                            case SearchCategories.Name:
                                values.Add(new KeyValuePair<int, object>(lamp.ID, lamp.GetName(langId)));
                                break;
                            case SearchCategories.Color:
                                values.Add(new KeyValuePair<int, object>(lamp.ID, lamp.GetLampColor(langId)));
                                break;
                            case SearchCategories.Flux:
                                if (lampData != null)
                                {
                                    values.Add(new KeyValuePair<int, object>(lamp.ID, lampData.Flux));
                                }
                                break;
                            case SearchCategories.Power:
                                if (lampData != null)
                                {
                                    values.Add(new KeyValuePair<int, object>(lamp.ID, lampData.Power));
                                }
                                break;
                            case SearchCategories.ColorIndex:
                                if (lampData != null)
                                {
                                    // ColorIndex is cast to double, whereas Flux and Power are
                                    // added with their own type.
                                    values.Add(new KeyValuePair<int, object>(lamp.ID, (double)lampData.ColorIndex));
                                }
                                break;
                            case SearchCategories.ILCOS:
                                if (lampData != null)
                                {
                                    values.Add(new KeyValuePair<int, object>(lamp.ID, lampData.ILCOS));
                                }
                                break;
                            case SearchCategories.Socket:
                                if (lampData != null)
                                {
                                    values.Add(new KeyValuePair<int, object>(lamp.ID, lampData.SocketType));
                                }
                                break;
                            default:
                                throw new NotSupportedException(string.Format("{0}_{1} is no search criterion.", part, cat));
                        }
                    }
                    break;

                case ProductParts.Equipment:
                    foreach (Equipment equipment in article.GetEquipments())
                    {
                        switch (cat)
                        {
                            case SearchCategories.ID:
                                values.Add(new KeyValuePair<int, object>(equipment.ID, equipment.ID));
                                break;
                            case SearchCategories.NrLamps:
                                values.Add(new KeyValuePair<int, object>(equipment.ID, (double)equipment.NoLamps));
                                break;
                            default:
                                throw new NotSupportedException(string.Format("{0}_{1} is no search criterion.", part, cat));
                        }
                    }
                    break;

                default:
                    // Any product part other than Article, the ten groups, Lamp and Equipment
                    // throws, whatever the category.
                    throw new NotSupportedException(string.Format("{0}_{1} is no search criterion.", part, cat));
            }
            return values;
        }

        /// <summary>
        /// The node sub type of the design categories of a search category
        /// </summary>
        private static NodeSubTypes GetDesignCategoryType(SearchCategories cat)
        {
            // Most categories map to the node sub type of the same name; DCDesign maps to DCShape,
            // DCProtection to DCIP and DCControlable to DCControllability.
            switch (cat)
            {
                case SearchCategories.DCMountingPlace:
                    return NodeSubTypes.DCMountingPlace;
                case SearchCategories.DCMountingType:
                    return NodeSubTypes.DCMountingType;
                case SearchCategories.DCAdjustability:
                    return NodeSubTypes.DCAdjustability;
                case SearchCategories.DCLampType:
                    return NodeSubTypes.DCLampType;
                case SearchCategories.DCDesign:
                    return NodeSubTypes.DCShape;
                case SearchCategories.DCLightDistribution:
                    return NodeSubTypes.DCLightDistribution;
                case SearchCategories.DCProtection:
                    return NodeSubTypes.DCIP;
                case SearchCategories.DCControlable:
                    return NodeSubTypes.DCControllability;
                default:
                    throw new NotSupportedException(string.Format("Article_{0} is no search criterion.", cat));
            }
        }

        #endregion // Values of an article

        #region Queries

        /// <summary>
        /// Checks whether the catalogue has a table of the given name
        /// </summary>
        public bool DoesTableExist(string tableName)
        {
            // Each call opens its own connection and closes it in finally, whatever TableExists
            // returns or throws.
            DBI database = new DBI(m_DatabaseFileName, m_DatabasePassword);
            database.OpenDBConnection();
            try
            {
                return TableExists(database, tableName);
            }
            finally
            {
                database.CloseDBConnection();
            }
        }

        private static bool TableExists(DBI database, string tableName)
        {
            // The names are listed from MSysObjects with Type 1 and Flags 0 and compared ignoring
            // case, so "searchtable" finds SearchTable.
            DataTable tables = database.ExecuteDBQueryRaw("SELECT Name FROM MSysObjects WHERE Type=1 AND Flags=0 ORDER BY Name ;", false);
            foreach (DataRow row in tables.Rows)
            {
                if (string.Equals(Convert.ToString(row[0]), tableName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the search table holds values in the given language
        /// </summary>
        public bool IsLangIdInSearchTable(int langId)
        {
            DBI database = new DBI(m_DatabaseFileName, m_DatabasePassword);
            database.OpenDBConnection();
            try
            {
                // When the table is missing, false is returned without running the count, so it is
                // never run against a missing table.
                if (!TableExists(database, c_SearchTableName))
                {
                    return false;
                }
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameters.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, langId));
                // One row in the language is enough for true.
                return Convert.ToInt32(database.ExecuteScalarDBQuery("SELECT COUNT(*) FROM " + c_SearchTableName + " WHERE LanguageID=[LangId:]", parameters, false)) > 0;
            }
            finally
            {
                database.CloseDBConnection();
            }
        }

        /// <summary>
        /// Reads the rows of the search table in the given language
        /// </summary>
        public SearchDataTable GetSearchTableFromDb(int langId)
        {
            DBI database = new DBI(m_DatabaseFileName, m_DatabasePassword);
            database.OpenDBConnection();
            try
            {
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameters.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, langId));
                // The aliases rename ArticleNodeID and ID to ArticleNodeId and Id. Rows are sorted
                // by article, so the rows of one article lie together.
                DataTable rows = database.ExecuteDBQuery("SELECT ArticleNodeID AS ArticleNodeId, ProductPart, Category, [Value], NumericValue, IdValue, ID AS Id FROM " + c_SearchTableName +
                    " WHERE LanguageID=[LangId:] ORDER BY ArticleNodeID", parameters, false);
                SearchDataTable table = new SearchDataTable(langId, rows);
                table.TableName = c_SearchTableName;
                return table;
            }
            finally
            {
                database.CloseDBConnection();
            }
        }

        /// <summary>
        /// Makes a table with one row for each article: its id in the column ArticleNodeId and a column named
        /// part_category for each of the given infos, with the values of the search table in the given language
        /// </summary>
        /// <param name="langId">the language of the values</param>
        /// <param name="table">the table made</param>
        /// <param name="artIds">the articles, in the order of the rows; null for all articles of the search table</param>
        /// <param name="nagMode">if true, an article that the search table lacks is an error, else it is left out</param>
        /// <param name="infoList">the product parts and categories of the columns</param>
        public QueryResult GetArticleInfoTable(int langId, out DataTable table, List<int> artIds, bool nagMode, List<KeyValuePair<ProductParts, SearchCategories>> infoList)
        {
            table = new DataTable(c_SearchTableName);
            table.Columns.Add("ArticleNodeId", typeof(int));
            foreach (KeyValuePair<ProductParts, SearchCategories> info in infoList)
            {
                // Columns are named part_category, for example Lamp_Flux; a repeated info gives
                // only one column.
                string column = string.Format("{0}_{1}", info.Key, info.Value);
                if (!table.Columns.Contains(column))
                {
                    table.Columns.Add(column);
                }
            }

            DataTable infos;
            // Each call reads the whole language of the search table again. When the lookup fails
            // or gives no table, the caller gets its result code and an empty table that already
            // has the columns above.
            QueryResult result = GetSearchTableFromDb(langId).GetArticleInfoTable(artIds, out infos);
            if (result != QueryResult.SUCCESS || infos == null)
            {
                return result;
            }

            foreach (DataRow row in infos.Rows)
            {
                // In nag mode a row without an article id throws; otherwise that row is skipped.
                if (row["ArticleNodeId"] == DBNull.Value)
                {
                    if (nagMode)
                    {
                        throw new ArgumentException("An article is not in the search table.", "artIds");
                    }
                    continue;
                }

                DataRow newRow = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    // Only columns present in both tables are copied, so a requested info that the
                    // lookup lacks stays DBNull in the new row.
                    if (infos.Columns.Contains(column.ColumnName))
                    {
                        newRow[column.ColumnName] = row[column.ColumnName];
                    }
                }
                table.Rows.Add(newRow);
            }
            return result;
        }

        #endregion // Queries

        #region IDisposable

        /// <summary>
        /// Stops a build that still runs and lets go of the background worker
        /// </summary>
        public void Dispose()
        {
            // The handlers are cleared first, so progress or completion after Dispose reaches no
            // caller. CancelAsync only asks Worker_DoWork to stop at its next per-pair check.
            OnProgressChanged = null;
            OnFinished = null;
            if (m_Worker.IsBusy)
            {
                m_Worker.CancelAsync();
            }
            m_Worker.Dispose();
        }

        #endregion // IDisposable
    }
}
