using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;

namespace DbUpdatesLib
{
    /// <summary>
    /// Watches database tables for changes. Every PoolingInterval milliseconds it marks a new
    /// change tracking cycle (the engine's commit and transaction sequence numbers), lets the
    /// delete observer and every table observer collect what changed since the last cycle, and
    /// hands each observer's changes to OnTableObserverChangedHandler. Needs a provider with
    /// change tracking sessions (IDbAdaption.IsSessionSupported) or a central change log that
    /// numbers the changes (UseCentralizedTrackingTable, SQLite); with any other provider the
    /// engine reports that it cannot observe and stays idle.
    /// </summary>
    [Log("ManagedDbUpdates")]
    public abstract class UpdatesEngineBase : TraceBase<UpdatesEngineBase>
    {
        /// <summary>
        /// InfoDetails rows whose DetailsKey starts with this text command the engine: their Info
        /// "Start", "Stop" or "Init" starts, stops, or restarts the observation from now on.
        /// </summary>
        protected const string EngineDetailsKeyPrefix = "DbUpdates";

        private readonly object _lock = new object();
        private readonly Dictionary<TableName, TableObserver<TableEntityBase>> _observers = new Dictionary<TableName, TableObserver<TableEntityBase>>();
        private IDbConnectionPool _connectionPool;
        private DeleteObserver _deleteObserver;
        private Timer _timer;
        private bool _running;
        private int _poolingInterval = 1000;
        private int _cycleBusy;

        public EngineMode Mode { get; set; } = EngineMode.LogInForAllUpdates;

        /// <summary>
        /// Milliseconds between two collection cycles; a change takes effect at once on a running
        /// engine.
        /// </summary>
        public int PoolingInterval
        {
            get { return _poolingInterval; }
            set
            {
                _poolingInterval = value;
                lock (_lock)
                {
                    if (_running) _timer?.Change(_poolingInterval, _poolingInterval);
                }
            }
        }

        /// <summary>
        /// Sets the database and the mode; in LogInForAllUpdates mode every table that has an
        /// entity class is observed at once.
        /// </summary>
        public void Configure(ConnectionStringBase connectionString, EngineMode mode)
        {
            lock (_lock)
            {
                Mode = mode;
                _connectionPool = DbConnectionPoolManager.GetPool(connectionString);
                _deleteObserver = new DeleteObserver(_connectionPool);
                if (mode == EngineMode.LogInForAllUpdates)
                {
                    foreach (TableObserver<TableEntityBase> observer in TableObserverFactory.Instance.BuildTableObservers(_connectionPool))
                        AddObserver(observer);
                }
            }
        }

        private void EnsureConfigured()
        {
            if (_connectionPool == null)
                Configure(new QUARORIOConnectString(), Mode);
        }

        private void AddObserver(TableObserver<TableEntityBase> observer)
        {
            RemoveObserver(observer.TableName);
            observer.OnChange += OnTableObserverChanged;
            if (_connectionPool.Adaption.IsSessionSupported)
                observer.EnableChangeTracking();
            _observers[observer.TableName] = observer;
            _deleteObserver.TableNames = GetObservedTableNames();
            if (_running) observer.StartTracking();
        }

        private bool RemoveObserver(TableName tableName)
        {
            if (!_observers.TryGetValue(tableName, out TableObserver<TableEntityBase> observer))
                return false;
            observer.StopTracking();
            observer.OnChange -= OnTableObserverChanged;
            _observers.Remove(tableName);
            _deleteObserver.TableNames = GetObservedTableNames();
            return true;
        }

        private List<string> GetObservedTableNames()
        {
            var names = new List<string>();
            foreach (TableName name in _observers.Keys)
                names.Add(name.ToString());
            return names;
        }

        /// <summary>
        /// Observes the table with the given columns (ID when none are given). Returns false when
        /// no observer could be built for it.
        /// </summary>
        public bool LogInForUpdates(TableName tableName, params ColumnName[] columnNames)
        {
            try
            {
                lock (_lock)
                {
                    EnsureConfigured();
                    AddObserver(TableObserverFactory.Instance.BuildTableObserverForTable(_connectionPool, tableName, columnNames ?? new ColumnName[0]));
                }
                return true;
            }
            catch (Exception e)
            {
                Trace(e, "LogInForUpdates failed for table " + tableName);
                return false;
            }
        }

        public bool LogOutFromUpdates(TableName tableName)
        {
            lock (_lock)
            {
                return _observers.Count > 0 && RemoveObserver(tableName);
            }
        }

        /// <summary>
        /// Starts the collection cycles; the first cycle only sets the starting point, so changes
        /// made before Start are not reported.
        /// </summary>
        public virtual bool Start()
        {
            lock (_lock)
            {
                EnsureConfigured();
                if (!_connectionPool.Adaption.IsSessionSupported && !_connectionPool.Adaption.UseCentralizedTrackingTable)
                {
                    Trace(TraceLevels.Warning, "Database updates can't be observed on " + _connectionPool.Adaption.UsedProvider + ": the provider has no change tracking");
                    return false;
                }
                if (_running) return true;
                _running = true;
                _deleteObserver.StartTracking();
                foreach (TableObserver<TableEntityBase> observer in _observers.Values)
                    observer.StartTracking();
                _timer = new Timer(OnTimer, null, 0, _poolingInterval);
                return true;
            }
        }

        public virtual bool Stop()
        {
            Timer timer;
            lock (_lock)
            {
                if (!_running) return false;
                _running = false;
                timer = _timer;
                _timer = null;
                _deleteObserver.StopTracking();
                foreach (TableObserver<TableEntityBase> observer in _observers.Values)
                    observer.StopTracking();
            }
            timer?.Dispose();
            return true;
        }

        /// <summary>
        /// One cycle at a time: a cycle still running when the timer fires again is not overlapped.
        /// </summary>
        private void OnTimer(object state)
        {
            if (Interlocked.Exchange(ref _cycleBusy, 1) == 1) return;
            try
            {
                CollectChanges();
            }
            catch (Exception e)
            {
                Trace(e, "Collecting database changes failed");
            }
            finally
            {
                Interlocked.Exchange(ref _cycleBusy, 0);
            }
        }

        private void CollectChanges()
        {
            List<TableObserver<TableEntityBase>> observers;
            lock (_lock)
            {
                if (!_running) return;
                observers = new List<TableObserver<TableEntityBase>>(_observers.Values);
            }
            long ecsn, ebsn;
            DbConnection connection = _connectionPool.GetConnection();
            try
            {
                _connectionPool.Adaption.MarkNewChangeTrackingCycle(connection, out ecsn, out ebsn);
            }
            catch
            {
                _connectionPool.DisposeConnection(connection);
                throw;
            }
            _connectionPool.ReleaseConnection(connection);

            // The central change log holds the deletes too; each table observer reads its own.
            if (observers.Count > 0 && _connectionPool.Adaption.IsSessionSupported)
                _deleteObserver.CollectTableChanges(ebsn, ecsn);
            foreach (TableObserver<TableEntityBase> observer in observers)
                observer.CollectTableChanges(ebsn, ecsn, _deleteObserver.GetChangesForTable(observer.TableName.ToString()));
        }

        private void OnTableObserverChanged(object sender, WatchResultsChangedEventArgs args)
        {
            OnTableObserverChangedHandler(sender, args);
        }

        /// <summary>
        /// Receives the changes of one table observer (the sender).
        /// </summary>
        protected internal abstract void OnTableObserverChangedHandler(object sender, WatchResultsChangedEventArgs args);

        /// <summary>
        /// Applies the engine commands found in changed InfoDetails rows (see EngineDetailsKeyPrefix).
        /// Deleted rows carry no command.
        /// </summary>
        protected void HandleStartStopInitFromDB(WatchResultsChangedEventArgs args)
        {
            foreach (IChangeResultEntry entry in args.ChangedResultEntries)
            {
                if (entry.ResultChangeType == RowChageType.Delete)
                    continue;
                string key = entry.GetResultEntryValue(ColumnName.DetailsKey).DataValue as string;
                string command = entry.GetResultEntryValue(ColumnName.Info).DataValue as string;
                if (key == null || command == null || !key.StartsWith(EngineDetailsKeyPrefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (command.Equals("Start", StringComparison.OrdinalIgnoreCase))
                {
                    Start();
                }
                else if (command.Equals("Stop", StringComparison.OrdinalIgnoreCase))
                {
                    Stop();
                }
                else if (command.Equals("Init", StringComparison.OrdinalIgnoreCase))
                {
                    Stop();
                    Start();
                }
            }
        }
    }
}
