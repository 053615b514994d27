using System.Data.Common;
using System;

namespace QUARORIO.CPTypes.Interfaces.Db
{
    /// <summary>
    /// This holds the provider specific connections.
    /// </summary>
    public interface IDbConnectionPool
    {
        /// <summary>
        /// Gets the string that represent the location of the database
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Gives the provider adaption that matches this pool's connections, so parameters,
        /// exception handling and commits follow the same DBMS. Connections from GetConnection go
        /// back through ReleaseConnection or DisposeConnection.
        /// </summary>
        IDbAdaption Adaption { get; }

        /// <summary>
        /// Provides an open connection for usage.
        /// </summary>
        DbConnection GetConnection();

        /// <summary>
        /// Releases a connection.
        /// </summary>
        /// <param name="connection">connection</param>
        void ReleaseConnection(global::System.Data.Common.DbConnection connection);

        /// <summary>
        /// Disposes a connection.
        /// </summary>
        /// <param name="connection">connection</param>
        void DisposeConnection(global::System.Data.Common.DbConnection connection);

        /// <summary>
        /// Creates the data adapter of connection's type.
        /// </summary>
        /// <returns>Provider specific data adapter</returns>
        DbDataAdapter CreateDataAdapter(EventHandler<RowUpdatedEventArgs> handlerRowUpdated);

        /// <summary>
        /// Creates the data command of connection's type.
        /// </summary>
        DbCommand CreateCommand();
    }
}
