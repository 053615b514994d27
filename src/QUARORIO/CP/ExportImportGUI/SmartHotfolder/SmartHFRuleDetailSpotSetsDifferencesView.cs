/*
 * Shows two spot color set lists side by side in read-only grids, existing data in the left table
 * column and imported data in the right, and tints rows that differ. A controller is attached
 * through Init(controller) and is expected to push a SmartHFRuleDetailSpotSetsDifferencesModel
 * into Update, which binds each list to its grid and collapses the layout to one column when a
 * list is null. The Load handler then colors the rows listed in the model's IndicesToHighlight, so
 * Update must have run before the form is shown. The model class at the end only carries the two
 * lists and the highlight indices.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.Dialogs;
using QUARORIO.GUITools.CustomGridView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.ExportImportGUI.SmartHotfolder
{
    public partial class SmartHFRuleDetailSpotSetsDifferencesView : QuarorioPersistentForm
    {
        /// <summary>
        /// Set by Init(controller); the view only asks it to refresh the view from the model.
        /// </summary>
        private SmartHFRuleDetailSpotSetsDifferencesController _controller;
        /// <summary>
        /// Kept from the last Update call so the Load handler can read IndicesToHighlight; it is
        /// null until Update runs.
        /// </summary>
        private SmartHFRuleDetailSpotSetsDifferencesModel _model;

        public SmartHFRuleDetailSpotSetsDifferencesView()
        {
            InitializeComponent();
            Init();

            // KeyPreview lets the form see KeyDown before the focused grid does, so Escape closes
            // the dialog wherever focus is.
            KeyPreview = true;
        }

        /// <summary>
        /// Only this constructor adds the grid columns; because AutoGenerateColumns is false in the
        /// designer, a form built with the parameterless constructor shows grids without columns.
        /// </summary>
        public SmartHFRuleDetailSpotSetsDifferencesView(Icon icon) : this()
        {
            this.Icon = icon;

            // Both grids are disabled, so they are display only and take no selection or clicks.
            _dgvExistingSpotColorSets.Enabled = false;
            _dgvImportedSpotColorSets.Enabled = false;
            AddColumns();
        }

        private void Init()
        {
            // Replaces the edge color set in the designer with the color from the current product
            // palette.
            _dgvImportedSpotColorSets.EdgeColor = ProductPalette.Current.GetColor(ProductColors.ColorLid);
            _dgvExistingSpotColorSets.EdgeColor = ProductPalette.Current.GetColor(ProductColors.ColorLid);
        }

        public void Init(SmartHFRuleDetailSpotSetsDifferencesController controller)
        {
            _controller = controller;
            // The controller is stored before this call so that any call back into Update during
            // the refresh happens on a view that already has its controller.
            _controller.UpdateViewFromModel();
        }

        /// <summary>
        /// Binds each list to its grid through the DataPropertyName of the columns from AddColumns;
        /// a null list means that side is absent.
        /// </summary>
        public void Update(SmartHFRuleDetailSpotSetsDifferencesModel model)
        {
            _model = model;

            _dgvExistingSpotColorSets.Rows.Clear();
            _dgvImportedSpotColorSets.Rows.Clear();
            _dgvExistingSpotColorSets.DataSource = model.ExistingData;
            _dgvImportedSpotColorSets.DataSource = model.ImportedData;

            // With at least one list missing, the empty half of the layout is dropped instead of
            // showing an empty grid.
            if (model.ExistingData == null || model.ImportedData == null)
            {
                RemoveDataControls(model);
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies one index to both grids, so a given index tints the same row position on each
        /// side.
        /// </summary>
        private void SmartHFRuleDetailSpotSetsDifferencesView_Load(object sender, EventArgs e)
        {
            foreach (int index in _model.IndicesToHighlight)
            {
                // An index is applied only to grids that have that many rows; with 3 existing rows
                // and 5 imported rows, index 4 tints only the imported grid.
                if (_dgvExistingSpotColorSets.Rows.Count > index)
                {
                    _dgvExistingSpotColorSets.Rows[index].DefaultCellStyle.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
                }

                if (_dgvImportedSpotColorSets.Rows.Count > index)
                {
                    _dgvImportedSpotColorSets.Rows[index].DefaultCellStyle.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
                }
            }
        }

        private void SmartHFRuleDetailSpotSetsDifferencesView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Removes the table column of each missing list, moves what is left into column 0 and
        /// halves the form width to fit the single panel.
        /// </summary>
        private void RemoveDataControls(SmartHFRuleDetailSpotSetsDifferencesModel model)
        {
            List<Control> controlsToRemove = new List<Control>();
            int removedColumnIndex = -1;

            foreach (Control c in _tableLayoutPanel.Controls)
            {
                // The existing panel sits in table column 0 and the imported panel in column 1, as
                // placed in the designer.
                if (model.ExistingData == null && _tableLayoutPanel.GetColumn(c) == 0)
                {
                    controlsToRemove.Add(c);
                    removedColumnIndex = 0;
                }
                else if (model.ImportedData == null && _tableLayoutPanel.GetColumn(c) == 1)
                {
                    controlsToRemove.Add(c);
                    removedColumnIndex = 1;
                }
            }

            // Removal happens after the scan because changing the Controls collection while
            // enumerating it would throw.
            foreach (Control c in controlsToRemove)
            {
                _tableLayoutPanel.Controls.Remove(c);
            }

            _tableLayoutPanel.ColumnStyles.RemoveAt(removedColumnIndex);
            // Any control right of the removed column shifts to column 0; with ExistingData null,
            // column 0 goes and the imported panel moves from column 1 to 0.
            foreach (Control c in _tableLayoutPanel.Controls)
            {
                if (_tableLayoutPanel.GetColumn(c) > removedColumnIndex)
                {
                    _tableLayoutPanel.SetColumn(c, 0);
                }
            }
            // Setting ColumnCount to 1 leaves the single remaining panel stretched across the full
            // table width.
            _tableLayoutPanel.ColumnCount = 1;

            // Halving both the minimum and the current width, for example a minimum width of 700
            // to 350, keeps the one panel about as wide as in the two-panel layout.
            this.MinimumSize = new Size(this.MinimumSize.Width / 2, this.MinimumSize.Height);
            this.Size = new Size(this.Size.Width / 2, this.Size.Height);
        }

        /// <summary>
        /// Builds the same three columns, priority, active flag and name, for the imported grid and
        /// then for the existing grid; all are read-only and not sortable.
        /// </summary>
        private void AddColumns()
        {
            // The priority column has an empty header and shows its caption only as a tooltip,
            // with a narrow width of 25 and a minimum of 20.
            DataGridViewTextBoxColumn colPrioritylocal = new DataGridViewTextBoxColumn();

            colPrioritylocal.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colPrioritylocal.SortMode = DataGridViewColumnSortMode.NotSortable;
            colPrioritylocal.HeaderCell = new CustomGridHeaderCell();
            colPrioritylocal.ReadOnly = true;
            colPrioritylocal.Name = "colPriorityImported";
            colPrioritylocal.HeaderText = string.Empty;
            colPrioritylocal.ToolTipText = Resources.SmartHotfolderSpotColorSetPriorityDlg_Priority;
            colPrioritylocal.FillWeight = 25F;
            colPrioritylocal.MinimumWidth = 20;
            colPrioritylocal.DataPropertyName = "Priority";
            colPrioritylocal.Width = 25;
            _dgvImportedSpotColorSets.Columns.Add(colPrioritylocal);

            DataGridViewCheckBoxColumn colActivelocal = new DataGridViewCheckBoxColumn();
            colActivelocal.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colActivelocal.SortMode = DataGridViewColumnSortMode.NotSortable;
            colActivelocal.HeaderCell = new CustomGridHeaderCell();
            colActivelocal.ReadOnly = true;
            colActivelocal.Name = "colActiveImported";
            colActivelocal.HeaderText = Localized.Resources.Properties.Resources.SmartHotfolderSpotColorSetPriorityDlg_Active;
            colActivelocal.ToolTipText = colActivelocal.HeaderText;
            colActivelocal.FillWeight = 100F;
            colActivelocal.MinimumWidth = 70;
            colActivelocal.DataPropertyName = "Active";
            _dgvImportedSpotColorSets.Columns.Add(colActivelocal);

            DataGridViewTextBoxColumn colSpotSetNamelocal = new DataGridViewTextBoxColumn();
            // The name column fills the remaining grid width, with a minimum width of 100.
            colSpotSetNamelocal.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colSpotSetNamelocal.SortMode = DataGridViewColumnSortMode.NotSortable;
            colSpotSetNamelocal.HeaderCell = new CustomGridHeaderCell();
            colSpotSetNamelocal.ReadOnly = true;
            colSpotSetNamelocal.Name = "colSpotSetNameImported";
            colSpotSetNamelocal.HeaderText = Resources.SmartHotfolderSpotColorSetPriorityDlg_SpotSetName;
            colSpotSetNamelocal.ToolTipText = colSpotSetNamelocal.HeaderText;
            colSpotSetNamelocal.FillWeight = 100F;
            colSpotSetNamelocal.MinimumWidth = 100;
            colSpotSetNamelocal.DataPropertyName = "Name";
            _dgvImportedSpotColorSets.Columns.Add(colSpotSetNamelocal);

            DataGridViewTextBoxColumn colPriorityExisting = new DataGridViewTextBoxColumn();

            colPriorityExisting.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colPriorityExisting.SortMode = DataGridViewColumnSortMode.NotSortable;
            colPriorityExisting.HeaderCell = new CustomGridHeaderCell();
            colPriorityExisting.ReadOnly = true;
            colPriorityExisting.Name = "colPriorityExisting";
            colPriorityExisting.HeaderText = string.Empty;
            colPriorityExisting.ToolTipText = Resources.SmartHotfolderSpotColorSetPriorityDlg_Priority;
            colPriorityExisting.FillWeight = 25F;
            colPriorityExisting.MinimumWidth = 20;
            colPriorityExisting.DataPropertyName = "Priority";
            colPriorityExisting.Width = 25;
            _dgvExistingSpotColorSets.Columns.Add(colPriorityExisting);

            DataGridViewCheckBoxColumn colActiveLocal = new DataGridViewCheckBoxColumn();
            colActiveLocal.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colActiveLocal.SortMode = DataGridViewColumnSortMode.NotSortable;
            colActiveLocal.HeaderCell = new CustomGridHeaderCell();
            colActiveLocal.ReadOnly = true;
            colActiveLocal.Name = "colActiveImported";
            colActiveLocal.HeaderText = Localized.Resources.Properties.Resources.SmartHotfolderSpotColorSetPriorityDlg_Active;
            colActiveLocal.ToolTipText = colActiveLocal.HeaderText;
            colActiveLocal.FillWeight = 100F;
            colActiveLocal.MinimumWidth = 70;
            colActiveLocal.DataPropertyName = "Active";
            _dgvExistingSpotColorSets.Columns.Add(colActiveLocal);

            DataGridViewTextBoxColumn colSpotSetName = new DataGridViewTextBoxColumn();
            colSpotSetName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colSpotSetName.SortMode = DataGridViewColumnSortMode.NotSortable;
            colSpotSetName.HeaderCell = new CustomGridHeaderCell();
            colSpotSetName.ReadOnly = true;
            colSpotSetName.Name = "colSpotSetNameExisting";
            colSpotSetName.HeaderText = Resources.SmartHotfolderSpotColorSetPriorityDlg_SpotSetName;
            colSpotSetName.ToolTipText = colSpotSetName.HeaderText;
            colSpotSetName.FillWeight = 100F;
            colSpotSetName.MinimumWidth = 100;
            colSpotSetName.DataPropertyName = "Name";
            _dgvExistingSpotColorSets.Columns.Add(colSpotSetName);
        }
    }

    /// <summary>
    /// Data passed from the controller to the view; either list may be null to hide that side, and
    /// the indices are row positions used on both grids.
    /// </summary>
    public class SmartHFRuleDetailSpotSetsDifferencesModel
    {
        public SmartHFRuleDetailSpotSetsDifferencesModel(List<SmartHotfolderRuleDetailSpotSetEntity> importedData, List<SmartHotfolderRuleDetailSpotSetEntity> existingData, List<int> indicesToHighlight)
        {
            this.ImportedData = importedData;
            this.ExistingData = existingData;
            this.IndicesToHighlight = indicesToHighlight;
        }

        public List<SmartHotfolderRuleDetailSpotSetEntity> ImportedData { get; set; }

        public List<SmartHotfolderRuleDetailSpotSetEntity> ExistingData { get; set; }

        public List<int> IndicesToHighlight { get; set; }
    }
}
