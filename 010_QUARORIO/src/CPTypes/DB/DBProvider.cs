using System;
using System.Data.Common;
using System.Data.SQLite;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Gives the ADO.NET factory and the adaption for a database provider. SQLite is served by
    /// System.Data.SQLite; SQL Server Compact is looked up among the providers registered on the
    /// machine and is missing where it is not installed.
    /// </summary>
    public static class DBProvider
    {
        private const string SqlCeInvariantName = "System.Data.SqlServerCe.4.0";

        /// <summary>
        /// ArgumentException for SQL Server Compact when that provider is not installed.
        /// </summary>
        public static DbProviderFactory GetProviderFactory(DbProviderOption option)
        {
            switch (option)
            {
                case DbProviderOption.SQLite:
                    return SQLiteFactory.Instance;
                case DbProviderOption.SQLCe:
                    return DbProviderFactories.GetFactory(SqlCeInvariantName);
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
    }
}
