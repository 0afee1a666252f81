// Stand-in for the Jet and Replication Objects COM library (JRO): its JetEngine compacts a Jet database into a new
// file. The Jet stand-in's database is an SQLite file, so compacting writes it anew with SQLite's VACUUM INTO.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace JRO
{
    public interface JetEngine
    {
        void CompactDatabase(string SourceConnection, string Destconnection);
    }

    public class JetEngineClass : JetEngine
    {
        /// <summary>
        /// Writes the database named by the source connection string compacted into the (new) file named by the
        /// destination connection string; like Jet, refuses a missing source or an existing destination.
        /// </summary>
        public void CompactDatabase(string SourceConnection, string Destconnection)
        {
            string source = DataSource(SourceConnection);
            string destination = DataSource(Destconnection);
            if (!File.Exists(source))
                throw new FileNotFoundException("Could not find file '" + source + "'.", source);
            if (File.Exists(destination))
                throw new IOException("Database '" + destination + "' already exists.");

            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = source;
            builder.FailIfMissing = true;
            using (SqliteConnection connection = new SqliteConnection(builder.ToString()))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand("VACUUM INTO @destination", connection))
                {
                    command.Parameters.AddWithValue("@destination", Path.GetFullPath(destination));
                    command.ExecuteNonQuery();
                }
            }
        }

        private static string DataSource(string connection)
        {
            foreach (string part in connection.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(equals + 1).Trim();
            }
            throw new ArgumentException("No Data Source in the connection string.");
        }
    }
}
