/*
 * Adapts data access to either SQL Server Compact or SQLite behind IDbAdaption. The abstract base
 * holds the provider factory and an error writer. Each subclass builds parameters through that
 * factory, maps provider exceptions onto DbExceptionInterpretation, commits transactions its own
 * way and reports where a new change-tracking cycle begins. The Compact variant also relays
 * connection info messages to caller handlers, keeping one event adapter per handler in a shared
 * concurrent dictionary, so a handler must be subscribed before it can be unsubscribed. The SQLite
 * variant takes change positions from a central log table and leaves the event methods empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Common base for the provider adaptions; subclasses fix the provider flags and supply every
    /// provider-specific behaviour.
    /// </summary>
    abstract class DbAdaption : IDbAdaption
    {
        /// <summary>
        /// Provider factory that each subclass uses to create its parameter objects.
        /// </summary>
        protected readonly DbProviderFactory _factory;

        public abstract DbProviderOption UsedProvider { get; }
        public abstract bool             UseLegacySql { get; }
        public abstract bool             UseCentralizedTrackingTable { get; }

        protected DbAdaption(DbProviderFactory factory)
        {
            _factory = factory;
        }

        public abstract (IDbField2Model, IModel2DbField) FieldCast { get; }
        
        public abstract DbParameter CreateParameter<T>(string name, SqlDbType type, T value);
        /// <summary>
        /// Routes through the typed overload with UniqueIdentifier, so the subclass's value cast
        /// and type translation apply to Guids as well.
        /// </summary>
        public DbParameter          CreateParameter   (string name, Guid     value)
        {
            return CreateParameter(name, SqlDbType.UniqueIdentifier, value);
        }

        public abstract DbParameter CreateBulkParameter(string name, DbType    type, object value);
        public abstract DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn);

        public abstract DbExceptionInterpretation InterpretException(DbException exception);

        public abstract void ExecuteCommit(DbTransaction transaction);

        public abstract void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection);
        public abstract void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection);
        public abstract void ConnectionEventsDispose(Action<IEnumerable<string>> handler);

        /// <summary>
        /// Outputs a pair of sequence numbers (ecsn, ebsn) that mark where the next change-tracking
        /// cycle starts; each subclass computes them differently.
        /// </summary>
        public abstract void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn);

        public abstract bool IsSessionSupported { get; }

        /// <summary>
        /// Tags the connection error messages this adaption hands on with their originator.
        /// </summary>
        public IDbErrorWriter ErrorWriter => _errorWriter;
        /// <summary>
        /// One writer per adaption instance; the Compact event adapters pass every relayed message
        /// through it.
        /// </summary>
        protected readonly DbErrorWriter _errorWriter = new DbErrorWriter();
    }

    /// <summary>
    /// SQL Server Compact adaption, the only one that supports sessions and info-message events.
    /// </summary>
    class DbAdaptionCe : DbAdaption
    {
        /// <summary>
        /// Stored as given and only reported through UseLegacySql; no behaviour in this class
        /// depends on it.
        /// </summary>
        private readonly bool _useLegacySql;

        // This Dictionary is used to "mask" handler, provided by caller.
        // Logic: subscribtion attaches event handler adapter and stores it in the dictionary.
        //        unsubscribtion PEEKs event handler adapter and detaches it.
        //        dispose RELEASEes event handler adapter, if a connection still uses it, subscribtion will create new adapter afterwards.
        private readonly global::System.Collections.Concurrent.ConcurrentDictionary<Action<IEnumerable<string>>, SqlCeInfoMessageEventHandler> _eventAdapters =
                                    new global::System.Collections.Concurrent.ConcurrentDictionary<Action<IEnumerable<string>>, SqlCeInfoMessageEventHandler>();

        public DbAdaptionCe(DbProviderFactory factory, bool useLegacySql) : base(factory)
        {
            _useLegacySql = useLegacySql;
        }

        public override DbProviderOption    UsedProvider => DbProviderOption.SQLCe;
        public override bool                UseLegacySql => _useLegacySql;
        public override bool                UseCentralizedTrackingTable => false;

        public override (IDbField2Model, IModel2DbField) FieldCast
                                                        => (DbField2ModelCe.s_Default, Model2DbFieldCe.s_Default);

        /// <summary>
        /// Converts the model value with Model2DbFieldCe first, then lets CreateParameterCe decide
        /// whether an explicit DbType is set.
        /// </summary>
        public override DbParameter CreateParameter<T>(string name, SqlDbType type, T value)
        {
            return CreateParameterCe(name, type, Model2DbFieldCe.Cast(value));
        }
        /// <summary>
        /// Takes the DbType and value exactly as given, with no model cast, for callers that
        /// already hold provider-ready values.
        /// </summary>
        public override DbParameter CreateBulkParameter(string name, DbType type, object value)
        {
            var p = _factory.CreateParameter();

            p.ParameterName = name;
            p.DbType        = type;
            p.Value         = value;

            return p;
        }

        /// <summary>
        /// Creates a parameter with no value; a data adapter fills it per row from the named
        /// SourceColumn.
        /// </summary>
        public override DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn)
        {
            var p = _factory.CreateParameter();

            p.ParameterName = name;
            // Same rule as CreateParameterCe: NText and Image keep the parameter's default DbType.
            if (type != SqlDbType.NText
                && type != SqlDbType.Image)
                p.DbType    = DbTypeTranslationCe.Translate(type);
            p.SourceColumn  = sourceColumn;

            return p;
        }
        // Since we can't handle BIG-text in SDF, NText and Image get no explicit DbType
        DbParameter CreateParameterCe(string name, SqlDbType type, object value)
        {
            var p = _factory.CreateParameter();

            p.ParameterName = name;
            if (type != SqlDbType.NText
                && type != SqlDbType.Image)
                p.DbType    = DbTypeTranslationCe.Translate(type);
            p.Value         = value;

            return p;
        }

        /// <summary>
        /// Checks the lock-timeout type first, because the general SqlCeException branch below
        /// would otherwise report it as Regular.
        /// </summary>
        public override DbExceptionInterpretation InterpretException(DbException exception)
        {
            if (exception is SqlCeLockTimeoutException)
                return DbExceptionInterpretation.LockTimeout;

            if (exception is SqlCeException ceException)
            {
                // A file-in-use error maps to FileSharingViolation; every other Compact error
                // counts as Regular.
                if (ceException.NativeError == 25035/*SQLCE_FILE_IN_USE*/)
                    return DbExceptionInterpretation.FileSharingViolation;

                return DbExceptionInterpretation.Regular;
            }

            // Exceptions from other providers are rejected, with the original kept as the inner
            // exception.
            throw new InvalidOperationException($"{nameof(InterpretException)} can't handle {exception.GetType()} exception", exception);
        }

        public override void ExecuteCommit(DbTransaction transaction)
        {
            if (transaction is SqlCeTransaction ceTransaction)
            {
                // Immediate mode flushes the commit to the database file before returning instead
                // of deferring the flush.
                ceTransaction.Commit(CommitMode.Immediate);
            }
            else throw new InvalidOperationException($"{nameof(ExecuteCommit)} can't handle {transaction.GetType()} transaction");
        }

        public override void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
            // Only Compact connections carry the InfoMessage event; any other connection type is
            // rejected.
            if (!(connection is SqlCeConnection conn))
                throw new InvalidOperationException($"{nameof(ConnectionEventsSubscribe)} can't handle {connection.GetType()} connection");

            // acquire if none-existent
            var callback = _eventAdapters.GetOrAdd(handler, CreateEventAdapter);

            // Removing a delegate that is not attached does nothing, so detaching first makes
            // repeated subscribes on one connection attach the adapter only once.
            conn.InfoMessage -= callback; // prevent dups!
            conn.InfoMessage += callback;
        }
        public override void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
            if (!(connection is SqlCeConnection conn))
                throw new InvalidOperationException($"{nameof(ConnectionEventsUnsubscribe)} can't handle {connection.GetType()} connection");

            // The indexer throws KeyNotFoundException if the handler was never subscribed or was
            // already released by ConnectionEventsDispose.
            var callback = _eventAdapters[handler];

            conn.InfoMessage -= callback;
        }
        public override void ConnectionEventsDispose(Action<IEnumerable<string>> handler)
        {
            // Only forgets the adapter; connections it is still attached to keep calling it until
            // they are unsubscribed.
            _eventAdapters.TryRemove(handler, out var _);
        }

        SqlCeInfoMessageEventHandler CreateEventAdapter(Action<IEnumerable<string>> sink)
        {
            // Passes null to the handler when there is no error collection. Otherwise the strings
            // are produced lazily, each time the handler enumerates them, tagged with the originator.
            return (sender, e) => sink(e?.Errors == null ? null : _errorWriter.Write(CeErrorsToStrings(e.Errors)));
        }

        /// <summary>
        /// An iterator, so the collection is walked again each time the caller enumerates the
        /// result.
        /// </summary>
        static IEnumerable<string> CeErrorsToStrings(SqlCeErrorCollection errors)
        {
            foreach (SqlCeError err in errors)
            {
                yield return err.ToString();
            }
        }

        public override void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn)
        {
            if (!(connection is SqlCeConnection conn))
                throw new InvalidOperationException($"{nameof(MarkNewChangeTrackingCycle)} can't handle {connection.GetType()} connection");

            // ecsn is the last committed change-tracking sequence number reported by the Compact
            // tracking log.
            using (var changeTrackingLog = new SqlCeChangeTracking(conn))
            {
                ecsn = changeTrackingLog.GetLastCommittedCsn();
            }

            // An empty transaction is begun only to read its begin sequence number, then committed
            // at once so it leaves no open transaction behind.
            using (var ceTransaction = conn.BeginTransaction())
            {
                ebsn = ceTransaction.CurrentTransactionBsn;
                ceTransaction.Commit(CommitMode.Immediate);
            }
        }

        /// <summary>
        /// Only the Compact adaption reports session support.
        /// </summary>
        public override bool IsSessionSupported => true;
    }

    /// <summary>
    /// SQLite adaption: no info messages and no sessions; change tracking goes through one central
    /// log table.
    /// </summary>
    class DbAdaptionLite : DbAdaption
    {
        public DbAdaptionLite(DbProviderFactory factory) : base(factory)
        {
        }

        public override DbProviderOption    UsedProvider => DbProviderOption.SQLite;
        public override bool                UseLegacySql => false;
        public override bool                UseCentralizedTrackingTable => true;

        public override (IDbField2Model, IModel2DbField) FieldCast
                                                        => (DbField2ModelLite.s_Default, Model2DbFieldLite.s_Default);

        /// <summary>
        /// Always translates the SqlDbType and sets an explicit DbType, NText and Image included,
        /// unlike the Compact variant.
        /// </summary>
        public override DbParameter CreateParameter<T>(string name, SqlDbType type, T value)
        {
            return CreateBulkParameter(name, DbTypeTranslationLite.Translate(type), Model2DbFieldLite.Cast(value));
        }
        public override DbParameter CreateBulkParameter(string name, DbType type, object value)
        {
            var p = _factory.CreateParameter();

            p.ParameterName = name;
            p.DbType        = type;
            p.Value         = value;

            return p;
        }

        public override DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn)
        {
            var p = _factory.CreateParameter();

            p.ParameterName = name;
            // No exception for NText or Image here; every type goes through the SQLite
            // translation.
            p.DbType        = DbTypeTranslationLite.Translate(type);
            p.SourceColumn  = sourceColumn;

            return p;
        }

        public override DbExceptionInterpretation InterpretException(DbException exception)
        {
            if (exception is global::System.Data.SQLite.SQLiteException liteException)
            {
                // Keeps only the low byte, the primary SQLite result code, so an extended code
                // such as 261 (Busy plus 1 << 8) reduces to 5, which is Busy.
                const uint SQLITE_EXCEPTION_CODE_MASK = 0xFF; // as per https://system.data.sqlite.org/index.html/artifact/bc8ac87dc0c8b3d4

                var nativeError = (global::System.Data.SQLite.SQLiteErrorCode)((uint)liteException.ErrorCode & SQLITE_EXCEPTION_CODE_MASK);

                // Locked maps to LockTimeout and Busy maps to FileSharingViolation; every other
                // SQLite error counts as Regular.
                if (nativeError == global::System.Data.SQLite.SQLiteErrorCode.Locked)
                    return DbExceptionInterpretation.LockTimeout;

                if (nativeError == global::System.Data.SQLite.SQLiteErrorCode.Busy)
                    return DbExceptionInterpretation.FileSharingViolation;

                return DbExceptionInterpretation.Regular;
            }

            throw new InvalidOperationException($"{nameof(InterpretException)} can't handle {exception.GetType()} exception", exception);
        }

        public override void ExecuteCommit(DbTransaction transaction)
        {
            // Plain commit; SQLite has no commit mode to choose, and any transaction type is
            // accepted.
            transaction.Commit();
        }

        // SQLite doesn't send info messages, so subscription/unsubscription does nothing
        // Dispose isn't necessary too.
        public override void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
        }
        public override void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
        }
        public override void ConnectionEventsDispose(Action<IEnumerable<string>> handler)
        {
        }

        /// <summary>
        /// The central change log (DbChangeLog, written by the tracked tables' triggers) numbers its
        /// entries: the highest number is where a new cycle reads up to. Entries stay, as more than
        /// one program may read them.
        /// </summary>
        public override void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn)
        {
            using (var command = connection.CreateCommand())
            {
                // IFNULL turns an empty log into 0, so the first cycle starts from position 0
                // rather than from a null.
                command.CommandText = "SELECT IFNULL(MAX(ID), 0) FROM [DbChangeLog]";
                ecsn = Convert.ToInt64(command.ExecuteScalar());
            }
            // SQLite has no separate begin sequence, so both outputs carry the same log position.
            ebsn = ecsn;
        }

        /// <summary>
        /// Sessions are not offered for SQLite.
        /// </summary>
        public override bool IsSessionSupported => false;
    }
}
