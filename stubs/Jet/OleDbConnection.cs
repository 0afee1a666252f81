// Stand-in for System.Data.OleDb.OleDbConnection with the Jet engine (Provider=Microsoft.Jet.OLEDB.4.0):
// the catalogue file is an SQLite file, reached through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to a Jet database file ("Data Source=" of the connection string), which must exist;
    /// the database password is accepted as given.
    /// </summary>
    public sealed class OleDbConnection : IDisposable
    {
        private string m_ConnectionString = "";
        private SqliteConnection m_SqliteConnection;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(JetStrCompFunction));
        }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("Not allowed to change the 'ConnectionString' property. The connection's current state is open.");
                }
                m_ConnectionString = value ?? "";
            }
        }

        public ConnectionState State
        {
            get { return m_SqliteConnection != null ? ConnectionState.Open : ConnectionState.Closed; }
        }

        /// <summary>The database file named by "Data Source=".</summary>
        private string DataSource
        {
            get
            {
                foreach (string part in m_ConnectionString.Split(';'))
                {
                    int equals = part.IndexOf('=');
                    if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    {
                        return part.Substring(equals + 1).Trim().Trim('"');
                    }
                }
                return "";
            }
        }

        internal SqliteConnection Sqlite
        {
            get { return m_SqliteConnection; }
        }

        /// <summary>The transaction begun on this connection and not yet committed or rolled back.</summary>
        internal OleDbTransaction ActiveTransaction { get; set; }

        /// <summary>The last AutoNumber value this connection inserted (SELECT @@IDENTITY).</summary>
        internal int LastIdentity { get; set; }

        public void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            }
            string path = DataSource;
            if (path.Length == 0 || !File.Exists(path))
            {
                throw new OleDbException("Could not find file '" + (path.Length == 0 ? path : Path.GetFullPath(path)) + "'.", null);
            }

            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.FailIfMissing = true;
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            try
            {
                connection.Open();
                using (SqliteCommand check = new SqliteCommand("PRAGMA schema_version", connection))
                {
                    check.ExecuteScalar();
                }
            }
            catch (SqliteException)
            {
                connection.Dispose();
                throw new OleDbException("Unrecognized database format '" + Path.GetFullPath(path) + "'.", null);
            }
            m_SqliteConnection = connection;
            LastIdentity = 0;
        }

        public void Close()
        {
            if (m_SqliteConnection != null)
            {
                // Jet rolls back what is not committed when the connection closes.
                m_SqliteConnection.Dispose();
                m_SqliteConnection = null;
                ActiveTransaction = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("BeginTransaction requires an open and available Connection. The connection's current state is closed.");
            }
            if (ActiveTransaction != null)
            {
                throw new InvalidOperationException("OleDbConnection does not support parallel transactions.");
            }
            // The isolation level is only stored for the IsolationLevel property and is not passed
            // on to SQLite, whereas OleDbConnection hands the level to the provider when the
            // transaction starts.
            ActiveTransaction = new OleDbTransaction(this, m_SqliteConnection.BeginTransaction(),
                isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel);
            return ActiveTransaction;
        }

        /// <summary>Rows of an SQLite statement with parameters @a0, @a1... (for the stand-in's own look-ups).</summary>
        internal List<object[]> ReadRows(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteCommand command = new SqliteCommand(sql, m_SqliteConnection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@a" + i, values[i]);
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        #region Schema

        /// <summary>
        /// The schema rowsets the code asks for, with the columns Jet gives them: Tables, Columns,
        /// Primary_Keys, Foreign_Keys and Procedures (SQLite has no stored procedures: always empty).
        /// Restrictions are by position as in OLE DB: catalog, schema, table name, table type / column name.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("GetOleDbSchemaTable requires an open and available Connection. The connection's current state is closed.");
            }
            DataTable result = new DataTable();
            if (schema == OleDbSchemaGuid.Tables)
            {
                // The stub's Tables rowset has only these two columns; the provider's also has
                // catalog, schema, description and creation and modification date columns.
                AddColumns(result, "TABLE_NAME", typeof(string), "TABLE_TYPE", typeof(string));
                foreach (object[] table in Tables(Restriction(restrictions, 2)))
                {
                    if (Restriction(restrictions, 3) == null || Restriction(restrictions, 3) == (string)table[1])
                    {
                        result.Rows.Add(table[0], table[1]);
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Columns)
            {
                // Only these columns are filled; the provider's Columns rowset also has catalog,
                // schema, flags, numeric precision and scale, and description columns, among
                // others.
                AddColumns(result, "TABLE_NAME", typeof(string), "COLUMN_NAME", typeof(string), "ORDINAL_POSITION", typeof(long),
                    "COLUMN_HASDEFAULT", typeof(bool), "COLUMN_DEFAULT", typeof(string), "IS_NULLABLE", typeof(bool),
                    "DATA_TYPE", typeof(int), "CHARACTER_MAXIMUM_LENGTH", typeof(long));
                foreach (object[] table in Tables(Restriction(restrictions, 2)))
                {
                    foreach (object[] column in ReadRows("SELECT cid, name, type, \"notnull\", dflt_value, pk FROM pragma_table_info(@a0)", table[0]))
                    {
                        string columnName = (string)column[1];
                        if (Restriction(restrictions, 3) != null && !Restriction(restrictions, 3).Equals(columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        JetType type = JetType.FromDeclaredType(column[2] as string) ?? JetType.FromDeclaredType("TEXT");
                        result.Rows.Add(table[0], columnName, Convert.ToInt64(column[0]) + 1, !(column[4] is DBNull), column[4],
                            Convert.ToInt64(column[3]) == 0 && Convert.ToInt64(column[5]) == 0, (int)type.OleDbType,
                            type.MaxLength.HasValue ? (object)type.MaxLength.Value : DBNull.Value);
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Primary_Keys)
            {
                AddColumns(result, "TABLE_NAME", typeof(string), "COLUMN_NAME", typeof(string), "ORDINAL", typeof(long), "PK_NAME", typeof(string));
                foreach (object[] table in Tables(Restriction(restrictions, 2)))
                {
                    foreach (object[] column in ReadRows("SELECT name, pk FROM pragma_table_info(@a0) WHERE pk > 0 ORDER BY pk", table[0]))
                    {
                        // PK_NAME is a fixed name in this stub, whereas the provider gives the
                        // name of the table's primary-key index.
                        result.Rows.Add(table[0], column[0], Convert.ToInt64(column[1]), "PrimaryKey");
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Foreign_Keys)
            {
                // The provider's Foreign_Keys rowset also gives the key names and the update and
                // delete rules, which this stub leaves out.
                AddColumns(result, "PK_TABLE_NAME", typeof(string), "PK_COLUMN_NAME", typeof(string),
                    "FK_TABLE_NAME", typeof(string), "FK_COLUMN_NAME", typeof(string), "ORDINAL", typeof(long));
                foreach (object[] table in Tables(Restriction(restrictions, 5)))
                {
                    foreach (object[] key in ReadRows("SELECT \"table\", \"to\", \"from\", seq FROM pragma_foreign_key_list(@a0)", table[0]))
                    {
                        object primaryColumn = key[1];
                        if (primaryColumn is DBNull)
                        {
                            List<object[]> primary = ReadRows("SELECT name FROM pragma_table_info(@a0) WHERE pk = 1", key[0]);
                            primaryColumn = primary.Count > 0 ? primary[0][0] : DBNull.Value;
                        }
                        if (Restriction(restrictions, 2) == null || Restriction(restrictions, 2).Equals((string)key[0], StringComparison.OrdinalIgnoreCase))
                        {
                            result.Rows.Add(key[0], primaryColumn, table[0], key[2], Convert.ToInt64(key[3]) + 1);
                        }
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Procedures)
            {
                AddColumns(result, "PROCEDURE_NAME", typeof(string), "PROCEDURE_DEFINITION", typeof(string));
            }
            else
            {
                throw new ArgumentException("The Microsoft.Jet.OLEDB.4.0 provider does not support the specified schema rowset.");
            }
            return result;
        }

        private static string Restriction(object[] restrictions, int index)
        {
            return restrictions != null && index < restrictions.Length ? restrictions[index] as string : null;
        }

        private static void AddColumns(DataTable table, params object[] namesAndTypes)
        {
            for (int i = 0; i < namesAndTypes.Length; i += 2)
            {
                table.Columns.Add((string)namesAndTypes[i], (Type)namesAndTypes[i + 1]);
            }
        }

        /// <summary>Name and Jet table type (TABLE, VIEW, SYSTEM TABLE) of the tables, or of the one named.</summary>
        private List<object[]> Tables(string name)
        {
            return ReadRows(
                "SELECT name, CASE WHEN name LIKE 'sqlite%' THEN 'SYSTEM TABLE' WHEN type = 'view' THEN 'VIEW' ELSE 'TABLE' END " +
                "FROM sqlite_master WHERE type IN ('table', 'view') AND (@a0 IS NULL OR name = @a0 COLLATE NOCASE) ORDER BY name",
                (object)name ?? DBNull.Value);
        }

        #endregion
    }
}
