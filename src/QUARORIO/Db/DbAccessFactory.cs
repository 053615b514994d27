/*
 * Creates database accessors that share one connection pool, chosen by the connection string, and
 * the process kind detected when the factory is built. Each Begin method returns a new accessor
 * that holds its own connection and must be disposed. An undisposed accessor is reported as an
 * error when it is finalized.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using BasicTools.Logging;

using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.Db
{
	public partial class DbAccessFactory
	{
		private readonly ColorProofProductProcess _sqlQueryClientProcess;
		private readonly IDbConnectionPool _connectionPool;

		public DbAccessFactory(ConnectionStringBase sqlInitString)
		{
			_sqlQueryClientProcess = ProcessAnalyze.AnalyzeCurrentProcess();
			_connectionPool = DbConnectionPoolManager.GetPool(sqlInitString);
		}


		public IDbCustomizeableReadonly BeginReadOnlyAccess()
		{
			return new Readonly(_sqlQueryClientProcess, _connectionPool);
		}

		public IDbCommitableModify BeginTransaction()
		{
			return new TransactionalModify(_sqlQueryClientProcess, _connectionPool);
		}

		/// <summary>
		/// Opens the connection and transaction at once and binds the given commands to them.
		/// </summary>
		public IDbCommitableModify BeginTransactionForCommands(params DbCommand[] commands)
		{
			return new TransactionalModifyByCmd(_sqlQueryClientProcess, _connectionPool, commands);
		}

		public IDbCommitableModify BeginToDo()
		{
			// Behaves exactly like BeginTransaction.
			return BeginTransaction();
		}



		public string DataSource => _connectionPool.DataSource;

		public IDbAdaption Adaption => _connectionPool.Adaption;


		public DbDataAdapter CreateDataAdapter(EventHandler<RowUpdatedEventArgs> handlerRowUpdated)
		{
			return _connectionPool.CreateDataAdapter(handlerRowUpdated);
		}

		public DbCommand CreateCommand()
		{
			return _connectionPool.CreateCommand();
		}

		public class DbTransactionControlException : ApplicationException
		{
			public DbTransactionControlException(string message) : base(message) { }
			public DbTransactionControlException(string message, Exception innerException) : base(message, innerException) { }
		}
	}
}
