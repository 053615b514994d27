/*
 * Central system object that exposes the application's subsystems as properties. These cover
 * workflow and hotfolder services, export and import, remote proofing settings, product info,
 * proof control settings, the database, pools, job and workflow managers, sync and async managers,
 * update notifications, color processing, spot colors, preview, RIP, logging and external
 * services. Only AdminMode and StartDbAutoRepair can be written. Init, ActivateColorProofSystem
 * and DeactivateColorProofSystem are the calls that act on the system as a whole.
 */
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.CaliWizard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.DefaultViewSettings;
using QUARORIO.CPTypes.QuarorioResult;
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
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow.Interfaces;
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.System
{
    public interface ICPSystem
    {
        IAutoCalibrationWizardSupport AutoCaliWizardSupport { get; }
        IImpositionProoferManager ImpositionProoferManager { get; }

        IEntityUpdate EntityUpdate { get; }
        IFileLoadServiceEnv FileLoadServiceEnv { get; }
        ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier { get; }

        IHfServiceSystem HfServiceSystem { get; }
        IWorkflowSystem WorkflowSystem { get; }

        #region Exive Import system

        IExportImportSystem ExportImportSystem { get; }
        IExportImportEngine ExportImportEngine { get; }

        #endregion

        IGamutViewerSettings GamutViewerSettings { get; }

        ISystemAlertEmail SystemAlertEmail { get; }

        #region RemoteProofing

        ICP05EmailSettings CP05EmailSettings { get; }

        ICP05ReceivingProofJobsSettings CP05ReceivingProofJobsSettings { get; }

        ICP05SendingProofJobsSettings CP05SendingProofJobsSettings { get; }

        #endregion

        IProductInfo ProductInfo { get; }

        /// <summary>
        /// Has the same type as ProductInfo but is a separate getter, so the two may return
        /// different objects; the name alone tells them apart.
        /// </summary>
        IProductInfo UninitializedProductInfo { get; }

        ICPSystemDefaults SystemDefaults { get; }

        IDefaultViewSettings DefaultViewSettings { get; }

        IRemoteCaliWizardSettings DefaultRemoteCaliWizardSettings { get; }

        /// <summary>
        /// The evaluation object and the five proof control settings groups each have their own
        /// property, so each group is changed through its own Update method.
        /// </summary>
        IProofControlEvaluation ProofControlEvaluationObject { get; }

        IProofControlOutputSettings ProofControlOutputSettings { get; }

        IProofControlLabelSettings ProofControlLabelSettings { get; }

        IProofControlReportSettings ProofControlReportSettings { get; }

        IProofControlledJobEvaluationActionSettings ProofControlledJobEvaluationActionSettings { get; }

        IProofControlSpotColorsAndOpenColorSettings ProofControlSpotColorsAndOpenColorSettings { get; }

        ImagePlacement.ImagePlacement ImagePlacement { get; }

        IJobFileWatcherSettings JobFileWatcherSettings { get; }

        ICPDatabase SystemDB { get; }

        ICPSystemPools SystemPools { get; }

        IJobManager JobManager { get; }

        IJobOpenColorService OpenColorService { get; }

        /* for Auto mode*/
        IAutoJobReassignPrinterManager AutoJobReassignPrinterManager { get; }

        /* for Manual mode*/
        IJobReassignPrinterManager JobReassignPrinterManager { get; }

        IJobTreeAccessor JobAccessor { get; }

        IWorkflowManager WorkflowManager { get; }

        IWorkflowAccessor WorkflowAccessor { get; }

        /// <summary>
        /// AsyncManager and SyncManager share the ISyncAsyncManager type; only the property that is
        /// read decides which object a caller gets.
        /// </summary>
        ISyncAsyncManager AsyncManager { get; }

        ISyncAsyncManager SyncManager { get; }

        /*
         * Exposes the global notification handling mechanism
         */
        ICPUpdatesCollector UpdatesCollector { get; }

        /* Manage all types of job progress*/
        IJobProgressTracker JobProgressTracker { get; }

        IPathTranslate PathTranslator { get; }

        IColorProcessingFactory ColorProcessingFactory { get; }

        ISpotSetTool SpotSetTool { get; }
        ISpotColorCache SpotColorCache { get; }

        IBackupRestoreEngine BackupRestoreEngine { get; }

        IInterop Interop { get; }

        IActiveJobPool ActiveJobPool { get; }

        IEnvironmentBackupSchedulerIntervals EnvironmentBackupSchedulerIntervals { get; }

        IAutoActionScheduler AutoActionScheduler { get; }

        IPreviewFactory PreviewFactory { get; }

        IRip Rip { get; }

        //Flag used to  determine on which window to perform validation on ControlTextBox
        bool AdminMode { get; set; }

        /// <summary>
        /// Read-only, unlike AdminMode just above.
        /// </summary>
        bool DoUpdateScenario { get; }

        ISystemResourceManager SystemResourceManager { get; }

        ICPPreview Preview { get; }

        ICalibrationStatisticLogger CaliStatLogger { get; }

        ICPPrinterCalibrationStatisticsMail CaliStatMailer { get; }
        ICPLoggerTool LoggerTool { get; }
        IJobFactory JobFactory { get; }

        /// <summary>
        /// One of the two flags here that callers can write.
        /// </summary>
        bool StartDbAutoRepair { get; set; }

        /// <summary>
        /// Allows clients to determine whether SpotColor Live Read is currently all enabled (i.e., supporte both at the software and hardware levels).
        /// </summary>
        bool SpotColorLiveRead { get; }

        ILabelsTool LabelsTool { get; }
        /// <summary>
        /// Takes both database interfaces by ref, so the method can replace the caller's references
        /// as well as returning a bool.
        /// </summary>
        bool SystemCreatorNewDB(ref QUARORIO.Db.IDbGUI dbGUI, ref QUARORIO.Db.IDbCommon dbCommon);

        /// <summary>
        /// Takes an ICPSystem as a parameter even though it is itself a member of ICPSystem, so a
        /// caller can pass a system other than the one it calls. The change handler receives layout
        /// preview event args from the caching controller.
        /// </summary>
        IPreviewRequestor SystemCreatorPreviewRequestor(ICPSystem sys,
            EventHandler<Caching.Controller.Preview.LayoutPreviewEventArgs> onChange,
            IMainCache mainCache,
            string clientName,
            bool fastAreaPreview);

        /// <summary>
        /// Takes a flag for initializing the printer pool and returns a bool.
        /// </summary>
        bool Init(bool printerPoolInit);

        /// <summary>
        /// Deactivation and activation take no arguments and return nothing, so callers get no
        /// status back from either.
        /// </summary>
        void DeactivateColorProofSystem();

        void ActivateColorProofSystem();

        IValidationSystem ValidationSystem { get; }

        IVisitorSystem VisitorSystem { get; }

        IRemoteService RemoteService { get; }

        IAmazonService AmazonService { get; }

        IRevulytics Revulytics { get; }
    }
}
