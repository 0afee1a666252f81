// Stand-in for System.Data.OleDb.OleDbException: an error the Jet engine (here SQLite) reports.
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// The error the database engine reports for a connection or a command.
    /// </summary>
    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
