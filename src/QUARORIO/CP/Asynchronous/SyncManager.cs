/*
 * Runs queued asynchronous items one at a time on a single BackgroundWorker. ExecuteItem adds an
 * item to a dictionary keyed by its hash code and calls StartNextItem. StartNextItem drops
 * canceled entries, takes one waiting item out of the queue, hooks that item's handlers onto the
 * worker and starts it. When the worker completes, RunItemWorkerCompleted unhooks the handlers,
 * calls the item's EndProcessing and starts the next item; a 200 ms timer also retries a start.
 * Init restores or removes a backup, and ShutDown flags queued items canceled, can back them up,
 * and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Threading;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPInterop;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CP.Asynchronous
{
    public class SyncManager : ISyncAsyncManager
    {
        #region 

        /// <summary>
        /// Pairs a queued item with a Canceled flag; a flagged entry stays in the dictionary until
        /// StartNextItem removes it.
        /// </summary>
        public class SyncWorkerItem
        {
            bool _canceled = false;
            IAsyncItem _asyncItem;

            public bool Canceled 
            {
                get { return _canceled; }
                set { _canceled = value; }
            }

            public IAsyncItem AsynchItem
            {
                get { return _asyncItem; }
            }

            public SyncWorkerItem(IAsyncItem asynchItem)
            {
                _asyncItem = asynchItem;
            }
        }

        #endregion
        


        #region Variables

        /// <summary>
        /// ExecuteItem refuses only when the count is already above this, so the queue can reach
        /// 10001 entries (10000 allows one more add).
        /// </summary>
        private int constMaxItemNumber = 10000;
        private BackgroundWorker _worker;
        private Dictionary<int, SyncWorkerItem> _workerItems = new Dictionary<int, SyncWorkerItem>();
        /// <summary>
        /// Item currently on the worker. It is removed from _workerItems before it starts, so queue
        /// lookups by ID do not find it; RunItemWorkerCompleted sets it back to null.
        /// </summary>
        private SyncWorkerItem _itemInExecution;
        private IInterop _interop;
        private Timer _executionCheckupTimer;

        private BackupHelper _backupHelper = new BackupHelper("processesSync.bak");

        #endregion
        //****************************************************************************

        #region Constructor

        public SyncManager(IInterop interop)
        {
            _interop = interop;
            _worker = new BackgroundWorker();
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunItemWorkerCompleted);
            // Due time 0 and period 200 make CheckupTimerCallback run at once and then every 200
            // ms on a thread-pool thread.
            _executionCheckupTimer = new Timer(new TimerCallback(CheckupTimerCallback), null, 0, 200);
        }

        #endregion
        //****************************************************************************

        #region IAsyncManager Members

        public IQuarorioResult Init(bool startItemsExecutionFromBackup, IDbCommon db)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // With a backup restore, its result is returned as is; otherwise success is returned
            // after the backup is removed.
            if (startItemsExecutionFromBackup)
            {
                result = _backupHelper.ExecuteItemsFromBackup(this, _interop, db);
            }
            else
            {
                _backupHelper.RemoveBackup();
            }

            return result;
        }

        public IQuarorioResult ShutDown(bool makeAsynchItemsBackup)
        {
            lock (_workerItems)
            {
                List<SyncWorkerItem> workerItems = new List<SyncWorkerItem>();

                foreach (KeyValuePair<int, SyncWorkerItem> pair in _workerItems)
                {
                    // Only queued items are flagged and backed up; the running item is not in
                    // _workerItems, and it is handled below through CancelAsync.
                    pair.Value.Canceled = true;
                    workerItems.Add(pair.Value);
                }

                if (makeAsynchItemsBackup)
                {
                    _backupHelper.MakeBackup(workerItems);

                }
            }

            lock (_worker)
            {
                // CancelAsync throws InvalidOperationException when WorkerSupportsCancellation is
                // false, hence that check before calling it.
                if (_itemInExecution != null && _worker.IsBusy && _worker.WorkerSupportsCancellation && !_worker.CancellationPending)
                {
                    _worker.CancelAsync();
                }
                // With the completion handler gone, the running item's EndProcessing is not called
                // and no further item is started by completion.
                _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(RunItemWorkerCompleted);

                _executionCheckupTimer.Change(0, Timeout.Infinite);
                _executionCheckupTimer.Dispose();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public event HashIDCreated OnHashIDCreated = null;

        public IQuarorioResult ExecuteItem(IAsyncItem asynchItem, out Int32 itemID)
        {
            // The ID is the item's hash code; an item whose hash is already queued is not added
            // again, but StartNextItem still runs and success is returned.
            itemID = asynchItem.GetHashCode();
            lock (_workerItems)
            {
                // The overflow is reported as an error result wrapping OutOfMemoryException, not
                // thrown.
                if (_workerItems.Count > constMaxItemNumber)
                {
                    return QuarorioResultFactory.GetErrorFromException(new OutOfMemoryException());
                }

                if (!_workerItems.ContainsKey(itemID))
                {
                    _workerItems.Add(itemID, new SyncWorkerItem(asynchItem));
                }
            }

            return StartNextItem();
        }

        private void CheckupTimerCallback(object o)
        {
            if (_worker.CancellationPending)
            {
                _worker.CancelAsync();
            }

            // These reads take no lock; StartNextItem checks the state again under its locks
            // before starting anything.
            if (!_worker.IsBusy && _itemInExecution == null && _workerItems.Count > 0)
            {
                StartNextItem();
            }
        }

        private IQuarorioResult StartNextItem()
        {
            lock (_worker)
            {
                // Busy must go with a recorded item and idle with none; any mismatch is reported
                // as an InvalidAsynchronousStateException result.
                if ((_worker.IsBusy && _itemInExecution == null) || (!_worker.IsBusy && _itemInExecution != null))
                {
                    return QuarorioResultFactory.GetErrorFromException(new InvalidAsynchronousStateException());
                }

                // An item is already running, so newly queued items wait for
                // RunItemWorkerCompleted or the timer.
                if (_worker.IsBusy)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                // Locks are nested _worker then _workerItems; other methods take them one after
                // the other, never in the reverse nesting.
                lock (_workerItems)
                {
                    List<int> canceledItems = new List<int>();
                    int keyOfItemInExecution = -1;
                    // One pass gathers canceled keys and takes the first non-canceled entry met in
                    // enumeration; removal waits until after the loop because changing a
                    // Dictionary while enumerating it throws.
                    foreach (KeyValuePair<int, SyncWorkerItem> pair in _workerItems)
                    {
                        if (pair.Value.Canceled)
                        {
                            canceledItems.Add(pair.Key);
                        }
                        else if (_itemInExecution == null)
                        {
                            _itemInExecution = pair.Value;
                            keyOfItemInExecution = pair.Key;
                        }
                    }

                    foreach (int itemKey in canceledItems)
                    {
                        _workerItems.Remove(itemKey);
                    }

                    // The chosen item leaves the queue here, so GetWorkItem returns null for it
                    // while it runs.
                    if (keyOfItemInExecution != -1 && _workerItems.ContainsKey(keyOfItemInExecution))
                    {
                        _workerItems.Remove(keyOfItemInExecution);
                    }
                }

                // Empty queue, or every entry canceled: nothing is started and success is
                // returned.
                if (_itemInExecution == null)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                // Handlers are attached per item and removed on completion; if they stayed, the
                // next run would also call this item's DoWork and ProgressChanged.
                _worker.DoWork += new DoWorkEventHandler(_itemInExecution.AsynchItem.DoWork); 
                _worker.ProgressChanged += new ProgressChangedEventHandler(_itemInExecution.AsynchItem.ProgressChanged); 

                // Copied from the item so progress reporting and cancellation follow what each
                // item allows.
                _worker.WorkerReportsProgress = _itemInExecution.AsynchItem.ReportsProgress;
                _worker.WorkerSupportsCancellation = _itemInExecution.AsynchItem.SupportsCancellation;
                _worker.RunWorkerAsync();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult CancelItemExecution(int itemID)
        {
            return CancelItemExecutionIntern(itemID);
        }

        /// <summary>
        /// Finds only waiting items; the running item and already removed canceled items give null.
        /// </summary>
        public IAsyncItem GetWorkItem(int itemID)
        {
            lock (_workerItems)
            {
                if (!_workerItems.ContainsKey(itemID))
                {
                    return null;
                }

                return _workerItems[itemID].AsynchItem;
            }
        }

        #endregion
        //****************************************************************************/

        #region Private Methods

        private void RunItemWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (_worker)
            {
                // No recorded item means there are no handlers to remove and no EndProcessing to
                // call.
                if (_itemInExecution == null)
                {
                    return;
                }

                _worker.DoWork -= new DoWorkEventHandler(_itemInExecution.AsynchItem.DoWork);
                _worker.ProgressChanged -= new ProgressChangedEventHandler(_itemInExecution.AsynchItem.ProgressChanged);
                // EndProcessing receives the worker's completion args, including Cancelled, Error
                // and Result.
                _itemInExecution.AsynchItem.EndProcessing(sender, e);
                _itemInExecution = null;
            }

            // Called after the lock is released; StartNextItem takes the _worker lock itself.
            StartNextItem();
        }

        /// <summary>
        /// The running item is matched by its ItemID property, queued items by dictionary key, the
        /// hash code from ExecuteItem. For the running item only CancelAsync is requested, when
        /// allowed. Success is returned even when the item does not support cancellation. A queued
        /// item is flagged and dropped on the next StartNextItem; an unknown ID is ignored with
        /// success.
        /// </summary>
        private IQuarorioResult CancelItemExecutionIntern(int itemID)
        {
            lock (_worker)
            {
                if (_itemInExecution != null)
                {
                    if (_itemInExecution.AsynchItem.ItemID == itemID)
                    {
                        if (_worker.IsBusy && _worker.WorkerSupportsCancellation && !_worker.CancellationPending)
                        {
                            _worker.CancelAsync();
                        }
                        return QuarorioResultFactory.GetSuccess();
                    }
                }
            }

            lock (_workerItems)
            {
                if (_workerItems.ContainsKey(itemID))
                {
                    _workerItems[itemID].Canceled = true;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
