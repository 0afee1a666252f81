/*
 * Renders a DataTable as delimited text, either to the console with tabs or to a CSV file with
 * semicolons. It also compares two tables after sorting both by ArticleNodeId. The print methods
 * store the table and delimiter in static fields that ResultString then reads, so each call
 * overwrites that shared state.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace SearchTableWorks
{
    public static class DataTableHelper
    {
        public static string Delim { get; set; }
        private static DataTable _table;
        public static void PrintTable(DataTable table)
        {
            _table = table;
            Delim = "\t";
            Console.WriteLine(ResultString);
        }
        public static void PrintToCSVFile(DataTable table)
        {
            _table = table;
            Delim = ";";
            // The file goes to a fixed path on drive C whose name ends with the table's TableName.
            File.WriteAllText(string.Format(@"C:\DataTablePrintout {0}.csv", table.TableName), ResultString);
        }
        /// <summary>
        /// Builds a header line of column names, an empty line, then one line per row, with values
        /// joined by Delim (a semicolon if unset); for columns Id and Name with delimiter ';' the
        /// header is Id;Name.
        /// </summary>
        public static string ResultString
        {
            get
            {
                if (string.IsNullOrEmpty(Delim))
                    Delim = ";";
                var sb = new StringBuilder();
                for (var col = 0; col < _table.Columns.Count; col++)
                    sb.AppendFormat("{0}{1}", (col > 0) ? Delim : string.Empty, _table.Columns[col].ColumnName);
                sb.AppendLine();
                sb.AppendLine();
                foreach (DataRow row in _table.Rows)
                {
                    for (var i = 0; i < row.ItemArray.Length; i++)
                        sb.AppendFormat("{0}{1}", (i > 0) ? Delim : string.Empty, row.ItemArray[i]);
                    sb.AppendLine();
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Returns false if either sort fails or the row or column counts differ. Otherwise each
        /// cell of a row in the first table must match, by its string form, some cell of the row at
        /// the same index in the second table, with null matching only null.
        /// </summary>
        public static bool CompareTable(DataTable table1, DataTable table2)
        {
            if (!DataTableSorter.Sort(ref table1, "ArticleNodeId", true)) return false;
            if (!DataTableSorter.Sort(ref table2, "ArticleNodeId", true)) return false;
            if (table1.Rows.Count != table2.Rows.Count)
                return false;
            if (table1.Columns.Count != table2.Columns.Count)
                return false;
            for (var i = 0; i < table1.Rows.Count; i++)
            {
                var r1 = table1.Rows[i];
                var r2 = table2.Rows[i];
                for (var j = 0; j < r1.ItemArray.Length; j++)
                {
                    object o1 = r1[j];
                    var flag = false;
                    for (var k = 0; k < r2.ItemArray.Length; k++)
                    {
                        object o2 = r2[k];
                        if (o1 == null)
                        {
                            if (o2 == null)
                            {
                                flag = true;
                                break;
                            }
                            continue;
                        }
                        if ((o2 != null) && (string.Compare(o1.ToString(), o2.ToString()) == 0))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag) return false;
                }
            }
            return true;
        }
    }
}
