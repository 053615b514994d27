/*
 * Wires the Amazon cloud connection together: the constructor builds the IoT channel with its
 * action handler, an AppSync action handler and six sync workers, passing this service to each as
 * their shared environment. StartStop starts IoT when the service is enabled, starts the workers
 * while the license setting holds, and stops them once it lapses. Stop halts the workers and IoT
 * before calling the base Stop.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Amazon
{
    public class CpAmazonAppService : CpAmazonAppServiceBase, IAmazonAppService, IAmazonTaskEnvironment
    {
        private CPAmazonJobDetailSync _jobDetailSync;

        private CPAmazonJobSync _jobSync;

        private CPAmazonJobUpload _jobUpload;
        private CPAmazonWorkflowSync _workflowSync;
        private CPAmazonPrinterSync _printerSync;
        private CPAmazonAppSyncFlows _flowsSync;

        private readonly CPAmazonIotActions _iotActions;
        private CPAmazonAppSyncActions _actions;

        private readonly CPAmazonIot _iot;
        public CPAmazonIotActions IotActions => _iotActions;
        public CPAmazonIot Iot => _iot;

        public CPAmazonPrinterSync PrinterSync => _printerSync;

        /// <summary>
        /// Convenience constructor that supplies a new TasksDispatcher, constructed with true, as
        /// the dispatcher.
        /// </summary>
        public CpAmazonAppService(IAmazonAuth auth, ICPSystem system)
            : this(auth, system, new Cloud.Publisher.Dispatcher.TasksDispatcher(true))
        {
        }

        public CpAmazonAppService(IAmazonAuth auth, ICPSystem system, global::CPTools.Pools.Interfaces.ITasksDispatcher dispatcher)
        : base(auth, system, new AmazonAppSync(auth), dispatcher)
        {
            // The IoT actions must exist before the IoT channel, which receives them in its
            // constructor.
            _iotActions = new CPAmazonIotActions(this);
            _iot = new CPAmazonIot(this, _iotActions);
            _actions = new CPAmazonAppSyncActions(this);

            _jobSync = new CPAmazonJobSync(this);
            // The upload worker is built from the system, a job factory, this service and a new
            // property manager rather than from this service alone.
            _jobUpload = new CPAmazonJobUpload(this.System, new JobFactory(this.System), this, new QUARORIO.CP.Amazon.Interfaces.PropertyManager());
            _jobDetailSync = new CPAmazonJobDetailSync(this);
            _workflowSync = new CPAmazonWorkflowSync(this);
            _printerSync = new CPAmazonPrinterSync(this);
            _flowsSync = new CPAmazonAppSyncFlows(this);
        }

        /// <summary>
        /// Set once the licensed workers are started, so an unlicensed StartStop only stops workers
        /// that were actually running.
        /// </summary>
        private bool _inSyncWithCpGo = false;

        public override void StartStop()
        {
            // Base start/stop logic runs before any worker is touched.
            base.StartStop();
            if (IsEnabled)
                _iot.Start();

            // Each call while licensed calls Start on all seven workers again; the flag is set
            // only after all of them have been started.
            if (Auth.Settings.Licensed)
            {
                _flowsSync.Start();
                _jobSync.Start();
                _jobUpload.Start();
                _jobDetailSync.Start();
                _workflowSync.Start();
                _printerSync.Start();
                _actions.Start();
                _inSyncWithCpGo = true;
            }
            else if (_inSyncWithCpGo)
            {
                // Cleared first, so a later unlicensed call skips the stop sequence.
                _inSyncWithCpGo = false;
                _flowsSync.Stop();
                _jobSync.Stop();
                _jobUpload.Stop();
                _jobDetailSync.Stop();
                _workflowSync.Stop();
                _printerSync.Stop();
                _actions.Stop();
            }
        }

        public override void Stop()
        {
            _flowsSync.Stop();
            _jobDetailSync.Stop();
            _jobUpload.Stop();
            _jobSync.Stop();
            _printerSync.Stop();
            _actions.Stop();
            // IoT stops after the sync workers, and base.Stop runs last.
            _iot.Stop();

            base.Stop();
        }
    }
}
