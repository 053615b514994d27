/*
 * Shows spot color sets in a grid with priority, active flag, name, gradation file path and a
 * browse button, and passes each user edit on to a controller. The constructor builds the
 * controls. Init(controller) is then called to attach and start the controller.
 * UpdateViewFromModel binds a model's item list to the grid and creates the columns on its first
 * call. Checkbox changes, gradation path changes, order buttons and the activate/deactivate-all
 * buttons each call the controller, handing over the affected row's bound item or a group action.
 * OK and Cancel only close the form.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using QUARORIO.CP.Dialogs.SmartHotfolder.Controller;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using CPProperties = QUARORIO.CP.Properties;
using QUARORIO.Localized.Resources.Properties;
using CPTools.ProductInfo.Boundaries;
using System.Windows.Forms;
namespace QUARORIO.CP.Dialogs.SmartHotfolder.View
{
    /// <summary>
    /// Manage the spot colors priorities
    /// </summary>
    public class SmartHotfolderSpotColorSetPriorityDlg : QuarorioPersistentForm
    {
        #region Fields

        private DataGridViewTextBoxColumn _colPriority = null;
        private DataGridViewCheckBoxColumn _colActive = null;
        private DataGridViewTextBoxColumn _colSpotSetName = null;
        private DataGridViewTextBoxColumn _colGradation = null;
        private DataGridViewButtonColumn _colGradationBtn = null;
        /// <summary>
        /// Set only by Init(controller). The grid and button handlers call it without a null check,
        /// so Init(controller) must run before the user can interact with the grid.
        /// </summary>
        private ISmartHotfolderSpotColorSetPriorityController _controller = null;
        private ICPSystem _cpSystem = null;

        private IContainer components = null;
        private QUARORIOCustomTable _dgvSpotColorSets;
        private Button btnCancel;
        private Button btnOK;
        private Button _btnDeactivateAll;
        private Button _btnActivateAll;
        private Panel _innerPanel;
        private Panel _outerPanel;
        private Label _labelSpotColorPriority;
        #endregion

        #region Public Methods
        /// <summary>
        /// InitializeComponent must run before Init(), because Init() changes a control that
        /// InitializeComponent creates.
        /// </summary>
        public SmartHotfolderSpotColorSetPriorityDlg(ICPSystem cpSystem, Icon icon)
        { 
            _cpSystem = cpSystem;
            InitializeComponent();
            Init();

            this.Icon = icon;
        }

        private void Init()
        {
            // Replaces the fixed edge color that InitializeComponent assigns with the palette's
            // default border color.
            _dgvSpotColorSets.EdgeColor = ProductPalette.Current.GetColor(ProductColors.DefaultBorder);
        }
        #endregion

        #region Public API

        /// <summary>
        /// Gives callers the grid's current sort order.
        /// </summary>
        public SortOrder SortOrder
        {   
            get
            {
                return _dgvSpotColorSets.SortOrder; 
            }
        }


        /// <summary>
        /// Initializes and updates the dialog Controller and associates
        /// </summary>
        /// <param name="controller">The Controller.</param>
        public void Init(ISmartHotfolderSpotColorSetPriorityController controller)
        {
            _controller = controller;
            _controller.Init();

            Refresh();
        }

        /// <summary>
        /// Populates the grid view with available Priority and Active items
        /// </summary>
        /// <param name="model">Grid view elements</param>
        public void UpdateViewFromModel(SmartHotfolderSpotColorSetPriorityModel model)
        {
            // Columns are built only once, when the grid still has none. AutoGenerateColumns is
            // false, so binding never adds columns itself. SetupDgv also subscribes the grid
            // events, so running it a second time would fire every handler twice.
            if (_dgvSpotColorSets.Columns.Count <= 0)
            {
                SetupDgv(model);
            }
            _dgvSpotColorSets.DataSource = model.SpotColorSetItems;

            // Sorting, and restoring the selection, only happen when the model allows owner
            // sorting. Otherwise the rows keep the order of the bound list.
            if (model.IsOwnerSortable == true)
            {
                // Sorts by the Priority column ascending, so priority 1 appears above priority 2.
                _dgvSpotColorSets.Sort(_colPriority, System.ComponentModel.ListSortDirection.Ascending);

                // A negative SelectedIndex means nothing is selected, so no row is selected.
                if (model.SelectedIndex >= 0)
                {
                    _dgvSpotColorSets.SelectRow(model.SelectedIndex);
                }
            }
            _dgvSpotColorSets.RefreshData();
        }
        #endregion

        #region UI Control Handlers
        /// <summary>
        /// Closing is enough to return a result, because the designer sets btnOK.DialogResult to
        /// OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// btnCancel.DialogResult is Cancel, so closing returns Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The handlers below depend on this column order: index 3 is the gradation path and index
        /// 4 is the browse button.
        /// </summary>
        private void SetupDgv(SmartHotfolderSpotColorSetPriorityModel model)
        {
            // The priority column has no header text. Its meaning is shown only through the
            // tooltip.
            _colPriority = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                HeaderCell = new CustomGridHeaderCell(),
                ReadOnly = true,
                Name = "_colPriority",
                HeaderText = string.Empty,
                ToolTipText = Resources.SmartHotfolderSpotColorSetPriorityDlg_Priority,
                FillWeight = 25,
                MinimumWidth = 20,
                DataPropertyName = "Priority",
                Width = 25
            };
            _dgvSpotColorSets.Columns.Add(_colPriority);

            // This is the only bound column the user can edit directly. Toggling a checkbox raises
            // CellValueChanged, which calls the general controller update.
            _colActive = new DataGridViewCheckBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                HeaderCell = new CustomGridHeaderCell(),
                ReadOnly = false,
                Name = "_colActive",
                HeaderText = Resources.SmartHotfolderSpotColorSetPriorityDlg_Active,
                ToolTipText = Resources.SmartHotfolderSpotColorSetPriorityDlg_Active,
                FillWeight = 100,
                MinimumWidth = 20,
                DataPropertyName = "Active"
            };
            _dgvSpotColorSets.Columns.Add(_colActive);

            _colSpotSetName = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                HeaderCell = new CustomGridHeaderCell(),
                ReadOnly = true,
                Name = "_colSpotSetName",
                HeaderText = Resources.SmartHotfolderSpotColorSetPriorityDlg_SpotSetName,
                ToolTipText = Resources.SmartHotfolderSpotColorSetPriorityDlg_SpotSetName,
                FillWeight = 100,
                MinimumWidth = 20,
                DataPropertyName = "Name"
            };
            _dgvSpotColorSets.Columns.Add(_colSpotSetName);

            // The column is read-only, so users cannot type a path into it. The path is filled in
            // through the browse button, because code can still set a read-only cell's value.
            _colGradation = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 200, //Initial width
                Resizable = DataGridViewTriState.True,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                ReadOnly = true,
                DataPropertyName = "Gradation",

                HeaderCell = new CustomGridHeaderCell(),
                HeaderText = Resources.Gradation,
                ToolTipText = Resources.Gradation,
                Name = "_colGradation",
                MinimumWidth = 100
            };
            _dgvSpotColorSets.Columns.Add(_colGradation);

            // UseColumnTextForButtonValue makes every row's button show "...". The column is
            // unbound.
            _colGradationBtn = new DataGridViewButtonColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 20, //Initial width
                Resizable = DataGridViewTriState.True,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                ReadOnly = false,
                Text = "...",
                UseColumnTextForButtonValue = true,

                HeaderCell = new CustomGridHeaderCell(),
                HeaderText = string.Empty,
                ToolTipText = string.Empty,
                Name = "_btnGradation",
                MinimumWidth = 20
            };
            _dgvSpotColorSets.Columns.Add(_colGradationBtn);


            _labelSpotColorPriority.Text = Resources.SmartHotfolderSpotColorSetPriorityDlg_SpotColorPriorityLabelText;
            _btnActivateAll.Text = Resources.SmartHotfolderSpotColorSetPriorityDlg_ActivateAllButtonText;
            _btnDeactivateAll.Text = Resources.SmartHotfolderSpotColorSetPriorityDlg_DeactivateAllButtonText;
            _dgvSpotColorSets.EnableOrderPositionButtons(true);
            // Sortability and enabled state are read from the model only at first setup. Later
            // models passed to UpdateViewFromModel do not change them.
            _dgvSpotColorSets.OwnerSortable = model.IsOwnerSortable;
            _dgvSpotColorSets.Enabled = model.IsEnabled;
            _dgvSpotColorSets.OrderPositionButtonPressedEvent += _dgvSpotColorSets_OrderPositionButtonPressedEvent;
            _dgvSpotColorSets.CellValueChanged += _dgvSpotColorSets_CellValueChanged;
            _dgvSpotColorSets.CellContentClick += _dgvSpotColorSets_CellContentClick;
        }

        /// <summary>
        /// Opens a file picker for .sfg files when the button in column 4 is clicked. The chosen
        /// path is written into column 3 of the same row.
        /// </summary>
        private void _dgvSpotColorSets_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4)
            {
                var openFile = new OpenFileDialog();
                openFile.Title = "Select Gradation File";
                openFile.Filter = "Gradation files|*.sfg";
                openFile.Multiselect = false;
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    // Setting the value raises CellValueChanged for column 3, which sends the row
                    // to UpdateModelFromViewWithGradation. If the picker is cancelled, nothing
                    // changes.
                    _dgvSpotColorSets.Rows[e.RowIndex].Cells[3].Value = openFile.FileName;
                }
            }
        }

        /// <summary>
        /// Order buttons act on the first selected row. When no row is selected they do nothing,
        /// and the direction carried in the event args goes to the controller unchanged.
        /// </summary>
        private void _dgvSpotColorSets_OrderPositionButtonPressedEvent(
            object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            DataGridViewRow selectedRow = _dgvSpotColorSets.SelectedRows.Count > 0 ? _dgvSpotColorSets.SelectedRows[0] : null;
            if (selectedRow == null)
                return;

            _controller.UpdateModelFromView(selectedRow.DataBoundItem, e);
        }

        private void _dgvSpotColorSets_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow selectedRow = e.RowIndex >= 0 ? _dgvSpotColorSets.Rows[e.RowIndex] : null;
            if (selectedRow == null)
                return;
            // Column 3 is the gradation path. Any other change, in practice the Active checkbox,
            // goes through the general update with no position-button arguments. The row of the
            // changed cell is used, and nothing happens for a header cell.
            if (e.ColumnIndex == 3)
            {
                _controller.UpdateModelFromViewWithGradation(selectedRow.DataBoundItem);
            }
            else
            {
                _controller.UpdateModelFromView(selectedRow.DataBoundItem, null);
            }
        }
        #endregion

        /// <summary>
        /// Group actions send only an activation type and no row, so the controller applies them to
        /// the whole set.
        /// </summary>
        private void _btnDeactivateAll_Click(object sender, EventArgs e)
        {
            _controller.UpdateModelFromView(GroupedSpotSetItemActivationType.DeactivateAll);
        }

        private void _btnActivateAll_Click(object sender, EventArgs e)
        {
            _controller.UpdateModelFromView(GroupedSpotSetItemActivationType.ActivateAll);
        }

        /// <summary>
        /// Selects the first row when the custom table loads, before any model-driven selection
        /// happens.
        /// </summary>
        private void _dgvSpotColorSets_Load(object sender, EventArgs e)
        {
            _dgvSpotColorSets.SelectRow(0);
        }

        /// <summary>
        /// Clicking the label makes the gradation column editable, so a path can then be typed
        /// straight into a cell. The edit then follows the same column-3 path through
        /// CellValueChanged.
        /// </summary>
        private void _labelSpotColorPriority_Click(object sender, EventArgs e)
        {
            _colGradation.ReadOnly = false;
        }

        #region Designer

        /// <summary>
        /// Releases the designer's components container when it exists, then lets the base form
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized layout from the form's resources, sets colors
        /// and wires the button, label and grid-load handlers. Layout is suspended while this
        /// happens. AcceptButton and CancelButton map Enter and Escape to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SmartHotfolderSpotColorSetPriorityDlg));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this._btnDeactivateAll = new Button();
            this._btnActivateAll = new Button();
            this._innerPanel = new Panel();
            this._dgvSpotColorSets = new QUARORIOCustomTable();
            this._labelSpotColorPriority = new Label();
            this._outerPanel = new Panel();
            this._innerPanel.SuspendLayout();
            this._outerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = CPProperties.Resources.False_Enabled;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Image = CPProperties.Resources.Right_Enabled;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // _btnDeactivateAll
            // 
            resources.ApplyResources(this._btnDeactivateAll, "_btnDeactivateAll");
            this._btnDeactivateAll.Name = "_btnDeactivateAll";
            this._btnDeactivateAll.UseVisualStyleBackColor = true;
            this._btnDeactivateAll.Click += new EventHandler(this._btnDeactivateAll_Click);
            // 
            // _btnActivateAll
            // 
            resources.ApplyResources(this._btnActivateAll, "_btnActivateAll");
            this._btnActivateAll.Name = "_btnActivateAll";
            this._btnActivateAll.UseVisualStyleBackColor = true;
            this._btnActivateAll.Click += new EventHandler(this._btnActivateAll_Click);
            // 
            // _innerPanel
            // 
            resources.ApplyResources(this._innerPanel, "_innerPanel");
            this._innerPanel.BackColor = Color.White;
            this._innerPanel.Controls.Add(this._btnDeactivateAll);
            this._innerPanel.Controls.Add(this._btnActivateAll);
            this._innerPanel.Controls.Add(this._dgvSpotColorSets);
            this._innerPanel.Controls.Add(this._labelSpotColorPriority);
            this._innerPanel.Name = "_innerPanel";
            // 
            // _dgvSpotColorSets
            // 
            resources.ApplyResources(this._dgvSpotColorSets, "_dgvSpotColorSets");
            this._dgvSpotColorSets.AutoGenerateColumns = false;
            this._dgvSpotColorSets.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            ((Control)this._dgvSpotColorSets).BackColor = Color.FromArgb(96, 144, 190);
            this._dgvSpotColorSets.BackgroundColor = Color.White;
            this._dgvSpotColorSets.ColumnHeadersHeight = 18;
            this._dgvSpotColorSets.EdgeColor = Color.FromArgb(181, 203, 224);
            ((Control)this._dgvSpotColorSets).ForeColor = Color.Black;
            ((Control)this._dgvSpotColorSets).Name = "_dgvSpotColorSets";
            this._dgvSpotColorSets.OwnerSortable = false;
            this._dgvSpotColorSets.ResizeLastColumnBeyondRightEdge = false;
            this._dgvSpotColorSets.ShowCellToolTips = true;
            this._dgvSpotColorSets.ShowSortBar = true;
            ((UserControl)this._dgvSpotColorSets).Load += new EventHandler(this._dgvSpotColorSets_Load);
            // 
            // _labelSpotColorPriority
            // 
            this._labelSpotColorPriority.ForeColor = Color.FromArgb(0, 70, 185);
            resources.ApplyResources(this._labelSpotColorPriority, "_labelSpotColorPriority");
            this._labelSpotColorPriority.Name = "_labelSpotColorPriority";
            this._labelSpotColorPriority.Click += new EventHandler(this._labelSpotColorPriority_Click);
            // 
            // _outerPanel
            // 
            resources.ApplyResources(this._outerPanel, "_outerPanel");
            this._outerPanel.BackColor = Color.FromArgb(175, 199, 222);
            this._outerPanel.Controls.Add(this._innerPanel);
            this._outerPanel.Name = "_outerPanel";
            // 
            // SmartHotfolderSpotColorSetPriorityDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this._outerPanel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MinimizeBox = false;
            this.Name = "SmartHotfolderSpotColorSetPriorityDlg";
            this._innerPanel.ResumeLayout(false);
            this._outerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
