/*
 * Wraps one job grid, docked to fill this user control, and exposes it as a single component.
 * Properties read or write the grid's settings, methods pass calls straight to the grid, and the
 * grid's events are re-raised from this control. The constructor must run InitializeComponent
 * first, because every later step uses the grid that call creates. Colour settings are kept in
 * this control's own fields as well as pushed to the grid, so their getters report the last value
 * set here. The cell font captured at construction is disposed when the control is disposed.
 */
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.ColorProof.JobGridView
{
    public partial class JobGridCtrl : UserControl
    {
        #region Fields
        /// <summary>
        /// Backing fields for the colour properties. Each starts as Color.Empty, which is also what
        /// the designer gives the matching grid property, so getter and grid agree until a setter
        /// runs.
        /// </summary>
        private Color _jobBackColor;
        private Color _alternateJobBackColor;
        private Color _jobForeColor;
        private Color _selectedJobBackColor;
        private Color _selectedItemBackColor;
        private Color _selectedItemForeColor;
        private Color _hoverBackColor;
        private Color _jobSelectionBorderColor;
        private Color _jobHoverBorderColor;
        /// <summary>
        /// Cell font the designer gave the grid, captured in the constructor so PrivateDispose can
        /// dispose it. It keeps that font even after the Font setter gives the cells a different
        /// one.
        /// </summary>
        private readonly Font _defaultCellFont;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Hidden from the designer's property grid, as are ListSource and StatusImages, so their
        /// values are set at run time. All three read and write the grid's own properties and keep
        /// nothing in this control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Resources.ResourceManager StringResourceManager
        {
            set { _jobGridView.StringResourceManager = value; }
            get { return _jobGridView.StringResourceManager; }
        }
        [System.ComponentModel.Browsable(false)]
        public IListSource ListSource
        {
            get { return _jobGridView.ListSource; }
            set { _jobGridView.ListSource = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public System.Collections.Generic.Dictionary<int, Image> StatusImages
        {
            get { return _jobGridView.StatusImages; }
            set { _jobGridView.StatusImages = value; }
        }
        public string StatusColumnHeaderText
        {
            get { return _jobGridView.StatusColumnHeaderText; }
            set { _jobGridView.StatusColumnHeaderText = value; }
        }
        /// <summary>
        /// The category groups this and the other colour properties in the designer. The setter
        /// both stores the value and pushes it to the grid, while the getter returns the stored
        /// value, so a change made on the grid by other means does not show here. For example,
        /// setting Color.Red stores Red and sets the grid's JobBackColor to Red.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        public Color JobBackColor
        {
            set
            {
                _jobBackColor = value;
                _jobGridView.JobBackColor = value;
            }
            get { return _jobBackColor; }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        public Color AlternateJobBackColor
        {
            get { return _alternateJobBackColor; }
            set 
            {
                _alternateJobBackColor = value;
                _jobGridView.AlternateJobBackColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color JobForeColor
        {
            get { return _jobForeColor; }
            set
            {
                _jobForeColor = value;
                _jobGridView.JobForeColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color SelectedJobBackColor
        {
            get { return _selectedJobBackColor; }
            set
            {
                _selectedJobBackColor = value;
                _jobGridView.SelectedJobBackColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color SelectedItemBackColor
        {
            get { return _selectedItemBackColor; }
            set
            {
                _selectedItemBackColor = value;
                _jobGridView.SelectedItemBackColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color SelectedItemForeColor
        {
            get { return _selectedItemForeColor; }
             set
            {
                _selectedItemForeColor = value;
                _jobGridView.SelectedItemForeColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color HoverBackColor
        {
            get { return _hoverBackColor; }
            set
            {
                _hoverBackColor = value;
                _jobGridView.HoverBackColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color JobSelectionBorderColor
        {
            get { return _jobSelectionBorderColor; }
            set
            {
                _jobSelectionBorderColor = value;
                _jobGridView.JobSelectionBorderColor = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Color properties")]
        [System.ComponentModel.Description("")]
        public Color JobHoverBorderColor
        {
            get { return _jobHoverBorderColor; }
            set
            {
                _jobHoverBorderColor = value;
                _jobGridView.JobHoverBorderColor = value;
            }
        }
        /// <summary>
        /// Setting this updates the control's font and the grid's default cell font together. The
        /// getter returns only the control's font, so before any set it can differ from the Verdana
        /// cell font the designer gave the grid.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                _jobGridView.DefaultCellStyle.Font = value;
            }
        }
        /// <summary>
        /// The four context menus are kept on the grid, not in this control.
        /// </summary>
        public ContextMenuStrip ItemContextMenu
        {
            get { return _jobGridView.ItemContextMenu; }
            set { _jobGridView.ItemContextMenu = value; }
        }
        public ContextMenuStrip JobContextMenu
        {
            get { return _jobGridView.JobContextMenu; }
            set { _jobGridView.JobContextMenu=value; }
        }
        public ContextMenuStrip JobGridContextMenu
        {
            get { return _jobGridView.JobGridContextMenu; }
            set { _jobGridView.JobGridContextMenu = value; }
        }
        public ContextMenuStrip ColumnHeadersContexMenu
        {
            get { return _jobGridView.ColumnHeadersContextMenu; }
            set { _jobGridView.ColumnHeadersContextMenu = value; }
        }
        /// <summary>
        /// Returns the grid's own column collection, so changes made through it alter the grid's
        /// columns directly.
        /// </summary>
        public DataGridViewColumnCollection Columns
        {
            get { return _jobGridView.Columns; }
        }
        public string PersitanceID
        {
            set { _jobGridView.PersitanceID = value; }
            get { return _jobGridView.PersitanceID; }
        }
        /// <summary>
        /// Both selection lists come straight from the grid, and this control keeps no selection
        /// state of its own.
        /// </summary>
        public System.Collections.Generic.List<System.Guid> SelectedJobs
        {
            get { return _jobGridView.SelectedJobs; }
        }
        public System.Collections.Generic.List<System.Guid> SelectedSubitems
        {
            get { return _jobGridView.SelectedSubitems; }
        }
        public int JobsCount
        {
            get { return _jobGridView.JobsCount; }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// These events are re-raised from the grid. JobDoubleClicked, JobSelectionChanged and
        /// Sorted report this control as sender, while the others pass the grid on as sender.
        /// </summary>
        public event System.EventHandler<JobSelectedEventArgs> JobDoubleClicked;
        public event System.EventHandler<System.EventArgs> JobSelectionChanged;
        public event System.EventHandler<DataGridViewColumnEventArgs> ColumnDisplayIndexChanged;
        public event System.EventHandler<DataGridViewColumnEventArgs> ColumnWidthChanged;
        public event System.EventHandler<System.EventArgs> Sorted;
        public event System.EventHandler<System.EventArgs> JobCollapsedExpandedStateChanged;
        /// <summary>
        /// Declared without override, this hides the Scroll event inherited from ScrollableControl.
        /// Handlers added through a JobGridCtrl reference get the grid's scroll events, but
        /// handlers added through a base-class reference do not.
        /// </summary>
        public event System.EventHandler<ScrollEventArgs> Scroll;
        #endregion Events

        public JobGridCtrl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the grid and sets its cell font.
            _defaultCellFont = _jobGridView.DefaultCellStyle.Font;
            // Each subscription links a grid event to the matching raiser below. Without these,
            // this control's events never fire.
            _jobGridView.JobDoubleClicked += _jobGridView_JobDoubleClicked;
            _jobGridView.JobSelectionChanged += _jobGridView_JobSelectionChanged;
            // The key events are routed into OnKeyDown, OnKeyPress and OnKeyUp. Handlers on this
            // control's key events therefore also see keys pressed while the grid has focus, with
            // this control as sender.
            _jobGridView.KeyDown += _jobGridView_KeyDown;
            _jobGridView.KeyPress += _jobGridView_KeyPress;
            _jobGridView.KeyUp += _jobGridView_KeyUp;
            _jobGridView.ColumnDisplayIndexChanged += _jobGridView_ColumnDisplayIndexChanged;
            _jobGridView.ColumnWidthChanged += _jobGridView_ColumnWidthChanged;
            _jobGridView.Sorted += _jobGridView_Sorted;
            _jobGridView.JobCollapsedExpandedStateChanged += _jobGridView_JobCollapsedExpandedStateChanged;
            _jobGridView.Scroll += _jobGridView_Scroll;
        }
        /// <summary>
        /// Called from Dispose only when disposing is true, before the designer's components
        /// container is disposed.
        /// </summary>
        private void PrivateDispose()
        {
            if (_defaultCellFont != null)
                _defaultCellFont.Dispose();
        }

            #region Event Raisers
        void _jobGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // The null check skips raising the event when no handler is attached. The grid's
            // sender and event arguments pass through unchanged.
            if (Scroll != null)
                Scroll(sender, e);
        }
        void _jobGridView_JobCollapsedExpandedStateChanged(object sender, System.EventArgs e)
        {
            if (JobCollapsedExpandedStateChanged != null)
                JobCollapsedExpandedStateChanged(sender, e);
        }
        private void _jobGridView_Sorted(object sender, System.EventArgs e)
        {
            // Raised with a new, empty EventArgs and this control as sender, so any data in the
            // grid's arguments is not passed on.
            if (Sorted != null)
                Sorted(this, new System.EventArgs());
        }
        void _jobGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (ColumnWidthChanged != null)
                ColumnWidthChanged(sender, e);
        }
        void _jobGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (ColumnDisplayIndexChanged != null)
                ColumnDisplayIndexChanged(sender, e);
        }
        void _jobGridView_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }
        void _jobGridView_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }
        void _jobGridView_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        void _jobGridView_JobSelectionChanged(object sender, System.EventArgs e)
        {
            if (JobSelectionChanged != null)
                JobSelectionChanged(this, e);
        }
        void _jobGridView_JobDoubleClicked(object sender, JobSelectedEventArgs e)
        {
            if (JobDoubleClicked != null)
                JobDoubleClicked(this, e);
        }
            #endregion // Event Raisers

        #region Methods

        
        /// <summary>
        /// The methods below pass straight to the grid. A few use other names there: ExpandAllJobs
        /// calls ExpandAll, CollapseAllJobs calls CollapseAll and SelectAll calls SelectAllJobs.
        /// </summary>
        public void AddNewJob(IJob job)
        {
            _jobGridView.AddNewJob(job);
        }
        public void AddJobRange(System.Collections.Generic.Dictionary<System.Guid, IJob> jobs)
        {
            _jobGridView.AddJobRange(jobs);
        }
        public void InitializeColumns(IJobItem itemTemplate)
        {
            _jobGridView.InitializeColumns(itemTemplate);
        }
        public void DeleteAllJobs()
        {
            _jobGridView.DeleteAllJobs();
        }

        public void DeleteJob(System.Collections.Generic.List<System.Guid> ids)
        {
            _jobGridView.DeleteJob(ids);
        }
        public void ExpandAllJobs()
        {
            _jobGridView.ExpandAll();
        }
        public void CollapseAllJobs()
        {
            _jobGridView.CollapseAll();
        }
        public void UpdateJob(System.Guid jobID)
        {
            _jobGridView.UpdateJob(jobID);
        }
        public void UpdateJobState(System.Guid jobID)
        {
            _jobGridView.UpdateJobState(jobID);
        }
        public void UpdateJobItem(IJobItem item)
        {
            _jobGridView.UpdateJobItem(item);
        }

        public void UpdateAllJobs()
        {
            _jobGridView.UpdateAllJobs();
        }
        /// <summary>
        /// Always passes true to the grid's GetLastFocusedJob, so no other argument can be given
        /// through this control.
        /// </summary>
        public System.Guid GetLastFocusedJob()
        {
            return _jobGridView.GetLastFocusedJob(true);
        }
        public IJob GetJob(System.Guid jobID)
        {
            return _jobGridView.GetJob(jobID);
        }
        public bool JobAllreadyAdded(System.Guid jobID)
        {
            return _jobGridView.JobAllreadyAdded(jobID);
        }
        public void DeselectAllJobs()
        {
            _jobGridView.DeselectAllJobs();
        }
        /// <summary>
        /// This control does no range check on columnIndex; the grid receives it and sortOrder
        /// unchanged.
        /// </summary>
        public void SetSort(int columnIndex, System.Windows.Forms.SortOrder sortOrder)
        {
            _jobGridView.SetSort(columnIndex, sortOrder);
        }
        public void SelectSingleJob(System.Guid jobId)
        {
            _jobGridView.SelectSingleJob(jobId);
        }
        public void SetJobSelection(System.Guid jobId, bool selected)
        {
            _jobGridView.SetJobSelection(jobId, selected);
        }
        public void SortJobsList()
        {
            _jobGridView.SortJobsList();
        }
        public void SortJobsListPriorityColumn()
        {
            _jobGridView.SortJobsListPriorityColumn();
        }

        public void SortJobsListStatusColumn()
        {
            _jobGridView.SortJobsListStatusColumn();
        }

        public void NavigateForward()
        {
            _jobGridView.NavigateForward();
        }
        public void NavigateBackward()
        {
            _jobGridView.NavigateBackward();
        }
        /// <summary>
        /// Asks the grid, not this control, about the vertical scroll bar, since the grid fills the
        /// control and does the scrolling.
        /// </summary>
        public bool VerticalScrollBarVisible()
        {
            return _jobGridView.VerticalScrollBarVisible();
        }
        public void SelectAll()
        {
            _jobGridView.SelectAllJobs();
        }
        public void ToggleSelect(System.Guid id)
        {
            _jobGridView.ToggleSelect(id);
        }

        #endregion Methods
    }
}
