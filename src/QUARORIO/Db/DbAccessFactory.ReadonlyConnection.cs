/*
 * Read-only accessor that takes one pooled connection and one command on first use, then returns
 * that same command for every later statement. A normal CleanUp gives the connection back to the
 * pool. ErrorCleanUp, which runs after a database exception, disposes it instead, so the next
 * statement starts on a new connection. Once disposed, the accessor refuses further statements.
 */
using System.Data.Common;

using BasicTools.Logging;

using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.Db
{
	partial class DbAccessFactory
	{
		[Log("DbReadonly")]
		private class Readonly : ReadOperations
		{
			private readonly IDbConnectionPool _connectionPool;

			private DbConnection _sqlConn;
			private DbCommand _sqlCommand;

			public Readonly(ColorProofProductProcess sqlQueryClientProcess, IDbConnectionPool connectionPool)
				: base(sqlQueryClientProcess)
			{
				_connectionPool = connectionPool;
			}

			public override IDbAdaption Adaption => _connectionPool.Adaption;

			protected override void ErrorCleanUp()
			{
				if (_sqlCommand != null)
				{
					_sqlCommand.Dispose();
					_sqlCommand = null;
				}

				if (_sqlConn != null)
				{
					LogoutForErrors(_sqlConn);
					_connectionPool.DisposeConnection(_sqlConn);

					_sqlConn = null;
				}
			}

			protected override void CleanUp()
			{
				if (_sqlCommand != null)
				{
					_sqlCommand.Dispose();
					_sqlCommand = null;
				}

				if (_sqlConn != null)
				{
					LogoutForErrors(_sqlConn);
					_connectionPool.ReleaseConnection(_sqlConn);
					
					_sqlConn = null;
				}
			}

			protected override DbCommand BeginningAccess()
			{
				if (IsDisposed)
				{
					throw new DbTransactionControlException("Trying to reuse disposed readonly accessor.");
				}

				if (_sqlConn == null)
				{
					DbConnection sqlConn = null;
					DbCommand command = null;
					try
					{
						try
						{
							sqlConn = _connectionPool.GetConnection();
						}
						catch (System.Exception)
						{
							// A failed first attempt to get a connection is retried once; a second
							// failure falls to the outer catch, which logs and rethrows.
							sqlConn = _connectionPool.GetConnection();
						}

						LoginForErrors(sqlConn);

						command = sqlConn.CreateCommand();
						// InterlockedRetryRequest sets the real command timeout before each
						// statement.
						command.CommandTimeout = 0;
					}
					catch (System.Exception ex)
					{
						// On failure nothing is stored in the fields, so the next call starts
						// again from scratch.
						_log.LogEx(ex, _connectionPool.DataSource);
						command?.Dispose();

						if (sqlConn != null)
						{
							LogoutForErrors(sqlConn);
							_connectionPool.DisposeConnection(sqlConn);
						}
						throw;
					}


					_sqlConn = sqlConn;
					_sqlCommand = command;

					// login for errors before possible failure
					_log.SetTracingSignature(this, _tracingId, Adaption.IsSessionSupported ? _sqlConn : null);
				}

				return _sqlCommand;
			}

			protected override DbDataAdapter CreateDataAdapter()
			{
				return _connectionPool.CreateDataAdapter(handlerRowUpdated: null);
			}
		}
	}
}
