/*
 * Collects, per job id, a list of async item starters and later launches them in list order
 * against a shared async manager and database handle. A job must first be registered with
 * Clear(id); Add and RemoveOnly on an unregistered id do nothing, while Remove also drops the job
 * once its list is empty. Every access to the job table, including the runs, happens under a lock
 * on that table, so other threads wait to add or remove while starters execute.
 */
using System;
using System.Collections.Generic;

using BasicTools.Logging;

using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Asynchronous {
    [Log("PostProcessing")]
    public class AsyncItemHost : global::BasicTools.TraceBase<AsyncItemHost> {
        protected ISyncAsyncManager _asyncManager;
        protected Db.IDbCommon _dbCommon;
        /// <summary>
        /// Maps a job id to its pending starters; the same dictionary is the lock object for all
        /// members.
        /// </summary>
        protected IDictionary<Guid, List<IAsyncItemStarter>> _requiredAsyncItemsPerJob = new Dictionary<Guid, List<IAsyncItemStarter>>();

        public AsyncItemHost(ISyncAsyncManager asyncManager, Db.IDbCommon dbCommon) {
            _dbCommon = dbCommon;
            _asyncManager = asyncManager;
        }

        /// <summary>
        /// Appends only to an already registered job; a starter added twice is run twice.
        /// </summary>
        public void Add(Guid id, IAsyncItemStarter asyncStarter) {
            Trace(TraceLevels.Verbose, "Add " + id);
            lock (_requiredAsyncItemsPerJob) {
                if (_requiredAsyncItemsPerJob.ContainsKey(id)) {
                    _requiredAsyncItemsPerJob[id].Add(asyncStarter);
                }
            }
        }

        public void RemoveOnly(Guid id, IAsyncItemStarter asyncStarter) {
            Trace(TraceLevels.Verbose, "RemoveOnly " + id);
            lock (_requiredAsyncItemsPerJob) {
                if (_requiredAsyncItemsPerJob.ContainsKey(id)) {
                    _requiredAsyncItemsPerJob[id].Remove(asyncStarter);
                }
            }
        }

        /// <summary>
        /// Returns true only when this removal empties the job's list and the job is dropped; an
        /// unknown id, or starters still pending, give false.
        /// </summary>
        public bool Remove(Guid id, IAsyncItemStarter asyncStarter) {
            Trace(TraceLevels.Verbose, "Remove " + id);
            lock (_requiredAsyncItemsPerJob) {
                if (_requiredAsyncItemsPerJob.ContainsKey(id)) {
                    _requiredAsyncItemsPerJob[id].Remove(asyncStarter);
                    if (_requiredAsyncItemsPerJob[id].Count == 0) {
                        _requiredAsyncItemsPerJob.Remove(id);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Registers the job with an empty list, or empties an existing one, so that later Add
        /// calls are kept.
        /// </summary>
        public void Clear(Guid id) {
            Trace(TraceLevels.Verbose, "Clear " + id);
            lock (_requiredAsyncItemsPerJob) {

                if (!_requiredAsyncItemsPerJob.ContainsKey(id)) {
                    _requiredAsyncItemsPerJob.Add(id, new List<IAsyncItemStarter>());
                } else {
                    _requiredAsyncItemsPerJob[id].Clear();
                }
            }
        }        

        /// <summary>
        /// An unregistered id counts as success with nothing started. Starters run in list order,
        /// and the first failed result is returned at once, so the starters after it are not run.
        /// </summary>
        public virtual IQuarorioResult Run(Guid id) {
            Trace(TraceLevels.Verbose, "Run " + id);
            if (_dbCommon == null || _asyncManager == null) {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Running screen params"));
            }
            lock (_requiredAsyncItemsPerJob) {
                if (!_requiredAsyncItemsPerJob.ContainsKey(id)) {
                    return QuarorioResultFactory.GetSuccess();
                }

                foreach (IAsyncItemStarter starter in _requiredAsyncItemsPerJob[id]) {
                    IQuarorioResult res = starter.Run(_asyncManager, _dbCommon);
                    if (!res.Succeeded) {
                        return res;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public void Clear() {
            lock (_requiredAsyncItemsPerJob) {
                _requiredAsyncItemsPerJob.Clear();
            }
        }

        /// <summary>
        /// Run(id) takes the same lock again, which works because Monitor locks are reentrant for
        /// the thread that holds them.
        /// </summary>
        public virtual void Run() {
            lock (_requiredAsyncItemsPerJob) {
                foreach (var id in _requiredAsyncItemsPerJob.Keys) {
                    Run(id);
                }
            }
        }
    }
}
