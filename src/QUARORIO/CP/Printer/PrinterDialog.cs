/*
 * Lets the user add a printer or edit an existing one through three button tabs: general settings,
 * advanced settings and job defaults. Init has to be called first: it takes the controller every
 * page reads from, builds and wires the pages, buttons and menu items, creates the warning
 * descriptions and computes the first display. Changes on the general or advanced page flow
 * through UpdateUI, which reloads the grids and tab states, and then through UpdateWarningDisplay,
 * which has the final say on whether Save is enabled. OK saves through the controller. Any close
 * without a successful save leaves DialogResult at Cancel, and closing then undoes the papers the
 * general page added.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using ControlsResources = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.CP.Printer
{
    public partial class PrinterDialog : ButtonTabControlDialog, IPrinterDialog
    {
        #region >> Constants

        /// <summary>
        /// Text used as both description and tooltip of _autoUpdateError.
        /// </summary>
        private const string AUTO_UPDATE_ERROR = "Internal Error: \"NoAutoDataUpload\" registry entry set - remove it!";
        private const string PORT_FORMAT_STR = "{0}";
        
        /// <summary>
        /// Identifier shared by the menu-controller registration, the toolbar show/hide calls and
        /// the job-defaults reset command.
        /// </summary>
        private const string PRINTER_PROPERTIES_JOB_DEFAULTS_RESET = "PrinterPropertiesDialog.JobDefaults.Reset";

        #endregion

        #region >> Fields

        /// <summary>
        /// Characters a printer name may not contain; only the tab character is listed, and
        /// UpdateWarningDisplay tests the name against it.
        /// </summary>
        private char[] _invalidPrinterNameChars = new char[] { '\t' };

        /// <summary>
        /// Warning descriptions stay null until CreateWarnings runs; after that they are added to
        /// or removed from the dialog's warning display.
        /// </summary>
        QuarorioWarningDescription _noPrinterTypeError;
        QuarorioWarningDescription _nameTooLongError;
        
        QuarorioWarningDescription _nameNotUniqueError;
        QuarorioWarningDescription _invalidCharInNameError;
        QuarorioWarningDescription _noNameWarning;
        QuarorioWarningDescription _noSpoolerWarning;
             
        QuarorioWarningDescription _noUSBDeviceError;
        QuarorioWarningDescription _invalidConnection;

        QuarorioWarningDescription _noInternalMeasDevInfo;

        QuarorioWarningDescription _autoUpdateError;

        QuarorioWarningDescription _customPrinterICCNotRGB;

        QuarorioWarningDescription _noSnmpInfo;

        QuarorioWarningDescription _snmpPasswordLengthError;
       
        private QUARORIO.Controls.ButtonTabPage _generalTabPage;
        private QUARORIO.Controls.ButtonTabPage _advancedTabPage;
        private QUARORIO.Controls.ButtonTabPage _jobTabPage;

        /// <summary>
        /// Page controls hosted by the three tabs, each created in Init.
        /// </summary>
        private PrinterGeneralSettingsCtrl _generalSettingsCtrl;
        private PrinterAdvancedSettingsCtrl _advancedSettingsCtrl;
        private PrinterJobSettingsCtrl _jobSettingsCtrl;

        private IPrinterDialogController _controller;

        private IContainer components;

        #endregion

        /// <summary>
        /// The window is widened by 65 pixels past its designer size, and that widened size becomes
        /// the minimum, so the user cannot shrink it below it.
        /// </summary>
        public PrinterDialog()
        {
            InitializeComponent();
           
            this.Width += 65;
            this.MinimumSize = this.Size;

            this.mButtonTabControl.ButtonListTop = 13;
        }

        #region >> Init

        public void Init(IPrinterDialogController controller)
        {
            _controller = controller;
            this.Icon =_controller.ProductIcon;

            DialogTabControl.SelectedIndexChanged += DialogTabControl_SelectedIndexChanged;

            // Print to file is offered only when a new printer is added; an existing printer gets
            // a title built from its original name.
            if (_controller.IsNewPrinter)
            {
                this.Text = Resources.Dialog_PrinterDialog_Title_AddPrinter;
                _controller.IsGeneralSettingsPrintToFileEnabled = true;
            }
            else
            {
                _controller.IsGeneralSettingsPrintToFileEnabled = false;
                this.Text = string.Format(Resources.Dialog_PrinterDialog_Title_PrinterConfiguration,
                                          _controller.OrigPrinterName);
            }

            // Cancel is the default result, so closing by any path other than a successful save is
            // treated as a cancel in PrinterDialog_FormClosing.
            this.DialogResult = DialogResult.Cancel;
            _generalSettingsCtrl = new PrinterGeneralSettingsCtrl(_controller);
            _generalSettingsCtrl.Dock = DockStyle.Fill;
            _generalSettingsCtrl.ConfigurationChanged += GeneralSettingsConfigurationChanged;
            _generalSettingsCtrl.PrinterModelChanged += GeneralSettingsPrinterModelChanged;

            this._generalTabPage = new QUARORIO.Controls.ButtonTabPage(
                "Dialog_PrinterDialog_TabPageGeneral_Title", Resources.Dialog_PrinterDialog_TabPageGeneral_Title, _generalSettingsCtrl, ControlsResources.tab_dia_print_generalsettings);
            _generalTabPage.Enable = _controller.IsGeneralSettinsEnabled;
            DialogTabControl.AddTabPage(_generalTabPage);

            _advancedSettingsCtrl = new PrinterAdvancedSettingsCtrl();
            _advancedSettingsCtrl.Init(_controller);
            _advancedSettingsCtrl.Dock = DockStyle.Fill;
            _advancedSettingsCtrl.AdvancedChanged += AdvancedSettingsAdvancedChanged;
            this._advancedTabPage = new QUARORIO.Controls.ButtonTabPage(
                "Dialog_PrinterDialog_TabPageAdvanced_Title", Resources.Dialog_PrinterDialog_TabPageAdvanced_Title, _advancedSettingsCtrl, ControlsResources.tab_addprinter_advanced_settings);
            // UpdateUI recomputes this state and also requires the page to hold at least one item;
            // the same applies to the job defaults tab.
            _advancedTabPage.Enable = _controller.IsAdvancedSettinsEnabled;
            DialogTabControl.AddTabPage(_advancedTabPage);

            _jobSettingsCtrl = new PrinterJobSettingsCtrl();
            _jobSettingsCtrl.Init(_controller);
            _jobSettingsCtrl.Dock = DockStyle.Fill;
            this._jobTabPage = new QUARORIO.Controls.ButtonTabPage("Dialog_PrinterDialog_TabPageJobDefaults_Title",
                Resources.Dialog_PrinterDialog_TabPageJobDefaults_Title, _jobSettingsCtrl, ControlsResources.nav_44x44px_JobDefaults);
            _jobTabPage.Enable = _controller.IsJobDefaultsEnabled;
            DialogTabControl.AddTabPage(_jobTabPage);
            DialogTabControl.SetSelectedPage(_generalSettingsCtrl);

            // Each toolbar button shares one handler with its menu item, so both paths behave
            // alike.
            CancelButton.Click += CancelButtonClick;
            CancelToolStripMenuItem.Click += CancelButtonClick;

            OkButton.Click += OkButtonClick;
            SaveToolStripMenuItem.Click += OkButtonClick;

            HelpButton.Click += HelpButtonClick;
            HelpToolStripMenuItem.Click += HelpButtonClick;

            ResetButton.Click += ResetButtonClick;
            ResetToolStripMenuItem.Click += ResetButtonClick;

            // A read-only access level disables the whole general page; the other pages are not
            // disabled here.
            _generalSettingsCtrl.Enabled = _controller.DialogAccessLvl != CPTypes.Enums.DialogAccessLevel.ReadOnly;

            // The warning descriptions are created here, before they are first displayed.
            CreateWarnings();
            _generalSettingsCtrl.FillPrinterModelCombo(_controller.PrinterTypeName);
            // UpdateUI(true) then builds the general grid for the model chosen in the combo.
            UpdateUI(true);
            UpdateWarningDisplay();

            this.FormClosing += PrinterDialog_FormClosing;

            // Registers UpdateResetJobDefaults as the callback for the job-defaults reset id, so
            // the menu controller can toggle the reset controls.
            RegisterForUpdateUI();
        }

        /// <summary>
        /// Each description uses one resource text for both description and tooltip. All of them
        /// are errors except the internal measuring device notice, which is informational.
        /// </summary>
        private void CreateWarnings ()
        {
            _noPrinterTypeError = new QuarorioWarningDescription();
            _noPrinterTypeError.Description = Resources.Dialog_AddPrinter_NoPrinterTypeTip;
            _noPrinterTypeError.TooltipText = Resources.Dialog_AddPrinter_NoPrinterTypeTip;
            _noPrinterTypeError.Type = WarningType.Error;

            _nameNotUniqueError = new QuarorioWarningDescription();
            _nameNotUniqueError.Description = Resources.PrinterNameUnique;
            _nameNotUniqueError.TooltipText = Resources.PrinterNameUnique;
            _nameNotUniqueError.Type = WarningType.Error;

            _nameTooLongError = new QuarorioWarningDescription();
            _nameTooLongError.Description = Resources.Dialog_AddPrinter_PrinterNameTooLong;
            _nameTooLongError.TooltipText = Resources.Dialog_AddPrinter_PrinterNameTooLong;
            _nameTooLongError.Type = WarningType.Error;

            _invalidCharInNameError = new QuarorioWarningDescription();
            _invalidCharInNameError.Description = Resources.PrinterNameInvalidChar;
            _invalidCharInNameError.TooltipText = Resources.PrinterNameInvalidChar;
            _invalidCharInNameError.Type = WarningType.Error;

            _noNameWarning = new QuarorioWarningDescription();
            _noNameWarning.Description = Resources.Dialog_AddPrinter_NoNameTip;
            _noNameWarning.TooltipText = Resources.Dialog_AddPrinter_NoNameTip;
            _noNameWarning.Type = WarningType.Error;

            _noSpoolerWarning = new QuarorioWarningDescription();
            _noSpoolerWarning.Description = Resources.Dialog_AddPrinter_NoSpoolerTip;
            _noSpoolerWarning.TooltipText = Resources.Dialog_AddPrinter_NoSpoolerTip;
            _noSpoolerWarning.Type = WarningType.Error;

            _noUSBDeviceError = new QuarorioWarningDescription();
            _noUSBDeviceError.Description = Resources.Dialog_AddPrinter_NoUSBDevice;
            _noUSBDeviceError.TooltipText = Resources.Dialog_AddPrinter_NoUSBDevice;
            _noUSBDeviceError.Type = WarningType.Error;

            _invalidConnection = new QuarorioWarningDescription();
            _invalidConnection.Description = Resources.Dialog_AddPrinter_InvalidConnectionTip;
            _invalidConnection.TooltipText = Resources.Dialog_AddPrinter_InvalidConnectionTip;
            _invalidConnection.Type = WarningType.Error;

            _noInternalMeasDevInfo = new QuarorioWarningDescription();
            _noInternalMeasDevInfo.Description = Resources.Dialog_AddPrinter_NoInternalMeasDevTip;
            _noInternalMeasDevInfo.TooltipText = Resources.Dialog_AddPrinter_NoInternalMeasDevTip;
            _noInternalMeasDevInfo.Type = WarningType.Information;

            _customPrinterICCNotRGB = new QuarorioWarningDescription();
            _customPrinterICCNotRGB.Description = Resources.Dialog_AddPrinter_CustomICC_NotRGB;
            _customPrinterICCNotRGB.TooltipText = Resources.Dialog_AddPrinter_CustomICC_NotRGB;
            _customPrinterICCNotRGB.Type = WarningType.Error;

            _autoUpdateError = new QuarorioWarningDescription();
            _autoUpdateError.Description = AUTO_UPDATE_ERROR;
            _autoUpdateError.TooltipText = AUTO_UPDATE_ERROR;
            _autoUpdateError.Type = WarningType.Error;

            _noSnmpInfo = new QuarorioWarningDescription();
            _noSnmpInfo.Description = Resources.Dialog_AddPrinter_NoSNMPSettings;
            _noSnmpInfo.TooltipText = Resources.Dialog_AddPrinter_NoSNMPSettings;
            _noSnmpInfo.Type = WarningType.Error;

            _snmpPasswordLengthError = new QuarorioWarningDescription();
            _snmpPasswordLengthError.Description = Resources.Dailog_AddPrinter_SNMPShortPassword;
            _snmpPasswordLengthError.TooltipText = Resources.Dailog_AddPrinter_SNMPShortPassword;
            _snmpPasswordLengthError.Type = WarningType.Error;
        }

        /// <summary>
        /// Shows the warnings that follow from the controller's current printer: no printer type,
        /// no name, a name with invalid characters, a name another printer already has, a
        /// connection that does not validate. These are errors, so Save stays disabled while one
        /// is shown, even where IsValid holds.
        /// </summary>
        private void UpdateWarningDisplay()
        {
            // Results are combined with |=, which does not short-circuit, so every SetWarning call
            // runs and each warning is added or removed on every pass.
            bool blocked = SetWarning(_noPrinterTypeError, !_controller.IsPrinterTypeDefined);

            string name = _controller.PrinterName;
            // With no name, only the no-name warning can show, and the uniqueness and connection
            // checks are not evaluated; an empty name alone makes blocked true.
            bool hasName = !string.IsNullOrEmpty(name);
            blocked |= SetWarning(_noNameWarning, !hasName);
            // For example, a name such as "Proof\tA" contains a tab and shows the
            // invalid-character error.
            blocked |= SetWarning(_invalidCharInNameError, hasName && name.IndexOfAny(_invalidPrinterNameChars) >= 0);
            blocked |= SetWarning(_nameNotUniqueError, hasName && !_controller.IsPrinterNameUnique());
            blocked |= SetWarning(_invalidConnection, hasName && !_controller.Printer.CurrentConnection.Validate());

            // This replaces the Save state UpdateUI set just before, so a shown error disables
            // Save even when IsValid is true.
            bool canSave = _controller.IsValid && !blocked;
            this.OkButton.Enabled = canSave;
            this.SaveToolStripMenuItem.Enabled = canSave;
        }

        /// <summary>
        /// Adds or removes the warning and returns the flag, so callers can accumulate a blocked
        /// state.
        /// </summary>
        private bool SetWarning(QuarorioWarningDescription warning, bool show)
        {
            if (show)
                AddWarning(warning);
            else
                RemoveWarning(warning);
            return show;
        }

        /// <summary>
        /// Returns true for a file with an .icc or .icm extension, in any letter case, whose
        /// profile reads as RGB. Another extension, a profile without readable ICC info, or a
        /// non-RGB color space gives false. If the factory returns no info object, the profile is
        /// not examined and the result is true.
        /// </summary>
        private bool CheckCustomICC(string path)
        {
            // Path.GetExtension returns null for a null path, so a null path throws on ToLower
            // here.
            if (Path.GetExtension(path).ToLower() == ".icc" || Path.GetExtension(path).ToLower() == ".icm")
            {
                ProfileCOMInfo info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                if (info != null)
                {
                    info.GetProfileInfo(path);
                    if (info.OutParams != null && info.OutParams.IccInfo != null)
                    {
                        // Custom Printer must be RGB
                        if (ColorSpace.csRGB != info.OutParams.IccInfo.CS)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // we have a ICM3/4 profile for instance
                return false;
            }
            return true;
        }

        #endregion

        #region >> Logic

        /// <summary>
        /// With printerModelChange set, the general grid is cleared and refilled; otherwise it is
        /// left as is. The advanced grid and the job page are refreshed in both cases.
        /// </summary>
        private void UpdateUI(bool printerModelChange)
        {
            if (printerModelChange)
            {
                _generalSettingsCtrl.ClearPropertyGrid();
                _generalSettingsCtrl.FillPropertyGrid();
            }

            this._advancedSettingsCtrl.FillPropertyGrid();

            this._jobSettingsCtrl.UpdateUI();

            // A tab is enabled only when its page holds at least one item and the controller
            // allows it; an advanced page with 0 properties stays disabled even if
            // IsAdvancedSettinsEnabled is true.
            this._advancedTabPage.Enable = this._advancedSettingsCtrl.TotalItems != 0 && 
                _controller.IsAdvancedSettinsEnabled;
            this._jobTabPage.Enable = this._jobSettingsCtrl.TotalItems != 0 && _controller.IsJobDefaultsEnabled;
           
            // Here Save follows IsValid alone; a following UpdateWarningDisplay can disable it
            // again. Focus moves to OK only when it is enabled.
            this.OkButton.Enabled = _controller.IsValid;
            this.SaveToolStripMenuItem.Enabled = _controller.IsValid;
            if (this.OkButton.Enabled)
                this.OkButton.Select();
        }

        private void RegisterForUpdateUI()
        {
            _controller.MenuController.RegisterForUpdateUIInfo(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, UpdateResetJobDefaults);
        }

        /// <summary>
        /// One Visible flag shows or hides the reset button, its menu item, the separator and the
        /// job defaults menu together.
        /// </summary>
        private void UpdateResetJobDefaults(UpdateUIStruct uiStruct)
        {
            this.ResetButton.Visible = uiStruct.Visible;
            this.ResetToolStripMenuItem.Visible = uiStruct.Visible;
            this.QuarorioToolStripButtonSeparator.Visible = uiStruct.Visible;
            this.JobDefaultsToolStripMenuItem.Visible = uiStruct.Visible;
        }

        /// <summary>
        /// The reset controls are hidden on every tab change and shown again only when the job
        /// settings page is the one selected.
        /// </summary>
        private void DialogTabControl_SelectedIndexChanged(object sender, TabButtonSelectedIndexChangedArgs e)
        {
            ShowHideToolBarButtons(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, false);

            if (e.SelectedControl is PrinterJobSettingsCtrl)
            {
                ShowHideToolBarButtons(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, true);
            }
        }

        private void ShowHideToolBarButtons(string itemID, bool value)
        {
            _controller.MenuController.UpdateUI(itemID, new UpdateUIStruct(value, true, false, String.Empty));
        }


        #endregion

        #region >> Eventhandling

        /// <summary>
        /// UpdateUI(false) keeps the general grid; UpdateWarningDisplay runs second, so its Save
        /// decision is the one that stands.
        /// </summary>
        private void AdvancedSettingsAdvancedChanged(object sender, EventArgs e)
        {
            this.UpdateUI(false);
            this.UpdateWarningDisplay();
        }

        /// <summary>
        /// Same sequence as for advanced changes; a configuration change does not rebuild the
        /// general grid itself.
        /// </summary>
        private void GeneralSettingsConfigurationChanged(object sender, EventArgs e)
        {
            UpdateUI(false);
            UpdateWarningDisplay();
        }

        /// <summary>
        /// The grid and all warnings are cleared before the new model is applied. If the combo
        /// holds no model, the method stops there, leaving an empty grid and no warnings while Save
        /// keeps its previous state.
        /// </summary>
        private void GeneralSettingsPrinterModelChanged(object sender, EventArgs e)
        {
            _generalSettingsCtrl.ClearPropertyGrid();
            ClearWarnings();

            if (_generalSettingsCtrl.PrinterModelComboValue == null)
                return;

            // The controller takes the chosen model's settings before UpdateUI(true) rebuilds the
            // grids from it.
            _controller.UpdatePrinterSettings(_generalSettingsCtrl.PrinterModelComboValue);
            UpdateUI(true);
            UpdateWarningDisplay();
        }

        /// <summary>
        /// On failure an error box shows the controller's user message, and the dialog stays open
        /// with DialogResult still Cancel.
        /// </summary>
        private void OkButtonClick(object sender, EventArgs e)
        {
            IQuarorioResult result = _controller.Save();

            if (!result.Succeeded)
            {
                MessageBox.Show(this,
                    string.Format(Resources.SentenceFormat, Resources.CannotAddPrinter, result.UserMessage),
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // OK is set before Close, so PrinterDialog_FormClosing does not reset the added
            // papers.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void HelpButtonClick(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp( null, "46");
        }

        private void ResetButtonClick(object sender, EventArgs e)
        {
            _controller.MenuController.ExecuteCommand(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, PRINTER_PROPERTIES_JOB_DEFAULTS_RESET);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Any close while the result is Cancel, through the Cancel button, Escape or the window's
        /// close box, passes the papers added on the general page to the controller's Reset.
        /// </summary>
        private void PrinterDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Remove added papers from the papersource collection
            if (this.DialogResult == DialogResult.Cancel)
            {
                _controller.Reset(_generalSettingsCtrl.AddedPapers);
            }
        }

        /// <summary>
        /// F1 opens the dialog's help and consumes the key; Escape closes the dialog and is then
        /// still passed to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, "46");
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        /// <summary>
        /// Explicit interface member that forwards to the form's own modal ShowDialog.
        /// </summary>
        DialogResult IPrinterDialog.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrinterDialog));
            this.SuspendLayout();
            // 
            // PrinterDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterDialog";
            this.ResumeLayout(false);
        }
    }
}
