/*
 * Runs async items on BackgroundWorker instances and tracks each one by its worker's hash code
 * until the completion handler removes it. ExecuteItem wires the item's handlers into a new
 * worker, announces the id, registers the worker and starts it; the completed handler finds the
 * worker by the same hash, unregisters it and hands the result to the item. ShutDown requests
 * cancellation of all tracked workers and can pass them to BackupHelper, and Init either replays
 * that backup or deletes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Asynchronous {
    // helps to manage async operations executed in background workers
    public class AsyncManager : ISyncAsyncManager {
        private IInterop _interop;
        /// <summary>
        /// The limit check is Count &gt; 10000 before adding, so at 10000 tracked items one more is
        /// still accepted, giving at most 10001.
        /// </summary>
        private int constMaxItemNumber = 10000;
        /// <summary>
        /// Keyed by each worker's hash code and locked by every method that changes it.
        /// </summary>
        Dictionary<int, WorkerItem> _workerItems = new Dictionary<int, WorkerItem>();
        private BackupHelper _backupHelper = new BackupHelper("processesAsync.bak");

        public AsyncManager(IInterop interop) {
            _interop = interop;
        }

        /// <summary>
        /// When replaying, each saved item is run through its starter with this manager and the
        /// file is deleted afterwards; otherwise a leftover backup is deleted so it cannot be
        /// replayed later.
        /// </summary>
        public IQuarorioResult Init(bool startItemsExecutionFromBackup, Db.IDbCommon db) {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (startItemsExecutionFromBackup) {
                result = _backupHelper.ExecuteItemsFromBackup(this, _interop, db);
            } else {
                _backupHelper.RemoveBackup();
            }
            return result;
        }

        /// <summary>
        /// Every tracked item is collected whether or not its cancel request succeeds; the backup
        /// keeps only serializable items whose cancellation is pending. Items stay in the table
        /// until their workers complete.
        /// </summary>
        public IQuarorioResult ShutDown(bool makeAsynchItemsBackup) {           
            lock (_workerItems){
                List<WorkerItem> workerItemsCanceled = new List<WorkerItem>();
                foreach (KeyValuePair<int, WorkerItem> keyValue in _workerItems) {
                    CancelItemExecutionIntern(keyValue.Key);
                    workerItemsCanceled.Add(keyValue.Value);   
                }
                
                if (makeAsynchItemsBackup) {
                    _backupHelper.MakeBackup(workerItemsCanceled);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public event HashIDCreated OnHashIDCreated;

        // executes the item in a background worker and keeps track of it until it is completed
        public IQuarorioResult ExecuteItem(IAsyncItem asynchItem, out int itemID) {
            BackgroundWorker newItem = new BackgroundWorker();            
            newItem.DoWork += new DoWorkEventHandler(asynchItem.DoWork);
            newItem.ProgressChanged += new ProgressChangedEventHandler(asynchItem.ProgressChanged);
            newItem.WorkerReportsProgress = asynchItem.ReportsProgress;
            newItem.WorkerSupportsCancellation = asynchItem.SupportsCancellation;   
            newItem.RunWorkerCompleted += RunItemWorkerCompleted;
            itemID = newItem.GetHashCode();
            // Fired before the limit check, so subscribers receive an id even when the item is
            // then rejected and never started.
            FireHashIDCreatedEvent(asynchItem, itemID);          
            lock (_workerItems) {
                if (_workerItems.Count > constMaxItemNumber) {
                    return QuarorioResultFactory.GetErrorFromException(new OutOfMemoryException());                    
                }
                _workerItems.Add(itemID, new WorkerItem(newItem, asynchItem));
            }
            // Started only after registration, so a fast completion still finds its entry.
            newItem.RunWorkerAsync();
            return QuarorioResultFactory.GetSuccess();            
        }

        public IQuarorioResult CancelItemExecution(int itemID) {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            lock(_workerItems){                
                result = CancelItemExecutionIntern(itemID);                
            }
            return result;            
        }

        public IAsyncItem GetWorkItem(int itemID) {
            if (!_workerItems.ContainsKey(itemID)) {
                return null;
            } else {
                return _workerItems[itemID].AsynchItem;
            }
        }

        private void FireHashIDCreatedEvent(IAsyncItem asynchItem, int itemID) {
            if (OnHashIDCreated != null)
                OnHashIDCreated(itemID, asynchItem);
        }

        /// <summary>
        /// The entry is removed under the lock, but EndProcessing runs outside it; a worker missing
        /// from the table is ignored.
        /// </summary>
        private void RunItemWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            BackgroundWorker item = sender as BackgroundWorker;
            int itemID = item.GetHashCode();
            WorkerItem itemProcessed = null;
            lock (_workerItems) {
                if (!_workerItems.TryGetValue(itemID, out itemProcessed)) {
                    return;
                }
                _workerItems.Remove(itemID);
            }
            itemProcessed.AsynchItem.EndProcessing(sender, e);
            item.Dispose();         
        }   

        /// <summary>
        /// Callers hold the lock on _workerItems. CancelAsync only sets CancellationPending; the
        /// item's DoWork has to notice it and stop.
        /// </summary>
        private IQuarorioResult CancelItemExecutionIntern(int itemID) {
            if (!_workerItems.ContainsKey(itemID)) {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Cancel async"));
            }
            WorkerItem itemProcessing = _workerItems[itemID];
            if (!itemProcessing.BackgroundWorker.WorkerSupportsCancellation) {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Cancel async"));
            }
            itemProcessing.BackgroundWorker.CancelAsync();          
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
