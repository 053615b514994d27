/*
 * Provides the shared read path and retry loop for the database accessors. Each select or blob
 * read turns into a statement and goes to InterlockedRetryRequest. That method takes the
 * subclass's command from BeginningAccess, binds the parameters, runs a delegate, and repeats a
 * false result after a randomized delay. Retry count, timeframe, delay, command timeout and
 * isolation level sit in one ExecutionParameters value guarded by _lock, and each statement copies
 * it into a fresh Counter. A database exception triggers the subclass's ErrorCleanUp, while
 * Dispose or the finalizer runs CleanUp at most once through CallCleanUp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using BasicTools;
using BasicTools.Logging;
using BasicTools.FileSystem;

using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Types;
using QUARORIO.BasicTools.Diagnostics;
using System.Data;

namespace QUARORIO.Db
{
	partial class DbAccessFactory
	{
		private abstract partial class ReadOperations : IDbCustomizeableReadonly
		{
			protected readonly bool _flgTrace;

			/// <summary>
			/// Which kind of process runs the queries; for a Workflow process the constructor sets
			/// a 60-second command timeout.
			/// </summary>
			private readonly ColorProofProductProcess _sqlQueryClientProcess;
			/// <summary>
			/// A mutable struct kept in a non-readonly field so the property setters change it in
			/// place; each Counter gets its own copy per statement.
			/// </summary>
			private ExecutionParameters _executionParameters;
			
			private const int _commandTimeoutForWorkflow = 60;

			private bool _disposed = false;

			/// <summary>
			/// Pseudo statements logged as success or failure for commit, rollback and dispose, so
			/// these steps appear in the statement log like real SQL.
			/// </summary>
			protected const string _fakeStatementCommit = "COMMIT";
			protected const string _fakeStatementRollback = "ROLLBACK";
			protected const string _fakeStatementDispose = "DISPOSE";

			public abstract IDbAdaption Adaption { get; }
			
			protected abstract DbCommand BeginningAccess();
			protected abstract DbDataAdapter CreateDataAdapter();

			protected abstract void ErrorCleanUp();
			protected abstract void CleanUp();

			/// <remarks>
			/// A lock protecting access to this instance to be disposed from the different method variables. 
			/// (Or, actually, to never dispose this instanc if another thread is using it.)
			/// </remarks>
			protected readonly object _lock = new object();

			protected readonly SQLAccessLog _log = new SQLAccessLog();
			/// <summary>
			/// Identifies this accessor in the trace and also seeds its retry-delay random
			/// generator.
			/// </summary>
			protected readonly Guid _tracingId = Guid.NewGuid();

			private struct ExecutionParameters
			{
				public int RetryMax; // number of times a statement is attempted
				public int CommandTimeout;
				public TimeSpan RetryTimeframe; // alternative by timeframe: the command may be retried if retry within this timeframe
				public long RetryDelayTicks; // delay before each retry
				public IsolationLevel TransactionIsolationLevel;

				/// <summary>
				/// Random is a reference type, so every copy of this struct, including each
				/// Counter's copy, draws from the same generator.
				/// </summary>
				public readonly Random RandomDelayProvider;

				public ExecutionParameters(Guid random)
				{
					// defaults
					RetryMax = 3;
					CommandTimeout = 15;
					RetryTimeframe = TimeSpan.Zero;
					// 100 ms is 1,000,000 ticks; Increment sleeps a random fraction of this, so
					// between 0 and 100 ms by default.
					RetryDelayTicks = new TimeSpan(0, 0, 0, 0, 100).Ticks;

					// Seeded from the accessor's tracing id, so each accessor has its own delay
					// sequence.
					RandomDelayProvider = new Random(RandomTools.SeedFromGuid(random));
					TransactionIsolationLevel = IsolationLevel.ReadCommitted;
				}
			}

			protected delegate bool CommandExecutionDelegate(DbCommand command);

			/// <summary>
			/// Tracks the retries of one statement: either a count limited by RetryMax or, when
			/// RetryTimeframe is non-zero, a deadline measured from construction.
			/// </summary>
			private class Counter
			{
				private readonly ExecutionParameters _executionParameters;
				private readonly bool _isTimeframeBased;

				public Counter(ExecutionParameters executionParameters)
				{
					_executionParameters = executionParameters;
					_isTimeframeBased = _executionParameters.RetryTimeframe != TimeSpan.Zero;

					// _startExecution is set by its field initializer, which runs before this
					// constructor body, so the deadline is the creation time plus the timeframe.
					_endExecution = _startExecution + _executionParameters.RetryTimeframe;

					_endReachedNextTurn = false;
				}

				public void Increment()
				{
					// A zero delay skips sleeping entirely.
					if (_executionParameters.RetryDelayTicks != 0)
					{
						var factor = _executionParameters.RandomDelayProvider.NextDouble();
						// NextDouble lies in [0, 1), so with a 100 ms delay and a factor of 0.37
						// the thread sleeps 37 ms, while InterlockedRetryRequest still holds
						// _lock.
						Thread.Sleep(new TimeSpan((long)(_executionParameters.RetryDelayTicks * factor)));
					}
					_databaseRetryCount++;
				}

				public bool EndReached
				{
					get
					{
						// A prediction cached by IsLastIteration is used once here instead of
						// re-evaluating the condition, so both properties agree for the same turn.
						if (_endReachedNextTurn != null)
						{
							var ret = _endReachedNextTurn.Value;
							_endReachedNextTurn = null;
							return ret;
						}

						return IsEndConditionReachedNow();
					}
				}

				public bool IsLastIteration
				{
					get
					{
						if (_endReachedNextTurn != null)
						{
							return _endReachedNextTurn.Value;
						}

						_endReachedNextTurn = IsEndConditionReachedNextTurn();

						return _endReachedNextTurn.Value;
					}
				}



				public string GetGiveUpMessage()
				{
					var dur = DateTime.UtcNow - _startExecution;
					// Reports the count plus one because the attempt in progress has not been
					// counted; after three increments the message says 4 tries.
					return string.Format("Given up after {0} tries within {1} {2}.",
						_databaseRetryCount + 1,
						dur,
						_isTimeframeBased ? "timeframe exceeded" : "retry limit reached");
				}


				private readonly DateTime _startExecution = DateTime.UtcNow;

				private readonly DateTime _endExecution;
				private int _databaseRetryCount = 0;

				private bool? _endReachedNextTurn;

				private bool IsEndConditionReachedNow()
				{
					if (_isTimeframeBased)
					{
						return DateTime.UtcNow > _endExecution;
					}
					else
					{
						// Trace with RetryMax 3: failures at counts 0, 1 and 2 each increment, and
						// the failure at count 3 ends the loop, so four attempts are made.
						return _databaseRetryCount >= _executionParameters.RetryMax;
					}
				}

				private bool IsEndConditionReachedNextTurn()
				{
					if (_isTimeframeBased)
					{
						// Adds half the delay because the random sleep averages half of
						// RetryDelayTicks. This predicts whether the next attempt would start past
						// the deadline.
						return DateTime.UtcNow + new TimeSpan(_executionParameters.RetryDelayTicks / 2) > _endExecution;
					}
					else
					{
						return _databaseRetryCount + 1 >= _executionParameters.RetryMax; // +1 -> increment postponed. Shortcut the 'Increment' call
					}
				}
			}

			public ReadOperations(ColorProofProductProcess sqlQueryClientProcess)
			{
				_sqlQueryClientProcess = sqlQueryClientProcess;
				// Defaults are 3 retries, a 15-second timeout, no timeframe, a 100 ms delay and
				// ReadCommitted.
				_executionParameters = new ExecutionParameters(_tracingId);
				_log.SetTracingSignature(this, _tracingId, null);

				_log.LogEntryPoint();

				if (_sqlQueryClientProcess == ColorProofProductProcess.Workflow)
				{
					_executionParameters.CommandTimeout = _commandTimeoutForWorkflow;
				}
			}

            ~ReadOperations()
			{
				_log.TraceIf(!_disposed, TraceLevels.Error, "Finalizing undisposed database accessor"); // test flag: literature states this should never happen and is faulty
				// A failed cleanup is logged by CallCleanUp; thrown on from here it would end the process.
				try
				{
					CallCleanUp();
				}
				catch (Exception)
				{
				}
			}



			/// <summary>N.B. here we use retry on a higher level and thus previously reused thread safe code was removed
			/// time between command repetition
			/// </summary>
			public int RetryMax
			{
				get
				{
					lock (_lock)
					{
						return _executionParameters.RetryMax;
					}
				}
				set
				{
					lock (_lock)
					{
						_executionParameters.RetryMax = value;
					}
				}
			}

			/// <summary>N.B. here we use retry on a higher level and thus previously reused thread safe code was removed
			/// could be compared to ConnectionTimeout ... anyway the client cannot wait longer to database execution
			/// </summary>
			[Unit("seconds")]
			public int CommandTimeOut
			{
				get
				{
					lock (_lock)
					{
						return _executionParameters.CommandTimeout;
					}
				}
				set
				{
					lock (_lock)
					{
						// For a Workflow process the new value is ignored, keeping the 60 seconds
						// set in the constructor.
						if (_sqlQueryClientProcess != ColorProofProductProcess.Workflow)
						{
							_executionParameters.CommandTimeout = value;
						}
					}
				}
			}

			/// <summary>N.B. here we use retry on a higher level and thus previously reused thread safe code was removed
			/// by default the task should be completed in 30 seconds, after this timeframe, don't bother repeat command
			/// </summary>
			public TimeSpan OperationRetryTimeframe
			{
				get
				{
					lock (_lock)
					{
						return _executionParameters.RetryTimeframe;
					}
				}
				set
				{
					lock (_lock)
					{
						// A non-zero timeframe switches each new Counter from count-based to
						// deadline-based ending, and RetryMax is then ignored.
						_executionParameters.RetryTimeframe = value;
					}
				}
			}

			/// <summary>N.B. here we use retry on a higher level and thus previously reused thread safe code was removed
			/// just a delay between execution cycles
			/// </summary>
			public TimeSpan OperationRetryDelay
			{
				get
				{
					lock (_lock)
					{
						return new TimeSpan(_executionParameters.RetryDelayTicks);
					}
				}
				set
				{
					lock (_lock)
					{
						_executionParameters.RetryDelayTicks = value.Ticks;
					}
				}
			}

			public IsolationLevel TransactionIsolationLevel
			{
				get
				{
					lock (_lock)
					{
						return _executionParameters.TransactionIsolationLevel;
					}
				}
				set
				{
					lock (_lock)
					{
						// TransactionalModify reads this only when it begins a new transaction, so
						// changing it while a transaction is open affects only the next one.
						_executionParameters.TransactionIsolationLevel = value;
					}
				}
			}
			
			public System.Data.DataSet Select(IQuarorioTable selTable)
			{
				// A null table yields null here, whereas the overload with a data sink throws for
				// the same input.
				if (selTable == null)
				{
					return null;
				}

				var stmtWithPar = selTable.SelectQuery(Adaption);
				return Select(stmtWithPar);
			}

			public DataSet Select((string, IEnumerable<DbParameter>) stmtWithPar)
			{
				if (string.IsNullOrEmpty(stmtWithPar.Item1))
				{
					return null;
				}

				// ExecuteString hands back an empty DataSet even on failure, but this method
				// returns null when execution reports false.
				if (!ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, out DataSet ds))
				{
					return null;
				}

				return ds;
			}

			public bool Select(IQuarorioTable selTable, ProcessRowDelegate dataSink)
			{
				if (selTable == null)
				{
					throw new ArgumentException(@"Statement is null or empty");
				}

				var stmtWithPar = selTable.SelectQuery(Adaption);
				return Select(stmtWithPar, dataSink);
			}

			public bool Select((string, IEnumerable<DbParameter>) stmtWithPar, ProcessRowDelegate dataSink)
			{
				if (string.IsNullOrEmpty(stmtWithPar.Item1))
				{
					throw new ArgumentException(@"Statement is null or empty");
				}
				if (dataSink == null)
				{
					throw new ArgumentNullException(@"dataSink is null");
				}

				return ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, dataSink);
			}

			public byte[] GetBlobData(IQuarorioTable selTable)
			{
				if (selTable == null)
				{
					return null;
				}

				var stmtWithPar = selTable.SelectQuery(Adaption);
				return GetBlobData(stmtWithPar);
			}

			/// <summary>
			/// There is no empty check here: ExecuteString returns false for a null or empty
			/// statement, and that becomes null.
			/// </summary>
			public byte[] GetBlobData((string, IEnumerable<DbParameter>) stmtWithPar)
			{
				if (!ExecuteString(stmtWithPar.Item1, stmtWithPar.Item2, out byte[] blobData))
				{
					return null;
				}

				return blobData;
			}

			protected bool IsDisposed => _disposed;

			protected void LoginForErrors(DbConnection connection)
			{
				// Subscribes the log's info message handler to the connection only when the log
				// provides one; LogoutForErrors undoes this for the same connection.
				var messageHandler = _log.ConnectionInfoMessageHandler;
				if (messageHandler != null)
				{
					Adaption.ConnectionEventsSubscribe(messageHandler, connection);
				}
			}

			protected void LogoutForErrors(DbConnection connection)
			{
				var messageHandler = _log.ConnectionInfoMessageHandler;
				if (messageHandler != null)
				{
					Adaption.ConnectionEventsUnsubscribe(messageHandler, connection);
				}
			}

			/// <summary>
			/// Typical IDisposable cleanup.
			/// </summary>
			public void Dispose()
			{
				// Takes _lock, so it waits for a running InterlockedRetryRequest, including its
				// retry sleeps, before cleaning up.
				lock (_lock)
				{
					CallCleanUp();

					GC.SuppressFinalize(this);
				}
			}
			/// <summary>
			/// Reads column 0 of the first row in 8192-byte chunks, where a full chunk means more
			/// data may follow. A 20,000-byte value is read as 8192, 8192 and 3616 bytes. For
			/// exactly 16,384 bytes the third read returns 0 and writes nothing.
			/// </summary>
			private byte[] ReadBlobData(DbDataReader reader)
			{
				const int bufferSize = 8192;
				var buff = new byte[bufferSize];
				byte[] blobData = null;
				var moreRows = reader.Read();
				var offset = 0L;
				// No row or a DB null gives null, not an empty array.
				if (!moreRows || reader.IsDBNull(0))
				{
					return blobData;
				}

				// Read the bytes into out buffer
				var len = reader.GetBytes(0, offset, buff, 0, bufferSize);
				using (var bw = new MemoryStream(bufferSize))
				{
					using (var writer = new BinaryWriter(bw))
					{
						while (len == bufferSize)
						{
							writer.Write(buff);
							writer.Flush();

							offset += bufferSize;
							len = reader.GetBytes(0, offset, buff, 0, bufferSize);
						}
						writer.Write(buff, 0, (int)len);
						writer.Flush();

						blobData = new byte[bw.Length];
						// GetBuffer can be longer than the written data, so only bw.Length bytes
						// are copied.
						Array.Copy(bw.GetBuffer(), 0, blobData, 0, bw.Length);

						writer.Close();
						bw.Close();
					}
				}
				return blobData;
			}

			private bool ExecuteString(string commandText, IEnumerable<DbParameter> parArray, out byte[] blobData)
			{
				blobData = null;

				_log.Trace(TraceLevels.Verbose, () => SQLAccessLog.FormatStatement(commandText, parArray));

				if (string.IsNullOrEmpty(commandText))
				{
					return false;
				}

				byte[] blobDataToFill = null;
				var ret = InterlockedRetryRequest(
					commandText,
					parArray,
					command =>
					{
						// SequentialAccess streams the column, which is why ReadBlobData only
						// reads at increasing offsets.
						using (var reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
						{
							blobDataToFill = ReadBlobData(reader);
						}
						// Always true, so a false result never triggers a retry; read failures
						// reach the caller as exceptions.
						return true;
					});

				blobData = blobDataToFill;
				return ret;
			}

			private bool ExecuteString(string commandText, IEnumerable<DbParameter> parArray, out DataSet ds)
			{
				var dataSetToFill = new DataSet();
				ds = dataSetToFill;

				_log.Trace(TraceLevels.Verbose, () => SQLAccessLog.FormatStatement(commandText, parArray));

				if (string.IsNullOrEmpty(commandText))
				{
					return false;
				}

				return InterlockedRetryRequest(
					commandText,
					parArray,
					command =>
					{
						// The adapter wraps the accessor's shared command; the finally block
						// detaches it so the command stays with the accessor after the adapter is
						// disposed.
						using (var dataAdapter = CreateDataAdapter())
						{
							try
							{
								dataAdapter.SelectCommand = command;
								_log.LoginForErrors(dataAdapter);

								dataAdapter.Fill(dataSetToFill);

								_log.LogoutForErrors(dataAdapter);
							}
							finally
							{
								dataAdapter.SelectCommand = null;
							}
						}
						// Always true, so this path makes one attempt and errors come back as
						// exceptions.
						return true;
					});
			}

			private bool ExecuteString(string commandText, IEnumerable<DbParameter> parArray, ProcessRowDelegate dataSink)
			{
				if (dataSink == null)
				{
					throw new ArgumentException();
				}

				return InterlockedRetryRequest(
					commandText,
					parArray,
					command =>
					{
						using (var reader = command.ExecuteReader())
						{
							// The sink's return value decides success; false repeats the query
							// with a new reader, so the sink may see the same rows again.
							return dataSink(reader);
						}
					});
			}

			/// <summary>
			/// Runs one statement on this accessor's command under its lock. A false result of
			/// execute is tried again until the retry count or timeframe is used up, then false is
			/// returned. A database exception cleans up the connection and escalates; a lock
			/// timeout or file-sharing violation escalates as a retryable exception, so the caller's
			/// TransactionRepeater runs the whole unit of work again.
			/// </summary>
			protected bool InterlockedRetryRequest(string commandText, IEnumerable<DbParameter> parameters, CommandExecutionDelegate execute)
			{
				lock (_lock)
				{
					// A fresh Counter for each call, so the retry count and deadline start over
					// for every statement.
					var counter = new Counter(_executionParameters);
					while (true)
					{
						DbCommand command = null;
						try
						{
							// The subclass may return the same command each time, so text, timeout
							// and parameters are reset on every attempt.
							command = BeginningAccess();
							command.CommandText = commandText;
							command.CommandTimeout = _executionParameters.CommandTimeout;
							command.Parameters.Clear();
							if (parameters != null)
							{
								foreach (var parameter in parameters)
								{
									command.Parameters.Add(parameter);
								}
							}

							bool success = execute(command);
							// Detaches the caller's parameter objects from the command once it has
							// run.
							command.Parameters.Clear();

							if (success)
							{
								_log.LogStatementSuccess(commandText, parameters);
								return true;
							}
						}
						catch (DbException ex)
						{
							command?.Parameters.Clear();
							_log.LogStatementFailure(ex, commandText, parameters);
							var interpretation = Adaption.InterpretException(ex);
							// The connection is discarded rather than returned to the pool, and
							// the next BeginningAccess opens a new one.
							ErrorCleanUp();
							if (interpretation == DbExceptionInterpretation.LockTimeout)
								throw new TransactionLockTimeoutException(ex);
							if (interpretation == DbExceptionInterpretation.FileSharingViolation)
								throw new FileSharingViolationException(ex);
							throw;
						}
						catch (Exception ex)
						{
							// Other exceptions leave the connection and command in place.
							command?.Parameters.Clear();
							_log.LogStatementFailure(ex, commandText, parameters);
							throw;
						}

						// Reached only when execute returned false.
						if (counter.EndReached)
						{
							_log.LogStatementFailure(new DataException(counter.GetGiveUpMessage()), commandText, parameters);
							return false;
						}
						counter.Increment();
					}
				}
			}

			private void CallCleanUp()
			{
				// _disposed is set in the finally block, so cleanup runs at most once even if it
				// throws, and a later finalizer call does nothing.
				if (!_disposed)
				{
					_log.Trace(TraceLevels.Verbose, "CallCleanUp called");
					try
					{
						CleanUp();

						var messageHandler = _log.ConnectionInfoMessageHandler;
						if (messageHandler != null)
						{
							Adaption.ConnectionEventsDispose(messageHandler);
						}
						_log.LogStatementSuccess(_fakeStatementDispose);
					}
					catch (Exception ex)
					{
						_log.LogStatementFailure(ex, _fakeStatementDispose);
						throw;
					}
					finally
					{
						_disposed = true;
					}
				}
			}
		}
	}
}
