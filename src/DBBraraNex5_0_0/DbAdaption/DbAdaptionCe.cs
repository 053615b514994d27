/*
 * SQL Server Compact implementation of the adapter. Parameters are built from the provider factory
 * after model values pass through Model2DbFieldCe, and Compact exceptions and transactions are
 * recognised by type. InfoMessage events reach caller handlers through one cached wrapper per
 * handler. Methods given a connection, transaction or exception of another provider throw
 * InvalidOperationException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using DbTypeTranslationCe = QUARORIO.CPTypes.DB.DbTypeTranslationCe;

namespace DBBraraNex5_0_0.DbAdaption
{
    class DbAdaptionCe : DbAdaption
    {
        readonly bool _useLegacySql;
        /// <summary>
        /// Maps each caller's handler to the single wrapper delegate attached to connections, so
        /// unsubscribing can detach the very same delegate instance that subscribing attached.
        /// </summary>
        private readonly ConcurrentDictionary<Action<IEnumerable<string>>, SqlCeInfoMessageEventHandler> _eventAdapters = new ConcurrentDictionary<Action<IEnumerable<string>>, SqlCeInfoMessageEventHandler>();

        public DbAdaptionCe(DbProviderFactory factory, bool useLegacySql)
            : base(factory)
        {
            _useLegacySql = useLegacySql;
        }

        public override DbProviderOption UsedProvider => DbProviderOption.SQLCe;
        public override bool UseLegacySql => _useLegacySql;
        public override bool UseCentralizedTrackingTable => false;
        public override (IDbField2Model, IModel2DbField) FieldCast => (DbField2ModelCe.s_Default, Model2DbFieldCe.s_Default);
        
        public override DbParameter CreateParameter<T>(string name, SqlDbType type, T value) => CreateParameterCe(name, type, Model2DbFieldCe.Cast(value));
        
        public override DbParameter CreateBulkParameter(string name, DbType type, object value)
        {
            var parameter = _factory.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = type;
            parameter.Value = value;
            return parameter;
        }
        public override DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn)
        {
            var parameter = _factory.CreateParameter();
            parameter.ParameterName = name;
            // NText and Image get no DbType, which leaves the provider to infer the type from the
            // value; every other SqlDbType is translated.
            if (type != SqlDbType.NText && type != SqlDbType.Image)
            {
                parameter.DbType = DbTypeTranslationCe.Translate(type);
            }
            parameter.SourceColumn = sourceColumn;
            return parameter;
        }
        
        private DbParameter CreateParameterCe(string name, SqlDbType type, object value)
        {
            var parameter = _factory.CreateParameter();
            parameter.ParameterName = name;
            if (type != SqlDbType.NText && type != SqlDbType.Image)
            {
                parameter.DbType = DbTypeTranslationCe.Translate(type);
            }
            parameter.Value = value;
            return parameter;
        }

        public override DbExceptionInterpretation InterpretException(DbException exception)
        {
            // Tested first, because the broader SqlCeException check below would otherwise also
            // match it and report Regular.
            if (exception is SqlCeLockTimeoutException) return DbExceptionInterpretation.LockTimeout;
            if (exception is SqlCeException ce)
            {
                // Only NativeError 25035 maps to FileSharingViolation; every other SqlCeException
                // is Regular.
                if (ce.NativeError == 25035) return DbExceptionInterpretation.FileSharingViolation;
                return DbExceptionInterpretation.Regular;
            }
            // Exceptions from any other provider are not classified; the original is kept as the
            // inner exception.
            throw new InvalidOperationException($"{nameof(InterpretException)} can't handle {exception.GetType()} exception", exception);
        }

        public override void ExecuteCommit(DbTransaction transaction)
        {
            if (transaction is SqlCeTransaction ce)
            {
                // Immediate mode flushes the commit to the database file before returning instead
                // of deferring it.
                ce.Commit(CommitMode.Immediate);
                return;
            }
            throw new InvalidOperationException($"{nameof(ExecuteCommit)} can't handle {transaction.GetType()} transaction");
        }

        public override void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
            if (!(connection is SqlCeConnection ce))
                throw new InvalidOperationException($"{nameof(ConnectionEventsSubscribe)} can't handle {connection.GetType()} connection");

            // GetOrAdd hands back the same wrapper for a handler on every call, and removing it
            // before adding means repeated subscription on one connection leaves exactly one
            // attachment.
            var adapter = _eventAdapters.GetOrAdd(handler, CreateEventAdapter);
            ce.InfoMessage -= adapter;
            ce.InfoMessage += adapter;
        }

        public override void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection)
        {
            if (!(connection is SqlCeConnection ce))
                throw new InvalidOperationException($"{nameof(ConnectionEventsUnsubscribe)} can't handle {connection.GetType()} connection");

            // The indexer throws KeyNotFoundException for a handler that was never subscribed or
            // was already passed to ConnectionEventsDispose.
            var adapter = _eventAdapters[handler];
            ce.InfoMessage -= adapter;
        }

        public override void ConnectionEventsDispose(Action<IEnumerable<string>> handler)
        {
            // Drops only the cached wrapper. Connections it is still attached to keep calling it,
            // and a later Unsubscribe for this handler throws.
            _eventAdapters.TryRemove(handler, out _);
        }
        private SqlCeInfoMessageEventHandler CreateEventAdapter(Action<IEnumerable<string>> sink)
            => (sender, e) => sink(e?.Errors != null ? CeErrorsToStrings(e.Errors) : null);

        private static IEnumerable<string> CeErrorsToStrings(SqlCeErrorCollection errors)
        {
            // Lazy: the strings are built only as the sink enumerates, reading the live
            // collection.
            foreach (var error in errors) yield return error.ToString();
        }

        public override void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn)
        {
            // Reads the last committed change sequence number first, then begins and at once
            // commits an empty transaction only to capture its begin sequence number.
            if (!(connection is SqlCeConnection ce)) throw new InvalidOperationException($"{nameof(MarkNewChangeTrackingCycle)} can't handle {connection.GetType()} connection");
            using (var tracker = new SqlCeChangeTracking(ce))
            {
                ecsn = tracker.GetLastCommittedCsn();
            }
            using (var transaction = ce.BeginTransaction())
            {
                ebsn = transaction.CurrentTransactionBsn;
                transaction.Commit(CommitMode.Immediate);
            }
        }

        public override bool IsSessionSupported => true;
    }
}
