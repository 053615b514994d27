/*
 * Keeps the last hotfolder and printer containers it was given and redraws the whole grid from
 * them on every change. Each IWorkflowView add, update or remove call ends in Rebuild. Rebuild
 * clears rows and columns, creates three fixed columns plus one per printer, and records the
 * printer ids in _printerColumns so column indexes can be turned back into printer ids. Collapse
 * state is kept on the hotfolder containers and copied into row visibility, both when rows are
 * built and when the user toggles. Grid events are turned into this control's own events, and
 * _rebuilding keeps selection changes caused by a rebuild from being reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.ControlParts;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.Controls.WorkflowView.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.Controls.WorkflowView.Control
{
    /// <summary>
    /// The workflow overview table: a header row with one column per printer, then per hotfolder
    /// its row, its workflow rows and the rows of its recognised and unrecognised files. The
    /// cells of the printer columns show the values the containers give for that printer. The
    /// table is built from the containers handed in by the overview controller and reports
    /// selections, double clicks, Enter, link clicks and collapsing of hotfolders.
    /// </summary>
    public class QuarorioWorkflowViewCtrl : UserControl, IWorkflowView
    {
        #region Fields
        /// <summary>
        /// Counts the columns before the first printer column. Printer i sits at column
        /// FIXED_COLUMNS + i, so the second printer (i = 1) is column 4.
        /// </summary>
        private const int FIXED_COLUMNS = 3;

        private readonly WorkflowViewControl _grid;
        private List<IHotfolderContainer> _hotfolders = new List<IHotfolderContainer>();
        private List<IPrinterContainer> _printers = new List<IPrinterContainer>();
        /// <summary>
        /// Holds the printer ids in column order and is refilled by every Rebuild. Index i stands
        /// for grid column FIXED_COLUMNS + i, so it must stay in step with the columns.
        /// </summary>
        private readonly List<Guid> _printerColumns = new List<Guid>();
        /// <summary>
        /// True while Rebuild clears and refills the grid, so GridSelectionChanged does not report
        /// the selections that change along the way.
        /// </summary>
        private bool _rebuilding;
        #endregion

        #region Events
        public event OnExpandedHotfolderDelegate OnExpandedHotfolder;
        public event EventHandler<WFOverviewSelectionChangedEventArgs> OnSelectionChanged;
        public event EventHandler<DoubleClickedEventArgs> WorkflowDoubleClicked;
        public event EventHandler<DoubleClickedEventArgs> HotfolderDoubleClicked;
        public event EventHandler<DoubleClickedEventArgs> PrinterDoubleClicked;
        public event EventHandler<DataGridViewCellEventArgs> CellWithLinkClicked;
        public event EventHandler<EnterPressEventArgs> OnWfHfEnterPress;
        #endregion

        public QuarorioWorkflowViewCtrl()
        {
            _grid = new WorkflowViewControl();
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            // The built-in column headers are hidden, and the printer headers are the first grid
            // row instead. FindCell and the handlers treat that row as row 0 and RowType.Header.
            _grid.ColumnHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // Several cells can be selected at once, and GridSelectionChanged passes the grid's
            // selected workflow and hotfolder lists along with the current cell.
            _grid.MultiSelect = true;
            _grid.BorderStyle = BorderStyle.None;
            _grid.BackgroundColor = Color.White;
            _grid.AllowDrop = true;
            _grid.Name = "_grid";

            _grid.SelectionChanged += GridSelectionChanged;
            _grid.CellDoubleClick += GridCellDoubleClick;
            _grid.CellContentClick += GridCellContentClick;
            _grid.CellContextMenuStripNeeded += GridCellContextMenuStripNeeded;
            _grid.MouseDown += GridMouseDown;
            _grid.KeyDown += GridKeyDown;
            // Drag events are passed on as this control's own, so handlers attached to the control
            // see drags over the grid.
            _grid.DragEnter += (s, e) => OnDragEnter(e);
            _grid.DragOver += GridDragOver;
            _grid.DragDrop += (s, e) => OnDragDrop(e);
            // Leaving the grid clears the hotfolder id, so a later drop does not use an old
            // target.
            _grid.DragLeave += (s, e) => { DroppedOnHotfolderId = Guid.Empty; OnDragLeave(e); };

            Controls.Add(_grid);
        }

        #region Properties
        /// <summary>
        /// Hotfolder under the mouse during the last drag; Guid.Empty outside any hotfolder.
        /// </summary>
        public Guid DroppedOnHotfolderId { get; set; }

        public ContextMenuStrip HotfolderContexMenu { get; set; }

        public ContextMenuStrip PrinterHeaderContexMenu { get; set; }

        public ContextMenuStrip ValueFieldContexMenu { get; set; }

        public ContextMenuStrip WorkflowContexMenu { get; set; }

        /// <summary>
        /// Shown with the printer name as tooltip of the printer header cells.
        /// </summary>
        public string PrinterToolTip { get; set; }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            set
            {
                base.ContextMenuStrip = value;
                // The grid fills the whole control, so it gets the same menu. GridMouseDown falls
                // back to this menu when the cell under the mouse has none.
                _grid.ContextMenuStrip = value;
            }
        }
        #endregion

        #region IWorkflowView
        public void UpdateUI(IHfWfUpdateData hfwfUpdateSpanshot)
        {
            if (hfwfUpdateSpanshot == null)
            {
                // A null snapshot leaves the grid as it is.
                return;
            }
            Rebuild(hfwfUpdateSpanshot.Hotfolders, hfwfUpdateSpanshot.Printers);
        }

        public void AddPrinter(IHfWfUpdateContainer hfWfUpdateContainer, IPrinterContainer newPrinterContainer)
        {
            // Only the update container's lists are used, and newPrinterContainer is never read.
            // The new printer therefore appears only if it is already in
            // hfWfUpdateContainer.Printers.
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void UpdatePrinter(IHfWfUpdateContainer hfWfUpdateContainer, IPrinterContainer printerContainer)
        {
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void RemovePrinter(Guid iPrinterId)
        {
            // Removal filters the stored list, so no update container is needed. The filtered
            // sequence is only enumerated when Rebuild calls ToList.
            Rebuild(_hotfolders, _printers.Where(p => p.PrinterID != iPrinterId));
        }

        public void AddHotfolder(IHfWfUpdateContainer hfWfUpdateContainer, IHotfolderContainer newHotfolderContainer)
        {
            // As with AddPrinter, only the container's lists are used, and newHotfolderContainer
            // is not read.
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void UpdateHotfolder(IHfWfUpdateContainer hfWfUpdateContainer, IHotfolderContainer hotfolderContainer)
        {
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void RemoveHotfolder(Guid iHotFolderId)
        {
            Rebuild(_hotfolders.Where(h => h.ID != iHotFolderId), _printers);
        }

        public void AddWorkflow(IHfWfUpdateContainer hfWfUpdateContainer, IWorkflowContainer lWorkflowContainer)
        {
            // The workflow appears only through the hotfolders of hfWfUpdateContainer, because
            // lWorkflowContainer is not read.
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void UpdateWorkflow(IHfWfUpdateContainer hfWfUpdateContainer, IWorkflowContainer workflowContainer)
        {
            Rebuild(hfWfUpdateContainer.Hotfolders, hfWfUpdateContainer.Printers);
        }

        public void RemoveWorkflow(Guid iWorkflowId)
        {
            foreach (IHotfolderContainer hotfolder in _hotfolders)
            {
                // The workflow is removed from the stored hotfolder containers themselves, so
                // later rebuilds from _hotfolders leave it out as well.
                hotfolder.Workflows.RemoveAll(w => w.ID == iWorkflowId);
            }
            Rebuild(_hotfolders, _printers);
        }

        /// <summary>
        /// Selects the cell of the row with the given hotfolder or workflow id; with a printer id
        /// the cell of that printer's column, else the name cell. A printer id alone selects the
        /// printer's header cell. Returns the row index, -1 when there is no such cell.
        /// </summary>
        public int SelectCell(Guid rowGuid, Guid columnGuid)
        {
            if (InvokeRequired)
            {
                // When called from another thread, the call is run on the UI thread, and its row
                // index is handed back to the caller.
                return (int)Invoke(new Func<int>(() => SelectCell(rowGuid, columnGuid)));
            }
            DataGridViewCell cell = FindCell(rowGuid, columnGuid);
            if (cell == null)
            {
                return -1;
            }
            // Clearing first makes this the only selected cell, even though MultiSelect is on.
            _grid.ClearSelection();
            _grid.CurrentCell = cell;
            cell.Selected = true;
            return cell.RowIndex;
        }

        public void DeselectCell(Guid rowGuid, Guid columnGuid)
        {
            DataGridViewCell cell = FindCell(rowGuid, columnGuid);
            if (cell != null)
            {
                // Only the cell's selected flag changes, and CurrentCell stays as it was.
                cell.Selected = false;
            }
        }
        #endregion

        #region Collapse
        /// <summary>
        /// Collapses or expands every hotfolder of the list.
        /// </summary>
        public void CollapseExpandAllItemsInWorkflowList(bool isCollapsed)
        {
            // Iterates over a copied list of the hotfolder rows, taken before any row is toggled.
            foreach (HotfolderRow row in _grid.Rows.OfType<HotfolderRow>().ToList())
            {
                IHotfolderContainer hotfolder = _hotfolders.FirstOrDefault(h => h.ID == row.ID);
                // Hotfolders already in the wanted state are skipped, so each changed hotfolder is
                // toggled once and raises OnExpandedHotfolder once.
                if (hotfolder == null || hotfolder.IsCollapsed == isCollapsed)
                {
                    continue;
                }
                row.ChangeCollapsed();
                SetCollapsed(hotfolder, isCollapsed);
            }
            // The grid is repainted once, after all hotfolders have changed.
            _grid.Invalidate();
        }

        private void HotfolderRowCollapseExpandChanged(object sender, CellCollapseExpandTogleEventArgs e)
        {
            IHotfolderContainer hotfolder = _hotfolders.FirstOrDefault(h => h.ID == e.ID);
            if (hotfolder != null)
            {
                // The event reports expansion, so the value is negated into the collapsed flag.
                SetCollapsed(hotfolder, !e.IsExpanded);
            }
        }

        private void SetCollapsed(IHotfolderContainer hotfolder, bool isCollapsed)
        {
            hotfolder.IsCollapsed = isCollapsed;
            foreach (DataGridViewBaseRow row in _grid.Rows.OfType<DataGridViewBaseRow>())
            {
                // All rows of this hotfolder follow the flag except the hotfolder row itself,
                // which stays visible so it can be expanded again. The header row is left out by
                // its type.
                if (row.RowType != RowType.Hotfolder && row.RowType != RowType.Header && row.HFID == hotfolder.ID)
                {
                    row.Visible = !isCollapsed;
                }
            }
            if (OnExpandedHotfolder != null)
            {
                // The listener gets the hotfolder id, with true when the hotfolder is now
                // expanded.
                OnExpandedHotfolder(hotfolder.ID, !isCollapsed);
            }
        }
        #endregion

        #region Build
        private void Rebuild(IEnumerable<IHotfolderContainer> hotfolders, IEnumerable<IPrinterContainer> printers)
        {
            // The overview controller calls in from the updates thread; the grid is built on the UI thread.
            if (InvokeRequired)
            {
                // Invoke waits until the rebuild has run on the UI thread, so the caller returns
                // only after the grid is rebuilt.
                Invoke(new MethodInvoker(() => Rebuild(hotfolders, printers)));
                return;
            }
            // The sequences are copied into new lists. A null sequence gives an empty table that
            // holds only the header row.
            _hotfolders = hotfolders == null ? new List<IHotfolderContainer>() : hotfolders.ToList();
            _printers = printers == null ? new List<IPrinterContainer>() : printers.ToList();

            // The current cell is remembered by row id and column index, because all rows are
            // recreated. For example, if column 4 of workflow X was current, it becomes current
            // again as long as that row still exists and is visible.
            Guid currentRowID = Guid.Empty;
            int currentColumn = 0;
            DataGridViewBaseRow currentRow = _grid.CurrentCell == null ? null : _grid.Rows[_grid.CurrentCell.RowIndex] as DataGridViewBaseRow;
            if (currentRow != null)
            {
                currentRowID = currentRow.ID;
                currentColumn = _grid.CurrentCell.ColumnIndex;
            }

            // Clearing and adding rows can change the selection, and this flag keeps those changes
            // from reaching OnSelectionChanged. The finally block resets the flag even if building
            // throws.
            _rebuilding = true;
            try
            {
                _grid.SuspendLayout();
                _grid.Rows.Clear();
                _grid.Columns.Clear();
                _printerColumns.Clear();

                for (int i = 0; i < FIXED_COLUMNS + _printers.Count; i++)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    // Name columns are 150 wide and printer columns 90. For example, two printers
                    // give five columns of 150, 150, 150, 90 and 90.
                    column.Width = i < FIXED_COLUMNS ? 150 : 90;
                    _grid.Columns.Add(column);
                }

                // Printer cells are appended after the cells HeaderRow already has. The lookups
                // index them from FIXED_COLUMNS onward.
                HeaderRow header = new HeaderRow();
                foreach (IPrinterContainer printer in _printers)
                {
                    HeaderPrinterCell cell = new HeaderPrinterCell();
                    cell.ID = printer.PrinterID;
                    cell.Tag = printer;
                    // A printer without an image leaves the cell value unset.
                    if (printer.PrinterImage != null)
                    {
                        cell.Value = printer.PrinterImage;
                    }
                    // With PrinterToolTip set, the tooltip is the printer name, then a line break,
                    // then that text.
                    cell.ToolTipText = string.IsNullOrEmpty(PrinterToolTip) ? printer.PrinterName : printer.PrinterName + Environment.NewLine + PrinterToolTip;
                    header.Cells.Add(cell);
                    // Ids are added in the same order as the columns, so _printerColumns[i] names
                    // column FIXED_COLUMNS + i.
                    _printerColumns.Add(printer.PrinterID);
                }
                _grid.Rows.Add(header);

                foreach (IHotfolderContainer hotfolder in _hotfolders)
                {
                    AddHotfolderRows(hotfolder);
                }
            }
            finally
            {
                _grid.ResumeLayout();
                _rebuilding = false;
            }

            if (currentRowID != Guid.Empty)
            {
                // Only a visible row with the same id is taken, so a cell inside a hotfolder that
                // is now collapsed is not restored. The column check guards against rows with
                // fewer cells.
                DataGridViewBaseRow row = _grid.Rows.OfType<DataGridViewBaseRow>().FirstOrDefault(r => r.ID == currentRowID && r.Visible);
                if (row != null && currentColumn < row.Cells.Count)
                {
                    _grid.CurrentCell = row.Cells[currentColumn];
                }
            }
        }

        private void AddHotfolderRows(IHotfolderContainer hotfolder)
        {
            // Rows are added in this order: the hotfolder row, its workflows, then the recognised
            // and the unrecognised file rows. When the container is collapsed, every row after the
            // hotfolder row starts hidden, which matches what SetCollapsed toggles later.
            HotfolderRow hotfolderRow = new HotfolderRow(hotfolder.ID, hotfolder.Name, hotfolder.Total, hotfolder.OverallTotal,
                hotfolder.Status, hotfolder.IsCollapsed, hotfolder.CellValues);
            AddPrinterCells(hotfolderRow, hotfolder.ID, CellBackgroundStyle.Hotfolder, CellType.Cell, hotfolder.CellValues, null);
            // Toggling the row raises CollapseExpandChanged, which writes the new state back to
            // the container.
            hotfolderRow.CollapseExpandChanged += HotfolderRowCollapseExpandChanged;
            _grid.Rows.Add(hotfolderRow);

            // Worked out once here and passed to every workflow row of this hotfolder.
            bool isSmartHotFolder = hotfolder.HotfolderType == HotfolderType.SmartHotfolder;
            foreach (IWorkflowContainer workflow in hotfolder.Workflows)
            {
                WorkflowRow workflowRow = new WorkflowRow(workflow.Name, workflow.StandardName, workflow.ID, hotfolder.ID,
                    workflow.Status, workflow.CellValues, workflow.InactiveOutputIDs, isSmartHotFolder);
                workflowRow.SequenceNumber = workflow.SequenceNumber;
                workflowRow.Total = workflow.Total;
                // Workflow rows pass their inactive outputs, so printers in that list get the
                // inactive background.
                AddPrinterCells(workflowRow, hotfolder.ID, CellBackgroundStyle.Default, CellType.Cell, workflow.CellValues, workflow.InactiveOutputIDs);
                workflowRow.Visible = !hotfolder.IsCollapsed;
                _grid.Rows.Add(workflowRow);
            }

            HotfolderRecognizedRow recognizedRow = new HotfolderRecognizedRow(hotfolder.ID, hotfolder.RecognizedFiles);
            // File rows have no values per printer. Their printer cells start empty and differ
            // only by CellType.
            AddPrinterCells(recognizedRow, hotfolder.ID, CellBackgroundStyle.Default, CellType.RecognisedFiles, null, null);
            recognizedRow.Visible = !hotfolder.IsCollapsed;
            _grid.Rows.Add(recognizedRow);

            HotfolderUnrecognizedRow unrecognizedRow = new HotfolderUnrecognizedRow(hotfolder.ID, hotfolder.UnrecognizedFiles);
            AddPrinterCells(unrecognizedRow, hotfolder.ID, CellBackgroundStyle.Default, CellType.UnrecognisedFiles, null, null);
            unrecognizedRow.Visible = !hotfolder.IsCollapsed;
            _grid.Rows.Add(unrecognizedRow);
        }

        private void AddPrinterCells(DataGridViewRow row, Guid hotfolderID, CellBackgroundStyle style, CellType cellType,
            Dictionary<Guid, string> values, List<Guid> inactivePrinters)
        {
            // One cell is added per recorded printer, in column order, so these cells line up
            // under the header's printer cells.
            foreach (Guid printerID in _printerColumns)
            {
                // A null list means no printer is inactive.
                bool inactive = inactivePrinters != null && inactivePrinters.Contains(printerID);
                DataGridViewBaseCell cell = new DataGridViewBaseCell(inactive ? CellBackgroundStyle.InactivePrinter : style,
                    CellDragBorderPart.NotDropArea, CellDrawStringStyle.Default, cellType, hotfolderID);
                string value;
                // A printer missing from values, or a null dictionary, gives an empty cell. For
                // example, values {P1: "3"} with columns P1 and P2 fill the cells with "3" and "".
                cell.Value = values != null && values.TryGetValue(printerID, out value) ? value : string.Empty;
                row.Cells.Add(cell);
            }
        }

        private DataGridViewCell FindCell(Guid rowGuid, Guid columnGuid)
        {
            int printerColumn = _printerColumns.IndexOf(columnGuid);
            if (rowGuid == Guid.Empty)
            {
                // An empty row id means the header row. For example, the second printer is
                // Rows[0].Cells[4], while an unknown printer or an empty grid gives null.
                return printerColumn < 0 || _grid.Rows.Count == 0 ? null : _grid.Rows[0].Cells[FIXED_COLUMNS + printerColumn];
            }

            // Only hotfolder and workflow rows are searched, so ids of other rows never match.
            DataGridViewBaseRow row = _grid.Rows.OfType<DataGridViewBaseRow>()
                .FirstOrDefault(r => r.ID == rowGuid && (r.RowType == RowType.Hotfolder || r.RowType == RowType.Workflow));
            // Hidden rows of a collapsed hotfolder give null, so SelectCell returns -1 for them.
            if (row == null || !row.Visible)
            {
                return null;
            }
            // Without a printer column the name cell at index 0 is used.
            return row.Cells[printerColumn < 0 ? 0 : FIXED_COLUMNS + printerColumn];
        }
        #endregion

        #region Grid events
        private void GridSelectionChanged(object sender, EventArgs e)
        {
            if (_rebuilding || OnSelectionChanged == null || _grid.CurrentCell == null)
            {
                return;
            }

            DataGridViewBaseCell cell = _grid.CurrentCell as DataGridViewBaseCell;
            DataGridViewBaseRow row = _grid.Rows[_grid.CurrentCell.RowIndex] as DataGridViewBaseRow;
            if (cell == null || row == null)
            {
                return;
            }

            int column = _grid.CurrentCell.ColumnIndex;
            // The column index is turned back into a printer id: column 3 gives
            // _printerColumns[0], and the fixed columns give Guid.Empty.
            Guid printerID = column >= FIXED_COLUMNS && column - FIXED_COLUMNS < _printerColumns.Count ? _printerColumns[column - FIXED_COLUMNS] : Guid.Empty;
            Guid hotfolderID = row.RowType == RowType.Header ? Guid.Empty : row.HFID;
            Guid workflowID = row.RowType == RowType.Workflow ? row.ID : Guid.Empty;
            // A header cell in a printer column is reported as CellType.Printer, and every other
            // cell keeps its own type.
            CellType cellType = row.RowType == RowType.Header && printerID != Guid.Empty ? CellType.Printer : cell.CellType;

            WFOverviewSelectionChangedEventArgs args = new WFOverviewSelectionChangedEventArgs(hotfolderID, workflowID,
                Convert.ToString(cell.Value), cellType, printerID, _grid.CurrentCell.RowIndex);
            // The lists are copied, so listeners keep a fixed view of the selection at this
            // moment.
            args.SelectedWorkflows = new List<Guid>(_grid.SelectedWorkflows);
            args.SelectedHotfolders = new List<Guid>(_grid.SelectedHotfolders);
            OnSelectionChanged(this, args);
        }

        private void GridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes come from clicks outside the cells, and returning here keeps
            // Rows[-1] from being read.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewBaseRow row = _grid.Rows[e.RowIndex] as DataGridViewBaseRow;
            if (row == null)
            {
                return;
            }

            if (row.RowType == RowType.Header)
            {
                // Only printer header cells raise the event, so the fixed header cells are
                // ignored.
                HeaderPrinterCell printerCell = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex] as HeaderPrinterCell;
                if (printerCell != null && PrinterDoubleClicked != null)
                {
                    PrinterDoubleClicked(this, new DoubleClickedEventArgs(printerCell.ID));
                }
            }
            else if (row.RowType == RowType.Hotfolder && HotfolderDoubleClicked != null)
            {
                HotfolderDoubleClicked(this, new DoubleClickedEventArgs(row.ID));
            }
            else if (row.RowType == RowType.Workflow && WorkflowDoubleClicked != null)
            {
                WorkflowDoubleClicked(this, new DoubleClickedEventArgs(row.ID));
            }
        }

        private void GridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewBaseCell cell = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewBaseCell;
            // Only cells drawn as ProofStandardLinkCell count as links, and other content clicks
            // are dropped.
            if (cell != null && cell.CellDrawStringStyle == CellDrawStringStyle.ProofStandardLinkCell && CellWithLinkClicked != null)
            {
                CellWithLinkClicked(this, e);
            }
        }

        private void GridCellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewBaseRow row = _grid.Rows[e.RowIndex] as DataGridViewBaseRow;
            if (row == null)
            {
                return;
            }

            switch (row.RowType)
            {
                case RowType.Header:
                    // Fixed header cells get no menu here, so GridMouseDown falls back to the
                    // general menu for them.
                    if (e.ColumnIndex >= FIXED_COLUMNS)
                    {
                        e.ContextMenuStrip = PrinterHeaderContexMenu;
                    }
                    break;
                case RowType.Hotfolder:
                    // The printer columns of hotfolder and workflow rows share the value menu, and
                    // the name columns get the menu of their row type. File rows get none here.
                    e.ContextMenuStrip = e.ColumnIndex >= FIXED_COLUMNS ? ValueFieldContexMenu : HotfolderContexMenu;
                    break;
                case RowType.Workflow:
                    e.ContextMenuStrip = e.ColumnIndex >= FIXED_COLUMNS ? ValueFieldContexMenu : WorkflowContexMenu;
                    break;
            }
        }

        /// <summary>
        /// The rows are added by hand, so the grid raises no CellContextMenuStripNeeded: a right
        /// click asks for the menu of the cell under the mouse and the grid shows that one, else
        /// the general menu.
        /// </summary>
        private void GridMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            // HitTest gives -1 indexes outside the cells, and GridCellContextMenuStripNeeded turns
            // these away, so the general menu is used.
            DataGridView.HitTestInfo hit = _grid.HitTest(e.X, e.Y);
            DataGridViewCellContextMenuStripNeededEventArgs args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
            GridCellContextMenuStripNeeded(_grid, args);
            // Setting the grid's menu on mouse down makes it the menu shown for this click.
            _grid.ContextMenuStrip = args.ContextMenuStrip ?? ContextMenuStrip;
        }

        private void GridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || _grid.CurrentCell == null)
            {
                return;
            }
            DataGridViewBaseCell cell = _grid.CurrentCell as DataGridViewBaseCell;
            // Enter on a hotfolder or workflow cell is marked handled, so the grid does not act on
            // it. On other cells Enter keeps the grid's own handling.
            if (cell != null && (cell.CellType == CellType.HotFolder || cell.CellType == CellType.WorkFlow))
            {
                e.Handled = true;
                if (OnWfHfEnterPress != null)
                {
                    OnWfHfEnterPress(this, new EnterPressEventArgs(cell.CellType));
                }
            }
        }

        private void GridDragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates are screen coordinates, so they are converted to grid coordinates
            // before HitTest.
            Point client = _grid.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = _grid.HitTest(client.X, client.Y);
            DataGridViewBaseRow row = hit.RowIndex >= 0 ? _grid.Rows[hit.RowIndex] as DataGridViewBaseRow : null;
            // Outside the rows, or over the header, there is no hotfolder. Every other row,
            // whether a workflow row or a file row, gives its hotfolder id.
            DroppedOnHotfolderId = row == null || row.RowType == RowType.Header ? Guid.Empty : row.HFID;
            // The id is set before OnDragOver, so this control's DragOver handlers read the
            // current target.
            OnDragOver(e);
        }
        #endregion
    }
}
