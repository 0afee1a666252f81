using System.Data;
using Dial.Data.OleDatabases;

namespace Structure
{
    /// <summary>
    /// The DBA's connection to the catalogue database: the OleDatabaseAccess of Dial.Data.OleDatabases
    /// with the database system it works on and the calls without parameters.
    /// </summary>
    public class DBI : OleDatabaseAccess
    {
        /// <summary>
        /// The database system of the catalogue: an MS Access (Jet) file
        /// </summary>
        public static DatabaseTypes DBType
        {
            get { return DatabaseTypes.MSAccess; }
        }

        public DBI(string databaseFileName) : base(databaseFileName) { }

        public DBI(string databaseFileName, string password) : base(databaseFileName, password) { }

        /// <summary>
        /// Executes a select statement that carries no parameters
        /// </summary>
        public DataTable ExecuteDBQueryRaw(string sqlQuery, bool hasTransaction)
        {
            return ExecuteDBQuery(sqlQuery, new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>(), hasTransaction);
        }

        /// <summary>
        /// Executes an insert, update, delete or other statement that carries no parameters
        /// </summary>
        public int ExecuteDBNonQueryRaw(string sqlQuery, bool hasTransaction)
        {
            return ExecuteDBNonQuery(sqlQuery, new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>(), hasTransaction);
        }
    }
}
