/*
 * A Windows Forms dialog for creating, editing or viewing one spot color set held by an
 * ISpotColorDialogController. Init builds the tabs (properties, import, calibration sets and, for
 * non-imported sets, Info) and attaches handlers to the spot color's ParamsChanged event and the
 * import control's InputPathChanged event. Each change runs DoValidation, which rebuilds the full
 * list of error descriptions; UpdateWarningsFromTheList compares it with the warnings already
 * registered in the shared error observer, and the save commands and status-row color follow from
 * that list. Saving through the toolbar or menu runs OkButtonAction, which copies the control
 * values onto the controller's SpotColor, may give it a new ID and remove the entry stored under
 * the original ID, and updates the pool. Init must run before the user can act, because nearly
 * every method reads the controller and observer it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.UIErrorUpdater;
using Properties = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Class that brings GUI for the color proof spot color configuration
    /// </summary>
    [QUARORIOContextHelp("72")]
    public partial class SpotColorDialog : Form
    {
        #region Fields

        /// <summary>
        /// Prefix that UpdateSpotColorName puts before the selected spot set when the detail's
        /// SpotSetType is SunProofingPatone2; _prefixESKO does the same for EskoAspro11.
        /// </summary>
        private const String _prefixSunPatone = "PT_";
        private const String _prefixESKO = "EA_";
        /// <summary>
        /// Copy of the import control's selected spot color. Init fills it from SpotColorDetail and
        /// each ParamsChanged refreshes it; it feeds the generated name and the item the Info tab
        /// loads.
        /// </summary>
        private string _selectedSpotSet = String.Empty;
        /// <summary>
        /// Copy of the import control's input path, set in Init and by InputPathChanged and read
        /// only when the Info tab is selected.
        /// </summary>
        private string _inputPath = String.Empty;
        /// <summary>
        /// Warnings currently registered with the error observer, keyed by their Description text.
        /// UpdateWarningsFromTheList compares each new validation result with this dictionary and
        /// then replaces it.
        /// </summary>
        private Dictionary<string, QuarorioWarningDescription> _descriptionsList;
        /// <summary>
        /// CreateWarnings builds each warning object once and the same instances are reused, so the
        /// object removed from the observer is the one that was added. In imported mode these
        /// fields stay null, which makes DoValidation return at once.
        /// </summary>
        private QuarorioWarningDescription _noNameWarning;
        private QuarorioWarningDescription _noPaperWarning;
        private QuarorioWarningDescription _noPrinterWarning;
        private QuarorioWarningDescription _noCalibrationSetChoosedWarning;
        private QuarorioWarningDescription _noDefaultCalibrationSetChoosedWarning;
        private QuarorioWarningDescription _noVersionTextSettedWarning;
        private QuarorioWarningDescription _alreadyExistError;
        private QuarorioWarningDescription _forbiddenCharactersInNameError;
        private QuarorioWarningDescription _wrongInputPathWarning;        
        private QuarorioWarningDescription _noInputPathWarning;
        private QuarorioWarningDescription _noExistFileWarning;
        private QuarorioWarningDescription _noSelectSpotColorWarning;
        private QuarorioWarningDescription _spotColorSetIsNotUnique;
        private QuarorioWarningDescription _eskoSpotNotSupportedError;
        /// <summary>
        /// Fill color for the status row drawn by tableLayoutPanel_CellPaint. It starts at the
        /// value RefreshErrorVisualizerColor uses when any Error is listed.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        /// <summary>
        /// The escaped literal becomes a character class of the less-than and greater-than signs,
        /// colon, double quote, slash, backslash, pipe, question mark and asterisk. One such
        /// character anywhere in the name is enough, so a name such as A/B matches.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";

        /// <summary>
        /// Set by Init. Nearly every method and handler reads it.
        /// </summary>
        private ISpotColorDialogController _controller;
        /// <summary>
        /// Snapshot of the spot color's ID and name taken in Init. OkButtonAction compares against
        /// both, and UpdateSpotColorCopy can restore the ID.
        /// </summary>
        private Guid _origID;
        private string _origName;
        /// <summary>
        /// Created in Init and passed to _errorVisualizer. Every add, remove and query of a warning
        /// goes through it.
        /// </summary>
        DbDialogsErrorObserver _errorObserver;

        #endregion

        #region Constructor

        public SpotColorDialog()
        {
            InitializeComponent();
            // The palette colors replace the fixed black menu text and toolbar background set in
            // the designer code, so they must be applied after InitializeComponent.
            workflowToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainFont);
            calibrationSetsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainFont);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainFont);
            
            toolStrip1.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolbarColor);
            
            // Each tab button gets a new Bitmap built from the shared control resources, replacing
            // the picture loaded from the form's own resources.
            _propertiesBtn.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_spotcolorset_properties);
            _caliSetsBtn.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_tab_calibrationsets);
            _importBtn.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._0320_07612_tab_import);
            _infoBtn.Picture = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources._infoBtn_Picture);
            // Created here so the first call to UpdateWarningsFromTheList compares against an
            // empty baseline.
            _descriptionsList = new Dictionary<string, QuarorioWarningDescription>();

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the Dialog
        /// </summary>
        /// <param name="controller">Controller for this Dialog</param>
        public void Init(ISpotColorDialogController controller)
        {
            // The controller and the error observer must exist before the tab controls are
            // initialized and before DoValidation runs, because both are read there.
            _controller = controller;
            this.Icon = _controller.ProductIcon;
            _errorObserver = new DbDialogsErrorObserver();
            _errorVisualizer.Init(_errorObserver);
            showDeactivatedCalisetsCaliSetToolStripBtn.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Highlight); 

            // Without a spot color, no change handler is attached, the title and DialogResult keep
            // their designer values, and DoValidation returns at once.
            if (_controller.SpotColor != null)
            {
                _controller.SpotColor.ParamsChanged += new EventHandler(SpotColorConfigurationChanged);
                _origID = _controller.SpotColor.ID;
                _origName = _controller.SpotColor.Name;
                this.Text = (_controller.IsNew) ? Resources.Dialogs_AddSpotColor_Title : string.Format(Resources.ConfigurationOf, _controller.SourceSpotColor.Name);
                
                // With this default, closing through Cancel or Escape reports Cancel.
                // OkButtonAction is the only code here that changes it later.
                this.DialogResult = DialogResult.Cancel;
            }

            // init General tab
            btnTabControl.AddTabPage(_propertiesBtn);
            // Each tab button gets its content control before that control is initialized with the
            // controller. Tabs appear in the order they are added: properties, import, calibration
            // sets, then Info when present.
            _propertiesBtn.Init(_spotColorGeneralCtrl);
            _spotColorGeneralCtrl.Dock = DockStyle.Fill;
            _spotColorGeneralCtrl.Init(_controller);

            //init Import Tab
            btnTabControl.AddTabPage(_importBtn);
            _importBtn.Init(_mainSpotColorImport);            
            _mainSpotColorImport.Dock = DockStyle.Fill;
            _mainSpotColorImport.InitControl(_controller);
            _mainSpotColorImport.InputPathChanged += new EventHandler(InputPathChanged);
            // Fills both the import control and the local copies from the stored detail, so the
            // Info tab and the generated name start from the saved values.
            if (_controller.SpotColorDetail != null)
            {
                _mainSpotColorImport.InputPath = _controller.SpotColorDetail.InputPath;
                _mainSpotColorImport.SelectedSpotColor = _controller.SpotColorDetail.SelectedSpotColor;
                _inputPath = _controller.SpotColorDetail.InputPath;
                _selectedSpotSet = _controller.SpotColorDetail.SelectedSpotColor;
            }

            //init in calibration tab
            _calibrationSetCtrl.Dock = DockStyle.Fill;
            _calibrationSetImportCtrl.Dock = DockStyle.Fill;
            // For an imported spot color the calibration tab holds the import view instead of
            // CalibrationSetCtrl. btnTabControl_SelectedIndexChanged shows the calibration set
            // tools only for CalibrationSetCtrl, so they stay hidden in that mode.
            if (_controller.ImportedSpotColor != null)
            {
                _caliSetsBtn.Init(_calibrationSetImportCtrl);
                _calibrationSetImportCtrl.Init(_controller);
            }
            else
            {
                _caliSetsBtn.Init(_calibrationSetCtrl);
                _calibrationSetCtrl.Init(_controller, false, false);
            }

            // init calibration tab
            btnTabControl.AddTabPage(_caliSetsBtn);

            // init Info Tab          
            if(_controller.ImportedSpotColor == null)
            {
                // Imported spot colors get no Info tab.
                _infoBtn.Init(_spotColorInfoCtrl);
                btnTabControl.AddTabPage(_infoBtn);
                _spotColorInfoCtrl.Dock = DockStyle.Fill;
                _spotColorInfoCtrl.Init(_controller);
            }

            // select general tab
            btnTabControl.SetSelectedPage(_spotColorGeneralCtrl);


            // init tab navigation
            btnTabControl.SelectedIndexChanged += new ButtonTabCtrl.SelectedIndexChangedEventHandler(btnTabControl_SelectedIndexChanged);


            // Warnings are created and checked only for non-imported spot colors. In imported mode
            // the warning fields stay null, so later DoValidation calls from the change handlers
            // return immediately.
            if (_controller.ImportedSpotColor == null)
            {
                CreateWarnings();
                DoValidation(); 
            }
            else
            {
                this.Text = string.Format(Resources.ColorProof_SpotColorDialog_ImportedSpotColor_DialogTitle);
            }

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);   

            if (controller.IsDuplicated)
            {
                MessageBox.Show(Resources.SpotColorDuplication, Resources.ColorProof_SpotColorDialog_ImportedSpotColor_DialogTitle);
            }

            // In imported mode save, help and the first separator are hidden, so no save command
            // is visible. The cancel button and menu item take the ready icon and the
            // imported-dialog text, and row 2 of the layout, where the designer placed
            // _errorVisualizer, shrinks to zero height.
            if (_controller.ImportedSpotColor != null)
            {
                helpToolStripButton.Visible = saveToolStripButton.Visible = false;
                helpToolStripMenuItem.Visible = saveToolStripMenuItem.Visible = false;
                quarorioToolStripButtonSeparator2.Visible = false;
                cancelToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.ready_icon;
                cancelToolStripButton.Text = QUARORIO.CPTools.Controls.Properties.Resources.CancelToolStripButtonAndMenuItemImportedDlgText;
                cancelToolStripButton.ToolTipText = QUARORIO.CPTools.Controls.Properties.Resources.CancelToolStripButtonAndMenuItemImportedDlgText;
                cancelToolStripMenuItem.Text = QUARORIO.CPTools.Controls.Properties.Resources.CancelToolStripButtonAndMenuItemImportedDlgText;
                tableLayoutPanel1.RowStyles[2].Height = 0;
            }
        }        

        #endregion

        #region Private Methods

        /// <summary>
        /// A method called whenever the selected tab is changed.
        /// Initializes the new selected tab control.
        /// </summary>
        private void btnTabControl_SelectedIndexChanged(object sender, TabButtonSelectedIndexChangedArgs e)
        {
            // Every tab change first hides all calibration set tools and the Calibration Sets
            // menu. They are shown again only while CalibrationSetCtrl is the selected page.
            addCaliSetToolStripBtn.Visible = deleteCaliSetToolStripBtn.Visible = showDeactivatedCalisetsCaliSetToolStripBtn.Visible = quarorioToolStripButtonSeparator1.Visible = calibrationSetsToolStripMenuItem.Visible = false;

            Control selctrlCtrl = e.SelectedControl;

            if (selctrlCtrl is QuarorioSpotColorInfoCtrl)
            {
                // The Info item is rebuilt on every visit from the current _selectedSpotSet and
                // _inputPath. The early return keeps the calibration tools hidden.
                ISpotSetItem item = new SpotSetItem(0, true, _selectedSpotSet, _inputPath, _selectedSpotSet, false, String.Empty, _controller.SpotColorDetail.SpotSetType, _controller.SpotColorDetail.ID);
                _spotColorInfoCtrl.LoadSpotSet(item);
                return;
            }

            if (selctrlCtrl is CalibrationSetCtrl)
            {
                addCaliSetToolStripBtn.Visible = deleteCaliSetToolStripBtn.Visible = quarorioToolStripButtonSeparator1.Visible = showDeactivatedCalisetsCaliSetToolStripBtn.Visible = calibrationSetsToolStripMenuItem.Visible = true;
            }
        }

        /// <summary>
        /// Builds one Error-type description per validation rule, with the same text as description
        /// and tooltip. DoValidation and UpdateWarningsFromTheList key warnings by Description, so
        /// two rules with equal resource texts would collide in the dictionary.
        /// </summary>
        private void CreateWarnings()
        {
            _noNameWarning = new QuarorioWarningDescription();
            _noNameWarning.Description = Resources.Dialog_SpotColor_NoNameTip;
            _noNameWarning.TooltipText = Resources.Dialog_SpotColor_NoNameTip;
            _noNameWarning.Type = WarningType.Error;

            _noPaperWarning = new QuarorioWarningDescription();
            _noPaperWarning.Description = Resources.Dialog_SpotColor_NoPaperTip;
            _noPaperWarning.TooltipText = Resources.Dialog_SpotColor_NoPaperTip;
            _noPaperWarning.Type = WarningType.Error;

            _noPrinterWarning = new QuarorioWarningDescription();
            _noPrinterWarning.Description = Resources.Dialog_SpotColor_NoPrinterTip;
            _noPrinterWarning.TooltipText = Resources.Dialog_SpotColor_NoPrinterTip;
            _noPrinterWarning.Type = WarningType.Error;

            _noCalibrationSetChoosedWarning = new QuarorioWarningDescription();
            _noCalibrationSetChoosedWarning.Description = Resources.Dialog_SpotColor_NoCaliSetTip;
            _noCalibrationSetChoosedWarning.TooltipText = Resources.Dialog_SpotColor_NoCaliSetTip;
            _noCalibrationSetChoosedWarning.Type = WarningType.Error;

            _noDefaultCalibrationSetChoosedWarning = new QuarorioWarningDescription();
            _noDefaultCalibrationSetChoosedWarning.Description = Resources.Dialog_SpotColor_NoDefaultCaliSetTip;
            _noDefaultCalibrationSetChoosedWarning.TooltipText = Resources.Dialog_SpotColor_NoDefaultCaliSetTip;
            _noDefaultCalibrationSetChoosedWarning.Type = WarningType.Error;

            _noVersionTextSettedWarning = new QuarorioWarningDescription();
            _noVersionTextSettedWarning.Description = Resources.Dialog_SpotColor_NoVersionStringTip;
            _noVersionTextSettedWarning.TooltipText = Resources.Dialog_SpotColor_NoVersionStringTip;
            _noVersionTextSettedWarning.Type = WarningType.Error;

            _alreadyExistError = new QuarorioWarningDescription();
            _alreadyExistError.Description = Resources.Dialogs_SpotColor_HasDuplicates;
            _alreadyExistError.TooltipText = Resources.Dialogs_SpotColor_HasDuplicates;
            _alreadyExistError.Type = WarningType.Error;

            _noInputPathWarning = new QuarorioWarningDescription();
            _noInputPathWarning.Description = Resources.Dialog_SpotColor_NoSpotColorTip;
            _noInputPathWarning.TooltipText = Resources.Dialog_SpotColor_NoSpotColorTip;
            _noInputPathWarning.Type = WarningType.Error;

            _wrongInputPathWarning = new QuarorioWarningDescription();
            _wrongInputPathWarning.Description = Resources.Dialog_SpotColor_SpotColorWrongTypeTip;
            _wrongInputPathWarning.TooltipText = Resources.Dialog_SpotColor_SpotColorWrongTypeTip;
            _wrongInputPathWarning.Type = WarningType.Error;

            _noExistFileWarning = new QuarorioWarningDescription();
            _noExistFileWarning.Description = Resources.Dialog_SpotColor_NoExistSpotColorTip;
            _noExistFileWarning.TooltipText = Resources.Dialog_SpotColor_NoExistSpotColorTip;
            _noExistFileWarning.Type = WarningType.Error;

            _noSelectSpotColorWarning = new QuarorioWarningDescription();
            _noSelectSpotColorWarning.Description = Resources.Dialog_SpotColor_NoSelectSpotColorTip;
            _noSelectSpotColorWarning.TooltipText = Resources.Dialog_SpotColor_NoSelectSpotColorTip;
            _noSelectSpotColorWarning.Type = WarningType.Error;

            _spotColorSetIsNotUnique = new QuarorioWarningDescription();
            _spotColorSetIsNotUnique.Description = Resources.Dialogs_SpotColor_SpotSetIsNotUnique;
            _spotColorSetIsNotUnique.TooltipText = Resources.Dialogs_SpotColor_SpotSetIsNotUnique;
            _spotColorSetIsNotUnique.Type = WarningType.Error;

            _eskoSpotNotSupportedError = new QuarorioWarningDescription();
            // Formatted once with the same argument for both fields, so Description, which serves
            // as the dictionary key, stays the same from one validation to the next.
            _eskoSpotNotSupportedError.Description = String.Format(Resources.ErrorMsg_SpotColorTypeNotSupported, ".");
            _eskoSpotNotSupportedError.TooltipText = String.Format(Resources.ErrorMsg_SpotColorTypeNotSupported, ".");
            _eskoSpotNotSupportedError.Type = WarningType.Error;

            _forbiddenCharactersInNameError = new QuarorioWarningDescription();
            _forbiddenCharactersInNameError.Description = Resources.Dialogs_SpotColor_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.TooltipText = Resources.Dialogs_SpotColor_ForbiddenCharactersInName;
            _forbiddenCharactersInNameError.Type = WarningType.Error;
        }

        /// <summary>
        /// Rebuilds the full set of active warnings from the current control and controller state
        /// on every call, rather than patching the previous set; UpdateWarningsFromTheList then
        /// works out what changed.
        /// </summary>
        private void DoValidation()
        {
            // Returns before touching the dictionary when there is no spot color or CreateWarnings
            // has not run, which is always the case in imported mode.
            if (_controller.SpotColor == null || _noNameWarning == null || _noPrinterWarning == null)
            {
                return;
            }

            Dictionary<string, QuarorioWarningDescription> updatedDescriptionsList = new Dictionary<string, QuarorioWarningDescription>();
            
            // An empty name skips the name-uniqueness check for duplicates. The set-uniqueness
            // check below runs in either case.
            if (String.IsNullOrEmpty(_spotColorGeneralCtrl.Names.Text.Trim()))
            {
                updatedDescriptionsList.Add(_noNameWarning.Description, _noNameWarning);
            }
            
            else if (_controller.IsDuplicated && !_controller.IsUniqueSpotColorName())
            {   
                updatedDescriptionsList.Add(_spotColorSetIsNotUnique.Description, _spotColorSetIsNotUnique);
            }

            // The duplicate-name branch and this check report the same warning, and Dictionary.Add
            // throws on a repeated key. The ContainsKey guard is needed for the case where both
            // conditions hold.
            if (!_controller.IsSpotColorUnique())
            {
                if (!updatedDescriptionsList.ContainsKey(_spotColorSetIsNotUnique.Description))
                {
                    updatedDescriptionsList.Add(_spotColorSetIsNotUnique.Description, _spotColorSetIsNotUnique);
                }
            }

            // A detail with no calibration container IDs gets an Error-type warning, and
            // UpdateOKButton disables save on any Error.
            if (_controller.SpotColorDetail.CaliContainerIDs.Count == 0)
            {
                updatedDescriptionsList.Add(_noCalibrationSetChoosedWarning.Description, _noCalibrationSetChoosedWarning);
            }            

            // The name and version duplicate check runs only when a version is present and the
            // dialog is not read-only. For example, name X with an empty version gives only the
            // missing-version error, never the already-exists error.
            if (String.IsNullOrEmpty(_spotColorGeneralCtrl.Version.Trim()))
            {
                updatedDescriptionsList.Add(_noVersionTextSettedWarning.Description, _noVersionTextSettedWarning);
            }
            else if(_controller.DialogAccessLvl != DialogAccessLevel.ReadOnly)
            {
                if (_controller.HasDuplicateSpotColorDetail(_spotColorGeneralCtrl.Names.Text.Trim(), _spotColorGeneralCtrl.Version.Trim()))
                {
                    updatedDescriptionsList.Add(_alreadyExistError.Description, _alreadyExistError);
                }
            }

            Regex regexp = new Regex(FORBIDDEN_CHARACTERS_REGEX);

            // Tests the spot color object's own trimmed Name, whereas the empty-name check above
            // reads the combo text.
            if (regexp.IsMatch(_controller.SpotColor.Name.Trim()) && !updatedDescriptionsList.ContainsKey(_forbiddenCharactersInNameError.Description))
            {
                updatedDescriptionsList.Add(_forbiddenCharactersInNameError.Description, _forbiddenCharactersInNameError);
            }

            // The input path checks form one else-if chain, so only the first failing check is
            // reported, in this order: empty path, unsupported spot set type, an extension other
            // than .db3, missing file, then no selected spot color. For example, an existing file
            // named a.txt of a supported type reports only the wrong-type warning, and File.Exists
            // is never reached.
            if (String.IsNullOrEmpty(_mainSpotColorImport.InputPath.Trim()))
            {
                updatedDescriptionsList.Add(_noInputPathWarning.Description, _noInputPathWarning);
            }
            else if (_controller.SpotColorDetail.SpotSetType == SpotDbType.EskoAspro11 || _controller.SpotColorDetail.SpotSetType == SpotDbType.SunProofingPatone2)
            {
                updatedDescriptionsList.Add(_eskoSpotNotSupportedError.Description, _eskoSpotNotSupportedError);          
            }
            else if (System.IO.Path.GetExtension(_mainSpotColorImport.InputPath).Trim() != ".db3")
            {
                updatedDescriptionsList.Add(_wrongInputPathWarning.Description, _wrongInputPathWarning);
            }
            else if (!File.Exists(_mainSpotColorImport.InputPath))
            {
                updatedDescriptionsList.Add(_noExistFileWarning.Description, _noExistFileWarning);
            }
            else if (String.IsNullOrEmpty(_mainSpotColorImport.SelectedSpotColor))
            {
                updatedDescriptionsList.Add(_noSelectSpotColorWarning.Description, _noSelectSpotColorWarning);
            }

            UpdateWarningsFromTheList(updatedDescriptionsList);
        }

        /// <summary>
        /// Compares the new set with _descriptionsList by Description key. For example, a previous
        /// set {A, B} and a new set {B, C} add C and remove A, while B stays registered untouched.
        /// The observer's change event fires once, and only when something was added or removed.
        /// </summary>
        private void UpdateWarningsFromTheList(Dictionary<string, QuarorioWarningDescription> updatedDescriptionsList)
        {
            List<QuarorioWarningDescription> addWarnings = new List<QuarorioWarningDescription>();
            List<QuarorioWarningDescription> removeWarnings = new List<QuarorioWarningDescription>();

            foreach (QuarorioWarningDescription warning in updatedDescriptionsList.Values)
            {
                if (!_descriptionsList.ContainsKey(warning.Description))
                {
                    addWarnings.Add(warning);
                }
            }

            foreach (QuarorioWarningDescription warning in _descriptionsList.Values)
            {
                if (!updatedDescriptionsList.ContainsKey(warning.Description))
                {
                    removeWarnings.Add(warning);
                }
            }

            if ((addWarnings.Count > 0) || (removeWarnings.Count > 0))
            {
                foreach (QuarorioWarningDescription warning in addWarnings)
                {
                    // AddWarning and RemoveWarning each refresh the save commands, so save
                    // enablement is recomputed after every single change in the batch.
                    this.AddWarning(warning);
                }

                foreach (QuarorioWarningDescription warning in removeWarnings)
                {
                    this.RemoveWarning(warning);
                }           

                _errorObserver.ErrorListChangedFireUp();
            }
            // The status color is recomputed even when nothing changed.
            RefreshErrorVisualizerColor();
            // The old dictionary is emptied and the one passed in becomes the baseline for the
            // next comparison, kept by reference.
            _descriptionsList.Clear();
            _descriptionsList = updatedDescriptionsList;
        }

        private void RefreshErrorVisualizerColor()
        {
            List<IWarningDescription> errorlist = _errorObserver.GetAllErrors();
            // Any Error wins and ends the scan. Otherwise LemonChiffon is used if at least one
            // Warning exists, and the third color is used if neither exists. A null or empty list
            // gives the third color.
            bool IsWarningOrDefault = true, isWarningExist = false;
            if (errorlist != null && errorlist.Count > 0)
            {
                foreach (IWarningDescription error in errorlist)
                {
                    if (error.Type == WarningType.Error)
                    {
                        IsWarningOrDefault = false;
                        break;
                    }
                    else if (error.Type == WarningType.Warning)
                    {
                        isWarningExist = true;
                    }
                }
            }
            if (IsWarningOrDefault)
            {
                if (isWarningExist)
                    _errorVisualizerBackColor = Color.LemonChiffon;
                else
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }
            // Repainting the panel redraws the status cell through tableLayoutPanel_CellPaint,
            // which reads the field set above.
            tableLayoutPanel1.Refresh();
        }        

        /// <summary>
        /// Copies the dialog's edits onto the controller's SpotColor before saving. If the combo
        /// text equals a listed name and the selected item has a different ID, the spot color takes
        /// that ID plus the description, account, creator and installation version of the pool
        /// entry with that ID.
        /// </summary>
        private void UpdateSpotColorCopy()
        {            
            string spotColorName = _spotColorGeneralCtrl.Names.Text;

            bool contains = false;
            for (int i = 0; i < _spotColorGeneralCtrl.Names.Items.Count; ++i)
            {
                if (((NamedComboItem)_spotColorGeneralCtrl.Names.Items[i]).Name == spotColorName)
                {
                    contains = true;
                    NamedComboItem item = (NamedComboItem)_spotColorGeneralCtrl.Names.SelectedItem;
                    // The match is made on the typed text, but only the selected item's ID is
                    // used. A null selection leaves the ID unchanged.
                    if (item != null && _controller.SpotColor.ID != item.ID)
                    {
                        _controller.SpotColor.ID = item.ID;
                        SpotColor spotColor = _controller.Pools.SpotColorPool.GetSpotColor(_controller.SpotColor.ID);
                        _controller.SpotColor.Description = spotColor.Description;
                        _controller.SpotColor.AccountName = spotColor.AccountName;
                        _controller.SpotColor.Creator = spotColor.Creator;
                        _controller.SpotColor.InstallationVersion = spotColor.InstallationVersion;

                    }
                    break;
                }
            }

            // A new duplicate whose name is not listed gets a fresh ID and is marked Custom, with
            // an empty creator and installation version 0. A non-duplicate with an unlisted name
            // goes back to the ID captured in Init if its ID has changed.
            if (!contains && _controller.IsNew && _controller.IsDuplicated)
            {
                _controller.SpotColor.ChangeSpotColorId();
                _controller.SpotColor.AccountName = Resources.Custom;
                _controller.SpotColor.Creator = Guid.Empty;
                _controller.SpotColor.InstallationVersion = "0";
            }
            else if (!contains && !_controller.IsDuplicated && _controller.SpotColor.ID != _origID)
            {
                _controller.SpotColor.ID = _origID;
            }

            // Runs on every path, so the saved description is always the general control's text,
            // even after the pool values were copied above.
            _controller.SpotColor.Description = _spotColorGeneralCtrl.Description;

            _controller.SpotColorDetail.InputPath = _mainSpotColorImport.InputPath;
            _controller.SpotColorDetail.SelectedSpotColor = _mainSpotColorImport.SelectedSpotColor;
            _controller.SpotColor.RefreshHelperLists(_controller.Pools.CaliContainers);
        }

        /// <summary>
        /// Save is enabled only when the observer lists no Error-type entry. Warning-type entries
        /// do not block saving.
        /// </summary>
        private void UpdateOKButton()
        {
            bool foundAnyCritical = false;
            foreach (IWarningDescription error in _errorObserver.GetAllErrors())
            {
                if (error.Type == WarningType.Error)
                {
                    foundAnyCritical = true;
                    break;
                }
            }

            saveToolStripMenuItem.Enabled = !foundAnyCritical;
            saveToolStripButton.Enabled = !foundAnyCritical;
        }

        /// <summary>
        /// Builds a name from the selected spot set: the PT_ prefix for SunProofingPatone2 and the
        /// EA_ prefix for EskoAspro11. For example, set Gold with EskoAspro11 gives EA_Gold, and
        /// any other type passes null to SetName. When no spot set is selected, nothing happens.
        /// </summary>
        private void UpdateSpotColorName()
        {
            if (String.IsNullOrEmpty(_selectedSpotSet))
            {
                return;
            }
            string prefix = null;
            if (_controller.SpotColorDetail.SpotSetType == SpotDbType.SunProofingPatone2)
            {
                prefix = _prefixSunPatone + _selectedSpotSet;
            }
            else if (_controller.SpotColorDetail.SpotSetType == SpotDbType.EskoAspro11)
            {
                prefix = _prefixESKO + _selectedSpotSet;
            }
            _spotColorGeneralCtrl.SetName(prefix);
        }        

        /// <summary>
        /// Validation must come first, because UpdateOKButton reads the observer list that
        /// DoValidation has just updated.
        /// </summary>
        private void UpdateWarningControls()
        {
            DoValidation();
            this.UpdateOKButton();
        }

        /// <summary>
        /// Sets editing rights in the general control from the access level. The pool is searched
        /// by name only when the combo text matches a listed item, so a typed name that is not
        /// listed leaves spotColor null and sends the OverwriteBusinessCIGMGSpots case to its
        /// enabling branch. Any other access level leaves the control unchanged.
        /// </summary>
        private void RefreshGeneralControl()
        {
            String name = _spotColorGeneralCtrl.Names.Text.Trim();
            
            SpotColor spotColor = null;
           
            for (int i = 0; i < _spotColorGeneralCtrl.Names.Items.Count; ++i)
            {
                if (((NamedComboItem)_spotColorGeneralCtrl.Names.Items[i]).Name == name)
                {
                    spotColor = _controller.Pools.SpotColorPool.GetSpotColorByName(name);
                    break;
                }
            }

            switch (_controller.DialogAccessLvl)
            {
                case DialogAccessLevel.Writable:
                {
                    _spotColorGeneralCtrl.EnableDescriptionEditing();
                    _spotColorGeneralCtrl.EnableNameEditing();
                    break;
                }
                case DialogAccessLevel.ReadOnly:
                {
                    _spotColorGeneralCtrl.DisableDescriptionEditing();
                    _spotColorGeneralCtrl.DisableNameEditing();
                    break;
                }
                // For a spot colour where IsQuarorio is true, the description is locked and reset
                // from the pool. Name editing is left as it was.
                case DialogAccessLevel.OverwriteBusinessCIGMGSpots:
                {
                    if (spotColor != null && spotColor.IsQuarorio())
                    {
                        _spotColorGeneralCtrl.DisableDescriptionEditing();
                        _spotColorGeneralCtrl.Description = spotColor.Description;
                    }
                    else
                    {
                        _spotColorGeneralCtrl.EnableDescriptionEditing();
                        _spotColorGeneralCtrl.EnableNameEditing();
                    }

                    break;
                }
            }
        }

        private void CloseDialog()
        {
            try
            {
                if (_controller.SpotColor != null)
                {
                    // A new delegate for the same method and target compares equal to the one
                    // attached in Init, so this removes that subscription.
                    _controller.SpotColor.ParamsChanged -= new EventHandler(SpotColorConfigurationChanged);
                }

                // Close raises FormClosing, which cleans up the Info control. Failures are traced
                // through the controller and rethrown.
                Close();
            }
            catch (Exception ex)
            {
                _controller.Trace(ex, "CloseDialog");
                throw;
            }
        }

        private void OkButtonAction()
        {
            try
            {
                // With no spot color or a read-only dialog nothing is written, and the dialog
                // closes with OK.
                if (_controller.SpotColor != null && _controller.DialogAccessLvl != DialogAccessLevel.ReadOnly)
                {
                    UpdateSpotColorCopy();

                    bool res;

                    // A new spot color whose name differs from the one captured in Init, and whose
                    // new name is not a listed item, gets a fresh ID.
                    if (_controller.IsNew && !string.IsNullOrEmpty(_origName) && _controller.SpotColor.Name != _origName)
                    {
                        bool found = false;
                        for (int i = 0; i < _spotColorGeneralCtrl.Names.Items.Count; ++i)
                        {
                            if (((NamedComboItem)_spotColorGeneralCtrl.Names.Items[i]).Name == _spotColorGeneralCtrl.Names.Text)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            _controller.SpotColor.ChangeSpotColorId();
                        }
                    }

                    // When the ID no longer matches the Init ID and the pool still holds an entry
                    // under the original ID, the first detail of the current spot color is removed
                    // through the controller before the pool update. A failed removal is only
                    // logged. GetDetails must return at least one detail here.
                    if (_origID != _controller.SpotColor.ID && _controller.Pools.SpotColorPool.GetSpotColor(_origID) != null)
                    {
                        Cursor actCursor = Cursor.Current;
                        // The wait cursor is shown only for the removal, and afterwards the cursor
                        // saved before it comes back.
                        Cursor.Current = Cursors.WaitCursor;
                        if (!_controller.RemoveSpotColor(_controller.SpotColor.GetDetails()[0]))
                        {
                            Logging.LogMessage(string.Format("Removing of updated spot color set not succeeded. Original ID: {0}", _origID.ToString()));
                        }
                        Cursor.Current = actCursor;
                    }

                    // A failed pool update is logged and then handled like a failed Validate
                    // below.
                    res = _controller.Pools.SpotColorPool.UpdateSpotColorPool(_controller.SpotColor);
                    if (!res)
                    {
                        Logging.LogMessage(string.Format("Update of spot color set not succeeded. Spot Color Set ID: {0} Spot Color Set Name: {1}", _controller.SpotColor.ID.ToString(), _controller.SpotColor.Name));
                    }

                    // On failure the user is warned, and DialogResult becomes None so the finally
                    // block leaves the dialog open. Save stays disabled until a later validation
                    // re-enables it through UpdateOKButton.
                    if (!_controller.Validate() || !res)
                    {
                        MessageBox.Show(Resources.Dialogs_SpotColor_WrongSettings, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.DialogResult = DialogResult.None;
                        this.saveToolStripButton.Enabled = false;
                        this.saveToolStripMenuItem.Enabled = false;
                        return;
                    }
                }

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                _controller.Trace(ex, "OkButtonClick");
                throw;
            }
            finally
            {
                // Closes only when DialogResult is not None. The early return above sets None, so
                // the dialog stays open for correction. An exception thrown before OK is set keeps
                // the value DialogResult had on entry, so when that was None the dialog stays open
                // too. The ParamsChanged handler is detached whenever the dialog closes.
                if (this.DialogResult != DialogResult.None)
                {
                    this.CloseDialog();
                }
            }
        }

        private void showDeactivatedCalisetsCaliSetToolStripBtn_Click(object sender, EventArgs e)
        {
            _calibrationSetCtrl.TogleShowDeactivatedCalisets();
        }

        private void AddCaliSetAction()
        {
            _calibrationSetCtrl.AddBtnAction();
            // After the action, delete is enabled on both toolbar and menu only while the
            // controller reports related calibration containers. DeleteCaliSetAction does the
            // same, so deleting the last one disables both.
            deleteCaliSetToolStripBtn.Enabled = removeCaliSetToolStripMenuItem.Enabled = _controller.RelatedCaliContainers.GetCaliContainersCount() > 0;

        }

        private void DeleteCaliSetAction()
        {
            _calibrationSetCtrl.DeleteButtonAction();
            deleteCaliSetToolStripBtn.Enabled = removeCaliSetToolStripMenuItem.Enabled = _controller.RelatedCaliContainers.GetCaliContainersCount() > 0;
        }

        /// <summary>
        /// Remove all warnings
        /// </summary>
        protected void ClearWarnings()
        {
            // Empties the observer and the local baseline together, so the next
            // UpdateWarningsFromTheList adds back every warning it finds. Save is re-enabled
            // directly here, not through UpdateOKButton.
            _errorObserver.CleanUp();
            _descriptionsList.Clear();
            this.saveToolStripButton.Enabled = true;
            this.saveToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Add warning and update warning object
        /// </summary>
        /// <param name="iWarning">the new IWarning object</param>
        protected void AddWarning(QuarorioWarningDescription iWarning)
        {
            // Every single add or remove recomputes save enablement at once.
            _errorObserver.AddError(iWarning);
            this.UpdateOKButton();
        }

        /// <summary>
        /// Remove warning and update warning object
        /// </summary>
        /// <param name="iWarning">the iWarning which has to be removed</param>
        protected void RemoveWarning(QuarorioWarningDescription iWarning)
        {
            _errorObserver.RemoveError(iWarning);
            this.UpdateOKButton();
        }

        #endregion

        #region Event Handlers
        private void SpotColorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the Close call in CloseDialog.
            _spotColorInfoCtrl.CleanUp();
        }
        
        private void OkButtonClick(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CloseDialog();
        }

        private void SpotColorConfigurationChanged(object sender, EventArgs e)
        {
            _controller.Trace(TraceLevels.Verbose, "SpotColorConfigurationChanged");

            // The import control's selection is copied first, because UpdateSpotColorName reads
            // this field. Then validation runs, and editing rights are applied again for the name
            // that may just have been set.
            _selectedSpotSet = _mainSpotColorImport.SelectedSpotColor;

            UpdateSpotColorName();
            UpdateWarningControls();
            RefreshGeneralControl();
        }

        private void InputPathChanged(object sender, EventArgs e)
        {
            // Only the path copy and validation are updated here; the name is not rebuilt.
            _inputPath = _mainSpotColorImport.InputPath;
            UpdateWarningControls();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void cancelToolStripButton_Click(object sender, EventArgs e)
        {
            // Closes without saving, so DialogResult keeps the value from Init, which is Cancel
            // when a spot color exists.
            CloseDialog();            
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);            
        }

        private void showHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseDialog();
        }

        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Only cell column 0 row 2, the row holding _errorVisualizer, is filled, using the
            // color set by RefreshErrorVisualizerColor. The brush is disposed after each paint.
            if (e.Column == 0 && e.Row == 2)
                using (SolidBrush fillBrush = new SolidBrush(_errorVisualizerBackColor))
                    e.Graphics.FillRectangle(fillBrush, e.CellBounds);
        }

        private void addCaliSetToolStripBtn_Click(object sender, EventArgs e)
        {
            AddCaliSetAction();
        }

        private void deleteCaliSetToolStripBtn_Click(object sender, EventArgs e)
        {
            DeleteCaliSetAction();                        
        }

        private void addCaliSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddCaliSetAction();                        
        }

        private void removeCaliSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteCaliSetAction();
        }

        private void toggleDeactivatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same toggle as the toolbar button. Both act on CalibrationSetCtrl, whose tools are
            // shown only while it is the selected page.
            _calibrationSetCtrl.TogleShowDeactivatedCalisets();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// GUI - KeyboardManage - Key Assignment
        ///   F1 - Show context help
        ///   ESC - Close dialog
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 shows the same context help as the help button and menu, and returning true marks
            // the key as handled.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            // Escape closes the dialog, and the key still goes on to the base handling afterwards.
            if (keyData == Keys.Escape)
            {
                this.CloseDialog();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
