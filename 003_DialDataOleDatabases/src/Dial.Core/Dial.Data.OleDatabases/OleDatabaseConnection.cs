/*
 * Builds and owns one OleDbConnection plus the most recently begun OleDbTransaction. It is set up
 * either from a full connection string, with the file name and password parsed back out, or from a
 * file name and password substituted into a Jet 4.0 template. Open and Close skip the call when
 * the connection is already in that state, and BeginTransaction opens it if needed.
 * CommitTransaction and RollbackTransaction act on the stored transaction. DatabaseFileName and
 * Password can change only while the connection is closed, and each change rebuilds the connection
 * string from the template.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Dial.Exceptions;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// A class that provides a base connection blueprint to an Ole standard database.
    /// </summary>
    public class OleDatabaseConnection
    {
        /// <summary>
        /// %Database and %Password are filled by plain text replacement; the values are inserted
        /// unquoted.
        /// </summary>
        private const string DefaultConnectionString =
            "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=%Database; Jet OLEDB:Database Password=%Password;";

        /// <summary>
        /// Used whenever no password is supplied, so the template's password slot is never left
        /// empty.
        /// </summary>
        private const string DefaultPassword = "''";

        private string m_DatabaseFileName = "";
        private string m_DatabasePassword = DefaultPassword;
        private OleDbConnection m_OleDbConnection = new OleDbConnection();
        private OleDbTransaction m_OleDbTransaction;

        /// <summary>
        /// Returns the text between the property name and the next ';', or to the end of the
        /// string. With "Provider=X; Data Source=C:\a.mdb; Jet OLEDB:Database Password=pw;", "Data
        /// Source=" yields "C:\a.mdb". "Password=" is found inside "Database Password=" and yields
        /// "pw". A name missing from the string, or found at index 0, yields "".
        /// </summary>
        private string GetConnectionStringPropertyValue(string connectionString, string propertyName)
        {
            int startIndex = connectionString.IndexOf(propertyName, 0);
            if (startIndex == -1 || startIndex == 0)
            {
                return "";
            }
            startIndex += propertyName.Length;

            int endIndex = connectionString.IndexOf(";", startIndex);
            if (endIndex == -1)
            {
                endIndex = connectionString.Length;
            }

            return connectionString.Substring(startIndex, endIndex - startIndex);
        }


        public OleDatabaseConnection(string connectionString)
        {
            if (!string.IsNullOrEmpty(connectionString))
            {
                // Only checks that both substrings appear, case-sensitively; the rest of the
                // string is handed to OleDbConnection unchanged.
                if (connectionString.Contains("Provider=") && 
                    connectionString.Contains("Data Source="))
                {
                    m_OleDbConnection.ConnectionString = connectionString;

                    m_DatabaseFileName = GetConnectionStringPropertyValue(
                        connectionString, "Data Source=");
                    // If the string has no "Password=", the password becomes "" rather than
                    // DefaultPassword.
                    m_DatabasePassword = GetConnectionStringPropertyValue(
                        connectionString, "Password=");
                }
                else
                {
                    throw new ArgumentException("Invalid connection string.");
                }
            }
            else
            {
                throw new ArgumentNullException();
            }
        }
        public OleDatabaseConnection(string databaseFileName, string password)
        {
            if (!string.IsNullOrEmpty(databaseFileName))
            {
                m_DatabaseFileName = databaseFileName;
                // A null or empty password keeps DefaultPassword.
                if (!string.IsNullOrEmpty(password))
                {
                    m_DatabasePassword = password;
                }

                m_OleDbConnection.ConnectionString = DefaultConnectionString
                    .Replace("%Database", m_DatabaseFileName)
                    .Replace("%Password", m_DatabasePassword);
            }
            else
            {
                throw new ArgumentNullException();
            }
        }

        public ConnectionState Open()
        {
            if (m_OleDbConnection.State != ConnectionState.Open)
            {
                try
                {
                    m_OleDbConnection.Open();
                }
                catch (OleDbException ex)
                {
                    // Only OleDbException is wrapped, with the original as inner exception; other
                    // exceptions propagate unchanged.
                    throw new OleDatabaseException(ex.Message, ex);
                }
            }
            // Returns the constant Open rather than re-reading the connection's State.
            return ConnectionState.Open;
        }
        public ConnectionState Close()
        {
            if (m_OleDbConnection.State != ConnectionState.Closed)
            {
                m_OleDbConnection.Close();
            }
            return ConnectionState.Closed;
        }
        public ConnectionState State
        {
            get {
                return m_OleDbConnection.State;
            }
        }

        public OleDbConnection Reference
        {
            // Commands are created on this instance, so closing or reconfiguring this object
            // affects every command built from it.
            get { return m_OleDbConnection; }
        }

        public OleDbTransaction Transaction
        {
            get
            {
                return m_OleDbTransaction;
            }
        }
        public IsolationLevel TransactionIsolationLevel
        {
            get
            {
                // Requires an earlier BeginTransaction; until then the stored transaction is null.
                return m_OleDbTransaction.IsolationLevel;
            }
        }
        public OleDbTransaction BeginTransaction()
        {
            if (m_OleDbConnection.State != ConnectionState.Open)
            {
                try
                {
                    m_OleDbConnection.Open();
                }
                catch (OleDbException ex)
                {
                    throw new OleDatabaseException(ex.Message, ex);
                }
            }
            // The new transaction replaces the stored one, so commit and rollback always act on
            // the latest begun transaction.
            m_OleDbTransaction = m_OleDbConnection.BeginTransaction();
            return m_OleDbTransaction;
        }
        public OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (m_OleDbConnection.State != ConnectionState.Open)
            {
                try
                {
                    m_OleDbConnection.Open();
                }
                catch (OleDbException ex)
                {
                    throw new OleDatabaseException(ex.Message, ex);
                }
            }
            m_OleDbTransaction = m_OleDbConnection.BeginTransaction(isolationLevel);
            return m_OleDbTransaction;
        }
        public void CommitTransaction()
        {
            if (m_OleDbConnection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Database connection has to be open.");
            }
            // The field still refers to the committed transaction afterwards; a new
            // BeginTransaction is needed before the next commit or rollback.
            m_OleDbTransaction.Commit();
        }
        public void RollbackTransaction()
        {
            if (m_OleDbConnection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Database connection has to be open.");
            }
            m_OleDbTransaction.Rollback();
        }

        public string DatabaseFileName
        {
            get
            {
                return m_DatabaseFileName;
            }
            set
            {
                // Allowed only while closed; any other state throws InvalidOperationException. The
                // string is rebuilt from the Jet template, so a connection string passed to the
                // first constructor is replaced.
                if (m_OleDbConnection.State == ConnectionState.Closed)
                {
                    m_DatabaseFileName = value;
                    m_OleDbConnection.ConnectionString = DefaultConnectionString
                        .Replace("%Database", value)
                        .Replace("%Password", m_DatabasePassword);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        public string Password
        {
            get
            {
                return m_DatabasePassword;
            }
            set
            {
                if (m_OleDbConnection.State == ConnectionState.Closed)
                {
                    // Resetting to the default first means a null or empty value leaves
                    // DefaultPassword in the connection string.
                    m_DatabasePassword = DefaultPassword;
                    if (!string.IsNullOrEmpty(value))
                    {
                        m_DatabasePassword = value;
                    }

                    m_OleDbConnection.ConnectionString = DefaultConnectionString
                        .Replace("%Database", m_DatabaseFileName)
                        .Replace("%Password", m_DatabasePassword);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
