/*
 * Wraps one OleDatabaseConnection and its current transaction behind a small facade. A caller
 * constructs it with a database file path and optional password, then calls OpenDBConnection.
 * After that it runs SQL through ExecuteDBQuery, ExecuteDBNonQuery or ExecuteScalarDBQuery; each
 * builds an OleDatabaseCommand on the connection's underlying OleDbConnection, executes it and
 * disposes it. Transactions are begun, committed and rolled back through the connection, and the
 * stored transaction is attached to commands only when hasTransaction is true. OpenDBConnection
 * must come first, because the connection field is null before opening and after
 * CloseDBConnection.
 */
using System;
using System.Data;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// This class defines a base blueprint for OleDatabaseAccess.
    /// </summary>
    public class OleDatabaseAccess
    {
        private string m_DatabasePath = "";
        /// <summary>
        /// An empty password is passed on as is; OleDatabaseConnection substitutes its own default
        /// for an empty value.
        /// </summary>
        private string m_DatabasePassword = "";
        private OleDatabaseConnection m_OleDbConnection;
        private System.Data.OleDb.OleDbTransaction m_OleDbTransaction;

        public OleDatabaseAccess(string databaseFileName)
        {
            m_DatabasePath = databaseFileName;
        }
        public OleDatabaseAccess(string databaseFileName, string password)
        {
            m_DatabasePath = databaseFileName;
            m_DatabasePassword = password;
        }

        public void OpenDBConnection()
        {
            // Each call builds a fresh connection object from the stored path and password, then
            // opens it.
            m_OleDbConnection = new OleDatabaseConnection(m_DatabasePath, m_DatabasePassword);
            m_OleDbConnection.Open();   
        }
        public void CloseDBConnection()
        {
            if (m_OleDbConnection != null)
            {
                m_OleDbConnection.Close();
                // Clearing the field makes State report Closed, and any further execute or
                // transaction call needs OpenDBConnection again.
                m_OleDbConnection = null;
            }
        }

        public ConnectionState State
        {
            get {
                if (m_OleDbConnection != null)
                {
                    return m_OleDbConnection.State;
                }
                else
                {
                    // Having no connection object counts as closed, so State is safe to read
                    // before OpenDBConnection.
                    return ConnectionState.Closed;
                }  
            }
        }
        
        public void BeginTransaction()
        {
            // The connection also keeps this transaction internally. EndTransaction and
            // RollBackTransaction act on the connection's copy, while this field is what gets
            // attached to commands.
            m_OleDbTransaction = m_OleDbConnection.BeginTransaction();
        }
        public void EndTransaction()
        {
            m_OleDbConnection.CommitTransaction();
            // Once cleared, a later command run with hasTransaction true is built with a null
            // transaction.
            m_OleDbTransaction = null;
        }
        public void RollBackTransaction()
        {
            m_OleDbConnection.RollbackTransaction();
            m_OleDbTransaction = null;
        }

        public DataTable ExecuteDBQuery(
            string sqlQuery,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
            bool hasTransaction)
        {
            // The check lowercases and trims first, so "  SELECT * FROM t" passes. Statements
            // starting with "transform" are rejected here, even though OleDatabaseCommand can run
            // them.
            if (!sqlQuery.ToLower().Trim().StartsWith("select"))
            {
                throw new InvalidOperationException("SQL 'select' query expected.");
            }

            OleDatabaseCommand dbCommand = null;
            if (hasTransaction)
            {
                // hasTransaction only picks the constructor, so BeginTransaction must already have
                // stored a transaction.
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters, m_OleDbTransaction);
            }
            else
            {
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters);
            }

            // For a select, Execute returns a DataTable copied out of its DataSet, so the table
            // stays valid after Dispose.
            DataTable dataTable = (DataTable)dbCommand.Execute();
            dbCommand.Dispose();

            return dataTable;
        }
        public int ExecuteDBNonQuery(
            string sqlQuery, 
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
            bool hasTransaction)
        {
            // Only select is rejected. DDL such as "drop table t" passes and yields -1, and an
            // unrecognised leading keyword makes Execute throw InvalidOperationException.
            if (sqlQuery.ToLower().Trim().StartsWith("select"))
            {
                throw new InvalidOperationException("SQL 'insert', 'update' or 'delete' query expected.");
            }

            OleDatabaseCommand dbCommand = null;
            if (hasTransaction)
            {
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters, m_OleDbTransaction);
            }
            else
            {
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters);
            }

            // Execute boxes an int for every non-select kind, so the cast holds: the row count for
            // insert, update and delete, and -1 for create, drop and alter.
            int rowsAffected = (int)dbCommand.Execute();
            dbCommand.Dispose();

            return rowsAffected;
        }
        public object ExecuteScalarDBQuery(
            string sqlQuery,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
            bool hasTransaction)
        {
            if (!sqlQuery.ToLower().Trim().StartsWith("select"))
            {
                throw new InvalidOperationException("SQL 'select' query expected.");
            }

            OleDatabaseCommand dbCommand = null;
            if (hasTransaction)
            {
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters, m_OleDbTransaction);
            }
            else
            {
                dbCommand = new OleDatabaseCommand(m_OleDbConnection.Reference, sqlQuery, parameters);
            }

            DataTable scalarResult = (DataTable)dbCommand.Execute();
            dbCommand.Dispose();

            // Returns the first column of the first row. For example, "select count(*) from t"
            // gives a one-cell table. An empty result gives null rather than throwing.
            if (scalarResult.Rows.Count > 0 && scalarResult.Rows[0].ItemArray.Length > 0)
            {
                return scalarResult.Rows[0].ItemArray[0];
            }
            else
            {
                return null;
            }
        }
    }
}
