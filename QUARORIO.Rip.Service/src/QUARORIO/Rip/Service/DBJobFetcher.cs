/*
 * Polls the rip database on a background thread and reports, through three events, the one rip job
 * it tracks when that job is newly picked up, deleted or canceled. Start first calls
 * SetErrorStateToCrashedRipJobs and then starts the thread. Each pass takes the shared lock, runs
 * the new, deleted and canceled checks in that order against the tracked job, then releases the
 * lock, raises the events and waits three seconds. Stop only clears the running flag, so the loop
 * ends after its current pass.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Xml;
using BasicTools.Logging;
using DBRip;
using QUARORIO.SDK.RIP.RIPTypes;

namespace QUARORIO.Rip.Service
{
    [Log("QuarorioRipService")]
    public class DBJobFetcher : IJobFetcher
    {
        /// <summary>
        /// Built once in the constructor to run CheckDatabase; it is started only by Start.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Volatile so the polling thread sees the write made by Stop on another thread without
        /// taking the lock.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Caller-supplied lock held while the checks read the database and change _runningJob, so
        /// other code locking the same object does not interleave with a pass.
        /// </summary>
        private object _syncObject;

        /// <summary>
        /// Set true when the loop starts and false only when it exits normally, so it can stay true
        /// for a while after Stop.
        /// </summary>
        private bool _fetching;
        public bool Fetching
        {
            get { return _fetching; }
        }
        public DBJobFetcher(object syncObject)
        {
            // A null lock object would make the lock statement in CheckDatabase fail, so it is
            // rejected up front.
            if (syncObject == null)
            {
                throw new ArgumentNullException("syncObject");
            } _syncObject = syncObject;

            _dbManipulation = new RipDatabaseManipulation();

            _thread = new Thread(CheckDatabase);
        }

        #region Fields
        /// <summary>
        /// _runningJob
        /// this is cp job wich is running
        /// 
        /// </summary>
        private IRipJob _runningJob;

        private RipDatabaseManipulation _dbManipulation;
        #endregion

        /// <summary>
        /// Loads the job for the image into _runningJob. If its connected job is not yet registered
        /// for this rip instance, it registers it, and a false result clears _runningJob so the
        /// caller reports nothing. A null from GetRipJob also leaves nothing tracked.
        /// </summary>
        private void AddJob(Guid newRipImageID)
        {
            _runningJob = _dbManipulation.GetRipJob(newRipImageID);

            if (_runningJob == null)
            {
                Logging.Trace(this, TraceLevels.Info, "db job fetche check db rip job is null.");
                return;
            }

            if (!_dbManipulation.IsJobRegisteredForRipInstance(_runningJob.ConnectedJobId))
            {
                var register = RegisterCPjobForRipInstance(_runningJob.ConnectedJobId);

                if (!register)
                {
                    _runningJob = null;
                }
            }
        }

        private bool RegisterCPjobForRipInstance(Guid cpJobID)
        {
            return _dbManipulation.RegisterCPjobForRipInstance(cpJobID);
        }

        /// <summary>
        /// Returns null while the tracked job is Active or Paused, or when the same image is still
        /// current. Otherwise it returns a collection holding zero or one job. Example: a finished
        /// job with connected job C makes GetImageForRip(C) return image G; if G's string equals
        /// the job's JobId, nothing changes, otherwise G is loaded. If C has no image left, the
        /// tracked job is dropped and GetImageForRip(null) is asked for any image.
        /// </summary>
        private Collection<IRipJob> CheckNewJobs()
        {
            if (_runningJob != null)
            {
                if (_runningJob.JobMainState == RIPTypesConstants.JobMainState.Active ||
                _runningJob.JobMainState == RIPTypesConstants.JobMainState.Paused)
                {
                    return null;
                }
            }
            
            Guid? newRipImageID = null;
            
            if (_runningJob!=null)
            {
                newRipImageID = _dbManipulation.GetImageForRip(_runningJob.ConnectedJobId);
            }
                                                                  
        
            if (!newRipImageID.HasValue)
            {
                _runningJob = null;
                newRipImageID = _dbManipulation.GetImageForRip(null);
            }
            else
            {
                // XmlConvert.ToString of a Guid gives the lowercase hyphenated form, so the match
                // depends on JobId being stored in that form.
                if (_runningJob != null && _runningJob.JobId == XmlConvert.ToString(newRipImageID.Value))
                {
                    return null;
                }
            }

            if (!newRipImageID.HasValue)
            {
                return null;
            }
                AddJob(newRipImageID.Value);
            
            var newJobs = new Collection<IRipJob>();
            
            if (_runningJob!=null)
            {
                newJobs.Add(_runningJob);
            }

            return newJobs;
        }

        /// <summary>
        /// Runs after CheckNewJobs, so it checks the job that may have just been picked up. The
        /// same job can then appear in both lists in one pass.
        /// </summary>
        private Collection<IRipJob> CheckDeletedJobs()
        {
            var deletedJobs = new Collection<IRipJob>();

            if (_runningJob != null
                && !_dbManipulation.CheckIfCpJobExists(_runningJob)
                )
            {
                
                deletedJobs.Add(_runningJob);

            }

            return deletedJobs;
        }

        private Collection<IRipJob> CheckCanceledJobs()
        {
            var canceledJobs = new Collection<IRipJob>();

            if (_runningJob != null && _dbManipulation.CheckIfJobCanceled(_runningJob))
            {
                canceledJobs.Add(_runningJob);
            }
            
            return canceledJobs;
        }

        private void CheckDatabase()
        {
            try
            {
                _fetching = true;

                while (_running)
                {
                    Collection<IRipJob> deletedJobs = null;
                    Collection<IRipJob> canceledJobs = null;
                    Collection<IRipJob> newJobs = null;

                    // An exception from a check is logged and the loop goes on. Lists not yet
                    // assigned stay null, and the On methods skip them.
                    try
                    {
                        lock (_syncObject)
                        {
                            newJobs = CheckNewJobs();
                            deletedJobs = CheckDeletedJobs();
                            canceledJobs = CheckCanceledJobs();
                        }
                    }

                    catch (Exception exception)
                    {
                        Logging.Trace(this, exception, exception.Message);
                    }

                    // Raised after the lock is released, so handlers run without holding
                    // _syncObject. The order is deleted, canceled, then new.
                    OnJobsDeleted(deletedJobs);
                    OnJobsCanceled(canceledJobs);
                    OnNewJobsAdded(newJobs);

                    // The sleep is skipped once Stop has run, so the loop exits without an extra
                    // three-second wait.
                    if (_running)
                    {
                        Thread.Sleep(3000);
                    }
                }

                _fetching = false;
            }

            catch (Exception exception)
            {
                Logging.Trace(this, exception, string.Empty);
            }
        }

        public void Start()
        {
            _running = true;

            // This runs on every call to Start, whether or not the thread is started.
            _dbManipulation.SetErrorStateToCrashedRipJobs();

            // A Thread instance can be started only once, and starting it again throws, so
            // repeated calls only set the flag.
            if (_thread.ThreadState == ThreadState.Unstarted)
            {
                _thread.Start();

                Logging.Trace(this, TraceLevels.Warning, "DBJobFetcher: Rip images fatching is started.");
            }
        }

        /// <summary>
        /// Does not wait for the thread; Fetching shows when the loop has actually ended.
        /// </summary>
        public void Stop()
        {
            _running = false;

            Logging.Trace(this, TraceLevels.Warning, "DBJobFetcher: Rip images fatching is stopped.");
        }

        public event EventHandler<JobsEventArgs> NewJobsAdded;
        /// <summary>
        /// A null or empty list raises nothing. A handler exception is logged here, so it does not
        /// end the polling loop.
        /// </summary>
        protected virtual void OnNewJobsAdded(Collection<IRipJob> ripJobs)
        {
            if (ripJobs != null && ripJobs.Count > 0)
            {
                try
                {
                    OnNewJobsAdded(new JobsEventArgs(ripJobs));
                }

                catch (Exception exception)
                {
                    Logging.Trace(this, exception, string.Empty);
                }
            }
        }
        /// <summary>
        /// Called with the wrapped list; derived classes can override it to change how the event is
        /// raised.
        /// </summary>
        protected virtual void OnNewJobsAdded(JobsEventArgs e)
        {
            if (NewJobsAdded != null)
            {
                NewJobsAdded(this, e);
            }
        }

        public event EventHandler<JobsEventArgs> JobsDeleted;
        /// <summary>
        /// Same guard and exception logging as OnNewJobsAdded, applied to deleted jobs.
        /// </summary>
        protected virtual void OnJobsDeleted(Collection<IRipJob> ripJobs)
        {
            if (ripJobs != null && ripJobs.Count > 0)
            {
                try
                {
                    OnJobsDeleted(new JobsEventArgs(ripJobs));
                }

                catch (Exception exception)
                {
                    Logging.Trace(this, exception, string.Empty);
                }
            }
        }
        protected virtual void OnJobsDeleted(JobsEventArgs e)
        {
            if (JobsDeleted != null)
            {
                JobsDeleted(this, e);
            }
        }

        public event EventHandler<JobsEventArgs> JobsCanceled;
        /// <summary>
        /// Same guard and exception logging as OnNewJobsAdded, applied to canceled jobs.
        /// </summary>
        protected virtual void OnJobsCanceled(Collection<IRipJob> ripJobs)
        {
            if (ripJobs != null && ripJobs.Count > 0)
            {
                try
                {
                    OnJobsCanceled(new JobsEventArgs(ripJobs));
                }

                catch (Exception exception)
                {
                    Logging.Trace(this, exception, string.Empty);
                }
            }
        }
        protected virtual void OnJobsCanceled(JobsEventArgs e)
        {
            if (JobsCanceled != null)
            {
                JobsCanceled(this, e);
            }
        }
    }
}
