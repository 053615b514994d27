/*
 * Runs the final stage of the calibration set wizard as one linear sequence of steps. The steps
 * connect to OpenColor, create and calculate an output condition, publish it, find it through the
 * update search, install it, and then bind a copy of its initial calibration to the chosen
 * printer. Init must be called before Start or StartAsync. Each step first passes through
 * UpdateAndValidateSuccessStatus, which records the new status, honours a pending cancel request
 * and raises UpdateControl. The UI reads Status, StatusMessage, ProgressBarValue and the button
 * flags whenever that event fires. Any failure switches the status to Error through
 * UpdateErrorStatus, and StartCreation stops at the first step that returns its failure value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.Dialogs.CaliWizard.CaliCreationWizard;
using QUARORIO.Measurement;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Status of the create calibration set page.
    /// </summary>
    public enum CaliCreationWizardFinalizeStatus
    {
        Error,                      // Critical error occured, no chance to save the calibration data. 
        Canceled,                   // The create procedure is canceled by the user.
        Connecting,                 // Connecting to OpenColor
        CreateOutputCondition,      // Creating a new output condition on OpenColor.
        CalculateOutputCondition,   // Calculate the new created output condition (corrections).
        PublishOutputCondition,     // Publish the new output condition on the OpenColor server.
        DownloadOutputCondition,    // Download the new output condition from the OpenColor server to the local machine.
        InstallCalibrationSet,      // Install the calibration data (.zip).
        CreatePrinterCalibration,   // Create the printer calibration.
        Finished,                    // Finished.
    }


    /// <summary>
    /// This class is used in the create calibration set wizard step for creating a new calibration set.
    /// </summary>
    [global::BasicTools.Logging.Log("CCW")]
    public class CaliCreationWizardFinalize : TraceBase<CaliCreationWizardFinalize>, ICaliCreationWizardFinalize, ICaliCreationWizardBase
    {
        /// <summary>
        /// Entry point to OpenColor, the entity update service and the system pools used by every
        /// step.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Set by Cancel and consumed by the next UpdateAndValidateSuccessStatus call, which resets
        /// it to false after turning the status into Canceled.
        /// </summary>
        private bool _doCancel;
        /// <summary>
        /// When true, Connect uses SimulateConnect and DownloadOutputCondition searches a fixed
        /// placeholder source instead of the default OpenColor source.
        /// </summary>
        private bool _ignoreOpenColor;
        /// <summary>
        /// Receives the error text of CancelCreatingOutputCondition calls, which the code does not
        /// read.
        /// </summary>
        private string _notused;

        private Guid _printerID;
        private CalisetCreationSettings _settings;
        private IChart _chart;
        /// <summary>
        /// Both rule XML strings are taken from the CaliContainer in Init and copied unchanged into
        /// the creation parameters sent to OpenColor.
        /// </summary>
        private string _ruleXml;
        private string _customizedRuleXml;

        private CaliCreationWizardFinalizeStatus _status;
        private string _statusMessage;

        /// <summary>
        /// The three progress fields hold percentages reported by OpenColor or the file load
        /// service. ProgressBarValue scales each one into its own slice of the overall bar.
        /// </summary>
        private int _creationProgress;
        private int _downloadProgress;
        private int _installProgress;

        /// <summary>
        /// Raised after every status change, on whichever thread made the change. After StartAsync
        /// that is a thread-pool thread.
        /// </summary>
        public event EventHandler<EventArgs> UpdateControl;
        /// <summary>
        /// These private events have only this class's own handlers as subscribers. They are passed
        /// as progress callbacks to the file load service's search and install calls.
        /// </summary>
        private event EventHandler<DownloadProgressChangedEventArgs> SearchForUpdatesProgressChanged;
        private event EventHandler<DownloadProgressChangedEventArgs> InstallProgressChanged;

        /// <summary>
        /// Constructor of the CaliCreationWizardFinalize class.
        /// </summary>
        /// <param name="cpSystem">The currect CP system instance.</param>
        public CaliCreationWizardFinalize(ICPSystem cpSystem)
        {
            // Only stores the system reference and wires the progress handlers. No work starts
            // until Init and Start are called.
            _cpSystem = cpSystem;

            // Subscribe events
            SearchForUpdatesProgressChanged += CaliCreationWizardFinalize_SearchForUpdatesProgressChanged;
            InstallProgressChanged += CaliCreationWizardFinalize_InstallProgressChanged;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CaliCreationWizardFinalize()
        {
            // Unsubscribe events
            SearchForUpdatesProgressChanged -= CaliCreationWizardFinalize_SearchForUpdatesProgressChanged;
            InstallProgressChanged -= CaliCreationWizardFinalize_InstallProgressChanged;
        }

        /// <summary>
        /// Initializes this class with the necessary data.
        /// </summary>
        /// <param name="settings">The settings to use.</param>
        /// <param name="chart">The measured chart.</param>
        /// <param name="cc">The selected calibration rules.</param>
        /// <param name="printerID">The if of the printer to calibrate.</param>
        /// <param name="ignoreOpenColor">True to simulate the OpenColor connection.</param>
        public void Init(CalisetCreationSettings settings, IChart chart, CaliContainer cc,
            Guid printerID, bool ignoreOpenColor)
        {
            _chart = chart;
            _settings = settings;
            _printerID = printerID;
            _ignoreOpenColor = ignoreOpenColor;

            string ruleXml;
            string customRuleXml;
            cc.GetCalibrationRulesXml(out ruleXml, out customRuleXml);
            _ruleXml = ruleXml;
            _customizedRuleXml = customRuleXml;

            // Resets the visible state to Connecting and notifies the UI. If Cancel was called in
            // between, this call already consumes the flag and leaves the status at Canceled.
            UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.Connecting);
        }

        /// <summary>
        /// Create the calibration set in a new thread.
        /// </summary>
        public void StartAsync()
        {
            // The whole sequence runs on a thread-pool thread and this call returns at once.
            // Results arrive only through UpdateControl and the status properties.
            ThreadPool.QueueUserWorkItem(StartCreation);
        }

        /// <summary>
        /// Create the calibration set in the current thread.
        /// </summary>
        public void Start()
        {
            // Runs the same sequence synchronously, so the caller blocks until the run has
            // finished, failed or been canceled.
            StartCreation(null);
        }

        /// <summary>
        /// Returns the current status of the wizard step.
        /// </summary>
        public CaliCreationWizardFinalizeStatus Status
        {
            get { return _status; }
        }


        /// <summary>
        /// Returns a message for the finalization step.
        /// </summary>
        public string StatusMessage
        {
            get { return _statusMessage; }
        }


        /// <summary>
        /// Returns whether the cancel button is enabled depending on the current status.
        /// </summary>
        public bool IsCancelEnabled
        {
            get
            {
                // Cancel is offered only during the first three stages. After that, the output
                // condition is already being published or installed.
                switch (_status)
                {
                    case CaliCreationWizardFinalizeStatus.Connecting:
                    case CaliCreationWizardFinalizeStatus.CreateOutputCondition:
                    case CaliCreationWizardFinalizeStatus.CalculateOutputCondition:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Returns whether the back button should be enabled depending on the current status.
        /// </summary>
        public bool IsBackButtonEnabled
        {
            get
            {
                // Going back is possible only once the run has ended unsuccessfully.
                switch (_status)
                {
                    case CaliCreationWizardFinalizeStatus.Error:
                    case CaliCreationWizardFinalizeStatus.Canceled:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Returns whether the close button should be enabled depending on the current status.
        /// </summary>
        public bool IsCloseButtonEnabled
        {
            get
            {
                if (_status == CaliCreationWizardFinalizeStatus.Finished)
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// Returns the progress value of the status.
        /// </summary>
        public int ProgressBarValue
        {
            get
            {
                // Fixed stages map to fixed percentages, and the three long-running stages
                // interpolate inside their range. For example, a creation progress of 50 gives 20
                // + (int)(0.5 × 40) = 40, a download progress of 50 gives 70 + 10 = 80, and an
                // install progress of 50 gives 90 + (int)2.5 = 92.
                switch (_status)
                {
                    case CaliCreationWizardFinalizeStatus.Error:
                    case CaliCreationWizardFinalizeStatus.Canceled:
                    case CaliCreationWizardFinalizeStatus.Connecting:
                        return 0;
                    case CaliCreationWizardFinalizeStatus.CreateOutputCondition:
                        return 10;
                    case CaliCreationWizardFinalizeStatus.CalculateOutputCondition:
                        return 20 + (int)((_creationProgress / 100.0) * 40);
                    case CaliCreationWizardFinalizeStatus.PublishOutputCondition:
                        return 60;
                    case CaliCreationWizardFinalizeStatus.DownloadOutputCondition:
                        return 70 + (int)((_downloadProgress / 100.0) * 20);
                    case CaliCreationWizardFinalizeStatus.InstallCalibrationSet:
                        return 90 + (int)((_installProgress / 100.0) * 5);
                    case CaliCreationWizardFinalizeStatus.CreatePrinterCalibration:
                        return 95;
                    case CaliCreationWizardFinalizeStatus.Finished:
                        return 100;
                    default:
                        // Only reached for a status value outside the declared enum members,
                        // because every member has a case above.
                        throw new NotImplementedException();
                }
            }
        }


        /// <summary>
        /// Cancel the current action.
        /// </summary>
        public void Cancel()
        {
            // Cancel only raises a flag and is accepted during the first four stages, including
            // PublishOutputCondition, which the cancel button does not offer. The running step
            // notices the flag at its next status update. In other stages the call is ignored.
            switch (_status)
            {
                case CaliCreationWizardFinalizeStatus.Connecting:
                case CaliCreationWizardFinalizeStatus.CreateOutputCondition:
                case CaliCreationWizardFinalizeStatus.CalculateOutputCondition:
                case CaliCreationWizardFinalizeStatus.PublishOutputCondition:
                    _doCancel = true;
                    break;
            }
        }


        /// <summary>
        /// Connect to OpenColor.
        /// </summary>
        /// <returns>The OpenColorConnection or null.</returns>
        public IOpenColorConnection Connect()
        {
            // Returns null without connecting if a cancel was already pending.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.Connecting))
                return null;

            string error;

            // Connect to OpenColor
            IOpenColorConnection occ = null;

            // The out error and the returned connection are both checked below. A non-empty error
            // counts as failure even if a connection object came back.
            if (_ignoreOpenColor) occ = _cpSystem.OpenColorService.SimulateConnect(out error);
            else occ = _cpSystem.OpenColorService.Connect(out error);

            // If the connection is null but no error text was given, UpdateErrorStatus falls back
            // to the plain "Error" message for the Connecting stage.
            if (!string.IsNullOrEmpty(error) || occ == null)
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.Connecting, error);
                return null;
            }

            return occ;
        }

        private string ConvertToPrintModeID(PrinterCalisetBinding pcb)
        {
            // These two printer types always identify the print mode by its GUID. For any other
            // type, the numeric PrintMode is used, and the code falls back to the GUID only when
            // PrintMode is 0. For example, PrintMode 3 yields "3".
            if (pcb.Model.PrinterTypeID == new Guid("29694A1C-45B5-43D5-A812-C819C14773A8") ||
                pcb.Model.PrinterTypeID == new Guid("2A5A72CC-E011-4559-8FFF-3E74C5391221"))
            {
                return pcb.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid.ToString();
            }
            else
            {
                if (pcb.CurrentPrintmodeConfigurationForCaliset.PrintMode == 0)
                    return pcb.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid.ToString();
                else
                    return pcb.CurrentPrintmodeConfigurationForCaliset.PrintMode.ToString();
            }
        }

        private OutputConditionCreationData GetOutputConditionCreationData()
        {
            List<PrinterCalisetBinding> pcbs = new List<PrinterCalisetBinding>();

            // The printer's type decides which capabilities object is used. Only capabilities that
            // implement ICompatiblePrinterCalisetBindingProvider can expand the single binding
            // into several compatible bindings.
            Guid printerType = _cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(_printerID);

            object printerTypeCap = _cpSystem.SystemPools.PrinterTypePool.GetPrinterModelCapabilities(printerType);
            ICompatiblePrinterCalisetBindingProvider provider = printerTypeCap as ICompatiblePrinterCalisetBindingProvider;

            if (provider != null)
            {
                pcbs = provider.CreateCompatibleBindings(_settings.PrinterCalisetBinding, _cpSystem);
            }
            else
            {
                // Without such a provider, the creation data carries exactly one binding, the one
                // from the settings.
                pcbs.Add(_settings.PrinterCalisetBinding);
                Logging.Log($"The printer does not support accumulated cali binding.");
            }

            // Name, printer type and paper type come from the settings binding alone, even when
            // the provider returned several bindings. The printer type and paper type display
            // names are looked up separately from the pools.
            OutputConditionCreationData creationData = new OutputConditionCreationData()
            {
                Name = _settings.CalisetCreationProperties.OutputConditionName,
                Comment = _settings.CalisetCreationProperties.Comment,
                PrinterType = new OpenColorNamedXmlNode<Guid>(_settings.PrinterCalisetBinding.Model.PrinterTypeID),
                PaperType = new OpenColorNamedXmlNode<Guid>(_settings.PrinterCalisetBinding.Media.PaperType),
            };

            creationData.PrinterType.Name = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(_settings.PrinterCalisetBinding.Model.PrinterTypeID);
            creationData.PaperType.Name = _cpSystem.SystemPools.PaperPool.GetPaperTypeName(_settings.PrinterCalisetBinding.Media.PaperType);
            creationData.CreationParameters.CalibrationRulesXml = _ruleXml;
            creationData.CreationParameters.CustomCalibrationRulesXml = _customizedRuleXml;
            creationData.CreationParameters.CalibrationSetName = _settings.CalisetCreationProperties.Name;
            creationData.CreationParameters.CalibrationSetVersion = _settings.CalisetCreationProperties.Version;
            creationData.CreationParameters.PrinterCalisetBindingXmls =
                pcbs.Select(b => { return new PrinterCalisetBindingXml(b); }).ToArray();
            creationData.Measurment.SetDevice(_settings.CalisetCreationMeasurement.MeasureDevice.MeasurementProperties,
                                              _settings.CalisetCreationMeasurement.MeasureDevice.HasSWFilter);

            // Each binding contributes one print mode entry, named by its recommended prefix and
            // identified by ConvertToPrintModeID. The list is passed through Distinct before it is
            // stored.
            creationData.PrintModes = pcbs.ConvertAll(b => new OpenColorNamedXmlNode<string>()
            {
                Name = b.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix(),
                Value = ConvertToPrintModeID(b)
            }).Distinct().ToList();

            // Must follow SetDevice, because it stamps every chart page with the OpenColor device
            // name derived there before the pages are converted to CGATS.
            _chart.Pages.ForEach(p => { p.DeviceName = creationData.Measurment.OpenColorDevice; });

            // Create the measurement data as CGATS XML object.
            MeasurementDataWrapper measData = MeasurementDataConversion.GetMeasurementData(_chart.Pages);
            // The measured chart travels to OpenColor as CGATS text built from all chart pages.
            creationData.MeasuredCGATSData = measData.GetCGATS();

            return creationData;
        }


        /// <summary>
        /// Create the new output condition.
        /// </summary>
        /// <param name="occ">The connection the OpenColor.</param>
        /// <returns>The ID of the new output condition, or Guid.Empty.</returns>
        public Guid CreateOutputCondition(IOpenColorConnection occ)
        {
            // Returns Guid.Empty for a pending cancel before any data is built or sent, so nothing
            // has to be cleaned up on the server.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.CreateOutputCondition))
                return Guid.Empty;

            OutputConditionCreationData data = GetOutputConditionCreationData();

            string error;
            Guid outputConditionID = occ.CreateOutputCondition(data, out error);

            // An error text and an empty ID are both failures. Without a message, the empty-ID
            // case shows the OpenColor connection error resource.
            if (!string.IsNullOrEmpty(error))
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.CreateOutputCondition, error);
                return Guid.Empty;
            }
            else if (outputConditionID == Guid.Empty)
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.CreateOutputCondition);
                return Guid.Empty;
            }

            // Wait for the work to complete
            _creationProgress = 0;
            // Polls every 500 ms. The progress call writes straight into _creationProgress, so
            // ProgressBarValue follows the server calculation. The loop ends only when the
            // reported value is exactly 100.
            while (_creationProgress != 100)
            {
                if (!occ.GetOutputConditionProgress(outputConditionID, out _creationProgress, out error))
                {
                    UpdateErrorStatus(CaliCreationWizardFinalizeStatus.CalculateOutputCondition, error);
                    // The half-created output condition is canceled on the server before
                    // returning, so a failed run does not leave it behind.
                    occ.CancelCreatingOutputCondition(outputConditionID, out _notused);
                    return Guid.Empty;
                }
                // Each poll also refreshes the UI and checks for cancel. Any error text from the
                // progress call becomes the status message. A cancel aborts the server-side
                // creation before returning.
                if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.CalculateOutputCondition, error))
                {
                    occ.CancelCreatingOutputCondition(outputConditionID, out _notused);
                    return Guid.Empty;
                }
                // Holds the thread between polls. With StartAsync this is a pool thread, but with
                // Start it is the caller's thread.
                Thread.Sleep(500);
            }
            
            return outputConditionID;
        }


        /// <summary>
        /// Publish the output condition.
        /// </summary>
        /// <param name="occ">The connection the OpenColor.</param>
        /// <param name="id">The ID of the output condition.</param>
        /// <returns>True, if the output condition is published successfully.</returns>
        public bool PublishOutputCondition(IOpenColorConnection occ, Guid id)
        {
            // A cancel at this point still discards the calculated output condition on the server.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.PublishOutputCondition))
            {
                occ.CancelCreatingOutputCondition(id, out _notused);
                return false;
            }

            string error;
            // On a publish failure, the server-side condition is canceled before the error status
            // is set, so the UI's Error notification arrives after the cleanup call.
            if (!occ.PublishOutputCondition(id, out error))
            {
                occ.CancelCreatingOutputCondition(id, out _notused);
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.PublishOutputCondition, error);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Download the output condition.
        /// </summary>
        /// <param name="id">The id of the output condition.</param>
        /// <returns>the results as list, or null.</returns>
        public List<SelectUpdatesDialogItem> DownloadOutputCondition(Guid id)
        {
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.DownloadOutputCondition))
                return null;
            
            SearchForUpdateResult searchResult = null;

            // The search result is taken from the update search rather than by downloading the ID
            // directly. The new output condition is then picked out of the returned items below.
            if (_ignoreOpenColor)
            {
                searchResult = _cpSystem.EntityUpdate.FileLoadService.OpenColor.SearchForUpdates(
                    "http://test:8080", // Not used for simulate
                    SearchForUpdatesProgressChanged);
            }
            else
            {
                string openColorURL = _cpSystem.EntityUpdate.FileLoadService.OpenColor.GetDefaultSource();
                searchResult = _cpSystem.EntityUpdate.FileLoadService.OpenColor.SearchForUpdates(
                    openColorURL,
                    SearchForUpdatesProgressChanged);
            }

            // A search error ends the run as Error. A user cancel of the search returns null
            // without changing the status here, which is enough for StartCreation to stop.
            if (!string.IsNullOrEmpty(searchResult.ErrorMessage))
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.DownloadOutputCondition, searchResult.ErrorMessage);
                return null;
            }
            else if (searchResult.ActionResult == ActionResult.Cancel)
                return null;

            // Keeps only the entries whose EntityId matches the new output condition. If the
            // search returned nothing for that ID, the run ends with the generic OpenColor
            // connection error.
            List<SelectUpdatesDialogItem> selectedItems = searchResult.Items.FindAll(
                new Predicate<SelectUpdatesDialogItem>((i) => { return i.EntityId == id; }));

            if (selectedItems.Count == 0)
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.DownloadOutputCondition);
                return null;
            }

            return selectedItems;
        }


        /// <summary>
        /// Install the calibration set.
        /// </summary>
        /// <param name="items">All selected SelectUpdatesDialogItems.</param>
        /// <returns>True if the installation was successful, otherwise false.</returns>
        public bool InstallCalibrationSet(List<SelectUpdatesDialogItem> items)
        {
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.InstallCalibrationSet))
                return false;

            // Progress of the installation reaches the UI through InstallProgressChanged while
            // this call runs.
            string error = _cpSystem.EntityUpdate.FileLoadService.OpenColor.InstallUpdates(items, InstallProgressChanged);
            // A non-empty error text returned by the install sets Error and stops the run.
            if (!string.IsNullOrEmpty(error))
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.InstallCalibrationSet, error);
                return false;
            }
            // Re-checks for a cancel flag after installation and refreshes the UI, passing the
            // empty error text as the message.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.InstallCalibrationSet, error))
                return false;
            
            return true;
        }


        /// <summary>
        /// Create the printer calibration by setting the *.cali file of the calibration set to the printer calibration.
        /// </summary>
        /// <param name="items">All selected SelectUpdatesDialogItems.</param>
        /// <returns>True if the installation was successful, otherwise false.</returns>
        public bool CreatePrinterCalibration(List<SelectUpdatesDialogItem> items)
        {
            // The items are assumed non-empty here, since DownloadOutputCondition returns null
            // rather than an empty list.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.CreatePrinterCalibration))
                return false;

            // Now create the printer calibration.
            CaliContainer cc = _cpSystem.SystemPools.CaliContainers.Get(items[0].EntityId);
            // Uses the first detail's initial calibration file of the freshly installed container,
            // found through the first selected item's entity ID.
            string calisetCali = cc.Details[0].InitialCalibration;
            // Copy the initial calibration of the calibration set and assign the copy to the printer calibration.
            // The calibration date and the outdated flag are set manually.
            string newCali = Path.Combine(Path.GetDirectoryName(calisetCali), Path.GetFileNameWithoutExtension(calisetCali) + "_1" + Path.GetExtension(calisetCali));
            // The copy gets "_1" before the extension, for example "set.cali" becomes "set_1.cali"
            // in the same folder. File.Copy without the overwrite flag throws if that file already
            // exists, and StartCreation turns the exception into an Error status.
            File.Copy(calisetCali, newCali);
            // Only the printer calibration entries for the printer being calibrated are kept, and
            // the first of them is updated.
            List<PrinterCali> pcs = ((List<PrinterCali>)_cpSystem.SystemPools.PrinterCalibrationPool.Get(cc)).FindAll(pc => pc.Printer == _printerID);
            pcs[0].Calibration = newCali;
            pcs[0].LastCalibrationDate = DateTime.Now;
            pcs[0].CalibrationOutdated = false;

            // The modified entry is written back through the pool. A failed result ends the run
            // with the pool's user message.
            IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(pcs[0]);
            if (!result.Succeeded)
            {
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.CreatePrinterCalibration, result.UserMessage);
                return false;
            }

            // Reaching Finished enables the close button and sets the progress to 100. A cancel
            // flag still pending here turns the run into Canceled instead.
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.Finished))
                return false;
            return true;
        }


        /// <summary>
        /// Start the creation process..
        /// </summary>
        /// <param name="context">Not used.</param>
        private void StartCreation(Object context)
        {
            // Each step signals failure through its return value (null, Guid.Empty or false) after
            // it has already set the status, so the run simply stops at that point.
            try
            {
                IOpenColorConnection occ = Connect();
                if (occ == null)
                    return;

                Guid outputConditionID = CreateOutputCondition(occ);
                if (outputConditionID == Guid.Empty)
                    return;

                if (!PublishOutputCondition(occ, outputConditionID))
                    return;

                List<SelectUpdatesDialogItem> selectedUpdates = DownloadOutputCondition(outputConditionID);
                if (selectedUpdates == null)
                    return;

                if (!InstallCalibrationSet(selectedUpdates))
                    return;

                CreatePrinterCalibration(selectedUpdates);
            }
            catch(Exception e)
            {
                // Any exception from any step, including file and pool errors, ends the run as
                // Error with the exception text.
                UpdateErrorStatus(CaliCreationWizardFinalizeStatus.Error, e.Message);
            }
        }


        /// <summary>
        /// The single checkpoint used before and during every step. It traces the call, applies a
        /// pending cancel, publishes the status, and returns false when the resulting status is
        /// Canceled or Error.
        /// </summary>
        private bool UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus status, string message = "")
        {
            Trace(global::BasicTools.Logging.TraceLevels.Info, status.ToString() + " (" + _doCancel.ToString() + "): " + message);
            // A pending cancel replaces the requested status and clears the message so that the
            // resource text for Canceled is shown. The flag is cleared, so the cancel is acted on
            // once.
            if (_doCancel)
            {
                status = CaliCreationWizardFinalizeStatus.Canceled;
                message = string.Empty;
                _doCancel = false;
            }

            UpdateSuccessStatus(status, message);
            // The result is taken from the stored status after the update, not from the argument.
            return !((_status == CaliCreationWizardFinalizeStatus.Canceled) ||
                     (_status == CaliCreationWizardFinalizeStatus.Error));
        }


        /// <summary>
        /// Stores the status and message and notifies the UI. An empty message is replaced by the
        /// resource text for that status. For Finished, the message stays empty.
        /// </summary>
        private void UpdateSuccessStatus(CaliCreationWizardFinalizeStatus status, string message)
        {
            _statusMessage = message;
            _status = status;

            // A non-empty message, such as an error text passed during polling, is shown as given
            // and overrides the stage text.
            if (string.IsNullOrEmpty(_statusMessage))
            {
                switch (status)
                {
                    case CaliCreationWizardFinalizeStatus.Error:
                        _statusMessage = "Error";
                        break;
                    case CaliCreationWizardFinalizeStatus.Canceled:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_Canceled;
                        break;
                    case CaliCreationWizardFinalizeStatus.Connecting:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_Connecting;
                        break;
                    case CaliCreationWizardFinalizeStatus.CreateOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_CreateOC;
                        break;
                    case CaliCreationWizardFinalizeStatus.CalculateOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_CalculateOC;
                        break;
                    case CaliCreationWizardFinalizeStatus.PublishOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_PublishOC;
                        break;
                    case CaliCreationWizardFinalizeStatus.DownloadOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_DownloadOC;
                        break;
                    case CaliCreationWizardFinalizeStatus.InstallCalibrationSet:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_InstallOC;
                        break;
                    case CaliCreationWizardFinalizeStatus.CreatePrinterCalibration:
                        _statusMessage = Properties.Resources.CCW_FinalizeState_Calibrate;
                        break;
                    case CaliCreationWizardFinalizeStatus.Finished:
                        _statusMessage = "";
                        break;
                }
            }

            // Handlers run synchronously on the calling thread before this method returns.
            if (UpdateControl != null)
                UpdateControl(this, new EventArgs());
        }


        /// <summary>
        /// Always sets the status to Error. The passed status only selects the fallback message
        /// when no message text is given. For example, UpdateErrorStatus(CreateOutputCondition)
        /// with no message shows the OpenColor connection error resource, while the Connecting
        /// stage shows the plain "Error" text.
        /// </summary>
        private void UpdateErrorStatus(CaliCreationWizardFinalizeStatus status, string message = "")
        {
            Trace(global::BasicTools.Logging.TraceLevels.Error, status.ToString() + " " + message);
            _statusMessage = message;
            _status = CaliCreationWizardFinalizeStatus.Error;

            // The OpenColor stages share one connection error text, and the install and
            // calibration stages share one installation error text.
            if (string.IsNullOrEmpty(_statusMessage))
            {
                switch (status)
                {
                    case CaliCreationWizardFinalizeStatus.Error:
                    case CaliCreationWizardFinalizeStatus.Canceled:
                    case CaliCreationWizardFinalizeStatus.Connecting:
                        _statusMessage = "Error";
                        break;
                    case CaliCreationWizardFinalizeStatus.CreateOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_OpenColorConnection;
                        break;
                    case CaliCreationWizardFinalizeStatus.CalculateOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_OpenColorConnection;
                        break;
                    case CaliCreationWizardFinalizeStatus.PublishOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_OpenColorConnection;
                        break;
                    case CaliCreationWizardFinalizeStatus.DownloadOutputCondition:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_OpenColorConnection;
                        break;
                    case CaliCreationWizardFinalizeStatus.InstallCalibrationSet:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_InstallingCalibrationSet;
                        break;
                    case CaliCreationWizardFinalizeStatus.CreatePrinterCalibration:
                        _statusMessage = Properties.Resources.CCW_FinalizeError_InstallingCalibrationSet;
                        break;
                    case CaliCreationWizardFinalizeStatus.Finished:
                        _statusMessage = "";
                        break;
                }
            }

            if (UpdateControl != null)
                UpdateControl(this, new EventArgs());
        }


        /// <summary>
        /// Called by the update search with its percentage. Each report refreshes the UI through
        /// the status update. If that update returns false, the running OpenColor operation is told
        /// to cancel.
        /// </summary>
        private void CaliCreationWizardFinalize_SearchForUpdatesProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _downloadProgress = e.ProgressPercent;
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.DownloadOutputCondition))
                _cpSystem.EntityUpdate.FileLoadService.OpenColor.Cancel();
        }


        /// <summary>
        /// Same pattern for installation. The percentage feeds the 90–95 range of ProgressBarValue,
        /// and a false status result cancels the running OpenColor operation.
        /// </summary>
        private void CaliCreationWizardFinalize_InstallProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _installProgress = e.ProgressPercent;
            if (!UpdateAndValidateSuccessStatus(CaliCreationWizardFinalizeStatus.InstallCalibrationSet))
                _cpSystem.EntityUpdate.FileLoadService.OpenColor.Cancel();
        }
    }
}
