/*
 * Hosts the cloud app service. AppSyncActionWorker carries out a job's print step according to the
 * job's stored print status. The service classes switch the AppSync publisher, the task dispatcher
 * and, in the DocDb variant, a set of sync actions on and off. StartStop decides between start and
 * stop from the authorisation, enabled and licensed settings, and it can be called repeatedly as
 * settings change. An online-tracking timer task is created once and registered with the
 * dispatcher on every successful start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using CPTools.Pools.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.Caching.Interfaces;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Services
{
    #region actions
    /// <summary>
    /// Runs job actions through the app service's system, reading each job's current print status
    /// from the system database.
    /// </summary>
    public class AppSyncActionWorker
    {
        protected IAmazonAppService _cpAppSyncService;

        public AppSyncActionWorker(IAmazonAppService cpAppSyncService)
        {
            _cpAppSyncService = cpAppSyncService;
        }

        public IAmazonTaskEnvironment AmazonTaskEnvironment
        {
            get { return _cpAppSyncService; }
        }

        /// <summary>
        /// Executes Action for 'Print' Step from job state chart using PrintStatus
        /// </summary>
        /// <param name="jobid"></param>
        /// <returns></returns>
        public bool ExecutePrintAction(Guid jobid)
        {
            PrintStatus pt = _cpAppSyncService.System.SystemDB.Entities.JobState.Get(jobid).State;

            switch (pt)
            {
                case PrintStatus.Open:
                case PrintStatus.ColorCorrectProcessing:
                case PrintStatus.RenderQueued:
                case PrintStatus.RenderStart:
                case PrintStatus.RenderPost:
                case PrintStatus.ColorCorrectDone:
                case PrintStatus.PrintStart:
                case PrintStatus.PrintMove:
                    // Jobs that have not yet finished printing are handed to PrintJob, and its
                    // result is returned directly.
                    return _cpAppSyncService.System.SystemDB.DBGUI.PrintJob(jobid);
                case PrintStatus.PrintDone:
                case PrintStatus.RenderDone:
                    IJob job = null;
                    // For finished jobs, the job and its stored frames are read and passed to
                    // ReprintJobFromHistory exactly as they are returned.
                    _cpAppSyncService.System.SystemDB.Entities.GetJob(jobid, out job);
                    
                    List<IFrame> frames;
                    _cpAppSyncService.System.SystemDB.Entities.Frames.ReadFrames(jobid, out frames);

                    _cpAppSyncService.System.JobFactory.ReprintJobFromHistory(job, frames);
                    break;
                // None and Deleted, like any status not listed, do nothing, and the method still
                // returns true.
                case PrintStatus.None:
                    break;
                case PrintStatus.Deleted:
                    break;
            }

            return true;
        }
    }
    #endregion

    public class CpAmazonAppServiceBase : AmazonBase, IAmazonAppService
    {
        /// <summary>
        /// This is set on first access through OnlineTrackingTask, so each later StartStop
        /// registers the same instance.
        /// </summary>
        private TimerTask _onlineTrackingTask;

        public ICPSystem System { get; }

        public IAmazonAuth Auth { get; }

        public ITasksDispatcher Dispatcher { get; }

        /// <summary>
        /// Expose AppSync service which is publishing queue jobs to Chili Go
        /// </summary>
        public AmazonAppSync AppSync { get; }

        protected CpAmazonAppServiceBase(IAmazonAuth auth, ICPSystem system, AmazonAppSync appSync,
            ITasksDispatcher dispatcher)
        {
            Auth = auth;
            System = system;
            AppSync = appSync;
            Dispatcher = dispatcher;
        }

        public virtual void StartStop()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Init" );
            // If the service is unauthorised or disabled, Stop runs only while the dispatcher is
            // enabled, so repeated calls on an already stopped service do nothing.
            if (!Auth.IsAuthorized || !Auth.Settings.Enabled)
            {
                if(IsEnabled)
                    Stop();
                return;
            }

            // The dispatcher is enabled only when it is off. AppSync.Start and the task
            // registration run on every authorised call.
            if (!IsEnabled)
            {
                Dispatcher.Enable();
            }

            AppSync.Start();
            Dispatcher.RegisterTask(OnlineTrackingTask);
        }

        public virtual void Stop()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Stop");
            // The dispatcher is stopped before AppSync.
            Dispatcher.Stop();
            AppSync.Stop();
        }

        private TimerTask OnlineTrackingTask
        {
            // The task is created on first use; ExecuteOnStart's return value is what gets cached.
            get { return _onlineTrackingTask ?? (_onlineTrackingTask = new UpdateOnlineStateTimerTask(this).ExecuteOnStart()); }
        }

        /// <summary>
        /// This state has no field of its own and simply mirrors the dispatcher's Enabled flag.
        /// </summary>
        public bool IsEnabled
        {
            get { return Dispatcher.Enabled; }
        }

        public string AppDataPath
        {
            get { return BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(); }
        }
    }

    /// <summary>
    /// encapsulates actions and dispatcher
    /// </summary>
    public class CpAmazonAppServiceDocDb : CpAmazonAppServiceBase
    {
        /// <summary>
        /// Records whether the actions were started, so that losing the licence stops them only
        /// once.
        /// </summary>
        private bool _inSyncWithCpGo;
        private readonly CPAmazonAppSyncDocDbActions _actions;

        public CpAmazonAppServiceDocDb(IAmazonAuth auth, ICPSystem system) :
            this(auth, system, new TasksDispatcher(true))
        {
        }

        public CpAmazonAppServiceDocDb(IAmazonAuth auth, ICPSystem system, ITasksDispatcher dispatcher) :
            base(auth, system, new AmazonAppSync(auth), dispatcher)
        {
            _actions = new CPAmazonAppSyncDocDbActions(this, new PropertyManager());
        }

        public override void StartStop()
        {
            base.StartStop();
            // The licence check runs even when base.StartStop returned early because authorisation
            // or Enabled failed.
            if (Auth.Settings.Licensed)
            {
                _actions.Start();
                _inSyncWithCpGo = true;
            }
            else if (_inSyncWithCpGo)
            {
                _inSyncWithCpGo = false;
                _actions.Stop();
            }
        }

        public override void Stop()
        {
            // The actions are stopped before the dispatcher and AppSync. _inSyncWithCpGo is not
            // cleared here, so a later unlicensed StartStop calls _actions.Stop again.
            _actions.Stop();
            base.Stop();
        }
    }
}
