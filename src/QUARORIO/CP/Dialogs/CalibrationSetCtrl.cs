/*
 * Shows a sorted list of calibration containers, with an add/remove toolbar and a details pane. A
 * controller supplies the containers and receives every add and remove. After each change,
 * UpdateUI rebuilds the list, either all containers or only activated ones, and selects the first
 * row. The selection handler then shows that row's container in the details pane. Init must run
 * before any list operation, because every one of them reads the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using System.Diagnostics.CodeAnalysis;
using BasicTools.Help;
using QUARORIO.CP.Details;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.GUITools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using System.ComponentModel;
using System.Drawing;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Dialogs
{
    [QUARORIOContextHelp("158")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CalibrationSetCtrl : UserControl
    {
        /// <summary>
        /// Set only by Init. UpdateUI, Add and Remove all dereference it, so none of them may run
        /// before Init.
        /// </summary>
        private ICaliSetCtrlController _controller;
        /// <summary>
        /// Holds exactly the rows bound to the table, in display order, so a table row index can be
        /// used directly as an index into this list.
        /// </summary>
        private List<CaliContainer> _currentCaliContainers = new List<CaliContainer>();
        private bool _isStandard;
        private bool _showToolBarButtons = true;
        /// <summary>
        /// When true, the list shows every container; when false, only containers whose status is
        /// Activated.
        /// </summary>
        private bool _isShowDeactivated;

        #region Constructor

        public CalibrationSetCtrl()
        {
            InitializeComponent();

            //Change Table Apperance according to design
            _leftTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.OuterFrame);
            // These palette colors replace the colors set in InitializeComponent, which runs just
            // before.
            _leftTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.BackColorItemButtonsAuxiliary);
            _leftTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.DisabledItemButtons);

            _rightTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.OuterFrame);
            _rightTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.BackColorItemButtonsAuxiliary);
            _rightTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.DisabledItemButtons);

            quarorioCustomTable1.EdgeColor = ProductPalette.Current.GetColor(ProductColors.OuterFrame);

            this.splitContainer1.BackColor = ProductPalette.Current.GetColor(ProductColors.OuterFrame);

            // Starts the details pane empty, so it shows nothing until a row is selected.
            _calibrationSetFastAreaGeneral.Clear();

            quarorioCustomTable1.ColumnHeadersHeight = 24;

            //Due to fact that problem with setting column header cell style in a designer 
            //column style is set up here
            dataGridViewColumn1.HeaderText = Resources.CaliSetCtrl_CaliSetList_Header;
            // Assigning a new HeaderCell replaces the header text, so the text is saved first and
            // assigned again afterwards.
            string headerColumn = dataGridViewColumn1.HeaderText;
            dataGridViewColumn1.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
            dataGridViewColumn1.HeaderText = headerColumn;
            // The column is added here because AutoGenerateColumns is false. It binds to each
            // container's Name property.
            quarorioCustomTable1.Columns.Add(dataGridViewColumn1);
            quarorioCustomTable1.ContextMenuStrip = _caliSetContextMenuStrip;
            quarorioCustomTable1.DeleteCmdKey += quarorioCustomTable1_DeleteCmdKey;
        }

        public void Init(ICaliSetCtrlController controller, bool isStandard, bool isShowDeactivated = false)
        {
            _isStandard = isStandard;
            _controller = controller;
            _calibrationSetFastAreaGeneral.Init(controller.Pools);
            _isShowDeactivated = isShowDeactivated;

            // View access only disables the two toolbar buttons.
            if (controller.DialogAccessLvl == DialogAccessLevel.View)
            {
                _removeBtn.Enabled = false;
                _addBtn.Enabled = false;
            }

            UpdateUI();

            SetToolTips();
        }
        #endregion

        #region UpdateUI

        public void UpdateUI()
        {
            // Detached while the list is rebuilt, so changing the data source cannot fire the
            // handler with a row index into a half-built list.
            quarorioCustomTable1.SelectionChanged -= quarorioCustomTable1_SelectionChanged;
            _currentCaliContainers.Clear();

            if (_isShowDeactivated)
            {
                // Shows everything and colors the toggle button to mark that deactivated
                // containers are visible.
                _currentCaliContainers = _controller.RelatedCaliContainers.GetCaliContainers();
                _showHideDeactivatedBtn.BackColor = ProductPalette.Current.GetColor(ProductColors.OuterFrame);
            }
            else
            {
                // Keeps only activated containers. For example, activated B and A plus deactivated
                // C give the list [A, B] after sorting.
                foreach (CaliContainer tempCaliContainer in _controller.RelatedCaliContainers.GetCaliContainers())
                {
                    if (tempCaliContainer.ActivationStatus == ActivationStatus.Activated)
                    {
                        _currentCaliContainers.Add(tempCaliContainer);
                    }
                }
                _showHideDeactivatedBtn.BackColor = Color.Transparent;
            }
            // Sorting before binding keeps table rows and list entries aligned: with [A, B], row 1
            // is B.
            _currentCaliContainers.Sort(new CaliContainer.CompareNames());

            quarorioCustomTable1.DataSource = _currentCaliContainers;
            quarorioCustomTable1.RefreshData();
            // Reattached before a row is selected, so the selection can reach the details pane.
            quarorioCustomTable1.SelectionChanged += quarorioCustomTable1_SelectionChanged;

            if (_currentCaliContainers.Count > 0)
                quarorioCustomTable1.SelectRow(0);
            else
                _calibrationSetFastAreaGeneral.Clear();

            // After the first refresh, this replaces the edge color set in the constructor.
            quarorioCustomTable1.EdgeColor = Color.Transparent;
        }

        private void quarorioCustomTable1_SelectionChanged(object sender, EventArgs e)
        {
            int selectedRow = quarorioCustomTable1.GetRow();
            // -1 means no row is selected; the details pane is cleared instead of being indexed.
            if (selectedRow == -1)
            {
                _calibrationSetFastAreaGeneral.Clear();
                return;
            }

            _calibrationSetFastAreaGeneral.SetCaliContainer(_currentCaliContainers[selectedRow]);

        }

        #endregion

        /// <summary>
        /// Get or set value indicates whether to show or hide the toolbar buttons 
        /// </summary>
        [Browsable(true)]
        public bool ShowToolBarButtons
        {
            get { return _showToolBarButtons; }
            // Applies the change at once, so setting the property in the designer or at runtime
            // hides or shows all four buttons.
            set { _showToolBarButtons = value; UpdateToolBarButtonsVisibility(); }
        }

        #region Button clicks

        private void _addBtn_Click(object sender, EventArgs e)
        {
            AddBtnAction();
        }

        public void AddBtnAction()
        {
            Add();
            SetToolTips();
        }

        private void acsd_ApplyChange(object sender, EventArgs e)
        {
            AddCaliSetDialog acsd = sender as AddCaliSetDialog;
            // Called while the add dialog is still open; the dialog's current selection is added
            // and the list is refreshed behind it.
            _controller.RelatedCaliContainers.AddCaliContainerRange(acsd.SelectedCaliContainer);
            UpdateUI();
        }

        private void Add()
        {
            var acsd = new AddCaliSetDialog();
            acsd.Init(_controller);
            // Subscribed only for the lifetime of this modal dialog, and detached once ShowDialog
            // returns.
            acsd.ApplyChange += acsd_ApplyChange;
            if (acsd.ShowDialog() == DialogResult.OK)
            {
                // On OK, the dialog's selection is added through the same range call as
                // ApplyChange.
                _controller.RelatedCaliContainers.AddCaliContainerRange(acsd.SelectedCaliContainer);
            }
            acsd.ApplyChange -= acsd_ApplyChange;
            // Runs whether the dialog was confirmed or cancelled.
            UpdateUI();
        }

        private void _removeBtn_Click(object sender, EventArgs e)
        {
            DeleteButtonAction();
        }

        public void DeleteButtonAction()
        {
            Remove();
            SetToolTips();
        }

        private void _helpBtn_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        /// <summary>
        /// Toogles the visibility of the listed calisets.
        /// </summary>
        public void TogleShowDeactivatedCalisets()
        {
            // Flips the filter mode and rebuilds the list, which also updates the toggle button's
            // color.
            _isShowDeactivated = !_isShowDeactivated;
            UpdateUI();
        }

        #endregion

        #region Process key commands

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handles F1 before the child controls see it. Returning true marks the key as
            // consumed.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Add();
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Remove();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }



        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu and the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The table lets go of its rows while it is disposed, after the details pane beside it.
                quarorioCustomTable1.SelectionChanged -= quarorioCustomTable1_SelectionChanged;
            }
            base.Dispose(disposing);
        }

        private void Remove()
        {
            int row = quarorioCustomTable1.GetRow();
            // Nothing is selected, so there is nothing to remove and no prompt is shown.
            if (row == -1)
                return;

            DialogResult result;
            // The flag passed to Init picks the prompt text; both prompts share one title.
            if (_isStandard)//calibration set has been select
            {
                result = MessageBox.Show(LocalizedResources.CalibrationSetCtrl_RemoveCSDialog_Text,
                                 LocalizedResources.CalibrationSetCtrl_RemoveCSDialog_Title, MessageBoxButtons.OKCancel);
            }
            else//spotcolor has becen selected
            {
                result = MessageBox.Show(LocalizedResources.CalibrationSetCtrl_RemoveCSDialogSpotSet_Text,
                         LocalizedResources.CalibrationSetCtrl_RemoveCSDialog_Title, MessageBoxButtons.OKCancel);
            }
            // Any answer other than OK, including closing the box, leaves the list unchanged.
            if (result != DialogResult.OK)
                return;

            // The row index is valid here because the list is the table's data source in the same
            // order.
            _controller.RelatedCaliContainers.RemoveCaliContainer(_currentCaliContainers[row]);
            // Rebuilding after removal selects the first remaining row, or clears the details pane
            // if none remain.
            UpdateUI();
        }

        private void SetToolTips()
        {
            // Called after each toolbar add or delete action as well as from Init.
            _toolTip.SetToolTip(_addBtn, Resources.ButtonAddToolTipText);
            _toolTip.SetToolTip(_removeBtn, Resources.ButtonDeleteToolTipText);
            _toolTip.SetToolTip(_helpBtn, Resources.ButtonHelpToolTipText);
        }

        private void UpdateToolBarButtonsVisibility()
        {
            this._addBtn.Visible = _showToolBarButtons;
            this._removeBtn.Visible = _showToolBarButtons;
            this._showHideDeactivatedBtn.Visible = _showToolBarButtons;
            this._helpBtn.Visible = _showToolBarButtons;
        }

        /// <summary>
        /// The table's delete key goes through the same confirmation as the button and menu item.
        /// </summary>
        private void quarorioCustomTable1_DeleteCmdKey(object sender, EventArgs e)
        {
            Remove();
        }
        private void _showHideDeactivatedBtn_Click(object sender, EventArgs e)
        {
            TogleShowDeactivatedCalisets();
        }

        private void quarorioToggleImageBtn1_Click(object sender, EventArgs e)
        {
            // The details pane is collapsed whenever the toggle is inactive. Click and DoubleClick
            // apply the same rule.
            this.splitContainer1.Panel2Collapsed = !quarorioToggleImageBtn1.Active;
        }

        private void quarorioToggleImageBtn1_DoubleClick(object sender, EventArgs e)
        {
            this.splitContainer1.Panel2Collapsed = !quarorioToggleImageBtn1.Active;
        }

        #region Component Designer generated code

        private IContainer components;
        private SplitContainer splitContainer1;
        private ContextMenuStrip _caliSetContextMenuStrip;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        /// <summary>
        /// The details pane in the split container's second panel; the table selection drives what
        /// it shows.
        /// </summary>
        private CalibrationSetFastAreaGeneral _calibrationSetFastAreaGeneral;
        private QuarorioTabControl _rightTabControl;
        private Button _removeBtn;
        private Button _helpBtn;
        private Button _addBtn;
        private QUARORIOCustomTable quarorioCustomTable1;
        private DataGridViewTextBoxColumn dataGridViewColumn1;
        private QuarorioTabControl _leftTabControl;
        private ToolStripSeparator toolStripSeparator1;
        private QUARORIOToggleImageBtn quarorioToggleImageBtn1;
        private ToolTip _toolTip;
        private Button _showHideDeactivatedBtn;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibrationSetCtrl));
            this.splitContainer1 = new SplitContainer();
            this.quarorioToggleImageBtn1 = new QUARORIOToggleImageBtn();
            this._leftTabControl = new QuarorioTabControl();
            this.quarorioCustomTable1 = new QUARORIOCustomTable();
            this._showHideDeactivatedBtn = new Button();
            this._removeBtn = new Button();
            this._helpBtn = new Button();
            this._addBtn = new Button();
            this._rightTabControl = new QuarorioTabControl();
            this._calibrationSetFastAreaGeneral = new CalibrationSetFastAreaGeneral();
            this._caliSetContextMenuStrip = new ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new ToolStripMenuItem();
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.dataGridViewColumn1 = new DataGridViewTextBoxColumn();
            this._toolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._leftTabControl.SuspendLayout();
            this._rightTabControl.SuspendLayout();
            this._caliSetContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = Color.FromArgb(181, 203, 224);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.quarorioToggleImageBtn1);
            this.splitContainer1.Panel1.Controls.Add(this._leftTabControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = Color.White;
            this.splitContainer1.Panel2.Controls.Add(this._rightTabControl);
            // 
            // quarorioToggleImageBtn1
            // 
            this.quarorioToggleImageBtn1.Active = true;
            this.quarorioToggleImageBtn1.ActiveImage = Resources.info_collapse;
            resources.ApplyResources(this.quarorioToggleImageBtn1, "quarorioToggleImageBtn1");
            this.quarorioToggleImageBtn1.BackColor = Color.Transparent;
            this.quarorioToggleImageBtn1.InactiveImage = Resources.info_expand;
            this.quarorioToggleImageBtn1.Name = "quarorioToggleImageBtn1";
            this.quarorioToggleImageBtn1.Click += new EventHandler(this.quarorioToggleImageBtn1_Click);
            this.quarorioToggleImageBtn1.DoubleClick += new EventHandler(this.quarorioToggleImageBtn1_DoubleClick);
            // 
            // _leftTabControl
            // 
            resources.ApplyResources(this._leftTabControl, "_leftTabControl");
            this._leftTabControl.BackColor = Color.Transparent;
            this._leftTabControl.BorderColor = Color.FromArgb(181, 203, 224);
            this._leftTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this._leftTabControl.Controls.Add(this.quarorioCustomTable1);
            this._leftTabControl.Controls.Add(this._showHideDeactivatedBtn);
            this._leftTabControl.Controls.Add(this._removeBtn);
            this._leftTabControl.Controls.Add(this._helpBtn);
            this._leftTabControl.Controls.Add(this._addBtn);
            this._leftTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            this._leftTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this._leftTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this._leftTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this._leftTabControl.HeaderItemHeight = 34;
            this._leftTabControl.HeaderSelectedColor = Color.White;
            this._leftTabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this._leftTabControl.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this._leftTabControl.Name = "_leftTabControl";
            // 
            // quarorioCustomTable1
            // 
            resources.ApplyResources(this.quarorioCustomTable1, "quarorioCustomTable1");
            this.quarorioCustomTable1.AutoGenerateColumns = false;
            this.quarorioCustomTable1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.quarorioCustomTable1.BackColor = Color.Transparent;
            this.quarorioCustomTable1.BackgroundColor = Color.White;
            this.quarorioCustomTable1.ColumnHeadersHeight = 18;
            this.quarorioCustomTable1.EdgeColor = Color.FromArgb(181, 203, 224);
            this.quarorioCustomTable1.ForeColor = Color.Black;
            this.quarorioCustomTable1.Name = "quarorioCustomTable1";
            this.quarorioCustomTable1.OwnerSortable = false;
            this.quarorioCustomTable1.ResizeLastColumnBeyondRightEdge = false;
            this.quarorioCustomTable1.ShowCellToolTips = false;
            this.quarorioCustomTable1.ShowSortBar = false;
            // 
            // _showHideDeactivatedBtn
            // 
            this._showHideDeactivatedBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this._showHideDeactivatedBtn, "_showHideDeactivatedBtn");
            this._showHideDeactivatedBtn.Name = "_showHideDeactivatedBtn";
            this._toolTip.SetToolTip(this._showHideDeactivatedBtn, resources.GetString("_showHideDeactivatedBtn.ToolTip"));
            this._showHideDeactivatedBtn.UseVisualStyleBackColor = false;
            this._showHideDeactivatedBtn.Click += new EventHandler(this._showHideDeactivatedBtn_Click);
            // 
            // _removeBtn
            // 
            this._removeBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this._removeBtn, "_removeBtn");
            this._removeBtn.Image = Resources.tb_16x16px_Delete;
            this._removeBtn.Name = "_removeBtn";
            this._removeBtn.UseVisualStyleBackColor = false;
            this._removeBtn.Click += new EventHandler(this._removeBtn_Click);
            // 
            // _helpBtn
            // 
            this._helpBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this._helpBtn, "_helpBtn");
            this._helpBtn.Image = Resources.tb_16x16px_Help;
            this._helpBtn.Name = "_helpBtn";
            this._helpBtn.UseVisualStyleBackColor = false;
            this._helpBtn.Click += new EventHandler(this._helpBtn_Click);
            // 
            // _addBtn
            // 
            this._addBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this._addBtn, "_addBtn");
            this._addBtn.Image = Resources.tb_16x16px_Add;
            this._addBtn.Name = "_addBtn";
            this._addBtn.UseVisualStyleBackColor = false;
            this._addBtn.Click += new EventHandler(this._addBtn_Click);
            // 
            // _rightTabControl
            // 
            resources.ApplyResources(this._rightTabControl, "_rightTabControl");
            this._rightTabControl.BackColor = Color.Transparent;
            this._rightTabControl.BorderColor = Color.FromArgb(181, 203, 224);
            this._rightTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this._rightTabControl.Controls.Add(this._calibrationSetFastAreaGeneral);
            this._rightTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            this._rightTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this._rightTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this._rightTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this._rightTabControl.HeaderItemHeight = 34;
            this._rightTabControl.HeaderSelectedColor = Color.White;
            this._rightTabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this._rightTabControl.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this._rightTabControl.Name = "_rightTabControl";
            // 
            // _calibrationSetFastAreaGeneral
            // 
            resources.ApplyResources(this._calibrationSetFastAreaGeneral, "_calibrationSetFastAreaGeneral");
            this._calibrationSetFastAreaGeneral.BackColor = Color.Transparent;
            this._calibrationSetFastAreaGeneral.Name = "_calibrationSetFastAreaGeneral";
            this._calibrationSetFastAreaGeneral.ShowDetails = false;
            this._calibrationSetFastAreaGeneral.Title = "CalibrationSetFastAreaGeneral";
            // 
            // _caliSetContextMenuStrip
            // 
            this._caliSetContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.addToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.toolStripSeparator1,
            this.helpToolStripMenuItem});
            this._caliSetContextMenuStrip.Name = "_caliSetContextMenuStrip";
            resources.ApplyResources(this._caliSetContextMenuStrip, "_caliSetContextMenuStrip");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new EventHandler(this.addToolStripMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Click += new EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Click += new EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // dataGridViewColumn1
            // 
            this.dataGridViewColumn1.DataPropertyName = "Name";
            this.dataGridViewColumn1.Name = "dataGridViewColumn1";
            this.dataGridViewColumn1.ReadOnly = true;
            this.dataGridViewColumn1.Resizable = DataGridViewTriState.True;
            // 
            // CalibrationSetCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CalibrationSetCtrl";
            resources.ApplyResources(this, "$this");
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._leftTabControl.ResumeLayout(false);
            this._rightTabControl.ResumeLayout(false);
            this._caliSetContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
