// Stand-in for System.Data.OleDb.OleDbTransaction with the Jet engine: an SQLite transaction.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A transaction on an <see cref="OleDbConnection"/>; usable until it is committed or rolled back.
    /// </summary>
    public sealed class OleDbTransaction : IDisposable
    {
        /// <summary>
        /// The connection is kept private here; OleDbTransaction also exposes it through a public
        /// Connection property.
        /// </summary>
        private OleDbConnection m_Connection;
        private SqliteTransaction m_SqliteTransaction;
        private IsolationLevel m_IsolationLevel;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction sqliteTransaction, IsolationLevel isolationLevel)
        {
            m_Connection = connection;
            m_SqliteTransaction = sqliteTransaction;
            m_IsolationLevel = isolationLevel;
        }

        public IsolationLevel IsolationLevel
        {
            get { return m_IsolationLevel; }
        }

        public void Commit()
        {
            Complete().Commit();
        }

        public void Rollback()
        {
            Complete().Rollback();
        }

        public void Dispose()
        {
            if (m_SqliteTransaction != null && m_Connection.ActiveTransaction == this && m_Connection.State == ConnectionState.Open)
            {
                Rollback();
            }
        }

        private SqliteTransaction Complete()
        {
            if (m_SqliteTransaction == null || m_Connection.ActiveTransaction != this || m_Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
            }
            SqliteTransaction transaction = m_SqliteTransaction;
            m_SqliteTransaction = null;
            m_Connection.ActiveTransaction = null;
            return transaction;
        }
    }
}
