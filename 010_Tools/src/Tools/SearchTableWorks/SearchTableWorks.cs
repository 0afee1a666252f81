/*
 * Keeps a language-tagged in-memory table of search entries whose Add methods refuse duplicate
 * rows, and answers queries by product part, category and value. Each row accepted by Add is also
 * stored as a key in a structurally compared Hashtable, which Contains, Remove and Equals consult
 * instead of scanning rows. Query methods build DataTable filter expressions over the ProductPart,
 * Category, Value, NumericValue, IdValue and ArticleNodeId columns. They copy the matches into
 * schema clones, lists of distinct ids or SearchTableEntry objects. GetArticleInfoTable pivots
 * each article's entries into one row with a column per part and category, and Sort reorders rows
 * in place by the text of one column.
 */
using System;
using System.Collections.Generic;
// Usings
using System.Text;
using System.Data;
using Dial.Data.OleDatabases;
using System.Data.OleDb;
using System.Collections;

namespace SearchTableWorks
{
    public class SearchDataTable : DataTable, IEquatable<SearchDataTable>
    {
        private readonly int m_LanguageId;
        /// <summary>
        /// Keys and values are the same cell arrays. The structural comparer treats two arrays with
        /// equal elements in equal order as the same key, so a fresh ItemArray copy finds an entry
        /// stored from another array. Cells must be Equal, so a boxed 5 and 5.0 are different
        /// cells.
        /// </summary>
        private readonly Hashtable m_Hashes;

        /// <summary>
        /// Fixed at construction and checked first by Equals.
        /// </summary>
        public int LanguageId
        {
            get { return m_LanguageId; }
        }

        /// <summary>
        /// Starts with no columns and no rows, so columns must be added before any row can be.
        /// </summary>
        public SearchDataTable(int languageId)
        {
            m_LanguageId = languageId;
            m_Hashes = new Hashtable(StructuralComparisons.StructuralEqualityComparer);
        }

        /// <summary>
        /// Parameterless form with language 0 and an empty key set; being private, outside code
        /// must use a public constructor.
        /// </summary>
        private SearchDataTable()
            : this(0)
        {
        }

        /// <summary>
        /// Copies only column names and types, not keys or constraints, then feeds each source row
        /// through Add. Rows repeated in the source therefore appear once, and rejected rows are
        /// dropped silently.
        /// </summary>
        public SearchDataTable(int languageId, DataTable table)
            : this(languageId)
        {
            foreach (DataColumn column in table.Columns)
                Columns.Add(column.ColumnName, column.DataType);
            foreach (DataRow row in table.Rows)
            {
                Add(row);
            }
        }

        /// <summary>
        /// Goes through the cell array, so the values are copied into a new row of this table and
        /// the passed row may belong to another table.
        /// </summary>
        public bool Add(DataRow row)
        {
            return Add(row.ItemArray);
        }

        /// <summary>
        /// Returns false for null cells and for an array structurally equal to one already stored,
        /// since Hashtable.Add throws on a duplicate key and the catch swallows it. Any exception
        /// from Rows.Add, such as a cell count or type that doesn't fit the columns, also yields
        /// false.
        /// </summary>
        public bool Add(object[] cells)
        {
            try
            {
                if (cells != null)
                {
                    // The key is registered before the row is added, so a duplicate throws here
                    // and no row is added for it.
                    m_Hashes.Add(cells, cells);
                    Rows.Add(cells);
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Tries every row even after a failure and returns true only when all were added; an empty
        /// sequence gives true because 0 equals 0. Example: three rows with one repeated give ok 2
        /// and all 3, so the result is false while two rows were added.
        /// </summary>
        public bool AddRange(IEnumerable<DataRow> rows)
        {
            int all = 0;
            int ok = 0;

            foreach (DataRow row in rows)
            {
                all++;
                if (Add(row.ItemArray))
                {
                    ok++;
                }
            }

            if (ok == all)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same counting as the DataRow overload; a null array in the sequence counts as a failure.
        /// </summary>
        public bool AddRange(IEnumerable<object[]> itemArrays)
        {
            int all = 0;
            int ok = 0;

            foreach (object[] itemArray in itemArrays)
            {
                all++;
                if (Add(itemArray))
                {
                    ok++;
                }
            }

            if (ok == all)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same all-or-false rule over another table's rows, whose cells are matched to this
        /// table's columns by position.
        /// </summary>
        public bool AddRange(DataTable table)
        {
            int all = 0;
            int ok = 0;

            foreach (DataRow row in table.Rows)
            {
                all++;
                if (Add(row.ItemArray))
                {
                    ok++;
                }
            }

            if (ok == all)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hides DataTable.Clear with new, so the key set is emptied only when the call is made
        /// through a SearchDataTable reference. With base.Clear alone, stale keys would make Add
        /// reject rows that are no longer present.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            m_Hashes.Clear();
        }

        /// <summary>
        /// Looks the row up by its cell values; when found, that key is dropped and the given
        /// DataRow instance itself is removed from Rows.
        /// </summary>
        public bool Remove(DataRow row)
        {
            if (m_Hashes.ContainsKey(row.ItemArray))
            {
                m_Hashes.Remove(row.ItemArray);
                Rows.Remove(row);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by values only, so a row from another table with equal cells counts as
        /// contained.
        /// </summary>
        public bool Contains(DataRow row)
        {
            return m_Hashes.ContainsKey(row.ItemArray);
        }

        /// <summary>
        /// Requires an equal language id, then requires that each row here is found by value in
        /// other's key set. Rows present only in other are not looked at, and other must not be
        /// null.
        /// </summary>
        public bool Equals(SearchDataTable other)
        {
            if (m_LanguageId != other.m_LanguageId)
            {
                return false;
            }

            foreach (DataRow row in Rows)
            {
                if (!other.Contains(row))
                {
                    return false;
                }
            }

            return true;
        }

        #region GetItems
        /// <summary>
        /// Reports SUCCESS whenever no exception escapes; errors from the filter or a missing
        /// column propagate to the caller. The result is a schema-only clone that gets copies of
        /// the matching rows in sort order, added through its Rows rather than through Add.
        /// </summary>
        public QueryResult Select(ProductParts part, SearchCategories cat, object value, out DataTable table)
        {
            QueryResult result = QueryResult.NONE;
            table = this.Clone();
            string sortString, searchString;
            CreateSearchSortString(part, cat, value, out searchString, out sortString);

            // Calls the inherited DataTable.Select(filter, sort); the overloads declared here take
            // enums, so the two-string form resolves to the base method.
            DataRow[] rows = Select(searchString, sortString);

            foreach (DataRow row in rows)
            {
                table.Rows.Add(row.ItemArray);
            }

            result = QueryResult.SUCCESS;
            return result;
        }

        /// <summary>
        /// A null value drops the value clause and the sort, so all rows of the part and category
        /// come back in the table's default order.
        /// </summary>
        public QueryResult Select(ProductParts part, SearchCategories cat, out DataTable table)
        {
            QueryResult result = Select(part, cat, null, out table);

            return result;
        }

        /// <summary>
        /// Unknown column names are ignored; an empty table gives InnerSort(0, -1), which does
        /// nothing.
        /// </summary>
        public void Sort(string column)
        {
            if (Columns.Contains(column))
            {
                InnerSort(0, Rows.Count - 1, column);
            }
        }

        /// <summary>
        /// Recursive quicksort over the inclusive row index range from left to right.
        /// </summary>
        private void InnerSort(int left, int right, string column)
        {
            if (left < right)
            {
                int divider = Divide(left, right, column);
                InnerSort(left, divider - 1, column);
                InnerSort(divider + 1, right, column);
            }
        }

        /// <summary>
        /// Partitions around the last row's value using culture-sensitive String.Compare. i moves
        /// right past values not above the pivot, j moves left past values not below it,
        /// out-of-place pairs are swapped, and the pivot is swapped to i only if the value there is
        /// greater. Example: values b, a, c with pivot c leave i at 2 and return 2; the next call
        /// on b, a swaps them to a, b and returns 0.
        /// </summary>
        private int Divide(int left, int right, string column)
        {
            int i = left;
            int j = right - 1;
            int pIndex = right;

            // Values are compared as ToString text, so numbers order as strings: 10 sorts before
            // 9.
            string pValue = Rows[pIndex][column].ToString();

            while (i < j)
            {
                while (String.Compare(Rows[i][column].ToString(), pValue) <= 0 && i < right)
                {
                    i++;
                }
                while (String.Compare(Rows[j][column].ToString(), pValue) >= 0 && j > left)
                {
                    j--;
                }

                if (i < j)
                {
                    Swap(i, j);
                }
            }

            if (String.Compare(Rows[i][column].ToString(), pValue) > 0)
            {
                Swap(i, pIndex);
            }

            return i;
        }

        /// <summary>
        /// Exchanges cell contents rather than DataRow objects, using a NewRow that is never added
        /// to the table only as a buffer. The set of cell arrays in the table is unchanged, so the
        /// keys in m_Hashes still match.
        /// </summary>
        private void Swap(int i, int j)
        {
            DataRow bufferRow = NewRow();
            bufferRow.ItemArray = Rows[i].ItemArray;
            Rows[i].ItemArray = Rows[j].ItemArray;
            Rows[j].ItemArray = bufferRow.ItemArray;
        }

        /// <summary>
        /// Writes filter text in DataTable expression syntax, with the enums written by name; the
        /// value clause and sort column follow the exact runtime type of value. Example: Lamp,
        /// Flux, 1200.5 gives ProductPart = 'Lamp' AND Category = 'Flux' AND NumericValue = 1200.5,
        /// with sort NumericValue ASC.
        /// </summary>
        private static void CreateSearchSortString(ProductParts part, SearchCategories cat, object value, out string searchString, out string sortString)
        {
            string sort = "";
            StringBuilder builder = new StringBuilder();
            builder.Append("ProductPart = '");
            builder.Append(part);
            builder.Append("' ");
            builder.Append("AND ");
            builder.Append("Category = '");
            builder.Append(cat);
            builder.Append("' ");
            builder.Append(value == null ? string.Empty : "AND ");
            switch (value == null ? string.Empty : value.GetType().ToString())
            {
                case "System.Double":
                    builder.Append("NumericValue = ");
                    // Invariant culture keeps a dot as the decimal separator, which the expression
                    // parser expects whatever the current culture is.
                    builder.Append(((double)value).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sort = "NumericValue ASC";
                    break;
                case "System.String":
                    builder.Append("Value = '");
                    // Doubling single quotes escapes them inside the quoted literal, so it's
                    // becomes 'it''s'.
                    builder.Append(value.ToString().Replace("'", "''"));
                    builder.Append("'");
                    sort = "Value ASC";
                    break;
                case "System.Int32":
                    builder.Append("IdValue = ");
                    builder.Append(value.ToString());
                    sort = "IdValue ASC";
                    break;
                default:
                    break;
            }

            searchString = builder.ToString();
            sortString = sort;
        }

        /// <summary>
        /// With a null value, part and category are not used and every distinct id in the table is
        /// returned. Otherwise ids come from the filtered, sorted rows, each kept once in order of
        /// first appearance. A failure, such as an ArticleNodeId cell that does not hold an Int32,
        /// returns ERROR with the ids collected so far.
        /// </summary>
        public QueryResult GetArticleNodeIdList(ProductParts part, SearchCategories cat, object value, out List<int> articleIds)
        {
            if (value == null)
            {
                return GetArticleNodeIdList(out articleIds);
            }

            articleIds = new List<int>();
            try
            {
                string sortString, searchString;

                CreateSearchSortString(part, cat, value, out searchString, out sortString);
                DataRow[] rows = Select(searchString, sortString);
                foreach (DataRow row in rows)
                {
                    int articleId = (int)row["ArticleNodeId"];
                    if (!articleIds.Contains(articleId))
                    {
                        articleIds.Add(articleId);
                    }
                }

                return QueryResult.SUCCESS;
            }
            catch
            {
            }

            return QueryResult.ERROR;
        }

        /// <summary>
        /// Collects distinct ids in row order; a DBNull or non-Int32 ArticleNodeId cell ends in
        /// ERROR with a partial list.
        /// </summary>
        public QueryResult GetArticleNodeIdList(out List<int> articleIds)
        {
            articleIds = new List<int>();
            try
            {
                foreach (DataRow row in Rows)
                {
                    int value = (int)row["ArticleNodeId"];
                    if (!articleIds.Contains(value))
                    {
                        articleIds.Add(value);
                    }
                }

                return QueryResult.SUCCESS;
            }
            catch
            {
            }

            return QueryResult.ERROR;
        }

        /// <summary>
        /// Turns the matching rows into SearchTableEntry objects, taking the row's Id as parentId
        /// and this table's language id. Example: ids 3 and 7 give the filter ArticleNodeId IN ( 3,
        /// 7 ). With an empty list no closing ' )' is written, Select throws, and ERROR is returned
        /// with entries still null.
        /// </summary>
        public QueryResult GetSearchTableEntries(IList<int> articleIds, out List<SearchTableEntry> entries)
        {
            QueryResult result = QueryResult.NONE;
            entries = null;
            try
            {
                StringBuilder builder = new StringBuilder("ArticleNodeId IN ( ");

                for (int i = 0, l = articleIds.Count; i < l; i++)
                {
                    builder.Append(articleIds[i]);

                    if (i < l - 1)
                    {
                        builder.Append(", ");
                    }
                    else
                    {
                        builder.Append(" )");
                    }
                }

                DataRow[] rows = Select(builder.ToString());
                entries = new List<SearchTableEntry>(rows.Length);
                foreach (DataRow row in rows)
                {
                    int id = (int)row["ArticleNodeId"];
                    ProductParts part;
                    SearchCategories cat;
                    if (GetPartCategoryFromRow(row, out part, out cat))
                    {
                        int parentId = (int)row["Id"];
                        object value;
                        // A DBNull Value prints as an empty string, so the first non-empty of
                        // Value, NumericValue and IdValue decides the entry's value and its type:
                        // string, double or int.
                        if (!string.IsNullOrEmpty(row["Value"].ToString()))
                        {
                            value = row["Value"].ToString();
                        }
                        else if (row["NumericValue"] != null && row["NumericValue"] != DBNull.Value)
                        {
                            value = (double)row["NumericValue"];
                        }
                        else
                        {
                            value = (int)row["IdValue"];
                        }

                        entries.Add(new SearchTableEntry(id, m_LanguageId, part, cat, value, parentId));
                    }
                    else
                    {
                        // A row whose part or category text is unknown stops the whole call with
                        // ERROR, leaving entries holding only the rows converted before it.
                        return QueryResult.ERROR;
                    }
                }

                result = QueryResult.SUCCESS;
            }
            catch
            {
                result = QueryResult.ERROR;
            }

            return result;
        }

        /// <summary>
        /// Uses the same IN filter as the list overload but copies matching rows unchanged into a
        /// schema clone in table order; an empty id list ends in ERROR with table null.
        /// </summary>
        public QueryResult GetSearchTableEntries(IList<int> articleIds, out DataTable table)
        {
            QueryResult result = QueryResult.NONE;
            table = null;
            try
            {
                StringBuilder builder = new StringBuilder("ArticleNodeId IN ( ");

                for (int i = 0, l = articleIds.Count; i < l; i++)
                {
                    builder.Append(articleIds[i]);

                    if (i < l - 1)
                    {
                        builder.Append(", ");
                    }
                    else
                    {
                        builder.Append(" )");
                    }
                }

                DataRow[] rows = Select(builder.ToString());
                table = this.Clone();
                foreach (DataRow row in rows)
                {
                    table.Rows.Add(row.ItemArray);
                }

                result = QueryResult.SUCCESS;
            }
            catch
            {
                result = QueryResult.ERROR;
            }

            return result;
        }

        /// <summary>
        /// Maps text to enums case-insensitively. Unknown text sets that output to None and the
        /// result to false, while the literal none maps to None and still counts as success.
        /// </summary>
        private static bool GetPartCategoryFromRow(DataRow row, out ProductParts part, out SearchCategories cat)
        {
            bool ok = false;

            part = ProductParts.None;
            cat = SearchCategories.None;

            try
            {
                ok = true;

                switch (row["ProductPart"].ToString().ToLower())
                {
                    case "article":
                        part = ProductParts.Article;
                        break;
                    case "luminairecase":
                        part = ProductParts.LuminaireCase;
                        break;
                    case "leo":
                        part = ProductParts.Leo;
                        break;
                    case "equipment":
                        part = ProductParts.Equipment;
                        break;
                    case "lamp":
                        part = ProductParts.Lamp;
                        break;
                    case "group1":
                        part = ProductParts.Group1;
                        break;
                    case "group2":
                        part = ProductParts.Group2;
                        break;
                    case "group3":
                        part = ProductParts.Group3;
                        break;
                    case "group4":
                        part = ProductParts.Group4;
                        break;
                    case "group5":
                        part = ProductParts.Group5;
                        break;
                    case "group6":
                        part = ProductParts.Group6;
                        break;
                    case "group7":
                        part = ProductParts.Group7;
                        break;
                    case "group8":
                        part = ProductParts.Group8;
                        break;
                    case "group9":
                        part = ProductParts.Group9;
                        break;
                    case "group10":
                        part = ProductParts.Group10;
                        break;
                    case "none":
                        part = ProductParts.None;
                        break;
                    default:
                        part = ProductParts.None;
                        ok = false;
                        break;
                }

                switch (row["Category"].ToString().ToLower())
                {
                    case "id":
                        cat = SearchCategories.ID;
                        break;
                    case "name":
                        cat = SearchCategories.Name;
                        break;
                    case "number":
                        cat = SearchCategories.Number;
                        break;
                    case "picture":
                        cat = SearchCategories.Picture;
                        break;
                    case "descriptiontext":
                        cat = SearchCategories.DescriptionText;
                        break;
                    case "tendertext":
                        cat = SearchCategories.TenderText;
                        break;
                    case "flux":
                        cat = SearchCategories.Flux;
                        break;
                    case "power":
                        cat = SearchCategories.Power;
                        break;
                    case "nrlamps":
                        cat = SearchCategories.NrLamps;
                        break;
                    case "dcmountingplace":
                        cat = SearchCategories.DCMountingPlace;
                        break;
                    case "dcmountingtype":
                        cat = SearchCategories.DCMountingType;
                        break;
                    case "dcadjustability":
                        cat = SearchCategories.DCAdjustability;
                        break;
                    case "dcdesign":
                        cat = SearchCategories.DCDesign;
                        break;
                    case "dcprotection":
                        cat = SearchCategories.DCProtection;
                        break;
                    case "dcmaxdimension":
                        cat = SearchCategories.DCMaxDimension;
                        break;
                    case "dclamptype":
                        cat = SearchCategories.DCLampType;
                        break;
                    case "dccontrolable":
                        cat = SearchCategories.DCControlable;
                        break;
                    case "ilcos":
                        cat = SearchCategories.ILCOS;
                        break;
                    case "socket":
                        cat = SearchCategories.Socket;
                        break;
                    case "color":
                        cat = SearchCategories.Color;
                        break;
                    case "colorindex":
                        cat = SearchCategories.ColorIndex;
                        break;
                    case "none":
                        cat = SearchCategories.None;
                        break;
                    default:
                        cat = SearchCategories.None;
                        ok = false;
                        break;
                }
            }
            catch
            {
            }

            return ok;
        }

        /// <summary>
        /// Pivots entries into one row per article id, and a null list means every distinct id in
        /// the table. Columns named Part_Category are added on demand and hold text, since
        /// Columns.Add with only a name creates string columns. Example: article 5 with entries
        /// Lamp/Flux 1200 and Article/Name Spot gives a row with ArticleNodeId 5, Lamp_Flux 1200
        /// and Article_Name Spot. With an empty id list, table stays null while SUCCESS is
        /// returned.
        /// </summary>
        public QueryResult GetArticleInfoTable(List<int> articleIds, out DataTable table)
        {
            QueryResult result = QueryResult.NONE;
            table = null;

            List<int> ids;

            if (articleIds != null)
            {
                ids = articleIds;
                result = QueryResult.SUCCESS;
            }
            else
            {
                result = GetArticleNodeIdList(out ids);
            }

            if (result == QueryResult.SUCCESS)
            {
                foreach (int id in ids)
                {
                    // Ids are integers, so they go into the filter unquoted.
                    DataRow[] rows = Select("ArticleNodeId = " + id);

                    if (table == null)
                    {
                        table = new DataTable();
                        table.Columns.Add("ArticleNodeId");
                    }

                    // An id with no matching rows still gets a row, with every cell empty,
                    // ArticleNodeId included.
                    DataRow newRow = table.NewRow();
                    foreach (DataRow row in rows)
                    {
                        newRow["ArticleNodeId"] = row["ArticleNodeId"];

                        StringBuilder builder = new StringBuilder(row["ProductPart"].ToString());
                        builder.Append("_");
                        builder.Append(row["Category"].ToString());

                        // A column added later stays empty for rows of articles handled earlier.
                        // When one article has two entries with the same part and category, the
                        // later one overwrites the cell.
                        if (!table.Columns.Contains(builder.ToString()))
                        {
                            table.Columns.Add(builder.ToString());
                        }

                        if (row["Value"] != null && row["Value"].ToString() != "")
                        {
                            newRow[builder.ToString()] = row["Value"];
                        }
                        else if (row["NumericValue"] != null && row["NumericValue"] != DBNull.Value)
                        {
                            newRow[builder.ToString()] = row["NumericValue"];
                        }
                        else
                        {
                            newRow[builder.ToString()] = row["IdValue"];
                        }
                    }
                    table.Rows.Add(newRow);
                }

                result = QueryResult.SUCCESS;
            }

            return result;
        }
        #endregion
    }
}
