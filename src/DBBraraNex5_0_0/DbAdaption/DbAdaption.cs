/*
 * Abstract base for the per-provider database adapters. It keeps the ADO.NET provider factory that
 * subclasses use to build parameters. It declares the operations each provider must supply:
 * parameter creation, exception classification, commits, connection message events and
 * change-tracking cycles. Only the Guid overload of CreateParameter is implemented here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace DBBraraNex5_0_0.DbAdaption
{
    abstract class DbAdaption : IDbAdaption
    {
        protected readonly DbProviderFactory _factory;

        public abstract DbProviderOption UsedProvider { get; }
        public abstract bool UseLegacySql { get; }
        public abstract bool UseCentralizedTrackingTable { get; }

        protected DbAdaption(DbProviderFactory factory)
        {
            _factory = factory;
        }

        public abstract (IDbField2Model, IModel2DbField) FieldCast { get; }
        /// <summary>
        /// Routes a Guid through the generic overload as UniqueIdentifier, so the subclass's value
        /// conversion and type mapping decide the stored form.
        /// </summary>
        public DbParameter CreateParameter(string name, Guid value) { return CreateParameter(name, SqlDbType.UniqueIdentifier, value); }
        public abstract DbParameter CreateParameter<T>(string name, SqlDbType type, T value);
        public abstract DbParameter CreateBulkParameter(string name, DbType type, object value);
        public abstract DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn);
        public abstract DbExceptionInterpretation InterpretException(DbException exception);
        public abstract void ExecuteCommit(DbTransaction transaction);
        public abstract void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection);
        public abstract void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection);
        public abstract void ConnectionEventsDispose(Action<IEnumerable<string>> handler);
        public abstract void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn);

        public abstract bool IsSessionSupported { get; }
  }
}
