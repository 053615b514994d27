using System.Data.Common;
using System;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.CPTypes.Interfaces.Db
{
    /// <summary>
    /// Functionality to distinguish between certain types of exceptions that might be thrown by different DBMS.
    /// </summary>
    public enum DbExceptionInterpretation
    {
        /// <summary>
        /// Other types of exceptions that do not need special attention.
        /// </summary>
        Regular,

        /// <summary>
        /// A query or queries failed because a lock was acquired for some time longer than the specified limit.
        /// </summary>
        LockTimeout,

        /// <summary>
        /// The DBMS used refused to open an additional connection because the database is currently open for exclusive
        /// use.
        /// </summary>
        FileSharingViolation
    }

    /// <summary>
    /// To ensure using the correct database and failure tolerance, occasional installation of this back-end is enabled.
    /// Those proceedings shall be excecuted only once at a time, no matter if multiple CP instances may startup at the
    /// same time.
    ///
    /// All database providers must implement this interface.
    /// </summary>
    public interface IDbAdaption
    {
        /// <summary>
        /// Gets the database management system implementation requested and used.
        /// </summary>
        DbProviderOption UsedProvider { get; }

        /// <summary>
        /// Gets information if the legacy SQL statements shall be used.
        /// </summary>
        bool UseLegacySql { get; }

        /// <summary>
        /// Gets information if a database wide change tracking tables is used.
        /// </summary>
        bool UseCentralizedTrackingTable { get; }

        /// <summary>
        /// Gets the set of function pointers that convert SQL reader output into generic models and vice versa, with
        /// respect to DBMS specific particularties.
        /// </summary>
        (IDbField2Model, IModel2DbField) FieldCast { get; }

        /// <summary>
        /// Creates a parameter that has the specific type needed for bulk copy instructions.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="type">type</param>
        /// <param name="value">value (null converts automatically to DBNull)</param>
        global::System.Data.Common.DbParameter CreateBulkParameter(string name, global::System.Data.DbType type, object value);

        /// <summary>
        /// Provides a provider specific parameter.
        /// </summary>
        /// <typeparam name="T">parameter type</typeparam>
        /// <param name="name">name</param>
        /// <param name="type">type</param>
        /// <param name="value">value</param>
        /// <returns>parameter</returns>
        DbParameter CreateParameter<T>(string name, global::System.Data.SqlDbType type, T value);

        /// <summary>
        /// Provides a provider specific parameter for guids.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="value">value</param>
        /// <returns>parameter</returns>
        DbParameter CreateParameter(string name, Guid value);

        /// <summary>
        /// Provides a parameter for a query (or other command) where its values are provided by the source column from
        /// bulk data table (or other table).
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="type">type</param>
        /// <param name="sourceColumn">column name of the data table</param>
        /// <returns>parameter</returns>
        DbParameter CreateDataTableSourcedParameter(string name, global::System.Data.SqlDbType type, string sourceColumn);

        /// <summary>
        /// Tries to interpret the exception thrown by the DBMS used to handle the indicated errors appropriately.
        /// </summary>
        /// <param name="exception">exception</param>
        /// <returns>interpretation</returns>
        DbExceptionInterpretation InterpretException(DbException exception);

        /// <summary>
        /// Makes sure a transaction is committed in the database as early as possible - for instance if the DBMS locks
        /// local files.
        /// </summary>
        /// <param name="transaction">transaction to commit</param>
        void ExecuteCommit(DbTransaction transaction);

        /// <summary>
        /// Subscribes the deposited function to the connection's InfoMessage event(s). In most cases, a handler is
        /// always notified once at subscription time.
        /// </summary>
        /// <param name="handler">function pointer</param>
        /// <param name="connection">connection where an event is expected</param>
        void ConnectionEventsSubscribe(Action<global::System.Collections.Generic.IEnumerable<string>> handler, global::System.Data.Common.DbConnection connection);

        /// <summary>
        /// Un-subscribes the deposited function from the connection's InfoMessage event(s).
        /// </summary>
        /// <param name="handler">function pointer</param>
        /// <param name="connection">connection where an event is expected</param>
        void ConnectionEventsUnsubscribe(Action<global::System.Collections.Generic.IEnumerable<string>> handler, global::System.Data.Common.DbConnection connection);

        /// <summary>
        /// Un-subscribes the deposited function from all its event recipiants at once. In most cases, a handler must be
        /// unsubscribed once this function is called.
        /// </summary>
        /// <param name="handler">function pointer</param>
        void ConnectionEventsDispose(Action<global::System.Collections.Generic.IEnumerable<string>> handler);

        /// <summary>
        /// Starts a new cycle of database change tracking. If a centralized tracking table is used, all entries are
        /// removed from it.
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="ecsn">new the global object change counter value to start from</param>
        /// <param name="ebsn">new the global batch number value to start from</param>
        void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn);

        /// <summary>
        /// Gets if this DBMS supports session.
        /// </summary>
        bool IsSessionSupported { get; }

        /// <summary>
        /// Gets the writer that tags the errors this adaption reports with their originator.
        /// </summary>
        IDbErrorWriter ErrorWriter { get; }
    }
}
