/*
 * SQLite implementation of the adapter. Parameters are always built from the provider factory,
 * with model values converted by Model2DbFieldLite and SqlDbType mapped by DbTypeTranslationLite.
 * Connection message events are no-ops, and change-tracking cycles and sessions are not available.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using DbTypeTranslationLite = QUARORIO.CPTypes.DB.DbTypeTranslationLite;

namespace DBBraraNex5_0_0.DbAdaption
{
    class DbAdaptionLite : DbAdaption
    {
        public DbAdaptionLite(DbProviderFactory factory)
            : base(factory)
        {
        }

        public override DbProviderOption UsedProvider => DbProviderOption.SQLite;
        public override bool UseLegacySql => false;
        public override bool UseCentralizedTrackingTable => true;
        public override (IDbField2Model, IModel2DbField) FieldCast => (DbField2ModelLite.s_Default, Model2DbFieldLite.s_Default);

        /// <summary>
        /// Converts the value and translates the type, then reuses CreateBulkParameter, so both
        /// paths build parameters the same way.
        /// </summary>
        public override DbParameter CreateParameter<T>(string name, SqlDbType type, T value) => CreateBulkParameter(name, DbTypeTranslationLite.Translate(type), Model2DbFieldLite.Cast(value));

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
            // Unlike the Compact adapter, every SqlDbType is translated here, NText and Image
            // included.
            parameter.DbType = DbTypeTranslationLite.Translate(type);
            parameter.SourceColumn = sourceColumn;
            return parameter;
        }

        public override DbExceptionInterpretation InterpretException(DbException exception)
        {
            if (exception is SQLiteException ce)
            {
                // Keeps the low byte, the primary result code, so extended codes fall into their
                // base class: 261 & 0xff = 5, which is Busy.
                var code = (SQLiteErrorCode)(0xff & ce.ErrorCode);
                if (code == SQLiteErrorCode.Locked) return DbExceptionInterpretation.LockTimeout;
                if (code == SQLiteErrorCode.Busy) return DbExceptionInterpretation.FileSharingViolation;
                return DbExceptionInterpretation.Regular;
            }
            throw new InvalidOperationException($"{nameof(InterpretException)} can't handle {exception.GetType()} exception", exception);
        }

        public override void ExecuteCommit(DbTransaction transaction)
        {
            // Any DbTransaction is committed as is, without the type check the Compact adapter
            // makes.
            transaction.Commit();
        }

        /// <summary>
        /// Subscription calls do nothing, so handlers are never invoked for SQLite connections and
        /// need no cleanup.
        /// </summary>
        public override void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection) { }
        public override void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection) { }
        public override void ConnectionEventsDispose(Action<IEnumerable<string>> handler) { }
        
        public override void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn)
        {
            // Always throws, whatever connection is passed, so neither out value is ever produced.
            throw new InvalidOperationException($"{nameof(MarkNewChangeTrackingCycle)} can't handle {connection.GetType()} connection");
        }

        public override bool IsSessionSupported => false;
    }
}
