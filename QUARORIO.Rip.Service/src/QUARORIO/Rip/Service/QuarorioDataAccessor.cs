using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.SDK.RIP.RIPTypes;

namespace QUARORIO.Rip.Service
{
    /// <summary>
    /// The rip server's data accessor: holds the jobs the fetcher added until the rip server has
    /// finished them, and writes each job's progress to the database. The server description comes
    /// from the rip settings in the database.
    /// </summary>
    public class QuarorioDataAccessor : IRipDataAccessor
    {
        private readonly RipDatabaseManipulation _dbManipulation = new RipDatabaseManipulation();
        private readonly List<IRipJob> _jobs = new List<IRipJob>();
        private readonly ServerDescription _serverDescription;
        private bool _running;

        public QuarorioDataAccessor()
        {
            _serverDescription = new ServerDescription
            {
                DefaultFontDirectory = _dbManipulation.GetDefaultFontDirectory(
                    new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts"))),
                IccProfileFolder = new DirectoryInfo(QuarorioServiceConstants.DefaultIccPath)
            };
        }

        public ServerDescription ServerDescription
        {
            get { return _serverDescription; }
        }

        /// <summary>
        /// When the service stops running, the jobs registered for this instance are released, so
        /// another rip service instance can take them.
        /// </summary>
        public bool Running
        {
            get { return _running; }
            set
            {
                _running = value;
                if (!value)
                {
                    _dbManipulation.UnregisterJobsFromRipService();
                }
            }
        }

        public ReadOnlyCollection<IRipJob> Jobs
        {
            get
            {
                lock (_jobs)
                {
                    return new ReadOnlyCollection<IRipJob>(new List<IRipJob>(_jobs));
                }
            }
        }

        /// <summary>
        /// A job already held (same JobId) is not added twice.
        /// </summary>
        public void AddNewJob(IRipJob[] jobs)
        {
            lock (_jobs)
            {
                foreach (IRipJob job in jobs)
                {
                    if (_jobs.FindIndex(held => held.JobId == job.JobId) < 0)
                    {
                        _jobs.Add(job);
                    }
                }
            }
        }

        public void DeleteJob(IRipJob[] jobs)
        {
            lock (_jobs)
            {
                foreach (IRipJob job in jobs)
                {
                    _jobs.RemoveAll(held => held.JobId == job.JobId);
                }
            }
        }

        /// <summary>
        /// An active job is marked as in rip; a finished one is written with its result and
        /// dropped, as is a canceled one (its cancel came from the database).
        /// </summary>
        public void JobStateChanged(IRipJob job)
        {
            switch (job.JobMainState)
            {
                case RIPTypesConstants.JobMainState.Active:
                    _dbManipulation.StartedProcessingJob(job);
                    break;
                case RIPTypesConstants.JobMainState.Finished:
                    if (job.RipSuccess)
                    {
                        _dbManipulation.Finish(job, (int)PrintStatus.Ready, string.Empty,
                            job.SeparationFiles.Count > 0 ? job.SeparationFiles[0] : null);
                    }
                    else
                    {
                        _dbManipulation.Finish(job, (int)PrintStatus.Error,
                            string.IsNullOrEmpty(job.ErrorMessage) ? QuarorioRipServiceResource.RipService_ErrorMessage_GeneralMonzaError : job.ErrorMessage,
                            null);
                    }
                    DeleteJob(new[] { job });
                    break;
                case RIPTypesConstants.JobMainState.Canceled:
                    DeleteJob(new[] { job });
                    break;
            }
        }
    }
}
