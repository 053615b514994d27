/*
 * Keeps an in-memory copy of CpActions rows, keyed by a Guid ID column, and synchronises it with
 * the database through one DbDataAdapter. Initialize must run first: it builds the insert, update
 * and delete commands, creates two caches with the same schema and bootstraps them from the
 * database. Create, Update, Load and Delete work only on the saving cache, storing objects as XML
 * strings in a named column. SyncToDb writes the saving cache's pending changes inside a
 * transaction. SyncFromDb reads database rows into the loading cache, whose row states
 * GetDbAddedIDs and GetDbChangedIDs report until AcceptDbChangesForId, and merges them into the
 * saving cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Common.Serialization;

namespace QUARORIO.Db
{
    [Log("Db")]
    public class DbClientServer : TraceBase<DbClientServer>, IDbClientServerActions, IDisposable
    {
        /// <summary>
        /// Name of the key column, shared by the cache primary key, the command parameters and
        /// every DataTable.Select filter.
        /// </summary>
        private const string _idColumn = "ID";
        /// <summary>
        /// Used only for SyncFromDb's full load, so rows whose Status is set are not bulk-loaded;
        /// already known IDs are still reloaded one by one with _selectByIdStatement.
        /// </summary>
        private const string _selectAllWithoutStatus = "SELECT [ID], [Ticket], [Action], [Status] FROM [CpActions] WHERE [Status] IS NULL";
        private const string _selectAllStatement = "SELECT [ID], [Ticket], [Action], [Status] FROM [CpActions]";
        private const string _selectByIdStatement = "SELECT [ID], [Ticket], [Action], [Status] FROM [CpActions] WHERE [ID] = @ID";
        /// <summary>
        /// Applied as command timeout (seconds) and retry limit to each read-only access in
        /// SyncFromDb and GetEssentialJobInfo.
        /// </summary>
        private const int _timeoutInSec = 1;
        private const int _maxRetry = 3;

        private readonly DbAccessFactory _factory;
        private readonly ConnectionStringBase _connectionString;

        /// <summary>
        /// Working copy that clients read and write; its pending row states are what SyncToDb sends
        /// to the database.
        /// </summary>
        private DataSet _savingCache;
        /// <summary>
        /// Mirror of what was read from the database; its Added and Modified row states, relative
        /// to the last accept, feed GetDbAddedIDs and GetDbChangedIDs.
        /// </summary>
        private DataSet _loadingCache;

        /// <summary>
        /// Its RowUpdated handler is Adapter_RowUpdated; it has no commands until Initialize
        /// assigns them.
        /// </summary>
        private DbDataAdapter _adapter;

        /// <summary>
        /// Every ID and string crossing between model and cache passes through these converters, so
        /// cached values are in the database's representation.
        /// </summary>
        private readonly IDbField2Model _db2model;
        private readonly IModel2DbField _model2db;

        private readonly object _lockObject = new object();

        private bool _intialised;
        private bool _disposed;

        public DbClientServer(ConnectionStringBase connectionString)
        {
            _connectionString = connectionString ?? throw new ArgumentNullException("connectionString is mandatory");

            _factory = new DbAccessFactory(_connectionString);
            _adapter = _factory.CreateDataAdapter(Adapter_RowUpdated);

            (_db2model, _model2db) = _factory.Adaption.FieldCast;
        }

        /// <summary>
        /// Column names are put unquoted into the SQL text and must also exist as cache columns
        /// when Create, Update or Load use them.
        /// </summary>
        public void Initialize(string[] updatableColumns)
        {
            DbCommand insertCommand = _factory.CreateCommand();
            DbCommand updateCommand = _factory.CreateCommand();

            DbParameter insertParm = _factory.Adaption.CreateDataTableSourcedParameter("@ID", SqlDbType.UniqueIdentifier, _idColumn);
            insertCommand.Parameters.Add(insertParm);
            DbParameter updateParm = _factory.Adaption.CreateDataTableSourcedParameter("@ID", SqlDbType.UniqueIdentifier, _idColumn);
            // Update finds its row by the ID as it was loaded, not by a possibly changed current
            // value.
            updateParm.SourceVersion = DataRowVersion.Original;
            updateCommand.Parameters.Add(updateParm);

            foreach (string u in updatableColumns)
            {
                // Each updatable column is bound as NText from the DataTable column with the same
                // name, in the same order in both commands.
                insertCommand.Parameters.Add(_factory.Adaption.CreateDataTableSourcedParameter("@" + u, SqlDbType.NText, u));
                updateCommand.Parameters.Add(_factory.Adaption.CreateDataTableSourcedParameter("@" + u, SqlDbType.NText, u));
            }

            // For columns Ticket and Action this yields "INSERT INTO CpActions (Ticket, Action,
            // ID) VALUES (@Ticket, @Action, @ID)" and "UPDATE CpActions SET Ticket=@Ticket,
            // Action=@Action WHERE ID = @ID".
            string insertColumns = String.Join(", ", updatableColumns);
            string insertParms = String.Join(", ", updatableColumns.Select(x => "@" + x));
            string updateSettings = String.Join(", ", updatableColumns.Select(x => x + "=@" + x));

            insertCommand.CommandText = string.Format("INSERT INTO CpActions ({0}, ID) VALUES ({1}, @ID)", insertColumns, insertParms);
            updateCommand.CommandText = string.Format("UPDATE CpActions SET {0} WHERE ID = @ID", updateSettings);

            _adapter.InsertCommand = insertCommand;
            _adapter.UpdateCommand = updateCommand;

            DbCommand deleteCommand = _factory.CreateCommand();
            deleteCommand.CommandText = "DELETE FROM CpActions WHERE ID = @ID";

            DbParameter deleteParm = _factory.Adaption.CreateDataTableSourcedParameter("@ID", SqlDbType.UniqueIdentifier, _idColumn);
            // A deleted DataRow has only original values, so the delete parameter must read the
            // Original version or the adapter could not get the ID.
            deleteParm.SourceVersion = DataRowVersion.Original;
            deleteCommand.Parameters.Add(deleteParm);

            _adapter.DeleteCommand = deleteCommand;

            // the two caches:
            _savingCache = new DataSet();
            // Every method addresses this table as Tables[0].
            _savingCache.Tables.Add(new DataTable("Table"));
            // The ID column takes the CLR type that _model2db produces for a Guid, so row values
            // and the filter literals in Select match that representation.
            Type guidType = _model2db.Cast<Guid>(default(Guid)).GetType();
            _savingCache.Tables[0].Columns.Add(new DataColumn(_idColumn, guidType));
            // The primary key makes DataTable.Load match incoming rows to existing ones by ID
            // instead of appending duplicates, and makes Create reject a second row with the same
            // ID.
            _savingCache.Tables[0].PrimaryKey = new DataColumn[] { _savingCache.Tables[0].Columns[_idColumn] };
            // Same schema in a separate DataSet, so database reads and local edits keep
            // independent row states.
            _loadingCache = _savingCache.Copy();

            // bootstrap from db if any data there.
            SyncFromDb(null);
            _intialised = true;
        }

        public void Dispose()
        {
            Trace(TraceLevels.Verbose, "Disposing DbClientServer");

            lock (_lockObject)
            {
                // A second Dispose only logs a warning; the first one releases the adapter and
                // both caches and nulls them.
                if (_disposed)
                {
                    Trace(TraceLevels.Warning, "DbClientServer disposed again!");
                    return;
                }
                _disposed = true;

                // no need to go anywhere to persist (SyncToDb)

                if (_adapter != null)
                { _adapter.Dispose(); _adapter = null; }
                if (_savingCache != null)
                { _savingCache.Dispose(); _savingCache = null; }
                if (_loadingCache != null)
                { _loadingCache.Dispose(); _loadingCache = null; }
            }
        }

        public void DisposeForTest()
        {
            Dispose();
        }

        #region IDbClientActions Implementation

        /// <summary>
        /// Returns false when no current row has this ID; a null source stores an empty string,
        /// which Load turns back into null.
        /// </summary>
        public bool Update(Guid id, object source, string columnName)
        {
            StringBuilder xml = new StringBuilder();

            if (source != null)
            {
                using (StringWriter writer = new StringWriter(xml))
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    // The wrapper, not the object, is what gets serialised; Load deserialises the
                    // same wrapper and returns its Node.
                    InterfaceSerializerOfobject serSource = new InterfaceSerializerOfobject(source);
                    XmlSerializer serializer = new XmlSerializer(typeof(InterfaceSerializerOfobject));
                    serializer.Serialize(xmlWriter, serSource);
                }
            }

            return UpdateString(id, xml.ToString(), columnName);
        }

        /// <summary>
        /// A duplicate ID makes Rows.Add throw, because ID is the table's primary key.
        /// </summary>
        public void Create(Guid id, object source, string columnName)
        {
            StringBuilder xml = new StringBuilder();

            if (source != null)
            {
                using (StringWriter writer = new StringWriter(xml))
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    InterfaceSerializerOfobject serSource = new InterfaceSerializerOfobject(source);
                    XmlSerializer serializer = new XmlSerializer(typeof(InterfaceSerializerOfobject));
                    serializer.Serialize(xmlWriter, serSource);
                }
            }

            AddRow(id, xml.ToString(), columnName);
        }

        /// <summary>
        /// Select skips rows already marked deleted, so a second Delete of the same ID returns
        /// false; a row that was only added locally is removed at once by DataRow.Delete.
        /// </summary>
        public bool Delete(Guid id)
        {
            lock (_lockObject)
            {
                // Builds a DataTable filter such as "ID='<converted guid>'", with the converted ID
                // as a quoted literal.
                string selector = String.Format("{0}='{1}'", _idColumn, _model2db.Cast<Guid>(id));
                DataRow[] rows = _savingCache.Tables[0].Select(selector);
                if (rows.Length == 0)
                    return false;

                rows[0].Delete();
                return true;
            }
        }

        private bool UpdateString(Guid id, string source, string columnName)
        {
            lock (_lockObject)
            {
                string selector = String.Format("{0}='{1}'", _idColumn, _model2db.Cast<Guid>(id));
                DataRow[] rows = _savingCache.Tables[0].Select(selector);
                if (rows.Length == 0)
                    return false;

                // Only changes the current value; the row becomes Modified and is written by the
                // next SyncToDb.
                rows[0][columnName] = _model2db.Cast<string>(source);
                return true;
            }
        }

        private void AddRow(Guid id, string source, string columnName)
        {
            lock (_lockObject)
            {
                // Columns not set here stay DBNull in the new row.
                DataRow row = _savingCache.Tables[0].NewRow();

                row[_idColumn] = _model2db.Cast<Guid>(id);
                row[columnName] = _model2db.Cast<string>(source);

                _savingCache.Tables[0].Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns null for a missing row or an empty column; XML that fails to deserialise is
        /// logged in full and the exception is rethrown.
        /// </summary>
        public object Load(Guid id, string columnName)
        {
            string source = LoadString(id, columnName);
            if (String.IsNullOrEmpty(source))
                return null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(InterfaceSerializerOfobject));
                InterfaceSerializerOfobject deSerSource;
                using (StringReader dec = new StringReader(source))
                {
                    deSerSource = (InterfaceSerializerOfobject)serializer.Deserialize(dec);
                }

                return deSerSource.Node;
            }
            catch (Exception)
            {
                Trace(TraceLevels.Warning, "Following xml could not be parsed: " + source);
                throw;
            }
        }

        /// <summary>
        /// Returns the first current row with the ID or null; works on either cache.
        /// </summary>
        protected DataRow FindRowById(DataSet ds, Guid id)
        {
            string selector = String.Format("{0}='{1}'", _idColumn, _model2db.Cast<Guid>(id));
            DataRow[] rows = ds.Tables[0].Select(selector);
            return rows.Length == 0 ? null : rows[0];
        }

        private string LoadString(Guid id, string columnName)
        {
            lock (_lockObject)
            {
                DataRow toLoad = FindRowById(_savingCache, id);
                if (toLoad == null)
                    return string.Empty;

                return _db2model.Cast<string>(toLoad[columnName]);
            }
        }

        /// <summary>
        /// Only runs when the saving cache has changes; rows it added locally are first copied into
        /// the loading cache so they are not later reported as new from the database.
        /// </summary>
        public void SyncToDb()
        {
            TraceIf(_intialised && _lockObject == null, TraceLevels.Error, "DbClientServer not initialised!!");

            lock (_lockObject)
            {
                if (_savingCache.HasChanges())
                {
                    using (DataTable addedRows = _savingCache.Tables[0].GetChanges(DataRowState.Added))
                    {
                        if (addedRows != null)
                        {
                            using (DataTableReader ldr = addedRows.CreateDataReader())
                            {
                                // OverwriteChanges sets both versions and leaves these rows
                                // Unchanged in the loading cache, so GetDbAddedIDs does not return
                                // them.
                                _loadingCache.Tables[0].Load(ldr, LoadOption.OverwriteChanges);
                                ldr.Close();
                            }
                        }
                    }
                    
                    // The write and commit run as a delegate handed to TransactionRepeater.Run;
                    // local changes are accepted only when it returns true.
                    if (TransactionRepeater.Run<bool>(TransactionRepeater.EscalateException, () =>
                    {
                        using (IDbCommitableModify dbacc = _factory.BeginTransactionForCommands(_adapter.InsertCommand, _adapter.UpdateCommand, _adapter.DeleteCommand))
                        {
                            try
                            {
                                // The adapter sends every Added, Modified and Deleted row using
                                // the three commands enlisted in the transaction just opened.
                                _adapter.Update(_savingCache);
                                ((IDbCommitable)dbacc).Commit();
                                return true;
                            }
                            catch (DbException ex)
                            {
                                // Lock timeouts and file-sharing violations are rethrown as their
                                // own exception types; any other DbException is rethrown
                                // unchanged.
                                DbExceptionInterpretation resolution = _factory.Adaption.InterpretException(ex);
                                if (resolution == DbExceptionInterpretation.LockTimeout)
                                    throw new TransactionLockTimeoutException(ex);
                                else
                                {
                                    if (resolution == DbExceptionInterpretation.FileSharingViolation)
                                        throw new FileSharingViolationException(ex);
                                    else
                                        throw;
                                }
                            }
                            catch (DBConcurrencyException ex)
                            {
                                Trace(ex, "SyncToDb");
                                throw;
                            }
                        }
                    }))
                    {
                        // Accepting marks sent rows Unchanged and drops deleted rows, so the same
                        // changes are not sent again.
                        _savingCache.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// A concurrency error here means an update or delete affected no database row; that row is
        /// logged, skipped so the adapter goes on with the next one, and removed from the saving
        /// cache.
        /// </summary>
        private void Adapter_RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e)
        {
			// Column 0 is ID, the first column Initialize adds; a deleted row's current values
			// cannot be read, hence the Original version in that branch.
			if (e.Status == System.Data.UpdateStatus.ErrorsOccurred && e.Errors is System.Data.DBConcurrencyException)
			{
				// when an update or delete is done on a missing row!
				if (e.Row.RowState != System.Data.DataRowState.Deleted)
					Trace(TraceLevels.Warning, string.Format("DB CONCURRENCY ERROR for {0}", e.Row[0]));
				else
					Trace(TraceLevels.Warning, string.Format("DB CONCURRENCY ERROR for {0}", e.Row[0, System.Data.DataRowVersion.Original]));

				e.Status = System.Data.UpdateStatus.SkipCurrentRow;
				_savingCache.Tables[0].Rows.Remove(e.Row);
			}
        }

        /// <summary>
        /// With null, does a full load of status-free rows and then rereads each previously known
        /// ID; otherwise reads only the given IDs. Returns whether every select completed; the
        /// merge into the saving cache runs either way.
        /// </summary>
        public bool SyncFromDb(Guid[] restrictToIds)
        {
            lock (_lockObject)
            {
                bool retVal = TransactionRepeater.Run<bool>(false, () =>
                {
                    using (IDbCustomizeableReadonly dbacc = _factory.BeginReadOnlyAccess())
                    {
                        dbacc.CommandTimeOut = _timeoutInSec;
                        dbacc.RetryMax = _maxRetry;

                        // Captured before the full select, so on a null argument it holds only IDs
                        // from earlier loads.
                        Guid[] doneIds = restrictToIds ?? ConvertRowsToGuids(_loadingCache.Tables[0].Rows);
                        bool completed = true;

                        if (restrictToIds == null)
                        {
                            completed = dbacc.Select((_selectAllWithoutStatus, (IEnumerable<DbParameter>)null), (DbDataReader reader) =>
                            {
                                // Upsert adds unknown rows as Added and gives existing rows new
                                // current values while keeping their originals, which is the state
                                // the two ID getters read.
                                _loadingCache.Tables[0].Load(reader, LoadOption.Upsert);
                                return true;
                            });
                        }
                        if (completed)
                        {
                            // One parameter object is reused for every ID; only its Value changes
                            // per iteration.
                            DbParameter id = dbacc.Adaption.CreateParameter<Guid>("@ID", SqlDbType.UniqueIdentifier, new Guid());
                            (string stm, DbParameter[] parms) = (_selectByIdStatement, new DbParameter[] { id });
                            foreach (Guid idToAdd in doneIds)
                            {
                                // setting the current parameter
                                id.Value = _model2db.Cast<Guid>(idToAdd);

                                // load row
                                completed &= dbacc.Select((stm, (IEnumerable<DbParameter>)parms), (DbDataReader reader) =>
                                {
                                    _loadingCache.Tables[0].Load(reader, LoadOption.Upsert);
                                    return true;
                                });
                            }
                        }
                        return completed;
                    }
                });

                // the records are added / overwritten by the database records
                // while preserving current changes
                using (DataTableReader reader = _loadingCache.Tables[0].CreateDataReader())
                {
                    // PreserveChanges keeps local current values and only refreshes originals;
                    // rows new to the saving cache arrive Unchanged.
                    _savingCache.Tables[0].Load(reader, LoadOption.PreserveChanges);
                }

                return retVal;
            }
        }

        /// <summary>
        /// IDs of loading-cache rows whose database values changed since they were last accepted;
        /// an empty array when there are none.
        /// </summary>
        public Guid[] GetDbChangedIDs()
        {
            Guid[] retVal = new Guid[0];

            lock (_lockObject)
            {
                DataTable changed = _loadingCache.Tables[0].GetChanges(DataRowState.Modified);
                if (changed != null)
                {
                    retVal = ConvertRowsToGuids(changed.Rows);
                }
            }

            return retVal;
        }

        public Guid[] GetDbAddedIDs()
        {
            Guid[] retVal = new Guid[0];

            lock (_lockObject)
            {
                DataTable added = _loadingCache.Tables[0].GetChanges(DataRowState.Added);
                if (added != null)
                {
                    // Only added rows whose Status is null are returned.
                    retVal = ConvertRowsToGuids(added.Select("Status IS NULL"));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Makes the row Unchanged so it leaves both ID lists until a later load changes it again;
        /// an unknown ID is ignored.
        /// </summary>
        public void AcceptDbChangesForId(Guid id)
        {
            lock (_lockObject)
            {
                DataRow row = FindRowById(_loadingCache, id);
                if (row == null)
                    return;

                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Accepts both a DataRowCollection and a DataRow[]; the result has exactly rows.Count
        /// entries in iteration order.
        /// </summary>
        private Guid[] ConvertRowsToGuids(System.Collections.ICollection rows)
        {
            Guid[] retVal = new Guid[rows.Count];
            int idx = 0;
            foreach (DataRow dr in rows)
            {
                retVal[idx++] = _db2model.Cast<Guid>(dr[_idColumn]);
            }
            return retVal;
        }

        #endregion

        #region IDbClientServerActions Implementation

        /// <summary>
        /// Does not take the lock or touch the caches. Returns null if the read callback never ran,
        /// an object with JobId Guid.Empty when no row came back, and a filled object otherwise.
        /// </summary>
        public EssentialJobInfo GetEssentialJobInfo(Guid jobId)
        {
            EssentialJobInfo infos = null;

            TransactionRepeater.Run(TransactionRepeater.SupressException, () =>
            {
                using (IDbCustomizeableReadonly dbacc = _factory.BeginReadOnlyAccess())
                {
                    dbacc.CommandTimeOut = _timeoutInSec;
                    dbacc.RetryMax = _maxRetry;
                    var load = ExtraDAL.GetJobEssential(dbacc.Adaption, jobId);
                    dbacc.Select(load, (DbDataReader reader) =>
                    {
                        infos = new EssentialJobInfo() { JobId = Guid.Empty };
                        if (reader.Read())
                        {
                            infos.PrinterId = _db2model.Cast<Guid>(reader["Printer"]);
                            infos.Priority = _db2model.Cast<int>(reader["Priority"]);
                            infos.Created = _db2model.Cast<DateTime>(reader["Created"]);
                            infos.SerialNr = _db2model.Cast<string>(reader["SerialNr"]);
                            infos.JobId = jobId;

                            // Text that does not parse as a PrintStatus gives State undefined; an
                            // unparseable purpose likewise becomes PrintJobPurpose.undefined.
                            if (Enum.TryParse(_db2model.Cast<string>(reader["State"]), out PrintStatus prnState))
                                infos.State = JobStateConverter.Convert(prnState);
                            else
                                infos.State = EssentialJobInfo.States.undefined;

                            if (!Enum.TryParse(_db2model.Cast<string>(reader["Purpose"]), out PrintJobPurpose prnPurpose))
                                infos.PrintJobPurpose = PrintJobPurpose.undefined;
                            else
                                infos.PrintJobPurpose = prnPurpose;
                        }
                        return true;
                    });
                }
            });

            return infos;
        }

        #endregion
    }
}
