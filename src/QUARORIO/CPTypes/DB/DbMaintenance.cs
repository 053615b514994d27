using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlServerCe;
using System.IO;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Upkeep of the database file a connection string names: checkpoint, tracking cleanup,
    /// shrink, creation and copies of the file.
    /// </summary>
    internal sealed class DbMaintenance : IDbMaintenance
    {
        private readonly ConnectionStringBase _connectionString;
        private readonly DbProviderFactory _factory;

        public DbMaintenance(ConnectionStringBase connectionString)
        {
            _connectionString = connectionString;
            _factory = DBProvider.GetProviderFactory(connectionString.UsedDatabase);
        }

        private DbConnection Open()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = (string)_connectionString;
            connection.Open();
            return connection;
        }

        private void Execute(string sql)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SQLite writes its write-ahead log back into the database file; Compact writes every
        /// commit into the file itself and needs no checkpoint.
        /// </summary>
        public void DoCheckpoint()
        {
            if (_connectionString.UsedDatabase == DbProviderOption.SQLite)
                Execute("PRAGMA wal_checkpoint(TRUNCATE)");
        }

        /// <summary>
        /// Compact keeps change tracking per table; every tracked table has its old entries purged.
        /// SQLite has no provider change tracking tables.
        /// </summary>
        public void CleanupTrackingTables()
        {
            if (_connectionString.UsedDatabase != DbProviderOption.SQLCe)
                return;
            using (var connection = (SqlCeConnection)Open())
            using (var tracking = new SqlCeChangeTracking(connection))
            {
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
            Execute("VACUUM");
        }

        public void CreateDatabase(string connectionString)
        {
            if (_connectionString.UsedDatabase == DbProviderOption.SQLCe)
            {
                using (var engine = new SqlCeEngine(connectionString))
                    engine.CreateDatabase();
            }
            else
            {
                SQLiteConnection.CreateFile(new SQLiteConnectionStringBuilder(connectionString).DataSource);
            }
        }

        /// <summary>
        /// Copies the database file to backupFileName after a checkpoint. The name stays as given.
        /// </summary>
        public void BackupDatabase(ref string backupFileName)
        {
            CopyDatabaseFile(backupFileName);
        }

        /// <summary>
        /// Writes a complete copy of the database file to fileName, replacing an existing file.
        /// </summary>
        public void CopyDatabaseFile(string fileName)
        {
            DoCheckpoint();
            string folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.Copy(_connectionString.DatabasePath, fileName, true);
        }
    }
}
