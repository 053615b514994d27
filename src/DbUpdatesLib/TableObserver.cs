/*
 * Watches one table for row changes and hands them to a handler in batches. A caller sets a
 * baseline, then repeatedly passes the end of a new sequence window together with collected
 * deletes. The observer reads inserts and updates in that window, from system columns or a central
 * change log, adds the deletes, sorts by transaction number and queues the result. Delivery runs
 * asynchronously, one batch at a time, and batches arriving meanwhile are merged and sent after
 * the running handler returns. The window advances only after a successful read, so a failed read
 * is retried over the wider range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Diagnostics;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.CPTypes.ProductInfo;

namespace DbUpdatesLib
{
    [Log("ManagedDbUpdates")]
    internal class TableObserver<T> : TraceBase<TableObserverFactory> where T : TableEntityBase
    {
        private readonly T _tableToObserve;
        private readonly IDbConnectionPool _connectionPool;
        /// <summary>
        /// Deletes handed in but not yet delivered. They pile up across failed reads and are
        /// cleared only after a successful Collect. The first batch is kept as the caller's own
        /// list, and later batches are appended to it.
        /// </summary>
        private List<IChangeResultEntry> _deletedRows;
        /// <summary>
        /// Batches that wait while a delivery runs, merged into one list in arrival order; read and
        /// written only under _eventQueueLock.
        /// </summary>
        private List<IChangeResultEntry> _queue;
        private readonly object _eventQueueLock = new object();
        /// <summary>
        /// True from the start of an asynchronous delivery until the drain loop in
        /// EventCallFinished finds no queued batch; guarded by _eventQueueLock.
        /// </summary>
        private bool _isEventInProgress;
        private bool _stopTracking;


        /// <summary>
        /// _lbsn/_lcsn hold the end of the last processed window, and _ebsn/_ecsn hold the end of
        /// the current one; long.MinValue means no baseline exists yet. Only the csn pair reaches
        /// the queries, as the bounds (lcsn, ecsn].
        /// </summary>
        private long _lbsn = long.MinValue;
        private long _ebsn = long.MinValue;
        private long _lcsn = long.MinValue;
        private long _ecsn = long.MinValue;

        /// <summary>
        /// Time spent in Collect overall, and in the insert/update query alone; StopTracking
        /// reports and resets both.
        /// </summary>
        private TimeSpan _timeUsed = TimeSpan.Zero;
        private TimeSpan _timeUsedUpdate = TimeSpan.Zero;

        /// <summary>
        /// A plain delegate field, not an event; while it is null, collected changes are dropped
        /// without delivery.
        /// </summary>
        internal EventHandler<WatchResultsChangedEventArgs> OnChange;

        private readonly LoggingHelper _loggingHelperForCollect = new LoggingHelper();
        private readonly LoggingHelper _loggingHelperForAddIndexInSysTable = new LoggingHelper();

        internal TableName TableName
        {
            get { return _tableToObserve.TableName; }
        }

        internal T ObservedEntity
        {
            get { return _tableToObserve; }
        }

        internal TableObserver(T tableToObserve, IDbConnectionPool connectionPool)
        {
            _tableToObserve = tableToObserve;
            _connectionPool = connectionPool;
        }

        public override string ToString()
        {
            string msg = string.Empty;
            // Lists the observed columns after the name; for example, table T with columns A and B
            // gives "T Observer A B".
            _tableToObserve.ColumnNames.ForEach(c => msg += " " + c);
            return _tableToObserve.TableName + " Observer" + msg;
        }

        /// <summary>
        /// The first call without a baseline only records ebsn/ecsn as the baseline and reports
        /// nothing. Example: with a baseline csn of 10, a call with 15 fails; the next call with 20
        /// reads (10, 20] and delivers the deletes of both calls.
        /// </summary>
        public void CollectTableChanges(long ebsn, long ecsn, List<IChangeResultEntry> deletes)
        {
            _ebsn = ebsn;
            _ecsn = ecsn;

            if (_lbsn == long.MinValue || _lcsn == long.MinValue)
            {
                _lbsn = _ebsn;
                _lcsn = _ecsn;
                return;
            }

            // There are no new sequence numbers, and the deletes of this call are not kept.
            if (_lcsn == _ecsn)
            {
                return;
            }

            if (_deletedRows == null)
            {
                _deletedRows = deletes;
            }
            else
            {
                _deletedRows.AddRange(deletes);
            }

            // On failure the window and the stored deletes stay as they are, so the next call
            // repeats the read over a wider range.
            if (!Collect())
            {
                return;
            }

            _deletedRows = null;
            _lbsn = _ebsn;
            _lcsn = _ecsn;
        }

        /// <summary>
        /// Sets the baseline from stored values, so the first CollectTableChanges reads from there
        /// instead of only recording a baseline. This works only if both values differ from
        /// long.MinValue.
        /// </summary>
        public void LoadInitialInidicies(long lbsn, long lcsn)
        {
            _lbsn = lbsn;
            _lcsn = lcsn;
        }

        /// <summary>
        /// Only clears the stop flag; the window is left as it was.
        /// </summary>
        public void StartTracking()
        {
            Trace(TraceLevels.Info, "Start");
            _stopTracking = false;
        }

        /// <summary>
        /// Collect checks the stop flag before and after its read, then returns true without
        /// queuing. The window therefore still advances and that window's changes are skipped. The
        /// time counters are logged as hh:mm:ss,fff and then reset.
        /// </summary>
        public void StopTracking()
        {
            Trace(TraceLevels.Verbose, $"Stop: used time|{_timeUsed:hh\\:mm\\:ss\\,fff}|{_timeUsedUpdate:hh\\:mm\\:ss\\,fff}||{_tableToObserve.TableName}");
            _timeUsed = TimeSpan.Zero;
            _timeUsedUpdate = TimeSpan.Zero;
            _stopTracking = true;
            System.Threading.Thread.Sleep(50);
            // Tombstone data is purged only when the pool's adaption reports session support.
            if (_connectionPool.Adaption.IsSessionSupported)
            {
                PurgeTombstoneTable();
            }
        }

        /// <summary>
        /// Makes sure SQL Server Compact change tracking is on for the table, keyed by primary key,
        /// with exactly StoreDeleteKeys, StoreDeleteData and StoreUpdateKeys. Tracking with any
        /// other options is disabled and enabled again with these. If the table asks for it, the
        /// insert and update indexes are then created on the same connection.
        /// </summary>
        public void EnableChangeTracking()
        {
            SqlCeConnection connection = null;
            try
            {
                Trace(TraceLevels.Info, "EnableChangeTracking");
                connection = (SqlCeConnection)_connectionPool.GetConnection();
                using (SqlCeChangeTracking tracking = new SqlCeChangeTracking(connection))
                {
                    TrackingOptions options;
                    // A false result leads to enabling tracking from scratch.
                    if (!tracking.GetTrackingOptions(_tableToObserve.TableName.ToString(), out options))
                    {
                        tracking.EnableTracking(_tableToObserve.TableName.ToString(), TrackingKeyType.PrimaryKey, TrackingOptions.StoreDeleteKeys | TrackingOptions.StoreDeleteData | TrackingOptions.StoreUpdateKeys);
                    }
                    else if (options != (TrackingOptions.StoreDeleteKeys | TrackingOptions.StoreDeleteData | TrackingOptions.StoreUpdateKeys))
                    {
                        tracking.DisableTracking(_tableToObserve.TableName.ToString());
                        tracking.EnableTracking(_tableToObserve.TableName.ToString(), TrackingKeyType.PrimaryKey, TrackingOptions.StoreDeleteKeys | TrackingOptions.StoreDeleteData | TrackingOptions.StoreUpdateKeys);
                    }
                }

                if (_tableToObserve.UseOptimizationIndexing)
                {
                    _loggingHelperForAddIndexInSysTable.SetTracingSignature(this, connection);
                    _loggingHelperForAddIndexInSysTable.LogEntryPointMessage(this);
                    AddIndexesToSystemColumns(connection);
                }
            }
            catch (SqlCeException e)
            {
                // A Compact error disposes the connection instead of returning it to the pool, and
                // clears the variable so that finally does not release it too.
                Trace(e, "Failed to enable change tracking for table: " + _tableToObserve.TableName);

                if (connection != null)
                {
                    _connectionPool.DisposeConnection(connection);
                    connection = null;
                    _loggingHelperForAddIndexInSysTable.LogDisposeStatement();
                }
            }
            catch (Exception e)
            {
                // Other errors are only logged, and the connection is then released normally in
                // finally.
                Trace(TraceLevels.Info, "Failed to enable change tracking for table: " + _tableToObserve.TableName);
                Trace(TraceLevels.Info, e.Message);
                Logging.Log(e);
            }
            finally
            {
                if (connection != null)
                {
                    _connectionPool.ReleaseConnection(connection);
                    _loggingHelperForAddIndexInSysTable.LogDisposeStatement();
                }
            }
        }

        /// <summary>
        /// Returns false only on an exception, which keeps the window for a retry. A stop request
        /// returns true, which lets the caller advance past the window.
        /// </summary>
        private bool Collect()
        {
            bool result = true;
            DbConnection connection = null;
            DateTime fullTimeUsedStart = DateTime.UtcNow;

            try
            {
                connection = _connectionPool.GetConnection();

                _loggingHelperForCollect.SetTracingSignature(this, connection as SqlCeConnection);
                _loggingHelperForCollect.LogEntryPointMessage(this);

                if (_stopTracking)
                {
                    return true;
                }

                // The adaption decides the source: the central change log, or the Compact query on
                // the table's system columns, which needs a SqlCeConnection.
                List<IChangeResultEntry> changes = _connectionPool.Adaption.UseCentralizedTrackingTable
                    ? CollectFromChangeLog(connection)
                    : CollectInsertsUpdates((SqlCeConnection)connection);
                changes.AddRange(_deletedRows);

                Trace(TraceLevels.Info, "Collect Changes " + changes.Count);
                // Sorts in ascending transaction-number order, so inserts, updates and deletes
                // interleave by that number. List.Sort is not stable, so entries with equal
                // numbers keep no fixed order.
                changes.Sort((x, y) => x.GetTxBsn.CompareTo(y.GetTxBsn));

                // Checked again because tracking may be stopped while the read runs.
                if (_stopTracking)
                {
                    return true;
                }

                EnqueueEventCall(changes);
            }
            catch (SqlCeException ce)
            {
                Trace(ce, "Failed to collect changes for table: " + _tableToObserve.TableName);

                if (connection != null)
                {
                    _connectionPool.DisposeConnection(connection);
                    connection = null;
                    _loggingHelperForCollect.LogDisposeStatement();
                }
                result = false;
            }
            catch (Exception e)
            {
                Trace(e, "Failed to collect changes for table: " + _tableToObserve.TableName);
                result = false;
            }
            finally
            {
                // Returns the connection unless the SqlCeException path already disposed it.
                // Elapsed time is counted even for failures and early returns.
                if (connection != null)
                {
                    _connectionPool.ReleaseConnection(connection);
                    _loggingHelperForCollect.LogDisposeStatement();
                }
                _timeUsed += DateTime.UtcNow - fullTimeUsedStart;
            }
            return result;
        }

        /// <summary>
        /// The insert index comes first, then the update index; each call catches its own errors,
        /// so a failure in one still lets the other run.
        /// </summary>
        private void AddIndexesToSystemColumns(SqlCeConnection connection)
        {
            AddInsertIndexToSystemColumns(connection);
            AddUpdateIndexToSystemColumns(connection);
        }

        /// <summary>
        /// Creates an ascending index on __sysInsertTxBsn named &lt;table&gt;_insertTracking,
        /// unless INFORMATION_SCHEMA.INDEXES already lists it. Errors are logged and swallowed, so
        /// tracking stays enabled without the index.
        /// </summary>
        void AddInsertIndexToSystemColumns(SqlCeConnection connection)
        {
            try
            {
                var commandText = string.Format(
                            "SELECT INDEX_NAME FROM INFORMATION_SCHEMA.INDEXES WHERE INDEX_Name = N'{0}_insertTracking' AND TABLE_NAME = N'{0}'"
                            , _tableToObserve.TableName);

                DataSet dataSource = new DataSet();
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(command))
                    {
                        adapter.Fill(dataSource);
                    }
                }

                _loggingHelperForAddIndexInSysTable.LogStatementSuccess(commandText, null);

                // The index has one column, so an existing index shows as exactly one row.
                if (dataSource.Tables.Count == 1 && dataSource.Tables[0].Rows.Count == 1)
                {
                    return; // Index already exists
                }

                commandText =
                    string.Format("CREATE INDEX [{0}_insertTracking] ON [{0}] ([__sysInsertTxBsn] ASC)"
                    , _tableToObserve.TableName);

                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    command.ExecuteNonQuery();
                    _loggingHelperForAddIndexInSysTable.LogStatementSuccess(commandText, command.Parameters);
                }
            }
            catch (Exception ex)
            {
                Trace(TraceLevels.Info, "Exception during AddInsertIndexToSystemColumns for table: " + _tableToObserve.TableName);
                Trace(TraceLevels.Info, ex.Message);
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Follows the same steps as the insert index, for __sysChangeTxBsn and the name
        /// &lt;table&gt;_updateTracking.
        /// </summary>
        void AddUpdateIndexToSystemColumns(SqlCeConnection connection)
        {
            try
            {
                var commandText = string.Format(
                            "SELECT INDEX_NAME FROM INFORMATION_SCHEMA.INDEXES WHERE INDEX_Name = N'{0}_updateTracking' AND TABLE_NAME = N'{0}'"
                            , _tableToObserve.TableName);

                DataSet dataSource = new DataSet();
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(command))
                    {
                        adapter.Fill(dataSource);
                    }
                }

                _loggingHelperForAddIndexInSysTable.LogStatementSuccess(commandText, null);

                if (dataSource.Tables.Count == 1 && dataSource.Tables[0].Rows.Count == 1)
                {
                    return; // Index already exists
                }

                commandText =
                    string.Format("CREATE INDEX [{0}_updateTracking] ON [{0}] ([__sysChangeTxBsn] ASC)"
                    , _tableToObserve.TableName);

                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    command.ExecuteNonQuery();
                    _loggingHelperForAddIndexInSysTable.LogStatementSuccess(commandText, command.Parameters);
                }
            }
            catch (Exception ex)
            {
                Trace(TraceLevels.Info, "Exception during AddUpdateIndexToSystemColumns for table: " + _tableToObserve.TableName);
                Trace(TraceLevels.Info, ex.Message);
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Empty batches, and every batch while OnChange is null, are dropped. The in-progress
        /// check and the flag change share one lock, so at most one delivery runs at a time and any
        /// other batch goes to _queue.
        /// </summary>
        private void EnqueueEventCall(List<IChangeResultEntry> mergedChanges)
        {
            if (mergedChanges.Count > 0)
            {
                if (OnChange != null)
                {
                    bool isStartNewEventInvokation = false;

                    lock (_eventQueueLock)
                    {
                        if (_isEventInProgress)
                        {
                            if (_queue == null)
                            {
                                _queue = mergedChanges;
                            }
                            else
                            {
                                _queue.AddRange(mergedChanges);
                            }
                        }
                        else
                        {
                            isStartNewEventInvokation = true;
                            _isEventInProgress = true;
                        }
                    }

                    if (isStartNewEventInvokation)
                    {
                        WatchResultsChangedEventArgs newEventArguments = new WatchResultsChangedEventArgs(mergedChanges);
                        var asyCaller = new EventHandler<WatchResultsChangedEventArgs>(ExecuteEventHandler);
                        // BeginInvoke runs ExecuteEventHandler on a thread-pool thread and calls
                        // EventCallFinished when it ends. The delegate itself is passed as state
                        // so that EndInvoke can be called on it.
                        asyCaller.BeginInvoke(this, newEventArguments, EventCallFinished, asyCaller);
                    }
                }
            }
        }

        /// <summary>
        /// Completes the call with EndInvoke, then repeatedly takes the whole queue under the lock
        /// and delivers it on this thread until the queue is empty. Only then is _isEventInProgress
        /// cleared, inside the same lock. As a result, any enqueued batch is either taken by this
        /// loop or starts a new delivery.
        /// </summary>
        private void EventCallFinished(IAsyncResult ar)
        {
            ((EventHandler<WatchResultsChangedEventArgs>)ar.AsyncState).EndInvoke(ar);
            while (true)
            {
                List<IChangeResultEntry> mergedChanges = null;
                lock (_eventQueueLock)
                {
                    if (_queue != null)
                    {
                        mergedChanges = _queue;
                        _queue = null;
                    }
                    else
                    {
                        _isEventInProgress = false;
                        break;
                    }
                }

                if (mergedChanges != null)
                {
                    WatchResultsChangedEventArgs newEventArguments = new WatchResultsChangedEventArgs(mergedChanges);
                    ExecuteEventHandler(this, newEventArguments);
                }
            }
        }

        /// <summary>
        /// Calls OnChange inside a PrinterCookieManagementPermission scope. Exceptions from the
        /// handler are logged and swallowed, so EndInvoke does not rethrow them and the drain loop
        /// keeps running.
        /// </summary>
        private void ExecuteEventHandler(object sender, WatchResultsChangedEventArgs args)
        {
            try
            {
                Trace(TraceLevels.Info, "ExecuteEventHandler for " + _tableToObserve.TableName);

                using (new PrinterCookieManagementPermission())
                {
                    OnChange(sender, args);
                }
            }
            catch (Exception exception)
            {
                Trace(exception, "Failed to raise event for table: " + _tableToObserve.TableName);
            }
        }

        /// <summary>
        /// Runs the insert/update query over (lcsn, ecsn]; the query time is added to
        /// _timeUsedUpdate even when the query throws.
        /// </summary>
        private List<IChangeResultEntry> CollectInsertsUpdates(SqlCeConnection connection)
        {
            DateTime updateTimeUsedStart = DateTime.UtcNow;
            try
            {
                var commandText = SqlQueryFactory.GenerateCollectInsertedUpdatedRowsScript(_tableToObserve);
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    command.Parameters.Add(new SqlCeParameter("@LCSN", _lcsn));
                    command.Parameters.Add(new SqlCeParameter("@ECSN", _ecsn));

                    _loggingHelperForCollect.LogStatementSuccess(commandText, command.Parameters);

                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        return CreateResultsList(reader);
                    }
                }
            }
            finally
            {
                _timeUsedUpdate += DateTime.UtcNow - updateTimeUsedStart;
            }
        }

        /// <summary>
        /// Reads this table's entries of the central change log (SQLite). The triggers store the
        /// observed columns in the order the observer names them (AltID1 for the first); a Guid,
        /// stored as text, is given as a Guid, as Compact gives it.
        /// </summary>
        private List<IChangeResultEntry> CollectFromChangeLog(DbConnection connection)
        {
            var results = new List<IChangeResultEntry>();
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = SqlQueryFactory.GenerateCollectChangeLogScript();
                command.Parameters.Add(_connectionPool.Adaption.CreateBulkParameter("@TableName", DbType.String, _tableToObserve.TableName.ToString()));
                command.Parameters.Add(_connectionPool.Adaption.CreateBulkParameter("@LCSN", DbType.Int64, _lcsn));
                command.Parameters.Add(_connectionPool.Adaption.CreateBulkParameter("@ECSN", DbType.Int64, _ecsn));

                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The Operation text is parsed case-insensitively into RowChageType; text
                        // that names no member throws, which fails the whole Collect.
                        var op = (RowChageType)Enum.Parse(typeof(RowChageType), reader.GetString(1), true);
                        // The log ID serves as the transaction number, so sorting follows log
                        // order.
                        var result = new ChangeResultEntry(op, reader.GetInt64(0));
                        // At most three columns are read because the log holds only
                        // AltID1..AltID3; further observed columns are not reported.
                        for (int n = 0; n < _tableToObserve.ColumnNames.Count && n < 3; n++)
                        {
                            object value = reader.GetValue(2 + n);
                            Guid guid;
                            if (value is string && Guid.TryParse((string)value, out guid))
                            {
                                value = guid;
                            }
                            // The type is taken from the value, so a NULL column, read as
                            // DBNull.Value, is reported with type DBNull.
                            result.AddResultEntry(_tableToObserve.ColumnNames[n], new ColumnResultDataTypeStruct(value.GetType(), value));
                        }
                        results.Add(result);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Finds OP and TxBsn by name; every other column becomes a value named by parsing its
        /// column name as a ColumnName member, so a name that is not a member throws
        /// ArgumentException. OP 0 gives Insert, and any other value gives Update.
        /// </summary>
        private List<IChangeResultEntry> CreateResultsList(SqlCeDataReader reader)
        {
            var results = new List<IChangeResultEntry>();

            int opOrdinal = reader.GetOrdinal("OP");
            int bsnOrdinal = reader.GetOrdinal("TxBsn");

            var fieldInfos = new FieldInfo[reader.FieldCount - 2];
            int oidx = 0;
            for (int n = 0; n < reader.FieldCount; n++)
            {
                if (n != bsnOrdinal && n != opOrdinal)
                {
                    // An element of a struct array can be assigned field by field in place.
                    fieldInfos[oidx].FieldName = (ColumnName)Enum.Parse(typeof(ColumnName), reader.GetName(n));
                    fieldInfos[oidx].FieldType = reader.GetFieldType(n);
                    fieldInfos[oidx].Ordinal = n;
                    oidx++;
                }
            }

            while (reader.Read())
            {
                var op = reader.GetInt32(opOrdinal) == 0 ? RowChageType.Insert : RowChageType.Update;
                var bsn = reader.GetInt64(bsnOrdinal);
                var result = new ChangeResultEntry(op, bsn);

                foreach (var fieldInfo in fieldInfos)
                {
                    // The type comes from the result schema, not from the value, so NULLs keep the
                    // column's type.
                    ColumnResultDataTypeStruct colType = new ColumnResultDataTypeStruct(fieldInfo.FieldType, reader.GetValue(fieldInfo.Ordinal));
                    result.AddResultEntry(fieldInfo.FieldName, colType);
                }

                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Purges the table's tombstone data on a time basis, using its own pooled connection.
        /// Errors are logged, and a Compact error disposes the connection instead of releasing it.
        /// </summary>
        private void PurgeTombstoneTable()
        {
            SqlCeConnection connection = null;

            try
            {
                connection = (SqlCeConnection)_connectionPool.GetConnection();
                var tracking = new SqlCeChangeTracking(connection);
                tracking.PurgeTombstoneTableData(_tableToObserve.TableName.ToString(), PurgeType.TimeBased, 1);
            }
            catch (SqlCeException ex)
            {
                Trace(TraceLevels.Info, "Failed to purge tombstone for table: " + _tableToObserve.TableName);
                Trace(TraceLevels.Info, ex.Message);
                Logging.Log(ex);
                if (connection != null)
                {
                    _connectionPool.DisposeConnection(connection);
                    connection = null;
                }
            }
            catch (Exception exception)
            {
                Trace(TraceLevels.Info, "Failed to purge tombstone for table: " + _tableToObserve.TableName);
                Trace(TraceLevels.Info, exception.Message);
                Logging.Log(exception);
            }
            finally
            {
                if (connection != null)
                {
                    _connectionPool.ReleaseConnection(connection);
                }
            }
        }

        /// <summary>
        /// Holds the column name, reported type and reader ordinal of one value column.
        /// </summary>
        private struct FieldInfo
        {
            public ColumnName FieldName;
            public Type FieldType;
            public int Ordinal;
        }
    }
}
