using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;

// ReSharper disable CheckNamespace
namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// Controller for the printer dialog. It works on a working copy (_printer) created from the
    /// original printer (_origPrinter) or from a printer type. While an existing printer is being
    /// edited, that printer is disabled in the pool.
    /// </summary>
    public class PrinterDialogController : DialogController, IPrinterDialogController
    {        
        #region Member

        /// <summary>
        /// Holds an instance printer base.
        /// </summary>
        PrinterBase _origPrinter;

        /// <summary>
        /// Identifies the printer whose queue status Reset restores. Guid.Empty means there is no
        /// status to restore.
        /// </summary>
        Guid _printerId;
        bool _isFromActivationDlg;
        bool _isNewPrinter;
        bool _isDuplicate;
        string _origPrinterName;
        string _origPrinterTypeName;
        /// <summary>
        /// Working copy edited by the dialog. It stays null until UpdatePrinterSettings or
        /// SetPrinterWithPrinterType assigns it.
        /// </summary>
        PrinterBase _printer;
        /// <summary>
        /// Status the edited printer had before the dialog disabled it. Reset writes this value
        /// back on cancel.
        /// </summary>
        QueueStatus _sourcePrinterStatus = QueueStatus.Enabled;
        bool _allowToSavePrinter = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of a PrinterDialogController.
        /// This class controlls the printerDialoge.
        /// </summary>
        /// <param name="factory">controllerFactory</param>
        /// <param name="dlgAccessLevel">dialog Access Level</param>
        public PrinterDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel)
            : base(factory, dlgAccessLevel, false)
        {
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Initialization of the dlgcontroller.
        /// </summary>
        /// <param name="iPrinterID">The IPrinterID of the desired printer.</param>
        public void Init(Guid iPrinterID, bool iIsNewPrinter)
        {
            _printerId = iIsNewPrinter ? Guid.Empty : iPrinterID;
            _isNewPrinter = iIsNewPrinter;
            // The pool may return null for an unknown ID. In that case no original printer is kept
            // and UpdatePrinterSettings creates a new printer from its type.
            PrinterBase selectedPrinter = Pools.PrinterPool.GetPrinter(iPrinterID);
            _printer = null;

            if (selectedPrinter != null)
            {
                _origPrinterTypeName = selectedPrinter.PrinterTypeName;
                _origPrinterName = selectedPrinter.PrinterName;

                _origPrinter = selectedPrinter;
                
				//perserve the state of the selected printer
                if (_isNewPrinter == false)
                {
                    // Keep the current status so a cancel can restore it after editing.
                    _sourcePrinterStatus = selectedPrinter.PrinterStatus;
                    // The printer is disabled so it is not used while its settings are open for
                    // editing. A read-only dialog does not change the printer status, and Reset
                    // also skips restoring it for Denied access.
                    if (DialogAccessLvl != DialogAccessLevel.Denied)
                    {
                        Pools.PrinterPool.SetPrinterStatus(selectedPrinter.PrinterID, (int)QueueStatus.Disabled, string.Empty); //deactivate because it might be edited
                    }
                }
            }
            IsActivationDlgParent                   = false;
            IsGeneralSettinsEnabled                 = true;
            SetBasicEnabled(selectedPrinter);
            IsGeneralSettingsConnectionEnabled      = true;
            IsGeneralSettingsMediaEnabled           = true;
            IsGeneralSettingsPrintToFileEnabled     = true;
            IsGeneralSettingsPrinterSettingsEnabled = true;
            IsAdvancedSettinsEnabled                = true;
            IsJobDefaultsEnabled                    = true;
        }

        /// <summary>
        /// Disables the basic general settings for the imposition proofer.
        /// </summary>
        /// <param name="sourcePrinter">the source printer.</param>
        void SetBasicEnabled(PrinterBase sourcePrinter)
        {
            // An imposition proofer printer gets its basic general settings locked. Every other
            // printer, including a null one, gets them enabled.
            if (sourcePrinter != null && sourcePrinter.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
            {
                IsGeneralSettingsBasicEnabled = false;
                return;
            }
            IsGeneralSettingsBasicEnabled = true;
        }

        /// <summary>
        /// Initialization of the dlgcontroller.
        /// </summary>
        /// <param name="sourcePrinter">the source printer.</param>
        public void Init(PrinterBase sourcePrinter, bool isNewPrinter)
        {
            // Same setup as the ID overload, but it starts from an already loaded printer instance
            // instead of looking it up in the pool.
            _printerId = isNewPrinter ? Guid.Empty : sourcePrinter.PrinterID;
            _isNewPrinter = isNewPrinter;
            _printer = null;

            if (sourcePrinter != null)
            {
                _origPrinterTypeName = sourcePrinter.PrinterTypeName;
                _origPrinterName = sourcePrinter.PrinterName;

                _origPrinter = sourcePrinter;
				
                //perserve the state of the selected printer
                if (_isNewPrinter == false)
                {
                    _sourcePrinterStatus = sourcePrinter.PrinterStatus;
                    if (DialogAccessLvl != DialogAccessLevel.Denied)
                    {
                        Pools.PrinterPool.SetPrinterStatus(sourcePrinter.PrinterID, (int)QueueStatus.Disabled, string.Empty); //deactivate because it might be edited
                    }
                }
            }
            IsActivationDlgParent                   = false;
            IsGeneralSettinsEnabled                 = true;
            SetBasicEnabled(sourcePrinter);
            IsGeneralSettingsConnectionEnabled      = true;
            IsGeneralSettingsMediaEnabled           = true;
            IsGeneralSettingsPrintToFileEnabled     = true;
            IsGeneralSettingsPrinterSettingsEnabled = true;
            IsAdvancedSettinsEnabled                = true;
            IsJobDefaultsEnabled                    = true;
        }
        #endregion
        #region Methodes

        #region IPrinterDialogController Member

        /// <summary>
        /// Represents element of the General tab (GeneralSettings) accessible from tabbed dialog
        /// </summary>
       public bool IsGeneralSettinsEnabled 
        { 
            get; set;
        }
        /// <summary>
        /// Represents element of the tab Advanced accessible from tabbed dialog
        /// </summary>
        public bool IsAdvancedSettinsEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents element of the tab Job Default accessible from tabbed dialog
        /// </summary>
        public bool IsJobDefaultsEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents element of the General tab in General Settings
        /// </summary>
        public bool IsGeneralSettingsBasicEnabled
        {
            get; set;
        }

        /// <summary>
        /// Represents element of the General tab in General Settings
        /// </summary>
        public bool IsGeneralSettingsConnectionEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents element of the General tab in General Settings
        /// </summary>
        public bool IsGeneralSettingsMediaEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents element of the General tab in General Settings
        /// </summary>
        public bool IsGeneralSettingsPrintToFileEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents element of the General tab in General Settings
        /// </summary>
        public bool IsGeneralSettingsPrinterSettingsEnabled
        {
            get; set;
        }
        /// <summary>
        /// Represents the checked state  of the "Auto detect device"
        /// </summary>      
        public bool IsGeneralSettingsAutoDetectMeasDeviceChecked
        {
            get
            {
                // Only job settings that implement the Epson base interface carry the auto-detect
                // flag. Any other job settings read as unchecked. _printer has to be set before
                // this is read.
                var autoDetect = _printer.CurrentJobSettings as QUARORIO.CPTypes.Printer.IInternalEpsonBaseJobSettings;
                return autoDetect != null && autoDetect.AutoDetectMeasureDevice;
            }
        }
        /// <summary>
        /// Represents that the dialog is opend as parent dialog of the opend ActivationDialog
        /// </summary>
        public bool IsActivationDlgParent
        {
            get; set;
        }
        /// <summary>
        /// Represents that the dialog should saved the printer
        /// </summary>
        public bool AllowToSavePrinter
        {
            get { return _allowToSavePrinter; }
            set { _allowToSavePrinter = value; }
        }            

        /// <summary>
        /// Represents that the printer which was loaded to the dialog is new.
        /// </summary>
        public bool IsNewPrinter
        {
            get
            {
                return _isNewPrinter;
            }
        }

        /// <summary>
        /// Represents that the printer which was loaded to the dialog is a duplicate.
        /// </summary>
        public bool IsDuplicate
        {
            get
            {
                return _isDuplicate;
            }
            set
            {
                _isDuplicate = value;
            }
        }
        /// <summary>
        /// The orginal printer name of the printer which is loaded to dialog.
        /// </summary>
        public string OrigPrinterName
        {
            get
            {
                return _origPrinterName;
            }
        }

        /// <summary>
        /// The orig printer type name of the printer which is loaded to dialog.
        /// </summary>
        public string PrinterTypeName
        {
            get
            {
                return _origPrinterTypeName;
            }
        }

        public string PrinterName
        {
            get
            {
                // Reads the working copy, which is null until a printer has been set up.
                return _printer.PrinterName;
            }
        }

        public PrinterBase Printer
        {
            get
            {
                return _printer;
            }
        }

        public bool IsPrinterTypeDefined
        {
            get
            {
                return _printer != null;
            }
        }

        public Guid PrinterTypeID
        {
            get
            {
                // Like the other Printer-based members below, this requires the working copy to
                // exist.
                return Printer.PrinterTypeID;
            }
        }

        public bool IsMediaManagementSupported
        {
            get
            {
                // Media management pages apply only to printer classes that implement
                // IPrinterMediaMgt.
                return Printer is IPrinterMediaMgt;
            }
        }

        public Guid PaperTypeID
        {
            get
            {
                return Printer.Media.PaperType;
            }
            set
            {
                Printer.Media.PaperType = value;
            }
        }

        public Guid PaperSizeID
        {
            get
            {
                return Printer.Media.PaperSize;
            }
            set
            {
                Printer.Media.PaperSize = value;
            }
        }

        public bool IsValid
        {
            get
            {
                // Without a working copy the dialog is invalid.
                if (Printer != null)
                    return Printer.Validate();

                return false;
            }
        }

        public IMediaSizeDialogController GetMediaSizeDialogController()
        {
            var dlg = Factory.GetMediaSize(Printer.Media.PaperType, DialogAccessLvl);
            return dlg;
        }

        public Dialogs.Media.IPaperProperties GetPaperProperties()
        {
            var dlg = Factory.GetPaperProperties(DialogAccessLvl, false);
            return dlg;
        }

        public IAdvancedMediaDialogController GetAdvancedMediaDialogController(Guid paperTypeID)
        {
            // Uses the new paper name only when the media has it switched on and the paper type
            // defines one. Otherwise the original paper name is used.
            var pType = Pools.PaperPool.GetPaperType(paperTypeID);
            var materialName = Printer.Media.NewPaperNameInUse && (!String.IsNullOrEmpty(pType.NewPaperName))
                               ? pType.NewPaperName
                               : pType.OrgPaperName;

            var dlg = Factory.GetAdvancedMedia(Printer.PrinterTypeID, paperTypeID, materialName, false, DialogAccessLvl);
            return dlg;
        }

        /// <summary>
        /// Save the printer correspondingly.
        /// </summary>
        public IQuarorioResult Save()
        {
            // When saving is switched off, success is reported without writing anything. The
            // printer status is also left unchanged in that case.
            if (!_allowToSavePrinter)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // The saved media must no longer be flagged as the activation dialog instance.
            Printer.Media.IsInstanceForActivationDlg = false;
            // Where "File Output Simulation" should never be changed
            if (Printer.EnableFileOutSimulation == true)
            {
                // A printer with file output simulation is stored as not needing calibration.
                Printer.CurrentPrintmodeConfigurationForCaliset.NeedsCalibration = false;
            }

            IQuarorioResult result;
            result = Pools.PrinterPool.UpdatePrinterPool(_printer);

            // If the pool update fails, the printer stays disabled and the failure is returned to
            // the caller.
            if (!result.Succeeded)
                return result;

            if (!IsNewPrinter && _printer != null)
            {
                // Re-enables an existing printer that Init disabled. The status saved in
                // _sourcePrinterStatus is not used here, so a successful save always leaves the
                // printer ready to print (Idle, the state Continue stores and Hold starts from).
                Pools.PrinterPool.SetPrinterStatus(_printer.PrinterID, (int)QueueStatus.Idle, string.Empty);   //Set printerstatus back to idle
            }

            return result;
        }

        public void UpdateImpositionProoferMediaSize()
        {
            // Only imposition proofer printers sync their media size with the spooler.
            if (Printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId)
                return;
            
            // Assumes the imposition proofer always has a spooler connection. Any other connection
            // type makes this cast throw.
            string spooler = ((PrinterSpoolerConnection) Printer.CurrentConnection).Spooler;

            PaperSizeSettings paperSize = CPSystem.SystemPools.PaperPool.GetPaperSizeSettings(Printer.Media.PaperSize);
            // The paper size is passed by ref. The pool is updated only when the manager reports
            // that it changed width or height.
            if (paperSize != null && CPSystem.ImpositionProoferManager.ImpositionProoferMediaSizeManagement.UpdatePaperSizeWidthAndHeight(ref paperSize, spooler))
            {
                //Add Updated PaperSizeSettings to dictionary for updations
                var dictionarPaperSizeSettings = new Dictionary<Guid, PaperSizeSettings>();
                dictionarPaperSizeSettings.Add(paperSize.ID, paperSize);
                // An empty first list and a single changed entry update just this one paper size.
                CPSystem.SystemPools.PaperPool.UpdatePaperSizes(new List<Guid>(), dictionarPaperSizeSettings);
            }
        }

        /// <summary>
        /// Reset the list of paper properties.
        /// </summary>
        /// <param name="addedPapers"></param>
        public void Reset(List<Guid> addedPapers)
        {
            //Remove new added papers
            for (int cnt = addedPapers.Count, n = 0; n < cnt; n++)
            {
                // Papers added during the dialog session are removed again on cancel.
                Pools.PaperPool.RemovePaper(addedPapers[n]);
            }
            if (_printerId != Guid.Empty && DialogAccessLvl != DialogAccessLevel.Denied)
            {
                // Restores the status the printer had before Init disabled it.
                Pools.PrinterPool.SetPrinterStatus(_printerId, (int)_sourcePrinterStatus, string.Empty);
            }
        }

        public void ResetJobSettings()
        {
            if (Printer == null)
                return;

            Printer.ResetJobSettings();
        }

        /// <summary>
        /// Used when a printer type is picked in the activation dialog. The given printer becomes
        /// the working copy, is treated as new, and the flag stops UpdatePrinterSettings from
        /// renaming it as a copy.
        /// </summary>
        public void SetPrinterWithPrinterType(PrinterBase printer)
        {
            _printer = printer;
            _isNewPrinter = true;
            _origPrinterTypeName = printer.PrinterTypeName;
            if (string.IsNullOrEmpty(_printer.PrinterName))
                GenerateInitialPrinterName(_printer);

            //Reset to unvalid paper type if necessary
            if (printer.Media.PaperType == Guid.Empty && _printer.Media.PaperType == Guid.Empty)
            {
                var val = _printer.Media.GetPaperType(null, null);
                // Takes the first paper type entry unless it is Guid.Empty. Otherwise it falls
                // back to the second entry, if there is one.
                if (val.Count > 0 && ((Guid)val[0].ItemValue) != Guid.Empty)
                    _printer.Media.PaperType = (Guid)val[0].ItemValue;
                else if (val.Count > 1) 
                    _printer.Media.PaperType = (Guid)val[1].ItemValue;
            }
            _isFromActivationDlg = true;
        }

        void GenerateInitialPrinterName(PrinterBase printer)
        {
            //set initial printer name -> printer_type_name + number counter if needed
            string printerName = printer.PrinterTypeName;
            // Appends a counter until the name is unused. The suffixes build on each other, so
            // with "T" and "T_1" taken the result is "T_1_2".
            var names = new List<string>(Pools.PrinterPool.GetNamesFromAllPrinter());
            int counter = 1;

            while(names.Exists(
                delegate(string r)
                {
                    return r == printerName;
                }))
            {
                printerName = printerName + "_" + counter;
                counter++;
            }
            printer.PrinterName = printerName;
        }

        /// <summary>
        /// Prepares the accessible elements of the dialog when it is shown from the database tab.
        /// </summary>
        public void PrepareDialogToShowFromDBTab()
        {
            IsActivationDlgParent = true;

            IsGeneralSettinsEnabled                 = true;
            // From the database tab, media, printer settings, advanced and job defaults are
            // locked. Basic settings still follow the imposition proofer rule.
            SetBasicEnabled(_printer);
            IsGeneralSettingsConnectionEnabled      = true;
            IsGeneralSettingsMediaEnabled           = false;
            IsGeneralSettingsPrintToFileEnabled     = true;
            IsGeneralSettingsPrinterSettingsEnabled = false;

            IsAdvancedSettinsEnabled                = false;
            IsJobDefaultsEnabled                    = false;
        }

        /// <summary>
        /// Set printer if.
        /// - printer is null
        /// - printer type is changed
        /// - is duplicate 
        /// - or don't has paper type.
        /// </summary>
        /// <param name="printerTypeName"></param>
        public void UpdatePrinterSettings(string printerTypeName)
        {
            // An empty type name leaves the working copy untouched.
            if (string.IsNullOrEmpty(printerTypeName)) return;

            if (_printer == null)
            {
                // Clone or Duplicate an existing printer.
                if (_origPrinter != null)
                {
                    // A duplicate is built with DuplicatePrinter. Otherwise the pool clones the
                    // original by ID, so edits do not touch the pooled instance until Save.
                    if (_isDuplicate)
                    {
                        _printer = Pools.PrinterPool.DuplicatePrinter(_origPrinter);
                    }
                    else
                    {
                        _printer = Pools.PrinterPool.ClonePrinter(_origPrinter.PrinterID);
                    }
                }
                else
                {
                    _printer = Pools.PrinterPool.CreateNewPrinter(printerTypeName, true);
                }
            }
            else if (_printer.PrinterTypeName != printerTypeName)
            {
                // Create new PrinterType. If type printer type is selectd.
                _printer = Pools.PrinterPool.CreateNewPrinter(printerTypeName, true);
            }

            // See if is new then assign a new name
            // But not if this is a printer selection from activation dialog. In that case it's
            // already a new printer.
            if (_origPrinter != null && _isNewPrinter && !_isFromActivationDlg)
            {
                _printer.PrinterID = Guid.NewGuid();
                _printer.PrinterName = CPHelper.GetCopyOfString(_origPrinterName, Localized.Resources.Properties.Resources.Main_CopyOfString);
            }

            //Set first paper if necessary
            if (_printer.Media.PaperType == Guid.Empty)
            {
                var val = _printer.Media.GetPaperType(null, null);
                if (val.Count > 0 && ((Guid)val[0].ItemValue) != Guid.Empty)
                    _printer.Media.PaperType = (Guid)val[0].ItemValue;
                else if (val.Count > 1)
                    _printer.Media.PaperType = (Guid)val[1].ItemValue;
            }

            // If the Printer doesn't have a connection, we use the first one of the list.
            if (_printer.CurrentConnection == null)
            {
                var liste = _printer.GetConnectionList();

                // Falls back to the first available connection. A null or empty list leaves the
                // connection unset.
                if (liste != null && liste.Count > 0)
                    _printer.CurrentConnection = liste[0];
            }
        }

        public bool IsPrinterNameUnique()
        {
            var list = Pools.PrinterPool.GetAllPrinters();
            foreach (var pr in list)
            {
                // Uniqueness is case-sensitive and ignores the printer's own entry, matched by ID.
                if (Printer.PrinterName.Equals(pr.PrinterName) && Printer.PrinterID != pr.PrinterID)
                    return false;

            }
            return true;
        }
        
        /// <summary>
        /// Returns a bool if all tests and calibrations should be skipped. Is a simulation.
        /// </summary>
        /// <returns></returns>
        public bool FileOutSimulationAvailable()
        {
            var enable = false;
            const string subkey = "SOFTWARE\\QUARORIO\\Common";

            // Any value other than "0" under the current user's key enables simulation. A missing
            // value defaults to "0".
            if (QUARORIO.Tools.Registry.RegTool.ReadRegistryStringCurrentUser(subkey, "Test", "0") != "0")
            {
                enable = true;
            }

            return enable;
        }

        /// <summary>
        /// Returns a bool if automatic fileUpload should be disabled
        /// </summary>
        public bool IsNoDataUpload()
        {
            const string subkey = "SOFTWARE\\QUARORIO\\Common";

            // Upload is off whenever the value is present and not "0".
            return QUARORIO.Tools.Registry.RegTool.ReadRegistryStringCurrentUser(subkey, "NoAutoDataUpload", "0") != "0";
        }

        public QUARORIOPropertyPage GetAdvancedSettingsPropertyPage()
        {
            if (Printer == null)
                return null;

            object[] objs = new object[] { Printer }; string[] visibles = new String[] { String.Empty }; string[] editables = null; string[] orders = new[] { "Advanced Paper" };
            // Which categories can be edited depends on the measurement device: without a device
            // only paper settings and calibration are editable. With a device, auto calibration is
            // added, and pre-linearization only if the model needs it.
            if (Printer.Model.PrinterTypeMeasDev != CP.CaliContainers.MeasurementDeviceType.None)
            {

                if (Printer.Model.PrinterTypeNeedsPreLinForCalibration != PreLinType.None)
                {
                    editables = new[] { "PaperPrinterSettings", "Calibration", "AutoCalibration", "PreLinearization" };
               }
                else
                {
                    editables = new[] { "PaperPrinterSettings", "Calibration", "AutoCalibration" };
                }
            }
            else
            {
                editables = new[] { "PaperPrinterSettings", "Calibration" };
            }

            // In admin mode the lists are passed as editables, visibles. Otherwise their order is
            // swapped, which changes how the page treats the listed categories.
            if (IsAdminMode)
                return new QUARORIOPropertyPage(objs, Localized.Resources.ResourceTypes.GetPrinterPropertiesRessourceType(), orders, false, editables, visibles);
            return new QUARORIOPropertyPage(objs, Localized.Resources.ResourceTypes.GetPrinterPropertiesRessourceType(), orders, false, visibles, editables);
        }

        public QUARORIOPropertyPage GetJobDefaultPropertyPage()
        {
            if (Printer == null)
                return null;

            string[] editables = new[] { "Processing" };
            string[] orders = new[] { "Advanced Paper" };
            object[] objs = new object[] { Printer }; string[] visibles = new String[] { String.Empty };
         
            // The same admin and non-admin argument swap as in the advanced page, here for the
            // Processing category.
            if (IsAdminMode)
                return new QUARORIOPropertyPage(objs, Localized.Resources.ResourceTypes.GetPrinterPropertiesRessourceType(), orders, false, editables, visibles);
            return new QUARORIOPropertyPage(objs, Localized.Resources.ResourceTypes.GetPrinterPropertiesRessourceType(), orders, false, visibles, editables);
        }
        #endregion

        #endregion


    }



}
