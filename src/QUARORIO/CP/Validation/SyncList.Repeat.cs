/*
 * Collects parent/child sync pairs from visitors and then applies them in one pass.
 * AddSyncItemsToList lets an ISyncVisitor append pairs to a shared list. SyncronizeList runs
 * SyncReflector.DoSync on each pair with the list's bundler and then empties the list. Every
 * access to the list happens while a single Mutex is held.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using QUARORIO.Caching;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.CP.Validation
{
    /***************************************************/
    //				   SyncList<itemType>				//
    /***************************************************/

    [ComVisible(false)]
    public class SyncList<itemType> where itemType : class
    {
        private IBundler<itemType> _bundler;
        private List<SyncItemPair> _list;
        /// <summary>
        /// Guards _list. A Mutex must be released on the thread that acquired it, so each WaitOne
        /// here is paired with ReleaseMutex in the same method.
        /// </summary>
        private Mutex _mutex;

	    public SyncList(IBundler<itemType> bundler)
	    {
		    _bundler = bundler;
		    _list = new List<SyncItemPair>();
            _mutex = new Mutex();
	    }

        public IBundler<itemType> Bundler
        {
            get
            {
                return _bundler;
            }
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

	    public bool SyncronizeList()
	    {
		    bool succeeded = true;
            _mutex.WaitOne();

            try
            {
                foreach (SyncItemPair pair in _list)
                {
                    // A null result from DoSync counts as a failure, but the loop goes on with the
                    // remaining pairs, so one failure does not stop the rest.
                    if (SyncReflector.DoSync(pair._child, pair._parent, (IBundler)_bundler) == null)
                    {
                        succeeded = false;
                    }
                }
            }
            finally
            {
                // The list is cleared even when DoSync throws, so each collected pair is processed
                // at most once.
                _list.Clear();
                _mutex.ReleaseMutex();
            }
		    return succeeded;
	    }
#region IValidationPlayer
	    public void AddSyncItemsToList(ISyncVisitor sync)
	    {
            // A null visitor is ignored without taking the mutex.
            if (sync == null)
            {
                return;
            }

            _mutex.WaitOne();

            try
            {
                // The visitor writes directly into the shared list while the mutex is held.
                sync.AddSyncItemPairs(_list);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
	    }
#endregion
    }
}
