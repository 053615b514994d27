/*
 * Hosts the editor for a single proofing standard. Init builds a button-tab layout whose set of
 * pages depends on the controller's mode, then hooks the controller's change events so that each
 * edit runs DoValidation. DoValidation rebuilds a dictionary of warning objects keyed by their
 * Description text. UpdateWarningsFromTheList pushes only the added and removed entries into a
 * DbDialogsErrorObserver, and the observer's contents then decide the visualizer row colour and
 * whether save is enabled. Toolbar and menu commands go through the controller's MenuController by
 * string id, with this form registering the callbacks that show, hide and enable the matching
 * buttons. Saving and closing detach the controller handlers before the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using CPTools.ProductInfo.Enums;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Dialogs.StandardDialog.Args;
using QUARORIO.CP.Standard;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.UIErrorUpdater;
using System.Text.RegularExpressions;


namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// Settings dialog for one proofing standard. Init wires the tabs to the controller. Validation
	/// runs whenever the controller reports a change, and the save command is enabled only while no
	/// error is listed.
	/// </summary>
	public class QUARORIOStandardSettingsDialog : QuarorioPersistentForm
	{
	    /// <summary>
	    /// Fixed prompt text passed straight to MessageBox.Show in btnChkUpdate_Click. It is not
	    /// read from the localized resources, so it appears in the same wording in every language.
	    /// A Yes answer is the only path in this form to the controller's checksum update.
	    /// </summary>
	    private const String CHK_UPDATE = "Do you really want to update all checksums in DB?\nThis function can take a few minutes.";
        /// <summary>
        /// This is a character class of &lt; &gt; : " / \ | ? *, the characters Windows does not
        /// allow in file names. One or more of them anywhere in the name is a match.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";
		/// <summary>
		/// Menu-controller ids. The first three name toolbar groups that
		/// buttonTabControl_SelectedIndexChanged shows or hides for each tab. The rest name single
		/// commands whose enable state and execution both go through MenuController, keyed by the
		/// same string.
		/// </summary>
		private const string STD_COLOR_MANAGEMENT = "StandardDialog.ColorManagement";
		private const string STD_CALIBRATION_SETS = "StandardDialog.CalibrationSets";
		private const string STD_PROOF_VERIFICATION = "StandardDialog.ProofVerification";
		private const string STD_COLOR_MANAGEMENT_GAMUT_VIEWER = "StandardDialog.ColorManagement.GamutViewer";
		/// <summary>
		/// Each command id is used as the UpdateUI id, the registration key and the ExecuteCommand
		/// argument. Renaming one use without the others breaks the link between a button and its
		/// callback.
		/// </summary>
		private const string STD_PROOF_VERIFICATION_ADD = "StandardDialog.ProofVerification.Add";
		private const string STD_PROOF_VERIFICATION_DELETE = "StandardDialog.ProofVerification.Delete";
		private const string STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD = "StandardDialog.ProofVerification.GeneratePCStandard";
		private const string STD_PROOF_VERIFICATION_EDIT = "StandardDialog.ProofVerification.Edit";
		/// <summary>
		/// The from-source ids are registered with RegisterForUpdateUI, not
		/// RegisterForUpdateUIInfo. UpdateToolBarProofVerification does not forward the group
		/// struct to them, so their enabled state changes only through updates the menu controller
		/// sends for these ids.
		/// </summary>
		private const string STD_PROOF_VERIFICATION_FROM_CONTONE_MX4 = "StandardDialog.ProofVerification.FromContoneMx4";
		private const string STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5 = "StandardDialog.ProofVerification.FromDotProofMx5";
		private const string STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC = "StandardDialog.ProofVerification.FromOutputIntentICC";
		private const string STD_PROOF_VERIFICATION_FROM_FROM_MEASURED_JOBS = "StandardDialog.ProofVerification.FromMeasuredJobs";
		private const string STD_PROOF_VERIFICATION_FROM_MXN = "StandardDialog.ProofVerification.FromMxn";
		private const string STD_PROOF_VERIFICATION_FROM_MXD = "StandardDialog.ProofVerification.FromMxd";

		/// <summary>
		/// Set once by Init. Every method except the constructor reads it, so none of them may run
		/// before Init.
		/// </summary>
		private IStandardDialogController _controller;
		private ProfileCOMInfo _profileInfo;
		/// <summary>
		/// Keyed by Description text; holds the warnings currently shown by validation.
		/// </summary>
		private Dictionary<string, IWarningDescription> _descriptionsList;
		/// <summary>
		/// Holds one shared instance per validation rule, created by CreateWarnings. DoValidation
		/// stores each instance under its current Description, so two fields whose texts happen to
		/// be equal would occupy the same dictionary slot and be shown once.
		/// </summary>
		private IWarningDescription _noNameWarning;
		private IWarningDescription _wrongChecksumMxContoneWarning;
		private IWarningDescription _wrongChecksumMxDotProofWarning;
		private IWarningDescription _wrongChecksumMxnContoneWarning;
		private IWarningDescription _wrongChecksumMxnDotProofWarning;
		private IWarningDescription _standardNameToLongWarning;
		private IWarningDescription _noPaperWarning;
		private IWarningDescription _noPrinterWarning;
		private IWarningDescription _noCalibrationSetChoosedWarning;
		private IWarningDescription _noVersionTextSettedWarning;
		private IWarningDescription _versionNotUniqueError;
		private IWarningDescription _wrongIccWarning;
		private IWarningDescription _wrongIccOutput;
		private IWarningDescription _wrongMxWarning;
		private IWarningDescription _wrongMxnWarning;
		private IWarningDescription _noContoneWarning;
		private IWarningDescription _noMxnContoneWarning;
		private IWarningDescription _wrongContoneTypeWarning;
		private IWarningDescription _wrongMxnContoneTypeWarning;
		private IWarningDescription _noContoneLicWarning;
		private IWarningDescription _noDotProofWarning;
		private IWarningDescription _noDotProofXGWarning;
		private IWarningDescription _MxnFilterMismatchError;
		/// <summary>
		/// These three warnings share one resource format. Their Description texts differ only by
		/// the printer message that DoValidation formats in, and that text is also what separates
		/// their dictionary keys.
		/// </summary>
		private IWarningDescription _mxnProfileDoesNotSupportPrinterFamily;
		private IWarningDescription _mxnProfileDoesNotSupportMedia;
		private IWarningDescription _mxnProfileDoesNotSupportPrintMode;
		private IWarningDescription _wrongDotProofTypeWarning;
		private IWarningDescription _noDotProofLicWarning;
		private IWarningDescription _noICCCharacWarning;
		private IWarningDescription _noIccInputWarning;
		private IWarningDescription _wrongICCCharacWarning;
		private IWarningDescription _iccGrayStandardNotAllowed;
		private IWarningDescription _iccMultiStandardNotAllowed;
		private IWarningDescription _inputEqualsOutputICC;
		private IWarningDescription _csMismatch;
		private IWarningDescription _csOutWrong;
		private IWarningDescription _alreadyExistError;
		private IWarningDescription _printerCalibrationWarning;
		private IWarningDescription _printerDotProofCalibrationWarning;
		private IWarningDescription _proofControlStandardsNotSet;
		private IWarningDescription _proofControlStandardFilePathIsEmpty;
		private IWarningDescription _wrongMxnDotProofTypeWarning;
		/// <summary>
		/// Used only by the multicolour database branch of DoValidation. That branch is a chain, so
		/// at most one of the connection, project and ink problems is listed per pass.
		/// </summary>
		private IWarningDescription _connectionStringIsEmptyError;
		private IWarningDescription _connectionFailedError;
		private IWarningDescription _localConnectionError;
		private IWarningDescription _noMatchingPrintingInksWarning;
		private IWarningDescription _notSupportedSettingsExistError;
		private IWarningDescription _projectNotselected;
		private IWarningDescription _mcpStandardTypeMixError;
		private IWarningDescription _nonMcpStandardTypeMixError;
		/// <summary>
		/// Added when the standard's name matches FORBIDDEN_CHARACTERS_REGEX. A ContainsKey guard
		/// keeps a repeated text from throwing.
		/// </summary>
		private IWarningDescription _forbiddenCharactersInNameError;
		/// <summary>
		/// Created in Init and handed to standardErrorVisualizer. It is the list that
		/// UpdateErrorVisualiser and UpdateOKButton read. It also holds entries added outside the
		/// validation diff, while _descriptionsList only remembers which texts the last diff
		/// produced.
		/// </summary>
		private DbDialogsErrorObserver _errorObserver;
		/// <summary>
		/// Background of the visualizer row, set by UpdateErrorVisualiser and painted in
		/// tableLayoutPanel_CellPaint.
		/// </summary>
		private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
		
		#region Constructor
		/// <summary>
		/// Builds the controls and applies the palette colours. The dialog cannot be used until
		/// Init supplies the controller, because the handlers attached here and in Init read it.
		/// </summary>
		public QUARORIOStandardSettingsDialog()
		{
			// Must come first, because every following statement sets properties on controls that
			// InitializeComponent creates.
			InitializeComponent();
			// The palette colours replace the fixed toolbar background and black menu heading
			// colours that InitializeComponent assigns, so the dialog follows the current product
			// palette.
			toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.MainBack);
			standardToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuText);
            colorManagementToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuText);
            calibrationSetsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuText);
            proofVerificationToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuText);
		    helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuText);

			// We default to disabled in the hope of reducing the race to button enabled
			saveToolStripButton.Enabled = false;
			// The menu entry is disabled together with the toolbar button. UpdateOKButton later
			// sets both from the same expression, so they stay in step.
			saveToolStripMenuItem.Enabled = false;

			// Lets keyboard focus reach the visualizer row with the Tab key.
			standardErrorVisualizer.TabStop = true;
			// Starts empty, so the first diff in UpdateWarningsFromTheList reports every warning
			// it receives as new and adds all of them to the observer.
			_descriptionsList = new Dictionary<string, IWarningDescription>();
			
		}
		#endregion

		#region Methods

        /// <summary>
        /// Call once, after construction and before the dialog is shown. Controller events are
        /// attached only when the standard is not null.
        /// </summary>
        public void Init(IStandardDialogController controller)
		{
			// Must be the first statement, because the icon, the page setup and the validation
			// below all read the controller.
			_controller = controller;
            // Replaces any icon applied from the form's resources with the one the controller
            // supplies.
            this.Icon = _controller.ProductIcon;
			_profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			
			// Attached before any page is added or selected. The handler decides which toolbar
			// group matches the current page.
			buttonTabControl.SelectedIndexChanged += buttonTabControl_SelectedIndexChanged;
		
			//error visualizer
            _errorObserver = new DbDialogsErrorObserver();
			// The visualizer receives the same observer that AddWarning, RemoveWarning and
			// ErrorListChangedFireUp act on. Everything this form lists therefore passes through
			// this one object.
			standardErrorVisualizer.Init(_errorObserver);
			
			//General
			_quarorioStandardGeneralCtrl.Dock = DockStyle.Fill;
			// Each page is set up in three steps: the page wraps the docked control, the page is
			// added to buttonTabControl, and then the control is initialised with the controller.
			// Pages are added in the order they appear in Init.
			_generalTabPageCtrl.Init(_quarorioStandardGeneralCtrl);
			buttonTabControl.AddTabPage(_generalTabPageCtrl);
			_quarorioStandardGeneralCtrl.Init(_controller);

            // The multicolour database mode shows connection, printing condition and ink tabs in
            // place of colour management.
            if (!_controller.IsOCDetail)
            {
                //Color management
                _standardColorManagementCtrl.Dock = DockStyle.Fill;
                _colorMgnTabPageCtrl.Init(_standardColorManagementCtrl);
                buttonTabControl.AddTabPage(_colorMgnTabPageCtrl);
                _standardColorManagementCtrl.Init(_controller);
            }
            else
            {
                // In database mode the connection page is added after General, followed by
                // printing condition and then, when allowed, inks. The colour management page is
                // not added at all.
                _quarorioStandardDataBaseConnectionCtrl.Dock = DockStyle.Fill;
                _databaseConnectionTabPageCtrl.Init(_quarorioStandardDataBaseConnectionCtrl);
                buttonTabControl.AddTabPage(_databaseConnectionTabPageCtrl);
                _quarorioStandardDataBaseConnectionCtrl.Init(_controller);

                _printingConditionCtrl.Dock = DockStyle.Fill;
                _printingConditionTabPageCtrl.Init(_printingConditionCtrl);
                buttonTabControl.AddTabPage(_printingConditionTabPageCtrl);
                _printingConditionCtrl.Init(_controller);
                // The ink tab is left out for imported standards in this mode.
                if (!_controller.IsImportedStandardAndDetail)
                {
                    _availablePrintingInksCtrl.Dock = DockStyle.Fill;
                    _availablePrintingInkTabPageCtrl.Init(_availablePrintingInksCtrl);
                    buttonTabControl.AddTabPage(_availablePrintingInkTabPageCtrl);
                    _availablePrintingInksCtrl.Init(_controller);
                }
                // Only this mode subscribes to the project change. Choosing a project replaces the
                // calibration sets and the name, then revalidates.
                _printingConditionCtrl.OpenColorProjectChanged += _printingConditionCtrl_OpenColorProjectChanged;
            }
			
			//Calibration Sets
			_calibrationSetCtrl.Dock = DockStyle.Fill;
			// Both calibration views are docked, but only one is placed in the page below. Cleanup
			// disposes both whichever was used.
			_calibrationSetImportCtrl.Dock = DockStyle.Fill;

            // Imported standards get the read-only import view for calibration sets.
            if (_controller.IsImportedStandard)
            {
                _caliSetTabPageCtrl.Init(_calibrationSetImportCtrl);
                _calibrationSetImportCtrl.Init(_controller);
            }
            else
            {
                _caliSetTabPageCtrl.Init(_calibrationSetCtrl);
                _calibrationSetCtrl.Init(_controller, true, _controller.IsShowDeactivated);
            }
			
			// The calibration page is added after the mode-specific pages, for normal and imported
			// standards alike.
			buttonTabControl.AddTabPage(_caliSetTabPageCtrl);
			
			// The proof control add-on is initialised before its page wraps it, unlike the other
			// pages. It is added in every mode, including for imported standards.
			_standardProofControlAddOnCtrl.Init(_controller);
			_standardProofControlAddOnCtrl.Dock = DockStyle.Fill;
            _proofControlTabPageCtrl.Title = QUARORIO.Localized.Resources.Properties.Resources.Standards_ProofControlAddOn_TabTitle;
			_proofControlTabPageCtrl.Init(_standardProofControlAddOnCtrl);
			buttonTabControl.AddTabPage(_proofControlTabPageCtrl);
			
			
			// The dialog opens on the General page whatever the mode.
			buttonTabControl.SetSelectedPage(_quarorioStandardGeneralCtrl);

			// Everything in this block needs a real standard. With a null standard no title is set
			// here and no controller handler is attached. DoValidation then returns at its first
			// check, so save stays disabled as set in the constructor.
			if (!_controller.Standard.IsStandardNull)
			{
                if (!_controller.IsOCDetail)
                {
                    if (_controller.Standard.IsReadOnly)
                    {
                        this.Text = QUARORIO.Localized.Resources.Properties.Resources.Dialogs_AddProofStandard_Title;
                    }
                    else
                    {
                        // An editable standard gets the configuration title with its current name.
                        // A read-only one gets the add-proof-standard title instead.
                        this.Text = String.Format(Localized.Resources.Properties.Resources.ConfigurationOf, _controller.Standard.Name);
                    }
                }
                else
                {
                    this.Text = QUARORIO.Localized.Resources.Properties.Resources.Dialogs_AddMulticolorProofStandard_Title;
                    // The placeholder name is set only when no name exists yet, so an existing
                    // name is kept.
                    if (String.IsNullOrEmpty(_quarorioStandardGeneralCtrl.Names.Text))
                    {
                        _quarorioStandardGeneralCtrl.Names.Text = QUARORIO.Localized.Resources.Properties.Resources.Dialogs_AddMulticolorProofStandard_NameWarningText;
                    }
                }

                // A V1 standard gets a permanent error. DoValidation returns early for such
                // standards, so the error is never cleared.
                if (_controller.StandardDetail.IsOpenColorStandardV1)
                {
                    // Runs before CreateWarnings. It builds its own warning instance and does not
                    // need the shared fields.
                    UpdateObsoleteVersionError();
                }

                List<string> workflowNames;
                // The in-use warning is added only when the lookup succeeds. A false result or an
                // empty name list adds nothing.
                if (_controller.TryGetWorkflowNamesUsedByStandard(out workflowNames))
                {
                    UpdateInUseWarning(workflowNames);
                }

                // Cancel is the default result, so every way of closing except a successful save
                // reports Cancel.
                DialogResult = DialogResult.Cancel;

                // Runs before the change handlers are attached, so it does not trigger a
                // validation pass from inside Init.
                _controller.StandardDetail.CheckExistingMx();

				// These four subscriptions are the ones CloseDialog removes, under the same
				// non-null check.
				_controller.ParamsChanged += _controller_ParamsChanged;
                _controller.McpConnectionStringChanged += _controller_McpConnectionStringChanged;
                _controller.McpDatabaseChanged += _controller_McpDatabaseChanged;
                _controller.McpProjectChanged += _controller_McpProjectChanged;
			}
			
			// With flat buttons, every page picture is replaced by a fresh Bitmap copy of a
			// resource image, including pages not added in the current mode. Otherwise only the
			// General page gets a product-specific icon, and the others keep the pictures loaded
			// from the form resources.
			if (ProductPalette.Current.UseFlatButtons)
			{
                _generalTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources.tab_proofstandard_properites);
                _caliSetTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_calibrationsets);
                _colorMgnTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_colormanagement);
                _proofControlTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_proofverification);
                _printingConditionTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._printingConditionTabPageCtrl);
                _availablePrintingInkTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._availablePrintingInkTabPageCtrl);
                _proofVerificationCtrlTabPage.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_proofverification);
                _databaseConnectionTabPageCtrl.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._databaseConnectionTabPageCtrl);
			}
			else
			{
				// sets the background image ...
				_generalTabPageCtrl.Picture = _controller.ProductInfo.GetProductSpecificIcon(ProductSpecificIcons.ConfigurationTabPage);
			}

		    // Imported standards skip warnings and validation. Their toolbar is reduced to a
		    // single close command.
		    if (!_controller.IsImportedStandard)
		    {
		        // create the warnings
		        CreateWarnings();
		        // do the validation
		        DoValidation();
		    }
		    else
		    {
		        // Imported standards are titled with the imported standard's name, which overrides
		        // any title set in the non-null block above.
		        this.Text = String.Format(Localized.Resources.Properties.Resources.ColorProof_QUARORIOStandardSettingsDialog_ImportedStandard_DialogTitle, _controller.ImportedStandard.Name);

		        // Each chained assignment sets the toolbar button and the matching menu entry from
		        // one value.
		        cancelToolStripButton.Visible = cancelToolStripMenuItem.Visible = false;
		        helpToolStripButton.Visible = helpToolStripMenuItem.Visible = false;
		        // Save is hidden rather than only disabled, so neither the toolbar nor the menu
		        // offers it for an imported standard.
		        saveToolStripButton.Visible = saveToolStripMenuItem.Visible = false;
				// A row height of 0 hides the visualizer row, because imported standards are not
				// validated.
				tableLayoutPanel.RowStyles[2].Height = 0;
                // The separator would stand alone once save, cancel and help are hidden.
                quarorioToolStripButtonSeparator1.Visible = false;
		        // The close command takes the place of cancel. Both reach CloseDialog.
		        closeImportStdDlgToolStripButton.Visible = closeImportStdDlgToolStripMenuItem.Visible = true;
		    }

		   
			QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
			// Registration is the last step of Init and goes through the controller's
			// MenuController, so it depends on the controller set at the top of the method.
			RegisterForUpdateUI();
		}

		/// <summary>
		/// Creates the warning instances once. DoValidation later overwrites the Description and
		/// TooltipText of several of them with formatted text, so they are shared and change over
		/// time.
		/// </summary>
		private void CreateWarnings()
		{
			// Each warning starts with identical Description and TooltipText. The Description also
			// serves as its key in the validation dictionaries.
			_noNameWarning = new QuarorioWarningDescription();
			_noNameWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_NoNameTip;
			_noNameWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_NoNameTip;
			// Type decides the effect. Error entries disable save and give the row the error
			// colour. Warning entries only change the colour.
			_noNameWarning.Type = WarningType.Error;

			// Paired with the length check in DoValidation, which allows up to 100 characters
			// after trimming.
			_standardNameToLongWarning = new QuarorioWarningDescription();
			_standardNameToLongWarning.Description = Localized.Resources.Properties.Resources.AddStandard_StandardNameTooLongError;
			_standardNameToLongWarning.TooltipText = Localized.Resources.Properties.Resources.AddStandard_StandardNameTooLongError;
			_standardNameToLongWarning.Type = WarningType.Error;

			_noPaperWarning = new QuarorioWarningDescription();
			_noPaperWarning.Description = Localized.Resources.Properties.Resources.Dialog_CaliContainer_NoPaperTip;
			_noPaperWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_CaliContainer_NoPaperTip;
			_noPaperWarning.Type = WarningType.Error;

			_noPrinterWarning = new QuarorioWarningDescription();
			_noPrinterWarning.Description = Localized.Resources.Properties.Resources.Dialog_SpotColor_NoPrinterTip;
			_noPrinterWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_SpotColor_NoPrinterTip;
			_noPrinterWarning.Type = WarningType.Error;

			_noCalibrationSetChoosedWarning = new QuarorioWarningDescription();
			_noCalibrationSetChoosedWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_NoCaliTip;
			_noCalibrationSetChoosedWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_NoCaliTip;
			_noCalibrationSetChoosedWarning.Type = WarningType.Error;

			_noVersionTextSettedWarning = new QuarorioWarningDescription();
			_noVersionTextSettedWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_NoVersionStringTip;
			_noVersionTextSettedWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_NoVersionStringTip;
			_noVersionTextSettedWarning.Type = WarningType.Error;

			_versionNotUniqueError = new QuarorioWarningDescription();
			_versionNotUniqueError.Description = Localized.Resources.Properties.Resources.VersionMustBeUnique;
			_versionNotUniqueError.TooltipText = Localized.Resources.Properties.Resources.VersionMustBeUnique;
			_versionNotUniqueError.Type = WarningType.Error;

			_wrongIccWarning = new QuarorioWarningDescription();
			_wrongIccWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_WrongIccTip;
			_wrongIccWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_WrongIccTip;
			_wrongIccWarning.Type = WarningType.Error;

			_wrongIccOutput = new QuarorioWarningDescription();
			_wrongIccOutput.Description = Localized.Resources.Properties.Resources.Dialog_Standard_OutputICC;
			_wrongIccOutput.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_OutputICC;
			// This one is a Warning, so a missing output ICC profile never blocks saving.
			_wrongIccOutput.Type = WarningType.Warning;

			_wrongMxWarning = new QuarorioWarningDescription();
			_wrongMxWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_NoMxTip;
			_wrongMxWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_NoMxTip;
			_wrongMxWarning.Type = WarningType.Error;

			_wrongMxnWarning = new QuarorioWarningDescription();
			_wrongMxnWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_NoMxnTip;
			_wrongMxnWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_NoMxnTip;
			_wrongMxnWarning.Type = WarningType.Error;

			_noContoneWarning = new QuarorioWarningDescription();
			_noContoneWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNotExistTip;
			_noContoneWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNotExistTip;
			_noContoneWarning.Type = WarningType.Error;

			_noMxnContoneWarning = new QuarorioWarningDescription();
			_noMxnContoneWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneNotExistTip;
			_noMxnContoneWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneNotExistTip;
			_noMxnContoneWarning.Type = WarningType.Error;

            _wrongChecksumMxContoneWarning = new QuarorioWarningDescription();
            _wrongChecksumMxContoneWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxContoneWrongChecksum;
            _wrongChecksumMxContoneWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxContoneWrongChecksum;
            // The four checksum mismatches are Warnings, so they do not block saving. They still
            // end their validation chains, so a type or licence error behind them is not listed in
            // that pass.
            _wrongChecksumMxContoneWarning.Type = WarningType.Warning;

            _wrongChecksumMxDotProofWarning = new QuarorioWarningDescription();
            _wrongChecksumMxDotProofWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxDotProofWrongChecksum;
            _wrongChecksumMxDotProofWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxDotProofWrongChecksum;
            _wrongChecksumMxDotProofWarning.Type = WarningType.Warning;

            _wrongChecksumMxnContoneWarning = new QuarorioWarningDescription();
            _wrongChecksumMxnContoneWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneWrongChecksum;
            _wrongChecksumMxnContoneWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneWrongChecksum;
            _wrongChecksumMxnContoneWarning.Type = WarningType.Warning;

            _wrongChecksumMxnDotProofWarning = new QuarorioWarningDescription();
            _wrongChecksumMxnDotProofWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnDotProofWrongChecksum;
            _wrongChecksumMxnDotProofWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnDotProofWrongChecksum;
            _wrongChecksumMxnDotProofWarning.Type = WarningType.Warning;

            _printerCalibrationWarning = new QuarorioWarningDescription();
            _printerCalibrationWarning.Description = Localized.Resources.Properties.Resources.ErrMsg_Preproz_PrinterCaliNotUsed;
            _printerCalibrationWarning.TooltipText = Localized.Resources.Properties.Resources.ErrMsg_Preproz_PrinterCaliNotUsed;
            // The two printer-calibration texts contain a placeholder. DoValidation formats the
            // profile file name into them before adding them.
            _printerCalibrationWarning.Type = WarningType.Error; 

            _printerDotProofCalibrationWarning = new QuarorioWarningDescription();
            _printerDotProofCalibrationWarning.Description = Localized.Resources.Properties.Resources.ErrMsg_Preproz_DotProofPrinterCaliNotUsed;
            _printerDotProofCalibrationWarning.TooltipText = Localized.Resources.Properties.Resources.ErrMsg_Preproz_DotProofPrinterCaliNotUsed;
            _printerDotProofCalibrationWarning.Type = WarningType.Error;

            _wrongContoneTypeWarning = new QuarorioWarningDescription();
			_wrongContoneTypeWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneWrongTypeTip;
			_wrongContoneTypeWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneWrongTypeTip;
			_wrongContoneTypeWarning.Type = WarningType.Error;

			_wrongMxnContoneTypeWarning = new QuarorioWarningDescription();
			_wrongMxnContoneTypeWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneWrongTypeTip;
			_wrongMxnContoneTypeWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneWrongTypeTip;
			_wrongMxnContoneTypeWarning.Type = WarningType.Error;

			_noContoneLicWarning = new QuarorioWarningDescription();
			_noContoneLicWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNoLicenceTip;
			_noContoneLicWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNoLicenceTip;
			_noContoneLicWarning.Type = WarningType.Error;

			_noDotProofWarning = new QuarorioWarningDescription();
			_noDotProofWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofNotExistTip;
			_noDotProofWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofNotExistTip;
			_noDotProofWarning.Type = WarningType.Error;

			_wrongDotProofTypeWarning = new QuarorioWarningDescription();
			_wrongDotProofTypeWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofWrongTypeTip;
			_wrongDotProofTypeWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofWrongTypeTip;
			_wrongDotProofTypeWarning.Type = WarningType.Error;

			_wrongMxnDotProofTypeWarning = new QuarorioWarningDescription();
			_wrongMxnDotProofTypeWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnDotProofWrongTypeTip;
			_wrongMxnDotProofTypeWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnDotProofWrongTypeTip;
			_wrongMxnDotProofTypeWarning.Type = WarningType.Error;

			_noDotProofLicWarning = new QuarorioWarningDescription();
			_noDotProofLicWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofNoLicenceTip;
			_noDotProofLicWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofNoLicenceTip;
			_noDotProofLicWarning.Type = WarningType.Error;

			_noICCCharacWarning = new QuarorioWarningDescription();
			_noICCCharacWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_IccCharacNotExistTip;
			_noICCCharacWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_IccCharacNotExistTip;
			// A missing characterization profile is only a Warning, while a characterization
			// profile of the wrong type is an Error.
			_noICCCharacWarning.Type = WarningType.Warning;

			_noIccInputWarning = new QuarorioWarningDescription();
			_noIccInputWarning.Description = Localized.Resources.Properties.Resources.DialogStandardOutputIntentIccMissing;
			_noIccInputWarning.TooltipText = Localized.Resources.Properties.Resources.DialogStandardOutputIntentIccMissing;
			_noIccInputWarning.Type = WarningType.Error;

			_wrongICCCharacWarning = new QuarorioWarningDescription();
			_wrongICCCharacWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_WrongIccCharacTip;
			_wrongICCCharacWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_WrongIccCharacTip;
			_wrongICCCharacWarning.Type = WarningType.Error;

			_iccGrayStandardNotAllowed = new QuarorioWarningDescription();
			_iccGrayStandardNotAllowed.Description = Localized.Resources.Properties.Resources.Dialog_Standard_GrayICCStandard;
			_iccGrayStandardNotAllowed.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_GrayICCStandard;
			_iccGrayStandardNotAllowed.Type = WarningType.Error;

			_iccMultiStandardNotAllowed = new QuarorioWarningDescription();
			_iccMultiStandardNotAllowed.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MultiStandard;
			_iccMultiStandardNotAllowed.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MultiStandard;
			_iccMultiStandardNotAllowed.Type = WarningType.Error;
			
			_inputEqualsOutputICC = new QuarorioWarningDescription();
			_inputEqualsOutputICC.Description = Localized.Resources.Properties.Resources.Dialog_Standard_ICCEqual;
			_inputEqualsOutputICC.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_ICCEqual;
			_inputEqualsOutputICC.Type = WarningType.Error;
			
			_csMismatch = new QuarorioWarningDescription();
			_csMismatch.Description = Localized.Resources.Properties.Resources.Dialog_Standard_CSMismatch;
			_csMismatch.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_CSMismatch;
			_csMismatch.Type = WarningType.Error;

			_csOutWrong = new QuarorioWarningDescription();
			_csOutWrong.Description = Localized.Resources.Properties.Resources.Dialog_Standard_WrongOutCS;
			_csOutWrong.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_WrongOutCS;
			_csOutWrong.Type = WarningType.Error;

			_alreadyExistError = new QuarorioWarningDescription();
			_alreadyExistError.Description = Localized.Resources.Properties.Resources.Dialogs_Standard_HasDuplicates;
			_alreadyExistError.TooltipText = Localized.Resources.Properties.Resources.Dialogs_Standard_HasDuplicates;
			_alreadyExistError.Type = WarningType.Error;

			_proofControlStandardsNotSet = new QuarorioWarningDescription();
			_proofControlStandardsNotSet.Description = Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardsNotSet;
			_proofControlStandardsNotSet.TooltipText = Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardsNotSet;
			// Having no proof-control entries is a Warning. An entry without a path is an Error.
			_proofControlStandardsNotSet.Type = WarningType.Warning;

			_proofControlStandardFilePathIsEmpty = new QuarorioWarningDescription();
			_proofControlStandardFilePathIsEmpty.Description = Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardFilePathIsEmpty;
			_proofControlStandardFilePathIsEmpty.TooltipText = Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardFilePathIsEmpty;
			_proofControlStandardFilePathIsEmpty.Type = WarningType.Error;

            _noDotProofXGWarning = new QuarorioWarningDescription();
            _noDotProofXGWarning.Description = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofXGNoLicenceTip;
            _noDotProofXGWarning.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_DotProofXGNoLicenceTip;
            // A Warning that DoValidation adds when the standard has the calibration sets it
            // checks for but the controller reports the XG option unavailable.
            _noDotProofXGWarning.Type = WarningType.Warning;

            _MxnFilterMismatchError = new QuarorioWarningDescription();
            _MxnFilterMismatchError.Description = Localized.Resources.Properties.Resources.Dialog_Standard_MxnFilterMismatch;
            _MxnFilterMismatchError.TooltipText = Localized.Resources.Properties.Resources.Dialog_Standard_MxnFilterMismatch;
            _MxnFilterMismatchError.Type = WarningType.Error;
            
            // All three compatibility warnings start with the same unformatted text. They differ
            // only after DoValidation formats the printer message into them.
            _mxnProfileDoesNotSupportPrinterFamily = new QuarorioWarningDescription();
            _mxnProfileDoesNotSupportPrinterFamily.Description = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportPrinterFamily.TooltipText = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportPrinterFamily.Type = WarningType.Error;

            _mxnProfileDoesNotSupportMedia = new QuarorioWarningDescription();
            _mxnProfileDoesNotSupportMedia.Description = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportMedia.TooltipText = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportMedia.Type = WarningType.Error;

            _mxnProfileDoesNotSupportPrintMode = new QuarorioWarningDescription();
            _mxnProfileDoesNotSupportPrintMode.Description = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportPrintMode.TooltipText = Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode;
            _mxnProfileDoesNotSupportPrintMode.Type = WarningType.Error;

            _connectionStringIsEmptyError = new QuarorioWarningDescription();
            _connectionStringIsEmptyError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_DatabaseIPAddressIsMissing;
            _connectionStringIsEmptyError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_DatabaseIPAddressIsMissing;
            _connectionStringIsEmptyError.Type = WarningType.Error;

            _connectionFailedError = new QuarorioWarningDescription();
            _connectionFailedError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_ConnectionFailed;
            _connectionFailedError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_ConnectionFailed;
            _connectionFailedError.Type = WarningType.Error;

            _localConnectionError = new QuarorioWarningDescription();
            _localConnectionError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Error_CP2OC;
            _localConnectionError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Error_CP2OC;
            _localConnectionError.Type = WarningType.Error;

            _projectNotselected = new QuarorioWarningDescription();
            _projectNotselected.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_SelectProject;
            _projectNotselected.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_SelectProject;
            _projectNotselected.Type = WarningType.Error;

            // A Warning, so a selected project without matching inks can still be saved.
            _noMatchingPrintingInksWarning= new QuarorioWarningDescription();
            _noMatchingPrintingInksWarning.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_NoMatchingPrintingInk;
            _noMatchingPrintingInksWarning.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_NoMatchingPrintingInk;
            _noMatchingPrintingInksWarning.Type = WarningType.Warning;
            
            _notSupportedSettingsExistError = new QuarorioWarningDescription();
            _notSupportedSettingsExistError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_UnSupportedSettings;
            _notSupportedSettingsExistError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_MCP_UnSupportedSettings;
            _notSupportedSettingsExistError.Type = WarningType.Error;

            _mcpStandardTypeMixError = new QuarorioWarningDescription();
            _mcpStandardTypeMixError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_McpToNonMcpStandardNameMix;
            _mcpStandardTypeMixError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_McpToNonMcpStandardNameMix;
            _mcpStandardTypeMixError.Type = WarningType.Error;

            _nonMcpStandardTypeMixError = new QuarorioWarningDescription();
            _nonMcpStandardTypeMixError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_NonMcpToMcpStandardNameMix;
            _nonMcpStandardTypeMixError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_NonMcpToMcpStandardNameMix;
            _nonMcpStandardTypeMixError.Type = WarningType.Error;

            // The text is fixed and no file name is formatted in, so the entry keeps the same key
            // on every pass.
            _forbiddenCharactersInNameError = new QuarorioWarningDescription();
            _forbiddenCharactersInNameError.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.Type = WarningType.Error;
		}

		/// <summary>
		/// Rebuilds the full set of warnings from the current state, then diffs it against the
		/// shown set, recolours the visualizer and updates the save command.
		/// </summary>
		private void DoValidation()
		{
			// The warning fields are null until CreateWarnings runs. Imported standards never call
			// CreateWarnings, so for them this method does nothing.
			if (_controller.Standard.IsStandardNull || _noNameWarning == null || _noPrinterWarning == null)
				return;
			
			// V1 standards keep only the obsolete-version error set in Init. Returning here stops
			// the diff from removing it.
			if (_controller.StandardDetail.IsOpenColorStandardV1)
				return;

			// The user needs to be aware that duplicated errors are displayed only once,
			// and that they will turn off all at once
            Dictionary<string, IWarningDescription> updatedDescriptionsList = new Dictionary<string, IWarningDescription>();

			// A blank or whitespace-only name gives the no-name error.
			if (String.IsNullOrEmpty(_quarorioStandardGeneralCtrl.Names.Text.Trim()))
			{
				// Add cannot collide here because the dictionary is still empty.
				updatedDescriptionsList.Add(_noNameWarning.Description, _noNameWarning);
			}
            else if (_quarorioStandardGeneralCtrl.Names.Text.Trim().Length > 100)
            {
                // Example: a name of 101 characters after trimming gets this error, while 100
                // characters followed by spaces trims to 100 and does not. Empty names take the
                // branch above instead, so only one of the two name errors appears.
                updatedDescriptionsList.Add(_standardNameToLongWarning.Description, _standardNameToLongWarning);
            }

			// TryGetIsOCStandard fills this value through out. When the call returns false, both
			// type-mix checks are skipped.
			bool isOCStandard;
			// The type-mix checks run only when the standard reports its type.
			if (_controller.Standard.TryGetIsOCStandard(out isOCStandard))
			{
			 // The detail is in database mode but the standard is not a multicolour one. The next
			 // test covers the reverse case, so at most one of the two errors is added.
			 if (_controller.IsOCDetail && !isOCStandard)
                 {
				    updatedDescriptionsList.Add(_mcpStandardTypeMixError.Description, _mcpStandardTypeMixError);
                 }

                if (!_controller.IsOCDetail & isOCStandard)
                 {
				    updatedDescriptionsList.Add(_nonMcpStandardTypeMixError.Description, _nonMcpStandardTypeMixError);
                 }
			}

            // Errors when another standard already has the same name and detail version.
            if (_controller.IsExistingDuplicateStandardNameAndDetailVersionCheck())
            {
                updatedDescriptionsList.Add(_versionNotUniqueError.Description, _versionNotUniqueError);
            }

			// The version text is trimmed, so spaces alone count as no version.
			if (String.IsNullOrEmpty(_quarorioStandardGeneralCtrl.Version.Trim()))
			{
				updatedDescriptionsList.Add(_noVersionTextSettedWarning.Description, _noVersionTextSettedWarning);
			}

			// At least one calibration set is required.
			if (_controller.RelatedCaliContainers.GetCaliContainersCount() == 0)
			{
				// Uses the total count from RelatedCaliContainers. The compatibility checks
				// further down ask only for the sets that are not deactivated.
				updatedDescriptionsList.Add(_noCalibrationSetChoosedWarning.Description, _noCalibrationSetChoosedWarning);
			}

            // This tests _controller.Standard.Name, not the text box. The text box value reaches
            // the standard through ChangeName in _controller_ParamsChanged before validation runs.
            Regex forbiddcenChars = new Regex(FORBIDDEN_CHARACTERS_REGEX);
            // Example: a name such as A/B matches through the slash and gets the error, while A-B
            // does not. The ContainsKey guard keeps Add from throwing if the same text is already
            // present.
            if (forbiddcenChars.IsMatch(_controller.Standard.Name.Trim()) && !updatedDescriptionsList.ContainsKey(_forbiddenCharactersInNameError.Description))
            {
                updatedDescriptionsList.Add(_forbiddenCharactersInNameError.Description, _forbiddenCharactersInNameError);
            }

            // Independent of the name and version checks above, so a duplicate can be listed
            // alongside them.
            if (_controller.HasStandardDuplicate())
            {
                updatedDescriptionsList.Add(_alreadyExistError.Description, _alreadyExistError);
            }

		    #region Color management (standard correctness related checks)

		    // Outside database mode the checks depend on the profile type, followed by the
		    // proof-control checks. In database mode only the connection chain in the else branch
		    // runs.
		    if (!_controller.IsOCDetail)
		    {

                // A profile type other than the three cases adds no colour management entries, but
                // the proof-control checks below still run.
                switch (_controller.TypeOfProfile)
                {
                    case ProfileType.ProofProfile:
                        // Slot 0 is the contone input, slot 1 the dotproof input and slot 2 the
                        // characterization colour space. Undefined means the colour space is not
                        // known and is ignored in the mismatch check.
                        var usedColorPsaces = new ColorSpace[]
                        {
                            ColorSpace.csUnknown,ColorSpace.csUnknown,ColorSpace.csUnknown
                        };

                        //MxFile
                        if (!String.IsNullOrEmpty(_controller.MxContoneProfile) || !String.IsNullOrEmpty(_controller.MxDotProofProfile))
                        {
                            //mx file contone
                            if (!String.IsNullOrEmpty(_controller.MxContoneProfile))
                            {
                                // Only the first failing check is reported, in this order:
                                // existence, checksum, type, licence, printer calibration usage. A
                                // checksum mismatch hides any type or licence problem.
                                if (!_controller.MxProperties.ContoneExist())
                                {
                                    // The file name is formatted into the description, so the
                                    // dictionary key changes when the file changes. The shared
                                    // warning instance is mutated on each pass.
                                    _noContoneWarning.Description = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNotExistTip, _controller.MxContoneProfile);
                                    _noContoneWarning.TooltipText = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_ContoneNotExistTip, _controller.MxContoneProfile);
                                    updatedDescriptionsList.Add(_noContoneWarning.Description, _noContoneWarning);
                                }
                                else if (!_controller.MxProperties.ContoneChecksumCheck())
                                {
                                    updatedDescriptionsList.Add(_wrongChecksumMxContoneWarning.Description, _wrongChecksumMxContoneWarning);
                                }
                                else if (!_controller.MxProperties.ContoneCheckType())
                                {
                                    updatedDescriptionsList.Add(_wrongContoneTypeWarning.Description, _wrongContoneTypeWarning);
                                }
                                else if (!_controller.MxProperties.ContoneCheckLicences())
                                {
                                    updatedDescriptionsList.Add(_noContoneLicWarning.Description, _noContoneLicWarning);
                                }
                                else if (!_controller.MxProperties.ContoneCheckPrinterCaliUsage())
                                {
                                    // The printer-calibration text names the contone file, so each
                                    // file gets its own dictionary key. Changing the file replaces
                                    // the entry in the next diff.
                                    _printerCalibrationWarning.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_Preproz_PrinterCaliNotUsed, _controller.MxContoneProfile);
                                    _printerCalibrationWarning.TooltipText = string.Format(Localized.Resources.Properties.Resources.ErrMsg_Preproz_PrinterCaliNotUsed, _controller.MxContoneProfile);
                                    updatedDescriptionsList.Add(_printerCalibrationWarning.Description, _printerCalibrationWarning);
                                }
                            }

                            //mx file dotproof
                            if (!String.IsNullOrEmpty(_controller.MxDotProofProfile))
                            {
                                if (!_controller.MxProperties.DotProofExist())
                                {
                                    _noDotProofWarning.Description = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_DotProofWrongTypeTip, _controller.MxDotProofProfile);
                                    _noDotProofWarning.TooltipText = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_DotProofWrongTypeTip, _controller.MxDotProofProfile);
                                    updatedDescriptionsList.Add(_noDotProofWarning.Description, _noDotProofWarning);
                                }
                                else if (!_controller.MxProperties.DotProofChecksumCheck())
                                {
                                    // Goes through AddWarning rather than Add, so a description
                                    // that is already present is skipped instead of throwing.
                                    AddWarning(_wrongChecksumMxDotProofWarning, ref updatedDescriptionsList);
                                }
                                else if (!_controller.MxProperties.DotProofCheckType())
                                {
                                    updatedDescriptionsList.Add(_wrongDotProofTypeWarning.Description, _wrongDotProofTypeWarning);
                                }
                                else if (!_controller.MxProperties.DotProofCheckLicences())
                                {
                                    updatedDescriptionsList.Add(_noDotProofLicWarning.Description, _noDotProofLicWarning);
                                }
                                else if (!_controller.MxProperties.DotProofCheckPrinterCaliUsage())
                                {
                                    _printerDotProofCalibrationWarning.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_Preproz_DotProofPrinterCaliNotUsed, _controller.MxDotProofProfile);
                                    _printerDotProofCalibrationWarning.TooltipText = string.Format(Localized.Resources.Properties.Resources.ErrMsg_Preproz_DotProofPrinterCaliNotUsed, _controller.MxDotProofProfile);
                                    updatedDescriptionsList.Add(_printerDotProofCalibrationWarning.Description, _printerDotProofCalibrationWarning);
                                }

                                // This check runs even if an earlier dotproof check failed, so it
                                // can be added alongside one of them.
                                if (_controller.StandardDetail.HasMxcCaliSets() && !_controller.IsDotProogXGAvailable)
                                {
                                    updatedDescriptionsList.Add(_noDotProofXGWarning.Description, _noDotProofXGWarning);
                                }
                            }
                        }
                        else
                        {
                            // Neither MX file is set. This one error is listed, and the existence,
                            // checksum, type and licence checks are all skipped.
                            updatedDescriptionsList.Add(_wrongMxWarning.Description, _wrongMxWarning);
                        }

                        //icc characterization
                        if (String.IsNullOrEmpty(_controller.IccCharacterizationProfile) || !_controller.MxProperties.IccCharacterizationExist())
                        {
                            // With no profile set, an empty name is formatted in. Because the text
                            // differs from a filled-in one, switching between unset and set
                            // profiles replaces the entry.
                            _noICCCharacWarning.Description = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_IccCharacNotExistTip, _controller.IccCharacterizationProfile);
                            _noICCCharacWarning.TooltipText = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_IccCharacNotExistTip, _controller.IccCharacterizationProfile);
                            updatedDescriptionsList.Add(_noICCCharacWarning.Description, _noICCCharacWarning);
                        }
                        else if (!_controller.MxProperties.IccCharacterizationCheckType())
                        {
                            // The type check runs only once the file exists, so a missing file
                            // never gives both entries.
                            updatedDescriptionsList.Add(_wrongICCCharacWarning.Description, _wrongICCCharacWarning);
                        }

                        //color spaces
                        if (_controller.MxProperties.ContoneInputCS != null)
                        {
                            // Only colour spaces the properties report are recorded. A null value
                            // leaves the slot unknown and out of the comparison.
                            usedColorPsaces[0] = _controller.MxProperties.ContoneInputCS.Value;
                        }
                        if (_controller.MxProperties.ContoneOutputCS != null)
                        {
                            if (_controller.MxProperties.ContoneOutputCS.Value != ColorSpace.csCMYK)
                            {
                                // The output side must be CMYK. Any other reported output adds
                                // _csOutWrong. Output spaces are not part of the slot array.
                                updatedDescriptionsList.Add(_csOutWrong.Description, _csOutWrong);
                            }
                        }

                        if (_controller.MxProperties.DotProofInputCS != null)
                        {
                            usedColorPsaces[1] = _controller.MxProperties.DotProofInputCS.Value;
                        }
                        if (_controller.MxProperties.DotProofOutputCS != null)
                        {
                            if (_controller.MxProperties.DotProofOutputCS.Value != ColorSpace.csCMYK)
                            {
                                AddWarning(_csOutWrong, ref updatedDescriptionsList);
                            }
                        }

                        if (_controller.MxProperties.CaracterizationCS != null)
                        {
                            // The characterization space fills the last slot, so it takes part in
                            // the mismatch check only when both input slots are unknown or equal
                            // to it.
                            usedColorPsaces[2] = _controller.MxProperties.CaracterizationCS.Value;
                        }
                        
                        // Finds the first slot that is not Undefined. For example, [Undefined,
                        // CMYK, RGB] gives CMYK.
                        var firstDefined = ColorSpace.csUnknown;
                        foreach (var cs in usedColorPsaces)
                        {
                            if (cs != ColorSpace.csUnknown && firstDefined == ColorSpace.csUnknown)
                            {
                                firstDefined = cs;
                                break;
                            }
                        }

                        // With [Undefined, CMYK, RGB], RGB differs from CMYK, so _csMismatch is
                        // added once and the loop stops. If all slots are Undefined, no mismatch
                        // is reported.
                        if (firstDefined != ColorSpace.csUnknown)
                        {
                            // Example: [CMYK, CMYK, unknown] finds no differing slot and adds
                            // nothing. [RGB, CMYK, CMYK] stops at the second slot and adds the
                            // mismatch.
                            foreach (var cs in usedColorPsaces)
                            {
                                if (cs != ColorSpace.csUnknown && cs != firstDefined)
                                {
                                    updatedDescriptionsList.Add(_csMismatch.Description, _csMismatch);
                                    // Stopping at the first difference also keeps _csMismatch from
                                    // being added a second time, which Add would reject by
                                    // throwing.
                                    break;
                                }
                            }
                        }
                        
                        break;
                    case ProfileType.InputProfile:
                        // A gray input is rejected, but the remaining input checks still run and
                        // can add their own entries.
                        if (_controller.IccProperties.InputCS == ColorSpace.csGray)
                        {
                            updatedDescriptionsList.Add(_iccGrayStandardNotAllowed.Description, _iccGrayStandardNotAllowed);
                        }

                        // Input and output are compared only after the ICC properties validate.
                        // The equality test needs a non-empty input profile.
                        if (_controller.IccProperties.Validate())
                        {
                            // The == operator compares strings ordinally, so two paths that differ
                            // only in letter case count as different profiles.
                            if (!String.IsNullOrEmpty(_controller.IccProperties.InputProfile) && _controller.IccProperties.InputProfile == _controller.IccProperties.OutputProfile)
                            {
                                updatedDescriptionsList.Add(_inputEqualsOutputICC.Description, _inputEqualsOutputICC);
                            }
                        }

                        if (String.IsNullOrEmpty(_controller.IccInputProfile))
                        {
                            // A missing input profile gives the output-intent error. The type
                            // check runs only for a profile that is set.
                            updatedDescriptionsList.Add(_noIccInputWarning.Description, _noIccInputWarning);
                        }
                        else if (!_controller.IccProperties.IccInputCheckType())
                        {
                            updatedDescriptionsList.Add(_wrongIccWarning.Description, _wrongIccWarning);
                        }

                        if (String.IsNullOrEmpty(_controller.IccOutputProfile))
                        {
                            // Checked independently of the input result, so input and output
                            // problems can both be listed.
                            updatedDescriptionsList.Add(_wrongIccOutput.Description, _wrongIccOutput);
                        }

                        break;
                    case ProfileType.DeviceLink:

                        //MxnFile
                        if (!String.IsNullOrEmpty(_controller.MxnContoneProfile) || !String.IsNullOrEmpty(_controller.MxnDotProofProfile))
                        {
                            // Mirrors the MX chains above without the printer-calibration usage
                            // step. The existence, checksum and type entries are MXN-specific,
                            // while the licence, dotproof-existence and XG entries are the same
                            // instances the MX branch uses.
                            if (!String.IsNullOrEmpty(_controller.MxnContoneProfile))
                            {
                                if (!_controller.MxnProperties.ContoneExist())
                                {
                                    // The message is formatted once into a local and used for both
                                    // texts. The result matches the double formatting in the MX
                                    // branch.
                                    String noMxnContoneWarningMessage = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_MxnContoneNotExistTip, _controller.MxnContoneProfile);
                                    _noMxnContoneWarning.Description = noMxnContoneWarningMessage;
                                    _noMxnContoneWarning.TooltipText = noMxnContoneWarningMessage;
                                    updatedDescriptionsList.Add(_noMxnContoneWarning.Description, _noMxnContoneWarning);
                                }
                                else if (!_controller.MxnProperties.ContoneChecksumCheck())
                                {
                                    updatedDescriptionsList.Add(_wrongChecksumMxnContoneWarning.Description, _wrongChecksumMxnContoneWarning);
                                }
                                else if (!_controller.MxnProperties.ContoneCheckType())
                                {
                                    updatedDescriptionsList.Add(_wrongMxnContoneTypeWarning.Description, _wrongMxnContoneTypeWarning);
                                }
                                else if (!_controller.MxnProperties.ContoneCheckLicences())
                                {
                                    updatedDescriptionsList.Add(_noContoneLicWarning.Description, _noContoneLicWarning);
                                }
                            }

                            if (!String.IsNullOrEmpty(_controller.MxnDotProofProfile))
                            {
                                if (!_controller.MxnProperties.DotProofExist())
                                {
                                    String noMxnDotProofWarningMessage = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_DotProofWrongTypeTip, _controller.MxnDotProofProfile);
                                    _noDotProofWarning.Description = noMxnDotProofWarningMessage;
                                    _noDotProofWarning.TooltipText = noMxnDotProofWarningMessage;
                                    updatedDescriptionsList.Add(_noDotProofWarning.Description, _noDotProofWarning);
                                }
                                else if (!_controller.MxnProperties.DotProofChecksumCheck())
                                {
                                    updatedDescriptionsList.Add(_wrongChecksumMxnDotProofWarning.Description, _wrongChecksumMxnDotProofWarning);
                                }
                                else if (!_controller.MxnProperties.DotProofCheckType())
                                {
                                    updatedDescriptionsList.Add(_wrongMxnDotProofTypeWarning.Description, _wrongMxnDotProofTypeWarning);
                                }
                                else if (!_controller.MxnProperties.DotProofCheckLicences())
                                {
                                    updatedDescriptionsList.Add(_noDotProofLicWarning.Description, _noDotProofLicWarning);
                                }

                                if (_controller.StandardDetail.HasMxcCaliSets() == true && _controller.IsDotProogXGAvailable == false)
                                {
                                    updatedDescriptionsList.Add(_noDotProofXGWarning.Description, _noDotProofXGWarning);
                                }
                            }

                            // NoFilter skips the filter compatibility check altogether.
                            if (_controller.MxnProperties.MxnMeasureMode != StandardProofControlFilter.NotDefined)
                            {
                                if (!_controller.Standard.CheckMxnFilter(_controller.MxnProperties.MxnMeasureMode))
                                {
                                    // The measure mode's ToString name goes into the text, so each
                                    // mismatching mode gets its own key.
                                    String mxnFilterMismatch = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_MxnFilterMismatch, _controller.MxnProperties.MxnMeasureMode.ToString());
                                    _MxnFilterMismatchError.Description = mxnFilterMismatch;
                                    _MxnFilterMismatchError.TooltipText = mxnFilterMismatch;
                                    updatedDescriptionsList.Add(_MxnFilterMismatchError.Description, _MxnFilterMismatchError);
                                }

                            }
                        }
                        else
                        {
                            // Neither MXN file is set. Only this error is listed, and the file and
                            // filter checks are skipped.
                            updatedDescriptionsList.Add(_wrongMxnWarning.Description, _wrongMxnWarning);
                        }

                        //characterization
                        if (String.IsNullOrEmpty(_controller.MxnIccCharacterizationProfile) || !_controller.MxnProperties.IccCharacterizationExist())
                        {
                            // As in the MX branch, a missing or unset characterization profile
                            // gives the same shared warning with the file name formatted in.
                            String noIccCharacterizationWarningMessage = String.Format(Localized.Resources.Properties.Resources.Dialog_Standard_IccCharacNotExistTip, _controller.MxnIccCharacterizationProfile);
                            _noICCCharacWarning.Description = noIccCharacterizationWarningMessage;
                            _noICCCharacWarning.TooltipText = noIccCharacterizationWarningMessage;
                            updatedDescriptionsList.Add(_noICCCharacWarning.Description, _noICCCharacWarning);
                        }
                        else if (!_controller.MxnProperties.IccCharacterizationCheckType())
                        {
                            updatedDescriptionsList.Add(_wrongICCCharacWarning.Description, _wrongICCCharacWarning);
                        }

                        // The three inputs are fetched once and passed to all six compatibility
                        // checks: the standard's sets that are not deactivated, the activated
                        // printing-colour printer types and the activated papers.
                        IEnumerable<CaliContainer> notDeactivatedCaliSets = _controller.RelatedCaliContainers.GetNotDeactivatedCaliContainers();
                        IEnumerable<Guid> activatedPrinterTypeIds = _controller.Pools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.PrintingColor);
                        IEnumerable<Guid> activatedPaperIds = _controller.Pools.PaperPool.GetAllActivatedPaperIDs();
                        // Initialised so the variable is definitely assigned. Each check that runs
                        // overwrites it through out, and only the failing check's message is used.
                        String printersCompatibilityMsg = String.Empty;

                        // Only the first failing compatibility check is reported. The order is
                        // contone print mode, media, printer family, then the same three for
                        // dotproof. The out message is overwritten by each call that runs.
                        if (!_controller.MxnProperties.ContonePrintModeCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            // All three compatibility warnings use the same resource format.
                            // Formatted with the same printer message, they would collide as
                            // dictionary keys, so an existing key is skipped.
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportPrintMode.Description))
                            {
                                // Example: if the contone print-mode check fails with message M,
                                // the description becomes the shared format filled with M. If a
                                // later pass returns M2, the key changes and the diff swaps the
                                // old entry for the new one.
                                _mxnProfileDoesNotSupportPrintMode.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportPrintMode.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportPrintMode.Description, _mxnProfileDoesNotSupportPrintMode);
                            }
                        }
                        else if (!_controller.MxnProperties.ContoneMediaCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportMedia.Description))
                            {
                                _mxnProfileDoesNotSupportMedia.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportMedia.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportMedia.Description, _mxnProfileDoesNotSupportMedia);
                            }
                        }
                        else if (!_controller.MxnProperties.ContonePrinterFamilyCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportPrinterFamily.Description))
                            {
                                _mxnProfileDoesNotSupportPrinterFamily.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportPrinterFamily.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportPrinterFamily.Description, _mxnProfileDoesNotSupportPrinterFamily);
                            }
                        }
                        else if (!_controller.MxnProperties.DotProofPrintModeCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportPrintMode.Description))
                            {
                                _mxnProfileDoesNotSupportPrintMode.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportPrintMode.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportPrintMode.Description, _mxnProfileDoesNotSupportPrintMode);
                            }
                        }
                        else if (!_controller.MxnProperties.DotProofMediaCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportMedia.Description))
                            {
                                _mxnProfileDoesNotSupportMedia.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportMedia.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportMedia.Description, _mxnProfileDoesNotSupportMedia);
                            }
                        }
                        else if (!_controller.MxnProperties.DotProofPrinterFamilyCheck(notDeactivatedCaliSets, activatedPrinterTypeIds, activatedPaperIds, out printersCompatibilityMsg))
                        {
                            if (!updatedDescriptionsList.ContainsKey(_mxnProfileDoesNotSupportPrinterFamily.Description))
                            {
                                _mxnProfileDoesNotSupportPrinterFamily.Description = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                _mxnProfileDoesNotSupportPrinterFamily.TooltipText = String.Format(Localized.Resources.Properties.Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, printersCompatibilityMsg);
                                updatedDescriptionsList.Add(_mxnProfileDoesNotSupportPrinterFamily.Description, _mxnProfileDoesNotSupportPrinterFamily);
                            }
                        }

                        break;
            }

                // The proof-control checks run for every profile type, but only outside the
                // multicolour database mode.
                if (_controller.Standard.GetStandardProofControls().Count == 0)
                {
                    // The literal ProofControl fills the resource's placeholder. The text is the
                    // same on every pass, so the entry keeps a stable key while the condition
                    // holds.
                    var proofControlStandardsNotSetMessage = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardsNotSet, "ProofControl");
                    _proofControlStandardsNotSet.Description = proofControlStandardsNotSetMessage;
                    _proofControlStandardsNotSet.TooltipText = proofControlStandardsNotSetMessage;
                    updatedDescriptionsList.Add(_proofControlStandardsNotSet.Description,
                        _proofControlStandardsNotSet);
                }
                else
                {
                    // A single entry without a path stops the file checks below. Only one
                    // empty-path error is shown, however many entries lack a path.
                    var hasEmptyProofPath = false;
                    foreach (var standardProofControl in _controller.Standard.GetStandardProofControls())
                    {
                        if (string.IsNullOrEmpty(standardProofControl.FilePathName))
                        {
                            var emptyFileNameMessage = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardFilePathIsEmpty, "ProofControl");
                            _proofControlStandardFilePathIsEmpty.Description = emptyFileNameMessage;
                            _proofControlStandardFilePathIsEmpty.TooltipText = emptyFileNameMessage;
                            updatedDescriptionsList.Add(_proofControlStandardFilePathIsEmpty.Description, _proofControlStandardFilePathIsEmpty);

                            hasEmptyProofPath = true;
                            break;
                        }
                    }

                    if (!hasEmptyProofPath)
                    {
                        // Incorrect file name warning
                        foreach (var standardProofControl in _controller.Standard.GetStandardProofControls())
                        {
                            if (!string.IsNullOrEmpty(standardProofControl.FilePathName))
                            {
                                // File.Exists also returns false for a path that names a
                                // directory, is malformed or cannot be accessed, so those entries
                                // are reported as missing too.
                                if (!File.Exists(standardProofControl.FilePathName))
                                {
                                    // The message uses the bare file name; the tooltip carries the
                                    // full path.
                                    var message = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExist,
                                        "ProofControl", Path.GetFileName(standardProofControl.FilePathName));
                                    // The tooltip gets the full path, so entries whose bare file
                                    // names match can still be told apart by hovering.
                                    var tooltipText = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExist,
                                        "ProofControl", standardProofControl.FilePathName);
                                    // A new instance is created per file, keyed by its message.
                                    // Missing files with different names give separate entries.
                                    var warning = new QuarorioWarningDescription(message, WarningType.Error, tooltipText);
                                    // The key is built from the bare file name. For a\x.std and
                                    // b\x.std, only the first missing file is listed, because
                                    // AddWarning drops the second text.
                                    AddWarning(warning, ref updatedDescriptionsList);
                                }
                            }
                        }
                        // Invalid file warning
                        foreach (var standardProofControl in _controller.Standard.GetStandardProofControls())
                        {
                            if (!string.IsNullOrEmpty(standardProofControl.FilePathName) && File.Exists(standardProofControl.FilePathName))
                            {
                                // This loads the file so that IsStandardFileValid is current. The
                                // backing and duplicate loops below read that flag and rely on
                                // this loop having run first.
                                standardProofControl.FillPatchesFromFile(true);
                                if (!standardProofControl.IsStandardFileValid)
                                {
                                    // Here the full path goes into the message as well as the
                                    // tooltip, and the arguments are passed path first, then
                                    // ProofControl, unlike the other proof-control texts.
                                    var message = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ProofControlStandardFileNotValid,
                                        standardProofControl.FilePathName,
                                        "ProofControl");
                                    var warning = new QuarorioWarningDescription(message, WarningType.Error, message);
                                    AddWarning(warning, ref updatedDescriptionsList);
                                }
                            }
                        }
                        // No backing warning

                        foreach (var standardProofControl in _controller.Standard.GetStandardProofControls())
                        {
                            // Missing or invalid files are skipped here because the loops above
                            // already report them.
                            if (!string.IsNullOrEmpty(standardProofControl.FilePathName) && File.Exists(standardProofControl.FilePathName) && standardProofControl.IsStandardFileValid)
                            {
                                // Only NotDefined is reported. Any other backing value passes this
                                // check.
                                if (standardProofControl.Backing == StandardProofControlBacking.NotDefined)
                                {
                                    var message = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefined,
                                    "ProofControl", Path.GetFileName(standardProofControl.FilePathName));

                                    var warningToolTip = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefined,
                                    "ProofControl", standardProofControl.FilePathName);

                                    var warning = new QuarorioWarningDescription(message, WarningType.Error, warningToolTip);
                                    AddWarning(warning, ref updatedDescriptionsList);
                                }                                
                            }
                        }

                        // No duplications
                        foreach (var standardProofControl in _controller.Standard.GetStandardProofControls())
                        {
                            // Only entries with an existing, valid file take part in the duplicate
                            // comparison. The inner loop stops at the first match, so each entry
                            // adds at most one message.
                            if (!string.IsNullOrEmpty(standardProofControl.FilePathName) && File.Exists(standardProofControl.FilePathName) && standardProofControl.IsStandardFileValid)
                            {
                                foreach (var aditionalStandardProofControl in _controller.Standard.GetStandardProofControls())
                                {
                                    if (!string.IsNullOrEmpty(aditionalStandardProofControl.FilePathName) && File.Exists(aditionalStandardProofControl.FilePathName) && aditionalStandardProofControl.IsStandardFileValid && StandardProofControl.AreSame(standardProofControl, aditionalStandardProofControl))
                                    {
                                        var message = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurations,
                                            "ProofControl",
                                            Path.GetFileName(standardProofControl.FilePathName));

                                        var warningTooltip = string.Format(Localized.Resources.Properties.Resources.Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurations,
                                            "ProofControl",
                                            standardProofControl.FilePathName);

                                        var warning = new QuarorioWarningDescription(message, WarningType.Error, warningTooltip);
                                        // AddWarning keeps equal texts from throwing when several
                                        // entries with the same bare file name are duplicates.
                                        AddWarning(warning, ref updatedDescriptionsList);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
    		}
            else
            {
                // Only the first problem in this chain is reported: empty connection string, then
                // failed connection, then no project selected, then no matching inks.
                if (_quarorioStandardDataBaseConnectionCtrl.ConnectionStringIsEmpty)
                {
                    // ConnectionStringIsEmpty is read from the connection control, not from the
                    // model, so this check follows what the control reports.
                    updatedDescriptionsList.Add(_connectionStringIsEmptyError.Description, _connectionStringIsEmptyError);
                }
                else
                {
                    if (_controller.MxnStandardModel.McpConnectionStatus == McpConnectionStatus.Failed)
                    {
                        // Any connection status other than Failed moves on to the project check.
                        updatedDescriptionsList.Add(_connectionFailedError.Description, _connectionFailedError);
                    }
                    else
                    {
                        if (_controller.MxnStandardModel.SelectedProject == null)
                        {
                            updatedDescriptionsList.Add(_projectNotselected.Description, _projectNotselected);
                        }
                        else
                        {
                            // An empty colour list is reported as a warning, so it does not block
                            // saving.
                            if (_controller.MxnStandardModel.Colors.Count < 1)
                            {
                                // Reached only with a non-empty connection string, a connection
                                // that has not failed and a selected project.
                                updatedDescriptionsList.Add(_noMatchingPrintingInksWarning.Description, _noMatchingPrintingInksWarning);
                            }
                        }
                    }
                }
            }

		    #endregion
            // The observer is notified here and again inside UpdateWarningsFromTheList when the
            // list changed.
            _errorObserver.ErrorListChangedFireUp();
			// Order matters: the observer list must be updated before the colour and the save
			// button read it.
			UpdateWarningsFromTheList(updatedDescriptionsList);
			UpdateErrorVisualiser();
			UpdateOKButton();
		}

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key. Use this overload wherever
        /// the same description can already be present, for example _csOutWrong, which both the
        /// contone and dotproof output checks can add.
        /// </summary>
        private void AddWarning(IWarningDescription desc, ref Dictionary<string, IWarningDescription> updatedDescriptionsList)
        {
            // Compares by the current Description text, not by instance. Two different instances
            // with equal text keep only the first.
            if (!updatedDescriptionsList.ContainsKey(desc.Description))
            {
                updatedDescriptionsList.Add(desc.Description, desc);
            }
        }

		/// <summary>
		/// Maps the observer's contents to one of three colours. Any Error gives the error colour.
		/// Otherwise any Warning gives LemonChiffon. A null or empty list, or entries of other
		/// types, give the third colour.
		/// </summary>
		private void UpdateErrorVisualiser()
		{
            // The list also holds entries added outside DoValidation, such as the in-use warning,
            // so they count toward the colour as well.
            var errorList = _errorObserver.GetAllErrors();

			// Scanning stops at the first error. Warnings are only noted while no error has been
			// seen, and once an error exists they no longer affect the colour.
			bool noErrorsOccured = true;
			bool existWarnings = false;

            if (errorList != null)
            {
                foreach (var item in errorList)
                {
                    if (item.Type == WarningType.Error)
                    {
                        noErrorsOccured = false;
                        break;
                    }
                    else if (item.Type == WarningType.Warning)
                    {
                        existWarnings = true;
                    }
                }
            }

            // Example: for [Warning, Error] the loop first sets existWarnings, then stops at the
            // Error, and the result is the error colour.
            if (noErrorsOccured)
            {
                if (existWarnings)
                    _errorVisualizerBackColor = Color.LemonChiffon;
                else
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
            }
            else
            {
                // The error colour is the same as the field's initial value, so the panel shows
                // the error colour until the first validation.
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }

			// Refresh repaints the table, and tableLayoutPanel_CellPaint uses the new colour for
			// the visualizer cell.
			tableLayoutPanel.Refresh();
		}

		/// <summary>
		/// Diffs the new set against the current one by Description. Only the differences are
		/// pushed to the observer.
		/// </summary>
		private void UpdateWarningsFromTheList(Dictionary<String, IWarningDescription> updatedDescriptionsList)
		{
			var newWarnings = new List<IWarningDescription>();
			var removedWarnings = new List<IWarningDescription>();

			// First we make a list with the new warnings
			foreach (IWarningDescription desc in updatedDescriptionsList.Values)
			{
				// A warning counts as new when its description text was not shown before, even if
				// the same instance was.
				if (!_descriptionsList.ContainsKey(desc.Description))
				{
					// Example: shown {A, B} and new {B, C}. C is new and A is removed, while B is
					// left untouched in the observer.
					newWarnings.Add(desc);
				}
			}

			// Then we make a list with the warnings to remove
			foreach (IWarningDescription desc in _descriptionsList.Values)
			{
				if (!updatedDescriptionsList.ContainsKey(desc.Description))
				{
					removedWarnings.Add(desc);
				}
			}

            // The observer is notified only if something was actually added or removed.
            if (newWarnings.Count > 0 || removedWarnings.Count > 0)
            {
                // Warnings which are not in the list should be added.
                foreach (IWarningDescription desc in newWarnings)
                {
                    // This calls the one-argument AddWarning, which writes to the observer, not
                    // the dictionary helper used during validation.
                    AddWarning(desc);
                }

                // Warnings which are no longer in the list should be removed.
                foreach (IWarningDescription desc in removedWarnings)
                {
                    RemoveWarning(desc);
                }

                // Sent only when something changed. DoValidation has already sent one notification
                // before this diff.
                _errorObserver.ErrorListChangedFireUp();
            }

			// The updated dictionary becomes the live list. Entries are keyed by Description text,
			// so a warning whose text was reformatted (for example with another file name) counts
			// as one removed and one new warning.
			_descriptionsList.Clear();
			// After the assignment, _descriptionsList and the caller's dictionary are the same
			// object. The Clear above acts on the previous dictionary only.
			_descriptionsList = updatedDescriptionsList;
		}

        /// <summary>
        /// Lists a fixed unsupported-version error through the normal diff path, so it sits in
        /// _descriptionsList like a validation result.
        /// </summary>
        private void UpdateObsoleteVersionError()
        {
            // Init calls this before any validation, so _descriptionsList is still empty and the
            // diff reports this single entry as new.
            var updatedDescriptionsList = new Dictionary<string, IWarningDescription>();

            // Force this warning (non-removable)
            IWarningDescription warning = new QuarorioWarningDescription();
            warning.Description = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_UnsupportedOpenColorStandardVersion;
            warning.TooltipText = Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Validation_UnsupportedOpenColorStandardVersion;
            warning.Type = WarningType.Error;
            updatedDescriptionsList.Add(warning.Description, warning);

            // This goes through the diff, so the error is stored in _descriptionsList.
            // DoValidation returns early for V1 standards, so no later pass removes it.
            UpdateWarningsFromTheList(updatedDescriptionsList);            
        }

        /// <summary>
        /// Joins the workflow names pairwise with the comma format. For ["A","B","C"] the format is
        /// applied twice: first to A and B, then to that result and C.
        /// </summary>
        private void UpdateInUseWarning(List<String> workflowNames)
        {
            // A null or empty list adds nothing.
            if ((workflowNames != null) && (workflowNames.Count > 0))
            {
                String workflowName = String.Empty;
                for (int i = 0; i < workflowNames.Count; i++)
                {
                    if (i == 0)
                    {
                        workflowName = workflowNames[i];
                    }
                    else
                    {
                        workflowName = String.Format(Localized.Resources.Properties.Resources.CommaDelimiterFormat, workflowName, workflowNames[i]);
                    }
                }

                // Force this warning (non-removable)
                String message = String.Format(Localized.Resources.Properties.Resources.Msg_CurrentUsage,
                                               Localized.Resources.Properties.Resources.Main_WorkflowModel_Standard,
                                               workflowName);
                // A new instance is built on each call. Init is the only caller and calls it at
                // most once.
                IWarningDescription warning = new QuarorioWarningDescription();
                warning.Description = message;
                warning.TooltipText = message;
                // A Warning, so it tints the row but never disables save.
                warning.Type = WarningType.Warning;
                // This is added straight to the observer and not to _descriptionsList. The diff in
                // UpdateWarningsFromTheList never sees it, so validation never removes it.
                AddWarning(warning);
            }
        }

		/// <summary>
		/// Forwards to the observer. The overload with the same name that takes a dictionary only
		/// collects entries during validation.
		/// </summary>
		void AddWarning(IWarningDescription iWarning)
		{
            _errorObserver.AddError(iWarning);
		}

        void RemoveWarning(IWarningDescription iWarning)
        {
            _errorObserver.RemoveError(iWarning);
        }

		/// <summary>
		/// Refreshes only the proof-control and general pages. It runs after each parameter change
		/// and again after a save.
		/// </summary>
		private void UpdateControls()
		{
			if (_standardProofControlAddOnCtrl != null)
			{
				_standardProofControlAddOnCtrl.UpdateUI();
			}

			if (_quarorioStandardGeneralCtrl != null)
			{
				_quarorioStandardGeneralCtrl.UpdateUI();
			}
		}

		/// <summary>
		/// Any error in the observer disables both the toolbar button and the menu item.
		/// </summary>
		private void UpdateOKButton()
		{
		    // Only entries of type Error count. Warnings such as the checksum or in-use ones leave
		    // save enabled.
		    var hasErrors = false;
            foreach (var item in _errorObserver.GetAllErrors())
            {
                if (item.Type == WarningType.Error)
                {
                    hasErrors = true;
                    break;
                }
            }

            // && binds tighter than ||, so this reads ((no errors && not read-only access) ||
            // imported) && detail not read-only. An imported standard with errors therefore still
            // enables save, unless the detail itself is read-only.
            saveToolStripButton.Enabled = (!hasErrors && _controller.DialogAccessLvl != DialogAccessLevel.ReadOnly || _controller.IsImportedStandard) && !_controller.StandardDetail.IsReadOnly;
            // The menu entry repeats the toolbar expression so the two are always enabled
            // together.
            saveToolStripMenuItem.Enabled = (!hasErrors && _controller.DialogAccessLvl != DialogAccessLevel.ReadOnly || _controller.IsImportedStandard) && !_controller.StandardDetail.IsReadOnly;
		}
		
		/// <summary>
		/// Disposes the page controls and pages whether or not Init added them to the tab control.
		/// </summary>
		private void Cleanup()
		{
			_calibrationSetCtrl.Dispose();
			_calibrationSetImportCtrl.Dispose();
			_quarorioStandardGeneralCtrl.Dispose();
            _quarorioStandardDataBaseConnectionCtrl.Dispose();
			_standardColorManagementCtrl.Dispose();
			_standardProofControlAddOnCtrl.Dispose();
			
			_generalTabPageCtrl.Dispose();
			_caliSetTabPageCtrl.Dispose();
			_colorMgnTabPageCtrl.Dispose();
            _databaseConnectionTabPageCtrl.Dispose();
			_proofControlTabPageCtrl.Dispose();
		}

		/// <summary>
		/// Turns the three toolbar groups off and then turns on the one that belongs to the
		/// selected page. The menu controller relays each request to the callbacks registered in
		/// RegisterForUpdateUI.
		/// </summary>
		private void buttonTabControl_SelectedIndexChanged(object sender, TabButtonSelectedIndexChangedArgs e)
		{
			// All three groups are hidden first, then at most one is shown. Imported standards
			// show none.
			ShowHideToolBarButtons(STD_COLOR_MANAGEMENT, false);
			ShowHideToolBarButtons(STD_CALIBRATION_SETS, false);
			ShowHideToolBarButtons(STD_PROOF_VERIFICATION, false);

			// Any other selected control leaves all three groups hidden, and an imported standard
			// leaves them hidden on every page.
			if (e.SelectedControl is QuarorioStandardColorManagementCtrl && !_controller.IsImportedStandard)
			{
				ShowHideToolBarButtons(STD_COLOR_MANAGEMENT, true);
			}
			else if (e.SelectedControl is CalibrationSetCtrl && !_controller.IsImportedStandard)
			{
				ShowHideToolBarButtons(STD_CALIBRATION_SETS, true);
			}
			else if (e.SelectedControl is QUARORIOStandardProofControlAddOnCtrl && !_controller.IsImportedStandard)
			{
				ShowHideToolBarButtons(STD_PROOF_VERIFICATION, true);
			}
		}

		private void ShowHideToolBarButtons(String itemID, Boolean value)
		{
			// The same struct is sent for showing and hiding. Only the visibility argument changes
			// between calls.
			_controller.MenuController.UpdateUI(itemID, new UpdateUIStruct(value, true, false, String.Empty));
		}

		// <summary>
		// This is important. You will not get an UpdateUI-Request if you don't register yourself 
		// at the _menuController. And you wonder when nothing happens. :(
		// </summary>
		private void RegisterForUpdateUI()
		{
			// Without these registrations the menu controller sends no update requests to this
			// dialog.
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_COLOR_MANAGEMENT, UpdateToolBarColorManagement);
			// The group callbacks set visibility for the buttons, separators and menu headings of
			// each group.
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_CALIBRATION_SETS, UpdateToolBarCalibrationSets);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION, UpdateToolBarProofVerification);

            // These cover the single commands whose enabled state the group callbacks forward
            // while their group is visible.
            _controller.MenuController.RegisterForUpdateUIInfo(QUARORIOStandardSettingsDialog.STD_COLOR_MANAGEMENT_GAMUT_VIEWER, UpdateColorManagementGamutViewer);
			_controller.MenuController.RegisterForUpdateUIInfo(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_ADD, UpdateProofVerificationAdd);
			_controller.MenuController.RegisterForUpdateUIInfo(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_DELETE, UpdateProofVerificationDelete);
			_controller.MenuController.RegisterForUpdateUIInfo(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD, UpdateProofVerificationGeneratePCStandard);
			_controller.MenuController.RegisterForUpdateUIInfo(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_EDIT, UpdateStandardDialogProofVerificationEdit);
			
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_CONTONE_MX4, UpdateStandardDialogProofVerificationFromContoneMx4);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5, UpdateStandardDialogProofVerificationFromDotProofMx5);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC, UpdateStandardDialogProofVerificationFromOutputIntentICC);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_FROM_MEASURED_JOBS, UpdateStandardDialogProofVerificationFromMeasuredJobs);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_MXN, UpdateStandardDialogProofVerificationFromMxn);
			_controller.MenuController.RegisterForUpdateUI(QUARORIOStandardSettingsDialog.STD_PROOF_VERIFICATION_FROM_MXD, UpdateStandardDialogProofVerificationFromMxd);
		}
		
		private void UpdateToolBarColorManagement(UpdateUIStruct uiStruct)
		{
            // The button, its menu heading and the separator are shown and hidden together.
            gamutViewerToolStripButton.Visible = uiStruct.Visible;
            colorManagementToolStripMenuItem.Visible = uiStruct.Visible;
            quarorioToolStripButtonSeparator2.Visible = uiStruct.Visible;
			
			if (uiStruct.Visible)
			{
                // Forwarding the same struct lets the gamut viewer command take its enabled value
                // from the group update.
                _controller.MenuController.UpdateUI(STD_COLOR_MANAGEMENT_GAMUT_VIEWER, uiStruct);
			}
		}

		private void UpdateColorManagementGamutViewer(UpdateUIStruct uiStruct)
		{
            gamutViewerToolStripButton.Enabled = uiStruct.Enabled;
            gamutViewertoolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void gamutViewerToolStripButton_Click(object sender, EventArgs e)
		{
            // The command id and its argument are the same string.
            _controller.MenuController.ExecuteCommand(STD_COLOR_MANAGEMENT_GAMUT_VIEWER, STD_COLOR_MANAGEMENT_GAMUT_VIEWER);
		}

		private void UpdateToolBarCalibrationSets(UpdateUIStruct uiStruct)
		{
			// The add, delete and toggle buttons, the separator and the menu heading follow the
			// group's visibility together.
			addCaliSetToolStripButton.Visible = uiStruct.Visible;
			deleteCaliSetToolStripButton.Visible = uiStruct.Visible;
            showDeactivatedCaliSetToolStripButton.Visible = uiStruct.Visible;
            quarorioToolStripButtonSeparator3.Visible = uiStruct.Visible;
            calibrationSetsToolStripMenuItem.Visible = uiStruct.Visible;
			
            // With read-only access all three commands are disabled even when the group is hidden.
            if (uiStruct.Visible && _controller.DialogAccessLvl != DialogAccessLevel.ReadOnly)
			{
                // Add and show-deactivated are enabled only while the group is visible and access
                // is not read-only.
                addCaliSetToolStripButton.Enabled = addCaliSetToolStripMenuItem.Enabled = true;
                showDeactivatedCaliSetToolStripButton.Enabled = showDeactivatedCaliSetToolStripMenuItem.Enabled = true;
                // Delete is enabled only while at least one calibration set is related.
                EnableDisableDeleteCaliSetButton();
			}
			else if (_controller.DialogAccessLvl == DialogAccessLevel.ReadOnly)
			{
                // Read-only access disables all three commands even if the group is currently
                // hidden.
                addCaliSetToolStripButton.Enabled = addCaliSetToolStripMenuItem.Enabled = false;
                showDeactivatedCaliSetToolStripButton.Enabled = showDeactivatedCaliSetToolStripMenuItem.Enabled = false;
                deleteCaliSetToolStripButton.Enabled = deleteCaliSetToolStripMenuItem.Enabled = false;
			}
		}
		
		private void addCaliSetToolStripButton_Click(object sender, EventArgs e)
		{
			AddCaliSetAction();
		}

		private void AddCaliSetAction()
		{
			// Runs before the delete-button update and the validation that follow, because both
			// read the related calibration sets after the add.
			_calibrationSetCtrl.AddBtnAction();
			EnableDisableDeleteCaliSetButton();
			// Adding a set can clear the no-calibration-set error, so validation runs again.
			DoValidation();
		}
		
		private void deleteCaliSetToolStripButton_Click(object sender, EventArgs e)
		{
			DeleteCaliSetAction();
		}

		private void DeleteCaliSetAction()
		{
			_calibrationSetCtrl.DeleteButtonAction();
			EnableDisableDeleteCaliSetButton();
		}
		
		private void showDeactivatedCaliSetToolStripButton_Click(object sender, EventArgs e)
		{
			_calibrationSetCtrl.TogleShowDeactivatedCalisets();
		}
		
		private void EnableDisableDeleteCaliSetButton()
		{
            // Enabled exactly when at least one calibration set is related. With zero sets both
            // the button and the menu entry are disabled.
            deleteCaliSetToolStripButton.Enabled = deleteCaliSetToolStripMenuItem.Enabled = (_controller.RelatedCaliContainers.GetCaliContainersCount() > 0);
		}

		private void UpdateToolBarProofVerification(UpdateUIStruct uiStruct)
		{
            addPCStandardToolStripButton.Visible = uiStruct.Visible;
            deletePCStandardToolStripButton.Visible = uiStruct.Visible;
            generatePCStandardToolStripButton.Visible = uiStruct.Visible;
            editPCStandardToolStripButton.Visible = uiStruct.Visible;
            proofVerificationToolStripMenuItem.Visible = uiStruct.Visible;
            quarorioToolStripButtonSeparator4.Visible = uiStruct.Visible;
			
			if (uiStruct.Visible)
			{
				// Only the four single commands receive the group struct, and only while the group
				// is visible. The from-source entries of the generate drop-down are not updated
				// here.
				_controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_ADD, uiStruct);
				_controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_DELETE, uiStruct);
				_controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD, uiStruct);
				_controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_EDIT, uiStruct);
			}
		}
		
		private void UpdateProofVerificationAdd(UpdateUIStruct uiStruct)
		{
            addPCStandardToolStripButton.Enabled = addPCStandardToolStripMenuItem.Enabled =  uiStruct.Enabled;
		}
		
		private void UpdateProofVerificationDelete(UpdateUIStruct uiStruct)
		{
            deletePCStandardToolStripButton.Enabled = deletePCStandardToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateProofVerificationGeneratePCStandard(UpdateUIStruct uiStruct)
		{
            generatePCStandardToolStripButton.Enabled = generatePCStandardToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationEdit(UpdateUIStruct uiStruct)
		{
            editPCStandardToolStripButton.Enabled = editPCStandardToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationFromContoneMx4(UpdateUIStruct uiStruct)
		{
            fromContoneMx4ToolStripMenuButton.Enabled = fromContoneMx4ToolStripMenuItem.Enabled = uiStruct.Enabled;
            // The label changes only when extra settings carry text; otherwise the previous text
            // is kept.
            if (!string.IsNullOrEmpty(uiStruct.ExtraSettings))
            {
                // The same label is given to the drop-down entry and the menu entry.
                fromContoneMx4ToolStripMenuButton.Text = fromContoneMx4ToolStripMenuItem.Text = uiStruct.ExtraSettings;
            }
		}
		
		private void UpdateStandardDialogProofVerificationFromDotProofMx5(UpdateUIStruct uiStruct)
		{
            fromDotProofMx5ToolStripMenuButton.Enabled = fromDotProofMx5ToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationFromOutputIntentICC(UpdateUIStruct uiStruct)
		{
            fromOutputIntentICCToolStripMenuButton.Enabled = fromOutputIntentICCToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationFromMeasuredJobs(UpdateUIStruct uiStruct)
		{
            fromMeasuredJobsToolStripMenuButton.Enabled = fromMeasuredJobsToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationFromMxn(UpdateUIStruct uiStruct)
		{
            fromMxnToolStripMenuButton.Enabled = fromMxnToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void UpdateStandardDialogProofVerificationFromMxd(UpdateUIStruct uiStruct)
		{
            fromMxdToolStripMenuButton.Enabled = fromMxdToolStripMenuItem.Enabled = uiStruct.Enabled;
		}
		
		private void addPCStandardToolStripButton_Click(object sender, EventArgs e)
		{
			// Execution is delegated to the menu controller, and this form does not validate
			// afterwards. Any revalidation depends on the controller raising ParamsChanged.
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_ADD, STD_PROOF_VERIFICATION_ADD);
		}
		
		private void deletePCStandardToolStripButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_DELETE, STD_PROOF_VERIFICATION_DELETE);
		}
		
		private void generatePCStandardToolStripButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD, STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD);
		}
		
		private void editPCStandardToolStripButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_EDIT, STD_PROOF_VERIFICATION_EDIT);
		}
		
		private void fromContoneMx4ToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_CONTONE_MX4, STD_PROOF_VERIFICATION_FROM_CONTONE_MX4);
		}
		
		private void fromDotProofMx5ToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5, STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5);
		}
		
		private void fromOutputIntentICCToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC, STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC);
		}
		
		private void fromMeasuredJobsToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_FROM_MEASURED_JOBS, STD_PROOF_VERIFICATION_FROM_FROM_MEASURED_JOBS);
		}
		
		private void fromMxnToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_MXN, STD_PROOF_VERIFICATION_FROM_MXN);
		}
		
		private void fromMxdToolStripMenuButton_Click(object sender, EventArgs e)
		{
			_controller.MenuController.ExecuteCommand(STD_PROOF_VERIFICATION_FROM_MXD, STD_PROOF_VERIFICATION_FROM_MXD);
		}

		
		#region Save, Cancel, Close Dialog
		
		private void saveToolStripButton_Click(object sender, EventArgs e)
		{
			SaveStandard();
		}
		
		private void cancelToolStripButton_Click(object sender, EventArgs e)
		{
			CloseDialog();
		}
		
		private void helpToolStripButton_Click(object sender, EventArgs e)
		{
	        // Each mode has its own help context id.
	        var contextIds = _controller.IsOCDetail ? "160" : "63";
            // The help context differs between database and normal mode. ProcessCmdKey makes the
            // same choice for F1.
            QuarorioRipHelp.Instance.ShowContextHelp(null, contextIds);
		}

	    private void closeImportStdToolStripButton_Click(object sender, EventArgs e)
	    {
            // Uses the same path as cancel, so DialogResult stays whatever Init set.
            CloseDialog();
	    }
		
		private void SaveStandard()
		{
			try
			{
				// Unsubscribing first means change events raised during the save do not trigger
				// another validation pass.
				_controller.ParamsChanged -= _controller_ParamsChanged;
				// If SaveStandard throws, ParamsChanged stays detached and the finally block still
				// closes the dialog.
				_controller.SaveStandard();
				// This is reached only if SaveStandard does not throw. On failure the result stays
				// Cancel, as set in Init.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
                // The exception is only logged. No message is shown before the dialog closes.
                Logging.LogException(ex);
			}
			finally
			{
				// The dialog closes whether or not the save succeeded; exceptions are only logged.
				CloseDialog();
				// Runs after Close, so the two pages are refreshed on a form that is already
				// closing.
				UpdateControls();
			}
		}
		
		private void CloseDialog()
		{
			try
			{
				// The handlers were attached only for a non-null standard, so they are detached
				// under the same condition.
				if (!_controller.Standard.IsStandardNull)
				{
					// Save already removes this handler; removing a delegate that is not attached
					// has no effect.
					_controller.ParamsChanged -= _controller_ParamsChanged;

				    _controller.McpConnectionStringChanged -= _controller_McpConnectionStringChanged;
				    _controller.McpDatabaseChanged -= _controller_McpDatabaseChanged;
				    _controller.McpProjectChanged -= _controller_McpProjectChanged;
				}
				
				// Close runs even for a null standard. An exception from it or from unsubscribing
				// is only logged.
				Close();
			}
			catch (Exception e)
			{
                Logging.LogException(e);
			}
		}
		#endregion Save, Cancel, Close Dialog

		#region Controller Events
		
		private void _controller_ParamsChanged(object sender, EventArgs e)
		{
            // Logs each change at Info level before any processing.
            _controller.Trace(TraceLevels.Info,"StandardConfigurationChanged");
			if (!_controller.IsOCDetail)
            {
				// Runs before validation so the ICC output check sees the current profile.
				_standardColorManagementCtrl.UpdateIccOutputProfile();
			}
			// Pushes the typed name into the standard before validation, which reads
			// Standard.Name.
			_controller.ChangeName(_quarorioStandardGeneralCtrl.Names.Text);
			// The control refresh comes after the name push and before validation, so the
			// refreshed pages see the new name.
			UpdateControls(); 
			DoValidation();
		}
	    private void _controller_McpProjectChanged(object sender, EventArgs e)
	    {
	        // The database-mode events only revalidate. Unlike ParamsChanged, they push no name
	        // and refresh no pages.
	        DoValidation();
	    }

	    private void _controller_McpConnectionStringChanged(object sender, EventArgs e)
	    {
	        DoValidation();
	    }

	    private void _controller_McpDatabaseChanged(object sender, EventArgs e)
	    {
	        DoValidation();
	    }
		#endregion

		private void _printingConditionCtrl_OpenColorProjectChanged(object sender, OpenColorProjectChangedEventArgs e)
		{
			if (_controller != null)
			{
				// Replaces both the filter and the related calibration sets with the sets the
				// selected project finds among all known sets.
				List<CaliContainer> listOfCaliContainers = _controller.Pools.CaliContainers.Get();
				// The whole pool is passed, and the project decides which of those sets belong to
				// it.
				List<CaliContainer> caliContainers = e.OpenColorProject.FindCaliSets(listOfCaliContainers);

				// The filter's include list is cleared and refilled with the same sets that become
				// related, so both end up with equal content.
				_controller.CaliContainersFilter.IncludeCaliContainers.Clear();
				_controller.CaliContainersFilter.IncludeCaliContainers.AddRange(caliContainers);

				_controller.RelatedCaliContainers.RemoveAllCaliContainers();
				_controller.RelatedCaliContainers.AddCaliContainerRange(caliContainers);
			}

			// Setting the name from the project comes before validation so the name checks use it.
			_quarorioStandardGeneralCtrl.Names.Text = e.Name;
			// _calibrationSetCtrl is refreshed whichever calibration view the page holds.
			_calibrationSetCtrl.UpdateUI();
			DoValidation();
		}

		private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
		{
			// Row 2 holds standardErrorVisualizer. Filling it here gives the visualizer, which has
			// a transparent background, its state colour.
			if (e.Column == 0 && e.Row == 2)
			{
				using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
				{
					// The brush is disposed after each fill. CellBounds covers the whole cell, so
					// the colour fills the entire visualizer row behind the control.
					e.Graphics.FillRectangle(brush, e.CellBounds);
				}
			}
		}

		private void btnChkUpdate_Click(object sender, EventArgs e)
		{
			// The checksum update runs only after the user confirms it.
			if (MessageBox.Show(CHK_UPDATE, _controller.ProductCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Runs synchronously on the caller's thread, so the dialog waits until the
				// controller returns.
				_controller.ChecksumUpdate();
			}
		}

		#endregion

		
		#region ProcessCmdKey override
		/// <summary>
		/// Runs before the focused child handles the key, so F1 and Escape work wherever focus is
		/// in the dialog.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 is consumed here and shows the help page for the current mode.
			if (keyData == Keys.F1)
			{
                var contextId = _controller.IsOCDetail ? "160" : "63";
                QuarorioRipHelp.Instance.ShowContextHelp(null, contextId);
				return true;
			}
			else if (keyData == Keys.Escape)
			{
				// Escape closes the dialog and is still passed on to the base class.
				CloseDialog();
			}

			// All other keys, and Escape after closing, go to the base implementation.
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		#endregion ProcessCmdKey override

		#region Designer generated Code

		private IContainer components;
		private QuarorioStandardGeneralCtrl _quarorioStandardGeneralCtrl;
		private QuarorioStandardDataBaseConnectionCtrl _quarorioStandardDataBaseConnectionCtrl;
		private QuarorioStandardColorManagementCtrl _standardColorManagementCtrl;
		private QUARORIOStandardProofControlAddOnCtrl _standardProofControlAddOnCtrl;
		private QUARORIOStandardProofVerificationCtrl _standardProofVerificationCtrl;
		private CalibrationSetCtrl _calibrationSetCtrl;
		private QuarorioCalibrationSetImportViewCtrl _calibrationSetImportCtrl;
		private QuarorioStandardPrintingConditionCtrl _printingConditionCtrl;
		private QuarorioStandardAvailablePrintingInksCtrl _availablePrintingInksCtrl;
		/// <summary>
		/// The table holds the menu in row 0, the toolbar in row 1, the visualizer in row 2 and the
		/// content panel in row 3. CellPaint and the imported-standard row height both rely on row
		/// 2 being the visualizer.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem standardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem proofVerificationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addPCStandardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deletePCStandardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem generatePCStandardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editPCStandardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip;
		/// <summary>
		/// The toolbar save button and saveToolStripMenuItem share one click handler and are
		/// enabled together by UpdateOKButton.
		/// </summary>
		private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
		private QUARORIO.Controls.QuarorioToolStripButton addCaliSetToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButton deleteCaliSetToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButton showDeactivatedCaliSetToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
		private QUARORIO.Controls.QuarorioToolStripButton addPCStandardToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButton deletePCStandardToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator3;
		private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
		private System.Windows.Forms.Panel panel;
		private QUARORIO.Controls.ButtonTabPageCtrl _proofVerificationCtrlTabPage;
		private QUARORIO.Controls.ButtonTabPageCtrl _availablePrintingInkTabPageCtrl;
		private QUARORIO.Controls.ButtonTabPageCtrl _generalTabPageCtrl;
		private QUARORIO.Controls.ButtonTabPageCtrl _colorMgnTabPageCtrl;
		private System.Windows.Forms.Button btnChkUpdate;
		private QUARORIO.Controls.ButtonTabPageCtrl _caliSetTabPageCtrl;
		private QUARORIO.Controls.ButtonTabPageCtrl _printingConditionTabPageCtrl;
		private QUARORIO.Controls.ButtonTabPageCtrl _proofControlTabPageCtrl;
		private QUARORIO.Controls.ButtonTabPageCtrl _databaseConnectionTabPageCtrl;
		/// <summary>
		/// All pages that Init adds are registered with this control. It raises the selection event
		/// that drives the toolbar groups.
		/// </summary>
		private QUARORIO.Controls.ButtonTabCtrl buttonTabControl;
		/// <summary>
		/// Receives _errorObserver in Init. Its own background is transparent, so the colour
		/// painted into its table cell shows through.
		/// </summary>
		private ManualJobManagerErrorVisualizer standardErrorVisualizer;
		private QUARORIO.Controls.QuarorioToolStripButton gamutViewerToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator4;
		private System.Windows.Forms.ToolStripMenuItem colorManagementToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gamutViewertoolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem calibrationSetsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addCaliSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteCaliSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showDeactivatedCaliSetToolStripMenuItem;
		/// <summary>
		/// A drop-down button. Clicking the button itself runs the generate command, and each entry
		/// in its drop-down runs its own from-source command.
		/// </summary>
		private QUARORIO.Controls.QuarorioToolStripDropDownButton generatePCStandardToolStripButton;
		private QUARORIO.Controls.QuarorioToolStripButton editPCStandardToolStripButton;
		/// <summary>
		/// The MenuButton entries belong to the toolbar drop-down and the MenuItem entries to the
		/// main menu. Each pair shares one click handler and is enabled together by one callback.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem fromDotProofMx5ToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromMxnToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromMxdToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromContoneMx4ToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromOutputIntentICCToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromMeasuredJobsToolStripMenuButton;
		private System.Windows.Forms.ToolStripMenuItem fromContoneMx4ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fromDotProofMx5ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fromMxnToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fromMxdToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fromOutputIntentICCToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fromMeasuredJobsToolStripMenuItem;
		/// <summary>
		/// Made visible by Init for imported standards, which hide save, cancel and help instead.
		/// </summary>
		private QUARORIO.Controls.QuarorioToolStripButton closeImportStdDlgToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem closeImportStdDlgToolStripMenuItem;
		
		/// <summary>
		/// Cleanup sits outside the disposing check, so it runs whether Dispose is called directly
		/// or from the finaliser path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			// This disposes the tab controls whether or not they were added as pages.
			this.Cleanup();
			// The base call comes last, after the page controls have been disposed.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates every control, lays out the table rows and wires each toolbar button and its
		/// matching menu entry to one shared click handler. The CellPaint hookup made here is what
		/// lets the visualizer row show _errorVisualizerBackColor. The constructor must call this
		/// before touching any control.
		/// </summary>
		void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOStandardSettingsDialog));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel = new System.Windows.Forms.Panel();
            this._proofVerificationCtrlTabPage = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._availablePrintingInkTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._generalTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._colorMgnTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this.btnChkUpdate = new System.Windows.Forms.Button();
            this._caliSetTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._printingConditionTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._proofControlTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._databaseConnectionTabPageCtrl = new QUARORIO.Controls.ButtonTabPageCtrl();
            this.buttonTabControl = new QUARORIO.Controls.ButtonTabCtrl();
            this.standardErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.closeImportStdDlgToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.gamutViewerToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addCaliSetToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deleteCaliSetToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.showDeactivatedCaliSetToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator3 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addPCStandardToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deletePCStandardToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.generatePCStandardToolStripButton = new QUARORIO.Controls.QuarorioToolStripDropDownButton(this.components);
            this.fromContoneMx4ToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.fromDotProofMx5ToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMxnToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMxdToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.fromOutputIntentICCToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMeasuredJobsToolStripMenuButton = new System.Windows.Forms.ToolStripMenuItem();
            this.editPCStandardToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator4 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.standardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeImportStdDlgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gamutViewertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationSetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCaliSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCaliSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDeactivatedCaliSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.proofVerificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addPCStandardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletePCStandardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generatePCStandardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromContoneMx4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromDotProofMx5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMxnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMxdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromOutputIntentICCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromMeasuredJobsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editPCStandardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._quarorioStandardGeneralCtrl = new QuarorioStandardGeneralCtrl();
            this._quarorioStandardDataBaseConnectionCtrl = new QuarorioStandardDataBaseConnectionCtrl();
            this._standardColorManagementCtrl = new QuarorioStandardColorManagementCtrl();
            this._calibrationSetCtrl = new CalibrationSetCtrl();
            this._calibrationSetImportCtrl = new QuarorioCalibrationSetImportViewCtrl();
            this._standardProofControlAddOnCtrl = new QUARORIOStandardProofControlAddOnCtrl();
            this._standardProofVerificationCtrl = new QUARORIOStandardProofVerificationCtrl();
            this._printingConditionCtrl = new QuarorioStandardPrintingConditionCtrl();
            this._availablePrintingInksCtrl = new QuarorioStandardAvailablePrintingInksCtrl();
            this.tableLayoutPanel.SuspendLayout();
            this.panel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.standardErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // panel
            // 
            this.panel.Controls.Add(this._proofVerificationCtrlTabPage);
            this.panel.Controls.Add(this._availablePrintingInkTabPageCtrl);
            this.panel.Controls.Add(this._generalTabPageCtrl);
            this.panel.Controls.Add(this._colorMgnTabPageCtrl);
            this.panel.Controls.Add(this.btnChkUpdate);
            this.panel.Controls.Add(this._caliSetTabPageCtrl);
            this.panel.Controls.Add(this._printingConditionTabPageCtrl);
            this.panel.Controls.Add(this._proofControlTabPageCtrl);
            this.panel.Controls.Add(this._databaseConnectionTabPageCtrl);
            this.panel.Controls.Add(this.buttonTabControl);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // _proofVerificationCtrlTabPage
            // 
            this._proofVerificationCtrlTabPage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._proofVerificationCtrlTabPage, "_proofVerificationCtrlTabPage");
            this._proofVerificationCtrlTabPage.Name = "_proofVerificationCtrlTabPage";
            this._proofVerificationCtrlTabPage.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_proofVerificationCtrlTabPage.Picture")));
            // 
            // _availablePrintingInkTabPageCtrl
            // 
            this._availablePrintingInkTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._availablePrintingInkTabPageCtrl, "_availablePrintingInkTabPageCtrl");
            this._availablePrintingInkTabPageCtrl.Name = "_availablePrintingInkTabPageCtrl";
            this._availablePrintingInkTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_availablePrintingInkTabPageCtrl.Picture")));
            // 
            // _generalTabPageCtrl
            // 
            this._generalTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._generalTabPageCtrl, "_generalTabPageCtrl");
            this._generalTabPageCtrl.Name = "_generalTabPageCtrl";
            this._generalTabPageCtrl.Picture = null;
            // 
            // _colorMgnTabPageCtrl
            // 
            this._colorMgnTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._colorMgnTabPageCtrl, "_colorMgnTabPageCtrl");
            this._colorMgnTabPageCtrl.Name = "_colorMgnTabPageCtrl";
            this._colorMgnTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_colorMgnTabPageCtrl.Picture")));
            // 
            // btnChkUpdate
            // 
            resources.ApplyResources(this.btnChkUpdate, "btnChkUpdate");
            this.btnChkUpdate.Name = "btnChkUpdate";
            this.btnChkUpdate.UseVisualStyleBackColor = true;
            // 
            // _caliSetTabPageCtrl
            // 
            this._caliSetTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._caliSetTabPageCtrl, "_caliSetTabPageCtrl");
            this._caliSetTabPageCtrl.Name = "_caliSetTabPageCtrl";
            this._caliSetTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_caliSetTabPageCtrl.Picture")));
            // 
            // _printingConditionTabPageCtrl
            // 
            this._printingConditionTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._printingConditionTabPageCtrl, "_printingConditionTabPageCtrl");
            this._printingConditionTabPageCtrl.Name = "_printingConditionTabPageCtrl";
            this._printingConditionTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_printingConditionTabPageCtrl.Picture")));
            // 
            // _proofControlTabPageCtrl
            // 
            resources.ApplyResources(this._proofControlTabPageCtrl, "_proofControlTabPageCtrl");
            this._proofControlTabPageCtrl.Name = "_proofControlTabPageCtrl";
            this._proofControlTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_proofControlTabPageCtrl.Picture")));
            // 
            // _databaseConnectionTabPageCtrl
            // 
            this._databaseConnectionTabPageCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._databaseConnectionTabPageCtrl, "_databaseConnectionTabPageCtrl");
            this._databaseConnectionTabPageCtrl.Name = "_databaseConnectionTabPageCtrl";
            this._databaseConnectionTabPageCtrl.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_databaseConnectionTabPageCtrl.Picture")));
            // 
            // buttonTabControl
            // 
            this.buttonTabControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.buttonTabControl, "buttonTabControl");
            this.buttonTabControl.Name = "buttonTabControl";
            this.buttonTabControl.NavigationBarWidth = 172;
            // 
            // standardErrorVisualizer
            // 
            this.standardErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.standardErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.standardErrorVisualizer, "standardErrorVisualizer");
            this.standardErrorVisualizer.Name = "standardErrorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.closeImportStdDlgToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.gamutViewerToolStripButton,
            this.quarorioToolStripButtonSeparator2,
            this.addCaliSetToolStripButton,
            this.deleteCaliSetToolStripButton,
            this.showDeactivatedCaliSetToolStripButton,
            this.quarorioToolStripButtonSeparator3,
            this.addPCStandardToolStripButton,
            this.deletePCStandardToolStripButton,
            this.generatePCStandardToolStripButton,
            this.editPCStandardToolStripButton,
            this.quarorioToolStripButtonSeparator4,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // closeImportStdDlgToolStripButton
            // 
            resources.ApplyResources(this.closeImportStdDlgToolStripButton, "closeImportStdDlgToolStripButton");
            this.closeImportStdDlgToolStripButton.AutoToolTip = false;
            this.closeImportStdDlgToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.ready_icon;
            this.closeImportStdDlgToolStripButton.Name = "closeImportStdDlgToolStripButton";
            this.closeImportStdDlgToolStripButton.Click += new System.EventHandler(this.closeImportStdToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // gamutViewerToolStripButton
            // 
            resources.ApplyResources(this.gamutViewerToolStripButton, "gamutViewerToolStripButton");
            this.gamutViewerToolStripButton.AutoToolTip = false;
            this.gamutViewerToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_GamutViewer;
            this.gamutViewerToolStripButton.Name = "gamutViewerToolStripButton";
            this.gamutViewerToolStripButton.Click += new System.EventHandler(this.gamutViewerToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator2
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            this.quarorioToolStripButtonSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            // 
            // addCaliSetToolStripButton
            // 
            resources.ApplyResources(this.addCaliSetToolStripButton, "addCaliSetToolStripButton");
            this.addCaliSetToolStripButton.AutoToolTip = false;
            this.addCaliSetToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Add;
            this.addCaliSetToolStripButton.Name = "addCaliSetToolStripButton";
            this.addCaliSetToolStripButton.Click += new System.EventHandler(this.addCaliSetToolStripButton_Click);
            // 
            // deleteCaliSetToolStripButton
            // 
            resources.ApplyResources(this.deleteCaliSetToolStripButton, "deleteCaliSetToolStripButton");
            this.deleteCaliSetToolStripButton.AutoToolTip = false;
            this.deleteCaliSetToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Delete;
            this.deleteCaliSetToolStripButton.Name = "deleteCaliSetToolStripButton";
            this.deleteCaliSetToolStripButton.Click += new System.EventHandler(this.deleteCaliSetToolStripButton_Click);
            // 
            // showDeactivatedCaliSetToolStripButton
            // 
            resources.ApplyResources(this.showDeactivatedCaliSetToolStripButton, "showDeactivatedCaliSetToolStripButton");
            this.showDeactivatedCaliSetToolStripButton.AutoToolTip = false;
            this.showDeactivatedCaliSetToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32_ToggleDeactivateCalisets;
            this.showDeactivatedCaliSetToolStripButton.Name = "showDeactivatedCaliSetToolStripButton";
            this.showDeactivatedCaliSetToolStripButton.Click += new System.EventHandler(this.showDeactivatedCaliSetToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator3
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator3, "quarorioToolStripButtonSeparator3");
            this.quarorioToolStripButtonSeparator3.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator3.Name = "quarorioToolStripButtonSeparator3";
            // 
            // addPCStandardToolStripButton
            // 
            resources.ApplyResources(this.addPCStandardToolStripButton, "addPCStandardToolStripButton");
            this.addPCStandardToolStripButton.AutoToolTip = false;
            this.addPCStandardToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Add;
            this.addPCStandardToolStripButton.Name = "addPCStandardToolStripButton";
            this.addPCStandardToolStripButton.Click += new System.EventHandler(this.addPCStandardToolStripButton_Click);
            // 
            // deletePCStandardToolStripButton
            // 
            resources.ApplyResources(this.deletePCStandardToolStripButton, "deletePCStandardToolStripButton");
            this.deletePCStandardToolStripButton.AutoToolTip = false;
            this.deletePCStandardToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Delete;
            this.deletePCStandardToolStripButton.Name = "deletePCStandardToolStripButton";
            this.deletePCStandardToolStripButton.Click += new System.EventHandler(this.deletePCStandardToolStripButton_Click);
            // 
            // generatePCStandardToolStripButton
            // 
            resources.ApplyResources(this.generatePCStandardToolStripButton, "generatePCStandardToolStripButton");
            this.generatePCStandardToolStripButton.AutoToolTip = false;
            this.generatePCStandardToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.generatePCStandardToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromContoneMx4ToolStripMenuButton,
            this.fromDotProofMx5ToolStripMenuButton,
            this.fromMxnToolStripMenuButton,
            this.fromMxdToolStripMenuButton,
            this.fromOutputIntentICCToolStripMenuButton,
            this.fromMeasuredJobsToolStripMenuButton});
            this.generatePCStandardToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_NewProofControlStandard;
            this.generatePCStandardToolStripButton.Name = "generatePCStandardToolStripButton";
            this.generatePCStandardToolStripButton.Click += new System.EventHandler(this.generatePCStandardToolStripButton_Click);
            // 
            // fromContoneMx4ToolStripMenuButton
            // 
            resources.ApplyResources(this.fromContoneMx4ToolStripMenuButton, "fromContoneMx4ToolStripMenuButton");
            this.fromContoneMx4ToolStripMenuButton.Name = "fromContoneMx4ToolStripMenuButton";
            this.fromContoneMx4ToolStripMenuButton.Click += new System.EventHandler(this.fromContoneMx4ToolStripMenuButton_Click);
            // 
            // fromDotProofMx5ToolStripMenuButton
            // 
            resources.ApplyResources(this.fromDotProofMx5ToolStripMenuButton, "fromDotProofMx5ToolStripMenuButton");
            this.fromDotProofMx5ToolStripMenuButton.Name = "fromDotProofMx5ToolStripMenuButton";
            this.fromDotProofMx5ToolStripMenuButton.Click += new System.EventHandler(this.fromDotProofMx5ToolStripMenuButton_Click);
            // 
            // fromMxnToolStripMenuButton
            // 
            resources.ApplyResources(this.fromMxnToolStripMenuButton, "fromMxnToolStripMenuButton");
            this.fromMxnToolStripMenuButton.Name = "fromMxnToolStripMenuButton";
            this.fromMxnToolStripMenuButton.Click += new System.EventHandler(this.fromMxnToolStripMenuButton_Click);
            // 
            // fromMxdToolStripMenuButton
            // 
            resources.ApplyResources(this.fromMxdToolStripMenuButton, "fromMxdToolStripMenuButton");
            this.fromMxdToolStripMenuButton.Name = "fromMxdToolStripMenuButton";
            this.fromMxdToolStripMenuButton.Click += new System.EventHandler(this.fromMxdToolStripMenuButton_Click);
            // 
            // fromOutputIntentICCToolStripMenuButton
            // 
            resources.ApplyResources(this.fromOutputIntentICCToolStripMenuButton, "fromOutputIntentICCToolStripMenuButton");
            this.fromOutputIntentICCToolStripMenuButton.Name = "fromOutputIntentICCToolStripMenuButton";
            this.fromOutputIntentICCToolStripMenuButton.Click += new System.EventHandler(this.fromOutputIntentICCToolStripMenuButton_Click);
            // 
            // fromMeasuredJobsToolStripMenuButton
            // 
            resources.ApplyResources(this.fromMeasuredJobsToolStripMenuButton, "fromMeasuredJobsToolStripMenuButton");
            this.fromMeasuredJobsToolStripMenuButton.Name = "fromMeasuredJobsToolStripMenuButton";
            this.fromMeasuredJobsToolStripMenuButton.Click += new System.EventHandler(this.fromMeasuredJobsToolStripMenuButton_Click);
            // 
            // editPCStandardToolStripButton
            // 
            resources.ApplyResources(this.editPCStandardToolStripButton, "editPCStandardToolStripButton");
            this.editPCStandardToolStripButton.AutoToolTip = false;
            this.editPCStandardToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Edit;
            this.editPCStandardToolStripButton.Name = "editPCStandardToolStripButton";
            this.editPCStandardToolStripButton.Click += new System.EventHandler(this.editPCStandardToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator4
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator4, "quarorioToolStripButtonSeparator4");
            this.quarorioToolStripButtonSeparator4.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator4.Name = "quarorioToolStripButtonSeparator4";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ShowHelp;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.standardToolStripMenuItem,
            this.colorManagementToolStripMenuItem,
            this.calibrationSetsToolStripMenuItem,
            this.proofVerificationToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // standardToolStripMenuItem
            // 
            this.standardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.closeImportStdDlgToolStripMenuItem});
            this.standardToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.standardToolStripMenuItem.Name = "standardToolStripMenuItem";
            this.standardToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.standardToolStripMenuItem, "standardToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // closeImportStdDlgToolStripMenuItem
            // 
            this.closeImportStdDlgToolStripMenuItem.Name = "closeImportStdDlgToolStripMenuItem";
            resources.ApplyResources(this.closeImportStdDlgToolStripMenuItem, "closeImportStdDlgToolStripMenuItem");
            this.closeImportStdDlgToolStripMenuItem.Click += new System.EventHandler(this.closeImportStdToolStripButton_Click);
            // 
            // colorManagementToolStripMenuItem
            // 
            this.colorManagementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gamutViewertoolStripMenuItem});
            this.colorManagementToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.colorManagementToolStripMenuItem.Name = "colorManagementToolStripMenuItem";
            this.colorManagementToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.colorManagementToolStripMenuItem, "colorManagementToolStripMenuItem");
            // 
            // gamutViewertoolStripMenuItem
            // 
            this.gamutViewertoolStripMenuItem.Name = "gamutViewertoolStripMenuItem";
            resources.ApplyResources(this.gamutViewertoolStripMenuItem, "gamutViewertoolStripMenuItem");
            this.gamutViewertoolStripMenuItem.Click += new System.EventHandler(this.gamutViewerToolStripButton_Click);
            // 
            // calibrationSetsToolStripMenuItem
            // 
            this.calibrationSetsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCaliSetToolStripMenuItem,
            this.deleteCaliSetToolStripMenuItem,
            this.showDeactivatedCaliSetToolStripMenuItem});
            this.calibrationSetsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.calibrationSetsToolStripMenuItem.Name = "calibrationSetsToolStripMenuItem";
            this.calibrationSetsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.calibrationSetsToolStripMenuItem, "calibrationSetsToolStripMenuItem");
            // 
            // addCaliSetToolStripMenuItem
            // 
            this.addCaliSetToolStripMenuItem.Name = "addCaliSetToolStripMenuItem";
            resources.ApplyResources(this.addCaliSetToolStripMenuItem, "addCaliSetToolStripMenuItem");
            this.addCaliSetToolStripMenuItem.Click += new System.EventHandler(this.addCaliSetToolStripButton_Click);
            // 
            // deleteCaliSetToolStripMenuItem
            // 
            this.deleteCaliSetToolStripMenuItem.Name = "deleteCaliSetToolStripMenuItem";
            resources.ApplyResources(this.deleteCaliSetToolStripMenuItem, "deleteCaliSetToolStripMenuItem");
            this.deleteCaliSetToolStripMenuItem.Click += new System.EventHandler(this.deleteCaliSetToolStripButton_Click);
            // 
            // showDeactivatedCaliSetToolStripMenuItem
            // 
            this.showDeactivatedCaliSetToolStripMenuItem.Name = "showDeactivatedCaliSetToolStripMenuItem";
            resources.ApplyResources(this.showDeactivatedCaliSetToolStripMenuItem, "showDeactivatedCaliSetToolStripMenuItem");
            this.showDeactivatedCaliSetToolStripMenuItem.Click += new System.EventHandler(this.showDeactivatedCaliSetToolStripButton_Click);
            // 
            // proofVerificationToolStripMenuItem
            // 
            this.proofVerificationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPCStandardToolStripMenuItem,
            this.deletePCStandardToolStripMenuItem,
            this.generatePCStandardToolStripMenuItem,
            this.editPCStandardToolStripMenuItem});
            this.proofVerificationToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.proofVerificationToolStripMenuItem.Name = "proofVerificationToolStripMenuItem";
            this.proofVerificationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.proofVerificationToolStripMenuItem, "proofVerificationToolStripMenuItem");
            // 
            // addPCStandardToolStripMenuItem
            // 
            this.addPCStandardToolStripMenuItem.Name = "addPCStandardToolStripMenuItem";
            resources.ApplyResources(this.addPCStandardToolStripMenuItem, "addPCStandardToolStripMenuItem");
            this.addPCStandardToolStripMenuItem.Click += new System.EventHandler(this.addPCStandardToolStripButton_Click);
            // 
            // deletePCStandardToolStripMenuItem
            // 
            this.deletePCStandardToolStripMenuItem.Name = "deletePCStandardToolStripMenuItem";
            resources.ApplyResources(this.deletePCStandardToolStripMenuItem, "deletePCStandardToolStripMenuItem");
            this.deletePCStandardToolStripMenuItem.Click += new System.EventHandler(this.deletePCStandardToolStripButton_Click);
            // 
            // generatePCStandardToolStripMenuItem
            // 
            this.generatePCStandardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromContoneMx4ToolStripMenuItem,
            this.fromDotProofMx5ToolStripMenuItem,
            this.fromMxnToolStripMenuItem,
            this.fromMxdToolStripMenuItem,
            this.fromOutputIntentICCToolStripMenuItem,
            this.fromMeasuredJobsToolStripMenuItem});
            resources.ApplyResources(this.generatePCStandardToolStripMenuItem, "generatePCStandardToolStripMenuItem");
            this.generatePCStandardToolStripMenuItem.Name = "generatePCStandardToolStripMenuItem";
            this.generatePCStandardToolStripMenuItem.Click += new System.EventHandler(this.generatePCStandardToolStripButton_Click);
            // 
            // fromContoneMx4ToolStripMenuItem
            // 
            resources.ApplyResources(this.fromContoneMx4ToolStripMenuItem, "fromContoneMx4ToolStripMenuItem");
            this.fromContoneMx4ToolStripMenuItem.Name = "fromContoneMx4ToolStripMenuItem";
            this.fromContoneMx4ToolStripMenuItem.Click += new System.EventHandler(this.fromContoneMx4ToolStripMenuButton_Click);
            // 
            // fromDotProofMx5ToolStripMenuItem
            // 
            resources.ApplyResources(this.fromDotProofMx5ToolStripMenuItem, "fromDotProofMx5ToolStripMenuItem");
            this.fromDotProofMx5ToolStripMenuItem.Name = "fromDotProofMx5ToolStripMenuItem";
            this.fromDotProofMx5ToolStripMenuItem.Click += new System.EventHandler(this.fromDotProofMx5ToolStripMenuButton_Click);
            // 
            // fromMxnToolStripMenuItem
            // 
            resources.ApplyResources(this.fromMxnToolStripMenuItem, "fromMxnToolStripMenuItem");
            this.fromMxnToolStripMenuItem.Name = "fromMxnToolStripMenuItem";
            this.fromMxnToolStripMenuItem.Click += new System.EventHandler(this.fromMxnToolStripMenuButton_Click);
            // 
            // fromMxdToolStripMenuItem
            // 
            resources.ApplyResources(this.fromMxdToolStripMenuItem, "fromMxdToolStripMenuItem");
            this.fromMxdToolStripMenuItem.Name = "fromMxdToolStripMenuItem";
            this.fromMxdToolStripMenuItem.Click += new System.EventHandler(this.fromMxdToolStripMenuButton_Click);
            // 
            // fromOutputIntentICCToolStripMenuItem
            // 
            resources.ApplyResources(this.fromOutputIntentICCToolStripMenuItem, "fromOutputIntentICCToolStripMenuItem");
            this.fromOutputIntentICCToolStripMenuItem.Name = "fromOutputIntentICCToolStripMenuItem";
            this.fromOutputIntentICCToolStripMenuItem.Click += new System.EventHandler(this.fromOutputIntentICCToolStripMenuButton_Click);
            // 
            // fromMeasuredJobsToolStripMenuItem
            // 
            resources.ApplyResources(this.fromMeasuredJobsToolStripMenuItem, "fromMeasuredJobsToolStripMenuItem");
            this.fromMeasuredJobsToolStripMenuItem.Name = "fromMeasuredJobsToolStripMenuItem";
            this.fromMeasuredJobsToolStripMenuItem.Click += new System.EventHandler(this.fromMeasuredJobsToolStripMenuButton_Click);
            // 
            // editPCStandardToolStripMenuItem
            // 
            resources.ApplyResources(this.editPCStandardToolStripMenuItem, "editPCStandardToolStripMenuItem");
            this.editPCStandardToolStripMenuItem.Name = "editPCStandardToolStripMenuItem";
            this.editPCStandardToolStripMenuItem.Click += new System.EventHandler(this.editPCStandardToolStripButton_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // showHelpToolStripMenuItem
            // 
            this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(this.showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // _quarorioStandardGeneralCtrl
            // 
            this._quarorioStandardGeneralCtrl.BackColor = System.Drawing.Color.Transparent;
            this._quarorioStandardGeneralCtrl.Description = "";
            resources.ApplyResources(this._quarorioStandardGeneralCtrl, "_quarorioStandardGeneralCtrl");
            this._quarorioStandardGeneralCtrl.Name = "_quarorioStandardGeneralCtrl";
            // 
            // _quarorioStandardDataBaseConnectionCtrl
            // 
            this._quarorioStandardDataBaseConnectionCtrl.BackColor = System.Drawing.Color.Transparent;
            this._quarorioStandardDataBaseConnectionCtrl.ConnectionStringIsEmpty = false;
            resources.ApplyResources(this._quarorioStandardDataBaseConnectionCtrl, "_quarorioStandardDataBaseConnectionCtrl");
            this._quarorioStandardDataBaseConnectionCtrl.Name = "_quarorioStandardDataBaseConnectionCtrl";
            // 
            // _standardColorManagementCtrl
            // 
            this._standardColorManagementCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._standardColorManagementCtrl, "_standardColorManagementCtrl");
            this._standardColorManagementCtrl.Name = "_standardColorManagementCtrl";
            // 
            // _calibrationSetCtrl
            // 
            this._calibrationSetCtrl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._calibrationSetCtrl, "_calibrationSetCtrl");
            this._calibrationSetCtrl.Name = "_calibrationSetCtrl";
            this._calibrationSetCtrl.ShowToolBarButtons = false;
            // 
            // _calibrationSetImportCtrl
            // 
            this._calibrationSetImportCtrl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._calibrationSetImportCtrl, "_calibrationSetImportCtrl");
            this._calibrationSetImportCtrl.Name = "_calibrationSetImportCtrl";
            // 
            // _standardProofControlAddOnCtrl
            // 
            this._standardProofControlAddOnCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._standardProofControlAddOnCtrl, "_standardProofControlAddOnCtrl");
            this._standardProofControlAddOnCtrl.Name = "_standardProofControlAddOnCtrl";
            // 
            // _standardProofVerificationCtrl
            // 
            this._standardProofVerificationCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._standardProofVerificationCtrl, "_standardProofVerificationCtrl");
            this._standardProofVerificationCtrl.Name = "_standardProofVerificationCtrl";
            // 
            // _printingConditionCtrl
            // 
            this._printingConditionCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._printingConditionCtrl, "_printingConditionCtrl");
            this._printingConditionCtrl.Name = "_printingConditionCtrl";
            // 
            // _availablePrintingInksCtrl
            // 
            this._availablePrintingInksCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._availablePrintingInksCtrl, "_availablePrintingInksCtrl");
            this._availablePrintingInksCtrl.Name = "_availablePrintingInksCtrl";
            // 
            // QUARORIOStandardSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "QUARORIOStandardSettingsDialog";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panel.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion Designer generated Code
	}
}
