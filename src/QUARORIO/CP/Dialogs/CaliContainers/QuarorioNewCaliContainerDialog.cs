/*
 * Drives the dialog that creates or edits a calibration set (CaliContainer), or shows an imported
 * one. Init must run after construction: it takes the controller's container, builds the general,
 * print settings, measurement and rules tab controls, runs the first checks and then wires their
 * ParamsChanged events. Each change event goes through StandardConfigurationChanged, which writes
 * the measurement rows back into the container with UpdateController and reruns
 * UpdateWarningDisplay. That method rebuilds the error observer's list, and UpdateErrorVisualiser
 * turns the list into the Save state and the color painted behind the error row. Toolbar and menu
 * items are shown, enabled and executed through string IDs handled by the controller's
 * MenuController.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls;
using QUARORIO.CP;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using ControlResources = QUARORIO.CPTools.Controls.Properties.Resources;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.UIErrorUpdater;
using CPTools.ProductInfo.Boundaries;
using BasicTools.Help;

namespace QUARORIO.CP.Dialogs.CaliContainers
{

    public partial class QuarorioNewCaliContainerDialog : QuarorioPersistentForm
    {
        #region Constants

        /// <summary>
        /// File extensions compared case-insensitively in UpdateWarningDisplay: the printer ICC
        /// must end in .icc or .icm, and a gamut file in .csc or .xcsc.
        /// </summary>
        private const string _iccFileExtension = ".icc";
        private const string _icmFileExtension = ".icm";
        private const string _cscFileExtension = ".csc";
        private const string _xcscFileExtension = ".xcsc";
        private const string _sixtyFive = "65";
        /// <summary>
        /// Character class that is matched anywhere in the trimmed container name. A single hit, as
        /// in "A:B" or "A/B", raises the forbidden-characters error.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = @"[<>:""/\\|?*]+";

        #endregion

        #region Private members

        /// <summary>
        /// Upper bound for the Version length. A 101-character version adds the too-long error,
        /// while exactly 100 characters passes.
        /// </summary>
        private const int VERSION_STRING_MAX_LENGTH = 100;
        /// <summary>
        /// Starts true and is set by Init. While it is true, DetailsChanged reads false whatever
        /// _detailsChanged holds.
        /// </summary>
        private Boolean _isNewCaliContainer = true;
        
        /// <summary>
        /// Source of the container, pools, menu controller and the duplicate and binding checks
        /// used throughout the dialog.
        /// </summary>
        private ICaliContainerDialog    _controller;
        /// <summary>
        /// _caliContainer is the controller's container until SaveCalibration replaces it with a
        /// copy for an existing set. _importedCaliContainer is non-null only in import mode, which
        /// switches Init to the reduced layout.
        /// </summary>
        private CaliContainer           _caliContainer, _importedCaliContainer;
        private Boolean                 _detailsChanged;
        private Dictionary<string, QuarorioWarningDescription> _descriptionsList;
        /// <summary>
        /// Tab pages built in Init and added in this order: general, print settings, measurement,
        /// rules.
        /// </summary>
        private ButtonTabPage _generalTabPage, _printSettingsTabPage,
            _measurementTabPage, _rulesTabPage;
        private QuarorioCaliContainerGeneralCtrl         _caliContainerGeneralCtrl;
        private QuarorioCaliContainerMeasurementCtrl     _caliContainerMeasurementCtrl;
        private QuarorioCaliContainerRuleCtrl            _caliContainerRuleCtrl;
        private QuarorioCaliContainerPrintSettingsCtrl   _caliContainerPrintSettingsCtrl;
        /// <summary>
        /// Import-mode view of the print settings. After Init exactly one of the two print-settings
        /// controls is set, chosen by whether an imported container was passed.
        /// </summary>
        private QuarorioCaliContainerPrintSettingsImportViewCtrl _caliContainerImportPrintSettingsCtrl;

        // Warnings displayed in error visualizer
        private QuarorioWarningDescription _noPrinterIccWarning;
        private QuarorioWarningDescription _wrongPrinterIccWarning;
        private QuarorioWarningDescription _noVersionWarning;
        private QuarorioWarningDescription _nameTooLongWarning;
        private QuarorioWarningDescription _noMeasurementWarning;
        private QuarorioWarningDescription _noInitialCaliWarning;
        private QuarorioWarningDescription _hasDuplicatesWarning;
        private QuarorioWarningDescription _duplicateMeasuringWarning;
        private QuarorioWarningDescription _noGamutWarning;
        /// <summary>
        /// Same text as _wrongPrinterIccWarning, but added when the printer profile fails the ICC
        /// and RGB content check, while the other is added for a wrong file extension.
        /// </summary>
        private QuarorioWarningDescription _wrongPrinterICC;
        private QuarorioWarningDescription _printerICCNotDefined;
        private QuarorioWarningDescription _isInvalidWarning;
        private QuarorioWarningDescription _profileCaliTypeDontMatchError;
        private QuarorioWarningDescription _caliRulesDoNotFitQUARORIORulesWarning;
        private QuarorioWarningDescription _wrongUnderCoatModeError;
        private QuarorioWarningDescription _hasDuplicateBindingsError;
        private QuarorioWarningDescription _bindingsLengthZeroError;
        private QuarorioWarningDescription _bindingsCaliTypeError;
        private QuarorioWarningDescription _caliContainerContainsUndefinedBindings;
        private QuarorioWarningDescription _caliNameIsNullOrEmptyError;
        private QuarorioWarningDescription _forbiddenCharactersInNameError;

        /// <summary>
        /// Profile reader shared by every check. Each GetProfileInfo call replaces OutParams, so
        /// code that runs after the detail loop sees the last profile read. Stays null when no
        /// wrapper factory is registered.
        /// </summary>
        private ProfileCOMInfo _profileInfo;

        /// <summary>
        /// Holds the current errors and warnings. It is created in Init and handed to
        /// calibrationErrorVisualizer, which displays its list.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;

        /// <summary>
        /// Group IDs registered with the MenuController. Their callbacks toggle the visibility of a
        /// whole toolbar group and its menu.
        /// </summary>
        private const string CALIBRATION_PRINT_SETTINGS = "CalibrationDialog.PrintSettings";
        private const string CALIBRATION_MEASUREMENT = "CalibrationDialog.Measurement";

        /// <summary>
        /// Per-item IDs. Each string is used to register the enabling callback, to push UI state
        /// and to execute the command.
        /// </summary>
        private const string ADD_CALIBRATION = "CalibrationDialog.PrintSettings.Add";
        private const string DELETE_CALIBRATION = "CalibrationDialog.PrintSettings.Delete";
        private const string DUPLICATE_CALIBRATION = "CalibrationDialog.PrintSettings.Duplicate";
        private const string SET_AS_REFERENCE_CALIBRATION = "CalibrationDialog.PrintSettings.SatAsReference";

        private const string ADD_MEASUREMENT = "CalibrationDialog.Measurement.Add";
        private const string DELETE_MEASUREMENT = "CalibrationDialog.Measurement.Delete";

        /// <summary>
        /// Color filled behind the error-visualizer row by tableLayoutPanel_CellPaint. It starts as
        /// the error color and is reset on each UpdateErrorVisualiser run.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        #endregion

        #region Properties

        /// <summary>
        /// For a new set this always reads false. For an existing set it returns the flag, which
        /// SaveCalibration sets to true after a successful validation, so the recalibration notice
        /// is shown.
        /// </summary>
        public Boolean DetailsChanged
        {
            get
            {
                if (_isNewCaliContainer)
                {
                    return false;
                }
                return _detailsChanged;
            }
            set
            {
                _detailsChanged = value;
            }
        }

        /// <summary>
        /// The calibration set as saved by the dialog (for an existing set a copy of its content);
        /// the caller stores it after OK.
        /// </summary>
        public CaliContainer CaliContainer
        {
            get { return _caliContainer; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the designer layout and recolors the menu headers and toolbar from the product
        /// palette. Save stays disabled until Init has built the controls. DialogResult starts as
        /// OK, and the cancel and close paths overwrite it with Cancel.
        /// </summary>
        public QuarorioNewCaliContainerDialog()
        {
            InitializeComponent();

            calibrationToolStripMenuItem.ForeColor = ProductPalette.Current
                .GetColor(ProductColors.ToolbarText);
            printSettingsToolStripMenuItem.ForeColor = ProductPalette.Current
                .GetColor(ProductColors.ToolbarText);
            measurementToolStripMenuItem.ForeColor = ProductPalette.Current
                .GetColor(ProductColors.ToolbarText);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current
                .GetColor(ProductColors.ToolbarText);
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.NavigationBar);

            saveToolStripButton.Enabled = false;
            saveToolStripMenuItem.Enabled = false;

            this.calibrationErrorVisualizer.TabStop = true;
            this.DialogResult = DialogResult.OK;             
        }

        /// <summary>
        /// Runs CleanUp at finalization as well. CleanUp nulls each control after disposing it, so
        /// a Dispose that already ran leaves nothing for this call to do.
        /// </summary>
        ~QuarorioNewCaliContainerDialog()
        {
            CleanUp();
        }

        /// <summary>
        /// Must be called once before the form is shown. isNewCaliContainer selects the title and
        /// whether the container is synced and its bindings refreshed at once. A non-null
        /// importedCaliContainer selects import mode, which hides the edit commands and skips all
        /// checks.
        /// </summary>
        public void Init(ICaliContainerDialog controller, CaliContainer importedCaliContainer, Boolean isNewCaliContainer)
        {
            _controller = controller;
            _isNewCaliContainer = isNewCaliContainer;
            _caliContainer = controller.Container;
            _importedCaliContainer = importedCaliContainer;
            _descriptionsList = new Dictionary<string, QuarorioWarningDescription>();
            Icon = controller.ProductIcon;
            
            // This handler decides which toolbar group is visible for the selected tab.
            btcMainTabControl.SelectedIndexChanged += btcMainTabControl_SelectedIndexChanged;

            // A new observer for each Init. UpdateWarningDisplay clears and refills it on every
            // run.
            this._errorObserver = new DbDialogsErrorObserver();
            calibrationErrorVisualizer.Init(this._errorObserver);

            // A new set gets the generic add title, and an existing set gets its name.
            // SetDialogTitle later follows name changes.
            if (_importedCaliContainer == null)
            {
                if (_isNewCaliContainer)
                {
                    Text = Resources.Dialogs_AddCaliSet_Title;
                }
                else
                {
                    Text = _caliContainer.Name;
                }
            }
            else
            {
                // Import mode leaves only Close. Save, cancel and help are hidden in both toolbar
                // and menu, the first separator goes, and the error row's height drops to 0, so
                // the visualizer is not shown.
                Text = string.Format(Resources.ColorProof_QuarorioNewCaliContainerDialog_ImportedCalibrationSet_DialogTitle, _importedCaliContainer.Name);

                cancelToolStripButton.Visible = cancelToolStripMenuItem.Visible = false;
                helpToolStripButton.Visible = helpToolStripMenuItem.Visible = false;
                saveToolStripButton.Visible = saveToolStripMenuItem.Visible = false;
                tableLayoutPanel.RowStyles[2].Height = 0;
                quarorioToolStripButtonSeparator1.Visible = false;
                closeImportCaliSetDlgToolStripButton.Visible = closeImportCaliSetDlgToolStripMenuItem.Visible = true;
            }


            // When no factory exists, _profileInfo stays null. StandardConfigurationChanged checks
            // for that before reading its MX information.
            if (CPTypes.WrapperFactorySingleton.Factory != null)
                _profileInfo = CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            _caliContainerGeneralCtrl = new QuarorioCaliContainerGeneralCtrl();
            // The general control gets the controller and the imported container, and supplies the
            // name and description read later.
            _caliContainerGeneralCtrl.Init(_controller, _importedCaliContainer, _isNewCaliContainer);

            _caliContainerGeneralCtrl.Dock = DockStyle.Fill;
            _generalTabPage = new ButtonTabPage("Dialogs_CaliContainer_Settings_PropertiesTabPage_ButtonCaption",
                Resources.Dialogs_CaliContainer_Settings_PropertiesTabPage_ButtonCaption,
                _caliContainerGeneralCtrl,
                ControlResources._0320_070612_tab_calisetdia_properties
            );
            btcMainTabControl.AddTabPage(_generalTabPage);

            // A new or existing set gets the editable print-settings control, which raises
            // ParamsChanged. Import mode gets a view built from the system, the current container
            // and the imported one, with no change event wired.
            if (_importedCaliContainer == null)
            {
                _caliContainerPrintSettingsCtrl = new QuarorioCaliContainerPrintSettingsCtrl();
                _caliContainerPrintSettingsCtrl.Init(_controller);
                _caliContainerPrintSettingsCtrl.Dock = DockStyle.Fill;
                _printSettingsTabPage = new ButtonTabPage("Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption",
                Resources.Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption,
                _caliContainerPrintSettingsCtrl,
                ControlResources.nav_44x44px_PrintSettings);
            }
            else
            {
                _caliContainerImportPrintSettingsCtrl = new QuarorioCaliContainerPrintSettingsImportViewCtrl();
                _caliContainerImportPrintSettingsCtrl.Init(_controller.CPSystem, _caliContainer, _importedCaliContainer);
                _caliContainerImportPrintSettingsCtrl.Dock = DockStyle.Fill;
                _printSettingsTabPage = new ButtonTabPage("Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption",
                    Resources.Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption,
                    _caliContainerImportPrintSettingsCtrl,
                    ControlResources.nav_44x44px_PrintSettings);
            }

            btcMainTabControl.AddTabPage(_printSettingsTabPage);

            _caliContainerMeasurementCtrl = new QuarorioCaliContainerMeasurementCtrl();
            // The measurement control supplies CaliDetails and DeviceComboSource, which
            // UpdateWarningDisplay and UpdateController read.
            _caliContainerMeasurementCtrl.Init(_caliContainer, _importedCaliContainer, _isNewCaliContainer, _controller);
            _caliContainerMeasurementCtrl.Dock = DockStyle.Fill;
            _measurementTabPage = new ButtonTabPage("Dialogs_CaliContainer_Settings_MeasurementTabPage_ButtonCaption",
                Resources.Dialogs_CaliContainer_Settings_MeasurementTabPage_ButtonCaption,
                _caliContainerMeasurementCtrl,
                ControlResources._0320_070612_tab_calisetdia_measurement
            );
            btcMainTabControl.AddTabPage(_measurementTabPage);

            _caliContainerRuleCtrl = new QuarorioCaliContainerRuleCtrl();
            _caliContainerRuleCtrl.Init(_controller, _importedCaliContainer, _isNewCaliContainer);
            _caliContainerRuleCtrl.Dock = DockStyle.Fill;
            _rulesTabPage = new ButtonTabPage("Dialogs_CaliContainer_Settings_RulesTabPage_ButtonCaption",
                Resources.Dialogs_CaliContainer_Settings_RulesTabPage_ButtonCaption,
                _caliContainerRuleCtrl,
                ControlResources._0320_070612_tab_proofstanddia_rules
            );

            btcMainTabControl.AddTabPage(_rulesTabPage);
            // The general page is selected first.
            btcMainTabControl.SetSelectedPage(_caliContainerGeneralCtrl);

            //enable control
            _caliContainerGeneralCtrl.Enabled = true;

            // Enabled before the first check. Outside import mode, UpdateWarningDisplay sets these
            // again right away from the error list.
            saveToolStripButton.Enabled = true;
            saveToolStripMenuItem.Enabled = true;

            //warnings and errors
            //Error - at least one initial calibration profile has to be set
            //Warning - PrinterICC contains wrong profile
            //Error - PrinterICC is obligatory

            if (_importedCaliContainer == null)
            {
                // Warnings are created only outside import mode. UpdateWarningDisplay returns
                // early while _noVersionWarning is null, so later change events in import mode
                // only clear the observer.
                CreateWarnings();

                //Observer
                UpdateWarningDisplay();
            }

            //controller
            if (_isNewCaliContainer)
            {
                // A new set is synced at once: its measurement rows are written into the container
                // and its bindings refreshed before any user change.
                UpdateController();
                _controller.UpdateBindings();
            }

            //Events
            _caliContainerGeneralCtrl.ParamsChanged += StandardConfigurationChanged;
            // The editable print-settings control exists only outside import mode. Its event is
            // routed through GeneralConfigurationChanged, which forwards to the same handler.
            if (_caliContainerPrintSettingsCtrl != null)
            {
                _caliContainerPrintSettingsCtrl.ParamsChanged += GeneralConfigurationChanged;
            }
            _caliContainerMeasurementCtrl.ParamsChanged += StandardConfigurationChanged;
            _caliContainerRuleCtrl.ParamsChanged += StandardConfigurationChanged;

            // Registered last, when every toolbar control the callbacks touch already exists.
            this.RegisterForUpdateUI();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Hands each ID and its callback to the MenuController: the two group callbacks through
        /// RegisterForUpdateUI and the six item callbacks through RegisterForUpdateUIInfo. They run
        /// when UpdateUI is called for the same ID.
        /// </summary>
        private void RegisterForUpdateUI()
        {
            this._controller.MenuController.RegisterForUpdateUI(CALIBRATION_PRINT_SETTINGS, this.UpdateToolBarPrintSettings);
            this._controller.MenuController.RegisterForUpdateUI(CALIBRATION_MEASUREMENT, this.UpdateToolBarMeasurement);

            this._controller.MenuController.RegisterForUpdateUIInfo(ADD_CALIBRATION, this.UpdateAddCalibration);
            this._controller.MenuController.RegisterForUpdateUIInfo(DELETE_CALIBRATION, this.UpdateDeleteCalibration);
            this._controller.MenuController.RegisterForUpdateUIInfo(DUPLICATE_CALIBRATION, this.UpdateDuplicateCalibration);
            this._controller.MenuController.RegisterForUpdateUIInfo(SET_AS_REFERENCE_CALIBRATION, this.UpdateSetAsReferenceCalibration);

            this._controller.MenuController.RegisterForUpdateUIInfo(ADD_MEASUREMENT, this.UpdateAddMeasurement);
            this._controller.MenuController.RegisterForUpdateUIInfo(DELETE_MEASUREMENT, this.UpdateDeleteMeasurement);
        }

        /// <summary>
        /// Shows or hides the four print-settings buttons, their menu and separator together. When
        /// shown, the same struct is forwarded to each item ID so that its enabling callback runs.
        /// When hidden, the items' Enabled states are left as they were.
        /// </summary>
        private void UpdateToolBarPrintSettings(UpdateUIStruct uiStruct)
        {
            this.addToolStripButton.Visible = uiStruct.Visible;
            this.deleteToolStripButton.Visible = uiStruct.Visible;
            this.duplicateToolStripButton.Visible = uiStruct.Visible;
            this.setAsReferenceToolStripButton.Visible = uiStruct.Visible;
            this.printSettingsToolStripMenuItem.Visible = uiStruct.Visible;
            this.quarorioToolStripButtonSeparator2.Visible = uiStruct.Visible;

            if (uiStruct.Visible)
            {
                this._controller.MenuController.UpdateUI(ADD_CALIBRATION, uiStruct);
                this._controller.MenuController.UpdateUI(DELETE_CALIBRATION, uiStruct);
                this._controller.MenuController.UpdateUI(DUPLICATE_CALIBRATION, uiStruct);
                this._controller.MenuController.UpdateUI(SET_AS_REFERENCE_CALIBRATION, uiStruct);
            }
        }

        /// <summary>
        /// Same pattern for the measurement group: visibility of the two buttons, the menu and the
        /// third separator, then the struct is forwarded to both item IDs while visible.
        /// </summary>
        private void UpdateToolBarMeasurement(UpdateUIStruct uiStruct)
        {
            this.addMeasurementToolStripButton.Visible = uiStruct.Visible;
            this.deleteMeasurementToolStripButton.Visible = uiStruct.Visible;
            this.measurementToolStripMenuItem.Visible = uiStruct.Visible;
            this.quarorioToolStripButtonSeparator3.Visible = uiStruct.Visible;

            if(uiStruct.Visible)
            {
                this._controller.MenuController.UpdateUI(ADD_MEASUREMENT, uiStruct);
                this._controller.MenuController.UpdateUI(DELETE_MEASUREMENT, uiStruct);
            }
        }

        /// <summary>
        /// Each item callback keeps a toolbar button and its menu entry in step, both taken from
        /// uiStruct.Enabled.
        /// </summary>
        private void UpdateAddCalibration(UpdateUIStruct uiStruct)
        {
            this.addToolStripButton.Enabled = uiStruct.Enabled;
            this.addCalibrationToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        private void UpdateDeleteCalibration(UpdateUIStruct uiStruct)
        {
            this.deleteToolStripButton.Enabled = uiStruct.Enabled;
            this.deleteCalibrationToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        private void UpdateDuplicateCalibration(UpdateUIStruct uiStruct)
        {
            this.duplicateToolStripButton.Enabled = uiStruct.Enabled;
            this.duplicateCalibrationToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        private void UpdateSetAsReferenceCalibration(UpdateUIStruct uiStruct)
        {
            this.setAsReferenceToolStripButton.Enabled = uiStruct.Enabled;
            this.setAsReferenceToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        private void UpdateAddMeasurement(UpdateUIStruct uiStruct)
        {
            this.addMeasurementToolStripButton.Enabled = uiStruct.Enabled;
            this.addMeasurementToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        private void UpdateDeleteMeasurement(UpdateUIStruct uiStruct)
        {
            this.deleteMeasurementToolStripButton.Enabled = uiStruct.Enabled;
            this.deleteMeasuremenToolStripMenuItem.Enabled = uiStruct.Enabled;
        }

        /// <summary>
        /// Unsubscribes and disposes the four editing tab controls. Each field is nulled, so later
        /// calls from Dispose or the finalizer skip what is already gone.
        /// </summary>
        private void CleanUp()
        {
            if (_caliContainerGeneralCtrl != null)
            {
                _caliContainerGeneralCtrl.ParamsChanged -= StandardConfigurationChanged;
                _caliContainerGeneralCtrl.Dispose();
                _caliContainerGeneralCtrl = null;
            }

            if (_caliContainerPrintSettingsCtrl != null)
            {
                _caliContainerPrintSettingsCtrl.ParamsChanged -= GeneralConfigurationChanged;
                _caliContainerPrintSettingsCtrl.Dispose();
                _caliContainerPrintSettingsCtrl = null;
            }

            if (_caliContainerMeasurementCtrl != null)
            {
                _caliContainerMeasurementCtrl.ParamsChanged -= StandardConfigurationChanged;
                _caliContainerMeasurementCtrl.Dispose();
                _caliContainerMeasurementCtrl = null;
            }

            if (_caliContainerRuleCtrl != null)
            {
                _caliContainerRuleCtrl.ParamsChanged -= StandardConfigurationChanged;
                _caliContainerRuleCtrl.Dispose();
                _caliContainerRuleCtrl = null;
            }
        }

        /// <summary>
        /// Builds the fixed descriptions once per Init. All are Error type except
        /// _printerICCNotDefined and the quality-rules warning, which are Warning type and so never
        /// disable Save. Several get their text rewritten or the object replaced in
        /// UpdateWarningDisplay.
        /// </summary>
        private void CreateWarnings()
        {
            _noPrinterIccWarning = new QuarorioWarningDescription();
            _noPrinterIccWarning.Description = Resources.Dialog_CaliContainer_NoPrinterIcc;
            _noPrinterIccWarning.TooltipText = Resources.Dialog_CaliContainer_NoPrinterIcc;
            _noPrinterIccWarning.Type = WarningType.Error;

            _wrongPrinterIccWarning = new QuarorioWarningDescription();
            _wrongPrinterIccWarning.Description = Resources.Dialog_CaliContainer_WrongPrinterIcc;
            _wrongPrinterIccWarning.TooltipText = Resources.Dialog_CaliContainer_WrongPrinterIcc;
            _wrongPrinterIccWarning.Type = WarningType.Error;

            _noVersionWarning = new QuarorioWarningDescription();
            _noVersionWarning.Description = Resources.Dialog_CaliContainer_NoNameTip;
            _noVersionWarning.TooltipText = Resources.Dialog_CaliContainer_NoNameTip;
            _noVersionWarning.Type = WarningType.Error;

            _nameTooLongWarning = new QuarorioWarningDescription();
            _nameTooLongWarning.Description = Resources.Dialog_CaliContainer_NameTooLongTip;
            _nameTooLongWarning.TooltipText = Resources.Dialog_CaliContainer_NameTooLongTip;
            _nameTooLongWarning.Type = WarningType.Error;

            _noMeasurementWarning = new QuarorioWarningDescription();
            _noMeasurementWarning.Description = Resources.Dialog_CaliContainer_NoMeasurementTip;
            _noMeasurementWarning.TooltipText = Resources.Dialog_CaliContainer_NoMeasurementTip;
            _noMeasurementWarning.Type = WarningType.Error;

            _isInvalidWarning = new QuarorioWarningDescription();
            _isInvalidWarning.Description = Resources.ErrMsg_Printer_InValidCalibrationFile;
            _isInvalidWarning.TooltipText = Resources.ErrMsg_Printer_InValidCalibrationFile;
            _isInvalidWarning.Type = WarningType.Error;

            _noInitialCaliWarning = new QuarorioWarningDescription();
            _noInitialCaliWarning.Description = Resources.Dialog_CaliContainer_NoInitialCaliTip;
            _noInitialCaliWarning.TooltipText = Resources.Dialog_CaliContainer_NoInitialCaliTip;
            _noInitialCaliWarning.Type = WarningType.Error;

            _hasDuplicatesWarning = new QuarorioWarningDescription();
            _hasDuplicatesWarning.Description = Resources.Dialogs_CaliContainer_HasDuplicates;
            _hasDuplicatesWarning.TooltipText = Resources.Dialogs_CaliContainer_HasDuplicates;
            _hasDuplicatesWarning.Type = WarningType.Error;

            _hasDuplicateBindingsError = new QuarorioWarningDescription();
            _hasDuplicateBindingsError.Description = ControlResources.ErrorDuplicateBindings;
            _hasDuplicateBindingsError.TooltipText = ControlResources.ErrorDuplicateBindings;
            _hasDuplicateBindingsError.Type = WarningType.Error;

            _bindingsLengthZeroError = new QuarorioWarningDescription();
            _bindingsLengthZeroError.Description = ControlResources.ErrorNoBindings;
            _bindingsLengthZeroError.TooltipText = ControlResources.ErrorNoBindings;
            _bindingsLengthZeroError.Type = WarningType.Error;

            _bindingsCaliTypeError = new QuarorioWarningDescription();
            _bindingsCaliTypeError.Description = Resources.Dialogs_CaliContainer_CaliTypeError;
            _bindingsCaliTypeError.TooltipText = Resources.Dialogs_CaliContainer_CaliTypeError;
            _bindingsCaliTypeError.Type = WarningType.Error;

            _caliContainerContainsUndefinedBindings = new QuarorioWarningDescription();
            _caliContainerContainsUndefinedBindings.Description = ControlResources.ErrorUndefinedBinding;
            _caliContainerContainsUndefinedBindings.TooltipText = ControlResources.ErrorUndefinedBinding;
            _caliContainerContainsUndefinedBindings.Type = WarningType.Error;

            _caliNameIsNullOrEmptyError = new QuarorioWarningDescription();
            _caliNameIsNullOrEmptyError.Description = ControlResources.CaliContainerIsNullOrEmpty;
            _caliNameIsNullOrEmptyError.TooltipText = ControlResources.CaliContainerIsNullOrEmpty;
            _caliNameIsNullOrEmptyError.Type = WarningType.Error;

            _duplicateMeasuringWarning = new QuarorioWarningDescription();
            _duplicateMeasuringWarning.Description = Resources.Dialog_CaliContainer_HasDuplicateCalieDetailsTip;
            _duplicateMeasuringWarning.TooltipText = Resources.Dialog_CaliContainer_HasDuplicateCalieDetailsTip;
            _duplicateMeasuringWarning.Type = WarningType.Error;

            _noGamutWarning = new QuarorioWarningDescription();
            _noGamutWarning.Description = Resources.Dialogs_CaliContainer_WrongGamutFile;
            _noGamutWarning.TooltipText = Resources.Dialogs_CaliContainer_WrongGamutFile;
            _noGamutWarning.Type = WarningType.Error;

            _wrongPrinterICC = new QuarorioWarningDescription();
            _wrongPrinterICC.Description = Resources.Dialog_CaliContainer_WrongPrinterIcc;
            _wrongPrinterICC.TooltipText = Resources.Dialog_CaliContainer_WrongPrinterIcc;
            _wrongPrinterICC.Type = WarningType.Error;

            _printerICCNotDefined = new QuarorioWarningDescription();
            _printerICCNotDefined.Description = Resources.Dialog_CaliContainer_PrinterICCNotDefined;
            _printerICCNotDefined.TooltipText = Resources.Dialog_CaliContainer_PrinterICCNotDefined;
            _printerICCNotDefined.Type = WarningType.Warning;

            // The tooltip starts empty. UpdateWarningDisplay fills it with the reason text
            // returned by HasQUARORIOQuality.
            _caliRulesDoNotFitQUARORIORulesWarning = new QuarorioWarningDescription();
            _caliRulesDoNotFitQUARORIORulesWarning.Description = Resources.QualityCriteria + " " + Resources.WrnMsg_CalibrationRulesChange;
            _caliRulesDoNotFitQUARORIORulesWarning.TooltipText = string.Empty;
            _caliRulesDoNotFitQUARORIORulesWarning.Type = WarningType.Warning;

            // Text is left unset here. It is formatted with the binding's calibration type when a
            // mismatch is reported.
            _profileCaliTypeDontMatchError = new QuarorioWarningDescription();
            _profileCaliTypeDontMatchError.Type = WarningType.Error;

            _wrongUnderCoatModeError = new QuarorioWarningDescription();
            _wrongUnderCoatModeError.Description = Resources.WrongUnderCoatModeForPrinterChoosenInkset;
            _wrongUnderCoatModeError.TooltipText = Resources.WrongUnderCoatModeForPrinterChoosenInkset;
            _wrongUnderCoatModeError.Type = WarningType.Error;

            _forbiddenCharactersInNameError = new QuarorioWarningDescription();
            _forbiddenCharactersInNameError.Description = Resources.Dialog_CaliContainer_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.TooltipText = Resources.Dialog_CaliContainer_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.Type = WarningType.Error;
        }

        /// <summary>
        /// Rebuilds the observer's whole list from the current container and control state, then
        /// recolors the error row and notifies listeners. Besides reporting, it writes
        /// _controller.CurrentCaliType during the detail loop and may add a spot color value to the
        /// under-coat rule, so it is not read-only.
        /// </summary>
        private void UpdateWarningDisplay()
        {
            // Cleared first so that nothing from the previous run survives. The early return below
            // therefore leaves an empty list.
            _errorObserver.CleanUp();

            // A null _noVersionWarning means CreateWarnings never ran, which is the import-mode
            // case.
            if (_caliContainer == null || _noVersionWarning == null)
                return;

            // An empty version adds only the missing-version error. The length check applies to
            // non-empty values.
            if (string.IsNullOrEmpty(_caliContainer.Version))
            {
                _errorObserver.AddError(_noVersionWarning);
            }
            else
            {
                if (_caliContainer.Version.Length > VERSION_STRING_MAX_LENGTH)
                {
                    _errorObserver.AddError(_nameTooLongWarning);
                }
            }

            //printer icc
            if (!string.IsNullOrEmpty(_caliContainer.PrinterICC))
            {
                // A path that is set but missing is an error. Only an existing file goes on to the
                // extension and content checks.
                if (!File.Exists(_caliContainer.PrinterICC))
                {
                    _errorObserver.AddError(_noPrinterIccWarning);
                }
                else
                {
                    string extension = Path.GetExtension(_caliContainer.PrinterICC);
                    // The extension check and the content check are independent. An RGB ICC
                    // profile named .txt adds only the wrong-extension entry, while a non-RGB .icc
                    // file adds only _wrongPrinterICC.
                    if ((string.Compare(extension, _iccFileExtension, true) != 0) &&
                        (string.Compare(extension, _icmFileExtension, true) != 0))
                    {
                        _errorObserver.AddError(_wrongPrinterIccWarning);
                    }

                    // Passes only when the file reads as an ICC profile whose color space is
                    // csRGB. A failed read, an MX profile, missing IccInfo or any other color
                    // space clears the flag.
                    bool profileCOMInfo = _profileInfo.GetProfileInfo(_caliContainer.PrinterICC);

                    if(profileCOMInfo)
                    {
                        if (_profileInfo.OutParams.TypeOfProfile == ProfileType.ICCProfile)
                        {
                            if (_profileInfo.OutParams.IccInfo != null)
                            {
                                if (_profileInfo.OutParams.IccInfo.CS != QUARORIO.CPTypes.Types.ColorSpace.csRGB)
                                {
                                    profileCOMInfo = false;
                                }
                            }
                            else
                            {
                                profileCOMInfo = false;
                            }
                        }
                        else
                        {
                            profileCOMInfo = false;
                        }
                    }

                    if(!profileCOMInfo)
                    {
                        _errorObserver.AddError(_wrongPrinterICC);
                    }
                }
            }
            else
            {
                // An empty printer ICC is only a Warning, so Save stays possible.
                _errorObserver.AddError(_printerICCNotDefined);
            }

            //measurement
            if (_caliContainerMeasurementCtrl.CaliDetails.Count == 0)
            {
                // A set with no measurement rows cannot be saved.
                _errorObserver.AddError(_noMeasurementWarning);
            }


            //CaliRules
            if(_controller.IsQuarorioCaliContainer && this._caliContainerRuleCtrl.RulesProperties != null)
            {
                // Runs only for QUARORIO sets with loaded rules. The description is reset each
                // time, and the tooltip carries the reason text from HasQUARORIOQuality.
                string errorDesc = string.Empty;
                if (!this._caliContainerRuleCtrl.RulesProperties.HasQUARORIOQuality(ref errorDesc))
                {
                    _caliRulesDoNotFitQUARORIORulesWarning.Description = Resources.QualityCriteria + " " + Resources.WrnMsg_CalibrationRulesChange;
                    _caliRulesDoNotFitQUARORIORulesWarning.TooltipText = errorDesc;
                    _errorObserver.AddError(_caliRulesDoNotFitQUARORIORulesWarning);
                }
            }


            //GMC File check
            List<string> emptyProfileList = new List<string>();
            List<string> invalidGamutList = new List<string>();
            bool hasDuplicateDetails = false;
            bool hasInvalidProfile = false;
            bool hasProfileTypeMismatch = false;
            bool hasWrongUnderCoatMode = false;
            string invalidProfile = string.Empty, profileCaliTypeMissmatch = string.Empty;

            if (_caliContainerMeasurementCtrl.CaliDetails.Count > 0)
            {
                // Groups the rows by ID and SoftwareFilter, and any group with more than one row
                // marks a duplicate. Two rows with ID 3 and the same filter count; the same ID
                // with different filters does not. The query runs only when Any is called.
                var duplicateDetailById = _caliContainerMeasurementCtrl.CaliDetails
                    .ToArray()
                    .GroupBy(x => new { x.ID, x.SoftwareFilter })
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key);

                foreach (var detail in _caliContainerMeasurementCtrl.CaliDetails)
                {
                    // Gives the same result on every pass. Because the list is non-empty, it is
                    // set on the first pass, before any continue or break.
                    hasDuplicateDetails = duplicateDetailById.Any();

                    // Empty, missing or non-MX initial calibrations are collected and the row is
                    // skipped. An empty path is collected too, so its message is formatted with an
                    // empty name.
                    if (String.IsNullOrEmpty(detail.InitialCalibration))
                    {
                        emptyProfileList.Add(detail.InitialCalibration);
                        continue;
                    }

                    if (!File.Exists(detail.InitialCalibration))
                    {
                        emptyProfileList.Add(detail.InitialCalibration);
                        continue;
                    }

                    if (!IccCheckType(detail.InitialCalibration))
                    {
                        emptyProfileList.Add(detail.InitialCalibration);
                        continue;
                    }

                    CaliType? profileCaliType;
                    CaliType? calieDetailCaliType;

                    // Stops the loop at the first type mismatch, after storing the profile's type
                    // on the controller. Rows after it are not checked for MX validity or gamut
                    // files.
                    if (!IsProfileAndBindingCaliTypeEqual(detail.InitialCalibration, out profileCaliType, out calieDetailCaliType))
                    {
                        // The label shown is that of the type the binding requires, and it stays
                        // empty when the profile type is unknown.
                        if (profileCaliType.HasValue)
                            profileCaliTypeMissmatch = QUARORIOLabelAttribute.GetLabelForEnumItem(calieDetailCaliType);

                        _controller.CurrentCaliType = profileCaliType;
                        hasProfileTypeMismatch = true;
                        break;
                    }

                    // After a clean loop, the controller's CurrentCaliType is the type returned
                    // for the last row checked.
                    _controller.CurrentCaliType = profileCaliType;

                    //Check MX
                    if (!CheckMxValidity(detail.InitialCalibration))
                    {
                        // An invalid MX calibration also ends the loop, and only that path is kept
                        // for the message.
                        hasInvalidProfile = true;
                        invalidProfile = detail.InitialCalibration;
                        break;
                    }

                    //Gamut file
                    if (!String.IsNullOrEmpty(detail.GamutFile))
                    {
                        // The gamut file is optional. When set, it must exist and end in .csc or
                        // .xcsc; otherwise its path is listed.
                        string gamutExtension = Path.GetExtension(detail.GamutFile);
                        if (!File.Exists(detail.GamutFile))
                        {
                            invalidGamutList.Add(detail.GamutFile);
                        }
                        else if ((string.Compare(gamutExtension, _cscFileExtension, true) != 0) &&
                            (string.Compare(gamutExtension, _xcscFileExtension, true) != 0))
                        {
                            invalidGamutList.Add(detail.GamutFile);
                        }
                    }
                }

            }


            // Wrong usage of UnderCoatForCalibration mode
            var processedPrinterPaper = new List<string>();

            // Only master bindings with both printer and paper set are checked. A single binding
            // whose channels don't support the rule's under-coat channels sets the flag.
            foreach (CaliContainer.Binding binding in _controller.Container.Bindings)
            {
                if (binding.PrinterType == Guid.Empty || binding.PaperType == Guid.Empty || !binding.IsMaster)
                    continue;

                // The key joins the two Guids with an underscore, so each printer and paper pair
                // is tested once even if several bindings share it.
                string printerPaper = binding.PrinterType + "_" + binding.PaperType; // to avoid re-straining on the same printer-paper combination

                if (!processedPrinterPaper.Contains(printerPaper))
                {
                    processedPrinterPaper.Add(printerPaper);
                    if (this._caliContainerRuleCtrl.UnderCoatForCalibration != null
                        && this._caliContainerRuleCtrl.UnderCoatForCalibration.Channels != null
                        && !binding.AreChannelsSupported(_controller.Pools.PrinterTypePool, this._caliContainerRuleCtrl.UnderCoatForCalibration.Channels))
                    {
                        hasWrongUnderCoatMode = true;
                    }
                }
            }

            if (hasWrongUnderCoatMode)
            {
                this._errorObserver.AddError(_wrongUnderCoatModeError);
            }

            // Duplicates
            if(hasDuplicateDetails)
            {
                this._errorObserver.AddError(_duplicateMeasuringWarning);
            }
            
            if(emptyProfileList.Count > 0)
            {
                // Each collected path gets a new description with its own text, replacing the
                // field's earlier object. Two missing profiles give two entries.
                foreach (string profile in emptyProfileList)
                {
                    string warningText = string.Format(Resources.Dialog_CaliContainer_NoInitialCaliTip, profile);

                    _noInitialCaliWarning = new QuarorioWarningDescription();
                    _noInitialCaliWarning.Type = WarningType.Error;
                    _noInitialCaliWarning.Description = warningText;
                    _noInitialCaliWarning.TooltipText = warningText;

                    _errorObserver.AddError(_noInitialCaliWarning);
                }
            }

            if (hasProfileTypeMismatch)
            {
                // The mismatch is reported once, for the first row that failed.
                string mismatchErrorMsg = string.Format(Resources.Dialog_CaliContainer_ProfileCaliTypeMismatch, profileCaliTypeMissmatch);
                _profileCaliTypeDontMatchError.Description = mismatchErrorMsg;
                _profileCaliTypeDontMatchError.TooltipText = mismatchErrorMsg;

                _errorObserver.AddError(_profileCaliTypeDontMatchError);
            }

            if (invalidGamutList.Count > 0)
            {
                // As with the profiles, each bad gamut path gets its own description object.
                foreach (string gamut in invalidGamutList)
                {
                    string warningText = string.Format(Resources.Dialogs_CaliContainer_WrongGamutFile, gamut);

                    _noGamutWarning = new QuarorioWarningDescription();
                    _noGamutWarning.Type = WarningType.Error;
                    _noGamutWarning.Description = warningText;
                    _noGamutWarning.TooltipText = warningText;

                    _errorObserver.AddError(_noGamutWarning);
                }
            }

            if(hasInvalidProfile)
            {
                // The message is formatted with the initial-calibration label and the one path
                // that stopped the loop.
                string warningText = string.Format(Resources.ErrMsg_Printer_InValidCalibrationFile, Resources.Dialog_CaliContainer_MeasurementInitialCali, invalidProfile);
                _isInvalidWarning.Description = warningText;
                _isInvalidWarning.TooltipText = warningText;
                _errorObserver.AddError(_isInvalidWarning);
            }

            //duplicates
            if (_controller.HasCaliContainerDuplicates())
            {
                // Duplicate sets and duplicate bindings are decided by the controller, not by this
                // dialog.
                _errorObserver.AddError(_hasDuplicatesWarning);
            }

            //bindings duplicates
            if (_controller.HasCaliContainerDuplicateBindings())
            {
                _errorObserver.AddError(_hasDuplicateBindingsError);
            }

            //bindings length
            if (_caliContainer.Bindings.Length < 1)
            {
                // A set with no bindings cannot be saved.
                _errorObserver.AddError(_bindingsLengthZeroError);
            }

            if (!_controller.IsBindingCaliTypeCorrect())
            {
                _errorObserver.AddError(_bindingsCaliTypeError);
            }

            // Reads the editable print-settings control. That control exists whenever this point
            // is reached, because import mode returns early above.
            if (IsCaliContainerContainsUndefinedBindings())
            {
                _errorObserver.AddError(_caliContainerContainsUndefinedBindings);
            }

            // The emptiness check uses the general control's name text, while the
            // forbidden-character test below reads the container's Name.
            if (String.IsNullOrEmpty(_caliContainerGeneralCtrl.CaliName))
            {
                _errorObserver.AddError(_caliNameIsNullOrEmptyError);
            }

            var forbiddenOrEmptyChecker = new Regex(FORBIDDEN_CHARACTERS_REGEX);
            if ((forbiddenOrEmptyChecker.IsMatch(_controller.Container.Name.Trim())))
            {
                _errorObserver.AddError(_forbiddenCharactersInNameError);
            }


            // underCoat=white
            if (  this._caliContainerRuleCtrl.UnderCoatForCalibration != null 
                && this._caliContainerRuleCtrl.UnderCoatForCalibration is IValidator<QUARORIO.Caching.Interfaces.IElement>)
            {
                // When the under-coat rule is its own validator and validation fails or reports
                // any result, the spot color value "devu::white" is added to the rule. This
                // changes the rule, not the error list, and happens on every run that fails.
                IList<IValidatorResult<QUARORIO.Caching.Interfaces.IElement>> errList = new List<IValidatorResult<QUARORIO.Caching.Interfaces.IElement>>();
                if (!(this._caliContainerRuleCtrl.UnderCoatForCalibration 
                        as IValidator<QUARORIO.Caching.Interfaces.IElement>).Validate(this._caliContainerRuleCtrl.UnderCoatForCalibration, ref errList).Succeeded
                    || errList.Count > 0)
                {
                    this._caliContainerRuleCtrl.UnderCoatForCalibration.AddSpotColorVal("devu::white");
                }
            }


            // The Save state and the color are derived from the finished list before listeners are
            // told it changed.
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Compares the calibration type required by the container's first binding with the type of
        /// the MX profile named by the first detail's initial calibration. Returns true when there
        /// is nothing to compare: no bindings, no required type, no details, an empty path, an
        /// unreadable profile, or no MX3, MX4 or MXC extension. Example: the binding requires ctMX4
        /// and the profile is IsMx3Ext, giving ctMX3, so the result is false. The first out
        /// parameter gets the profile's type.
        /// </summary>
        private Boolean IsProfileAndBindingCaliTypeEqual(string profile, out CaliType? requiredDetailCaliType, out CaliType? requiredBindingType)
        {
            requiredDetailCaliType = null;
            requiredBindingType = null;

            CaliContainer.Binding binding;

            if (_caliContainer.Bindings.Length == 0)
                return true;

            binding = _caliContainer.Bindings[0];
            requiredBindingType = binding.GetRequiredCalibrationType(_controller.Pools.PrinterTypePool);

            if (!requiredBindingType.HasValue)
                return true;

            if (_caliContainer.Details.Length == 0 || String.IsNullOrEmpty(_caliContainer.Details[0].InitialCalibration))
                return true;

            //Check MX
            if (!_profileInfo.GetProfileInfo(_caliContainer.Details[0].InitialCalibration))
                return true;
            
            if (_profileInfo.OutParams.MxInfo.IsMx3Ext)
            {
                requiredDetailCaliType = CaliType.ctMX3;
            }
            else if (_profileInfo.OutParams.MxInfo.IsMx4Ext)
            {
                requiredDetailCaliType = CaliType.ctMX4;
            }
            else if (_profileInfo.OutParams.MxInfo.IsMxCExt)
            {
                requiredDetailCaliType = CaliType.ctMXC;
            }
            else
            {
                return true;
            }

            return requiredDetailCaliType == requiredBindingType;
        }

        private Boolean IsCaliContainerContainsUndefinedBindings()
        {
            // True when the print-settings control reports undefined bindings. Valid only outside
            // import mode, where that control exists.
            return _caliContainerPrintSettingsCtrl.HaveUndefinedBindings;
        }

        /// <summary>
        /// Returns false only for a readable, valid MX profile whose MxInfo reports IsValidCali as
        /// false. An empty path, a failed read, or an invalid or non-MX profile all return true,
        /// and those cases are left to IccCheckType.
        /// </summary>
        private bool CheckMxValidity(string profile)
        {
            if (String.IsNullOrEmpty(profile))
                return true;

            if (!_profileInfo.GetProfileInfo(profile))
                return true;

            _profileInfo.OutParams.MakeProfileLicCheck = false;
            if (!_profileInfo.OutParams.IsValid)
                return true;

            if (_profileInfo.OutParams.TypeOfProfile != ProfileType.MxProfile)
                return true;

            if (!_profileInfo.OutParams.MxInfo.IsValidCali)
                return false;

            return true;
        }

        /// <summary>
        /// Returns true only when the path is set, the profile reads, OutParams.IsValid holds and
        /// the type is MxProfile. Anything else makes UpdateWarningDisplay list the path as a
        /// missing initial calibration.
        /// </summary>
        private bool IccCheckType(string profile)
        {
            if (String.IsNullOrEmpty(profile))
                return false;

            if (!_profileInfo.GetProfileInfo(profile))
                return false;

            _profileInfo.OutParams.MakeProfileLicCheck = false;
            if (!_profileInfo.OutParams.IsValid)
                return false;

            if (_profileInfo.OutParams.TypeOfProfile != ProfileType.MxProfile)
                return false;

            return true;
        }

        /// <summary>
        /// Keeps the previous title when the name is empty, so clearing the name leaves the last
        /// title showing.
        /// </summary>
        private void SetDialogTitle()
        {
            if (!string.IsNullOrEmpty(_caliContainer.Name))
            {
                Text = _caliContainer.Name;
            }
        }

        /// <summary>
        /// Writes the measurement rows and the description back into _caliContainer with FireEvents
        /// off. Each row is matched to a container detail by device type and UV filter. A match is
        /// updated only when its initial calibration or gamut file differs, no match adds a detail,
        /// and container details with no row are removed. Finally the rules are pushed and both
        /// controls get the container.
        /// </summary>
        private void UpdateController()
        {
            _caliContainer.Description = _caliContainerGeneralCtrl.Description;
            _caliContainer.FireEvents = false;
            List<string> currentMeasurement = new List<string>();

            foreach (CaliDetailsHelper helperDetail in _caliContainerMeasurementCtrl.CaliDetails)
            {
                // The row's ID indexes DeviceComboSource to find the device and UV filter shown in
                // that row.
                MeasurementGridItem item = (MeasurementGridItem)_caliContainerMeasurementCtrl.DeviceComboSource[helperDetail.ID];

                // The key is the device text followed by the UV text, built the same way as in the
                // removal pass, so the two passes agree on which details are kept.
                currentMeasurement.Add(item.Device.ToString() + item.UV.ToString());

                // Check if update or add
                bool exist = false;
                foreach (CaliContainerDetail detail in _caliContainer.Details)
                {
                    if (detail.Measurement.DeviceType == item.Device && detail.Measurement.UVFilter == item.UV)
                    {
                        // A row that differs only in SoftwareFilter leaves the detail as it is.
                        if (detail.InitialCalibration != helperDetail.InitialCalibration || detail.GamutFile != helperDetail.GamutFile)
                        {
                            _caliContainer.UpdateDetail(detail.ID, item.Device, item.UV,
                                helperDetail.InitialCalibration, helperDetail.GamutFile, helperDetail.SoftwareFilter);
                        }
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    _caliContainer.AddDetail(item.Device, item.UV, helperDetail.InitialCalibration, helperDetail.GamutFile, helperDetail.SoftwareFilter);
                }
            }

            //remove
            foreach (CaliContainerDetail detail in _caliContainer.Details)
            {
                // Any detail whose device and filter key was not produced by a row is removed from
                // the container.
                string detailKey = detail.Measurement.DeviceType.ToString() + detail.Measurement.UVFilter;

                if (!currentMeasurement.Contains(detailKey))
                {
                    _caliContainer.RemoveDetail(detail.ID);
                }
            }

            // FireEvents is left off here. SaveCalibration turns it back on after its own sync.
            _caliContainer.FireEvents = false;

            //rules
            _caliContainerRuleCtrl.UpdateController();

            //container
            _caliContainerGeneralCtrl.CaliContainer = _caliContainer;
            _caliContainerMeasurementCtrl.CaliContainer = _caliContainer;
        }

        /// <summary>
        /// In import mode it only closes with OK. Otherwise it syncs the rows and bindings, turns
        /// events back on and validates. On failure it warns, sets DialogResult to None so the
        /// dialog stays open, and disables Save until the next change event. Exceptions are traced
        /// with the step name and rethrown.
        /// </summary>
        private void SaveCalibration()
        {
            try
            {
                if (_importedCaliContainer == null)
                {
                    _caliContainer.FireEvents = false;

                    UpdateController();
                    _controller.UpdateBindings();

                    _caliContainer.FireEvents = true;

                    if (!_caliContainer.Validate())
                    {
                        MessageBox.Show(
                            Resources.Dialogs_CaliContainer_WrongSettings, 
                            _controller.ProductCaption, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning);

                        // None keeps a modal dialog open after the click, so the user can correct
                        // the settings.
                        DialogResult = DialogResult.None;
                        saveToolStripButton.Enabled = false;
                        saveToolStripMenuItem.Enabled = false;
                        return;
                    }

                    if (!_isNewCaliContainer)
                    {
                        // For an existing set, CaliContainer then returns a copy of the content
                        // and DetailsChanged turns true, so the recalibration notice below is
                        // shown. A new set never shows it.
                        _caliContainer = _caliContainer.CopyContent();
                        _detailsChanged = true;
                    }

                    if (DetailsChanged)
                    {
                        MessageBox.Show(Resources.Dialogs_CaliContainer_AgainCalibration, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }

                DialogResult = DialogResult.OK;
                Close();
            }

            catch (Exception ex)
            {
                // The trace names the type and the step before the exception goes on to the
                // caller.
                System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "OkButtonClick", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Scans the observer's list: the first Error stops the scan and blocks Save, and Warning
        /// entries alone only change the color. The result chooses one of three RGB colors:
        /// 255,214,177 for errors, LemonChiffon for warnings only, and 187,255,184 when the list is
        /// clear.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errors = _errorObserver.GetAllErrors();
            bool colorOK = true;
            bool hasWarning = false;
            if (errors != null)
            {
                foreach (IWarningDescription description in errors)
                {
                    if (description.Type == WarningType.Error)
                    {
                        colorOK = false;
                        break;
                    }
                    else if (description.Type == WarningType.Warning)
                    {
                        hasWarning = true;
                    }
                }
            }

            // Save follows colorOK only, so Warning entries never block it.
            saveToolStripButton.Enabled = colorOK;
            saveToolStripMenuItem.Enabled = colorOK;
            // The visualizer joins the tab order only while errors exist.
            calibrationErrorVisualizer.TabStop = !colorOK;

            if (colorOK)
            {
                if (hasWarning)
                {
                    _errorVisualizerBackColor = Color.LemonChiffon;
                }
                else
                {
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }

            // Refresh repaints the table, which calls tableLayoutPanel_CellPaint with the new
            // color.
            tableLayoutPanel.Refresh();
        }

        #endregion

        #region Events

        /// <summary>
        /// Both groups are hidden first, then at most one is shown for the print-settings or
        /// measurement page. In import mode neither is shown.
        /// </summary>
        private void btcMainTabControl_SelectedIndexChanged(object sender, TabButtonSelectedIndexChangedArgs e)
        {
            this.ShowHideToolBarButtons(CALIBRATION_PRINT_SETTINGS, false);
            this.ShowHideToolBarButtons(CALIBRATION_MEASUREMENT, false);

            if ((e.SelectedControl is QuarorioCaliContainerPrintSettingsCtrl) && _importedCaliContainer == null)
            {
                this.ShowHideToolBarButtons(CALIBRATION_PRINT_SETTINGS, true);
            }
            else 
            {
                if ((e.SelectedControl is QuarorioCaliContainerMeasurementCtrl) && _importedCaliContainer == null)
                {
                    this.ShowHideToolBarButtons(CALIBRATION_MEASUREMENT, true);
                }
            }
        }

        private void ShowHideToolBarButtons(String itemID, Boolean value)
        {
            // The struct built from value is passed through the menu controller to the group
            // callback registered for itemID.
            this._controller.MenuController.UpdateUI(itemID, new UpdateUIStruct(value, true, false, String.Empty));
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            SaveCalibration();
        }

        /// <summary>
        /// Sets Cancel before closing so the caller can tell this exit apart from a save. Close
        /// errors are traced and rethrown.
        /// </summary>
        private void cancelToolStripButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            try
            {
                Close();
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(
                    String.Format("{0}: {1}: {2}", 
                    GetType().ToString(), 
                    "CancelButtonClick",
                    ex.Message));
                throw;
            }
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // Help context is taken from the control on the selected tab page.
            QuarorioRipHelp.Instance.ShowContextHelp(null, btcMainTabControl.GetSelectedTabPageControl());
        }

        /// <summary>
        /// The only exit shown in import mode. It returns Cancel, the same result as the cancel
        /// button.
        /// </summary>
        private void closeImportCaliSetDlgToolStripButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            try
            {
                Close();
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(
                    String.Format("{0}: {1}: {2}",
                    GetType().ToString(),
                    "CancelButtonClick",
                    ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Row 2, column 0 holds calibrationErrorVisualizer, whose background is Transparent, so
        /// this fill shows through as the status color. In import mode that row has a height of 0.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0 && e.Row == 2)
            {
                // The brush is disposed after each paint.
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }

        #endregion

        #region Events from other controls

        /// <summary>
        /// Runs for every ParamsChanged from the tab controls. Save is first set from container
        /// validation and full access, then the rows are synced and the checks rerun. Outside
        /// import mode, the checks set Save again from the error list. The last profile read by the
        /// checks then decides whether the rule control's L-value editors are enabled, which is off
        /// for an MX4 profile.
        /// </summary>
        private void StandardConfigurationChanged(Object sender, EventArgs e)
        {
            SetDialogTitle();
            this.saveToolStripButton.Enabled = _controller.Container.Validate() && this._controller.DialogAccessLvl == DialogAccessLevel.FullAccess;
            this.saveToolStripMenuItem.Enabled = _controller.Container.Validate() && this._controller.DialogAccessLvl == DialogAccessLevel.FullAccess;

            UpdateController();
            UpdateWarningDisplay();

            if (_profileInfo != null && _profileInfo.OutParams != null && _profileInfo.OutParams.MxInfo != null)
            {
                _caliContainerRuleCtrl.SetAbilityOfLValueEditCtrls(!_profileInfo.OutParams.MxInfo.IsMx4Ext);
            }
        }

        private void GeneralConfigurationChanged(Object sender, EventArgs e)
        {
            // Forwards to the shared handler with new event arguments.
            StandardConfigurationChanged(sender, new EventArgs());
        }

        #endregion

        #region Click events

        /// <summary>
        /// Toolbar and menu clicks only pass the item ID to MenuController.ExecuteCommand, and the
        /// controller carries out the command.
        /// </summary>
        private void addToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(ADD_CALIBRATION, ADD_CALIBRATION);
        }

        private void deleteToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(DELETE_CALIBRATION, DELETE_CALIBRATION);
        }

        private void duplicateToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(DUPLICATE_CALIBRATION, DUPLICATE_CALIBRATION);
        }

        private void setAsReferenceToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(SET_AS_REFERENCE_CALIBRATION, SET_AS_REFERENCE_CALIBRATION);
        }

        private void addMeasurementToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(ADD_MEASUREMENT, ADD_MEASUREMENT);
        }

        private void deleteMeasurementToolStripButton_Click(object sender, EventArgs e)
        {
            this._controller.MenuController.ExecuteCommand(DELETE_MEASUREMENT, DELETE_MEASUREMENT);
        }

        #endregion

        #region Form events

        /// <summary>
        /// A negative window position is moved to the origin so that the title bar stays reachable.
        /// </summary>
        private void QuarorioNewCaliContainerDialog_Load(object sender, EventArgs e)
        {
            if (Location.X < 0 || Location.Y < 0)
            {
                Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// F1 shows help for a fixed context and consumes the key. Escape closes the form without
        /// setting DialogResult first, and the key still goes on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, _sixtyFive);
                return true;
            }
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Releases the tab controls through CleanUp before the designer components and the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }

}
