using System;
using System.IO;

namespace DBStructureComparer
{
    /// <summary>
    /// The start of the DB structure comparer: compares a database's structure with a template database,
    /// adds the missing tables and fields when asked and saves the log (.txt or .rtf).
    /// Ends with 0 when the structures are identical, 1 when they differ and 2 when the comparison failed.
    /// </summary>
    public static class Program
    {
        private const int Identical = 0;
        private const int Different = 1;
        private const int Failed = 2;

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.WriteLine("Usage: DBStructureComparerProgram <template DB> <template password> <DB to check> <password> add|check <log file .txt|.rtf>");
                return Failed;
            }

            try
            {
                DBStructureCompare comparer = new DBStructureCompare();
                CompareResult result = comparer.Compare(args[0], args[1], args[2], args[3],
                    args[4].Equals("add", StringComparison.OrdinalIgnoreCase));

                string logPath = Path.GetFullPath(args[5]);
                if (comparer.SaveLog(ref logPath, false))
                {
                    Console.WriteLine("Log saved to " + logPath);
                }
                else
                {
                    Console.WriteLine("Log could not be saved to " + logPath);
                }
                Console.WriteLine("Result: " + result);

                if ((ulong)result >= (ulong)CompareResult.ErrorDuringConnection)
                {
                    return Failed;
                }
                return (result & CompareResult.Identical) == CompareResult.Identical ? Identical : Different;
            }
            catch (Exception exception)
            {
                Console.WriteLine("Comparison failed: " + exception.GetBaseException().Message);
                return Failed;
            }
        }
    }
}
