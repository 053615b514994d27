/*
 * Performs upkeep on one database file for either SQL Server Compact or SQLite, chosen by the
 * provider option given at construction. Every operation opens its own connection from the stored
 * factory and connection string through Open and disposes it before returning. Tracking cleanup
 * acts only for SQL Server Compact, while Shrink sends the same command whatever the provider.
 * CreateDatabase uses the connection string passed to it, not the stored one.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlServerCe;

namespace DBBraraNex5_0_0.DbAdaption
{
    /// <summary>
    /// Upkeep of one database file, given by its connection string.
    /// </summary>
    class DbMaintenance : IDbMaintenance
    {
        private readonly DbProviderOption _option;
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        public DbMaintenance(DbProviderOption option, DbProviderFactory factory, string connectionString)
        {
            _option = option;
            _factory = factory;
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns an already opened connection, which the caller owns and must dispose.
        /// </summary>
        private DbConnection Open()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Compact keeps change tracking per table; every tracked table has its old entries purged.
        /// SQLite has no provider change tracking tables.
        /// </summary>
        public void CleanupTrackingTables()
        {
            // For any provider other than SQL Server Compact the call does nothing.
            if (_option != DbProviderOption.SQLCe)
                return;
            using (var connection = (SqlCeConnection)Open())
            using (var tracking = new SqlCeChangeTracking(connection))
            {
                // All table names are read into a list, and the reader is disposed before any
                // purge runs on the same connection.
                var tables = new List<string>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT TableName FROM __SqlCeTracking";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            tables.Add(reader.GetString(0));
                }
                foreach (string table in tables)
                    tracking.PurgeTombstoneTableData(table, PurgeType.TimeBased, 1);
            }
        }

        public void Shrink()
        {
            using (DbConnection connection = Open())
            using (DbCommand command = connection.CreateCommand())
            {
                // The command text is sent unchanged whatever the provider option.
                command.CommandText = "VACUUM";
                command.ExecuteNonQuery();
            }
        }

        public void CreateDatabase(string connectionString)
        {
            // SQL Server Compact creates the file through its engine; every other option is
            // treated as SQLite, and its file is created at the connection string's Data Source.
            if (_option == DbProviderOption.SQLCe)
            {
                using (var engine = new SqlCeEngine(connectionString))
                    engine.CreateDatabase();
            }
            else
            {
                SQLiteConnection.CreateFile(new SQLiteConnectionStringBuilder(connectionString).DataSource);
            }
        }
    }
}
