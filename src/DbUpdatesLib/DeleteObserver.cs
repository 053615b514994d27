/*
 * Collects the rows deleted between two change sequence numbers in a SQL Server Compact database
 * and groups them by table name. Each call to CollectTableChanges passes the newest numbers. The
 * observer keeps the values from the last successful collection as a watermark, runs one query
 * over TableNames on a pooled connection, and advances the watermark only on success.
 * GetChangesForTable then returns the Delete entries for one table from the most recent
 * collection. StartTracking and StopTracking toggle a flag that turns collection into a no-op, and
 * StopTracking also reports the accumulated timing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;
using QUARORIO.CPTypes.Interfaces.Db;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;

using QUARORIO.CPTypes.DB;

namespace DbUpdatesLib
{   
    [Log("ManagedDbUpdates")]
    class DeleteObserver : TraceBase<TableObserverFactory>
    {
        /// <summary>
        /// When true, Collect still takes a connection but returns success without querying.
        /// </summary>
        private bool _stopTracking = false;
        private readonly IDbConnectionPool _connectionPool;
        /// <summary>
        /// Results of the last Collect, keyed by the table name the query returns; null before the
        /// first collection and after a failed one.
        /// </summary>
        private Dictionary<string, List<IChangeResultEntry>> _deletes = null;
        /// <summary>
        /// The _l* pair holds the values from the last successful collection and the _e* pair the
        /// most recent values passed in; long.MinValue means not yet seeded.
        /// </summary>
        private long _lbsn = long.MinValue;
        private long _ebsn = long.MinValue;
        private long _lcsn = long.MinValue;
        private long _ecsn = long.MinValue;
        /// <summary>
        /// Time spent in Collect overall and in the delete query alone; StopTracking logs and
        /// resets both.
        /// </summary>
        private TimeSpan _timeUsed = TimeSpan.Zero;
        private TimeSpan _timeUsedDelete = TimeSpan.Zero;
        private List<string> _tableNames= new List<string> { };
        private readonly LoggingHelper _loggingHelper = new LoggingHelper();

        internal DeleteObserver(IDbConnectionPool connectionPool)
        {
            _connectionPool = connectionPool;
        }
        public override string ToString()
        {
            return "DeleteObserver";
        }

        public void CollectTableChanges(long ebsn, long ecsn)
        {
            _ebsn = ebsn;
            _ecsn = ecsn;
            // Unless LoadInitialInidicies supplied earlier values, the first call only seeds the
            // watermark, so deletes made before it are never reported.
            if (_lbsn == long.MinValue || _lcsn == long.MinValue)
            {
                _lbsn = _ebsn;
                _lcsn = _ecsn;
                return;
            }

            // Example: with _lcsn 40 and ecsn 40 no query runs, and _deletes keeps the content of
            // the previous collection.
            if (_lcsn == _ecsn)
            {
                // we know that there are no changes in the results.  The CSN has not changed.
                return;
            }

            // On failure the watermark stays put, so the next call queries from the same start
            // again: a failed 40 to 47 is followed by 40 to 52.
            if (Collect())
            {
                _lbsn = _ebsn;
                _lcsn = _ecsn;
            }
        }

        public List<string> TableNames
        {
            get
            {
                return _tableNames;
            }
            set
            {
                _tableNames = value;
            }
        }

        public void LoadInitialInidicies(long lbsn, long lcsn)
        {
            _lbsn = lbsn;
            _lcsn = lcsn;
        }

        public void StartTracking()
        {
            Trace(TraceLevels.Info, "Start");

            _stopTracking = false;
        }

        public void StopTracking()
        {
            Trace(TraceLevels.Verbose, string.Format("Stop: used time|{1:hh\\:mm\\:ss\\,fff}||{2:hh\\:mm\\:ss\\,fff}|{0}", nameof(DeleteObserver), _timeUsed, _timeUsedDelete));
            _timeUsed = TimeSpan.Zero;
            _timeUsedDelete = TimeSpan.Zero;
            _stopTracking = true;

        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by the caller show up in
        /// later lookups until the next Collect; an unknown table or a null store yields a new
        /// empty list.
        /// </summary>
        public List<IChangeResultEntry> GetChangesForTable(string tableName)
        {
            List<IChangeResultEntry> changes;
            if (_deletes == null || !_deletes.TryGetValue(tableName, out changes))
            {
                changes = new List<IChangeResultEntry>();
            }

            return changes;
        }
        
        private bool Collect()
        {
            bool rslt = true;
            SqlCeConnection conn = null;
            DateTime t = DateTime.UtcNow;
            try
            {
                // Cleared first so that a failed collection leaves no stale entries from the
                // previous run.
                _deletes = null;
                conn = (SqlCeConnection)_connectionPool.GetConnection();
                _loggingHelper.SetTracingSignature(this, conn);
                _loggingHelper.LogEntryPointMessage(this);
                // Returning true here lets CollectTableChanges advance the watermark, so deletes
                // in the skipped range are not collected later.
                if (_stopTracking)
                {
                    return rslt;
                }

                _deletes = CollectAllDeletes(conn);
                // The logged count is the number of tables with deletes, not the number of deleted
                // rows.
                Trace(TraceLevels.Info, "Collect Changes " + _deletes.Values.Count);
            }
            catch (SqlCeException ex)
            {
                Trace(ex, "Failed to collect changes for table: " + ToString());
                if (conn != null)
                {
                    // After a SqlCeException the connection is disposed instead of being returned
                    // to the pool, and conn is set to null so the finally block does not release
                    // it again.
                    _connectionPool.DisposeConnection(conn);
                    conn = null;
                    _loggingHelper.LogDisposeStatement();
                }

                rslt = false;
            }
            catch (Exception ex)
            {
                Trace(ex, "Failed to collect changes for table: " + ToString());
                rslt = false;
            }
            finally
            {
                if (conn != null)
                {
                    _connectionPool.ReleaseConnection(conn);
                    _loggingHelper.LogDisposeStatement();
                }

                _timeUsed += DateTime.UtcNow - t;
            }

            return rslt;
        }
        private Dictionary<string, List<IChangeResultEntry>> CollectAllDeletes(SqlCeConnection connection)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                Dictionary<string, List<IChangeResultEntry>> results = new Dictionary<string, List<IChangeResultEntry>>();
                string sql = SqlQueryFactory.GenerateCollectMultipleDeletedRowsScript(TableNames);
                using (SqlCeCommand command = new SqlCeCommand(sql, connection))
                {
                    // Only the CSN pair is bound into the script; the BSN values are not used by
                    // this query.
                    command.Parameters.Add(new SqlCeParameter("@LCSN", _lcsn));
                    command.Parameters.Add(new SqlCeParameter("@ECSN", _ecsn));
                    _loggingHelper.LogStatementSuccess(sql, command.Parameters);

                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        int indexOfId = reader.GetOrdinal("ID");
                        int lbsnIndex = reader.GetOrdinal("__sysDeleteTxBsn");
                        int tableNameIndex = reader.GetOrdinal("__sysTName");
                        while (reader.Read())
                        {
                            // Each row becomes a Delete entry carrying its __sysDeleteTxBsn value
                            // and a single ID column.
                            ChangeResultEntry entry = new ChangeResultEntry(RowChageType.Delete, reader.GetInt64(lbsnIndex));
                            entry.AddResultEntry(ColumnName.ID, CreateIDWrapper(reader.GetValue(indexOfId)));

                            string tableName = reader.GetString(tableNameIndex);
                            List<IChangeResultEntry> entrys;
                            // Rows are grouped by __sysTName, and a table's list is created on its
                            // first row, so only tables with at least one delete get a key.
                            if (!results.TryGetValue(tableName, out entrys))
                            {
                                entrys = new List<IChangeResultEntry>();
                                results.Add(tableName, entrys);
                            }

                            entrys.Add(entry);
                        }
                    }
                }

                return results;
            }
            finally
            {
                _timeUsedDelete += DateTime.UtcNow - start;
            }
        }

        /// <summary>
        /// The value must be a byte array of at least 24 bytes; bytes 8 to 23 form the Guid, so a
        /// 24-byte array yields the Guid made of its last 16 bytes.
        /// </summary>
        private ColumnResultDataTypeStruct CreateIDWrapper(object value)
        {
            byte[] guidBuffer = new byte[16];
            Buffer.BlockCopy((byte[])value, 8, guidBuffer, 0, 16);

            return new ColumnResultDataTypeStruct(typeof(Guid), new Guid(guidBuffer));
        }

    }
}
