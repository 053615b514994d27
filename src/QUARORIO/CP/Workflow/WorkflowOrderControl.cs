/*
 * Shows a hotfolder's workflows as a table ordered by sequence index, with a status image on each
 * row and a text summary of the selected workflow's filters. It also drives three shared menu
 * commands that activate, hold or continue the selected workflow. Init stores the dialog
 * controller, loads the file format filter lookup and registers the menu handlers; Activate and
 * DeActivate log the control in and out of the GUI updater. Updates arrive through UpdateData,
 * which rebuilds the rows on the UI thread from RelatedWorkflowCollection. Selection changes set
 * _selectedItem, which every menu handler and UpdateButtonState read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Controls;
using QUARORIO.Dialog;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using System.ComponentModel;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp(@"24")]
    public partial class WorkflowOrderControl : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        /// <summary>
        /// Each of these names must match a WorkflowItem property, because CreateColumns binds the
        /// grid columns to them by name through DataPropertyName.
        /// </summary>
        private const string SEQUENCE_ORDER_STR = "SequenceOrder";
        private const string STATE_STR = "State";
        private const string NAME_STR = "Name";
        
        #region private definitions
        
        /// <summary>
        /// Menu command keys; each key registers its handler in Init and is also used to push the
        /// command's state in UpdateButtonState and DeActivate.
        /// </summary>
        private const string ACTIVATE_DEACTIVATE = "HotfolderSettings.WorkflowOrder.ActivateDeactivate";
        private const string HOLD = "HotfolderSettings.WorkflowOrder.Hold";
        private const string CONTINUE = "HotfolderSettings.WorkflowOrder.Continue";

        /// <summary>
        /// Row adapter bound to the grid; every property reads and writes straight through to the
        /// wrapped workflow, so edits made through a row, such as renumbering, change the workflow
        /// itself.
        /// </summary>
        class WorkflowItem
        {
            private IWorkflow _workflow;
            /// <summary>
            /// Each item holds its own references to the three status images taken from the
            /// resources.
            /// </summary>
            private Image _imgHold = Properties.Resources.PrinterHold;
            private Image _imgContinue = Properties.Resources.PrinterReady;
            private Image _imgInactive = Properties.Resources.Infostatus_cancelled_small;

            public WorkflowItem(IWorkflow workflow)
            {
                _workflow = workflow;
            }
            public IWorkflow Workflow
            {
                get { return _workflow; }
                set { _workflow = value; }
            }

            public int SequenceOrder
            {
                get { return _workflow.SequenceOrderIndex; }
                set { _workflow.SequenceOrderIndex = value; }
            }

            public string Name
            {
                get { return _workflow.Name; }
                set { _workflow.Name = value; }
            }
            public bool Active
            {
                get { return _workflow.IsActive ; }
                set { _workflow.IsActive = value; }
            }
            /// <summary>
            /// Chooses the status image. An inactive workflow shows the inactive image whatever its
            /// state; an active one shows the hold image only in Hold and the ready image in every
            /// other state, including Idle and Process.
            /// </summary>
            public Image State
            {
                get 
                {
                    if (!_workflow.IsActive)
                        return _imgInactive;
                    switch (_workflow.CurrentWorkflowState)
                    {
                        case WorkflowState.Hold:
                            return _imgHold;
                        default:
                            return _imgContinue;
                    }
                }
            }
        }
        /// <summary>
        /// Orders rows ascending by SequenceOrder for RefreshControls; equal indexes compare as 0,
        /// so List.Sort does not fix their relative order.
        /// </summary>
        class SequenceOrderIndexComparer : IComparer<WorkflowItem>
        {
            public int Compare(WorkflowItem x, WorkflowItem y)
            {
                int returnValue = 0;

                if (x == null && y == null)
                {
                    returnValue = 0; // null == null
                }
                if (x == null)
                {
                    returnValue = -1; // null is less than object
                }
                if (y == null)
                {
                    returnValue = 1;// any object is greater than null
                }
                else
                {
                    // Example: indexes 3 and 7 give -1, 7 and 3 give 1, and 5 and 5 give 0.
                    if (x.SequenceOrder < y.SequenceOrder)
                    {
                        returnValue = -1;
                    }
                    else if (x.SequenceOrder > y.SequenceOrder)
                    {
                        returnValue = 1;
                    }
                    else
                    {
                        returnValue = 0;
                    }
                }

                return returnValue;
            }

        }

        /// <summary>
        /// Set once per instance and returned as ControlID.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();
        /// <summary>
        /// Update groups this control listens to; filled in the constructor with ENTryEdited and
        /// ENTryRemove.
        /// </summary>
        private readonly List<UpdateGroup> _groupIDs = new List<UpdateGroup>();
        private WorkflowItem _selectedItem;
        /// <summary>
        /// Backing list bound as the grid's DataSource; it is cleared and refilled on every
        /// refresh, and the renumbering in the position handler follows its order.
        /// </summary>
        private List<WorkflowItem> _wfItemList = new List<WorkflowItem>();

        /// <summary>
        /// Workflows shown in the table; RefreshControls reads its Count and its items whenever a
        /// hotfolder is selected, so it has to be assigned before such a refresh.
        /// </summary>
        private IList<IWorkflow> _relatedWorkflowCollection ;

        private IDialogController<IWorkflowElement> _dialogController;

        private readonly Dictionary<Guid, IFileFormatFilter> _fileFormatFilters = new Dictionary<Guid, IFileFormatFilter>();

        #endregion End Of private definitions
        #region properties
        public IList<IWorkflow> RelatedWorkflowCollection
        {
            get { return _relatedWorkflowCollection; }
            set { _relatedWorkflowCollection = value; }
        }

        /// <summary>
        /// Must run before Activate, RefreshControls or any handler that reads _dialogController.
        /// It loads the filter lookup at this point because ShowWorkflowInfo resolves file format
        /// names from it.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;

            LoadFileFormatFilters();

            AppForm.Controller.MenuController.RegisterForExecuteCommand(ACTIVATE_DEACTIVATE, _buttonActive_Click);

            AppForm.Controller.MenuController.RegisterForExecuteCommand(HOLD, _buttonHold_Click);

            AppForm.Controller.MenuController.RegisterForExecuteCommand(CONTINUE, _buttonStart_Click);
        }

        /// <summary>
        /// Builds the Guid-to-filter lookup used by ShowWorkflowInfo by merging the image filters
        /// first and the native filters second; when both share a Guid the image filter is kept and
        /// the native one is skipped. Does nothing until Init has supplied a controller.
        /// </summary>
        public void LoadFileFormatFilters()
        {
            if (_dialogController == null) { return;}

            // Clearing first lets the method be called again to reload without duplicate-key
            // errors.
            _fileFormatFilters.Clear();

            Dictionary<Guid, IFileFormatFilter> imageFilters = _dialogController.CPSystem.WorkflowManager.GetImageFileFormatFilters();
            Dictionary<Guid, IFileFormatFilter> nativeFilters = _dialogController.CPSystem.WorkflowManager.GetNativeFileFormatFilters();

            foreach(var item in imageFilters)
            {
                if (!_fileFormatFilters.ContainsKey(item.Key))
                {
                    _fileFormatFilters.Add(item.Key, item.Value);
                }
            }
            
            foreach(var item in nativeFilters)
            {
                if (!_fileFormatFilters.ContainsKey(item.Key))
                {
                    _fileFormatFilters.Add(item.Key, item.Value);
                }
            }
        }

        #endregion
        #region IDialogControl
        /// <summary>
        /// Logs in with the GUI updater so that UpdateData is called on relevant updates, then
        /// pushes the menu state for the current selection.
        /// </summary>
        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);

            UpdateButtonState();
        }

        /// <summary>
        /// Reverses Activate and pushes all three commands with false as the first argument and
        /// false flags, so they stop reflecting this control's selection.
        /// </summary>
        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);

            AppForm.Controller.MenuController.UpdateUI(ACTIVATE_DEACTIVATE, new UpdateUIStruct(false, false, false, string.Empty));
            AppForm.Controller.MenuController.UpdateUI(HOLD, new UpdateUIStruct(false, false, false, string.Empty));
            AppForm.Controller.MenuController.UpdateUI(CONTINUE, new UpdateUIStruct(false, false, false, string.Empty));
        }

        #endregion

        #region IControlExtender Members

        public Guid ControlID
        {
            get { return _id; }
        }


        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDs; }
            set { throw new Exception("The method or operation is not implemented."); }
        }
      
        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return false; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Called during Validation, receives updates that have occured 
        /// that are relivent to the controller
        /// Since this control is updated if certain "controller" updates occured, we don't need to check for anything relevant
        /// <param name="filter"></param>
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            // The filter list is not inspected; any call leads to a full rebuild of the rows.
            RefreshControls(this, new EventArgs());
        }
        #endregion

        #region constructor

        /// <summary>
        /// Sets up only the grid, the colors and the label text; data, the controller and the menu
        /// wiring come later through Init and refreshes.
        /// </summary>
        public WorkflowOrderControl()
        {

            InitializeComponent();

            // Palette colors replace the fixed colors set in InitializeComponent, so these lines
            // must come after it.
            quarorioTabControl1.BorderColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BorderInnerActive);
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.HeaderActive);
            quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.HeaderDisabled);

            _workflowOrderTable.EdgeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BorderInnerActive);

            // used by validation system to validate control on updates
            this._groupIDs.Add(UpdateGroup.ENTryEdited);
            this._groupIDs.Add(UpdateGroup.ENTryRemove);

            // InitTable calls UpdateButtonState before any controller exists. The controller is
            // not read then, because _selectedItem is still null and every controller read sits
            // behind that check.
            InitTable();
            InitializeText();
        }

        #endregion

        #region private method

        /// <summary>
        /// Called from Dispose: unbinds the grid, logs out of the GUI updater if Init ran, and
        /// disposes the child controls.
        /// </summary>
        private void CleanUp()
        {
            _workflowOrderTable.DataSource = null;

            if (_dialogController != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }

            foreach (Control control in this.Controls)
                control.Dispose();
        }

        /// <summary>
        /// Hooks the selection and reorder events, sets the header height to 24 over the designer's
        /// 18, and builds the columns by hand because AutoGenerateColumns is false.
        /// </summary>
        private void InitTable()
        {
            _workflowOrderTable.AutoGenerateColumns = false;
            _workflowOrderTable.ShowSortBar = true;
            _workflowOrderTable.SelectionChanged += _workflowOrderTable_SelectionChanged;
            _workflowOrderTable.OrderPositionChangedEvent += _workflowOrderTable_OrderPositionChangedEvent;
            _workflowOrderTable.ColumnHeadersHeight = 24;
            CreateColumns();
            UpdateButtonState();
        }

        private void InitializeText()
        {
            this.label1.Text = Resources.SequenceHeader;
            this.label2.Text = Resources.Information;
        }

        /// <summary>
        /// Builds three columns bound by name to WorkflowItem: a read-only sequence number, the
        /// status image, and the name, which fills the remaining width. The text columns are not
        /// sortable, so the row order stays the sequence order.
        /// </summary>
        private void CreateColumns()
        {
            this._workflowOrderTable.Columns.Clear();

            DataGridViewTextBoxColumn colSequenceOrder = new DataGridViewTextBoxColumn();
            colSequenceOrder.ReadOnly = true;
            colSequenceOrder.SortMode = DataGridViewColumnSortMode.NotSortable;
            colSequenceOrder.DataPropertyName = SEQUENCE_ORDER_STR;
            colSequenceOrder.HeaderCell = new CustomGridHeaderCell();
            colSequenceOrder.HeaderText = Resources.Sequency;
            colSequenceOrder.ToolTipText = Resources.Sequency;
            this._workflowOrderTable.Columns.Add(colSequenceOrder);

            DataGridViewImageColumn colStatus = new DataGridViewImageColumn();
            colStatus.HeaderCell = new CustomGridHeaderCell();
            colStatus.DataPropertyName = STATE_STR;
            colStatus.HeaderText = Resources.State;
            colStatus.ToolTipText = Resources.State;
            this._workflowOrderTable.Columns.Add(colStatus);

            DataGridViewTextBoxColumn colName = new DataGridViewTextBoxColumn();
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colName.ReadOnly = true;
            colName.SortMode = DataGridViewColumnSortMode.NotSortable;
            colName.DataPropertyName = NAME_STR;
            colName.HeaderCell = new CustomGridHeaderCell();
            colName.HeaderText = Resources.Workflow;
            colName.ToolTipText = Resources.Workflow;
            this._workflowOrderTable.Columns.Add(colName);
        }

        /// <summary>
        /// Builds the info text: the workflow name line, then one line for each non-empty filter
        /// kind, in the order ICC profiles, file formats, name ignore, name include and color
        /// spaces. Each line is joined onto the previous text with LineSplitSentenceFormat. Within
        /// a kind, values are folded pairwise with CommaDelimiterFormat, so values A, B and C
        /// become Format(Format(A, B), C).
        /// </summary>
        private void ShowWorkflowInfo(IWorkflow workflow)
        {
            string labelValue = string.Format(Resources.ItemValueFormat, Resources.Workflow, workflow.Name);

            IFilterTemplate filter = workflow.Filter;
            // With no filter template, only the name line is shown.
            if (filter == null)
            {
                _infoLabel.Text = labelValue;
                return;
            }

            // embedded icc profile filter
            if (filter.ICCProfileCollection != null && filter.ICCProfileCollection.Count > 0)
            {
                string strICCProfile = string.Empty;
                bool isFirst = true;
                foreach (IICCProfileFilter iccProfile in filter.ICCProfileCollection)
                {
                    if (isFirst)
                    {
                        strICCProfile = iccProfile.ICCProfileFile;
                        isFirst = false;
                    }
                    else
                    {
                        strICCProfile = string.Format(Resources.CommaDelimiterFormat, strICCProfile, iccProfile.ICCProfileFile);
                    }
                }
                strICCProfile = string.Format(Resources.ItemValueFormat, Resources.EmbeddedICCFilter, strICCProfile);
                labelValue = string.Format(Resources.LineSplitSentenceFormat, labelValue , strICCProfile);
            }

            // file format filter
            if (filter.FileFormatFilterCollection != null && filter.FileFormatFilterCollection.Count > 0)
            {
                string strFileFormatFilter = string.Empty;
                bool isFirst = true;
                // Guids with no entry in the lookup are skipped; if none match, the file format
                // line is still added, but with an empty value list.
                foreach (Guid item in filter.FileFormatFilterCollection)
                {
                    IFileFormatFilter result;
                    _fileFormatFilters.TryGetValue(item, out result);

                    if (result != null)
                    {
                        if (isFirst)
                        {
                            strFileFormatFilter = string.Format(Resources.ValueExtaInfoFormat, result.Name.ToString(), result.Extension.ToString());
                            isFirst = false;
                        }
                        else
                        {
                            string temp = string.Format(Resources.ValueExtaInfoFormat, result.Name.ToString(),result.Extension.ToString());
                            strFileFormatFilter = string.Format(Resources.CommaDelimiterFormat, strFileFormatFilter, temp);
                        }
                    }
                }
                strFileFormatFilter = string.Format(Resources.ItemValueFormat, Resources.FileFormatFilter, strFileFormatFilter);
                labelValue = string.Format(Resources.LineSplitSentenceFormat, labelValue, strFileFormatFilter);
            }

            // file name ignore filter
            if (filter.NameIgnoreFilters != null && filter.NameIgnoreFilters.Count > 0)
            {
                string strFileNameIgnore = string.Empty;
                bool isFirst = true;
                foreach (IFileFilterElement item in filter.NameIgnoreFilters)
                {
                    string value = item.FilterText;
                    if (isFirst)
                    {
                        strFileNameIgnore = value;
                        isFirst = false;
                    }
                    else
                    {
                        strFileNameIgnore = string.Format(Resources.CommaDelimiterFormat, strFileNameIgnore, value);
                    }
                }
                strFileNameIgnore = string.Format(Resources.ItemValueFormat, Resources.FileNameIgnoreFilter, strFileNameIgnore);
                labelValue = string.Format(Resources.LineSplitSentenceFormat, labelValue, strFileNameIgnore);
            }

            // file name include filter
            if (filter.NameIncludeFilters != null && filter.NameIncludeFilters.Count > 0)
            {
                string strFileNameInclude = string.Empty;
                bool isFirst = true;
                foreach (IFileFilterElement item in filter.NameIncludeFilters)
                {
                    string value = item.FilterText;
                    if (isFirst)
                    {
                        strFileNameInclude = value;
                        isFirst = false;
                    }
                    else
                    {
                        strFileNameInclude = string.Format(Resources.CommaDelimiterFormat, strFileNameInclude, value);
                    }
                }
                strFileNameInclude = string.Format(Resources.ItemValueFormat, Resources.FileNameIncludeFilter, strFileNameInclude);
                labelValue = string.Format(Resources.LineSplitSentenceFormat, labelValue, strFileNameInclude);
            }

            // file name color space filter
            if (filter.ColorSpaceFilterCollection != null && filter.ColorSpaceFilterCollection.Count > 0)
            {
                string strColorSpace = string.Empty;
                bool isFirst = true;
                // Color spaces are shown by their enum names through ToString.
                foreach (WorkflowColorSpace item in filter.ColorSpaceFilterCollection)
                {
                    if (isFirst)
                    {
                        strColorSpace = item.ToString();
                        isFirst = false;
                    }
                    else
                    {
                        strColorSpace = string.Format(Resources.CommaDelimiterFormat, strColorSpace, item.ToString());
                    }
                }
                strColorSpace = string.Format(Resources.ItemValueFormat, Resources.ColorSpaceFilter, strColorSpace);
                labelValue = string.Format(Resources.LineSplitSentenceFormat, labelValue, strColorSpace);
            }

            // The label is written once, after all sections are assembled.
            _infoLabel.Text = labelValue;
        }

        /// <summary>
        /// Pushes the three menu command states from the selection and the workflow state. Example:
        /// an active workflow in Hold gives Hold the flags false, false and Continue the flags
        /// true, true; an active Idle workflow gives Hold true, true and Continue false, false. The
        /// activate command follows admin mode and the Active flag, and the row move buttons are
        /// enabled only in admin mode with a selection.
        /// </summary>
        private void UpdateButtonState()
        {
            // Each flag checks _selectedItem first, so with no selection all flags are false and
            // the controller is not read.
            var adminMode = _selectedItem != null && _dialogController.CPSystem.AdminMode;
            var activeFlag = _selectedItem != null && _selectedItem.Active;
            var holdACtive = _selectedItem != null && _selectedItem.Active && _selectedItem.Workflow.CurrentWorkflowState != WorkflowState.Hold;
            var holdFlag = _selectedItem != null && _selectedItem.Workflow.CurrentWorkflowState == WorkflowState.Idle;
            var startActive = _selectedItem != null && _selectedItem.Active && _selectedItem.Workflow.CurrentWorkflowState == WorkflowState.Hold;
            var startFLag = _selectedItem != null && _selectedItem.Workflow.CurrentWorkflowState == WorkflowState.Hold;


            AppForm.Controller.MenuController.UpdateUI(ACTIVATE_DEACTIVATE, new UpdateUIStruct(true, adminMode, activeFlag, string.Empty));
            AppForm.Controller.MenuController.UpdateUI(HOLD, new UpdateUIStruct(true, holdACtive, holdFlag, string.Empty));
            AppForm.Controller.MenuController.UpdateUI(CONTINUE, new UpdateUIStruct(true, startActive, startFLag, string.Empty));

            if (_selectedItem == null)
            {
                _workflowOrderTable.EnableOrderPositionButtons(false);
            }
            else
            {
                _workflowOrderTable.EnableOrderPositionButtons(_dialogController.CPSystem.AdminMode);
            }
        }

        /// <summary>
        /// Called during Validation, this will refresh all controls actived by a controller update
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            // There are three outcomes. True means the call came off the UI thread, so it is
            // re-queued through BeginInvoke and returns. Null means there is no handle yet, so the
            // refresh waits for HandleCreated. False lets the refresh continue here.
            bool? isInvoke = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (isInvoke == true)
            {
                base.BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }
            if (isInvoke == null)
            {
                HandleCreated += WorkflowOrderControl_HandleCreated;
                return;
            }
            // begin refresh control for real...
            _wfItemList.Clear();

            // get current hotfolder
            IHotfolder hotfolder = _dialogController.SelectionProvider.DataRoot as IHotfolder;
            if (hotfolder == null)
            {
                // Without a hotfolder the empty list is bound afresh and the selection cleared.
                _selectedItem = null;
                _workflowOrderTable.DataSource = null;
            }
            else
            {
                // The move buttons follow whether there are any workflows; UpdateButtonState at
                // the end sets them again from the selection and admin mode.
                _workflowOrderTable.EnableOrderPositionButtons(_relatedWorkflowCollection.Count > 0);

                foreach (var item in _relatedWorkflowCollection)
                {
                    WorkflowItem workflowItem = new WorkflowItem(item);
                    this._wfItemList.Add(workflowItem);
                }

                // Rows are shown in sequence index order, not in collection order.
                _wfItemList.Sort(new SequenceOrderIndexComparer());
            }

            _workflowOrderTable.DataSource = this._wfItemList;
            _workflowOrderTable.RefreshData();

            UpdateButtonState();
        }

        /// <summary>
        /// Runs the deferred refresh once the handle exists, then unsubscribes, so a later handle
        /// creation does not refresh again through this path.
        /// </summary>
        private void WorkflowOrderControl_HandleCreated(object sender, EventArgs e)
        {
            RefreshControls(this, EventArgs.Empty);
            HandleCreated -= WorkflowOrderControl_HandleCreated;
        }

        private void _workflowOrderTable_SelectionChanged(object sender, EventArgs e)
        {
            // Zero or several selected rows clear the selection, so the commands act only on a
            // single row.
            if (_workflowOrderTable.SelectedRows.Count == 1)
            {
                _selectedItem = _workflowOrderTable.SelectedRows[0].DataBoundItem as WorkflowItem;
                // The info label is not cleared when the selection is lost, so it keeps showing
                // the last workflow; a row whose item is out of the list while it moves shows none.
                if (_selectedItem != null)
                    ShowWorkflowInfo(_selectedItem.Workflow);
            }
            else
            {
                _selectedItem = null;
            }
            UpdateButtonState();
        }

        /// <summary>
        /// After the table moves a row, renumbers every item from 1 in the current list order and
        /// writes the numbers into the workflows. Example: indexes 4, 9 and 12 become 1, 2 and 3.
        /// </summary>
        private void _workflowOrderTable_OrderPositionChangedEvent(object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            for (int i = 0; i < _wfItemList.Count; i++)
            {
                _wfItemList[i].SequenceOrder = i + 1;
            }
        }

        /// <summary>
        /// Handler for the activate/deactivate menu command. It flips IsActive, refreshes the
        /// command states and redraws the table so the State column shows the new image.
        /// </summary>
        private void _buttonActive_Click(object sender, EventArgs e)
        {
            if (_selectedItem == null)
                return;

            _selectedItem.Workflow.IsActive = !_selectedItem.Workflow.IsActive;

            UpdateButtonState();

            _workflowOrderTable.InvalidateTable();
        }

        private void _buttonHold_Click(object sender, EventArgs e)
        {
            if (_selectedItem == null)
                return;

            // Hold only moves a workflow into OnHold; pressing it again does not toggle it back.
            // Continue returns a held workflow to Process.
            if (_selectedItem.Workflow.CurrentWorkflowState != WorkflowState.Hold)
            {
                _selectedItem.Workflow.CurrentWorkflowState = WorkflowState.Hold;

                UpdateButtonState();
            }
            _workflowOrderTable.InvalidateTable();
        }

        /// <summary>
        /// Continue moves only a held workflow to Process; in any other state it only redraws the
        /// table.
        /// </summary>
        private void _buttonStart_Click(object sender, EventArgs e)
        {
            if (_selectedItem == null)
                return;

            if (_selectedItem.Workflow.CurrentWorkflowState == WorkflowState.Hold)
            {
                _selectedItem.Workflow.CurrentWorkflowState = WorkflowState.Process;

                UpdateButtonState();
            }
            _workflowOrderTable.InvalidateTable();
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// F1 opens the context help for this control and returns true, so the key is not processed
        /// further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true; base.Dispose always runs.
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

        #region bullet hack

        /// <summary>
        /// Explicit IControlExtender members that forward to the control's own handle state and
        /// HandleCreated event.
        /// </summary>
        bool IControlExtender.IsHandleCreated { get { return IsHandleCreated; } }
        event EventHandler IControlExtender.HandleCreated
        {
            add { base.HandleCreated += value; }
            remove { base.HandleCreated -= value; }
        }

        #endregion
    }
}
