/*
 * Wraps an OleDbCommand whose kind is classified once, at construction, from the leading keyword
 * of the trimmed SQL text; Execute then dispatches on that kind. Select and transform statements
 * are filled through an OleDbDataAdapter into a DataSet, and a copy of the first table is
 * returned. Insert, update and delete return a boxed affected-row count, and insert also reads the
 * new identity. Create, drop and alter return -1. Parameters from the collection are copied onto
 * the command at every Execute. EffectedRecords, InsertedRecordId and DataStorage describe the
 * most recent Execute.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// A class that  provides a command blueprint which is required to execute query on Ole standard databases.
    /// </summary>
    public class OleDatabaseCommand : IDisposable
    {
        /// <summary>
        /// Statement kinds recognised by their leading keyword; Unknown makes Execute throw.
        /// </summary>
        private enum CommandStringType
        {
            Unknown,
            Select,
            Insert,
            Update,
            Delete,
            Create,
            Drop,
            Alter,
            Transform
        }
        private string m_CommandString = "";
        private OleDbCommand m_OleDbCommand;
        /// <summary>
        /// Used to Fill select and transform results; the create, drop and alter branches replace
        /// it with a new adapter.
        /// </summary>
        private OleDbDataAdapter m_DataAdapter = new OleDbDataAdapter();
        private CommandStringType m_CommandStringType = CommandStringType.Unknown;

        private OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            m_CommandParameterCollection;
        private DataSet m_DataSet;

        /// <summary>
        /// Stays -1 until an Execute sets it. Select and transform store the rows returned, insert,
        /// update and delete the rows affected, and DDL -1.
        /// </summary>
        private int m_EffectedRecords = -1;
        /// <summary>
        /// Set only by an insert; every other branch resets it to -1.
        /// </summary>
        private int m_InsertedRecordId = -1;

        public OleDatabaseCommand(OleDbConnection connection, string commandString)
        {
            if (connection == null)
            {
                throw new ArgumentNullException();
            }
            // The text is trimmed before the test, so a whitespace-only command is rejected the
            // same as an empty one.
            if (string.IsNullOrEmpty(commandString.Trim()))
            {
                throw new ArgumentNullException();
            }
          
            m_CommandString = commandString.Trim();
            // Must follow the assignment above, because DetermineCommandStringType reads
            // m_CommandString rather than taking a parameter.
            m_CommandStringType = DetermineCommandStringType();
            m_OleDbCommand = new OleDbCommand(m_CommandString, connection);
        }
        public OleDatabaseCommand(OleDbConnection connection, string commandString, OleDbTransaction transaction)
        {
            if (connection == null)
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrEmpty(commandString.Trim()))
            {
                throw new ArgumentNullException();
            }

            m_CommandString = commandString.Trim();
            m_CommandStringType = DetermineCommandStringType();
            m_OleDbCommand = new OleDbCommand(m_CommandString, connection, transaction);
        }
        public OleDatabaseCommand(OleDbConnection connection, string commandString, 
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameterCollection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrEmpty(commandString.Trim()))
            {
                throw new ArgumentNullException();
            }

            m_CommandString = commandString.Trim();
            m_CommandStringType = DetermineCommandStringType();
            m_CommandParameterCollection = commandParameterCollection;
            m_OleDbCommand = new OleDbCommand(m_CommandString, connection);
        }
        public OleDatabaseCommand(OleDbConnection connection, string commandString, 
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameterCollection,
            OleDbTransaction transaction)
        {
            if(connection == null)
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrEmpty(commandString.Trim()))
            {
                throw new ArgumentNullException();
            }

            m_CommandString = commandString.Trim();
            m_CommandStringType = DetermineCommandStringType();
            m_CommandParameterCollection = commandParameterCollection;
            m_OleDbCommand = new OleDbCommand(m_CommandString, connection, transaction);
        }

        /// <summary>
        /// Prefixes are tested in order against the lowercased text. "Select * from t" becomes
        /// Select. "insert into" must have exactly one space, so "INSERT  INTO t" with two spaces,
        /// or "with ..." queries, fall through to Unknown.
        /// </summary>
        private CommandStringType DetermineCommandStringType()
        {
            if (m_CommandString.ToLower().StartsWith("select"))
            {
                return CommandStringType.Select;
            }
            else if (m_CommandString.ToLower().StartsWith("insert into"))
            {
                return CommandStringType.Insert;
            }
            else if (m_CommandString.ToLower().StartsWith("update"))
            {
                return CommandStringType.Update;
            }
            else if (m_CommandString.ToLower().StartsWith("delete"))
            {
                return CommandStringType.Delete;
            }
            else if (m_CommandString.ToLower().StartsWith("create"))
            {
                return CommandStringType.Create;
            }
            else if (m_CommandString.ToLower().StartsWith("drop"))
            {
                return CommandStringType.Drop;
            }
            else if (m_CommandString.ToLower().StartsWith("alter"))
            {
                return CommandStringType.Alter;
            }
            else if (m_CommandString.ToLower().StartsWith("transform"))
            {
                return CommandStringType.Transform;
            }

            return CommandStringType.Unknown;
        }

        public OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ParameterCollection
        {
            get {
                return m_CommandParameterCollection;
            }
            set {
                m_CommandParameterCollection = value;
            }
        }
        public int EffectedRecords
        {
            get { return m_EffectedRecords; }
        }
        public int InsertedRecordId
        {
            get { return m_InsertedRecordId; }
        }

        /// <summary>
        /// Creates the collection on first use; the collection's Add silently drops a parameter
        /// whose name is already present.
        /// </summary>
        public void AddParameter(OleDatabaseCommandParameter commandParameter)
        {
            if (m_CommandParameterCollection == null)
            {
                m_CommandParameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            }
            m_CommandParameterCollection.Add(commandParameter);
        }

        private void AssignCommandParameter()
        {
            // When there are no parameters, whatever is already on the OleDbCommand is left alone.
            // Clearing first keeps repeated Execute calls from stacking duplicates.
            if (m_CommandParameterCollection != null && m_CommandParameterCollection.Count() > 0)
            {
                m_OleDbCommand.Parameters.Clear();

                foreach (OleDatabaseCommandParameter item in m_CommandParameterCollection)
                {
                    // OleDbCommand binds parameters by position, not by name, so the collection's
                    // insertion order must match the order of placeholders in the SQL.
                    m_OleDbCommand.Parameters.Add(item.Name, item.Type).Value = item.Value;
                }
            }
        }
        public object Execute()
        {
            // This check sits outside the try, so it surfaces with its own message instead of
            // being rewrapped.
            if (m_OleDbCommand.Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Database connection has to be open.");
            }

            AssignCommandParameter();

            try
            {
                switch (m_CommandStringType)
                {
                    case CommandStringType.Select:
                    {
                        m_DataSet = new DataSet("CommandExecutionResult");
                        m_DataAdapter.SelectCommand = m_OleDbCommand;
                        // Results go into a table named "QueryResult". Copying it detaches the
                        // returned table from m_DataSet, so caller edits don't alter DataStorage.
                        m_DataAdapter.Fill(m_DataSet, "QueryResult");

                        object result = m_DataSet.Tables[0].Copy();
                        m_InsertedRecordId = -1;
                        // For a select, the affected count means the number of rows returned.
                        m_EffectedRecords = m_DataSet.Tables[0].Rows.Count;

                        return result;
                    }
                    case CommandStringType.Insert:
                    {
                        m_DataAdapter.InsertCommand = m_OleDbCommand;
                        m_DataSet = null;
                        // The statement runs directly through ExecuteNonQuery; the adapter
                        // assignment above plays no part in running it.
                        m_EffectedRecords = m_OleDbCommand.ExecuteNonQuery();
                        object result = m_EffectedRecords;

                        // Reusing the same command keeps the same connection and transaction, so
                        // @@IDENTITY reports the identity generated by the insert just run.
                        m_OleDbCommand.CommandText = "SELECT @@IDENTITY";
                        // The unboxing cast needs an Int32 result; any other type throws and is
                        // rewrapped by the catch below.
                        m_InsertedRecordId = (int)m_OleDbCommand.ExecuteScalar();

                        // Returns the affected-row count; the new identity is only available
                        // through InsertedRecordId.
                        return result;
                    }
                    case CommandStringType.Update:
                    {
                        m_DataAdapter.UpdateCommand = m_OleDbCommand;
                        m_DataSet = null;
                        m_EffectedRecords = m_OleDbCommand.ExecuteNonQuery();
                        object result = m_EffectedRecords;

                        m_InsertedRecordId = -1;

                        return result;
                    }
                    case CommandStringType.Delete:
                    {
                        m_DataAdapter.DeleteCommand = m_OleDbCommand;
                        m_DataSet = null;
                        m_EffectedRecords = m_OleDbCommand.ExecuteNonQuery();
                        object result = m_EffectedRecords;

                        m_InsertedRecordId = -1;

                        return result;
                    }
                    case CommandStringType.Create:
                    {
                        m_DataAdapter = new OleDbDataAdapter();
                        m_DataSet = null;
                        m_EffectedRecords = -1;
                        object result = m_EffectedRecords;

                        m_InsertedRecordId = -1;

                        // The result was fixed at -1 beforehand, so whatever count ExecuteNonQuery
                        // reports is discarded.
                        m_OleDbCommand.ExecuteNonQuery();

                        return result;
                    }
                    case CommandStringType.Drop:
                    {
                        m_DataAdapter = new OleDbDataAdapter();
                        m_DataSet = null;
                        m_EffectedRecords = -1;
                        object result = m_EffectedRecords;

                        m_InsertedRecordId = -1;

                        m_OleDbCommand.ExecuteNonQuery();

                        return result;
                    }
                    case CommandStringType.Alter:
                    {
                        m_DataAdapter = new OleDbDataAdapter();
                        m_DataSet = null;
                        m_EffectedRecords = -1;
                        object result = m_EffectedRecords;

                        m_InsertedRecordId = -1;

                        m_OleDbCommand.ExecuteNonQuery();

                        return result;
                    }
                    case CommandStringType.Transform:
                    {
                        // TRANSFORM is Jet's crosstab query and returns rows, so it takes the same
                        // Fill path as select.
                        m_DataSet = new DataSet("CommandExecutionResult");
                        m_DataAdapter.SelectCommand = m_OleDbCommand;
                        m_DataAdapter.Fill(m_DataSet, "QueryResult");
                        object result = m_DataSet.Tables[0].Copy();

                        m_InsertedRecordId = -1;
                        m_EffectedRecords = m_DataSet.Tables[0].Rows.Count;

                        return result;
                    }

                    default:
                        // Thrown inside the try, so it passes through the catch and is rewrapped
                        // with the same message.
                        throw new InvalidOperationException("Unknown command string type.");
                }
            }
            catch (Exception exception)
            {
                // Every failure, including OleDbException, becomes an InvalidOperationException
                // carrying only the message. The original exception type and inner details are not
                // kept.
                throw new InvalidOperationException(exception.Message);
            }
        }

        /// <summary>
        /// Only the OleDbCommand is released; the connection belongs to the caller, and the adapter
        /// is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (m_OleDbCommand != null)
            {
                m_OleDbCommand.Dispose();
            }
        }

        public DataSet DataStorage
        {
            get
            {
                if (m_DataSet != null)
                {
                    // Returns a copy so callers cannot change the stored result. It is null before
                    // any Execute and after a non-select run.
                    return m_DataSet.Copy();
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
