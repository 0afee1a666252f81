/*
 * Assigns codes 1 to 4 to database types; no member has the value 0.
 */
namespace Structure
{
    public enum DatabaseTypes : int
    {
        MSAccess = 1,
        SQLite = 2,
        PostgreSQL = 3,
        MSSQL = 4,
    }
}
