// Stand-in for System.Data.OleDb.OleDbCommand (with its parameters) on the Jet engine: the Jet SQL is
// turned into SQLite's (JetSql) and run through Mono.Data.Sqlite; values come back typed as Jet gives them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A Jet SQL statement on an <see cref="OleDbConnection"/>. Its parameters bind by position to the
    /// statement's [Name:] placeholders, as in Jet.
    /// </summary>
    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex InsertTable = new Regex(@"^\s*INSERT\s+INTO\s+(\[[^\]]+\]|[^\s(]+)", RegexOptions.IgnoreCase);
        private static readonly Regex PlainName = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");
        // SQLite names a column of a bracketed join whose name that join holds twice "Name:1"; Jet names it Name.
        private static readonly Regex JoinedNameSuffix = new Regex(@":\d+$");

        private string m_CommandText;
        private OleDbConnection m_Connection;
        private OleDbTransaction m_Transaction;
        private OleDbParameterCollection m_Parameters = new OleDbParameterCollection();

        /// <summary>
        /// Only the two constructors that take a connection exist in this stub; OleDbCommand also
        /// has a parameterless constructor and one that takes just the command text.
        /// </summary>
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            m_CommandText = cmdText;
            m_Connection = connection;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
            : this(cmdText, connection)
        {
            m_Transaction = transaction;
        }

        public string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value; }
        }

        /// <summary>
        /// Connection has no setter in this stub, unlike OleDbCommand, whose connection can be
        /// assigned after the command is built.
        /// </summary>
        public OleDbConnection Connection
        {
            get { return m_Connection; }
        }

        public OleDbTransaction Transaction
        {
            get { return m_Transaction; }
            set { m_Transaction = value; }
        }

        public OleDbParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Prepare("ExecuteNonQuery"))
            {
                try
                {
                    int rowsAffected = command.ExecuteNonQuery();

                    // An insert into a table with an AutoNumber column sets @@IDENTITY.
                    Match insert = InsertTable.Match(m_CommandText);
                    if (insert.Success && rowsAffected > 0)
                    {
                        string table = insert.Groups[1].Value.Trim('[', ']');
                        if (m_Connection.ReadRows("SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE " +
                            "AND sql LIKE '%AUTOINCREMENT%'", table).Count > 0)
                        {
                            m_Connection.LastIdentity = Convert.ToInt32(m_Connection.ReadRows("SELECT last_insert_rowid()")[0][0]);
                        }
                    }
                    return rowsAffected;
                }
                catch (SqliteException exception)
                {
                    throw new OleDbException(EngineMessage(exception), exception);
                }
            }
        }

        public object ExecuteScalar()
        {
            DataTable result = ExecuteTable("Table", "ExecuteScalar");
            return result.Rows.Count > 0 && result.Columns.Count > 0 ? result.Rows[0][0] : null;
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas OleDbCommand, being a Component, raises its
        /// Disposed event when it is disposed.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>The rows of a SELECT as a table named <paramref name="tableName"/>, typed as Jet gives them.</summary>
        internal DataTable ExecuteTable(string tableName, string method)
        {
            using (SqliteCommand command = Prepare(method))
            {
                try
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        int count = reader.FieldCount;
                        JetType[] types = new JetType[count];
                        for (int i = 0; i < count; i++)
                        {
                            types[i] = JetType.FromDeclaredType(reader.GetDataTypeName(i));
                        }
                        List<object[]> rows = new List<object[]>();
                        while (reader.Read())
                        {
                            object[] row = new object[count];
                            for (int i = 0; i < count; i++)
                            {
                                row[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
                            }
                            rows.Add(row);
                        }

                        DataTable table = new DataTable(tableName);
                        for (int i = 0; i < count; i++)
                        {
                            // Jet names a computed column without a name Expr1000, Expr1001... by its position.
                            string name = JoinedNameSuffix.Replace(reader.GetName(i), "");
                            if (types[i] == null && !PlainName.IsMatch(name))
                            {
                                name = "Expr" + (1000 + i);
                            }
                            string unique = name;
                            for (int k = 1; table.Columns.Contains(unique); k++)
                            {
                                unique = name + k;
                            }
                            table.Columns.Add(unique, types[i] != null ? types[i].ClrType : JetType.FromValues(rows, i));
                        }
                        foreach (object[] row in rows)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                row[i] = JetType.ToClr(row[i], table.Columns[i].DataType);
                            }
                            table.Rows.Add(row);
                        }
                        table.AcceptChanges();
                        return table;
                    }
                }
                catch (SqliteException exception)
                {
                    throw new OleDbException(EngineMessage(exception), exception);
                }
            }
        }

        /// <summary>SQLite's own words of an error, without Mono.Data.Sqlite's "SQLite error" line.</summary>
        private static string EngineMessage(SqliteException exception)
        {
            string[] lines = exception.Message.Split('\n');
            return lines[lines.Length - 1].Trim();
        }

        /// <summary>The SQLite command for this Jet statement, with the parameters bound.</summary>
        private SqliteCommand Prepare(string method)
        {
            if (m_Connection == null || m_Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is closed.");
            }
            if (m_Connection.ActiveTransaction != null && m_Transaction != m_Connection.ActiveTransaction)
            {
                throw new InvalidOperationException(method + " requires the command to have a transaction when the connection assigned to the command is in a pending local transaction.  The Transaction property of the command has not been initialized.");
            }

            List<string> names = new List<string>();
            SqliteCommand command = new SqliteCommand(JetSql.Translate(m_CommandText, m_Connection, names), m_Connection.Sqlite);
            for (int i = 0; i < names.Count; i++)
            {
                if (i >= m_Parameters.Count)
                {
                    command.Dispose();
                    throw new OleDbException("No value given for one or more required parameters.", null);
                }
                if (m_Parameters[i].Value == null)
                {
                    command.Dispose();
                    throw new OleDbException("Parameter " + names[i] + " has no default value.", null);
                }
                command.Parameters.AddWithValue("@p" + i, JetType.ToSqlite(m_Parameters[i].Value, m_Parameters[i].OleDbType));
            }
            return command;
        }
    }

    /// <summary>
    /// The parameters of an <see cref="OleDbCommand"/>, in the order they bind.
    /// </summary>
    public sealed class OleDbParameterCollection
    {
        private List<OleDbParameter> m_Parameters = new List<OleDbParameter>();

        public int Count
        {
            get { return m_Parameters.Count; }
        }

        /// <summary>
        /// Parameters are reached only by position and cannot be replaced here;
        /// OleDbParameterCollection also has a settable indexer and one by parameter name.
        /// </summary>
        public OleDbParameter this[int index]
        {
            get { return m_Parameters[index]; }
        }

        /// <summary>
        /// Add takes only a name and a type in this stub; the real collection also adds a ready
        /// OleDbParameter or a name with a value, among other overloads.
        /// </summary>
        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            OleDbParameter parameter = new OleDbParameter(parameterName, oleDbType);
            m_Parameters.Add(parameter);
            return parameter;
        }

        public void Clear()
        {
            m_Parameters.Clear();
        }
    }

    /// <summary>
    /// One parameter: its name, Jet type and value (null = not given; DBNull.Value = Null).
    /// </summary>
    public sealed class OleDbParameter
    {
        public OleDbParameter(string parameterName, OleDbType oleDbType)
        {
            ParameterName = parameterName;
            OleDbType = oleDbType;
        }

        /// <summary>
        /// The stub's parameter has only these three properties; OleDbParameter also has Size,
        /// Direction, Precision and Scale, among others.
        /// </summary>
        public string ParameterName { get; set; }
        public OleDbType OleDbType { get; set; }
        public object Value { get; set; }
    }
}
