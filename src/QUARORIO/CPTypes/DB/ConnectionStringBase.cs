using System;
using System.Text.RegularExpressions;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// A database connection string together with the provider it is meant for. Cast to string
    /// for the provider's connection classes.
    /// </summary>
    public abstract class ConnectionStringBase
    {
        private readonly string _connectionString;
        private readonly DbProviderOption _usedDatabase;
        private readonly bool _useLegacySql;

        protected ConnectionStringBase(string connectionString, DbProviderOption usedDatabase, bool useLegacySql)
        {
            _connectionString = connectionString;
            _usedDatabase = usedDatabase;
            _useLegacySql = useLegacySql;
        }

        public DbProviderOption UsedDatabase
        {
            get { return _usedDatabase; }
        }

        /// <summary>
        /// True when the database still needs the SQL of the older schema.
        /// </summary>
        public bool UseLegacySql
        {
            get { return _useLegacySql; }
        }

        /// <summary>
        /// The file named by "Data Source=" in the connection string; empty when there is none.
        /// </summary>
        public string DatabasePath
        {
            get
            {
                return Regex.Match(_connectionString ?? string.Empty, "Data Source=([^;]+)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
            }
        }

        public static explicit operator String(ConnectionStringBase connectionString)
        {
            return connectionString == null ? null : connectionString._connectionString;
        }

        public override string ToString()
        {
            return _connectionString;
        }
    }
}
