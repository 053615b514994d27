/*
 * Lets an admin choose which recognition patterns a workflow's input separation uses, and manage
 * the shared pattern pool behind that choice. Init stores the dialog controller and fills the
 * option group with every pool pattern. Activate logs the control in to the GUI updater, so later
 * UpdateData calls run RefreshControls, which copies the workflow's pattern IDs, count and timeout
 * into the controls. Check-state changes and the two numeric edits write back into the workflow's
 * InputSeparation, and _sendChange stops that write-back while the controls are being filled. The
 * add, edit, remove, import and export buttons go through the pool, a wizard or dialogs, and most
 * then rebuild the list. Most members dereference _dialogController without a check, so Init must
 * run before them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.Types;
using QUARORIO.Controls;
using QUARORIO.Controls.OptionGroupBox;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Dialog;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CP.Validation;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.ExportImportGUI.General;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// Displays filter settings
    /// </summary>
	[QUARORIOContextHelp("28")]
	public partial class SeparationPatterns : QUARORIO.Dialogs.QuarorioPersistentUserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
	{
		/// <summary>
		/// Set to a fresh Guid in the constructor and exposed read-only through ControlID.
		/// </summary>
		private Guid mControlID;

		/// <summary>
		/// Init appends UpdateGroup.SeparationPatterns here, and the public setter can replace the
		/// whole list, so calling Init twice adds the group twice.
		/// </summary>
		private List<UpdateGroup> mGroupIDList;
		/// <summary>
		/// Starts false in the constructor and is only stored and returned by UICheckerEnable.
		/// </summary>
		private bool mUiCheckerEnable;
        /// <summary>
        /// Gate for the write-back handlers of the checkbox and the two edits:
        /// FillControlFromEntity holds it false while it sets control values, so those assignments
        /// are not written back into the workflow. It starts false, so nothing is written until the
        /// first fill has finished.
        /// </summary>
        private bool _sendChange = false;

		public Guid ControlID
		{
			get { return mControlID; }
		}

		public List<UpdateGroup> GroupIDList
		{
			set { mGroupIDList = value; }
			get { return mGroupIDList; }
		}

		public bool UICheckerEnable
		{
			get { return mUiCheckerEnable; }
			set { mUiCheckerEnable = value; }
		}

        /// <summary>
        /// Null until Init runs. Activate and DeActivate test it for null, but the other members
        /// use it directly.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Set by the cell selection handler to the pattern whose description is shown, and read by
        /// export. It keeps its value until another pattern cell is selected.
        /// </summary>
        private Pattern _selectedPattern;
        /// <summary>
        /// Used in both the import open-file filter and the export default extension, so the two
        /// dialogs list the same file type.
        /// </summary>
        const string PATTERN_FILE_EXTENSION = ".pattern";
        const string FOUR_SPACE_PADDING = "    ";
        /// <summary>
        /// Separator inside Pattern.Description: each piece between bars becomes its own line in
        /// the description box.
        /// </summary>
        const string VERTICAL_SLASH = "|";


        #region Public Properties for serialized XML
        /// <summary>
        /// Persists the group box's expanded state under the Settings node; the value lives in the
        /// control, not in a field.
        /// </summary>
        [QUARORIOXmlSerializePropertyAttribute(NodePath = "Settings", NodeName = "AvailableSeparationPatternsGroupExpanded")]
        public bool AvailableSeparationPatternsGroupExpanded
        {
            get { return _availableSeparationPatternsOptionGroupBox.Expanded; }
            set { _availableSeparationPatternsOptionGroupBox.Expanded = value; }
        }
        #endregion

        #region Constructor
		/// <summary>
		/// InitializeComponent must run before the group box lines below, because it creates the
		/// control they set.
		/// </summary>
		public SeparationPatterns()
		{
			mUiCheckerEnable = false;
			mControlID = Guid.NewGuid();
			mGroupIDList = new List<UpdateGroup>();
			InitializeComponent();
            // Palette colours replace the fixed border and header colours set in the designer; the
            // header reuses the border colour, so the two always match.
            _availableSeparationPatternsOptionGroupBox.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DialogToolBarColor);
            _availableSeparationPatternsOptionGroupBox.HeaderBackgroundColor = _availableSeparationPatternsOptionGroupBox.BorderColor;
            _availableSeparationPatternsOptionGroupBox.SelectedBackColor = QuarorioControlConstants.OptionGroupBoxSelectedCellColor;
            _availableSeparationPatternsOptionGroupBox.RowRegularColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.OutputToolBarColor);
            // This handler drives both the enabling of the remove, edit and export buttons and the
            // description text.
            _availableSeparationPatternsOptionGroupBox.SetGroupBoxTableCellSelectionHandler(new EventHandler<CellSelectionEventArgs>(AvailableSeparationPatternsOptionGroupBoxTableCellSelectionHandler));
            SetLocalisedStrings();
		}
        #endregion

        #region IDialogControlInit Members
        /// <summary>
        /// Must be called before the control is shown or refreshed, since the pool and the workflow
        /// are reached through the controller.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> iController)
        {
            _dialogController = iController;
            // Builds the list from the pool with every box unchecked; the workflow's own selection
            // is applied later by FillControlFromEntity.
            SetupAvailableSeparationPatternsOptionGroupBox();
            _availableSeparationPatternsOptionGroupBox.OnSelectionChanged += new EventHandler<EventArgs>(OnAvailableSeparationPatternsOptionGroupBoxSelectionChanged);
            // Check-state changes are mirrored into the workflow's SeparationPatternCollection.
            _availableSeparationPatternsOptionGroupBox.OnCheckStateChanged += new EventHandler<EventArgs>(OnAvailableSeparationPatternsOptionGroupBoxCheckStateChanged);
            // Marks this control as belonging to the separation-pattern update group.
            mGroupIDList.Add(UpdateGroup.SeparationPatterns);
        }
        #endregion

        #region IControlExtender Members
        /// <summary>
        /// Logging in to the GUIUpdater is what makes UpdateData calls reach this control; focus is
        /// taken only when it is not already focused and can take focus.
        /// </summary>
        public void Activate()
        {
            if (null != _dialogController && null != _dialogController.GUIUpdater)
            {
                _dialogController.GUIUpdater.LogIn(this);

                if (!Focused && CanFocus)
                {
                    Focus();
                }
            }
        }

        /// <summary>
        /// Stops further UpdateData calls; it does nothing if Init never ran.
        /// </summary>
        public void DeActivate()
        {
            if (null != _dialogController && null != _dialogController.GUIUpdater)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }
        #endregion

        #region IGUIUpdateable Members
        /// <summary>
        /// The filter is ignored, so every update rebuilds all controls from the workflow.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Overrides the hint texts from the designer with localized strings; the constructor calls
        /// this after InitializeComponent so the designer values are replaced.
        /// </summary>
        private void SetLocalisedStrings()
        {
            _availableSeparationPatternsOptionGroupBox.HeaderText = LocalizedResources.AvailablePatternRecognitions;
            _exportPatternButtonXP.Hint = LocalizedResources.ExportPattern;
            _importPatternButtonXP.Hint = LocalizedResources.ImportPattern;
            _addPatternButtonXP.Hint = LocalizedResources.AddSepPatternFilter;
            _removePatternButtonXP.Hint = LocalizedResources.RemoveSepPatternFilter;
            _editPatternButtonXP.Hint = LocalizedResources.EditSepPatternFilter;
        }

        /// <summary>
        /// Expects a box whose Tag is a Pattern and a current workflow. The pattern is dropped from
        /// the workflow's collection before it is removed from the pool.
        /// </summary>
        private void RemovePattern(IOptionCheckBox iPatternCheckBox)
        {
            Pattern pattern = iPatternCheckBox.Tag as Pattern;
            IWorkflow workflow = GetRelatedWorkflow();

            // The Contains test means Remove runs only for an ID that is present.
            if (workflow.InputSeparation.SeparationPatternCollection.Contains(pattern.ID))
            {
                workflow.InputSeparation.SeparationPatternCollection.Remove(pattern.ID);
            }

            IQuarorioResult res = _dialogController.CPSystem.SystemPools.PatternPool.RemovePattern(pattern.ID);
            if (res.Succeeded)
            {
                // Rebuild order matters: the setup call clears the list and leaves every box
                // unchecked, then the set call re-checks the workflow's remaining patterns.
                SetupAvailableSeparationPatternsOptionGroupBox();
                SetAvailableSeparationPatternsOptionGroupBox();
                _patternDescriptionTextBox.Clear();
            }
            else
            {
                MessageBox.Show(this, res.UserMessage, LocalizedResources.Error, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// InvokeRequiredShort gives three answers: true marshals the call to the UI thread with
        /// BeginInvoke, false refreshes at once, and null means there is no window handle yet, so
        /// the refresh waits for HandleCreated.
        /// </summary>
        private void RefreshControls(object sender, EventArgs eventArgs)
        {
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, eventArgs });
            }
            else if (invokeRequired == false)
            {
                // Fill runs first, because EnableControlForContext reads the checkbox state that
                // the fill sets.
                FillControlFromEntity();
                EnableControlForContext();
                SetupAdminMode();
            }
            else
            {
                this.HandleCreated += new EventHandler(SeparationPatterns_HandleCreated);
            }
        }

        /// <summary>
        /// Outside admin mode the whole control is disabled, which blocks every edit and button on
        /// it.
        /// </summary>
        private void SetupAdminMode()
        {
            if (_dialogController.CPSystem.AdminMode)
            {
                Enabled = true;
            }
            else
            {
                Enabled = false;
            }
        }

        /// <summary>
        /// Unsubscribes before retrying so the deferred refresh runs once per handle creation.
        /// </summary>
        private void SeparationPatterns_HandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= new EventHandler(SeparationPatterns_HandleCreated);
            RefreshControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// The count edit can be used only while the count checkbox is ticked.
        /// </summary>
        private void EnableControlForContext()
        {
            if (_countSeparationCheckBox.Checked)
            {
                _countSeparationsStringEdit.Enabled = true;
            }
            else
            {
                _countSeparationsStringEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the workflow's separation settings into the controls with write-back turned off.
        /// With no workflow it returns early and leaves the controls as they were. Any exception is
        /// swallowed, and _sendChange is set back to true in every case.
        /// </summary>
        private void FillControlFromEntity()
        {
            _sendChange = false;

            try
            {
                IWorkflow currentWorkflow = GetRelatedWorkflow();

                if (currentWorkflow == null)
                {
                    _sendChange = true; 
                    return;
                }

                ISeparation inputSep = currentWorkflow.InputSeparation;
                // Only ticks boxes for IDs in the workflow; boxes that are already ticked stay
                // ticked.
                SetAvailableSeparationPatternsOptionGroupBox();

                _countSeparationCheckBox.Checked = inputSep.SeparationCountInUse;
                _countSeparationsStringEdit.Value = inputSep.FileSeparationCount;
                _waitingTimeStringEdit.Value = inputSep.SeparationTimeout;
            }
            catch (Exception)
            { }

            _sendChange = true;
        }

        /// <summary>
        /// Rebuilds the option group from scratch with one unchecked box per pool pattern. The row
        /// count is (count + 1) / columns with integer division, and it never drops below the
        /// current count. For example, 20 patterns in 2 columns give 21 / 2 = 10, which replaces
        /// the designer's 8, while 5 patterns give 3 and the 8 is kept.
        /// </summary>
        private void SetupAvailableSeparationPatternsOptionGroupBox()
        {
            _availableSeparationPatternsOptionGroupBox.ClearAllCheckBoxes();

            Pattern[] systemFilter = _dialogController.CPSystem.SystemPools.PatternPool.GetAllPatterns();
            IList<Pattern> systemFilterList = new List<Pattern>();

            for (int i = 0; i < systemFilter.Length; i++)
            {
                systemFilterList.Add(systemFilter[i]);
            }

            int iNumberOfRows = (int)(systemFilterList.Count + 1) / _availableSeparationPatternsOptionGroupBox.NumberOfColumns;
            _availableSeparationPatternsOptionGroupBox.NumberOfRows = _availableSeparationPatternsOptionGroupBox.NumberOfRows > iNumberOfRows ? _availableSeparationPatternsOptionGroupBox.NumberOfRows : iNumberOfRows;

            foreach (Pattern pattern in systemFilterList)
            {
                // The Pattern itself is stored as the Tag; every handler below reads the pattern
                // back from there.
                _availableSeparationPatternsOptionGroupBox.AddCheckBox(pattern.Name, false, pattern);
            }

            //enable the remove button according to filter state
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _removePatternButtonXP);
            // The same rule drives the edit and export buttons: they are enabled only for a
            // selected user-defined pattern.
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _editPatternButtonXP);
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _exportPatternButtonXP);
        }

        /// <summary>
        /// For each pattern ID in the workflow, ticks the matching box. If no box has that ID, the
        /// pattern is fetched from the pool and appended already ticked. IDs the pool does not know
        /// are skipped.
        /// </summary>
        private void SetAvailableSeparationPatternsOptionGroupBox()
        {
            IWorkflow workflow = GetRelatedWorkflow();

            if (workflow != null)
            {
                ISeparation inputSep = workflow.InputSeparation;

                if (inputSep != null)
                {
                    foreach (Guid patternId in inputSep.SeparationPatternCollection)
                    {
                        bool patternFiltersContainsId = false;

                        foreach (IOptionCheckBox checkBox in _availableSeparationPatternsOptionGroupBox.CheckBoxList)
                        {
                            Pattern currentPattern = checkBox.Tag as Pattern;

                            // Assumes every Tag in the list is a Pattern.
                            if ((currentPattern).ID == patternId)
                            {
                                checkBox.IsChecked = true;
                                patternFiltersContainsId = true;
                                break;
                            }
                        }

                        if (!patternFiltersContainsId)
                        {
                            Pattern pattern = _dialogController.CPSystem.SystemPools.PatternPool.GetPattern(patternId);
                            if (pattern != null)
                            {
                                _availableSeparationPatternsOptionGroupBox.AddCheckBox(pattern.Name, true, pattern);

                                //enable the remove button according to filter state
                                UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _removePatternButtonXP);
                                UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _editPatternButtonXP);
                                UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _exportPatternButtonXP);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the selection's data root is not a workflow. FillControlFromEntity and
        /// SetAvailableSeparationPatternsOptionGroupBox check for that; the write-back handlers do
        /// not.
        /// </summary>
        private IWorkflow GetRelatedWorkflow()
        {
            if (_dialogController.SelectionProvider.DataRoot is IWorkflow)
            {
                return _dialogController.SelectionProvider.DataRoot as IWorkflow;
            }

            return null;
        }

        /// <summary>
        /// Adds a ticked item. It grows the grid by one row only when items already exist, so the
        /// first item uses the existing rows, and it expands the group so the new item is visible.
        /// </summary>
        private void AddStringItemToGroup(OptionGroupBoxCtrl iOptionGroupBox, string iDisplayStr, object iData)
        {
            if (iOptionGroupBox.CheckBoxList.Count > 0)
            {
                ++iOptionGroupBox.NumberOfRows;
                iOptionGroupBox.Expanded = true;
            }
            iOptionGroupBox.AddCheckBox(iDisplayStr, true, iData);
        }

        /// <summary>
        /// Matches by reference equality of the Tag and removes at most the first match. The row
        /// count shrinks and the button is re-evaluated only if items remain afterwards.
        /// </summary>
        private void RemoveStringItemfromGroup(OptionGroupBoxCtrl iOptionGroupBox, ButtonXP iRemoveButton, object iData)
        {
            if (iData != null)
            {
                foreach (IOptionCheckBox checkBox in iOptionGroupBox.CheckBoxList)
                {
                    if (checkBox.Tag == iData)
                    {
                        if (iOptionGroupBox.RemoveCheckBox(checkBox))
                        {
                            if (iOptionGroupBox.CheckBoxList.Count > 0)
                            {
                                --iOptionGroupBox.NumberOfRows;
                                UpdateRemoveButton(iOptionGroupBox, iRemoveButton);
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the remove, edit and export buttons. The button is enabled only when the group
        /// is expanded and the selected box holds a user-defined Pattern; every other case,
        /// including no selection, disables it.
        /// </summary>
        private void UpdateRemoveButton(OptionGroupBoxCtrl iOptionGroup, ButtonXP iRemoveButton)
        {
            bool removeBtnEnbale = false;

            if (iOptionGroup.Expanded)
            {
                IOptionCheckBox checkBox = iOptionGroup.GetSelectedCheckBox();
                if (checkBox != null && checkBox.Tag != null)
                {
                    if (checkBox.Tag is Pattern)
                    {
                        Pattern pattern = checkBox.Tag as Pattern;

                        if (pattern.UserDefined)
                        {
                            removeBtnEnbale = true;
                        }
                    }
                }
            }

            iRemoveButton.Enabled = removeBtnEnbale;
        }
        #endregion

        #region Events
        /// <summary>
        /// Keeps the flow-break spacer as wide as the content panel minus a scrollbar, so the
        /// description label and text box start on a new row. For example, a width of 500 with a
        /// 17-pixel scrollbar gives a spacer of 483.
        /// </summary>
        private void FilterFlowLayoutPanelResize(object sender, LayoutEventArgs e)
        {
            _deadSpacePanel.Width = _contentPanel.Width - SystemInformation.VerticalScrollBarWidth;
        }

        private void AvailablePatternsGroupBoxSizeChanged(object sender, EventArgs e)
        {
            // Resize the panel to keep the Import Pattern button within it
            if (_availableSeparationPatternsOptionGroupBox.Height < _importPatternButtonXP.Location.Y)
            {
                // For example, with the group box 100 high and the import button at y 120 and 24
                // high, the panel becomes 144.
                _availablePatternsPanel.Height = _importPatternButtonXP.Location.Y + _importPatternButtonXP.Height;
            }
            else
            {
                _availablePatternsPanel.Height = _availableSeparationPatternsOptionGroupBox.Height;
            }
        }

        /// <summary>
        /// Reads the selected cell's tag but acts on nothing; the button and description updates
        /// come from the cell selection handler.
        /// </summary>
        private void OnAvailableSeparationPatternsOptionGroupBoxSelectionChanged(object sender, EventArgs e)
        {
            object selectedObject = _availableSeparationPatternsOptionGroupBox.GetSelectedCellTagV2();
            if (selectedObject != null)
            {
            }
        }

        /// <summary>
        /// Syncs every box, not just the changed one, with the workflow's collection: ticked IDs
        /// are added if absent and unticked IDs removed if present, so the collection never holds
        /// duplicates.
        /// </summary>
        private void OnAvailableSeparationPatternsOptionGroupBoxCheckStateChanged(object sender, EventArgs e)
        {
            IWorkflow currentWorkflow = GetRelatedWorkflow();

            foreach (IOptionCheckBox checkBox in _availableSeparationPatternsOptionGroupBox.CheckBoxList)
            {
                if (!checkBox.IsChecked)
                {
                    if (currentWorkflow.InputSeparation.SeparationPatternCollection.Contains((checkBox.Tag as Pattern).ID))
                    {
                        currentWorkflow.InputSeparation.SeparationPatternCollection.Remove((checkBox.Tag as Pattern).ID);
                    }
                }
                else
                {
                    if (!currentWorkflow.InputSeparation.SeparationPatternCollection.Contains((checkBox.Tag as Pattern).ID))
                    {
                        currentWorkflow.InputSeparation.SeparationPatternCollection.Add((checkBox.Tag as Pattern).ID);
                    }
                }
            }
        }

        /// <summary>
        /// Buttons are re-evaluated and the description cleared before the type check, so selecting
        /// an empty cell still disables them and leaves the box blank. The edit handler calls this
        /// directly with a null sender.
        /// </summary>
        private void AvailableSeparationPatternsOptionGroupBoxTableCellSelectionHandler(object sender, CellSelectionEventArgs eventArgs)
        {
            //enable the remove button according to filter state
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _removePatternButtonXP);
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _editPatternButtonXP);
            UpdateRemoveButton(_availableSeparationPatternsOptionGroupBox, _exportPatternButtonXP);
            _patternDescriptionTextBox.Clear();

            if (eventArgs == null || eventArgs.ObjectInSelectedCell == null || (!(eventArgs.ObjectInSelectedCell is Pattern)))
            {
                return;
            }

            Pattern pattern = eventArgs.ObjectInSelectedCell as Pattern;
            _selectedPattern = pattern;

            // Layout: a blank line, the padded pattern name, a blank line, then the description
            // lines, another blank line and the readable pattern.
            _patternDescriptionTextBox.AppendText(Environment.NewLine);
            _patternDescriptionTextBox.AppendText(FOUR_SPACE_PADDING + pattern.Name + Environment.NewLine);
            _patternDescriptionTextBox.AppendText(Environment.NewLine);

            string patternNote = pattern.Description;
            string goThrough = patternNote;
            List<string> printPatternNote = new List<string>();

            int index = -1;

            // Splits on bars only while the bar is past index 0. For example, "a|b|" yields "a",
            // "b" and an empty last part, while "|a" stops at once and keeps "|a" whole as the
            // last part.
            while ((index = goThrough.IndexOf(VERTICAL_SLASH)) > 0)
            {
                printPatternNote.Add(goThrough.Substring(0, index));
                goThrough = goThrough.Substring(index + 1);
            }

            printPatternNote.Add(goThrough);

            // Every part except the last is printed, even an empty one, so "a||b" prints a line
            // holding only the padding.
            for (int i = 0; i < printPatternNote.Count - 1; i++)
            {
                string print = printPatternNote[i];
                _patternDescriptionTextBox.AppendText(FOUR_SPACE_PADDING + print);
                _patternDescriptionTextBox.AppendText(Environment.NewLine);
            }

            // The last part is printed only if it is non-empty, so a trailing bar adds no extra
            // line.
            if (!string.IsNullOrEmpty(printPatternNote[printPatternNote.Count - 1]))
            {
                _patternDescriptionTextBox.AppendText(FOUR_SPACE_PADDING + printPatternNote[printPatternNote.Count - 1]);
                _patternDescriptionTextBox.AppendText(Environment.NewLine);
            }

            _patternDescriptionTextBox.AppendText(Environment.NewLine);
            _patternDescriptionTextBox.AppendText(FOUR_SPACE_PADDING + pattern.ReadablePattern);
            // AppendText leaves the box scrolled to its end. The caret at the start brings the
            // pattern name back into view.
            _patternDescriptionTextBox.Select(0, 0);
            _patternDescriptionTextBox.ScrollToCaret();
        }

        /// <summary>
        /// Sets the button images when the control loads; the remove button gets a different image
        /// from the one set in the designer.
        /// </summary>
        private void FiltersInputSettingsWFCtrlLoad(object sender, EventArgs e)
        {
            _exportPatternButtonXP.SetImage(Properties.Resources._0320_070612_export);
            _importPatternButtonXP.SetImage(Properties.Resources._0320_070612_import);
            _addPatternButtonXP.SetImage(Properties.Resources._0320_070612_add);
            _removePatternButtonXP.SetImage(Properties.Resources._0296_Bild_Entfernen);
            _editPatternButtonXP.SetImage(Properties.Resources.hotfolder_edit);
        }

        /// <summary>
        /// Only the workflow flag changes here; the count edit's Enabled state is set by
        /// EnableControlForContext during RefreshControls.
        /// </summary>
        private void _countSeparationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
                return;

            GetRelatedWorkflow().InputSeparation.SeparationCountInUse = _countSeparationCheckBox.Checked;
        }

        /// <summary>
        /// The edit shows 0 decimal places and is limited to 1–255 in the designer, so the int cast
        /// keeps the whole value.
        /// </summary>
        private void OnCountSeparationsStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (!_sendChange)
                return;

            GetRelatedWorkflow().InputSeparation.FileSeparationCount = (int)_countSeparationsStringEdit.Value;
        }

        /// <summary>
        /// Limited to 1–60 and shown with the "min" unit in the designer; stored as an int.
        /// </summary>
        private void OnWaitingTimeStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (!_sendChange)
                return;

            GetRelatedWorkflow().InputSeparation.SeparationTimeout = (int)_waitingTimeStringEdit.Value;
        }

        /// <summary>
        /// Guid.Empty asks for a controller for a new pattern. The list is rebuilt and the
        /// workflow's ticks reapplied after the wizard closes, whatever its outcome.
        /// </summary>
        private void AddPatternButtonClick(object sender, EventArgs e)
        {
            IPatternController newController = AppForm.Controller.GetPatternController(Guid.Empty);
            ControlFactory.ShowPatternRecognitionWizard(newController);

            //Refresh the UI
            SetupAvailableSeparationPatternsOptionGroupBox();
            SetAvailableSeparationPatternsOptionGroupBox();
        }

        /// <summary>
        /// Only user-defined patterns can be removed. The confirmation defaults to No (Button2),
        /// and the pattern name fills the message's format slot.
        /// </summary>
        private void RemovePatternButtonXPClick(object sender, EventArgs e)
        {
            IOptionCheckBox checkBox = _availableSeparationPatternsOptionGroupBox.GetSelectedCheckBox();
            if (checkBox != null)
            {
                Pattern pattern = checkBox.Tag as Pattern;

                if (pattern != null && pattern.UserDefined)
                {
                    string messageForDeletePattern = LocalizedResources.Workflow_Dialog_InputSettings_SeparationPatterns_Message;
                    string messageTitle = LocalizedResources.Workflow_Dialog_InputSettings_SeparationPatterns_MessageTitle;
                    DialogResult dialogResult = MessageBox.Show(this, String.Format(messageForDeletePattern, pattern.Name),
                                                    messageTitle, MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (dialogResult == DialogResult.Yes)
                    {
                        RemovePattern(checkBox);
                    }
                }
            }
        }

        private void _importPatternButtonXP_Click(object sender, EventArgs e)
        {
            ImportPatternSettingsButtonClick(sender, e);
        }

        private void _exportPatternButtonXP_Click(object sender, EventArgs e)
        {
             ExportPatternSettingsButtonClick(sender, e);
        }

        /// <summary>
        /// Only user-defined patterns open the edit dialog. On OK the controller's pattern replaces
        /// the box's Tag and text, the cell is redrawn, and the selection handler is re-run so the
        /// description and _selectedPattern show the edited pattern.
        /// </summary>
        private void OnEditPatternButtonXPClicked(object sender, EventArgs e)
        {
            IOptionCheckBox checkBox = _availableSeparationPatternsOptionGroupBox.GetSelectedCheckBox();
            if (checkBox != null)
            {
                Pattern pattern = checkBox.Tag as Pattern;

                if (pattern != null && pattern.UserDefined)
                {
                    IPatternController newController = AppForm.Controller.GetPatternController(pattern.ID);
                    Dialogs.PatternDialog.EditPatternDialog updatePatternDialog = new Dialogs.PatternDialog.EditPatternDialog(newController);
                    if (updatePatternDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Pattern editedPattern = newController.Pattern;

                        if (editedPattern != null)
                        {
                            checkBox.Tag = editedPattern;

                            checkBox.TextCheckBox = editedPattern.Name;
                            _availableSeparationPatternsOptionGroupBox.RefreshEditedCell();
                            AvailableSeparationPatternsOptionGroupBoxTableCellSelectionHandler(null, new CellSelectionEventArgs(editedPattern));
                        }
                    }
                }
            }
        }
      
        /// <summary>
        /// Builds an import task from the engine and shows the import dialog; the progress dialog
        /// runs only after OK. Any exception is logged rather than shown.
        /// </summary>
        private void ImportPatternSettingsButtonClick(object sender, EventArgs e)
        {
            try
            {
                IExportImportPattern exportImportPattern = _dialogController.CPSystem.ExportImportEngine.CreateExportImportPattern();

                ImportControl importCtrl = new ImportControl();
                importCtrl.OpenDialog.Title = LocalizedResources.SepparationPattern_ImportPattern_OpenDialogTitle;

                try
                {
                    // Produces "description (*.pattern)|*.pattern". If the Filter setter throws
                    // ArgumentException, this is logged and the dialog opens without the filter.
                    importCtrl.OpenDialog.Filter = string.Format("{0} (*{1})|*{2}", LocalizedResources.QuarorioPatternFileFilterDescription, PATTERN_FILE_EXTENSION, PATTERN_FILE_EXTENSION);
                }
                catch (System.ArgumentException ex)
                {
                    Logging.LogException(ex);
                }

                importCtrl.ProductIcon = _dialogController.CPSystem.ProductInfo.ProductIcon;
                // Matches the QUARORIOContextHelp id on this class.
                importCtrl.ContextHelpId = "28";
                importCtrl.ExportImportTask = exportImportPattern;
                importCtrl.OpenImgDlgMode = Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.ImportExport;
                if (importCtrl.ShowDialog(this) == DialogResult.OK)
                {
                    ShowProgressDialog(exportImportPattern, ExportImportEnum.Import);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Does nothing until a pattern has been selected. The pattern is assigned to the task only
        /// after the save dialog returns OK, and the ExportControl is disposed on every path by the
        /// using block.
        /// </summary>
        private void ExportPatternSettingsButtonClick(object sender, EventArgs e)
        {
            if (_selectedPattern != null)
            {
                try
                {
                    IExportImportPattern exportImportPattern = _dialogController.CPSystem.ExportImportEngine.CreateExportImportPattern();
                    using (ExportControl export = new ExportControl(_dialogController.CPSystem.ProductInfo,
                                                                                            exportImportPattern))
                    {
                        export.Title = LocalizedResources.SepparationPattern_ExportPattern_SaveDialogTitle;
                        export.DefaultExt = PATTERN_FILE_EXTENSION;
                        export.SetFileNameForSaveFileDialog(_selectedPattern.Name);
                        export.ContextHelpId = "28";
                        export.ProductIcon = _dialogController.CPSystem.ProductInfo.ProductIcon;

                        try
                        {
                            export.Filter = string.Format("{0} (*{1})|*{2}", LocalizedResources.QuarorioPatternFileFilterDescription, PATTERN_FILE_EXTENSION, PATTERN_FILE_EXTENSION);
                        }
                        catch (System.ArgumentException ex)
                        {
                            Logging.LogException(ex);
                        }

                        if (export.ShowDialog(this) == DialogResult.OK)
                        {
                            exportImportPattern.Pattern = _selectedPattern;
                            ShowProgressDialog(exportImportPattern, ExportImportEnum.Export);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Shows the progress dialog modally. After an accepted import whose first compare result
        /// is marked for import, the list is rebuilt from the pool if the pool has the pattern;
        /// otherwise the imported pattern is appended as an unchecked box. Only element [0] of the
        /// compare results is read.
        /// </summary>
        private void ShowProgressDialog(IExportImportPattern exportImportPattern, ExportImportEnum exportOrImport)
        {
            using (var exportImportProgressDialog = new QuarorioExportImportProgressDialog(_dialogController.CPSystem, exportImportPattern, exportOrImport))
            {
                exportImportProgressDialog.ShowDialog(this);
                if (exportOrImport == ExportImportEnum.Import && exportImportProgressDialog.DialogResult == DialogResult.OK &&
                    exportImportPattern.QuarorioImportCompareResults[0].DoImport)
                {
                    Pattern pattern = _dialogController.CPSystem.SystemPools.PatternPool.GetPattern(exportImportPattern.Pattern.ID);
                    if (pattern != null)
                    {
                        SetupAvailableSeparationPatternsOptionGroupBox();
                        SetAvailableSeparationPatternsOptionGroupBox();
                    }
                    else
                    {
                        _availableSeparationPatternsOptionGroupBox.AddCheckBox(exportImportPattern.Pattern.Name, false, exportImportPattern.Pattern);
                    }
                }
            }
        }

        /// <summary>
        /// re-implement the ProcessCmdKey to interrupt native response to keys and providing form based behaviour
        /// </summary>
        /// <param name="msg">The windows message passed in</param>
        /// <param name="keyData">The keys passed in</param>
        /// <returns>true for processed, false for unprocessed keys</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this control and returns true, so the key goes no further;
            // all other keys keep the default handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
