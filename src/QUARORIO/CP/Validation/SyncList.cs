/*
 * Queues child/parent sync item pairs that visitors supply, then synchronizes all of them in one
 * pass and empties the queue. Callers add pairs through AddSyncItemsToList, which hands the shared
 * list to the visitor. They later call SyncronizeList, which passes each pair, together with the
 * bundler, to SyncReflector.DoSync. Every access to the list goes through the single mutex.
 */
using System.Collections.Generic;


using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;

namespace QUARORIO.CP.Validation
{
    #region SYNC list
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SyncList<itemType> where itemType : class
    {
        private IBundler<itemType> _bundler;
        private List<SyncItemPair> _list;
        private System.Threading.Mutex  _mutex;

        public SyncList(IBundler<itemType> bundler)
        {
            _bundler = bundler;
            _list = new List<SyncItemPair>();
            _mutex = new System.Threading.Mutex();
        }

        public IBundler<itemType> Bundler
        {
            get { return _bundler; }
        }

        public int Count
        {
            get
            {
                _mutex.WaitOne();
                int count = _list.Count;
                _mutex.ReleaseMutex();
                return count;
            }
        }

        public void ClearList()
        {
            _mutex.WaitOne();
            _list.Clear();
            _mutex.ReleaseMutex();
        }

        /// <summary>
        /// Returns false if any pair fails DoSync, but still syncs the pairs after it. For example,
        /// with three pairs where only the second fails, all three are synced and the result is
        /// false. The finally block clears the list, so pairs are dropped and never retried,
        /// whether they failed or were skipped by an exception.
        /// </summary>
        public bool SyncronizeList()
        {
            bool result = true;
            _mutex.WaitOne();
            try
            {
                foreach (SyncItemPair spair in _list)
                {
                    if (!SyncReflector<itemType>.DoSync(spair._child, spair._parent, _bundler))
                    {
                        result = false;
                    }
                }
            }
            finally
            {
                _list.Clear();
                _mutex.ReleaseMutex();
            }
            
            
            return result;
        }

        public void AddSyncItemsToList(ISyncVisitor sync)
        {
            // A null visitor adds nothing and never takes the mutex.
            if (sync == null) return;
            _mutex.WaitOne();
            try
            {
                sync.AddSyncItemPairs(_list);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }       
        }
    }
    #endregion
}
