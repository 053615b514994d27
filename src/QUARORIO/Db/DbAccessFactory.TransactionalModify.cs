/*
 * Read and write accessor that runs its statements inside one database transaction. The first
 * statement takes a pooled connection and begins a transaction at TransactionIsolationLevel. Later
 * statements reuse both, and each gets a freshly created command. Commit or Rollback ends the
 * transaction, and CleanUp returns the connection and resets the state to Disconnected, so a
 * further statement starts a new transaction. Insert, Update and Delete return the affected row
 * count, or -1.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using BasicTools.Logging;

using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.Db
{
	partial class DbAccessFactory
	{
		[Log("DbTransaction")]
		private class TransactionalModify : ReadOperations, IDbCommitableModify
		{
			private readonly IDbConnectionPool _connectionPool;

			/// <summary>
			/// Disconnected until the first statement and InTransaction after it; Commit and
			/// Rollback on a Disconnected accessor do nothing.
			/// </summary>
			private State _state = State.Disconnected;

			private DbConnection _sqlConn;
			private DbTransaction _sqlTrans;
			private DbCommand _sqlCommand;

			public TransactionalModify(ColorProofProductProcess sqlQueryClientProcess, IDbConnectionPool connectionPool)
				: base(sqlQueryClientProcess)
			{
				_connectionPool = connectionPool;
			}

			public override IDbAdaption Adaption => _connectionPool.Adaption;

			public int Insert(IQuarorioTable insTable)
			{
				if (insTable == null)
				{
					return -1;
				}

				var stmtWithPar = insTable.InsertQuery(Adaption);
				return Insert(stmtWithPar);
			}

			public int Insert((string, IEnumerable<DbParameter>) stmtWithPar)
			{
				if (string.IsNullOrEmpty(stmtWithPar.Item1))
				{
					return -1;
				}

				// Math.Max keeps any negative result at -1, matching the null and empty cases.
				return Math.Max(-1, ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, true));
			}

			public int Update(IQuarorioTable updTable)
			{
				if (updTable == null)
				{
					return -1;
				}

				var stmtWithPar = updTable.UpdateQuery(Adaption);
				return Update(stmtWithPar);
			}

			public int Update((string, IEnumerable<DbParameter>) stmtWithPar)
			{
				if (string.IsNullOrEmpty(stmtWithPar.Item1))
				{
					return -1;
				}

				return Math.Max(-1, ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, true));
			}

			public int Delete(IQuarorioTable delTable)
			{
				if (delTable == null)
				{
					return -1;
				}

				var stmtWithPar = delTable.DeleteQuery(Adaption);
				return Delete(stmtWithPar);
			}

			public int Delete((string, IEnumerable<DbParameter>) stmtWithPar)
			{
				if (string.IsNullOrEmpty(stmtWithPar.Item1))
				{
					return -1;
				}

				return Math.Max(-1, ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, true));
			}

			public void Rollback()
			{
				lock (_lock)
				{
					// Nothing has run yet or the transaction already ended, so there is nothing to
					// roll back.
					if (_state == State.Disconnected)
					{
						return;
					}

					if (_state != State.InTransaction)
					{
						throw new DbTransactionControlException("Trying to rollback completed transaction. The state is " + _state);
					}

					try
					{
						// actually throws an exception if the transaction was implicitly rolled back by a syntax error that persisted after single retry.
						_sqlTrans.Rollback();
						_log.LogStatementSuccess(_fakeStatementRollback);
					}
					catch (Exception ex)
					{
						_log.LogStatementFailure(ex, _fakeStatementRollback);

						throw;
					}
					finally
					{
						// CleanUp runs even when the rollback throws, so the connection goes back
						// to the pool and the state ends as Disconnected.
						_state = State.TransactionCompleted;
						CleanUp();
					}
				}
			}

			public void Commit()
			{
				lock (_lock)
				{
					if (_state == State.Disconnected)
					{
						return;
					}

					if (_state != State.InTransaction)
					{
						throw new DbTransactionControlException("Trying to commit completed transaction. The state is " + _state);
					}


					try
					{
						// The commit goes through the adaption rather than directly through the
						// transaction object.
						Adaption.ExecuteCommit(_sqlTrans);
						// even success should state too to ensure this is explicit commit and not any other kind of 'Dispose'
						_log.LogStatementSuccess(_fakeStatementCommit);

						_sqlCommand?.Dispose();
					}
					catch (Exception ex)
					{
						_log.LogStatementFailure(ex, _fakeStatementCommit);

						throw;
					}
					finally
					{
						_state = State.TransactionCompleted;
						CleanUp();
					}
				}
			}


			protected override DbDataAdapter CreateDataAdapter()
			{
				return _connectionPool.CreateDataAdapter(handlerRowUpdated: null);
			}




			/// <summary>
			/// Every call in this file passes true; with false the count is forced to 0, so any
			/// execution counts as success.
			/// </summary>
			private int ExecuteString(string commandText, IEnumerable<DbParameter> parameters, bool checkAffectedRows)
			{
				_log.Trace(TraceLevels.Verbose, () => SQLAccessLog.FormatStatement(commandText, parameters));

				var ret = 0;
				var success = InterlockedRetryRequest(
					commandText,
					parameters,
					command =>
					{
						ret = command.ExecuteNonQuery();

						if (!checkAffectedRows)
						{
							ret = 0;
						}

						// A negative count from ExecuteNonQuery counts as failure and is retried;
						// once retries are used up the method returns -1.
						return ret >= 0;
					});

				if (!success)
				{
					return -1;
				}

				return ret;
			}


			protected override DbCommand BeginningAccess()
			{
				return BeginningAccess(createCommand: true);
			}

			/// <summary>
			/// Called from external database context. 
			/// Beware about deadlocks if commands are created and then the same transaction is 'retried' too using this method.
			/// </summary>
			protected DbCommand BeginningAccess(bool createCommand)
			{
				DbConnection sqlConn = null;
				DbTransaction sqlTrans = null;
				DbCommand command = null;
				try
				{
					// A new connection and transaction are opened only when none is held;
					// otherwise both are reused.
					if (_sqlConn == null)
					{
						//N.B. allow an exception here, db must be accessible
						sqlConn = _connectionPool.GetConnection();

						sqlTrans = sqlConn.BeginTransaction(TransactionIsolationLevel);
					}
					else
					{
						sqlConn = _sqlConn;
						sqlTrans = _sqlTrans;
					}

					LoginForErrors(sqlConn);

					// login for errors before possible failure
					_log.SetTracingSignature(this, _tracingId, Adaption.IsSessionSupported ? sqlConn : null);

					if (createCommand)
					{
						// Each statement gets its own command bound to the transaction, and the
						// previous command is disposed below.
						command = sqlConn.CreateCommand();
						command.Transaction = sqlTrans;
						command.CommandTimeout = 0;
					}
				}
				catch (DbException dbEx)
				{
					_log.LogEx(dbEx, _connectionPool.DataSource);
					command?.Dispose();
					// A connection and transaction opened above are handed to ErrorCleanUp, which
					// disposes them; when they were reused these assignments change nothing.
					_sqlConn = sqlConn;
					_sqlTrans = sqlTrans;
					ErrorCleanUp();
					throw;
				}
				catch (Exception ex)
				{
					// Unlike the DbException path, the fields are not updated here; sqlTrans is
					// disposed and sqlConn is released to the pool rather than disposed.
					_log.LogEx(ex, _connectionPool.DataSource);
					command?.Dispose();
					sqlTrans?.Dispose();
					if (sqlConn != null)
					{
						LogoutForErrors(sqlConn);
						_connectionPool.ReleaseConnection(sqlConn);
					}
					throw;
				}




				_sqlConn = sqlConn;
				_sqlTrans = sqlTrans;

				_sqlCommand?.Dispose();
				_sqlCommand = command;

				_state = State.InTransaction;
				if (_state != State.InTransaction)
				{
					throw new DbTransactionControlException("Trying to reuse completed transaction. The state is " + _state);
				}

				return _sqlCommand;
			}

			/// <summary>
			/// Binds externally created commands to the held connection and transaction, after
			/// BeginningAccess(createCommand: false) has opened them.
			/// </summary>
			protected void CheckIn(IEnumerable<DbCommand> commands)
			{
				foreach (var cmd in commands)
				{
					// ReSharper disable ConstantConditionalAccessQualifier
					cmd.Connection = _sqlConn;
					cmd.Transaction = _sqlTrans;
					// ReSharper restore ConstantConditionalAccessQualifier
				}
			}

			/// <summary>
			/// Detaches the commands again so they no longer refer to the connection that CleanUp
			/// gives back.
			/// </summary>
			protected void CheckOut(IEnumerable<DbCommand> commands)
			{
				foreach (var cmd in commands)
				{
					cmd.Connection = null;
					cmd.Transaction = null;
				}
			}


			/// <summary>
			/// Differs from CleanUp only in disposing the connection instead of releasing it to the
			/// pool.
			/// </summary>
			protected override void ErrorCleanUp()
			{
				if (_sqlCommand != null)
				{
					_sqlCommand.Dispose();
					_sqlCommand = null;
				}

				// N.B.! test may be caused by creating more transactions at once (in repetitive 'update' loops),
				// while only commit without subsequent initiating of a new transaction may shield the  GetConnection exception in the test
				if (_sqlTrans != null)
				{
					_sqlTrans.Dispose();
					_sqlTrans = null;
				}

				if (_sqlConn != null)
				{
					LogoutForErrors(_sqlConn);
					_connectionPool.DisposeConnection(_sqlConn);
					_sqlConn = null;
				}

				_state = State.Disconnected;
			}

			protected override void CleanUp()
			{
				if (_sqlCommand != null)
				{
					_sqlCommand.Dispose();
					_sqlCommand = null;
				}

				if (_sqlTrans != null)
				{
					_sqlTrans.Dispose();
					_sqlTrans = null;
				}

				if (_sqlConn != null)
				{
					LogoutForErrors(_sqlConn);
					_connectionPool.ReleaseConnection(_sqlConn);
					_sqlConn = null;
				}

				_state = State.Disconnected;
			}

			private enum State
			{
				Disconnected,
				InTransaction,
				TransactionCompleted,
			}
		}
	}
}
