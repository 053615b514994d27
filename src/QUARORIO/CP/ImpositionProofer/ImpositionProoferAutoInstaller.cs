/*
 * Adds a new imposition proofer printer and connects it to the rest of the system. After Init
 * supplies the pools, the controller and the two management helpers, InstallImpositionProofer
 * checks through WMI that Windows has a printer. It then asks the printer pool for a new proofer,
 * numbers its name, binds it to the default or first Windows printer and that printer's first ICC
 * profile, and gives it a new paper size under the proofer paper type. Once the printer is saved,
 * a hotfolder and a workflow numbered like the printer are created, colour-managed and registered,
 * and the hotfolder is set to watching.
 */
namespace QUARORIO.CP.ImpositionProofer {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Management;
    using System.Threading;
    using global::BasicTools.Logging;
    using QUARORIO.BasicTools;
    using QUARORIO.BasicTypes.States;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CP.Controller;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
    using QUARORIO.CPTypes.PaperSettings;
    using QUARORIO.CPTypes.System;
    using QUARORIO.Evaluation;
    using QUARORIO.Interfaces.QuarorioResult;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Types;
    using QUARORIO.Win32.Wrappers;

    class ImpositionProoferAutoInstaller : ImpositionProoferInstallerBase {
        #region Fields

        /// <summary>
        /// Fallback paper size in inches, used by CreateNewPaperSize with InchUnit when the spooler
        /// can't supply a size.
        /// </summary>
        private const double A4Width  = 8.3;
        private const double A4Height = 11.7;

        IPaperPool     _paperPool;
        IHotfolderPool _hotfolderPool;
        IWorkflowPool  _workflowPool;

        IHotfolderController _hotfolderController;

        ImpositionProoferColorManagement _impositionProoferColorManagement;
        ImpositionProoferMediaSizeManagement _impositionProoferMediaSizeManagement;

        #endregion Fields

        /// <summary>
        /// Must run before InstallImpositionProofer, which throws if any of these is null. The
        /// printer pool goes into the field inherited from ImpositionProoferInstallerBase, which
        /// GetSortedImpositionPrinters also reads.
        /// </summary>
        public void Init(
            IPrinterPool printerPool,
            IHotfolderPool hotfolderPool,
            IWorkflowPool workflowPool,
            IHotfolderController hotfolderController,
            ImpositionProoferColorManagement impositionProoferColorManagement,
            IPaperPool paperPool,
            ImpositionProoferMediaSizeManagement impositionProoferMediaSizeManagement) {
            _paperPool = paperPool;

            _printerPool = printerPool;
            _hotfolderPool = hotfolderPool;
            _workflowPool = workflowPool;

            _hotfolderController = hotfolderController;

            _impositionProoferColorManagement = impositionProoferColorManagement;
            _impositionProoferMediaSizeManagement = impositionProoferMediaSizeManagement;
        }

        public void InstallImpositionProofer() {
            if (_printerPool == null ||
                _paperPool == null ||
                _hotfolderPool == null ||
                _workflowPool == null ||
                _hotfolderController == null ||
                _impositionProoferColorManagement == null ||
                _impositionProoferMediaSizeManagement == null) {
                throw new InvalidOperationException("Error - ImpositionProoferAutoInstaller not initialised");
            }

            // A failing WMI query is only logged and installation goes on. Only a query that
            // succeeds and reports zero printers stops it, and it stops with a warning rather than
            // an exception.
            try {
                if (GetWindowsSpoolerCount() == 0) {
                    Trace(
                        TraceLevels.Warning,
                        "No Windows spooler/printer found on system. Skip adding impostion proofer.");
                    return;
                }
            } catch (Exception ex) {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            PrinterBase impositionProofer = _printerPool.CreateNewPrinter(ImpositionProoferConstants.ImpositionProoferTypeId, true);

            if (impositionProofer == null) {
                throw new InvalidOperationException("Error - imposition Proofer not added");
            }

            // The name, spooler binding and paper size are all set before the printer is saved, so
            // UpdatePrinterPool stores a fully prepared proofer.
            InitNewImpositionProofer(impositionProofer);

            if (_printerPool.UpdatePrinterPool(impositionProofer).Succeeded) {
                Trace(TraceLevels.Verbose, "Imposition Proofer added");
            } else {
                throw new InvalidOperationException("Error - imposition Proofer not added");
            }

            // Runs only after the printer is in the pool, because the name numbering and the
            // colour set-up look the printer up again by its ID.
            AddHotfolderAndWorkflow(impositionProofer.PrinterID);
        }

        /// <summary>
        /// The name must be set before CreateNewPaperSize, which builds the paper name from it. If
        /// Windows reports no printer, the spooler stays empty and DefaultICC is left untouched.
        /// Otherwise the first ICC profile reported for that printer becomes the default.
        /// </summary>
        void InitNewImpositionProofer(PrinterBase impositionProofer) {
            impositionProofer.PrinterID = Guid.NewGuid();

            int firstAvailablePrinterOrderNumber = GetFirstAvailablePrinterOrderNumber();

            impositionProofer.PrinterName = String.Format(Resources.ImpositionProoferManager_PrinterName, firstAvailablePrinterOrderNumber);
            ((IPrinterSpoolerConnection)impositionProofer.CurrentConnection).Spooler = GetFirstOrDefaultPrinterName();

            if (String.IsNullOrEmpty(((IPrinterSpoolerConnection)impositionProofer.CurrentConnection).Spooler)) {
                Trace(TraceLevels.Verbose, "OS has no printers installed. Can not initialize Imposition Proofer.");
            } else {
                List<String> iccProfiles = Win32Gdi.GetProfilesForPrinter(((IPrinterSpoolerConnection)impositionProofer.CurrentConnection).Spooler);
                if (iccProfiles.Count > 0) {
                    ((IPrinterSpoolerConnection)impositionProofer.CurrentConnection).DefaultICC = iccProfiles[0];
                }
            }

            var newPaper = CreateNewPaperSize(impositionProofer);

            impositionProofer.Media.PaperSize = newPaper.ID;
            impositionProofer.Media.PaperType = ImpositionProoferConstants.ImpositionProoferPaperTypeId;
        }

        /// <summary>
        /// Returns one more than the number in the name of the last active proofer in sorted order.
        /// It returns 1 when there is no proofer or that name yields no number. Gaps left by
        /// removed proofers are not reused.
        /// </summary>
        int GetFirstAvailablePrinterOrderNumber() {
            int result = 1;

            List<PrinterBase> impositionPrinters = GetSortedImpositionPrinters();

            if (impositionPrinters == null || impositionPrinters.Count == 0) {
                return result;
            }

            PrinterBase lastPrinter = impositionPrinters[impositionPrinters.Count - 1];

            // The name pattern is formatted with a marker and split on it, which leaves only the
            // pattern's fixed text. For a pattern like 'Proofer-{0}' that text is 'Proofer-'.
            // Replace strips every occurrence of it from 'Proofer-3', which leaves '3', so the
            // method returns 4.
            string[] nameElements = String.Format(Resources.ImpositionProoferManager_PrinterName, "$$$").Split(new[] {
                "$$$"
            }, StringSplitOptions.RemoveEmptyEntries);
            var lastImpostionProoferName = lastPrinter.PrinterName;
            foreach (string nameElement in nameElements) {
                lastImpostionProoferName = lastImpostionProoferName.Replace(nameElement, "");
            }

            // TryParse sets result to 0 on failure, so the return of 1 below is the fallback.
            if (Int32.TryParse(lastImpostionProoferName, out result)) {
                return result + 1;
            }

            return 1;
        }

        /// <summary>
        /// Creates an A4 size in inches named after the printer, then lets the media size helper
        /// replace the width and height from the spooler through the ref parameter. The size is
        /// first added to the paper pool and then assigned to the proofer paper type. An empty
        /// string from each pool call means success; anything else throws.
        /// ImpositionProoferAutoUninstaller undoes these two steps in reverse order.
        /// </summary>
        PaperSizeSettings CreateNewPaperSize(PrinterBase impositionProofer) {
            var name = impositionProofer.PrinterName + " " + Resources.Dialogs_Image_Print_PaperSize;
            PaperSizeSettings paper = new PaperSizeSettings(Guid.NewGuid(), name, false, A4Width, A4Height, ImpositionProoferMediaSizeManagement.InchUnit);
            paper.UserDefined = true;

            if (!_impositionProoferMediaSizeManagement.UpdatePaperSizeWidthAndHeight(ref paper, ((IPrinterSpoolerConnection)impositionProofer.CurrentConnection).Spooler)) {
                Trace(TraceLevels.Verbose,
                      "Imposition proofer media size left with default - A4. Could not take size from spooler.");
            }

            Dictionary<Guid, PaperSizeSettings> paperSizeList = new Dictionary<Guid, PaperSizeSettings>();
            paperSizeList.Add(paper.ID, paper);

            if (!string.IsNullOrEmpty(_paperPool.UpdatePaperSizes(new List<Guid>(), paperSizeList))) {
                throw new InvalidOperationException("Unable to add imposition proofer media size.");
            }

            if (!string.IsNullOrEmpty(_paperPool.UpdatePaperSizesAssignment(ImpositionProoferConstants.ImpositionProoferPaperTypeId, new List<Guid>(), new List<Guid>(paperSizeList.Keys)))) {
                throw new InvalidOperationException("Unable to add imposition proofer media size.");
            }
            return paper;
        }

        /// <summary>
        /// Runs the Win32_Printer query twice. The first pass returns the printer marked as the
        /// Windows default, and the second falls back to the first printer listed. A Default value
        /// that isn't a bool counts as not default. With no printers the result is an empty string,
        /// which InitNewImpositionProofer treats as no spooler.
        /// </summary>
        static string GetFirstOrDefaultPrinterName() {
            var printerQuery = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");

            foreach (ManagementObject pr in printerQuery.Get()) {
                if ((pr["Default"] as bool?) == true) {
                    return pr["Name"] as string;
                }
            }

            foreach (var m in printerQuery.Get()) {
                return ((ManagementObject)m)["Name"] as string;
            }

            return string.Empty;
        }

        static int GetWindowsSpoolerCount() {
            var printerQuery = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            return printerQuery.Get().Count;
        }

        #region Hotfolder and workflow

        /// <summary>
        /// The hotfolder and workflow are built first and registered only when both exist. Colour
        /// management is applied before the workflow is saved. The registration order is hotfolder,
        /// Active state, workflow, then Watching, so the hotfolder starts watching only after a
        /// workflow pointing at it is in the pool.
        /// </summary>
        void AddHotfolderAndWorkflow(Guid printerId) {
            IHotfolder defaultImpositionProoferHotfolder = CreateDefaultHotfolder(printerId);
            IWorkflow defaultImpositionProoferWorkflow = CreateDefaultWorkflow(printerId, defaultImpositionProoferHotfolder);

            if (defaultImpositionProoferHotfolder != null && defaultImpositionProoferWorkflow != null) {
                SetImpositionProoferColorManagement(printerId, defaultImpositionProoferWorkflow);
                global::BasicTools.Logging.Logging.LogMessage(String.Format(
                    "ImpositionProoferAutoInstaller - installation start. HF Name: {0}, HF ID: {1}, WF Name: {2}, WF ID: {3}",
                    defaultImpositionProoferHotfolder.Name,
                    defaultImpositionProoferHotfolder.ID,
                    defaultImpositionProoferWorkflow.Name,
                    defaultImpositionProoferWorkflow.ID));

                _hotfolderPool.UpdateHotfolderPool(defaultImpositionProoferHotfolder);

                Thread.Sleep(10);
                _hotfolderPool.SetHotfolderState(defaultImpositionProoferHotfolder.ID, HotFolderState.Active, String.Empty);

                Thread.Sleep(10);
                _workflowPool.UpdateWorkflowPool(defaultImpositionProoferWorkflow);

                Thread.Sleep(10);
                _hotfolderPool.SetHotfolderState(defaultImpositionProoferHotfolder.ID, HotFolderState.Watching, String.Empty);
                global::BasicTools.Logging.Logging.LogMessage(String.Format(
                    "ImpositionProoferAutoInstaller - installation end. HF Name: {0}, HF ID: {1}, WF Name: {2}, WF ID: {3}",
                    defaultImpositionProoferHotfolder.Name,
                    defaultImpositionProoferHotfolder.ID,
                    defaultImpositionProoferWorkflow.Name,
                    defaultImpositionProoferWorkflow.ID));
            }
        }

        /// <summary>
        /// Starts from the controller's default hotfolder and gives it a new ID, the proofer type
        /// and a name made from the pattern and the next free number. Its folder is the suite's app
        /// data path plus that name with a trailing backslash, and it is created on disk if it is
        /// absent.
        /// </summary>
        IHotfolder CreateDefaultHotfolder(Guid printerId) {
            IHotfolder defaultImpositionProoferHotfolder = _hotfolderController.CreateDefaultHotfolder();
            defaultImpositionProoferHotfolder.ID = Guid.NewGuid();
            defaultImpositionProoferHotfolder.HotfolderType = HotfolderType.ImpositionProofer;

            var nameNumber = GetFirstAvailableHotfolderOrderNumber(printerId);

            var newName = String.Format(Resources.ImpositionProoferManager_PrinterName, nameNumber);
            defaultImpositionProoferHotfolder.Name = newName;

            var newPath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), (newName) + "\\");
            defaultImpositionProoferHotfolder.Path = newPath;

            if (!Directory.Exists(newPath)) {
                Directory.CreateDirectory(newPath);
            }

            return defaultImpositionProoferHotfolder;
        }

        /// <summary>
        /// Starts from the number after the first '-' in the printer's name and counts up while a
        /// hotfolder with that formatted name exists. With no '-', IndexOf gives -1, so the whole
        /// name is parsed. A failed parse sets the start to 0, not 1. Example: a name ending '-2',
        /// where a hotfolder named for 2 already exists, gives 3.
        /// </summary>
        int GetFirstAvailableHotfolderOrderNumber(Guid printerId) {
            int hotfolderOrderNumber = 1;

            var associatedPrinterName = _printerPool.GetPrinterName(printerId);
            var printerOrderNumberStartIndex = associatedPrinterName.IndexOf('-') + 1;
            int.TryParse(
                associatedPrinterName.Substring(
                    printerOrderNumberStartIndex,
                    associatedPrinterName.Length - (printerOrderNumberStartIndex)),
                out hotfolderOrderNumber);

            while (_hotfolderPool.GetHotfolder(String.Format(Resources.ImpositionProoferManager_PrinterName, hotfolderOrderNumber)) != null) {
                hotfolderOrderNumber++;
            }

            return hotfolderOrderNumber;
        }

        /// <summary>
        /// A null default workflow is returned unchanged, and AddHotfolderAndWorkflow then skips
        /// registration. Otherwise the workflow gets the next free workflow name and the new
        /// hotfolder's ID.
        /// </summary>
        IWorkflow CreateDefaultWorkflow(Guid printerId, IHotfolder defaultImpositionProoferHotfolder) {
            IWorkflow defaultImpositionProoferWorkflow = _workflowPool.GetImpositionProoferWorkflowFromDefaults(printerId);

            if (defaultImpositionProoferWorkflow != null) {
                int nameNumber = GetFirstAvailableWorkflowOrderNumber(printerId);
                string newName = String.Format(Resources.ImpositionProoferManager_PrinterName, nameNumber);

                defaultImpositionProoferWorkflow.Hotfolder = defaultImpositionProoferHotfolder.ID;
                defaultImpositionProoferWorkflow.Name = newName;
            }

            return defaultImpositionProoferWorkflow;
        }

        /// <summary>
        /// Uses the same numbering as GetFirstAvailableHotfolderOrderNumber but checks workflow
        /// names, so the two numbers can differ when only one of the names is taken.
        /// </summary>
        int GetFirstAvailableWorkflowOrderNumber(Guid printerId) {
            int workflowOrderNumber = 1;

            var associatedPrinterName = _printerPool.GetPrinterName(printerId);
            var printerOrderNumberStartIndex = associatedPrinterName.IndexOf('-') + 1;
            int.TryParse(
                associatedPrinterName.Substring(
                    printerOrderNumberStartIndex,
                    associatedPrinterName.Length - (printerOrderNumberStartIndex)),
                out workflowOrderNumber);

            while (_workflowPool.GetWorkflowByName(String.Format(Resources.ImpositionProoferManager_PrinterName, workflowOrderNumber)) != null) {
                workflowOrderNumber++;
            }

            return workflowOrderNumber;
        }

        /// <summary>
        /// Switches the workflow to a custom standard with no proof standard. For MX profiles it
        /// puts in the standard contone and ICC characterization files. Each printer entry then
        /// gets the proofer's paper type, the workflow's colour process, a custom calibration keyed
        /// by printer type, paper type and ID, the linear calibration file, the printer ICC profile
        /// and the printer's hardware, settings and job settings XML. The printer must already be
        /// in the pool, because GetPrinter and GetPrinterICCProfile look it up.
        /// </summary>
        void SetImpositionProoferColorManagement(Guid printerId, IWorkflow defaultImpositionProoferWorkflow) {
            defaultImpositionProoferWorkflow.ColorManagementSettings.ProofStandardID = Guid.Empty;
            defaultImpositionProoferWorkflow.ColorManagementSettings.ColorProcess.StandardName = Resources.Custom;

            if (defaultImpositionProoferWorkflow.ColorManagementSettings.ColorProcess.TypeOfProfile == ProfileType.MxProfile) {
                ((IMX)defaultImpositionProoferWorkflow.ColorManagementSettings.ColorProcess.UsedProfile).ContoneProfile =
                    _impositionProoferColorManagement.GetStandardContone();
                ((IMX)defaultImpositionProoferWorkflow.ColorManagementSettings.ColorProcess.UsedProfile).ICCCharacterizationProfile =
                    _impositionProoferColorManagement.GetStandardICCCharacterization();
            }

            // the scenario where there are multiple wf printer preferences should not occur when initially creating a workflow
            PrinterBase ip = _printerPool.GetPrinter(printerId);
            foreach (IWFPrinterProperties wfPrinterProperties in defaultImpositionProoferWorkflow.WFPrinterSettings.Values) {
                wfPrinterProperties.MediaID = ip.Media.PaperType;
                wfPrinterProperties.RelatedColorProcess = defaultImpositionProoferWorkflow.ColorManagementSettings.ColorProcess;
                wfPrinterProperties.CalibrationSet.SetCustomCalibration(ip.PrinterTypeID, ip.Media.PaperType, printerId);
                wfPrinterProperties.CalibrationSet.Calibration = _impositionProoferColorManagement.GetImpositionProoferCali();

                wfPrinterProperties.CalibrationSet.PrinterICC = _impositionProoferColorManagement.GetPrinterICCProfile(printerId);

                wfPrinterProperties.CalibrationSet.Hardware = ip.GetHardwareXml();
                wfPrinterProperties.CalibrationSet.Settings = ip.GetSettingsXml();
                wfPrinterProperties.CalibrationSet.PrinterAdvanced = ip.GetJobSettingsXml();
            }
        }

        #endregion
    }
}
