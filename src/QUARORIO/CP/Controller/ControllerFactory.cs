using System;
using System.Management;
using QUARORIO.CP.Dialogs.Media;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.AdminPassword;
using QUARORIO.CPTypes.Interfaces.Controller.Job;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.Interfaces.Controller;
using System.IO;
using QUARORIO.BasicTools;
using CPTools.Controller.AdminPassword;
using CPTools.Controller.Job;
using CPTools.Controller.LogsProcessing;
using QUARORIO.CPTypes.Interfaces.Controller.LogsProcessing;
using QUARORIO.CPTypes.Types;
using CPTools.Controller.Patterns;
using CPTools.Controller.PaperFeedAdjustment;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// This class provide access to all controllers
    /// </summary>
    public class ControllerFactory
    {
        /// <summary>
        /// Name of the folder under the user's temp path that the logs controller treats as the
        /// main logging directory.
        /// </summary>
        private const string MainLoggingDirectoryName = "QUARORIO_Temp";
        private const string SetupLoggingDirectoryName = "SetupLog";

        private ICPSystem _cpSystem;
        private IMenuController _menuController;

        public ControllerFactory(ICPSystem cpSystem)
        {
            // One menu controller is created per factory and shared through MenuController. Most
            // other properties build a new controller on every get.
            _menuController = new MenuController();
            _cpSystem = cpSystem;
        }

        public virtual IGeneralSettings Settings
        {
            get
            {
                // The base factory has no general settings and returns null, so callers must
                // handle null unless a derived factory overrides this.
                return null;
            }
        }

        public ICPSystem CPSystem
        {
            get { return _cpSystem;  }
        }

        public IMenuController MenuController
        {
            get { return _menuController; }
        }

        public IHotfolderController HotfolderContoller
        {
            // Every read of this property gives a new hotfolder controller, so state kept on one
            // instance is lost on the next access.
            get { return new HotfolderController(this); }
        }
        
        public MenuActionController MenuActionController
        {
            get { return new MenuActionController(this); }
        }

        public StandardDialogControllerFactory StandardDialog
        {
            get { return new StandardDialogControllerFactory(this); }
        }

        /// <summary>
        /// Get a printer controller
        /// </summary>
        /// <param name="printerOrig"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="isNew"></param>
        /// <returns></returns>
        public IPrinterDialogController GetPrinterController(Guid printerOrig, QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel, bool isNew)
        {
            PrinterDialogController printerDialogController = new PrinterDialogController(this, dlgAccessLevel);

            printerDialogController.Init(printerOrig, isNew);

            return printerDialogController;
        }

        /// <summary>
        /// Get a printer controller based on a printer
        /// </summary>
        /// <param name="printer"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="isNew"></param>
        /// <returns></returns>
        public IPrinterDialogController GetPrinterController(PrinterBase printer, QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel, bool isNew)
        {
            PrinterDialogController printerDialogController = new PrinterDialogController(this, dlgAccessLevel);
            printerDialogController.Init(printer, isNew);
            return printerDialogController;
        }

        /// <summary>
        /// get the printer type controller
        /// </summary>
        /// <returns></returns>
        public IPrinterTypeController GetPrinterTypeController()
        {
            return new PrinterTypeController(this);
        }

        /// <summary>
        /// Get the medai controller
        /// </summary>
        /// <returns></returns>
        public IMediaController GetMediaController()
        {
            return new MediaController(this);
        }

        /// <summary>
        /// Get a cali container controller
        /// </summary>
        /// <returns></returns>
        public ICaliContainerController GetCaliContainerController()
        {
            return new CaliContainerController(this);
        }

        /// <summary>
        /// Get a detail controller
        /// </summary>
        /// <returns></returns>
        public IDetailsController GetDetailsController()
        {
            return new DetailsController(this);
        }

        /// <summary>
        /// Get the SpotColorIteration controller
        /// </summary>
        /// <param name="selectedSpotColorDetailID"></param>
        /// <returns></returns>
        public ISpotColorIterationController GetSpotColorIteration(Guid selectedSpotColorDetailID)
        {
            SpotColorIteration.SpotColorIterationController spotColorIterationController = new SpotColorIteration.SpotColorIterationController(this);
            spotColorIterationController.Init(selectedSpotColorDetailID);
            return spotColorIterationController;
        }

        /// <summary>
        /// Get the UCP pattern controller
        /// </summary>
        /// <param name="patternId"></param>
        /// <returns></returns>
        public IPatternController GetPatternController(Guid patternId)
        {
            PatternController patternController = new PatternController(this);
            // An empty pattern id starts a new pattern. Any other id loads that existing pattern.
            if (patternId == Guid.Empty)
                patternController.Init();
            else
                patternController.Init(patternId);

            return patternController;
        }


        /// <summary>
        /// Get the paper properties controller
        /// </summary>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="showDeactivated"></param>
        /// <returns></returns>
        public Dialogs.Media.IPaperProperties GetPaperProperties(QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel, bool showDeactivated)
        {
            return new MediaSizeDialogController(this, dlgAccessLevel, showDeactivated);
        }

        /// <summary>
        /// Get the media size controller
        /// </summary>
        /// <param name="paperTypeId"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <returns></returns>
        public IMediaSizeDialogController GetMediaSize(Guid paperTypeId, QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel)
        {
            // Media size dialogs made here never show deactivated entries, because the flag is
            // fixed to false.
            MediaSizeDialogController mediaSizeDialogController = new MediaSizeDialogController(this, dlgAccessLevel, false);
            mediaSizeDialogController.Init(paperTypeId);
            return mediaSizeDialogController;
        }

        /// <summary>
        /// Get the media size controller
        /// </summary>
        /// <param name="dlgAccessLevel"></param>
        /// <returns></returns>
        public IMediaSizeDialogController GetMediaSize(QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel)
        {
            MediaSizeDialogController mediaSizeDialogController = new MediaSizeDialogController(this, dlgAccessLevel, false);
            // Initialising with Guid.Empty opens the dialog without a preselected paper type.
            mediaSizeDialogController.Init(Guid.Empty);
            return mediaSizeDialogController;
        }

        /// <summary>
        /// Get the advanced media controller
        /// </summary>
        /// <param name="printerTypeId"></param>
        /// <param name="paperTypeID"></param>
        /// <param name="origName"></param>
        /// <param name="isadvacedSettingsReadonly"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <returns></returns>
        public IAdvancedMediaDialogController GetAdvancedMedia(Guid printerTypeId, Guid paperTypeID, string origName, bool isadvacedSettingsReadonly, QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel)
        {
            AdvancedMediaPropertiesController advancedMediaPropertiesController = new AdvancedMediaPropertiesController(this, dlgAccessLevel, isadvacedSettingsReadonly);
            advancedMediaPropertiesController.Init(printerTypeId, paperTypeID, origName);
            return advancedMediaPropertiesController;
        }

        /// <summary>
        /// Get the Cali container controller
        /// </summary>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="showDeactivated"></param>
        /// <returns></returns>
        public ICaliContainerDialog CreateCaliContainerDialogController(QUARORIO.CPTypes.Enums.DialogAccessLevel dlgAccessLevel, bool showDeactivated)
        {
            return new CaliContainerDialogController(this, dlgAccessLevel, showDeactivated);
        }

        /// <summary>
        /// Get the job remove controller
        /// </summary>
        /// <returns></returns>
        public IJobRemoveController CreateJobRemoveController()
        {
            // The job removal controller gets its dependencies, including the RIP output folder,
            // at the moment it is built. Later changes to those defaults are not seen by an
            // instance that already exists.
            return new JobRemoveController(CPSystem.JobAccessor, CPSystem.SystemDB.DBGUI, CPSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder, CPSystem.PathTranslator, CPSystem.SystemPools.StripPool, CPSystem.SystemPools.SpotColorPool, CPSystem.SystemPools.StdPool, CPSystem.SystemDB.Entities.LabelTemplates);
        }

        /// <summary>
        /// Get the logs processing controller
        /// </summary>
        /// <returns></returns>
        public ILogsProcessingController CreateLogsProcessingController()
        {         
            IQuarorioAssemblyAbout quarorioAssemblyAbout = new QuarorioAssemblyAbout(CPSystem.Interop.CpuCapabilities, CPSystem.ProductInfo);
            // The main log folder is per user, inside the temp directory.
            string mainLoggingDirectoryPath = Path.Combine(Path.GetTempPath(), MainLoggingDirectoryName);
            // The default setup log folder sits under the suite's app data path. The lines below
            // replace it when a parent two levels up exists.
            string setupLoggingDirectoryPath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), SetupLoggingDirectoryName);
            // check if the setup is integrated with an application suite
            DirectoryInfo applicationSuitePath = Directory.GetParent(SoftwareSuiteEnvironment.GetAppDataPathForSuite());
            // Going up two levels from the suite app data path gives the folder where setup logs
            // are expected. If either level is missing, the app data default is kept.
            if (applicationSuitePath != null)
            {
                // get the application suite directory
                applicationSuitePath = Directory.GetParent(applicationSuitePath.FullName);
                if (applicationSuitePath != null)
                    setupLoggingDirectoryPath = Path.Combine(applicationSuitePath.FullName, SetupLoggingDirectoryName);
            }
            // check for the case when somebody logout
            string setupPublicLogDirectoryPath = Path.Combine("C:\\Users\\Public\\QUARORIO\\", SetupLoggingDirectoryName);
            // The compare is an ordinal, case-sensitive string match. Paths that differ only in
            // case or trailing separators are both listed.
            string[] setupLogDirectories = setupLoggingDirectoryPath.Equals(setupPublicLogDirectoryPath) ? new[] { setupLoggingDirectoryPath } :
                new[] { setupLoggingDirectoryPath, setupPublicLogDirectoryPath };

            return new LogsProcessingController(CPSystem.SystemDB.DBGUI, CPSystem.SystemPools.WorkflowPool,
                CPSystem.SystemPools.HotfolderPool, quarorioAssemblyAbout, mainLoggingDirectoryPath, setupLogDirectories);
        }

        /// <summary>
        /// Get the admin password controller
        /// </summary>
        /// <returns></returns>
        public IAdminPasswordController GetAdminPasswordController()
        {
            return new AdminPasswordController(_cpSystem.SystemDB.DBCommon);
        }

        /// <summary>
        /// Get the cali verification controller
        /// </summary>
        public ICaliVerificationController GetCaliVerificationContoller()
        {
            return new CaliVerificationContoller(this);
        }

        /// <summary>
        /// Get the paper fedd adjustment controller
        /// </summary>
        public IPaperFeedAdjustmentController GetPaperFeedAdjustmentController()
        {
            // Unlike most controllers here, this one gets the system object directly, not the
            // factory.
            return new PaperFeedAdjustmentController(_cpSystem);
        }

        /// <summary>
        /// Get the upload controller of the upload wizard
        /// </summary>
        public QUARORIO.CPTypes.Interfaces.Controller.Upload.IUploadControllerUI GetUploadController(QUARORIO.CPTypes.UploadContainerWizard.UploadContainerWizardModel model)
        {
            global::CPTools.Controller.Upload.UploadControllerUI uploadController = new global::CPTools.Controller.Upload.UploadControllerUI(this);
            uploadController.Init(model);
            return uploadController;
        }
    }

}
