/*
 * Declares the contracts that keep data-access code independent of the database provider in use,
 * which is either SQL CE or SQLite. An adaption reports its provider and feature flags, builds
 * command parameters, converts values between model and field types through the FieldCast pair,
 * sorts provider exceptions into categories, commits transactions and manages handlers for table
 * change events per connection.
 */
namespace DBBraraNex5_0_0.DbAdaption
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

    internal static class DbFieldConsts
    {
        /// <summary>
        /// Fixed-width, zero-padded pattern with millisecond precision, so text values formatted
        /// with it sort in time order.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }

	public interface IDbField2Model
	{
		T Cast<T>(object o);
	}
	
	public interface IModel2DbField
	{
		object Cast<T>(T m);
	}


	public enum DbProviderOption
	{
		SQLCe,
		SQLite,
	}
	/// <summary>
	/// Result of InterpretException, which separates lock timeouts and file sharing violations from
	/// all other errors.
	/// </summary>
	public enum DbExceptionInterpretation
	{
		Regular,
		LockTimeout,
		FileSharingViolation,
	}

	public interface IDbAdaption
	{
		DbProviderOption UsedProvider { get; }
		bool UseLegacySql { get; }
		bool UseCentralizedTrackingTable { get; }
		(IDbField2Model to_m, IModel2DbField to_db) FieldCast { get; }
		

		DbParameter CreateBulkParameter(string name, DbType type, object value);
		DbParameter CreateParameter<T>(string name, SqlDbType type, T value);
		DbParameter CreateParameter(string name, Guid value);
		DbParameter CreateDataTableSourcedParameter(string name, SqlDbType type, string sourceColumn);
		DbExceptionInterpretation InterpretException(DbException exception);
		void ExecuteCommit(DbTransaction transaction);
		/// <summary>
		/// The handler receives a sequence of strings per event; ConnectionEventsUnsubscribe
		/// removes it from one connection, and ConnectionEventsDispose removes it everywhere.
		/// </summary>
		void ConnectionEventsSubscribe(Action<IEnumerable<string>> handler, DbConnection connection);

		/// <summary>
		///		Removes a table change events handler.
		/// </summary>
		/// <param name="handler"></param>
		void ConnectionEventsUnsubscribe(Action<IEnumerable<string>> handler, DbConnection connection);

		/// <summary>
		///		Removes all table change events of a particular handler.
		/// </summary>
		/// <param name="handler"></param>
		void ConnectionEventsDispose(Action<IEnumerable<string>> handler);
		void MarkNewChangeTrackingCycle(DbConnection connection, out long ecsn, out long ebsn);

		bool IsSessionSupported { get; }
	}
}
