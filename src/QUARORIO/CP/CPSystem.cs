/*
 * Builds and holds the system-wide subsystems (database access, defaults, job and workflow
 * managers, settings objects, pools, printer action pool and background services) and hands them
 * out through properties to the many interfaces it implements. Startup has two phases: a
 * constructor creates the database connection and every subsystem that does not need initialized
 * product info, then Init begins product info, builds the pools and starts the rest. Init returns
 * false if the async manager, sync manager or resource manager fails to start. Many getters throw
 * NullReferenceException while their field is unset, so callers must wait for the right phase.
 * ActivateColorProofSystem and DeactivateColorProofSystem switch update polling and database
 * triggers, and CleanUp tears everything down, logging most failures and continuing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BasicTools.Logging;
using CPTools.Pools;
using CPTools.Pools.Pools;
using DbUpdatesLib;
using QUARORIO.Caching;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.Caching.Preview;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.Emailing;
using QUARORIO.CP.ImpositionProofer;
using QUARORIO.CP.Labels;
using QUARORIO.CP.Logger;
using QUARORIO.CP.Preview;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.SystemImpl;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.CaliWizard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.DefaultViewSettings;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.GamutViewer;
using QUARORIO.CPTypes.ICCDefaults;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Interfaces.GamutViewer;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.Interfaces.Labels;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.Interfaces.SystemAlertEmail;
using QUARORIO.CPTypes.JobFileWatcher;
using QUARORIO.CPTypes.JobList;
using QUARORIO.CPTypes.JobProgressTracker;
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Evaluation;
using QUARORIO.ServiceTools.Remoting;
using QUARORIO.Workflow.Interfaces;
using QUARORIO.WorkflowStructure.Controllers;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP
{
    /// <summary>
    /// This class contains important systemwide data which will stay 
    /// unchanged during the system terms.
    /// </summary>
    public class CPSystem : ICPSystem, IHfServiceSystem, IWorkflowSystem, ICPExportImportSystem, IExportImportSystem, IValidationSystem, IVisitorSystem
    {
        private IImpositionProoferManager _impositionProoferManager;
        private ISmartHotfolderRuleSetApplier _smartHotfolderRuleSetApplier;
        /// <summary>
        /// Set once in the private constructor through a factory that receives this; the getter
        /// below throws if the factory returned null.
        /// </summary>
        private readonly IAutoJobReassignPrinterManager _autoJobReassignPrinterManager;
        private readonly IJobReassignPrinterManager _jobReassignPrinterManager;
        private readonly IJobManager _jobManager;
        /// <summary>
        /// Not set by any constructor; OpenColorService creates it on first access and reuses it
        /// afterwards.
        /// </summary>
        private IJobOpenColorService _openColorService;
        /// <summary>
        /// Created on first access of JobAccessor through JobTreeAccessorFactory, then reused.
        /// </summary>
        private IJobTreeAccessor _jobTreeAccessor;
        private readonly IWorkflowManager _workflowManager;
        private IWorkflowAccessor _workflowAccessor;
        private readonly ICPSystemDefaults _defaults;
        /// <summary>
        /// Stays null until Init creates the pools. SystemPools throws before that, but
        /// WorkflowPools, the explicit IValidationSystem.SystemPools and the expression-bodied pool
        /// properties read it without a check.
        /// </summary>
        private ICPSystemPools _pools;
        private readonly ConnectionStringBase _connectionString;
        private readonly ICPDatabase _dbSystem;
        /// <summary>
        /// Created in the constructor before any pool exists and primed with the printer types the
        /// database reports as used. Init later hands it to the pools' Init, and CleanUp and
        /// DisposeForTest dispose it.
        /// </summary>
        private readonly PrinterTypePoolInitializerFrontend _prematurePrinterTypePoolInitializer;
        private readonly IMainProductInfo _productInfo;
        /// <summary>
        /// False until CompleteProductInfoInit stores the result of EndInit, and reset to false by
        /// CleanUp. The ProductInfo getter throws while it is false.
        /// </summary>
        private bool _initProductInfo;
        /// <summary>
        /// The async and sync managers are both built over the same interop object, and Init
        /// returns false if either one fails to start.
        /// </summary>
        private readonly ISyncAsyncManager _asyncManager;
        private readonly ISyncAsyncManager _syncManager;
        private readonly ICPUpdatesCollector _updatesCollector;
        /// <summary>
        /// Not readonly because CleanUp stops its server and nulls it, after which
        /// JobProgressTracker returns null.
        /// </summary>
        private JobProgressTracker _jobProgressTracker;
        private readonly QUARORIO.Util.Interfaces.IPathTranslate _pathTranslator;
        private readonly IInterop _interop;
        private readonly IColorProcessingFactory _colorProcessingToolFactory;
        private ISpotSetTool _spotSetTool;
        private readonly QUARORIO.CPTypes.System.ISpotColorCache _spotColorCache;
        private readonly IDefaultViewSettings _defaultViewSettings;
        private readonly IRemoteCaliWizardSettings _defaultRemoteCaliWizardSettings;
        private readonly ImagePlacement _imagePlacement;
        private readonly IJobFileWatcherSettings _iJobFileWatcherSettings;
        private bool _adminMode;
        private ISystemResourceManager _systemResourceManager;
        private readonly IProofControlEvaluation _proofControlEvaluationObject;
        private readonly IProofControlReportSettings _proofControlReportSettings;
        private readonly IProofControlLabelSettings _proofControlLabelSettings;
        private readonly IProofControlOutputSettings _proofControlOutputSettings;
        private readonly IProofControlledJobEvaluationActionSettings _proofControlledJobEvaluationActionSettings;
        private readonly IProofControlSpotColorsAndOpenColorSettings _proofControlSpotColorsAndOpenColorSettings;

        private readonly IExportImportEngine _exportImportEngine;
        private readonly IBackupRestoreEngine _backupRestoreEngine;
        private readonly IAutoActionScheduler _scheduler;
        private readonly CPLoggerTool _loggerTool;
        private readonly IEnvironmentBackupSchedulerIntervals _environmentBackupSchedulerIntervals;

        private readonly ICP05EmailSettings _cp05EmailSettings;
        private readonly ICP05ReceivingProofJobsSettings _cp05ReceivingProofJobsSettings;
        private readonly ICP05SendingProofJobsSettings _cp05SendingProofJobsSettings;
        private readonly ISystemAlertEmail _systemAlertEmail;
        private IGamutViewerSettings _gamutViewerSettings;
        private readonly ICalibrationStatisticLogger _caliStatLogger;
        private readonly ICPPrinterCalibrationStatisticsMail _caliStatMailer;
        /// <summary>
        /// Only the constructor that takes wizard support assigns this, so it stays null when the
        /// shorter public constructor is used.
        /// </summary>
        private IAutoCalibrationWizardSupport _autoCaliWizardSupport;

        public IAutoCalibrationWizardSupport AutoCaliWizardSupport
        {
            get { return _autoCaliWizardSupport; }
        }

        public ICalibrationStatisticLogger CaliStatLogger
        {
            get { return _caliStatLogger; }
        }

        public ICPPrinterCalibrationStatisticsMail CaliStatMailer
        {
            get { return _caliStatMailer; }
        }

        /// <summary>
        /// Handle returned by PrinterTypePaperUpdateOnFirstStart.StartIfNeeded during Init. CleanUp
        /// disposes and clears it; CleanUp checks it for null first.
        /// </summary>
        private IDisposable _asyncPapersyncAction;
        /// <summary>
        /// Only stored and returned by StartDbAutoRepair; nothing in this class acts on it.
        /// </summary>
        private bool _startDbAutoRepair;
        private ILabelsTool _labelsTool;
        /// <summary>
        /// Created in the constructor, initialized and started in Init, then closed and nulled in
        /// CleanUp. After CleanUp, EntityUpdate and FileLoadServiceEnv return null and
        /// DoUpdateScenario throws.
        /// </summary>
        private EntityUpdateSystem _updateSystem;
        /// <summary>
        /// Obtained from DbInfo.CreateNonCachingDbInfo and shared with the job manager and image
        /// placement. It is exposed as DbInfoCache.
        /// </summary>
        private readonly IDbInfoCache _noncachingDbInfo;
        private readonly AmazonService _amazonService;
        private IRevulytics _revulytics;

        public IImpositionProoferManager ImpositionProoferManager
        {
            get { return _impositionProoferManager; }
        }

        /// <summary>
        /// HfServiceSystem, WorkflowSystem, ExportImportSystem, ValidationSystem and VisitorSystem
        /// all return this object, seen through a narrower interface.
        /// </summary>
        public IHfServiceSystem HfServiceSystem
        {
            get { return this; }
        }

        public IWorkflowSystem WorkflowSystem
        {
            get { return this; }
        }

        /// <summary>
        /// The explicit IExportImportSystem view returns the field without the null check made by
        /// the public ExportImportEngine property.
        /// </summary>
        IExportImportEngineWf IExportImportSystem.ExportImportEngine
        {
            get { return _exportImportEngine; }
        }

        public IExportImportSystem ExportImportSystem
        {
            get { return this; }
        }

        public IGamutViewerSettings GamutViewerSettings
        {
            get { return _gamutViewerSettings; }
        }

        public IAutoActionScheduler AutoActionScheduler
        {
            get { return _scheduler; }
        }

        public ISystemAlertEmail SystemAlertEmail
        {
            get { return _systemAlertEmail; }
        }

        public ICP05EmailSettings CP05EmailSettings
        {
            get { return _cp05EmailSettings; }
        }

        public ICP05ReceivingProofJobsSettings CP05ReceivingProofJobsSettings
        {
            get { return _cp05ReceivingProofJobsSettings; }
        }

        public ICP05SendingProofJobsSettings CP05SendingProofJobsSettings
        {
            get { return _cp05SendingProofJobsSettings; }
        }

        /// <summary>
        /// Throws when the constructor received no engine; Init and CleanUp instead skip a null
        /// engine.
        /// </summary>
        public IExportImportEngine ExportImportEngine
        {
            get
            {
                if (_exportImportEngine == null)
                {
                    throw new NullReferenceException();
                }
                return _exportImportEngine;
            }
        }

        /// <summary>
        /// Preview, PreviewFactory, Rip, JobFactory and RemoteService each build a new object over
        /// this system on every access. Callers that need a single instance must keep the result.
        /// </summary>
        public ICPPreview Preview
        {
            get
            {
                return new QUARORIO.CP.Preview.Preview(this);
            }
        }

        public IPreviewFactory PreviewFactory
        {
            get
            {
                return new PreviewFactory(this);
            }
        }

        public IRip Rip
        {
            get
            {
                return new CP.Rip(this);
            }
        }

        public IJobFactory JobFactory
        {
            get
            {
                return new JobFactory(this);
            }
        }

        public IDbInfoCache DbInfoCache
        {
            get { return _noncachingDbInfo; }
        }

        public IBackupRestoreEngine BackupRestoreEngine
        {
            get
            {
                if (_backupRestoreEngine == null)
                {
                    throw new NullReferenceException();
                }
                return _backupRestoreEngine;
            }
        }

        /// <summary>
        /// Throws NullReferenceException until CompleteProductInfoInit has recorded a successful
        /// EndInit, and again after CleanUp resets the flag.
        /// </summary>
        public IProductInfo ProductInfo
        {
            get
            {
                if (!_initProductInfo)
                {
                    throw new NullReferenceException();
                }
                return _productInfo;
            }
        }

        /// <summary>
        /// Returns the same product info object with no init check; the constructor uses this
        /// because product init has not begun at that point.
        /// </summary>
        public IProductInfo UninitializedProductInfo
        {
            get
            {
                return _productInfo;
            }
        }

        public ICPSystemDefaults SystemDefaults
        {
            get
            {
                if (_defaults == null)
                {
                    throw new NullReferenceException();
                }
                return _defaults;
            }
        }

        public IDefaultViewSettings DefaultViewSettings
        {
            get
            {
                if (_defaultViewSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _defaultViewSettings;
            }
        }

        public IRemoteCaliWizardSettings DefaultRemoteCaliWizardSettings
        {
            get 
            {
                if (_defaultRemoteCaliWizardSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _defaultRemoteCaliWizardSettings;                
            }
        }

        public IProofControlEvaluation ProofControlEvaluationObject
        {
            get
            {
                if (_proofControlEvaluationObject == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlEvaluationObject;
            }
        }

        public IProofControlLabelSettings ProofControlLabelSettings
        {
            get
            {
                if (_proofControlLabelSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlLabelSettings;
            }
        }

        public IProofControlReportSettings ProofControlReportSettings
        {
            get
            {
                if (_proofControlReportSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlReportSettings;
            }
        }

        public IProofControlOutputSettings ProofControlOutputSettings
        {
            get
            {
                if (_proofControlOutputSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlOutputSettings;
            }
        }

        public IProofControlSpotColorsAndOpenColorSettings ProofControlSpotColorsAndOpenColorSettings
        {
            get
            {
                if (_proofControlSpotColorsAndOpenColorSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlSpotColorsAndOpenColorSettings;
            }
        }

        public IProofControlledJobEvaluationActionSettings ProofControlledJobEvaluationActionSettings
        {
            get
            {
                if (_proofControlledJobEvaluationActionSettings == null)
                {
                    throw new NullReferenceException();
                }
                return _proofControlledJobEvaluationActionSettings;
            }
        }

        public ImagePlacement ImagePlacement
        {
            get { return _imagePlacement; }
        }

        public IJobFileWatcherSettings JobFileWatcherSettings
        {
            get { return _iJobFileWatcherSettings; }
        }

        public ICPDatabase SystemDB
        {
            get
            {
                if (_dbSystem == null)
                {
                    throw new NullReferenceException();
                }
                return _dbSystem;
            }
        }

        /// <summary>
        /// Casts the database object. The cast throws InvalidCastException if the object does not
        /// implement IHfServiceDatabase.
        /// </summary>
        public IHfServiceDatabase HotfolderDb
        {
            get { return (IHfServiceDatabase)_dbSystem; }
        }

        public ICPSystemPools SystemPools
        {
            get
            {
                if (_pools == null)
                {
                    throw new NullReferenceException();
                }
                return _pools;
            }
        }

        /// <summary>
        /// Casting a null _pools yields null, so before Init this returns null instead of throwing
        /// like SystemPools does.
        /// </summary>
        public IHfServicePools HotfolderPools
        {
            get { return (IHfServicePools)_pools; }
        }

        /// <summary>
        /// No null check, so before Init this returns null.
        /// </summary>
        public IWorkflowPools WorkflowPools
        {
            get
            {
                return _pools;
            }
        } 

        public IJobManager JobManager
        {
            get
            {
                if (_jobManager == null)
                {
                    throw new NullReferenceException();
                }
                return _jobManager;
            }
        }

        /// <summary>
        /// Built lazily from this system and SystemDefaults on the first call, then cached in the
        /// field.
        /// </summary>
        public IJobOpenColorService OpenColorService
        {
            get
            {
                if (_openColorService == null)
                {
                    _openColorService = new OpenColorJobManagerService(this, SystemDefaults);
                }
                return _openColorService;
            }
        }
        
        public IAutoJobReassignPrinterManager AutoJobReassignPrinterManager
        {
            get
            {
                if (_autoJobReassignPrinterManager == null)
                {
                    throw new NullReferenceException();
                }
                return _autoJobReassignPrinterManager;
            }
        }     
   
        public IJobReassignPrinterManager JobReassignPrinterManager
        {
            get
            {
                if (_jobReassignPrinterManager == null)
                {
                    throw new NullReferenceException();
                }
                return _jobReassignPrinterManager;
            }
        }
        
        /// <summary>
        /// Created lazily through JobTreeAccessorFactory on first access and reused afterwards.
        /// </summary>
        public IJobTreeAccessor JobAccessor
        {
            get
            {
                if (_jobTreeAccessor == null)
                {
                    _jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
                }
                return _jobTreeAccessor;
            }
        }

        public IWorkflowManager WorkflowManager
        {
            get
            {
                if (_workflowManager == null)
                {
                    throw new NullReferenceException();
                }
                return _workflowManager;
            }
        }
        
        /// <summary>
        /// Created lazily through WorkflowAccessorFactory on first access and reused afterwards.
        /// </summary>
        public IWorkflowAccessor WorkflowAccessor
        {
            get
            {
                if (_workflowAccessor == null)
                {
                    _workflowAccessor = WorkflowAccessorFactory.CreateWorkflowAccessor();
                }
                return _workflowAccessor;
            }
        }

        public ISyncAsyncManager AsyncManager
        {
            get
            {
                if (_asyncManager == null)
                {
                    throw new NullReferenceException();
                }
                return _asyncManager;
            }
        }

        public ISyncAsyncManager SyncManager
        {
            get
            {
                if (_syncManager == null)
                {
                    throw new NullReferenceException();
                }
                return _syncManager;
            }
        }

        public ICPUpdatesCollector UpdatesCollector
        {
            get { return _updatesCollector; }
        }

        /// <summary>
        /// Returns null after CleanUp has stopped and released the tracker.
        /// </summary>
        public IJobProgressTracker JobProgressTracker
        {
            get { return _jobProgressTracker; }
        }

        public QUARORIO.Util.Interfaces.IPathTranslate PathTranslator
        {
            get
            {
                if (_pathTranslator == null)
                {
                    throw new NullReferenceException();
                }
                return _pathTranslator;
            }
        }

        public IColorProcessingFactory ColorProcessingFactory
        {
            get
            {
                if (_colorProcessingToolFactory == null)
                {
                    throw new NullReferenceException();
                }
                return _colorProcessingToolFactory;
            }
        }

        /// <summary>
        /// EntityUpdate and FileLoadServiceEnv return the same update system object under two
        /// interfaces.
        /// </summary>
        public IEntityUpdate EntityUpdate
        {
            get { return _updateSystem; }
        }

        public IFileLoadServiceEnv FileLoadServiceEnv
        {
            get { return _updateSystem; }
        }

        public ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier
        {
            get
            {
                if (_smartHotfolderRuleSetApplier == null)
                {
                    throw new NullReferenceException();
                }
                return _smartHotfolderRuleSetApplier;
            }
        }

        public ISpotSetTool SpotSetTool
        {
            get
            {
                if (_spotSetTool == null)
                {
                    throw new NullReferenceException();
                }
                return _spotSetTool;
            }
        }

        public QUARORIO.CPTypes.System.ISpotColorCache SpotColorCache
        {
            get { return _spotColorCache; }
        }

        public IInterop Interop
        {
            get { return _interop; }
        }

        public bool AdminMode
        {
            get { return _adminMode; }
            set { _adminMode = value; }
        }

        public ISystemResourceManager SystemResourceManager
        {
            get { return _systemResourceManager; }
        }

        public ICPLoggerTool LoggerTool
        {
            get { return _loggerTool; }
        }

        /// <summary>
        /// Calls ActiveJobPoolFrontend.Create on every access instead of caching the result.
        /// </summary>
        public IActiveJobPool ActiveJobPool
        {
            get { return ActiveJobPoolFrontend.Create(); }
        }

        public IEnvironmentBackupSchedulerIntervals EnvironmentBackupSchedulerIntervals
        {
            get { return _environmentBackupSchedulerIntervals; }
        }

        /// <summary>
        /// Reads IsUpdated from the update system that Init started with StartUpdate. It throws
        /// NullReferenceException once CleanUp has nulled the update system.
        /// </summary>
        public bool DoUpdateScenario
        {
            get { return _updateSystem.SystemUpdate.IsUpdated; }
        }

        public bool StartDbAutoRepair
        {
            get
            {
                return _startDbAutoRepair;
            }
            set
            {
                _startDbAutoRepair = value;
            }
        }

        /// <summary>
        /// indicates that soft proof job should be recalculated using measurement data on first preview rendering
        /// </summary>
        public bool SpotColorLiveRead
        {
            // Read from the application settings on every access, so a changed setting takes
            // effect without rebuilding the system.
            get { return Settings.Default.SpotColorLiveRead; }
        }

        public ILabelsTool LabelsTool
        {
            get
            {
                if (_labelsTool == null)
                {
                    throw new NullReferenceException();
                }
                return _labelsTool;
            }
        }

        public IRevulytics Revulytics
        {
            get
            {
                if (_revulytics == null)
                {
                    throw new NullReferenceException();
                }
                return _revulytics;
            }
        }
        
        public IRemoteService RemoteService
        {
            get
            {
                return new ColorProofRemoteService(this);
            }
        }

        public IValidationSystem ValidationSystem
        {
            get { return this; }
        }

        public IVisitorSystem VisitorSystem
        {
            get { return this; }
        }

        public IAmazonService AmazonService
        {
            get { return _amazonService; }
        }

        /// <summary>
        /// These pool shortcuts dereference _pools directly, so they throw NullReferenceException
        /// before Init has created the pools.
        /// </summary>
        public IEntityConversionPool EntityConversionPool => _pools.EntityConversionPool;

        public IWorkflowPool WorkflowPool => _pools.WorkflowPool;

        public IRemoteSitePool RemoteSitePool => _pools.RemoteSitePool;

        public IPrinterCalibrationPool PrinterCalibrationPool => _pools.PrinterCalibrationPool;

        public IChartsRepository ChartsRepository => _pools.ChartsRepository;

        /// <summary>
        /// The explicit IExportImportSystem view returns the job manager field without the null
        /// check of the public JobManager.
        /// </summary>
        IJobManagerBase IExportImportSystem.JobManager
        {
            get { return _jobManager; }
        }

        /// <summary>
        /// The IValidationSystem view returns the pools as IWorkflowPools with no null check, so it
        /// gives null before Init.
        /// </summary>
        IWorkflowPools IValidationSystem.SystemPools
        {
            get { return _pools; }
        }

        /// <summary>
        /// Chains to the private constructor, which builds the database and all subsystems that do
        /// not need product info. Only then does it store the scheduler and wizard support, so
        /// nothing created in the private constructor sees those two values.
        /// </summary>
        public CPSystem(IMainProductInfo productInfo,
            string appPath, 
            IExportImportEngine exportImportEngine, 
            IBackupRestoreEngine backupRestoreEngine,
            IAutoActionScheduler scheduler,
            IAutoCalibrationWizardSupport autoCaliWizardSupport,
            ConnectionStringBase connectionString = null)
            : this(productInfo, appPath, exportImportEngine, backupRestoreEngine, connectionString)
        {
            _autoCaliWizardSupport = autoCaliWizardSupport;
            _scheduler = scheduler;

            // Registers a delegate instead of a value. DefaultViewSettings is read each time
            // HFTools invokes it, so later changes to the PDF spot color setting are picked up.
            HFTools.SetUseAlternativeColorSpace(()=>DefaultViewSettings.DefaultSpotColorSettingsFromPDf);
        }

        /// <summary>
        /// Forwards to the full public constructor with null wizard support, so
        /// AutoCaliWizardSupport returns null for systems built this way.
        /// </summary>
        public CPSystem(IMainProductInfo productInfo,
            string appPath,
            IExportImportEngine exportImportEngine,
            IBackupRestoreEngine backupRestoreEngine,
            IAutoActionScheduler scheduler,
            ConnectionStringBase connectionString = null): this(productInfo, appPath, exportImportEngine, backupRestoreEngine, scheduler, null, connectionString){

        }

        /// <summary>
        /// Used only by ActivateColorProofSystem and DeactivateColorProofSystem, which log in and
        /// out of it.
        /// </summary>
        readonly StatusSession _statusSession =
            new StatusSession();

        /// <summary>
        /// Creates the database access and all subsystems that do not need
        /// an initialized product info.
        /// </summary>
        private CPSystem(IMainProductInfo productInfo, 
            string appPath, 
            IExportImportEngine exportImportEngine, 
            IBackupRestoreEngine backupRestoreEngine,
            ConnectionStringBase connectionString = null)
        {
            // The progress tracker server is started before anything touches the database, and
            // CleanUp stops it.
            _jobProgressTracker = new JobProgressTracker();
            _jobProgressTracker.StartServer();
            // Without an explicit connection string, a QUARORIOConnectString is used. The same
            // value later feeds the path translator and SystemResourceManager.Init.
            ConnectionStringBase connectString = connectionString ?? new QUARORIOConnectString();
            _connectionString = connectString;
            _dbSystem = new CPSystemDB(_connectionString);
            _noncachingDbInfo = _dbSystem.Entities.DbInfo.CreateNonCachingDbInfo;

            _productInfo = productInfo;

            PrinterClientSubsystemComposer.InitPrinterDriverFactory();

            // Uses UninitializedProductInfo because the checked ProductInfo getter would throw
            // here: product init only starts in Init.
            _prematurePrinterTypePoolInitializer = new PrinterTypePoolInitializerFrontend(_dbSystem, UninitializedProductInfo);
            // Primes the initializer with the printer types currently in use in the database, so
            // their pool data can be prepared before Init builds the pools.
            _prematurePrinterTypePoolInitializer.SetMostWantedPrinterTypes(_dbSystem.DBCommon.GetUsedPrinterTypes());

            _updatesCollector = DbUpdateLibFactory.CreateUpdateCollector();

           

            // Progress messages are the prefix OperationProgress joined with a localized text and
            // written through Trace.
            Trace.WriteLine("OperationProgress" + Locals.OperationProgress_Create_Defaults);
            _pathTranslator = DbLightExternalPortal.GetPathTranslator(_connectionString);
            // The defaults need the database, the path translator and the raw product info. They
            // must exist before RipProperties, ICCDefaults and the logger tool below, which read
            // or write _defaults.
            _defaults = new CPSystemDefaults(_dbSystem, _pathTranslator, productInfo);
            
            HFTools.InitializeDatabaseInHFTools(new DbForHfToolsComFacade());

            _interop = new CPInterop.Interop();
            // These managers receive this system while it is still being built, so only the fields
            // assigned above are available to them during creation.
            _jobManager = Caching.Managers.JobManager.CreateJobManager(this, _noncachingDbInfo);
            _jobReassignPrinterManager = Caching.Managers.JobReassignPrinterManager.CreateJobReassignPrinterManager(this);
            _autoJobReassignPrinterManager = Caching.Managers.AutoJobReassignPrinterManager.CreateAutoJobReassignPrinterManager(this);
            _workflowManager = WorkflowManagerFactory.CreateWorkflowManager(this);

            // Both managers wrap the interop object created just above, so this must come after
            // it.
            _asyncManager = new AsyncManager(_interop);
            _syncManager = new SyncManager(_interop);
            

            _colorProcessingToolFactory = new QUARORIO.Tools.ToolFactory(_dbSystem);
           
            _spotColorCache = CPToolsPoolsFactory.CreateSpotColorCache();

            _exportImportEngine = exportImportEngine;
            // Only the object is created here; Init fills it with RipPropertiesDefaultsSetter
            // before calling _defaults.Init.
            _defaults.RipProperties = new Caching.JobElements.RipProperties();

            _defaultViewSettings = new DefaultViewSettings(_dbSystem.DBCommon);
                        
            _defaultRemoteCaliWizardSettings = new RemoteCaliWizardSettings(_dbSystem.DBCommon);
            
            _imagePlacement = new ImagePlacement(_noncachingDbInfo);
            _iJobFileWatcherSettings = new JobFileWatcherSettings();

            _backupRestoreEngine = backupRestoreEngine;
            _proofControlEvaluationObject = new ProofControlEvaluation();
            _proofControlLabelSettings = new ProofControlLabelSettings(_dbSystem.DBCommon);
            _proofControlReportSettings = new ProofControlReportSettings(_dbSystem.DBCommon);
            _proofControlOutputSettings = new ProofControlOutputSettings(_dbSystem.DBCommon);
            _proofControlledJobEvaluationActionSettings = new ProofControlledJobEvaluationActionSettings(_dbSystem.DBCommon);
            _proofControlSpotColorsAndOpenColorSettings = new ProofControlSpotColorsAndOpenColorSettings(_dbSystem.DBCommon );
            
            _defaults.ICCDefaults = new ICCDefaults();
            // Reads through the checked SystemDefaults getter, which succeeds because _defaults
            // was assigned above.
            _loggerTool = new CPLoggerTool(SystemDefaults, _pathTranslator);
            _environmentBackupSchedulerIntervals = new EnvironmentBackupSchedulerIntervals(_defaults,
                _dbSystem.DBCommon, _productInfo);
           
            // The email settings and proof job settings are only constructed here; Init calls
            // their Init methods after the pools and managers are running.
            _cp05EmailSettings = new CP05EmailSettings(SystemDB.DBCommon, _productInfo);
            _impositionProoferManager = new ImpositionProoferManager();

            _cp05ReceivingProofJobsSettings = new CP05ReceivingProofJobsSettings(SystemDB.DBCommon);
            _cp05SendingProofJobsSettings = new CP05SendingProofJobsSettings(SystemDB.DBCommon, _productInfo);
           
            // These four objects receive this system. Init later calls Init on the alert email and
            // gamut viewer settings.
            _systemAlertEmail = new SystemAlertEmail(this);
            _gamutViewerSettings = new GamutViewerSettings(this);
            _caliStatLogger = new CalibrationStatisticLogger(this);
            _caliStatMailer = new CPPrinterCalibrationStatisticsMail(this);
            
            // The update system is constructed here but stays idle until Init calls its Init and
            // StartUpdate.
            _updateSystem = new EntityUpdateSystem();
            _amazonService = new AmazonService(this);
            // Created here so the Revulytics getter works from now on; Init and CleanUp call it
            // through that getter.
            _revulytics = new Revulytics.Revulytics();
        }

        /// <summary>
        /// Thrown by CompleteProductInfoFirstCheck when EndFirstCheck reports failure. Init passes
        /// it to its caller without logging it.
        /// </summary>
        public class ProductInfoInitException : ApplicationException
        {
            public ProductInfoInitException()
            {
            }
        }

        /// <summary>
        /// Handed to the pools in Init as a delegate. A failed first check aborts whatever pool
        /// step invoked it.
        /// </summary>
        private void CompleteProductInfoFirstCheck(object sender, EventArgs e)
        {
            if (!_productInfo.EndFirstCheck())
            {
                throw new ProductInfoInitException();
            }
        }

        /// <summary>
        /// Stores the result of EndInit. A false result leaves ProductInfo throwing, which makes
        /// the serial number write near the end of Init fail.
        /// </summary>
        private void CompleteProductInfoInit(object sender, EventArgs e)
        {
            _initProductInfo = _productInfo.EndInit();
        }

        /// <summary>
        /// Initializes all subsystems in the current environment.
        /// </summary>
        ///<exception cref="QUARORIO.CP.CPSystem+ProductInfoInitException"></exception>
        public bool Init(bool printerPoolInit)
        {
            // Any exception other than ProductInfoInitException is logged and rethrown.
            // ProductInfoInitException goes to the caller unlogged, so callers must catch it to
            // tell a product info failure apart.
            try
            {              
                Trace.WriteLine("OperationProgress" + Locals.OperationProgress_InitPools);
                
                try
                {
                    // The cast requires DBCommon to implement IDbJobAccessManaged. Any failure
                    // other than InvalidOperationException reaches the outer handler.
                    PrinterClientSubsystemComposer.CreateActionPool(SystemDB.DBClientServer, (IDbJobAccessManaged)SystemDB.DBCommon);
                }
                catch (InvalidOperationException e)
                {
                    //pool already created. This can happen when init fails and later the user retries to init the system.
                }
             
                // Each Init call replaces the labels tool, so a retried Init starts with a fresh
                // one.
                _labelsTool = new LabelsTool();
                
                // The RipProperties created in the constructor get their default values before
                // _defaults.Init runs with this system.
                Caching.JobElements.RipPropertiesDefaultsSetter.SetDefaultValues(_defaults.RipProperties);
                _defaults.Init(this);
                
               // BeginInit must come before the pools are built, because the pools receive the two
               // delegates that finish the first check and the product info init.
               _productInfo.BeginInit(Settings.Default.LightVersion);

                // From here SystemPools stops throwing. The pools are then given the product info
                // delegates and initialized with the premature printer type initializer, which
                // runs the product info completion.
                _pools = new CPSystemPools(_interop);

                ((CPSystemPools)_pools).CompleteProductInfoFirstCheck = CompleteProductInfoFirstCheck;
                ((CPSystemPools)_pools).CompleteProductInfoInit = CompleteProductInfoInit;

                ((CPSystemPools)_pools).Init(this, printerPoolInit, _prematurePrinterTypePoolInitializer);

                // Keeps the returned handle so CleanUp can dispose the paper update started for
                // the printer type pool.
                _asyncPapersyncAction = PrinterTypePaperUpdateOnFirstStart.StartIfNeeded(SystemPools.PrinterTypePool,
                    SystemDB.Entities.DbInfo);

                // The printer action pool is created earlier in Init but only started here, once
                // the printer pool exists, with the updates collector it reports through.
                PrinterClientSubsystemComposer.StartActionPool(SystemPools.PrinterPool,
                    _updatesCollector);

                Trace.WriteLine("OperationProgress" + Locals.OperationProgress_InitSpotSets);
                // The spot set tool is built from the installation path, the pools' spot database
                // connector and the defaults. Its cache is then loaded from the spot color pool.
                _spotSetTool = CPToolsPoolsFactory.CreateSpotSetTool
                    (_dbSystem.GetInstalationPath(),
                    _pools.SpotDb3Connector,
                    _defaults);

                _spotSetTool.LoadCache(_pools.SpotColorPool);

                _smartHotfolderRuleSetApplier = CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(_dbSystem.DBCommon);
               
                // A failed start returns false at once. Steps already done stay in place; a
                // retried Init tolerates the existing action pool through the
                // InvalidOperationException handler above.
                if (!_asyncManager.Init(true, SystemDB.DBCommon).Succeeded)
                {
                    return false;
                }

                if (!_syncManager.Init(true, SystemDB.DBCommon).Succeeded)
                {
                    return false;
                }

                _cp05EmailSettings.Init();
                _cp05SendingProofJobsSettings.Init();
                _cp05ReceivingProofJobsSettings.Init();
                _systemAlertEmail.Init();

                // Both engines are optional constructor arguments and are initialized only when
                // present.
                if (_exportImportEngine != null)
                {
                    _exportImportEngine.Init(this);
                }
                if (_backupRestoreEngine != null)
                {
                    _backupRestoreEngine.Init(this);
                }

                // The field is assigned before Init runs, so SystemResourceManager returns this
                // object even when its Init fails and Init returns false.
                SystemResourceManager systemResourceManager = new SystemResourceManager();
                _systemResourceManager = systemResourceManager;
                if (!systemResourceManager.Init(_connectionString).Succeeded)
                {
                    return false;
                }

                _amazonService.Init();

                // Init must precede StartUpdate; DoUpdateScenario then reports whether the update
                // system found an update.
                _updateSystem.Init(this);
                _updateSystem.SystemUpdate.StartUpdate();

                // Removes application events older than the configured number of weeks; see
                // ClearOutDatedApplicationEvents.
                ClearOutDatedApplicationEvents();

                Revulytics.Init(this);

                _gamutViewerSettings.Init();

                // The checked ProductInfo getter throws here unless CompleteProductInfoInit ran
                // during pool init with a true EndInit. That exception is logged and rethrown by
                // the general handler.
                SystemPools.InfoTablePool.WriteInfo("VersionInfo", "SerialNo",
                    ProductInfo.UintSerNumber.ToString());
                
                Trace.WriteLine("OperationProgress" + Locals.OperationProgress_InitDefaults);

                CPLogging.Init(this);
            }
            catch (ProductInfoInitException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                throw;
            }
            // True is reached only when every step above succeeded; a failed start returns false
            // earlier.
            return true;
        }

        /// <summary>
        /// This will call by DB system to create new DB.
        /// </summary>
        public bool SystemCreatorNewDB(ref IDbGUI dbGUI, ref IDbCommon dbCommon)
        {
            // The incoming ref values are ignored and replaced with this system's database
            // objects, and the method always reports success.
            dbCommon = SystemDB.DBCommon;
            dbGUI = SystemDB.DBGUI;
            return true;
        }

        /// <summary>
        /// This will be called from the SystemCreatore from Framework
        /// </summary>
        /// <param name="sys"></param>
        /// <returns></returns>
        public IPreviewRequestor SystemCreatorPreviewRequestor(ICPSystem sys,
                                                               EventHandler<LayoutPreviewEventArgs> onChange,
                                                               IMainCache mainCache, string clientName,
                                                               bool fastAreaPreview)
        {
            // Builds a new requestor on each call from the passed system, which need not be this
            // instance.
            return new PreviewRequestor(sys, onChange, mainCache, clientName, fastAreaPreview);
        }

        #region Methods for multiplexer:
        /// <summary>
        /// This will be called from the multiplexer to activate ColorProof.
        /// </summary>
        public void ActivateColorProofSystem()
        {
            Logging.Trace("CPSystem", TraceLevels.Warning, "ActivateColorProofSystem");

            // The collector must implement IUpdatesCollectorManager; otherwise the as cast yields
            // null and the Start call throws.
            IUpdatesCollectorManager updateManager = _updatesCollector as IUpdatesCollectorManager;
            updateManager.Start();
            // The period is changed after Start. DeactivateColorProofSystem later stops the
            // collector.
            updateManager.ChangeUpdatesPeriod(300);

            // Database update triggers are resumed only when DBCommon supports them;
            // DeactivateColorProofSystem suspends them the same way.
            if (SystemDB.DBCommon is IDbTrigger)
            {
                ((IDbTrigger)SystemDB.DBCommon).ResumeDbUpdates();
            }

            // A failed status session login is logged and swallowed, so activation still
            // completes.
            try
            {
                _statusSession.LogIn();
            }
            catch (Exception exception)
            {
                Logging.Log(exception);
            }
        }

        /// <summary>
        /// This will called from the multiplexer to Deactivate ColorProof.
        /// </summary>
        public void DeactivateColorProofSystem()
        {
            Logging.Trace("CPSystem", TraceLevels.Warning, "DeactivateColorProofSystem");

            // The whole body sits in one try block: if stopping the collector throws, the trigger
            // suspension and the logout are skipped and only the exception is logged.
            try
            {
                (_updatesCollector as IUpdatesCollectorManager).Stop();

                if (SystemDB.DBCommon != null && SystemDB.DBCommon is IDbTrigger)
                {
                    ((IDbTrigger)SystemDB.DBCommon).SuspendDbUpdates();
                }

                _statusSession.LogOut();
            }
            catch (Exception exception)
            {
                Logging.Log(exception);
            }
        }
        #endregion

        /// <summary>
        /// Cleans up all subsystem if it is necessary.
        /// </summary>
        public void CleanUp()
        {
            // Nulling the update system after Close makes a second CleanUp skip this step. This
            // step and the progress tracker step are not wrapped, so their exceptions reach the
            // caller.
            if (_updateSystem != null)
            {
                _updateSystem.Close();
                _updateSystem = null;
            }

            if (_jobProgressTracker != null)
            {
                _jobProgressTracker.StopServer();
                _jobProgressTracker = null;
            }

            try
            {
                // Each later step has its own try block, so a failure is logged and the remaining
                // subsystems are still shut down in order.
                _asyncManager.ShutDown(true);
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                _syncManager.ShutDown(true);
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                // Shuts down the process-wide preview service instance, not an object owned by
                // this system.
                PreviewServiceSingleton.ServiceInstance.ShutDown();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                if (_asyncPapersyncAction != null)
                {
                    _asyncPapersyncAction.Dispose();
                    _asyncPapersyncAction = null;
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }
            
            try
            {
                if (_prematurePrinterTypePoolInitializer != null)
                {
                    _prematurePrinterTypePoolInitializer.Dispose();
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                if (_defaults != null)
                {
                    _defaults.CleanUp();
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                if (_productInfo != null)
                {
                    _productInfo.CleanUp();
                    // Clearing the flag makes ProductInfo throw again, so a new Init must complete
                    // product info once more.
                    _initProductInfo = false;
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                if (_exportImportEngine != null)
                {
                    _exportImportEngine.CleanUp();
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                // Runs before the printer pool and database clean-up because it reads the pools
                // and the database GUI interface. If Init never built the pools, the resulting
                // exception is logged.
                CleanUpUnreferencedContext();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                // Printers are disposed before the action pool is shut down. Both share one try
                // block, so a failure while disposing printers skips the action pool shutdown.
                CleanUpPrinterPool();
                ShutDownActionPool();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                // Tracking tables are cleaned through the database's maintenance interface before
                // the database object's own CleanUp runs.
                _dbSystem.Maintenance.CleanupTrackingTables();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                _dbSystem.CleanUp();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            try
            {
                // If Init never built the pools, this throws NullReferenceException, which is
                // logged like any other failure.
                _pools.PrinterPool.StopNetworkDiscoveryService();
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }
            
            try
            {
                // The interop object is disposed only if it implements IDisposable. The Amazon
                // service reuses the same variable and is disposed when not null.
                var disposable = (_interop as IDisposable);
                if (disposable != null)
                    disposable.Dispose();

                disposable = _amazonService;
                if (disposable != null)
                    disposable.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            // Not wrapped in a try block, so a null Revulytics object or a failing StopTracking
            // call reaches the caller of CleanUp.
            Revulytics.StopTracking();
        }

        /// <summary>
        /// Also used by CleanUp after the printers are disposed; DisposeForTest calls the composer
        /// shutdown directly.
        /// </summary>
        public void ShutDownActionPool()
        {
            PrinterClientSubsystemComposer.Shutdown();
        }
       
        public void CleanUpUnreferencedContext()
        {
            // First collects every non-empty context ID whose job list is empty, then removes that
            // context's data. Example: context A has two jobs and context B none, so only B's
            // standard, spot colors, strips and label templates are deleted.
            var ContextIds = new List<Guid>();
            var JobIds = new List<Guid> ();
            
            // A null result skips the collection, leaving nothing to remove.
            var cs = _pools.StdPool.GetContextStandards(Guid.Empty);
            if (cs != null)
            {
                foreach (var c in cs)
                {
                    // Empty context IDs are never considered for removal.
                    if (c.ContextID != Guid.Empty)
                    {
                        JobIds.Clear();

                        _dbSystem.DBGUI.GetAllJobsByContextID(c.ContextID, out JobIds);
                        // Only a context with no jobs in the database counts as unreferenced.
                        if (JobIds.Count <= 0)
                            ContextIds.Add(c.ContextID);
                    }
                }
            }
            foreach (Guid contID in ContextIds)
            {
                // Each context has its own try block, so a failure is logged and the loop moves
                // on. Removals already done for the failing context are kept.
                try
                {
                    // The strip IDs are read before they are removed from the strip pool, so the
                    // matching strip files can still be deleted afterwards through the path
                    // translator.
                    _pools.StdPool.RemoveContextStandardByContextID(contID);

                    //remove spot colors
                    _pools.SpotColorPool.RemoveContextSpotColorsByContextID(contID);

                    //remove stirp ids
                    var stripsIDs = _pools.StripPool.GetStripIdsByContextId(contID);
                    _pools.StripPool.RemoveStripIdByContextId(contID);

                    if (stripsIDs != null &&  stripsIDs.Count > 0)
                    {
                        var stripTool = new ChartDataXML();
                        stripTool.DeleteStrips(stripsIDs, _pathTranslator);
                    }

                    //remove label templates
                    var labelTemplates = SystemDB.Entities.LabelTemplates.GetLabelTemplates(true);
                    // All label templates are fetched again for each unreferenced context, and
                    // every template whose ContextId matches is removed.
                    foreach (var template in labelTemplates)
                    {
                        if (template.ContextId == contID)
                        {
                            SystemDB.Entities.LabelTemplates.RemoveLabelTemplate(template.Id);
                        }
                    }                  
                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                }
            }
        }

        public void CleanUpPrinterPool()
        {
            // Returns when Init never created the pools. Otherwise each non-null printer is cast
            // to IDisposable and disposed; the cast throws InvalidCastException for a printer that
            // does not implement it.
            if (_pools == null) return;
            
            var printers = _pools.PrinterPool.GetAllPrinters();
            foreach (var printer in printers)
            {
                if (printer != null)
                {
                    ((IDisposable)printer).Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the subsystems for tests.
        /// </summary>
        public void DisposeForTest()
        {
            // Releases the printer action pool, the concrete resource manager and database test
            // resources, the premature printer type initializer and the DbUpdateLib singletons, so
            // a following test can build a new system.
            PrinterClientSubsystemComposer.Shutdown();

            if (_systemResourceManager != null)
            {
                (_systemResourceManager as SystemResourceManager).DisposeForTest();
            }

            if (_dbSystem != null)
            {
                (_dbSystem as CPSystemDB).DisposeForTest();
            }

            if(_prematurePrinterTypePoolInitializer != null)
            {
                _prematurePrinterTypePoolInitializer.Dispose();
            }

            DbUpdateLibFactory.ReleaseSingletonInstances_ForTest();
        }


        /**
         * using the HistoryCenterCleanupPeriodWeeks setting to 
         * clear out all the Application Events until today minus x weeks.
         */
        private void ClearOutDatedApplicationEvents()
        {
            // The cutoff is the current local time minus the setting in weeks times seven days.
            // Example: 4 weeks gives 28 days, so events older than now minus 28 days are cleared.
            // A setting of 0 puts the cutoff at now.
            var itemsOutDated = _defaults.HistoryCenterCleanupPeriodWeeks*7;

            DateTime prevDate = DateTime.Now.AddDays(-itemsOutDated);

            _dbSystem.Entities.ApplicationEvents.ClearEventsOlderThan(prevDate);

        }
    }
}
