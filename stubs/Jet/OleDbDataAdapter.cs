// Stand-in for System.Data.OleDb.OleDbDataAdapter on the Jet engine: fills a DataSet from an OleDbCommand.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// Holds the commands of a table and fills a <see cref="DataSet"/> with the rows of its SelectCommand.
    /// </summary>
    public sealed class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }
        public OleDbCommand InsertCommand { get; set; }
        public OleDbCommand UpdateCommand { get; set; }
        public OleDbCommand DeleteCommand { get; set; }

        /// <summary>Adds the selected rows to the table <paramref name="srcTable"/> of the DataSet; returns their number.</summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable rows = SelectCommand.ExecuteTable(srcTable, "ExecuteReader");
            if (dataSet.Tables.Contains(srcTable))
            {
                dataSet.Tables[srcTable].Merge(rows);
            }
            else
            {
                dataSet.Tables.Add(rows);
            }
            return rows.Rows.Count;
        }
    }
}
