/*
 * Sorts the rows of a DataTable in place by one column with a recursive quicksort. Each cell's
 * ToString text is compared with String.Compare, so numbers order as text ("10" comes before "9").
 * Sort drives the recursion over the full row range, Divide partitions a range around its last
 * row, and Swap exchanges row contents. Test can optionally check the final order.
 */
using System;
// Usings
using System.Data;

namespace SearchTableWorks
{
    public static class DataTableSorter
    {
        /// <summary>
        /// Returns false when the column does not exist, leaving the table untouched. With test
        /// set, the result is whether every adjacent pair is in ascending order; otherwise it is
        /// true. An empty table sorts trivially because the range 0 to -1 is skipped.
        /// </summary>
        public static bool Sort(ref DataTable table, string column, bool test)
        {
            bool sorted = false;

            if (table.Columns.Contains(column))
            {
                InnerSort(ref table, 0, table.Rows.Count - 1, column);

                if (test)
                {
                    sorted = Test(ref table, column);
                }
                else
                {
                    sorted = true;
                }
            }

            return sorted;
        }

        // Zusammenhängende Hilfsfunktionen zum QuickSort

        private static void InnerSort(ref DataTable table, int left, int right, string column)
        {
            if (left < right)
            {
                int divider = Divide(ref table, left, right, column);
                InnerSort(ref table, left, divider - 1, column);
                InnerSort(ref table, divider + 1, right, column);
            }
        }

        /// <summary>
        /// The pivot is the last row of the range. i climbs past cells not above it and j descends
        /// past cells not below it, and out-of-place pairs are swapped. Example with values b, a,
        /// c: the pivot is c, i stops at 2, nothing swaps, and 2 is returned. The left range b, a
        /// then has pivot a, the final test finds b above a and swaps, giving a, b, c.
        /// </summary>
        private static int Divide(ref DataTable table, int left, int right, string column)
        {
            int i = left;
            int j = right - 1;
            int pIndex = right;

            string pValue = table.Rows[pIndex][column].ToString();

            while (i < j)
            {
                while (String.Compare(table.Rows[i][column].ToString(), pValue) <= 0 && i < right)
                {
                    i++;
                }
                while (String.Compare(table.Rows[j][column].ToString(), pValue) >= 0 && j > left)
                {
                    j--;
                }

                if (i < j)
                {
                    Swap(ref table, i, j);
                }
            }

            if (String.Compare(table.Rows[i][column].ToString(), pValue) > 0)
            {
                Swap(ref table, i, pIndex);
            }

            return i;
        }

        /// <summary>
        /// Swaps cell values rather than DataRow objects, using a detached buffer row from NewRow
        /// that is never added to the table. References to row i afterwards see row j's old values.
        /// </summary>
        private static void Swap(ref DataTable table, int i, int j)
        {
            DataRow bufferRow = table.NewRow();
            bufferRow.ItemArray = table.Rows[i].ItemArray;
            table.Rows[i].ItemArray = table.Rows[j].ItemArray;
            table.Rows[j].ItemArray = bufferRow.ItemArray;
        }

        /// <summary>
        /// Tables with zero or one row pass, because the loop body never runs.
        /// </summary>
        internal static bool Test(ref DataTable table, string column)
        {
            for (int r = 0; r < table.Rows.Count - 1; r++)
            {
                if (String.Compare(table.Rows[r][column].ToString(), table.Rows[r + 1][column].ToString()) > 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
