using System;
using System.Data.Common;
using System.Data.SQLite;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Gives the ADO.NET factory and the adaption for a database provider. SQLite is served by
    /// System.Data.SQLite; SQL Server Compact by its provider factory.
    /// </summary>
    public static class DBProvider
    {
        public static DbProviderFactory GetProviderFactory(DbProviderOption option)
        {
            switch (option)
            {
                case DbProviderOption.SQLite:
                    return SQLiteFactory.Instance;
                case DbProviderOption.SQLCe:
                    return global::System.Data.SqlServerCe.SqlCeProviderFactory.Instance;
                default:
                    throw new ArgumentOutOfRangeException(nameof(option), option, "Unknown database provider");
            }
        }

        /// <summary>
        /// The factory takes the connection string of the database to maintain.
        /// </summary>
        public static Func<ConnectionStringBase, IDbMaintenance> GetMaintenanceFactory(DbProviderOption option)
        {
            return connectionString => new DbMaintenance(connectionString);
        }

        public static IDbAdaption GetAdaption(DbProviderOption option, bool useLegacySql)
        {
            switch (option)
            {
                case DbProviderOption.SQLite:
                    return new DbAdaptionLite(GetProviderFactory(option));
                case DbProviderOption.SQLCe:
                    return new DbAdaptionCe(GetProviderFactory(option), useLegacySql);
                default:
                    throw new ArgumentOutOfRangeException(nameof(option), option, "Unknown database provider");
            }
        }
    }
}
