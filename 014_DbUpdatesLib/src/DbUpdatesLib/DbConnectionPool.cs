using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;

namespace DbUpdatesLib
{
    /// <summary>
    /// Keeps the open connections of one database for the observers: a released connection is
    /// handed out again, a disposed one is closed for good.
    /// </summary>
    internal sealed class DbConnectionPool : IDbConnectionPool
    {
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;
        private readonly Stack<DbConnection> _idle = new Stack<DbConnection>();
        private readonly object _lock = new object();

        public DbConnectionPool(ConnectionStringBase connectionString)
        {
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
                while (_idle.Count > 0)
                {
                    DbConnection pooled = _idle.Pop();
                    if (pooled.State == ConnectionState.Open)
                        return pooled;
                    pooled.Dispose();
                }
            }
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }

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
            connection?.Dispose();
        }

        public DbDataAdapter CreateDataAdapter(EventHandler<RowUpdatedEventArgs> handlerRowUpdated)
        {
            DbDataAdapter adapter = _factory.CreateDataAdapter();
            if (handlerRowUpdated != null && adapter is SQLiteDataAdapter liteAdapter)
                liteAdapter.RowUpdated += handlerRowUpdated;
            return adapter;
        }

        public DbCommand CreateCommand()
        {
            return _factory.CreateCommand();
        }
    }
}
