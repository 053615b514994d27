/*
 * Shows jobs in a virtual-mode DataGridView, where each job is a header row followed by sub-item
 * and message rows, and a JobList supplies every row's value, selection state and order. Mouse and
 * key handlers turn grid clicks and key presses into selection changes on the JobList rather than
 * on grid rows, then move the grid's current cell, invalidate for repaint and raise
 * JobSelectionChanged. Public add, delete, update, expand and collapse methods move themselves
 * onto the UI thread with BeginInvoke, change the JobList, then call SyncRowCount so RowCount
 * matches the item count, re-sorting by the column that carries a sort glyph. Columns come by
 * reflection from properties that carry a column attribute, and column 0 is kept for status.
 * Helpers that move the current cell from code detach the SelectionChanged handler first, so those
 * moves don't re-enter the selection logic.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using QUARORIO.BasicTools.Caches;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.Interfaces;
using System.Reflection;
using QUARORIO.CP.JobGridView;
using QUARORIO.Controls.Properties;
namespace QUARORIO.ColorProof.JobGridView
{
    /// <summary>
    /// Rows are never bound: with VirtualMode on, a grid row index is passed straight to
    /// _jobList.GetItemByIndex, so row N on screen is item N of the JobList in its current
    /// collapsed or expanded state.
    /// </summary>
    class JobGridView : DataGridView
    {

        #region Private variables
        /// <summary>
        /// Anchor of a shift range. Single and control selection set it, and so do Home and End
        /// without Shift. It is cleared when DeleteJob receives its ItemID and when a header-click
        /// sort finds more than one selected job.
        /// </summary>
        IJobItem _lastClickedItem;
        /// <summary>
        /// Moving end of a shift range. Shift selection and Home/End set it, and single and control
        /// selection reset it to null, so the next shift move starts again from the anchor.
        /// </summary>
        IJobItem _focusedItem;
        /// <summary>
        /// Part of the resource keys "JobListView_&lt;id&gt;_Status" and
        /// "JobListView_&lt;id&gt;_&lt;header&gt;". CreateColumnsFromIJobItem throws when it is
        /// null or empty, so it must be set before InitializeColumns.
        /// </summary>
        string _persitanceID = null;
        ResourceManager _stringResourceManager;
        Color _jobBackColor;
        Color _alternateJobBackColor;
        Color _jobForeColor;
        Color _selectedJobBackColor;
        Color _selectedItemBackColor;
        Color _selectedItemForeColor;
        Color _hoverBackColor;
        Color _jobSelectionBorderColor;
        Color _jobHoverBorderColor;
        /// <summary>
        /// Holds rows, selection and order. AddJobRange, DeselectAllJobs and SelectAllJobs lock on
        /// this instance.
        /// </summary>
        JobList _jobList;
        /// <summary>
        /// Maps a column's header text to the name of the item property it shows.
        /// CreateColumnsFromIJobItem fills it, and CellValueNeeded and DoSort read it, so header
        /// text is the key that links a column to its data.
        /// </summary>
        Dictionary<string, string> _columnHeaderToPropNameMap;
        /// <summary>
        /// The three key flags are set in KeyDown and all cleared in KeyUp. Selection logic runs
        /// from SelectionChanged while a key is still down, and reads them to tell an Up/Down arrow
        /// move or Ctrl+A from a mouse click.
        /// </summary>
        bool _keyDownPressed;
        bool _keyUpPressed;
        bool _keyAPressed;
        /// <summary>
        /// While true, OnSelectionChanged returns at once. Grid selection changes fired while
        /// DeleteJob shrinks the rows therefore leave job selection alone.
        /// </summary>
        volatile bool _jobDeletionInProgress;
        
        /// <summary>
        /// Once ProcessControlKeySelection sets this, ProcessCollapseExpandIconClick no longer
        /// calls OnSelectionChanged after a header click.
        /// </summary>
        private bool _selectedWithCTRL = false;

        // editor components
        Image _waitingForNestingStatusImage = null;
        Image _readyStatusImage = null;
        Image _holdStatusImage = null;
        Image _holdForConfigStatusImage = null;
        Image _processingStatusImage = null;
        Image _inRipStatusImage = null;
        Image _waitingForUserStatusImage = null;
        Image _canceledStatusImage = null;
        Image _finishedStatusImage = null;
        Image _inHistoryImagesDeletedStatusImage = null;
        Image _toBeDeletedStatusImage = null;
        Image _errorStatusImage = null;
        Image _preprocessingStatusImage = null;

        /// <summary>
        /// Set when StatusImages is assigned. From then on InitStatusImages writes nothing: not the
        /// dictionaries and not the single image fields.
        /// </summary>
        bool _statusImagesOverriden;
        /// <summary>
        /// Keyed by the int value of a JobStatus. Several statuses share one icon, as
        /// InitStatusImages shows.
        /// </summary>
        Dictionary<int, Image> _statusImages;
        Dictionary<int, Image> _proofControlledJobStatusImages;

        ContextMenuStrip _jobContextMenu;
        ContextMenuStrip _itemContextMenu;
        ContextMenuStrip _columnHeadersContexMenu;

        /// <summary>
        /// First visible row saved by AddNewJob and DeleteJob before the row count changes, then
        /// written back afterwards.
        /// </summary>
        int _firstDisplayedScrollingRowIndex;

        DataGridViewCellMouseEventArgs cellMouseClickArgs = null;
        string _statusColumnHeaderText = null;
        bool _suspendLayout;
        /// <summary>
        /// Supplies the status icons through GetStatusIcon(int) when it is assigned.
        /// </summary>
        IListSource _listSource;
        /// <summary>
        /// Used as RowTemplate, so new rows are cloned from it. Dispose releases it after the grid
        /// rows.
        /// </summary>
        JobGridViewTemplateRow _templateRow;

        #endregion

        #region Public events

        /// <summary>
        /// The args always carry the job's ID. For sub-item rows they also carry ItemId and set
        /// IsItemSelected.
        /// </summary>
        public event EventHandler<JobSelectedEventArgs> JobDoubleClicked;
        public event EventHandler<EventArgs> JobSelectionChanged;
        /// <summary>
        /// Raised only after a sort from a column header click, not by SetSort or SortJobsList.
        /// </summary>
        public event EventHandler<EventArgs> Sorted;
        /// <summary>
        /// Raised after collapse or expand by Left/Right keys or by the header icon. ExpandAll and
        /// CollapseAll do not raise it.
        /// </summary>
        public event EventHandler<EventArgs> JobCollapsedExpandedStateChanged;
        #endregion

        #region Public properties

        /// <summary>
        /// The source for status icons.
        /// If not set, it should be done manually using StatusImages property.
        /// </summary>
        public IListSource ListSource
        {
            get { return _listSource; }
            // Assigning reloads all status images from the new source, unless StatusImages was
            // assigned earlier.
            set { _listSource = value; InitStatusImages(); }
        }

        /// <summary>
        /// Needed by AddFirstColumn when StatusColumnHeaderText is empty, and by column creation
        /// for attributes without their own resource type. A null manager at those points throws.
        /// </summary>
        public System.Resources.ResourceManager StringResourceManager
        {
            get { return _stringResourceManager; }
            set { _stringResourceManager = value; }
        }

        /// <summary>
        /// A non-empty value replaces the resource lookup for the status column header in
        /// AddFirstColumn.
        /// </summary>
        public string StatusColumnHeaderText
        {
            get { return _statusColumnHeaderText; }
            set { _statusColumnHeaderText = value; }
        }

        public string PersitanceID
        {
            get { return _persitanceID; }
            set { _persitanceID = value; }
        }

        public bool SuspendLayout
        {
            get
            {
                return _suspendLayout;
            }
            set { _suspendLayout = value; }
        }

        /// <summary>
        /// The same value SyncRowCount copies into RowCount, so it counts rows of the JobList.
        /// </summary>
        public int JobsCount { get { return _jobList.ItemCount; } }

        /// <summary>
        /// The index is a grid row index, as in CellValueNeeded.
        /// </summary>
        public IJobItem GetJobByIndex(int index) { return _jobList.GetItemByIndex(index); }

        public Color JobBackColor { get { return _jobBackColor; } set { _jobBackColor = value; } }
        public Color AlternateJobBackColor { get { return _alternateJobBackColor; } set { _alternateJobBackColor = value; } }
        public Color JobForeColor { get { return _jobForeColor; } set { _jobForeColor = value; } }
        public Color SelectedJobBackColor { get { return _selectedJobBackColor; } set { _selectedJobBackColor = value; } }
        public Color SelectedItemBackColor { get { return _selectedItemBackColor; } set { _selectedItemBackColor = value; } }
        public Color SelectedItemForeColor { get { return _selectedItemForeColor; } set { _selectedItemForeColor = value; } }
        public Color HoverBackColor { get { return _hoverBackColor; } set { _hoverBackColor = value; } }
        public Color JobSelectionBorderColor { get { return _jobSelectionBorderColor; } set { _jobSelectionBorderColor = value; } }
        public Color JobHoverBorderColor { get { return _jobHoverBorderColor; } set { _jobHoverBorderColor = value; } }

        /// <summary>
        /// These images are loaded from resources when the fields are initialised, and Dispose
        /// disposes them, so callers must not dispose what these getters return.
        /// </summary>
        public Image CollapseIcon { get { return _collapseIcon; } }
        public Image ExpandIcon { get { return _expandIcon; } }
        public Bitmap ImportJobTypeIcon { get { return _importJobTypeIcon; } }
        public Bitmap ExportJobTypeIcon { get { return _exportJobTypeIcon; } }

        /// <summary>
        /// Status images for corresponding job statuses. 
        /// The key in the dictionary is the job status while the value is the imagecorresponding for that status.
        /// There are a few defaults statuses not to be overriden
        /// </summary>
        public Dictionary<int, Image> StatusImages
        {
            get { return _statusImages; }
            // Assigning replaces the dictionary and sets the override flag. InitStatusImages then
            // stops writing to it and to the single image fields.
            set { _statusImages = value; _statusImagesOverriden = true; }
        }
        /// <summary>
        /// Status images for corresponding job statuses for ProofControlled Jobs. 
        /// The key in the dictionary is the job status while the value is the imagecorresponding for that status.
        /// There are a few defaults statuses not to be overriden
        /// </summary>
        public Dictionary<int, Image> ProofControlledJobStatusImages
        {
            get { return _proofControlledJobStatusImages; }
            // Assigning does not set the override flag. A later ListSource assignment still writes
            // the four proof-controlled entries into this dictionary, unless StatusImages was set.
            set { _proofControlledJobStatusImages = value; }
        }

        /// <summary>
        /// InitStatusImages overwrites each of these single-status images whenever ListSource is
        /// assigned, unless StatusImages was assigned first.
        /// </summary>
        public Image WaitingForNestingStatusImage { get { return _waitingForNestingStatusImage; } set { _waitingForNestingStatusImage = value; } }

        public Image ReadyStatusImage { get { return _readyStatusImage; } set { _readyStatusImage = value; } }

        public Image HistoryImagesDeletedStatusImage { get { return _inHistoryImagesDeletedStatusImage; } set { _inHistoryImagesDeletedStatusImage = value; } }

        public Image HoldStatusImage { get { return _holdStatusImage; } set { _holdStatusImage = value; } }

        public Image HoldForConfigStatusImage { get { return _holdForConfigStatusImage; } set { _holdForConfigStatusImage = value; } }

        public Image ProcessingStatusImage { get { return _processingStatusImage; } set { _processingStatusImage = value; } }

        public Image InRipStatusImage { get { return _inRipStatusImage; } set { _inRipStatusImage = value; } }

        public Image WaitingForUserStatusImage { get { return _waitingForUserStatusImage; } set { _waitingForUserStatusImage = value; } }

        public Image CanceledStatusImage { get { return _canceledStatusImage; } set { _canceledStatusImage = value; } }

        public Image FinishedStatusImage { get { return _finishedStatusImage; } set { _finishedStatusImage = value; } }

        public Image ToBeDeletedImage { get { return _toBeDeletedStatusImage; } set { _toBeDeletedStatusImage = value; } }

        public Image ErrorStatusImage { get { return _errorStatusImage; } set { _errorStatusImage = value; } }

        public Image PreprocessingStatusImage { get { return _preprocessingStatusImage; } set { _preprocessingStatusImage = value; } }

        /// <summary>
        /// Returned by CellContextMenuStripNeeded for a sub-item row when only one job is selected.
        /// </summary>
        public ContextMenuStrip ItemContextMenu
        {
            get
            {
                return _itemContextMenu;
            }
            set
            {
                _itemContextMenu = value;
            }
        }

        /// <summary>
        /// Returned for header and user-message rows, and for any row while more than one job is
        /// selected.
        /// </summary>
        public ContextMenuStrip JobContextMenu
        {
            get
            {
                return _jobContextMenu;
            }
            set
            {
                _jobContextMenu = value;
            }
        }

        /// <summary>
        /// The grid-wide menu. Per-cell menus come from CellContextMenuStripNeeded.
        /// </summary>
        public ContextMenuStrip JobGridContextMenu
        {
            get
            {
                return this.ContextMenuStrip;
            }
            set
            {
                this.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Returned when the right-clicked row index is -1, which is the column header row.
        /// </summary>
        public ContextMenuStrip ColumnHeadersContextMenu
        {
            get
            {
                return _columnHeadersContexMenu;
            }
            set
            {
                _columnHeadersContexMenu = value;
            }
        }

        /// <summary>
        /// Read from _jobList on each access. Selection lives in the JobList, not in
        /// DataGridView.SelectedRows.
        /// </summary>
        public List<Guid> SelectedJobs { get { return _jobList.GetSelectedJobs(); } }
        public List<Guid> SelectedSubitems { get { return _jobList.GetSelectedSubitems(); } }

        #endregion

        #region Constructors
        /// <summary>
        /// Field initialisers run before the constructor body, so these icons exist before Init.
        /// </summary>
        private Image _collapseIcon = Resources.collapse;
        private Image _expandIcon = Resources.expand;
        private Bitmap _importJobTypeIcon = Resources.import_job_type_icon;
        private Bitmap _exportJobTypeIcon = Resources.export_job_type_icon;
        /// <summary>
        /// InitGridDefaults sets appearance, and Init creates _jobList and the image dictionaries.
        /// InitStatusImages adds nothing at this point because _listSource is still null. The call
        /// pays off only once ListSource is assigned, which calls it again.
        /// </summary>
        public JobGridView()
        {
            InitGridDefaults();
            Init();
            InitStatusImages();
        }

        #endregion

        #region Methods

        void Init()
        {
            _jobList = new JobList();
            _columnHeaderToPropNameMap = new Dictionary<string, string>();
            // With UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer, each frame is drawn
            // once, in WM_PAINT, to an off-screen buffer. This matters because almost every
            // handler here ends with Invalidate.
            this.SetStyle(ControlStyles.UserPaint
                            | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
                                         | ControlStyles.OptimizedDoubleBuffer, true);
            this.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.JobGridView_CellMouseEnter);
            this.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.JobGridView_CellMouseLeave);
            this.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.JobGridView_CellMouseClick);
            this.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.JobGridView_CellMouseDoubleClick);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.JobGridView_PreviewKeyDown);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.JobGridView_Scroll);
            this.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.JobGridView_CellValueNeeded);
            this.SelectionChanged += new System.EventHandler(this.JobGridView_SelectionChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.JobGridView_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.JobGridView_KeyUp);
            this.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(this.JobGridView_CellContextMenuStripNeeded);
            this.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(this.JobGridView_ColumnDisplayIndexChanged);

            this.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(this.JobGridView_CellContextMenuStripNeeded);

            // The grid holds no cell values; it asks for each one through CellValueNeeded when
            // painting.
            this.VirtualMode = true;
            _templateRow = new JobGridViewTemplateRow();
            this.RowTemplate = _templateRow;
            _statusImages = new Dictionary<int, Image>();
            _proofControlledJobStatusImages = new Dictionary<int, Image>();
            _statusImagesOverriden = false;
            _statusColumnHeaderText = null;           
        }

        /// <summary>
        /// Disposes grid rows first, then the template row, then the four icon images, before the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeGridRows();

                if(_templateRow != null)
                    _templateRow.Dispose();

                _collapseIcon.Dispose();
                _expandIcon.Dispose();
                _importJobTypeIcon.Dispose();
                _exportJobTypeIcon.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Collects every row object the grid may hold, clears Rows, then disposes them all.
        /// </summary>
        void DisposeGridRows()
        {
            // get the rows used by the control:
            List<DataGridViewRow> allRows = new List<DataGridViewRow>();

            // SharedRow is read before the Rows indexer, which unshares the row and returns a new
            // instance. When the two differ, the old shared instance is kept as well so it gets
            // disposed.
            for (int rowIndex = Rows.GetFirstRow(DataGridViewElementStates.Displayed);
                rowIndex != -1; rowIndex = Rows.GetNextRow(rowIndex, DataGridViewElementStates.Displayed))
            {
                DataGridViewRow currentRow = Rows.SharedRow(rowIndex);
                DataGridViewRow templateRow = Rows[rowIndex];
                // dispose the previous shared rows:
                if (!object.ReferenceEquals(currentRow, templateRow))
                    allRows.Add(currentRow);
            }

            // Sized for the collected shared rows plus every row. The rows are copied out before
            // Rows.Clear, so they are still reachable to dispose after the grid drops them.
            DataGridViewRow[] rowsArray = new DataGridViewRow[allRows.Count + Rows.Count];
            allRows.CopyTo(rowsArray, 0);
            Rows.CopyTo(rowsArray, allRows.Count);
            Rows.Clear();
            //dispose the template row, done when dispose the ctrl

            foreach (DataGridViewRow row in rowsArray)
                row.Dispose();
        }

        /// <summary>
        /// A double-click on the header row auto-sizes that column. Any double-click outside the
        /// collapse/expand hit area raises JobDoubleClicked for the item under the cursor, provided
        /// GetItemByIndex returns one.
        /// </summary>
        void JobGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {           
            if (e.RowIndex < 0)
            {               
                AutoResizeColumn(e.ColumnIndex);
            }
            // The hit test checks only cell-relative coordinates. A double-click inside the
            // top-left 12x15 pixel area of any cell raises no event.
            if (!ColapseExpandHitTest(e.X, e.Y))
            {
                IJobItem item = _jobList.GetItemByIndex(e.RowIndex);
                // trigger the DoubleClick event with the appropriate job or subitem.
                if (item != null)
                {
                    JobSelectedEventArgs eventArgs = GetEventArgs(item);

                    if (JobDoubleClicked != null)
                        JobDoubleClicked(this, eventArgs);
                }
            }
        }

        /// <summary>
        /// JobId is always the parent job's ID. IsItemSelected and ItemId are filled only for
        /// sub-items, so header and message rows keep their defaults.
        /// </summary>
        JobSelectedEventArgs GetEventArgs(IJobItem item)
        {
            JobSelectedEventArgs eventArgs = new JobSelectedEventArgs();

            eventArgs.JobId = item.ParentJob.ID;
            if (item.ItemType == JobItemType.SubItem)
            {
                eventArgs.IsItemSelected = true;
                eventArgs.ItemId = item.ItemID;
            }

            return eventArgs;
        }

        /// <summary>
        /// Row -1 is the column header row and gets its own menu. A data row whose job is not yet
        /// selected is first made the only selection, so the menu always acts on what is shown as
        /// selected.
        /// </summary>
        void JobGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = _columnHeadersContexMenu;
                return;
            }

            IJobItem currentItem = _jobList.GetItemByIndex(e.RowIndex);

            // the selection should have been set on mouse up, but you can right-click now, without selecting
            if (currentItem != null)
            {
                if (!currentItem.ParentJob.Selected)
                {
                    IJobItem newCurrentItem;
                    // Clears every other selection and selects the clicked item and its job. The
                    // out value is not used here.
                    ProcessSingleSelection(currentItem, out newCurrentItem);

                    // update the gui selection
                    int newCurrentIndex = _jobList.GetIndexForItem(currentItem.ItemID);
                    this.SetCurrentCell(newCurrentIndex);
                    this.SynchronizeSelectedRows();
                    this.Invalidate();
                    RaiseJobSelectionChanged();
                }

                // set the context menu type
                if (currentItem.ParentJob.Selected)
                {
                    int selectedCount = SelectedJobs.Count;
                    // Example: right-clicking a sub-item while 3 jobs are selected gives the job
                    // menu. With 1 job selected it gives the item menu. If the job is still not
                    // selected, e.ContextMenuStrip keeps the value it arrived with.
                    if (currentItem.ItemType == JobItemType.Header || currentItem.ItemType == JobItemType.UserMessage || selectedCount > 1)
                    {
                        e.ContextMenuStrip = _jobContextMenu;
                    }
                    else if (currentItem.ItemType == JobItemType.SubItem)
                    {
                        e.ContextMenuStrip = _itemContextMenu;
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Left on a sub-item first moves selection to its job's header. The collapse itself
        /// happens later, in KeyUp.
        /// </summary>
        void JobGridView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (_jobList.ItemCount == 0)
                return;

            IJobItem selectedJob = GetSelectedJobItem();

            if (e.KeyCode == Keys.Left && selectedJob != null && selectedJob.ItemType == JobItemType.SubItem)
            {
                SelectCurrentJobHeaderItem();
            }
        }

        /// <summary>
        /// Marks the header selected and every other item of the same job unselected. It does not
        /// move the current cell. It reads GetSelectedJobItem again, so it depends on the caller
        /// having seen a non-null item.
        /// </summary>
        void SelectCurrentJobHeaderItem()
        {
            IJobItem selectedJob = GetSelectedJobItem();
            selectedJob.Selected = false;

            for (int i = 0; i < selectedJob.ParentJob.JobItems.Count; i++)
            {
                if (selectedJob.ParentJob.JobItems[i].ItemType == JobItemType.Header)
                {
                    selectedJob.ParentJob.JobItems[i].Selected = true;                    
                }
                else
                {
                    selectedJob.ParentJob.JobItems[i].Selected = false;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Treats JobItems[0] as the job's header. Returns that header and moves the current cell
        /// to its row.
        /// </summary>
        IJobItem GetCurrentJob(IJobItem currentItem)
        {
            currentItem = currentItem.ParentJob.JobItems[0]; // get header
            int newCurrentIndex = _jobList.GetIndexForItem(currentItem.ParentJob.JobItems[0].ItemID);
            SetCurrentCell(newCurrentIndex);
            return currentItem;
        }

        /// <summary>
        /// If the header has a previous row, jumps to the header of that row's job and moves the
        /// current cell there. At the first job it returns the input unchanged.
        /// </summary>
        IJobItem GetPreviousJob(IJobItem currentSelectedItem)
        {
            if (currentSelectedItem.ParentJob.JobItems[0].PrevItem != null)
            {
                currentSelectedItem = currentSelectedItem.ParentJob.JobItems[0].PrevItem.ParentJob.JobItems[0];
                int newCurrentIndex = _jobList.GetIndexForItem(currentSelectedItem.ParentJob.JobItems[0].ItemID);
                SetCurrentCell(newCurrentIndex);
            }
            return currentSelectedItem;
        }

        /// <summary>
        /// Finds the row after this job's last row. For a collapsed job that is the row after the
        /// header; otherwise it is the row after the last entry of JobItems. Example: job A
        /// expanded with 3 items, so the result is NextItem of A's third item, which is the next
        /// job's first row. The current cell goes to that job's header row.
        /// </summary>
        IJobItem GetNextJob(IJobItem currentSelectedItem)
        {
            if (currentSelectedItem.ParentJob.Collapsed)
            {
                if (currentSelectedItem.ParentJob.JobItems[0].NextItem != null)
                {
                    currentSelectedItem = currentSelectedItem.ParentJob.JobItems[0].NextItem;
                    int newCurrentIndex = _jobList.GetIndexForItem(currentSelectedItem.ParentJob.JobItems[0].ItemID);
                    SetCurrentCell(newCurrentIndex);
                }
            }
            else
            {
                if (currentSelectedItem.ParentJob.JobItems[currentSelectedItem.ParentJob.JobItems.Count - 1].NextItem != null)
                {
                    currentSelectedItem = currentSelectedItem.ParentJob.JobItems[currentSelectedItem.ParentJob.JobItems.Count - 1].NextItem;
                    int newCurrentIndex = _jobList.GetIndexForItem(currentSelectedItem.ParentJob.JobItems[0].ItemID);
                    SetCurrentCell(newCurrentIndex);
                }
            }
            return currentSelectedItem;
        }

        /// <summary>
        /// Does nothing without a list source, or after StatusImages was assigned. Several statuses
        /// borrow icons: PreprocessingHotfolders, Shipping and RipQueued use Processing's; Queued
        /// uses WaitingForNesting's; ShippingQuarantined and Imported use Finished's.
        /// </summary>
        void InitStatusImages()
        {
            if (_listSource != null && !_statusImagesOverriden)
            {
                _statusImages[(int)JobStatus.Canceled] = _listSource.GetStatusIcon((int)JobStatus.Canceled);
                _statusImages[(int)JobStatus.Ready] = _listSource.GetStatusIcon((int)JobStatus.Ready);
                _statusImages[(int)JobStatus.Error] = _listSource.GetStatusIcon((int)JobStatus.Error);
                _statusImages[(int)JobStatus.Hold] = _listSource.GetStatusIcon((int)JobStatus.Hold);
                _statusImages[(int)JobStatus.HoldForConfig] = _listSource.GetStatusIcon((int)JobStatus.HoldForConfig);
                _statusImages[(int)JobStatus.Processing] = _listSource.GetStatusIcon((int)JobStatus.Processing);
                _statusImages[(int)JobStatus.PreprocessingHotfolders] = _listSource.GetStatusIcon((int)JobStatus.Processing);
                _statusImages[(int)JobStatus.Shipping] = _listSource.GetStatusIcon((int)JobStatus.Processing);
                _statusImages[(int)JobStatus.RipQueued] = _listSource.GetStatusIcon((int)JobStatus.Processing);
                _statusImages[(int)JobStatus.Queued] = _listSource.GetStatusIcon((int)JobStatus.WaitingForNesting);
                _statusImages[(int)JobStatus.WaitingForNesting] = _listSource.GetStatusIcon((int)JobStatus.WaitingForNesting);
                _statusImages[(int)JobStatus.Finished] = _listSource.GetStatusIcon((int)JobStatus.Finished);
                _statusImages[(int)JobStatus.ShippingQuarantined] = _listSource.GetStatusIcon((int)JobStatus.Finished);
                _statusImages[(int)JobStatus.Imported] = _listSource.GetStatusIcon((int)JobStatus.Finished);
                _statusImages[(int)JobStatus.WaitingForUser] = _listSource.GetStatusIcon((int)JobStatus.WaitingForUser);
                _statusImages[(int)JobStatus.Preprocessing] = _listSource.GetStatusIcon((int)JobStatus.Preprocessing);
                _statusImages[(int)JobStatus.InRip] = _listSource.GetStatusIcon((int)JobStatus.InRip);
                _statusImages[(int)JobStatus.ImagesDeleted] = _listSource.GetStatusIcon((int)JobStatus.ImagesDeleted);
                _statusImages[(int)JobStatus.MissingPlugin] = _listSource.GetStatusIcon((int)JobStatus.MissingPlugin);
                _statusImages[(int)JobStatus.ReadyWithErrors] = _listSource.GetStatusIcon((int)JobStatus.ReadyWithErrors);
                _statusImages[(int)JobStatus.ReadyWithWarnings] = _listSource.GetStatusIcon((int)JobStatus.ReadyWithWarnings);
                _statusImages[(int)JobStatus.ProcessingWarningsOrErrors] = _listSource.GetStatusIcon((int)JobStatus.ProcessingWarningsOrErrors);

                // The single-status image fields get the same icons through a second GetStatusIcon
                // call for each status.
                _canceledStatusImage = _listSource.GetStatusIcon((int)JobStatus.Canceled);
                _readyStatusImage = _listSource.GetStatusIcon((int)JobStatus.Ready);
                _errorStatusImage = _listSource.GetStatusIcon((int)JobStatus.Error);
                _holdStatusImage = _listSource.GetStatusIcon((int)JobStatus.Hold);
                _holdForConfigStatusImage = _listSource.GetStatusIcon((int)JobStatus.HoldForConfig);
                _processingStatusImage = _listSource.GetStatusIcon((int)JobStatus.Processing);
                _waitingForNestingStatusImage = _listSource.GetStatusIcon((int)JobStatus.WaitingForNesting);
                _finishedStatusImage = _listSource.GetStatusIcon((int)JobStatus.Finished);
                _inHistoryImagesDeletedStatusImage = _listSource.GetStatusIcon((int)JobStatus.ImagesDeleted);
                _waitingForUserStatusImage = _listSource.GetStatusIcon((int)JobStatus.WaitingForUser);
                _preprocessingStatusImage = _listSource.GetStatusIcon((int)JobStatus.Preprocessing);
                _inRipStatusImage = _listSource.GetStatusIcon((int)JobStatus.InRip);

                // Proof-controlled icons come from embedded resources, not from the list source.
                // ProofFailedWithCustomConstraints and ProofFailedLogicalCondition share one icon.
                _proofControlledJobStatusImages[(int)ProofControlledJobStatus.ProofPassed] = Resources.ProofControlledJobPassed_Icon_18x18;
                _proofControlledJobStatusImages[(int)ProofControlledJobStatus.ProofFailed] = Resources.ProofControlledJobFailed_Icon_18x18;
                _proofControlledJobStatusImages[(int)ProofControlledJobStatus.ProofFailedWithCustomConstraints] = Resources.ProofControlledJobFailedWrongConstraints_Icon_18x18;
                _proofControlledJobStatusImages[(int)ProofControlledJobStatus.ProofFailedLogicalCondition] = Resources.ProofControlledJobFailedWrongConstraints_Icon_18x18;
            }
        }

        /// <summary>
        /// Column 0 must stay first. The reset is deferred to MouseUp, after the drag ends. Setting
        /// DisplayIndex back to 0 fires this event again with DisplayIndex 0, so no second handler
        /// is added.
        /// </summary>
        void JobGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // if the user is trying to move the Status column (index == 0, hidden to the user), then revert it back
            // after the mouse is released. The Status column must stay in the first position
            if (e.Column.Index == 0 && e.Column.DisplayIndex != 0)
            {
                MouseEventHandler handler = null;

                // The handler variable is declared before it is assigned, so the delegate can
                // unsubscribe itself and run only once.
                handler = delegate(object sender1, MouseEventArgs mouseEventArgs)
                {
                    this.Columns[0].DisplayIndex = 0;
                    this.MouseUp -= handler;
                };

                this.MouseUp += handler;
            }
        }

        //called when the mouse is click on the status-icon, the expand / colapse icon
        void JobGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //if clicked on one of the cells
            if (e.RowIndex >= 0)
            {
                // Left clicks on data rows go to the collapse/expand logic, which also updates
                // selection for header rows.
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    ProcessCollapseExpandIconClick(e.RowIndex, e.ColumnIndex, e.X, e.Y);
                }
            }

            //if clicked on the header cells
            else
            {
                cellMouseClickArgs = e;

                if (e.RowIndex < 0 && e.ColumnIndex >= 0)
                {
                    // Sort toggle: Ascending becomes Descending, Descending becomes Ascending, and
                    // None falls to the default Descending. The first click on an unsorted column
                    // therefore sorts descending.
                    SortOrder newSortDirection = SortOrder.Descending;
                    switch (this.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection)
                    {
                        case SortOrder.Ascending:
                            newSortDirection = SortOrder.Descending;
                            break;
                        case SortOrder.Descending:
                            newSortDirection = SortOrder.Ascending;
                            break;
                    }
                    DoSort(e.ColumnIndex, newSortDirection);

                    if (Sorted != null)
                        Sorted(this, new EventArgs());

                    // Sorting moves rows. With one selected job the current cell follows
                    // _lastClickedItem to its new row and selection is worked out again. With more
                    // than one selected job, every job is deselected.
                    if (_jobList.SelectedJobsCount == 1 & _lastClickedItem != null)
                    {
                        int newCurrentIndex = _jobList.GetIndexForItem(_lastClickedItem.ItemID);
                        SetCurrentCell(newCurrentIndex);
                        this.OnSelectionChanged();
                    }
                    if (_jobList.SelectedJobsCount > 1)
                    {
                        // if a header is clicked - deselect all jobs
                        DeselectAllJobs();
                        _lastClickedItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// The hit area is x from 0 to 11 and y from 2 to 16, relative to the cell. Example: (5,10)
        /// hits, while (12,10) and (5,1) miss.
        /// </summary>
        private bool ColapseExpandHitTest(int x, int y)
        {
            if (x >= 0 && x < 12 && y > 1 && y < 17)
                return true;

            return false;
        }

        /// <summary>
        /// Clearing the flags here limits them to SelectionChanged events fired while the key is
        /// held. Home/End and Left/Right act on release.
        /// </summary>
        void JobGridView_KeyUp(object sender, KeyEventArgs e)
        {
            _keyDownPressed = false;
            _keyUpPressed = false;
            _keyAPressed = false;

            if (e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
            {
                OnHomeOrEndPressed(e);
            }
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                OnCollapseOrExpand(e);
            }
        }

        /// <summary>
        /// A is recorded independently, while Up and Down exclude each other within one event.
        /// </summary>
        void JobGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A)
            {
                _keyAPressed = true;
            }
            if (e.KeyCode == Keys.Up)
            {
                _keyUpPressed = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                _keyDownPressed = true;
            }
        }

        /// <summary>
        /// Makes RowCount equal the JobList's item count. When rows shrink, it also disposes the
        /// row objects that fall off the end, except shared rows that still back a surviving row.
        /// </summary>
        void SyncRowCount()
        {
            int rowCount = _jobList.ItemCount;
            // Growing or equal counts only set RowCount. The disposal bookkeeping is needed only
            // when rows are removed.
            if (rowCount < this.RowCount)
            {
                Dictionary<DataGridViewRow, bool> allRows = new Dictionary<DataGridViewRow, bool>(this.RowCount - rowCount);
                // Walks displayed rows from the bottom down to the new count. Reading SharedRow
                // before the indexer catches shared instances that the indexer has just replaced
                // with unshared copies.
                for (int rowIndex = Rows.GetLastRow(DataGridViewElementStates.Displayed);
                    rowIndex != -1 && rowIndex >= rowCount; rowIndex = Rows.GetPreviousRow(rowIndex, DataGridViewElementStates.Displayed))
                {
                    DataGridViewRow currentRow = Rows.SharedRow(rowIndex);
                    DataGridViewRow templateRow = Rows[rowIndex];
                    if (!object.ReferenceEquals(currentRow, templateRow))
                        allRows[currentRow] = (currentRow.Index == -1);
                }
                // Also collects the current instance at every index that will be removed, whether
                // displayed or not.
                for (int i = rowCount; i < this.RowCount; i++)
                {
                    DataGridViewRow currentRow = Rows.SharedRow(i);
                    allRows[currentRow] = (currentRow.Index == -1);
                }
                // Rows are disposed only after RowCount is lowered, so the grid no longer holds
                // the removed ones.
                this.RowCount = rowCount;
                foreach (KeyValuePair<DataGridViewRow, bool> row in allRows)
                {
                    DataGridViewRow dataGridViewRow = row.Key;
                    // A shared row is disposed only if no remaining index still returns it from
                    // SharedRow. This is a linear scan over the surviving rows for each candidate.
                    if (row.Value)
                    {
                        for (int i = 0; i < this.RowCount; i++)
                        {
                            if (object.ReferenceEquals(this.Rows.SharedRow(i), dataGridViewRow))
                            {
                                dataGridViewRow = null;
                                break;
                            }
                        }
                    }
                    if (dataGridViewRow != null)
                        dataGridViewRow.Dispose();
                }
            }
            else
                this.RowCount = rowCount;
        }

        /// <summary>
        /// Left collapses and Right expands every selected job. The SelectionChanged handler is
        /// detached during SyncRowCount, so a current-cell move caused by removing rows doesn't run
        /// selection logic. Afterwards the current cell goes back to the previously selected item
        /// when its new index is inside the row range.
        /// </summary>
        void OnCollapseOrExpand(KeyEventArgs e)
        {
            List<Guid> selectedJobs = _jobList.GetSelectedJobs();
            if (selectedJobs.Count > 0)
            {
                IJobItem currentSelectedItem = GetSelectedJobItem();
                if (e.KeyCode == Keys.Left)
                {
                    _jobList.ColapseJobs(selectedJobs);
                }
                else
                {
                    _jobList.ExpandJobs(selectedJobs);
                }
                this.SelectionChanged -= new EventHandler(this.JobGridView_SelectionChanged);
                SyncRowCount();
                this.SelectionChanged += new EventHandler(this.JobGridView_SelectionChanged);
                if (JobCollapsedExpandedStateChanged != null)
                {
                    JobCollapsedExpandedStateChanged(this, new EventArgs());
                }
                if (currentSelectedItem != null)
                {
                    int rowIndex = _jobList.GetIndexForItem(currentSelectedItem.ItemID);
                    if (rowIndex >= 0 && rowIndex < this.RowCount)
                        SetCurrentCell(rowIndex);
                }
                this.Invalidate();
            }

        }

        /// <summary>
        /// Occurs when home/end button of a keyboard is pressed.
        /// moves scroll to up/bottom
        /// </summary>
        /// <param name="e"></param>
        void OnHomeOrEndPressed(KeyEventArgs e)
        {
            // Scrolls horizontally back to the first column before moving vertically.
            this.FirstDisplayedScrollingColumnIndex = 0;

            // Modifiers are read before the selection is cleared. Plain Home/End then select the
            // first or last job, and Shift+Home/End build a range from the anchor.
            Keys currentModifierKeys = Control.ModifierKeys;
            DeselectAllJobs();

            if (e.KeyCode == Keys.Home && this.Rows.Count > 0)
            {
                this.FirstDisplayedScrollingRowIndex = 0;
                this.SetCurrentCell(0);
                _focusedItem = _jobList.GetItemByIndex(0);
                if (currentModifierKeys == Keys.Shift)
                {
                    ProcessShiftHomeEndSelection();
                }
                else
                {
                    _jobList.SelectFirstJobInList();
                    _lastClickedItem = _focusedItem;                    
                }                
            }

            if (e.KeyCode == Keys.End && this.Rows.Count > 0)
            {
                // End goes to the header of the last row's job, not to the last row. Example: a
                // last job expanded over rows 40-43 puts header row 40 at the top and makes it
                // current.
                IJobItem item = _jobList.GetItemByIndex(this.Rows.Count - 1);
                item = item.ParentJob.JobItems[0];//gets the header
                int index = _jobList.GetIndexForItem(item.ItemID);
                this.FirstDisplayedScrollingRowIndex = index;
                this.SetCurrentCell(index);
                _focusedItem = _jobList.GetItemByIndex(index);

                if (currentModifierKeys == Keys.Shift)
                {
                    ProcessShiftHomeEndSelection();
                }
                else
                {
                    _jobList.SelectLastJobInList();
                    _lastClickedItem = _focusedItem;
                }                
            }
            this.Invalidate();
            RaiseJobSelectionChanged();
        }

        /// <summary>
        /// Passes (anchor index - focus index, anchor index) to SelectJobRange. Example: anchor 12
        /// and Home focus 0 give (12, 12); End focus 40 gives (-28, 12). Without an anchor or a
        /// focus nothing is selected.
        /// </summary>
        void ProcessShiftHomeEndSelection()
        {
            if (_lastClickedItem == null || _focusedItem == null)
            {
                return;
            }
            int newFocusedItemIndex = _jobList.GetIndexForItem(_focusedItem.ItemID);
            int lastSelectedItemIndex = _jobList.GetIndexForItem(_lastClickedItem.ItemID);
            _jobList.SelectJobRange(lastSelectedItemIndex - newFocusedItemIndex, lastSelectedItemIndex);
        }

        /// <summary>
        /// Setting ColumnCount to 1 drops any existing columns. The status column is fixed at 70
        /// pixels and cannot be resized.
        /// </summary>
        public void AddFirstColumn()
        {
            this.ColumnCount = 1;
            this.Columns[0].Resizable = DataGridViewTriState.False;
            this.Columns[0].Width = 70;

            if (string.IsNullOrEmpty(_statusColumnHeaderText))
            {
                // Needs _stringResourceManager when no header text was supplied.
                this.Columns[0].HeaderText = _stringResourceManager.GetString("JobListView_" + this._persitanceID + "_Status");
            }
            else
            {
                this.Columns[0].HeaderText = _statusColumnHeaderText;
            }

            this.Columns[0].MinimumWidth = 70;
            this.Columns[0].DisplayIndex = 0;
        }

        void JobGridView_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Returns the item on the current cell's row, or null when there is no current cell or the
        /// row is out of range.
        /// </summary>
        IJobItem GetSelectedJobItem()
        {
            // keep a single row selected
            if (this.CurrentCellAddress.X == -1
                || this.CurrentCellAddress.Y < 0
                || this.CurrentCellAddress.Y >= this.Rows.Count)
            {
                return null;
            }

            return _jobList.GetItemByIndex(this.CurrentCellAddress.Y);
        }

        void OnSelectionChanged()
        {
            if (_jobDeletionInProgress)
                return;

            // No current row means no selection change and no JobSelectionChanged.
            IJobItem currentItem = GetSelectedJobItem();
            if (currentItem == null)
            {
                return;
            }
            IJobItem newCurrentItem = null;
            Keys currentModifierKeys = Control.ModifierKeys;
            // ModifierKeys is compared with ==, so Ctrl+Shift matches neither branch and falls
            // through to single selection.
            if (currentModifierKeys == Keys.Shift)
            {
                ProcessShiftKeySelection(currentItem, out newCurrentItem);
            }
            else if (currentModifierKeys == Keys.Control)
            {
                // Control with A held leaves job selection unchanged here.
                if (!_keyAPressed)
                {
                    ProcessControlKeySelection(currentItem, out newCurrentItem);
                }
            }
            else
            {
                ProcessSingleSelection(currentItem, out newCurrentItem);
            }
            // After the selection is decided, scrolls so that the job of the new current item is
            // in view.
            SetItemsVisiblity(newCurrentItem);

            this.Invalidate();
            // run the SelectionChanged event, after all operations are done.
            RaiseJobSelectionChanged();
        }

        /// <summary>
        /// Raises JobSelectionChanged only when a subscriber is attached.
        /// </summary>
        void RaiseJobSelectionChanged()
        {
            if (JobSelectionChanged != null)
                JobSelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Scrolls the whole job into view by moving the current cell to its far row, which makes
        /// the grid scroll, and then back. Example: first displayed row 10 and 20 displayed gives
        /// an end of 30; a last visible item at 32 sends the cell to 32, then back to the selected
        /// row. A header at or above row 10 does the same at the top.
        /// </summary>
        void SetItemsVisiblity(IJobItem currentItem)
        {
            if (currentItem != null)
            {
                int newCurrentItemIndex = _jobList.GetIndexForItem(currentItem.ItemID);
                int startingDisplayedOffset = this.FirstDisplayedScrollingRowIndex;
                // DisplayedRowCount(true) counts a partly shown bottom row too.
                int endingDisplayedOffset = startingDisplayedOffset + this.DisplayedRowCount(true);
                int lastVisibleItemOfJobIndex = _jobList.GetIndexForLastVisibleSubItemOfItemsJob(currentItem);
                int headerIndex = _jobList.GetIndexForHeaderOfItemsJob(currentItem);

                if (lastVisibleItemOfJobIndex >= endingDisplayedOffset)
                {
                    SetCurrentCell(lastVisibleItemOfJobIndex);
                    SetCurrentCell(newCurrentItemIndex);
                }
                if (headerIndex <= startingDisplayedOffset)
                {
                    SetCurrentCell(headerIndex);
                    SetCurrentCell(newCurrentItemIndex);
                }
            }
        }

        /// <summary>
        /// Clears the selection and selects a range from the anchor. When the current row is in the
        /// focused job, Shift+Down or Shift+Up moves the focus a whole job; otherwise the focus
        /// jumps to the clicked job's header. Example: anchor row 5 and focus header row 14 give
        /// SelectJobRange(9, 14).
        /// </summary>
        void ProcessShiftKeySelection(IJobItem currentItem, out IJobItem newCurrentItem)
        {
            newCurrentItem = null;
            _jobList.DeselectAllJobs();
            if (currentItem == null || _lastClickedItem == null)
                return;
            //gets the index of the currentItem;
            int currentSelectedItemIndex = _jobList.GetIndexForItem(currentItem.ItemID);

            //gets the index of the lasItemClicked;
            int lasItemClickedIndex = _jobList.GetIndexForItem(_lastClickedItem.ItemID);

            // The first shift move after a single or control selection starts from the anchor.
            if (_focusedItem == null)
            {
                _focusedItem = _lastClickedItem;
            }
            //checks if current item and previous item are in the same job - true we select all the items between index of last clicked item and current item
            if (currentItem.ParentJob.ID == _focusedItem.ParentJob.ID)
            {
                //KeyDownPressed and KeyUpPressed are used for the arrow shift+up and shift+down 
                if (_keyDownPressed)
                {
                    _focusedItem = GetNextJob(currentItem);
                }

                if (_keyUpPressed)
                {
                    _focusedItem = GetPreviousJob(currentItem);
                }
                currentSelectedItemIndex = _jobList.GetIndexForItem(_focusedItem.ItemID);
            }
            else
            {
                _focusedItem = GetCurrentJob(currentItem);
                currentSelectedItemIndex = _jobList.GetIndexForItem(_focusedItem.ItemID);

            }
            _jobList.SelectJobRange(currentSelectedItemIndex - lasItemClickedIndex, currentSelectedItemIndex);
            newCurrentItem = _focusedItem;
        }

        /// <summary>
        /// Ctrl+Up selects the first job in the list and Ctrl+Down the last. Ctrl+click toggles the
        /// clicked job's membership in the selection. In each case the clicked item becomes the new
        /// anchor.
        /// </summary>
        void ProcessControlKeySelection(IJobItem currentItem, out IJobItem newCurrentItem)
        {
            newCurrentItem = null;
            if (currentItem == null)
                return;
            if (_keyUpPressed)
            {
                _jobList.SelectFirstJobInList();
            }
            else if (_keyDownPressed)
            {
                _jobList.SelectLastJobInList();
            }
            else
            {
                // ctrl+click
                // remove from selection
                if (currentItem.ParentJob.Selected)
                {
                    _jobList.RemoveSingleJobFromSelection(currentItem.ParentJob.ID);
                }
                // add to sleection
                else
                {
                    _jobList.AddJobToSelection(currentItem.ParentJob.ID);
                }
            }
            _selectedWithCTRL = true;
            _lastClickedItem = currentItem;
            _focusedItem = null;//- will add it to the selection
            newCurrentItem = currentItem;
        }

        /// <summary>
        /// Header and sub-item rows select themselves and their job. Other row types, such as user
        /// messages, hand the selection to a neighbour instead: the next row when moving down,
        /// otherwise the previous row. The current cell moves there too, so arrow keys step over
        /// such rows.
        /// </summary>
        void ProcessSingleSelection(IJobItem currentItem, out IJobItem newCurrentItem)
        {
            int currentSelectedItemIndex = _jobList.GetIndexForItem(currentItem.ItemID);
            _jobList.DeselectAllJobs();
            if (currentItem.ItemType == JobItemType.SubItem || currentItem.ItemType == JobItemType.Header)
            {
                currentItem.ParentJob.Selected = true;
                currentItem.Selected = true;
            }
            else
            {
                // When there is no neighbour in that direction, the current row stays and only its
                // job is marked selected.
                if (_keyDownPressed)
                {
                    if (currentItem.NextItem != null)
                    {
                    currentItem.NextItem.Selected = true;
                    currentSelectedItemIndex = _jobList.GetIndexForItem(currentItem.NextItem.ItemID);
                    SetCurrentCell(currentSelectedItemIndex);
                    currentItem = currentItem.NextItem;
                    }
                }
                else
                {
                    if (currentItem.PrevItem != null)
                    {
                    currentItem.PrevItem.Selected = true;
                    currentSelectedItemIndex = _jobList.GetIndexForItem(currentItem.PrevItem.ItemID);
                    SetCurrentCell(currentSelectedItemIndex);
                    currentItem = currentItem.PrevItem;
                    }
                }
                currentItem.ParentJob.Selected = true;
            }

            _lastClickedItem = currentItem;
            _focusedItem = null;//- will add it to the selection
            newCurrentItem = currentItem;
        }

        /// <summary>
        /// Always uses column 0 and sets the anchor cell. The SelectionChanged handler is detached
        /// so this move from code doesn't re-enter OnSelectionChanged.
        /// </summary>
        private void SetCurrentCell(int index)
        {
            this.SelectionChanged -= new EventHandler(this.JobGridView_SelectionChanged);
            this.SetCurrentCellAddressCore(0, index, true, false, false);
            this.SelectionChanged += new EventHandler(this.JobGridView_SelectionChanged);
        }

        /// <summary>
        /// Sets the grid's Selected flag on each row in SelectedRows to match the JobList item on
        /// that row. The handler is detached so these changes raise no job selection logic.
        /// </summary>
        void SynchronizeSelectedRows()
        {
            this.SelectionChanged -= new EventHandler(this.JobGridView_SelectionChanged);
            // update the selected rows collection:
            for (int selectedIndex = 0; selectedIndex < this.SelectedRows.Count; selectedIndex++)
            {
                // if the item selected == false but it's in selectedRows 
                // then we have some debris from previous selection
                // otherwise we silently ignore this
                if (_jobList.GetItemByIndex(this.SelectedRows[selectedIndex].Index).Selected)
                {
                    this.SelectedRows[selectedIndex].Selected = true;
                }
                else
                {
                    this.SelectedRows[selectedIndex].Selected = false;
                }

            }
            this.SelectionChanged += new EventHandler(this.JobGridView_SelectionChanged);
        }

        /// <summary>
        /// Collapses or expands a job.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="Columnindex"></param>
        void ProcessCollapseExpandIconClick(int rowIndex, int columnIndex, int x, int y)
        {
            // Only header rows react. Collapse or expand happens only when the click is in the
            // first visible data column and inside the icon hit area.
            if (this.Columns.Count > columnIndex)
            {
                IJobItem item = _jobList.GetItemByIndex(rowIndex);

                if (item != null && item.ItemType == JobItemType.Header)
                {
                    bool shouldCollapseExpand = false;
                    int currentColumnIndex = this.Columns[columnIndex].DisplayIndex;
                    int firstVisibleColumnDisplayIndex = 0;

                    // Finds the smallest non-zero display index among visible columns, which is
                    // the first column shown after status. Example: visible display indexes 0, 3,
                    // 1 and 2 give 1. Zero doubles as "none found yet".
                    for (int i = 0; i < this.Columns.Count; i++)
                    {
                        if (Columns[i].DisplayIndex != 0
                            && Columns[i].Visible)
                        {
                            if (firstVisibleColumnDisplayIndex != 0)
                                firstVisibleColumnDisplayIndex = Math.Min(Columns[i].DisplayIndex, firstVisibleColumnDisplayIndex);
                            else
                                firstVisibleColumnDisplayIndex = Columns[i].DisplayIndex;
                        }
                    }
                    // if the user clicks on the first column show then check where he clicked
                    // to see if we expand / collapse a job
                    if (currentColumnIndex == firstVisibleColumnDisplayIndex)
                    {
                        shouldCollapseExpand = ColapseExpandHitTest(x, y);
                    }

                    // if decided to collapse or expand then do that. If not then just select the 
                    // item.
                    if (shouldCollapseExpand)
                    {
                        // collapse /expand logic
                        if (item.ParentJob.Collapsed)
                            _jobList.ExpandJob(item.ParentJob.ID);
                        else
                            _jobList.CollapseJob(item.ParentJob.ID);
                        // Row count is synced before selection logic runs, so indexes match the
                        // new layout.
                        SyncRowCount();
                        if (JobCollapsedExpandedStateChanged != null)
                        {
                            JobCollapsedExpandedStateChanged(this, new EventArgs());
                        }
                    }
                    if (!_selectedWithCTRL)
                    {
                        OnSelectionChanged();
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Column 0 receives the IJobItem itself. Other columns map header text to a property, read
        /// it from the item and show "---" for null. Columns whose header is not in the map get no
        /// value set.
        /// </summary>
        void JobGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            IJobItem item = _jobList.GetItemByIndex(e.RowIndex);
            if (item == null)
                return;
            bool firstDisplayIndexAndHeader = item.ItemType == JobItemType.Header && GetFirstVisibleColumnDisplayIndex() == this.Columns[e.ColumnIndex].DisplayIndex;
            if (e.ColumnIndex == 0) // the status column only has the item as value
            {
                e.Value = item;
            }
            else
            {
                string propertyName;
                if (_columnHeaderToPropNameMap.TryGetValue(this.Columns[e.ColumnIndex].HeaderText, out propertyName))
                {
                    // get the value from item
                    object propVal = item.GetPropertyValueByName(propertyName);
                    // Only a header row in the first visible data column gets seven leading
                    // spaces. Example: a null value on a header becomes seven spaces followed by
                    // "---".
                    if (firstDisplayIndexAndHeader) // add space only if it's the first column and if it's a header
                        e.Value = "       " + (propVal ?? "---");
                    else
                        e.Value = propVal ?? "---";
                }
            }
        }

        /// <summary>
        /// Starts at column 1, so the status column is skipped. Returns 0 when no other column is
        /// visible.
        /// </summary>
        private int GetFirstVisibleColumnDisplayIndex()
        {
            int minDisplayIndex = int.MaxValue;
            for (int i = 1; i < this.ColumnCount; i++)
            {
                if (this.Columns[i].Visible)
                {
                    int displayIndex = this.Columns[i].DisplayIndex;
                    if (displayIndex < minDisplayIndex)
                        minDisplayIndex = displayIndex;
                }
            }
            if (minDisplayIndex != int.MaxValue)
                return minDisplayIndex;
            return 0;
        }

        void JobGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling repaints the whole grid here.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                this.Invalidate();
        }

        /// <summary>
        /// Leaving any cell clears the hover flag of the whole job and repaints that job's rows on
        /// screen.
        /// </summary>
        void JobGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                IJobItem item = _jobList.GetItemByIndex(e.RowIndex);
                if (item != null)
                {
                    item.ParentJob.IsHovered = false;
                    RefreshJob(e.RowIndex, item);
                }
            }
        }

        /// <summary>
        /// Hover is tracked per job, so entering one row highlights every row of its job.
        /// </summary>
        void JobGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                IJobItem item = _jobList.GetItemByIndex(e.RowIndex);
                if (item != null)
                {
                    item.ParentJob.IsHovered = true;
                    RefreshJob(e.RowIndex, item);
                }
            }
        }

        /// <summary>
        /// Invalidates the given row, then walks the PrevItem and NextItem links while they belong
        /// to the same job and lie inside the displayed window. Example: first displayed row 10
        /// with 20 displayed gives window [10,30); for item 12 of a job spanning rows 8-15 it
        /// repaints 12, 11, 10, then 13, 14, 15. rowIndex must be the item's own row for the walk
        /// to line up.
        /// </summary>
        void RefreshJob(int rowIndex, IJobItem item)
        {
            IJob parent = item.ParentJob;

            int startingDisplayedOffset = this.FirstDisplayedScrollingRowIndex;
            int endingDisplayedOffset = startingDisplayedOffset + this.DisplayedRowCount(true);

            // if the rowindex is displayed then refresh it first
            if (rowIndex >= startingDisplayedOffset && rowIndex < endingDisplayedOffset)
                InvalidateRow(rowIndex);

            // go backwards until you reach a different parent job
            int currentRowIndex = rowIndex - 1;
            for (IJobItem prev = item.PrevItem;
                prev != null && prev.ParentJob == parent && currentRowIndex >= startingDisplayedOffset;
                prev = prev.PrevItem, currentRowIndex--)
            {
                if (currentRowIndex < endingDisplayedOffset)
                    InvalidateRow(currentRowIndex);
            }

            // go forwards until you reach a different parent job
            currentRowIndex = rowIndex + 1;
            for (IJobItem next = item.NextItem;
                next != null && next.ParentJob == parent && currentRowIndex < endingDisplayedOffset;
                next = next.NextItem, currentRowIndex++)
            {
                if (currentRowIndex >= startingDisplayedOffset)
                    InvalidateRow(currentRowIndex);
            }
        }

        /// <summary>
        /// White background and grid lines, no cell borders, no user-added or resizable rows, and
        /// columns the user can reorder. Cell backgrounds are transparent, including the selection
        /// background. Full-row selection.
        /// </summary>
        void InitGridDefaults()
        {
            this.BackgroundColor = Color.White;
            this.GridColor = Color.White;
            this.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.AllowUserToAddRows = false;
            this.AutoGenerateColumns = false;
            this.AllowUserToResizeRows = false;
            this.AllowUserToOrderColumns = true;
            this.RowHeadersVisible = false;

            this.DefaultCellStyle.BackColor = Color.Transparent;
            this.DefaultCellStyle.SelectionBackColor = Color.Transparent;
            this.DefaultCellStyle.SelectionForeColor = Color.Black;
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        /// <summary>
        /// Does nothing when there are no items, not even to the glyphs. Otherwise it puts the
        /// glyph only on this column and then sorts the JobList. The comparer is built with a
        /// (propertyName, sortOrder) constructor.
        /// </summary>
        private void DoSort(int columnIndex, SortOrder sortOrder)
        {
            if (_jobList.ItemCount > 0)
            {
                // don't forget the status column
                this.Columns[columnIndex].HeaderCell.SortGlyphDirection = sortOrder;
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (i != columnIndex)
                    {
                        this.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                }
              
                string propertyName = string.Empty;
                Type comparerType = null;

                if (columnIndex == 0)
                {
                    propertyName = "Status";
                    // The status column always sorts on "Status" with the status comparer,
                    // whatever its header text is.
                    comparerType = typeof(CP.JobGridView.JobStatusColumnComparer);
                }
                else
                {
                    JobGridColumnPropertyAtribute att = this.Columns[columnIndex].Tag as JobGridColumnPropertyAtribute;
                    if (att != null)
                    {
                        // For other columns the comparer type comes from the attribute stored in
                        // Tag. If Tag holds no attribute, propertyName stays empty and only the
                        // glyphs change.
                        propertyName = _columnHeaderToPropNameMap[this.Columns[columnIndex].HeaderText];
                        comparerType = att.ComparerType;
                    }
                }

                if (!string.IsNullOrEmpty(propertyName))
                {
                    // The `as` cast yields null if the comparer type does not implement this
                    // interface.
                    IJobComparer<KeyValuePair<Guid, IJob>> comparer = Activator.CreateInstance(comparerType, propertyName, sortOrder) as IJobComparer<KeyValuePair<Guid, IJob>>;
                    _jobList.Sort(comparer);
                    this.Invalidate();
                }
             }
        }
        #region Public methods

        /// <summary>
        /// From another thread the call is queued with BeginInvoke and returns at once. On the UI
        /// thread it skips job IDs already present, keeps the scroll position, adds the job, syncs
        /// rows, re-sorts, then puts the current cell back on the previously selected item.
        /// </summary>
        public void AddNewJob(IJob job)
        {
            //use invoke only if we are in another thread then the main thread
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AddNewJobDelegate(AddNewJob), new object[] { job });
            }
            else
            {
                if (JobAllreadyAdded(job.ID))
                    return;

                _firstDisplayedScrollingRowIndex = this.FirstDisplayedScrollingRowIndex;

                IJobItem currentSelectedItem = GetSelectedJobItem();
                _jobList.AddNewJob(job);
                SyncRowCount();
                // 0 is already the top, so only a non-zero position is written back.
                if (_firstDisplayedScrollingRowIndex > 0)
                    this.FirstDisplayedScrollingRowIndex = _firstDisplayedScrollingRowIndex;
                // The sort runs after the scroll is restored, so rows may reorder under the
                // restored position.
                SortJobsList();

                if (currentSelectedItem != null)
                {
                    int rowIndex = _jobList.GetIndexForItem(currentSelectedItem.ItemID);
                    if (rowIndex >= 0 && rowIndex < this.RowCount)
                        SetCurrentCell(rowIndex);
                }
            }
        }

        private delegate void AddNewJobDelegate(IJob job);

        public void AddJobRange(Dictionary<Guid, IJob> jobs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AddJobRangeDelegate(AddJobRange), new object[] { jobs });
            }
            else
            {
                // Adding, syncing rows and re-sorting all happen under the JobList lock.
                lock (_jobList)
                {
                    _jobList.AddJobRange(jobs);

                    SyncRowCount();
                    SortJobsList();
                }
            }
        }

        private delegate void AddJobRangeDelegate(Dictionary<Guid, IJob> jobs);

        /// <summary>
        /// Creates the status column, then one column per attributed property. Index 3 must exist,
        /// so the template needs at least three attributed properties.
        /// </summary>
        public void InitializeColumns(IJobItem itemTemplate)
        {
            AddFirstColumn();

            CreateColumnsFromIJobItem(itemTemplate);
            this.Columns[3].DefaultCellStyle.Padding = new Padding(0, 0, 15, 0);
        }

        /// <summary>
        /// Delete all jobs from joblist
        /// </summary>
        public void DeleteAllJobs()
        {
            // Unlike the other mutators this has no InvokeRequired check, so it has to run on the
            // UI thread.
            _jobList.DeleteAllJobs();
            SyncRowCount();
            this.Invalidate();
        }

        /// <summary>
        /// The deletion flag makes OnSelectionChanged ignore the SelectionChanged events fired
        /// while rows shrink. The anchor is dropped when its ItemID is in the list.
        /// JobSelectionChanged is raised once, at the end.
        /// </summary>
        public void DeleteJob(List<Guid> ids)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DeleteJobDelegate(DeleteJob), new object[] { ids });
            }
            else
            {
                this.SuspendLayout = true;
                _jobDeletionInProgress = true;

                _firstDisplayedScrollingRowIndex = this.FirstDisplayedScrollingRowIndex;

                if (_lastClickedItem != null && ids.Contains(_lastClickedItem.ItemID))
                {
                    _lastClickedItem = null;
                }

                _jobList.DeleteJob(ids);
                SyncRowCount();
                if (this.RowCount != 0)
                {
                    // Clamps the saved scroll position. Example: saved row 50 with 30 rows left
                    // makes row 29 the first displayed.
                    if (_firstDisplayedScrollingRowIndex >= this.RowCount)
                        this.FirstDisplayedScrollingRowIndex = this.RowCount - 1;
                    else
                        this.FirstDisplayedScrollingRowIndex = _firstDisplayedScrollingRowIndex;
                }

                this.SuspendLayout = false;
                this.Invalidate();

                _jobDeletionInProgress = false;
                RaiseJobSelectionChanged();
            }
        }

        private delegate void DeleteJobDelegate(List<Guid> ids);

        /// <summary>
        /// Expands all of the jobs in the view.
        /// </summary>
        public void ExpandAll()
        {
            if (this.InvokeRequired)
            {
                // The call is re-queued on the UI thread. Expanding changes the row count, hence
                // the sync.
                this.BeginInvoke(new UpdateAllJobsDelegate(ExpandAll));
            }
            else
            {
                _jobList.ExpandAll();
                SyncRowCount();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Collapses all of the jobs in the view.
        /// </summary>
        public void CollapseAll()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateAllJobsDelegate(CollapseAll));
            }
            else
            {
                // Neither ExpandAll nor CollapseAll raises JobCollapsedExpandedStateChanged.
                _jobList.CollapseAll();
                SyncRowCount();
                this.Invalidate();
            }
        }

        public void UpdateJob(Guid jobID)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateJobDelegate(UpdateJob), new object[] { jobID });
            }
            else
            {
                // Repaints the job's header row and the on-screen rows of the same job through
                // RefreshJob.
                IJob job = _jobList.GetJob(jobID);
                if (job != null)
                {
                    IJobItem item = job.JobItems[0]; //get header
                    if (item != null)
                    {
                        int rowIndex = _jobList.GetIndexForItem(item.ItemID);
                        RefreshJob(rowIndex, item);
                    }
                }
            }
        }
        private delegate void UpdateJobDelegate(Guid id);

        public void UpdateJobState(Guid jobID)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateJobDelegate(UpdateJobState), new object[] { jobID });
            }
            else
            {
                // Repaints the header row and the UserMessage rows right after it. It stops at the
                // first sub-item, at another job's row or at the end of the rows. Example: header
                // row 7, messages at 8 and 9, sub-item at 10 repaints rows 7-9.
                IJob job = _jobList.GetJob(jobID);
                if (job != null)
                {
                    IJobItem item = job.JobItems[0]; //get header

                    int rowIndex = _jobList.GetIndexForItem(item.ItemID);
                    while (item != null && item.ParentJob == job && (item.ItemType == JobItemType.Header || item.ItemType == JobItemType.UserMessage) && rowIndex < this.RowCount)
                    {
                        InvalidateRow(rowIndex);
                        item = item.NextItem;
                        rowIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the updated item 
        /// </summary>
        public void UpdateJobItem(IJobItem item)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateJobItemDelegate(UpdateJobItem), new object[] { item });
            }
            else
            {
                if (item != null)
                {
                    int rowIndex = _jobList.GetIndexForItem(item.ItemID);
                    // Items not currently shown as a row are skipped.
                    if (rowIndex >= 0 && rowIndex < RowCount)
                    {
                        InvalidateRow(rowIndex);
                    }
                }
            }
        }
        private delegate void UpdateJobItemDelegate(IJobItem item);

        public void UpdateAllJobs()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateAllJobsDelegate(UpdateAllJobs));
            }
            else
            {
                // The JobList is refreshed first, then rows are synced and the whole grid
                // repainted.
                _jobList.UpdateAllJobs();
                SyncRowCount();
                this.Invalidate();
            }
        }
        private delegate void UpdateAllJobsDelegate();

        /// <summary>
        /// Prefers the focus end of a shift range and falls back to the anchor. Returns Guid.Empty
        /// when neither exists or the item has no parent job. When the flag is true, the focus also
        /// becomes the new anchor.
        /// </summary>
        public Guid GetLastFocusedJob(bool shouldSetLastClickedItem)
        {
            if (_focusedItem == null)
            {
                if (_lastClickedItem == null || _lastClickedItem.ParentJob == null)
                {
                    return Guid.Empty;
                }
                return _lastClickedItem.ParentJob.ID;
            }
            else
            {
                if (shouldSetLastClickedItem)
                {
                    _lastClickedItem = _focusedItem;
                }
                if (_focusedItem.ParentJob == null)
                {
                    return Guid.Empty;
                }
                return _focusedItem.ParentJob.ID;
            }
        }

        public IJob GetJob(Guid jobID)
        {
            return _jobList.GetJob(jobID);
        }

        public bool JobAllreadyAdded(Guid jobID)
        {
            return _jobList.JobAdded(jobID);
        }

        /// <summary>
        /// Raises no JobSelectionChanged; callers that need it raise it themselves.
        /// </summary>
        public void DeselectAllJobs()
        {
            lock (_jobList)
            {
                _jobList.DeselectAllJobs();
                this.Invalidate();
            }
        }

        public void SelectAllJobs()
        {
            // Detached so the bulk change causes no per-row selection handling; the event is
            // raised once at the end.
            this.SelectionChanged -= new EventHandler(this.JobGridView_SelectionChanged);

            lock (_jobList)
            {
                _jobList.SelectAllJobs();
            }
            this.Invalidate();
            this.SelectionChanged += new EventHandler(this.JobGridView_SelectionChanged);
            // run the SelectionChanged event, after all operations are done.
            RaiseJobSelectionChanged();
        }

        /// <summary>
        /// A selected job is toggled off by clearing the whole selection, not just that job. An
        /// unselected job becomes the only selection.
        /// </summary>
        public void ToggleSelect(Guid id)
        {
            if (_jobList.IsJobSelected(id))
            {
                //if it is selected it should be toggled off - we deselect all the list
                DeselectAllJobs();
            }
            else
            {
                //if it is not selected it should be toggled on
                SelectSingleJob(id);
            }
        }

        /// <summary>
        /// Sets the glyph, then sorts through SortJobsList. Sorted is not raised, and nothing is
        /// sorted with fewer than two columns.
        /// </summary>
        public void SetSort(int columnIndex, SortOrder sortOrder)
        {
            for (int i = 0; i < this.Columns.Count; i++)
            {
                this.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            this.Columns[columnIndex].HeaderCell.SortGlyphDirection = sortOrder;

            SortJobsList();
        }

        public void SelectSingleJob(Guid jobId)
        {
            // Clears all jobs, then selects one. No selection event is raised.
            _jobList.DeselectAllJobs();

            _jobList.SelectSingleJob(jobId);

            this.Invalidate();
        }

        public void SetJobSelection(Guid jobId, bool selected)
        {
            if (selected)
            {
                // Adds or removes one job without touching the others, then repaints.
                _jobList.AddJobToSelection(jobId);
            }
            else
            {
                _jobList.RemoveSingleJobFromSelection(jobId);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Moves the scroll the the next page
        /// </summary>
        public void NavigateForward()
        {
            // Pages forward only when the last row index reaches past the current page. Example:
            // 100 rows, first row 60 and 20 shown gives 99 >= 80, so the view moves to 80; from
            // 80, 99 >= 100 fails and nothing moves.
            if (this.RowCount > 0 && this.Rows.Count - 1 >= FirstDisplayedScrollingRowIndex
                + this.DisplayedRowCount(true))
            {
                // move the scroll forward exactly the size of a page
                FirstDisplayedScrollingRowIndex = FirstDisplayedScrollingRowIndex + this.DisplayedRowCount(true);
            }
        }

        /// <summary>
        /// Moves the scroll the previous page.
        /// </summary>
        public void NavigateBackward()
        {
            int backwardDis = this.DisplayedRowCount(true);
            // Pages back when a full page fits above, otherwise jumps to the top. Example: first
            // row 25 with a page of 20 moves to 5; first row 20 moves to 0.
            if (this.RowCount > 0 && FirstDisplayedScrollingRowIndex - backwardDis > 0)
            {
                // move the scroll back exactly the size of a page
                FirstDisplayedScrollingRowIndex = FirstDisplayedScrollingRowIndex - this.DisplayedRowCount(true);
            }
            else if (this.RowCount > 0)
            {
                FirstDisplayedScrollingRowIndex = 0;
            }
        }

        /// <summary>
        /// returns true if the vertical scrollbar is visible
        /// </summary>
        /// <returns></returns>
        public bool VerticalScrollBarVisible()
        {
            return VerticalScrollBar.Visible;
        }


        #endregion

        #region Class overrides

        /// <summary>
        /// Resets horizontal scrolling to the first column, then runs the base handler inside a try
        /// that logs exceptions. With no columns the base handler is not called, so SizeChanged
        /// subscribers are not notified.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.ColumnCount > 0)
            {
                try
                {
                    this.FirstDisplayedScrollingColumnIndex = 0;
                    base.OnSizeChanged(e);
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                // Exceptions from the base mouse-move handling are swallowed.
                base.OnMouseMove(e);
            }
            catch
            {

            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Re-applies the sort of each column that carries a glyph. DoSort clears every other
        /// glyph, so in practice the first such column decides the order.
        /// </summary>
        public void SortJobsList()
        {
            if (this.Columns.Count < 2)
            {
                return;
            }
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (this.Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    DoSort(i, this.Columns[i].HeaderCell.SortGlyphDirection);
                }
            }
        }

        internal void SortJobsListPriorityColumn()
        {
            if (this.Columns.Count < 2)
            {
                return;
            }
            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Matches only when the header text is exactly "Priority". Headers usually come
                // from resources, so localized text won't match.
                if (this.Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None && this.Columns[i].HeaderText == "Priority")
                {
                    DoSort(i, this.Columns[i].HeaderCell.SortGlyphDirection);
                }
            }
        }

        internal void SortJobsListStatusColumn()
        {
            if (this.Columns.Count < 2)
            {
                return;
            }
            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Same as above, for a header whose text is exactly "Status".
                if (this.Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None && this.Columns[i].HeaderText == "Status")
                {
                    DoSort(i, this.Columns[i].HeaderCell.SortGlyphDirection);
                }
            }
        }

        /// <summary>
        /// Makes two passes over the properties from ReflectionCache. The first adds one column per
        /// attributed property, and the second sets up those columns in the same order. Column
        /// index follows property order, while display order comes from each attribute.
        /// </summary>
        void CreateColumnsFromIJobItem(IJobItem itemTemplate)
        {
            if (string.IsNullOrEmpty(this._persitanceID))
                throw new Exception("JobGridCtrl PersitanceID is null or empty. You must set this property to unique value.");

            _columnHeaderToPropNameMap.Clear();
            PropertyInfo[] props = ReflectionCache.GetProperties(itemTemplate.GetType());
            foreach (PropertyInfo p in props)
            {
                object[] attrs = ReflectionCache.GetCustomAttributes(p, typeof(JobGridColumnPropertyAtribute), false);
                // if there is at least one attribute then this property should have a column in the JobGridView
                if (attrs.Length != 0)
                {
                    // Each increment appends one column after those already present.
                    // AddFirstColumn must run first, so that the "+1" offset below lands on these
                    // columns.
                    this.ColumnCount++;
                }
            }

            int columnIndex = 0;
            foreach (PropertyInfo p in props)
            {
                object[] attributes = ReflectionCache.GetCustomAttributes(p, typeof(JobGridColumnPropertyAtribute), false);
                // if there is at least one attribute then this property should have a column in the JobGridView
                if (attributes.Length != 0)
                {
                    JobGridColumnPropertyAtribute columnPropInfo = attributes[0] as JobGridColumnPropertyAtribute;
                    string columnHeaderText = null;
                    // if there is a resource string id defined then look it up in the StringResourceManager.
                    if (!string.IsNullOrEmpty(columnPropInfo.ResourceStringIdentifier)
                        && columnPropInfo.ResourceManager != null)
                    {
                        try
                        {
                            // Here ResourceManager is a Type, read through a static non-public
                            // property by reflection. Any failure, such as a missing property or a
                            // null value, becomes an ApplicationException that names the
                            // identifier and the type.
                            columnHeaderText = columnPropInfo.ResourceManager.GetProperty(columnPropInfo.ResourceStringIdentifier, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null).ToString();
                        }
                        catch
                        {
                            throw new ApplicationException(string.Format("Could not find header string for string identifier {0}, for type {1}",
                                columnPropInfo.ResourceStringIdentifier, columnPropInfo.ResourceManager));
                        }
                    }
                    else
                        columnHeaderText = _stringResourceManager.GetString("JobListView_" + this._persitanceID + "_" + columnPropInfo.ColumnHeaderText);
                    //set the header for the column (+1 is because of the status column)
                    this.Columns[columnIndex + 1].HeaderText = columnHeaderText;
                    // Assigning a display index shifts other columns' display indexes, so the
                    // final order depends on the order of these assignments.
                    this.Columns[columnIndex + 1].DisplayIndex = columnPropInfo.ColumnDisplayIndex;
                    this.Columns[columnIndex + 1].MinimumWidth = 50;
                    this.Columns[columnIndex + 1].DefaultCellStyle.Alignment = columnPropInfo.ContentAlignment;
                    this.Columns[columnIndex + 1].HeaderCell.Style.Alignment = columnPropInfo.ContentAlignment;
                    // The attribute stored here lets DoSort find the comparer type later.
                    this.Columns[columnIndex + 1].Tag = columnPropInfo;

                    // Add throws when two properties resolve to the same header text, because
                    // header text is the lookup key for values and sorting.
                    _columnHeaderToPropNameMap.Add(columnHeaderText, p.Name);
                    columnIndex++;
                }
            }
        }
        #endregion
        #endregion


    }
}
