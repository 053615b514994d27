/*
 * Hosts the RIP engine as a long-running service. SetUp starts it, Serve keeps the process pumping
 * messages until termination is requested, and WrapUp stops it. Start gets the RIP server from the
 * factory that the constructor installs and creates a database job fetcher. It routes the
 * fetcher's added, canceled and deleted job events to the server's job data accessor and to its
 * cancel call. The _running flag guards Start and Stop against repeats. It is also cleared when
 * the server reports Terminated, and that handler can kill the process outright when the event
 * requests auto-restart.
 */
using System;
using System.Collections.ObjectModel;
using QUARORIO.SDK.RIP.RIPTypes;
using QUARORIO.SDK.RIP.RIPCore;
using BasicTools.Logging;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using RIPTypesConstants = QUARORIO.SDK.RIP.RIPTypes.RIPTypesConstants;
using QUARORIO.BasicTools;
using QUARORIO.Tools;

namespace QUARORIO.Rip.Service
{
    [Log("QuarorioRipService")]
    public class QuarorioRipService : ServiceTools.Service, IRipService, IDisposable
    {
        #region Fields

        #region Private members

        /// <summary>
        /// Obtained from RipFactory in Start; because the factory caches it, every Start returns
        /// the same server instance.
        /// </summary>
        private QUARORIO.SDK.RIP.RIPTypes.IRipServer _ripServer;


        /// <summary>
        /// Replaced by a new DBJobFetcher on each Start; its three job events are the only source
        /// of add, cancel and delete work.
        /// </summary>
        private IJobFetcher _jobFetcher;

        /// <summary>
        /// True only after Start has completed every step. It is reset by Stop or by a Terminated
        /// state change.
        /// </summary>
        private bool _running;

        #endregion

        #endregion Fields

        #region Public members
        /// <summary> Property which returns the reference of the instance QuarorioRipServer.
        /// <value> Returns the _ripServer reference. </value>
        /// </summary>
        public IRipServer RipServer
        {
            get { return _ripServer; }
            set { _ripServer = value; }
        }

        public IJobFetcher JobFetcher
        {
            get { return _jobFetcher; }
            set { _jobFetcher = value; }
        }

        public bool Running { get { return _running; } }

        #endregion

        /// <summary>
        /// Installs this assembly's factory globally, so that RipFactory.GetRipServer in Start
        /// builds the RipServer, data accessor and scheduler defined in RipServiceFactory.
        /// </summary>
        public QuarorioRipService()
        {
            RipFactory.Factory = new RipServiceFactory();
        }

        #region Methods

        #region Public members

        /// <summary>
        /// Starts the RipServer.
        /// </summary>
        public void Start()
        {
            if (!_running)
            {
                // The current directory must be set before licences are initialised and the server
                // is created, because any relative path resolved afterwards depends on it.
                Directory.SetCurrentDirectory(SoftwareSuiteEnvironment.GetAppDataPathForSuite());
                QuarorioLicences.Licences.Init();

                _ripServer = RipFactory.GetRipServer();
                // StateChanged is never detached by Stop, and the factory returns the same server
                // on a later Start. Removing the handler before adding it keeps exactly one
                // subscription.
                _ripServer.StateChanged -= _ripServer_StateChanged;
                _ripServer.StateChanged += _ripServer_StateChanged;

                _jobFetcher = new DBJobFetcher(new object());
                _jobFetcher.NewJobsAdded -= _jobFetcher_NewJobAdded;
                _jobFetcher.NewJobsAdded += _jobFetcher_NewJobAdded;

                _jobFetcher.JobsCanceled -= _jobFetcher_JobsCanceled;
                _jobFetcher.JobsCanceled += _jobFetcher_JobsCanceled;

                _jobFetcher.JobsDeleted -= _jobFetcher_JobsDeleted;
                _jobFetcher.JobsDeleted += _jobFetcher_JobsDeleted;

                // The server is started before the fetcher begins raising job events.
                _ripServer.StartService();
                
                Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: Rip service start succeeded.");
                
                _jobFetcher.Start();

                // Set last, so if any earlier step throws, the flag stays false and a later Start
                // runs the whole sequence again.
                _running = true;

                ((QuarorioDataAccessor)this._ripServer.RipJobDataAccessor).Running = true;

            }
            else 
            {
                Logging.Trace(this, TraceLevels.Error, "QuarorioRipService: Attempting to start RipService that is already started.");

            }
        }

        /// <summary>
        /// Stops the RipServer.
        /// </summary>
        public void Stop()
        {
            if (_running)
            {
                ((QuarorioDataAccessor)this._ripServer.RipJobDataAccessor).Running = false;
                _jobFetcher.Stop();

                // Detaching from the old fetcher leaves the fetcher created by the next Start as
                // the only one that reaches these handlers.
                _jobFetcher.NewJobsAdded -= _jobFetcher_NewJobAdded;
                _jobFetcher.JobsCanceled -= _jobFetcher_JobsCanceled;
                _jobFetcher.JobsDeleted -= _jobFetcher_JobsDeleted;

                _ripServer.TerminateService();

                ((QuarorioDataAccessor)this._ripServer.RipJobDataAccessor).Running = false;

                _running = false;

                Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: Rip service stopped succeessfully.");
            }
            else 
            {
                Logging.Trace(this, TraceLevels.Error, "QuarorioRipService: Attempting to stop RipService that is already stopped.");
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The accessor takes an array, so the collection is copied into one; an empty batch is
        /// skipped. Unlike delete and cancel, exceptions here are not caught and propagate to
        /// whatever raised the event.
        /// </summary>
        private void AddNewJobs(Collection<IRipJob> jobsToAdd)
        {
            if (jobsToAdd.Count > 0)
            {
                var ripJobsArray = new IRipJob[jobsToAdd.Count];
                jobsToAdd.CopyTo(ripJobsArray, 0);
                Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: New jobs are added into the RipServer:");
                this._ripServer.RipJobDataAccessor.AddNewJob(ripJobsArray);
            }
        }

        /// <summary>
        /// A failure is logged and swallowed for the whole batch, so none of the remaining jobs in
        /// it are retried.
        /// </summary>
        private void DeleteJobs(Collection<IRipJob> jobsToDelete)
        {
            try
            {
                if (jobsToDelete.Count > 0)
                {
                    var ripJobsArray = new IRipJob[jobsToDelete.Count];
                    jobsToDelete.CopyTo(ripJobsArray, 0);

                    _ripServer.RipJobDataAccessor.DeleteJob(ripJobsArray);
                }
            }
            catch (Exception ex)
            {
                Logging.Trace(this, ex, ex.Message);
            }
        }

        /// <summary>
        /// Each cancel has its own try block, so one job that throws does not prevent the others
        /// from being cancelled.
        /// </summary>
        private void CancelJobs(Collection<IRipJob> jobsToCancel)
        {
            foreach (IRipJob ripJob in jobsToCancel)
            {
                try
                {
                    _ripServer.CancelJob(ripJob);
                }
                catch (Exception ex)
                {
                    Logging.Trace(this, ex, ex.Message);
                }
            }
        }

        #endregion

        #region Event handlers

        private void _jobFetcher_JobsCanceled(object sender, JobsEventArgs e)
        {
            CancelJobs(e.Jobs);
        }

        private void _jobFetcher_JobsDeleted(object sender, JobsEventArgs e)
        {
            DeleteJobs(e.Jobs);
        }

        private void _jobFetcher_NewJobAdded(object sender, JobsEventArgs e)
        {
            AddNewJobs(e.Jobs);
        }

        /// <summary>
        /// On Terminated, this mirrors Stop's detach steps and clears _running. A later WrapUp then
        /// only logs that the service is already stopped. With AutoRestart, setting
        /// IsTerminationRequested ends the Serve loop, but Kill ends the process at once, so WrapUp
        /// and any finally blocks do not run.
        /// </summary>
        private void _ripServer_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (_ripServer.State == RIPTypesConstants.ServiceState.Terminated)
            {
                _jobFetcher.Stop(); 
                _jobFetcher.NewJobsAdded -= _jobFetcher_NewJobAdded; 
                _jobFetcher.JobsCanceled -= _jobFetcher_JobsCanceled; 
                _jobFetcher.JobsDeleted -= _jobFetcher_JobsDeleted;

                _running = false;

                if (e.AutoRestart)
                {
                    this.IsTerminationRequested = true;

                    Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: Rip service stopped succeessfully for next restart.");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }

        #endregion Private members

        #endregion Methods

        #region IDisposable Members

        /// <summary>
        /// The standard dispose pattern. Explicit disposal releases the server, and suppressing
        /// finalization keeps the finalizer from running afterwards.
        /// </summary>
        public void Dispose()
        {
            Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: RipService instance is disposed.");

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~QuarorioRipService()
        {
            Logging.Trace(this, TraceLevels.Info, "QuarorioRipService: RipService instance is finalized.");
            Dispose(false);
        }

        /// <summary>
        /// Only the explicit path (disposing true) touches _ripServer. The finalizer passes false
        /// because other managed objects may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_ripServer != null)
                {
                    ((RipServer)_ripServer).Dispose();
                }
            }
        }

        #endregion        


        /// <summary>
        /// Always returns true; an exception thrown by Start propagates to the caller instead of
        /// producing false.
        /// </summary>
        public override bool SetUp()
        {
            Start();
            return true;
        }

        /// <summary>
        /// Polls every 500 ms, pumping pending Windows messages with DoEvents, until
        /// IsTerminationRequested is set; then it reports itself as no longer running and
        /// terminated.
        /// </summary>
        public override void Serve()
        {
            this.IsRunning = true;
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(500);
            }
            while (!this.IsTerminationRequested);
            this.IsRunning = false;

            this.IsTerminated = true;
        }

        public override void WrapUp()
        {
            Stop();
        }
    }
}
