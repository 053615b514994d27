/*
 * Shows a hotfolder's related workflows in a read-only grid in sequence order, lets the user move
 * rows to renumber that order, and describes the selected workflow's filters in an info label. The
 * caller assigns RelatedWorkflowCollection and then calls RefreshControls, which wraps each
 * workflow in a WorkflowItem, sorts them by SequenceOrderIndex and binds the list to the grid.
 * Moving a row renumbers the bound list, and the new numbers go straight through to the workflow
 * objects. Selecting a row builds the info text, which looks up file-format GUIDs in a map that
 * LoadFileFormatFilters fills from the workflow manager during construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using BasicTools.Help;
using System.Collections;
using QUARORIO.CP.Validation;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    [QUARORIOContextHelp("24")]
    public class HFWorkflowOrderViewControl : UserControl
    {
        #region Member Variables

        private readonly Guid _id = Guid.NewGuid();
        private const string SEQUENCE_ORDER_STR = "SequenceOrder";
        private const string STATE_STR = "State";
        private const string NAME_STR = "Name";

        /// <summary>
        /// Filled with two update groups in InitializeControl.
        /// </summary>
        private List<UpdateGroup> _groupIDs = new List<UpdateGroup>();
        /// <summary>
        /// Rows bound to the grid. The same list instance is cleared and refilled on each refresh,
        /// so the grid keeps its reference to it.
        /// </summary>
        private List<WorkflowItem> _wfItemList = new List<WorkflowItem>();
        private WorkflowItem _selectedItem;
        /// <summary>
        /// File-format filters keyed by GUID, merged from the image and native sets.
        /// ShowWorkflowInfo uses this map to turn a workflow's filter GUIDs into names.
        /// </summary>
        private Dictionary<Guid, IFileFormatFilter> _fileFormatFilters = new Dictionary<Guid, IFileFormatFilter>();
        /// <summary>
        /// Must be assigned before RefreshControls, which reads its Count without a null check.
        /// </summary>
        private IList<IWorkflow> _relatedWorkflowCollection;
        private ICPSystem _cpSystem;

        private IContainer components;
        private QuarorioTabControl quarorioTabControl1;
        private Label label1;
        private QUARORIOCustomTable _workflowOrderTable;
        private Label label2;
        private Label _infoLabel;

        #endregion

        #region Constructor

        public HFWorkflowOrderViewControl(ICPSystem cpSystem)
        {
            // Stored before the initialisation calls because Init calls LoadFileFormatFilters,
            // which reads _cpSystem.WorkflowManager.
            _cpSystem = cpSystem;

            InitializeControl();
            Init();

        }

        private void InitializeControl()
        {
            InitializeComponent();

            // Replaces the designer's fixed header colour with the current palette colour. It must
            // run after InitializeComponent has created the tab control.
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(ProductColors.Colorproof3TabMenu);

            _groupIDs.Add(UpdateGroup.ExportImport_Hotfolder_Workflow_GeneralView);
            _groupIDs.Add(UpdateGroup.ExportImport_Hotfolder_Workflow_ColorSpaceFilters);

            // Runs after InitializeComponent, so the header height of 24 and the event wiring
            // override the designer settings.
            InitTable();

            InitializeText();
        }

        private void CleanUp()
        {
            // Detaches the bound list from the grid before the child controls are disposed.
            _workflowOrderTable.DataSource = null;
            foreach (Control ctrl in Controls)
            {
                ctrl.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose. The base call below runs
            // in both cases.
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HFWorkflowOrderViewControl));
            quarorioTabControl1 = new QuarorioTabControl();
            label1 = new Label();
            _workflowOrderTable = new QUARORIOCustomTable();
            label2 = new Label();
            _infoLabel = new Label();
            SuspendLayout();

            quarorioTabControl1.BackColor = Color.Transparent;
            quarorioTabControl1.BorderColor = Color.FromArgb(181, 203, 224);
            quarorioTabControl1.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            resources.ApplyResources(quarorioTabControl1, "quarorioTabControl1");
            quarorioTabControl1.HeaderColor = Color.FromArgb(206, 225, 242);
            quarorioTabControl1.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            quarorioTabControl1.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            quarorioTabControl1.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            quarorioTabControl1.HeaderItemHeight = 10;
            quarorioTabControl1.HeaderSelectedColor = Color.White;
            quarorioTabControl1.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            quarorioTabControl1.HeaderTextColor = Color.FromArgb(96, 144, 192);
            quarorioTabControl1.Name = "quarorioTabControl1";
            quarorioTabControl1.TabStop = false;

            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.FromArgb(0, 70, 185);
            label1.Name = "label1";

            resources.ApplyResources(_workflowOrderTable, "_workflowOrderTable");
            _workflowOrderTable.AutoGenerateColumns = false;
            _workflowOrderTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            _workflowOrderTable.BackColor = Color.FromArgb(96, 144, 190);
            _workflowOrderTable.BackgroundColor = Color.White;
            _workflowOrderTable.ColumnHeadersHeight = 18;
            _workflowOrderTable.EdgeColor = Color.FromArgb(181, 203, 224);
            _workflowOrderTable.ForeColor = Color.Black;
            _workflowOrderTable.Name = "_workflowOrderTable";
            _workflowOrderTable.OwnerSortable = false;
            _workflowOrderTable.ResizeLastColumnBeyondRightEdge = false;
            _workflowOrderTable.ShowCellToolTips = true;
            _workflowOrderTable.ShowSortBar = true;

            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.FromArgb(0, 70, 185);
            label2.Name = "label2";

            resources.ApplyResources(_infoLabel, "_infoLabel");
            _infoLabel.BackColor = Color.WhiteSmoke;
            _infoLabel.Name = "_infoLabel";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_infoLabel);
            Controls.Add(label2);
            Controls.Add(_workflowOrderTable);
            Controls.Add(label1);
            Controls.Add(quarorioTabControl1);
            resources.ApplyResources(this, "$this");
            Name = "HFWorkflowOrderViewControl";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Properties

        public IList<IWorkflow> RelatedWorkflowCollection
        {
            get { return _relatedWorkflowCollection; }
            set { _relatedWorkflowCollection = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs from the constructor and can be called again later to reload the filter map and
        /// reapply the palette colours over the designer values.
        /// </summary>
        public void Init()
        {
            LoadFileFormatFilters();

            //view only properties
            quarorioTabControl1.BorderColor = ProductPalette.Current.GetColor(ProductColors.UC_CheckBox__checkButton);
            quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.UC_TabControl__header__Customer__gradDark);
            _workflowOrderTable.EdgeColor = ProductPalette.Current.GetColor(ProductColors.UC_CheckBox__checkButton);
        }

        public void LoadFileFormatFilters()
        {
            // Clearing first lets repeated calls rebuild the map without growing it or throwing on
            // keys already present.
            _fileFormatFilters.Clear();

            Dictionary<Guid, IFileFormatFilter> dcImageFileFormatFilters = _cpSystem.WorkflowManager.GetImageFileFormatFilters();
            Dictionary<Guid, IFileFormatFilter> dcNativeFileFormatFilters = _cpSystem.WorkflowManager.GetNativeFileFormatFilters();

            // Image filters are added first, so when the image and native sets share a GUID, the
            // image entry is kept and the native one is skipped.
            foreach (KeyValuePair<Guid, IFileFormatFilter> kvp in dcImageFileFormatFilters)
            {
                if (!_fileFormatFilters.ContainsKey(kvp.Key))
                {
                    _fileFormatFilters.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<Guid, IFileFormatFilter> kvp in dcNativeFileFormatFilters)
            {
                if (!_fileFormatFilters.ContainsKey(kvp.Key))
                {
                    _fileFormatFilters.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public void Activate()
        {
        }

        public void DeActivate()
        { 
        }
        #endregion

        #region Private Methods

        private void InitTable()
        {
            _workflowOrderTable.AutoGenerateColumns = false;
            _workflowOrderTable.ShowSortBar = true;

            // Selection drives the info label, and order-button moves drive renumbering. Both
            // handlers work on _wfItemList.
            _workflowOrderTable.RowStateChangedEvent += _workflowOrderTable_RowStateChangedEvent;
            _workflowOrderTable.OrderPositionChangedEvent += _workflowOrderTable_OrderPositionChangedEvent;

            _workflowOrderTable.ColumnHeadersHeight = 24;
            // CreateColumns sets ShowSortBar to false, so the true value set above does not remain
            // in effect.
            CreateColumns();
        }

        private void InitializeText()
        {
            label1.Text = Resources.SequenceHeader;
            label2.Text = Resources.Information;
        }

        #region Order Grid functions

        /// <summary>
        /// Because AutoGenerateColumns is off, only these three columns appear. They bind by
        /// property name to WorkflowItem.SequenceOrder, State and Name, so renaming those
        /// properties breaks the binding. Active and Workflow are not shown.
        /// </summary>
        private void CreateColumns()
        {
            _workflowOrderTable.Columns.Clear();
            _workflowOrderTable.ShowSortBar = false;

            DataGridViewTextBoxColumn dgvTxtSeqColumn = new DataGridViewTextBoxColumn();
            dgvTxtSeqColumn.ReadOnly = true;
            dgvTxtSeqColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvTxtSeqColumn.DataPropertyName = SEQUENCE_ORDER_STR;
            dgvTxtSeqColumn.HeaderCell = new CustomGridHeaderCell();
            dgvTxtSeqColumn.HeaderText = Resources.Sequency;
            dgvTxtSeqColumn.ToolTipText = Resources.Sequency;

            _workflowOrderTable.Columns.Add(dgvTxtSeqColumn);

            DataGridViewImageColumn dgvImgStateColumn = new DataGridViewImageColumn();
            dgvImgStateColumn.HeaderCell = new CustomGridHeaderCell();
            dgvImgStateColumn.DataPropertyName = STATE_STR;
            dgvImgStateColumn.HeaderText = Resources.State;
            dgvImgStateColumn.ToolTipText = Resources.State;

            _workflowOrderTable.Columns.Add(dgvImgStateColumn);

            DataGridViewTextBoxColumn dgvNameColumn = new DataGridViewTextBoxColumn();
            // The name column fills the remaining width, while the other columns size to their
            // headers.
            dgvNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvNameColumn.ReadOnly = true;
            dgvNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvNameColumn.DataPropertyName = NAME_STR;
            dgvNameColumn.HeaderCell = new CustomGridHeaderCell();
            dgvNameColumn.HeaderText = Resources.Workflow;
            dgvNameColumn.ToolTipText = Resources.Workflow;

            _workflowOrderTable.Columns.Add(dgvNameColumn);
        }

        #endregion

        /// <summary>
        /// Binding adapter around one IWorkflow. Its setters write directly to the wrapped
        /// workflow, so grid renumbering changes the workflow objects themselves.
        /// </summary>
        private class WorkflowItem
        {
            private IWorkflow _workflow;

            /// <summary>
            /// Each item loads its own copies of the three state images from resources.
            /// </summary>
            private Image _imgHold = QUARORIO.CP.Properties.Resources.PrinterHold;
            private Image _imgContinue = QUARORIO.CP.Properties.Resources.PrinterReady;
            private Image _imgInactive = QUARORIO.CP.Properties.Resources.Infostatus_cancelled_small;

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
                get { return _workflow.IsActive; }
                set { _workflow.IsActive = value; }
            }

            public Image State
            {
                get
                {
                    // Inactive takes priority over any workflow state. For an active workflow,
                    // FailedOnHold shows the hold image and every other state shows the ready
                    // image.
                    if (!_workflow.IsActive)
                        return _imgInactive;
                    switch (_workflow.CurrentWorkflowState)
                    {
                        case WorkflowState.FailedOnHold:
                            return _imgHold;
                        default:
                            return _imgContinue;
                    }
                }
            }
        }

        public void HighlightWorkflowOrderTable(Color color)
        {
            // Both colours are set so the row area and the empty area behind the rows change
            // together.
            _workflowOrderTable.BackColor = color;
            _workflowOrderTable.BackgroundColor = color;
        }

        #endregion

        public void RefreshControls(IHotfolder hotfolder)
        {
            _wfItemList.Clear();
            // The order-position buttons are enabled only when at least one related workflow
            // exists.
            _workflowOrderTable.EnableOrderPositionButtons(_relatedWorkflowCollection.Count > 0);

            foreach (IWorkflow workflow in _relatedWorkflowCollection)
            {
                WorkflowItem item = new WorkflowItem(workflow);

                _wfItemList.Add(item);
            }

            // Sorting by the stored SequenceOrderIndex makes the grid open in the saved order. For
            // example, indices 3, 1, 2 are displayed as 1, 2, 3.
            _wfItemList.Sort(new SequenceOrderIndexComparer());

            // The same list instance is bound again, and RefreshData makes the table read its
            // current contents.
            _workflowOrderTable.DataSource = _wfItemList;
            _workflowOrderTable.RefreshData();
        }

        #region Event Handlers

        void _workflowOrderTable_RowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.Row == null)
                return;

            switch (e.StateChanged)
            {
                case DataGridViewElementStates.Selected:

                    // The Selected state change also fires when a row is deselected. Only the row
                    // becoming selected updates the info label.
                    if (!e.Row.Selected)
                        return;

                    // Rows that are not bound to a WorkflowItem are ignored.
                    WorkflowItem selectedItem = e.Row.DataBoundItem as WorkflowItem;

                    if (selectedItem == null)
                        return;

                    _selectedItem = selectedItem;
                    ShowWorkflowInfo(selectedItem.Workflow);

                    break;

                default:
                    break;
            }
        }

        void _workflowOrderTable_OrderPositionChangedEvent(object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            // Renumbers each item from 1 by its current position in the list. For example, three
            // rows after a move get 1, 2 and 3, and each number is written into its workflow's
            // SequenceOrderIndex.
            for (int i = 0; i < _wfItemList.Count; i++)
            {
                _wfItemList[i].SequenceOrder = i + 1;
            }
        }

        #endregion

        #region Helper Methods

        private void ShowWorkflowInfo(IWorkflow workflow)
        {
            // The text starts with the workflow name. Sections are appended in a fixed order: ICC
            // profiles, file formats, name-ignore filters, name-include filters and colour spaces.
            // Each section is joined to the text with LineSplitSentenceFormat. A workflow with no
            // filter template shows only the name.
            string infoText = string.Format(Resources.ItemValueFormat, Resources.Workflow, workflow.Name);

            IFilterTemplate filter = workflow.Filter;

            if (filter == null)
            {
                _infoLabel.Text = infoText;
                return;
            }

            if (filter.ICCProfileCollection != null && filter.ICCProfileCollection.Count > 0)
            {
                string extraInfo = string.Empty;

                bool isFirstItem = true;

                // Values are joined pairwise through CommaDelimiterFormat. For profiles a and b,
                // the first pass sets extraInfo to a, and the second pass formats a with b.
                foreach (IICCProfileFilter item in filter.ICCProfileCollection)
                {
                    if (isFirstItem)
                    {
                        extraInfo = item.ICCProfileFile;
                        isFirstItem = false;
                    }
                    else
                    {
                        extraInfo = string.Format(Resources.CommaDelimiterFormat, extraInfo, item.ICCProfileFile);
                    }
                }

                extraInfo = string.Format(Resources.ItemValueFormat, Resources.EmbeddedICCFilter, extraInfo);

                infoText = string.Format(Resources.LineSplitSentenceFormat, infoText, extraInfo);
            }



            if (filter.FileFormatFilterCollection != null && filter.FileFormatFilterCollection.Count > 0)
            {
                string extraInfo = string.Empty;

                bool isFirstItem = true;

                foreach (Guid item in filter.FileFormatFilterCollection)
                {
                    IFileFormatFilter valueFilter;

                    // GUIDs missing from the map are skipped. If none of them are found, the
                    // section is still appended, with an empty value list.
                    _fileFormatFilters.TryGetValue(item, out valueFilter);

                    if (valueFilter != null)
                    {
                        if (isFirstItem)
                        {
                            // Each entry combines the filter's name and extension through
                            // ValueExtaInfoFormat before it is comma-joined.
                            extraInfo = string.Format(Resources.ValueExtaInfoFormat, valueFilter.Name.ToString(),
                                valueFilter.Extension.ToString());

                            isFirstItem = false;
                        }
                        else
                        {
                            string itemInfo = string.Format(Resources.ValueExtaInfoFormat, valueFilter.Name.ToString(),
                                valueFilter.Extension.ToString());

                            extraInfo = string.Format(Resources.CommaDelimiterFormat, extraInfo, itemInfo);
                        }
                    }
                }

                extraInfo = string.Format(Resources.ItemValueFormat, Resources.FileFormatFilter, extraInfo);

                infoText = string.Format(Resources.LineSplitSentenceFormat, infoText, extraInfo);
            }

            if (filter.NameIgnoreFilters != null && filter.NameIgnoreFilters.Count > 0)
            {
                string extraInfo = string.Empty;

                bool isFirstItem = true;

                foreach (IFileFilterElement item in filter.NameIgnoreFilters)
                {
                    string text = item.FilterText;

                    if (isFirstItem)
                    {
                        extraInfo = text;
                        isFirstItem = false;
                    }
                    else
                    {
                        extraInfo = string.Format(Resources.CommaDelimiterFormat, extraInfo, text);
                    }
                }

                extraInfo = string.Format(Resources.ItemValueFormat, Resources.FileNameIgnoreFilter, extraInfo);
                infoText = string.Format(Resources.LineSplitSentenceFormat, infoText, extraInfo);
            }

            if (filter.NameIncludeFilters != null && filter.NameIncludeFilters.Count > 0)
            {
                string extraInfo = string.Empty;

                bool isFirstItem = true;

                foreach (IFileFilterElement item in filter.NameIncludeFilters)
                {
                    string text = item.FilterText;

                    if (isFirstItem)
                    {
                        extraInfo = text;
                        isFirstItem = false;
                    }
                    else
                    {
                        extraInfo = string.Format(Resources.CommaDelimiterFormat, extraInfo, text);
                    }
                }

                extraInfo = string.Format(Resources.ItemValueFormat, Resources.FileNameIncludeFilter, extraInfo);
                infoText = string.Format(Resources.LineSplitSentenceFormat, infoText, extraInfo);
            }

            if (filter.ColorSpaceFilterCollection != null && filter.ColorSpaceFilterCollection.Count > 0)
            {
                string extraInfo = string.Empty;

                bool isFirstItem = true;

                // Colour spaces are listed by their enum ToString names.
                foreach (WorkflowColorSpace item in filter.ColorSpaceFilterCollection)
                {
                    if (isFirstItem)
                    {
                        extraInfo = item.ToString();
                        isFirstItem = false;
                    }
                    else
                    {
                        extraInfo = string.Format(Resources.CommaDelimiterFormat, extraInfo, item.ToString());
                    }
                }

                extraInfo = string.Format(Resources.ItemValueFormat, Resources.ColorSpaceFilter, extraInfo);
                infoText = string.Format(Resources.LineSplitSentenceFormat, infoText, extraInfo);
            }

            _infoLabel.Text = infoText;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this control. Returning true consumes the key, and every
            // other key goes to the base handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Orders items by ascending SequenceOrder. For example, comparing items with 3 and 1
        /// returns 1, so the item with 1 sorts first.
        /// </summary>
        private class SequenceOrderIndexComparer : IComparer<WorkflowItem>
        {
            public int Compare(WorkflowItem x, WorkflowItem y)
            { 
                
                int result = 0;

                if (x == null && y == null)
                {
                    result = 0;
                }

                if (x == null)
                {
                    result = -1;
                }

                if (y == null)
                {
                    result = 1;
                }
                else if (x.SequenceOrder < y.SequenceOrder)
                {
                    result = -1;
                }
                else if (x.SequenceOrder > y.SequenceOrder)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }

                return result;
            }
        }

        #endregion
    }
}
