/*
 * Hands out pooled database connections. GetPool finds or creates one DbConnectionPool per
 * database type and connection string. Each pool keeps a stack of idle open connections, which
 * GetConnection reuses before it opens a new one. The manager's dictionary and each pool's stack
 * have separate locks. A disposed pool removes itself from the manager, so the next GetPool for
 * the same key builds a new pool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Keeps one connection pool per connection string. Disposing a pool closes its idle
    /// connections and removes it; the next GetPool builds a new one.
    /// </summary>
    public static class DbConnectionPoolManager
    {
        private static readonly Dictionary<string, DbConnectionPool> s_pools = new Dictionary<string, DbConnectionPool>();
        private static readonly object s_lock = new object();

        public static DbConnectionPool GetPool(ConnectionStringBase connectionString)
        {
            // The key joins UsedDatabase and the connection string with a bar, as in
            // "<database>|Data Source=a.db", so the same string used with two database types gives
            // two pools.
            string key = connectionString.UsedDatabase + "|" + (string)connectionString;
            lock (s_lock)
            {
                // Lookup and insert happen under one lock, so concurrent callers with the same key
                // get the same pool.
                if (!s_pools.TryGetValue(key, out DbConnectionPool pool))
                {
                    pool = new DbConnectionPool(key, connectionString);
                    s_pools.Add(key, pool);
                }
                return pool;
            }
        }

        public static IDbMaintenance GetMaintenance(ConnectionStringBase connectionString)
        {
            // Not cached: every call builds a new DbMaintenance.
            return new DbMaintenance(connectionString);
        }

        private static void Remove(string key, DbConnectionPool pool)
        {
            lock (s_lock)
            {
                // The entry is removed only if it still maps to this pool, so disposing an older
                // pool cannot drop a newer one registered under the same key.
                if (s_pools.TryGetValue(key, out DbConnectionPool known) && known == pool)
                    s_pools.Remove(key);
            }
        }

        /// <summary>
        /// The open connections of one database: a released connection is handed out again,
        /// a disposed one is closed for good.
        /// </summary>
        public sealed class DbConnectionPool : IDbConnectionPool, IDisposable
        {
            private readonly string _key;
            private readonly DbProviderFactory _factory;
            private readonly string _connectionString;
            /// <summary>
            /// A stack, so the most recently released connection is handed out first.
            /// </summary>
            private readonly Stack<DbConnection> _idle = new Stack<DbConnection>();
            private readonly object _lock = new object();

            internal DbConnectionPool(string key, ConnectionStringBase connectionString)
            {
                _key = key;
                _factory = DBProvider.GetProviderFactory(connectionString.UsedDatabase);
                Adaption = DBProvider.GetAdaption(connectionString.UsedDatabase, connectionString.UseLegacySql);
                _connectionString = (string)connectionString;
                DataSource = connectionString.DatabasePath;
            }

            public string DataSource { get; }

            public IDbAdaption Adaption { get; }

            public DbConnection GetConnection()
            {
                lock (_lock)
                {
                    // Idle connections that are no longer open are disposed and skipped until an
                    // open one is found or the stack is empty.
                    while (_idle.Count > 0)
                    {
                        DbConnection pooled = _idle.Pop();
                        if (pooled.State == ConnectionState.Open)
                            return pooled;
                        pooled.Dispose();
                    }
                }
                // The new connection is created and opened outside the lock, so a slow Open does
                // not hold up other callers.
                DbConnection connection = _factory.CreateConnection();
                connection.ConnectionString = _connectionString;
                connection.Open();
                return connection;
            }

            /// <summary>
            /// Null is ignored, and a connection that is not open is disposed instead of pooled;
            /// the idle stack has no size limit.
            /// </summary>
            public void ReleaseConnection(DbConnection connection)
            {
                if (connection == null) return;
                if (connection.State != ConnectionState.Open)
                {
                    connection.Dispose();
                    return;
                }
                lock (_lock)
                {
                    _idle.Push(connection);
                }
            }

            public void DisposeConnection(DbConnection connection)
            {
                // Closes the connection for good instead of returning it to the pool.
                connection?.Dispose();
            }

            public DbDataAdapter CreateDataAdapter(EventHandler<RowUpdatedEventArgs> handlerRowUpdated)
            {
                DbDataAdapter adapter = _factory.CreateDataAdapter();
                // The row-updated handler is attached only when the factory yields an
                // SQLiteDataAdapter; with any other provider it is ignored.
                if (handlerRowUpdated != null && adapter is SQLiteDataAdapter liteAdapter)
                    liteAdapter.RowUpdated += handlerRowUpdated;
                return adapter;
            }

            public DbCommand CreateCommand()
            {
                return _factory.CreateCommand();
            }

            /// <summary>
            /// Closes the idle connections; connections still handed out are closed by their users.
            /// </summary>
            public void Dispose()
            {
                // Deregistering first means that any later GetPool builds a new pool instead of
                // returning this one.
                Remove(_key, this);
                lock (_lock)
                {
                    while (_idle.Count > 0)
                        _idle.Pop().Dispose();
                }
            }
        }
    }
}
