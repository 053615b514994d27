/*
 * Exposes the job creator's system services to the export/import and remote proofing code through
 * four interfaces, mostly by forwarding properties to the wrapped IJCSystem. The constructor
 * builds the proof-job and email settings, the conversion pool, job manager, workflow accessor,
 * remote service and export/import engine, then subscribes to remote job updates. Refresh
 * initialises the settings and the engine, hands the engine this object, and creates the
 * ImagePlacement, which is null until then. The update handler asks the engine to cancel remote
 * jobs that are flagged as cancelled.
 */
using System;
using QUARORIO.CP;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ExportImport;
using QUARORIO.JobCreator;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow.Interfaces;
using QUARORIO.CP.SpotColors;
using CPTools.Pools.Pools;
using QUARORIO.WorkflowStructure.Controllers;
using QUARORIO.Caching.Managers;
using QUARORIO.Db;
using CPTools.Pools.Base;

namespace JobCreator.Remote
{
    class ExportImportSystem : IExportImportSystem, IWorkflowSystem, IVisitorSystem, IValidationSystem
    {
        #region Members
        private readonly global::QUARORIO.JobCreator.IJCSystem _jcSystem;
        private IEntityConversionPool _entityConversionPool;
        private IWorkflowAccessor _workflowAccessor;
        private IExportImportEngineWf _exportImportEngine;
        private IJobManagerBase _jobManagerBase;
        private ICP05ReceivingProofJobsSettings _cp05ReceivingProofJobsSettings;
        private ImagePlacement _imagePlacement;
        private ICP05EmailSettings _cp05EmailSettings;
        private ICP05SendingProofJobsSettings _cp05SendingProofJobsSettings;
        private IRemoteService _remoteService;
        #endregion
        #region Constructor
        public ExportImportSystem(global::QUARORIO.JobCreator.IJCSystem jcSystem)
        {
            _jcSystem = jcSystem;
            _cp05ReceivingProofJobsSettings = new CP05ReceivingProofJobsSettings(_jcSystem.DbCommon);
            _cp05SendingProofJobsSettings = new CP05SendingProofJobsSettings(_jcSystem.DbCommon, _jcSystem.ProductInfo); 
            _cp05EmailSettings = new CP05EmailBase(_jcSystem.SystemDB.DBCommon, _jcSystem.ProductInfo);
            _entityConversionPool = new EntityConversionPool(_jcSystem.SystemDB);
            // The job manager and the remote service both receive this object, so they reach the
            // same services through its interfaces.
            _jobManagerBase = new JobManagerObjectBase(this);
            _workflowAccessor = WorkflowAccessorFactory.CreateWorkflowAccessor();
            _remoteService = new ColorProofRemoteService(this);
            // The engine is created with the running product's version from VersionReader, and
            // Refresh later calls its Init.
            _exportImportEngine = new QuarorioWfExportImportEngine(new BasicTools.Version.VersionReader().ProductVersion);

            // From here on, each batch of remote job updates runs through the handler below.
            _jcSystem.UpdatesCollector.UpdatesRemoteJobEvent += UpdatesCollector_UpdatesRemoteJobEvent;
        }
        #endregion
        #region Implementation of IExportImportSystem

        void UpdatesCollector_UpdatesRemoteJobEvent(global::QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            foreach (var item in updateIDs)
            {
                // Only parameter or status updates are examined, and the job is read fresh from
                // the database for each of them.
                if (item.IsActionUpdateParameters || item.IsActionUpdateStatus)
                {
                    var job = _jcSystem.SystemDB.Entities.RemoteJob.GetData(item.ID);
                    // A job that is cancelled but whose upload status does not show user
                    // cancellation is stopped in the engine. A job already marked CanceledByUser
                    // is left alone.
                    if (job.IsCancelled &&
                        job.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        _exportImportEngine.CancelCurrentRemoteJob(job.ID);
                    }
                }
            }
        }

        /// <summary>
        /// SystemPools and WorkflowPools return the same pool object from the wrapped system.
        /// </summary>
        public IWorkflowPools SystemPools
        {
            get { return _jcSystem.WorkflowPools; }
        }

        public ICPSystemDefaults SystemDefaults
        {
            get { return _jcSystem.SystemDefaults; }
        }

        public IJobTreeAccessor JobAccessor
        {
            get { return _jcSystem.JobTreeAccessor; }
        }

        public IInterop Interop
        {
            get { return _jcSystem.Interop; }
        }

        public IRemoteSitePool RemoteSitePool
        {
            get { return _jcSystem.Pools.RemoteSitePool; }
        }

        public IPrinterCalibrationPool PrinterCalibrationPool
        {
            get { return _jcSystem.Pools.PrinterCalibrationPool; }
        }

        public ISpotSetTool SpotSetTool
        {
            get { return _jcSystem.SpotSetTool; }
        }

        public ICPDatabase SystemDB
        {
            get { return _jcSystem.SystemDB; }
        }

        public IWorkflowPools WorkflowPools
        {
            get { return _jcSystem.WorkflowPools; }
        }

        public global::QUARORIO.CPTypes.ProductInfo.IProductInfo ProductInfo
        {
            get { return _jcSystem.ProductInfo; }
        }

        public IPathTranslate PathTranslator
        {
            get { return _jcSystem.PathTranslator; }
        }

        public IJobManagerBase JobManager
        {
            get { return _jobManagerBase; }
        }

        public global::QUARORIO.CP.IEntityUpdate EntityUpdate
        {
            get { return null; }
        }

        public IEntityConversionPool EntityConversionPool
        {
            get { return _entityConversionPool; }
        }

        public global::QUARORIO.CPTypes.Interfaces.IJobOpenColorService OpenColorService
        {
            // A new service is created on every read, so callers do not share an instance.
            get { return new OpenColorJobManagerService(_jcSystem, _jcSystem.SystemDefaults); }
        }

        public ICP05ReceivingProofJobsSettings CP05ReceivingProofJobsSettings
        {
            get { return _cp05ReceivingProofJobsSettings; }
        }

        public IExportImportEngineWf ExportImportEngine
        {
            get { return _exportImportEngine; }
        }

        public global::QUARORIO.CPTypes.System.IChartsRepository ChartsRepository
        {
            // Each read translates the "*FileSystem*" placeholder to an absolute path and opens a
            // charts repository at that path.
            get { string path = string.Empty; PathType pathType = default(PathType); _jcSystem.PathTranslator.TranslateToAbsolutePath("*FileSystem*", ref path, ref pathType); return DbLightExternalPortal.GetChartsRepository(path); }
        }

        public ICP05SendingProofJobsSettings CP05SendingProofJobsSettings
        {
            get { return _cp05SendingProofJobsSettings; }
        }

        public IWorkflowAccessor WorkflowAccessor
        {
            get { return _workflowAccessor; }
        }

        public ICP05EmailSettings CP05EmailSettings
        {
            get { return _cp05EmailSettings; }
        }

        public IWorkflowPool WorkflowPool
        {
            get { return null; }
        }

        public ImagePlacement ImagePlacement
        {
            // This is null until Refresh has run.
            get { return _imagePlacement; }
        }

        public IRemoteService RemoteService
        {
            get { return _remoteService; }
        }

        public IValidationSystem ValidationSystem
        {
            // The object itself implements IValidationSystem.
            get { return this; }
        }

        public void Refresh()
        {
            // The settings are initialised before the engine's Init receives this object. A new
            // ImagePlacement built from the current info cache replaces the previous one on every
            // call.
            _cp05ReceivingProofJobsSettings.Init();
            _cp05SendingProofJobsSettings.Init();
            _cp05EmailSettings.Init();
            _exportImportEngine.Init(this);
            _imagePlacement = new ImagePlacement(_jcSystem.DbInfoCache);
        }
        #endregion
    }
}
