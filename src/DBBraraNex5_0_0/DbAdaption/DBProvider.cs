using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlServerCe;

namespace DBBraraNex5_0_0.DbAdaption
{
    /// <summary>
    /// Gives the ADO.NET factory, the adaption and the maintenance of a database provider. SQL
    /// Server Compact is served by its SQLite-backed replacement (stubs/SqlServerCe).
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
                    return SqlCeProviderFactory.Instance;
                default:
                    throw new ArgumentOutOfRangeException(nameof(option), option, "Unknown database provider");
            }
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

        /// <summary>
        /// The factory takes the connection string of the database to maintain.
        /// </summary>
        public static Func<string, IDbMaintenance> GetMaintenanceFactory(DbProviderOption option)
        {
            DbProviderFactory factory = GetProviderFactory(option);
            return connectionString => new DbMaintenance(option, factory, connectionString);
        }
    }
}
