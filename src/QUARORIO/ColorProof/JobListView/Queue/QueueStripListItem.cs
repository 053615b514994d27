/*
 * Shows one print job as a tile in a queue strip: a layout preview image, a status strip with a
 * progress bar and a status icon, and a tooltip. Job data comes from the cache manager: OnLoad
 * registers the control as a cache client, and OnCacheItemUpdate passes each update's column
 * value, header status and progress through UpdateJobEntries and SetStatus, then raises JobUpdate
 * with a sort item. Preview images come from the preview requestor built in the constructor;
 * OnROIEnter and OnROILeft start and cancel the request, and OnPreviewChange moves each result
 * onto the UI thread. The shared flags mIsSelected and mMouseHovering decide the preview panel
 * colour, and clicks toggle selection and raise SelectionChanged. MakeSender registers every
 * visible part as a drag source carrying the job ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using BasicTools.DragDrop;
using QUARORIO.CacheStructure.Job;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;
using QUARORIO.CP.Properties;
using QUARORIO.Selection;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CP;
using QUARORIO.Cache.Interface;
using QUARORIO.Controls;
using Resources = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Queue Strip Element
    /// </summary>
    [Description("Queue Strip Element representing a Job")]
    public partial class QueueStripListItem : UserControl, IQueueStripListItem, IROIStateChanged, ICacheClient<ICachedJob>, IItem
    {
        #region Members

        /// <summary>
        /// Column identifier passed to GetColumnValue; while it is empty the tooltip title and
        /// progress text use an empty column value.
        /// </summary>
        private string mNameID = string.Empty;
        /// <summary>
        /// Guid.Empty means no job is bound; it blocks preview requests, the cache lookup in OnLoad
        /// and SelectionChanged events.
        /// </summary>
        private Guid mItemID;

        /// <summary>
        /// Cache manager asked for this job in OnLoad, with this control as the client that
        /// receives updates.
        /// </summary>
        private ICacheManager<ICachedJob> mHeaderItem;
        /// <summary>
        /// Created in the constructor with OnPreviewChange as its callback; disposed and set to
        /// null in CleanUp.
        /// </summary>
        private IPreviewRequestor mPreviewRequestor;

        //status display
        private PrintStatus mStatus = PrintStatus.Unknown;

        //behavior
        private bool mMouseHovering;
        /// <summary>
        /// When true, the selected colour wins over the hover and normal colours for the preview
        /// panel.
        /// </summary>
        private bool mIsSelected;

        /// <summary>
        /// Used by SendSortItemEvent for the media size lookup and the default unit.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Set first in CleanUp so that a preview callback arriving during or after disposal
        /// returns without touching controls.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// When set, OnLoad skips the cache request and SetUIProgress reports update text to it.
        /// </summary>
        private IProgress _uiprogress;
        /// <summary>
        /// When set, OnCacheItemUpdate only stores the item and signals this event instead of
        /// updating the UI.
        /// </summary>
        private ManualResetEvent _mre;
        /// <summary>
        /// Makes OnROIEnter and OnROILeft idempotent: a second enter or leave in a row does
        /// nothing.
        /// </summary>
        private bool _previewRequestStarted;
        /// <summary>
        /// Holds an item stored while MRE is set, until a later OnCacheItemUpdate(null) applies it
        /// and clears it.
        /// </summary>
        private ICachedJob _iItem;
        //appearance
        private Color mShadowColor = Color.FromArgb(140, 0, 0, 0);
        /// <summary>
        /// Preview panel colours are read by SetMouseOver and SetAsSelected at each change, so new
        /// values show on the next hover, leave or selection change.
        /// </summary>
        private Color mHoverColor = Color.FromArgb(255, 243, 246, 251);
        private Color mSelectedColor = Color.FromArgb(255, 165, 205, 242);
        private Color mNormalColor = Color.White;
        /// <summary>
        /// Status strip colours are read only inside SetStatus, which runs only when the status
        /// value changes, so a new colour shows after the next status change.
        /// </summary>
        private Color mRippingColor = Color.FromArgb(255, 177, 177, 177);
        private Color mPrintingColor = Color.FromArgb(255, 41, 125, 41);
        private Color mReadyColor = Color.FromArgb(255, 90, 212, 107);
        private Color mOnHoldColor = Color.FromArgb(255, 135, 180, 255);
        private Color mWaitForUserColor = Color.FromArgb(255, 255, 162, 0);
        private Color mErrorColor = Color.FromArgb(255, 178, 43, 43);
        /// <summary>
        /// Used for any status that the SetStatus switch does not list.
        /// </summary>
        private Color mUnknownStatusColor = Color.DeepPink;
        private QUARORIO.CPTypes.Interfaces.IListSource mListSource;
        private IReadItemSelection mSelection;
        #endregion

        #region UI Properties

        /// <summary>
        /// Set before the control loads to keep OnLoad from requesting the cache item and to get
        /// progress text from updates.
        /// </summary>
        public IProgress UIProgress
        {
            set
            {
                _uiprogress = value;
            }
        }

        /// <summary>
        /// While this is non-null, cache updates are handed off through _iItem and the event rather
        /// than applied directly.
        /// </summary>
        public ManualResetEvent MRE
        {
            set
            {
                _mre = value;
            }
        }


        [Description("Job item data")]
        [Category("Data")]
        [Browsable(false)]
        public ICacheManager<ICachedJob> HeaderItem
        {
            get { return mHeaderItem; }
            set { mHeaderItem = value; }
        }

        [Description("Name Idetifier")]
        [Category("Data")]
        [Browsable(false)]
        public String NameID
        {
            get { return mNameID; }
            set { mNameID = value; }
        }

        [Description("Selected Status")]
        [Category("Behavior")]
        [Browsable(true)]
        public Boolean IsSelected
        {
            get { return mIsSelected; }
            // Unlike SetAsSelected, this setter never raises SelectionChanged, so it can sync the
            // look without raising an event.
            set
            {
                mIsSelected = value;
                if (mIsSelected)
                    mPreviewPanel.BackColor = mSelectedColor;
                else
                    SetMouseOver(mMouseHovering);
            }
        }

        [Description("Gets the current print Status")]
        [Category("Behavior")]
        [Browsable(true)]
        public PrintStatus CurrentPrintStatus
        {
            get { return mStatus; }
        }

        [Description("Gets the current Status Color")]
        [Category("Behavior")]
        [Browsable(true)]
        public Color CurrentStatusColor
        {
            // Reads the strip colour directly; until SetStatus first runs it is the White set in
            // InitializeComponent.
            get { return mStatusPanel.BackColor; }

        }

        [Description("Drop Shadow Color")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color ShadowColor
        {
            get { return mShadowColor; }
            set { mShadowColor = value; }
        }

        [Description("Rollover Color")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color HoverColor
        {
            get { return mHoverColor; }
            set { mHoverColor = value; }
        }

        [Description("Selected Color")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color SelectedColor
        {
            get { return mSelectedColor; }
            set { mSelectedColor = value; }
        }

        [Description("Normal Default Color")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color NormalColor
        {
            get { return mNormalColor; }
            set { mNormalColor = value; }
        }

        [Description("Color of Status Bar when the job is Ripping")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color RippingColor
        {
            get { return mRippingColor; }
            set { mRippingColor = value; }
        }

        [Description("Color of Status Bar when the job is Printing")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color PrintingColor
        {
            get { return mPrintingColor; }
            set { mPrintingColor = value; }
        }


        [Description("Color of Status Bar when the job is Ready")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color ReadyColor
        {
            get { return mReadyColor; }
            set { mReadyColor = value; }
        }

        [Description("Color of Status Bar when the job is On Hold")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color OnHoldColor
        {
            get { return mOnHoldColor; }
            set { mOnHoldColor = value; }
        }

        [Description("Color of Status Bar when the job is Waiting for User action")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color WaitForUserColor
        {
            get { return mWaitForUserColor; }
            set { mWaitForUserColor = value; }
        }


        [Description("Color of Status Bar when the job is in error")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color ErrorColor
        {
            get { return mErrorColor; }
            set { mErrorColor = value; }
        }

        [Description("Color of any other Job Status")]
        [Category("Appearance")]
        [Browsable(true)]
        public Color UnknownStatusColor
        {
            get { return mUnknownStatusColor; }
            set { mUnknownStatusColor = value; }
        }
        #endregion

        [Description("Gets or sets the ID of the item")]
        [Category("Data")]
        [Browsable(false)]
        public Guid ItemID
        {
            get { return mItemID; }
            set { mItemID = value; }
        }

        [Description("Sets the Context Menu Strip")]
        [Category("Behavior")]
        [Browsable(false)]
        public ContextMenuStrip ItemMenu
        {
            set
            {
                // Assigns the control's own ContextMenuStrip, so a right-click on the tile opens
                // this menu.
                this.ContextMenuStrip = value;
            }
        }

        [Description("UNUSED")]
        [Category("Behavior")]
        [Browsable(false)]
        public IColumnProvider ColumnProvider
        {
            set
            {

            }
        }

        [Description("Sets the SelectedItems (UNUSED)")]
        [Category("Behavior")]
        [Browsable(false)]
        public IReadItemSelection SelectedItems
        {
            set
            {
                mSelection = value;
            }
        }

        [Description("Gets or sets the Collapsed/Expanded status (UNUSED)")]
        [Category("Behavior")]
        [Browsable(false)]
        public bool IsCollapsed
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Description("Gets or sets the dark side (UNUSED)")]
        [Category("Appearance")]
        [Browsable(false)]
        public bool DarkerItem
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        #region Events

        /// <summary>
        /// Raised by ProcessCmdKey for the Left and Right arrow keys.
        /// </summary>
        public event EventHandler<NextItemEventArgs> NextItem;
        /// <summary>
        /// Raised only by SetAsSelected, and only when the selection actually changes and ItemID is
        /// set.
        /// </summary>
        public event EventHandler<SelectEventArgs> SelectionChanged;

        public event EventHandler<CollapseEventArgs> CollapsedChanged;

        public event EventHandler<ItemCountEventArgs> ItemNumberChanged;

        /// <summary>
        /// Backing delegate for JobUpdate; SendSortItemEvent copies it to a local before it checks
        /// for null and invokes it.
        /// </summary>
        private event JobUpdateHandler mJobUpdateEventHandler;

        /// <summary>
        /// Event to pass information about 
        /// updated jobs
        /// </summary>
        public event JobUpdateHandler JobUpdate
        {
            add
            {
                mJobUpdateEventHandler += value;
            }
            remove
            {
                mJobUpdateEventHandler -= value;
            }
        }

        /// <summary>
        /// Forwards IItem.DoubleClick to the control's own DoubleClick event, so interface
        /// subscribers receive ordinary double-clicks.
        /// </summary>
        event EventHandler IItem.DoubleClick
        {
            add
            {
                DoubleClick += value;
            }
            remove
            {
                DoubleClick -= value;
            }
        }

        #endregion

        bool IItem.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        #region Contructors
        /// <summary>
        /// InitializeComponent must run before the panel colour is set and before ConnectEvents
        /// walks the child controls. The preview requestor is registered with OnPreviewChange as
        /// its callback. Any exception is traced and rethrown, so construction fails as a whole.
        /// </summary>
        public QueueStripListItem(ICPSystem iCPSystem, QUARORIO.Caching.Interfaces.IMainCache iMainCache, bool fastAreaPreview)
        {
            try
            {
                mItemID = Guid.Empty;
                InitializeComponent();

                Visible = true;
                mPreviewPanel.BackColor = mNormalColor;

                mPreviewRequestor = iCPSystem.SystemCreatorPreviewRequestor(iCPSystem, OnPreviewChange, iMainCache, "QueueStripListItem", fastAreaPreview);
                // Starting limit only; OnROIEnter and the Resize handler replace it with the
                // layout preview box size.
                mPreviewRequestor.MaxJobPreviewSize = new Size(40, 40);
                mPreviewRequestor.JobPreviewAlways = true;
                // The user setting is read once here; later changes to it do not reach this
                // control.
                mPreviewRequestor.EnableSoftProof = Settings.Default.SoftProofForQueue;

                // Child controls must exist at this point, because ConnectEvents hooks only the
                // controls present when it runs.
                ConnectEvents();
                _cpSystem = iCPSystem;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        #endregion


        #region IROIStateChanged Members     

        /// <summary>
        /// True between a started preview request and the matching OnROILeft.
        /// </summary>
        public bool PreviewRequestStarted
        {
            get
            {
                return _previewRequestStarted;
            }
        }

        /// <summary>
        /// Starts a preview request sized to the current preview box. With ItemID empty the flag
        /// stays false, so a later call after the ID is set still makes the request.
        /// </summary>
        public IQuarorioResult OnROIEnter()
        {
            if (_previewRequestStarted)
                return QuarorioResultFactory.GetSuccess();

            if (ItemID != Guid.Empty)
            {
                // Set just before the request so the preview matches the box as it is now, for
                // example 249x156 at the designer size.
                mPreviewRequestor.MaxJobPreviewSize = new Size(mLayoutPreview.Width, mLayoutPreview.Height);
                mPreviewRequestor.CreateJobPreview(ItemID);
                _previewRequestStarted = true;
            }
            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// Cancels only a request that OnROIEnter started; clearing the flag lets the next enter
        /// request again.
        /// </summary>
        public IQuarorioResult OnROILeft()
        {
            if (!_previewRequestStarted)
                return QuarorioResultFactory.GetSuccess();

            if (ItemID != Guid.Empty)
            {
                mPreviewRequestor.CancelJobPreview();
                _previewRequestStarted = false;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region ICacheClient<ICachedJob> Members
        /// <summary>
        /// Has two modes. With MRE set it only stores the item and signals. Otherwise a non-null
        /// item is marshalled to the UI thread, applied, and raised as a JobUpdate. A null item
        /// applies any stored item without raising JobUpdate.
        /// </summary>
        public void OnCacheItemUpdate(ICachedJob iItem)
        {
            // The calling thread touches no controls here; a later call with null applies the
            // stored item.
            if (_mre != null)//multithreaded with shutdown progressbar
            {
                _iItem = iItem;
                _mre.Set();
            }
            else
            {
                try
                {
                    // This branch updates controls without checking InvokeRequired, and it does
                    // not call SendSortItemEvent.
                    if (iItem == null)
                    {
                        if (_iItem != null)
                        {
                            string columnValue = string.Empty;
                            if (!string.IsNullOrEmpty(NameID))
                            {
                                columnValue = _iItem.GetColumnValue(NameID);
                            }
                            int headerStatus = _iItem.HeaderStatus;
                            int headerProgress = _iItem.HeaderProgress;
                            // Does nothing unless UIProgress was set.
                            SetUIProgress("updating from db: " + columnValue);
                            UpdateJobEntries(columnValue, headerStatus, headerProgress);
                            _iItem = null;
                        }
                    }
                    else
                    {
                        // BeginInvoke returns at once; the queued call re-enters this method on
                        // the UI thread, where InvokeRequired is false.
                        if (InvokeRequired)
                        {
                            BeginInvoke(new CacheClientCallback<ICachedJob>(OnCacheItemUpdate), iItem);
                        }
                        else
                        {
                            string columnValue = string.Empty;
                            if (!string.IsNullOrEmpty(NameID))
                            {
                                columnValue = iItem.GetColumnValue(NameID);
                            }
                            int headerStatus = iItem.HeaderStatus;
                            int headerProgress = iItem.HeaderProgress;
                            SetUIProgress("updating from db: " + columnValue);
                            UpdateJobEntries(columnValue, headerStatus, headerProgress);
                            // Runs after UpdateJobEntries, so the sort item carries the status
                            // that was just applied.
                            SendSortItemEvent(iItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    throw;
                }
            }
        }

        #endregion

        #region IItem Members
        public void SelectNextItem(NextItemEventArgs args)
        {
        }

        public void UpdateSelection()
        {

        }      

        /// <summary>
        /// Selects through SetAsSelected(true), which can raise SelectionChanged; it does not move
        /// keyboard focus.
        /// </summary>
        public void SetFocus()
        {
            SetAsSelected(true);
        }

        /// <summary>
        /// Reports every column as sortable.
        /// </summary>
        public bool IsSortable(string columnID)
        {
            return true;
        }
        #endregion

        #region Overriden events

        /// <summary>
        /// Draws 3-pixel shadow lines along the right and bottom edges. At 257x175 the vertical
        /// line is x=255 from y=2 to 175, and the horizontal line is y=173 from x=2 to 254; the
        /// 3-pixel right and bottom padding keeps docked children off them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The graphics state is saved and restored, so later painting in the same pass is not
            // affected.
            System.Drawing.Drawing2D.GraphicsState g = e.Graphics.Save();

            // Draw black shape for drop shadow effect.
            Pen lDropShadow = new Pen(mShadowColor, 3);

            e.Graphics.DrawLine(lDropShadow, Width - 2, 2, Width - 2, Height);
            e.Graphics.DrawLine(lDropShadow, 2, Height - 2, Width - 3, Height - 2);
            lDropShadow.Dispose();
            e.Graphics.Restore(g);
        }

        /// <summary>
        /// Left raises NextItem with LAST_ITEM and Right with NEXT_ITEM; every key, arrows
        /// included, still goes to the base class, and its result is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool load = false;
            try
            {
                if (keyData == Keys.Left)
                {
                    if (NextItem != null)
                    {
                        NextItem(this, new NextItemEventArgs(NextItemEventArgs.directions.LAST_ITEM, Keys.None));
                    }
                }
                else if (keyData == Keys.Right)
                {
                    if (NextItem != null)
                    {
                        NextItem(this, new NextItemEventArgs(NextItemEventArgs.directions.NEXT_ITEM, Keys.None));
                    }
                }

                load = base.ProcessCmdKey(ref msg, keyData);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
            return load;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Always reports 0.0 progress with the given text; the cancel flag it gets back is
        /// ignored.
        /// </summary>
        private void SetUIProgress(string info)
        {
            if (_uiprogress != null)
            {
                bool cancel = false;
                _uiprogress.ShowProgress(0.0, info, ref cancel);
            }
        }
        /// <summary>
        /// Called from Dispose(true) before the designer container is disposed. _disposed is set
        /// first so late preview callbacks stop. The requestor is disposed and then set to null,
        /// and the preview image is disposed before its PictureBox.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                _disposed = true;

                if (mPreviewRequestor != null)
                {
                    mPreviewRequestor.Dispose();
                }
                if (mPreviewRequestor != null)
                {
                    mPreviewRequestor = null;
                }
                if (mLayoutPreview.Image != null)
                {
                    mLayoutPreview.Image.Dispose();
                }
                if (mLayoutPreview != null)
                {
                    mLayoutPreview.Dispose();
                }
                if (mStatusPanel != null)
                {
                    mStatusPanel.Dispose();
                }
                if (mStatusPictureBox != null)
                {
                    mStatusPictureBox.Dispose();
                }
                if (mProgressBar != null)
                {
                    mProgressBar.Dispose();
                }
                if (mPreviewPanel != null)
                {
                    mPreviewPanel.Dispose();
                }
                if (mToolTip != null)
                {
                    mToolTip.Dispose();
                }
            }
            catch(Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Hooks hover, leave and click on the control and, through the overload, on every child,
        /// because mouse events on a child do not reach the parent.
        /// </summary>
        private void ConnectEvents()
        {
            try
            {
                MouseHover += new System.EventHandler(ControlMouseHover);
                MouseLeave += new System.EventHandler(ControlMouseLeave);
                Click += new System.EventHandler(ControlClicked);

                ConnectEvents(this);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Depth-first walk; controls added after this call are not hooked.
        /// </summary>
        private void ConnectEvents(Control iControl)
        {
            try
            {
                foreach (Control lControl in iControl.Controls)
                {
                    lControl.Click += new System.EventHandler(ControlClicked);
                    lControl.MouseHover += new System.EventHandler(ControlMouseHover);
                    lControl.MouseLeave += new System.EventHandler(ControlMouseLeave);

                    if (lControl.Controls.Count > 0)
                        ConnectEvents(lControl);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sets the tooltip title to the name. The status label is computed only when the state
        /// changed. A progress strictly between 0 and 100 is added through the localized percent
        /// format, with the number as text, for example "40".
        /// </summary>
        private void UpdateJobEntries(String iName, Int32 iState, Int32 iProgress)
        {
            try
            {
                String lNewTooltipData = string.Empty;

                mToolTip.ToolTipTitle = iName;

                // mStatus starts as Unknown, so a first update reporting Unknown skips SetStatus
                // and the strip keeps its white designer colour.
                if ((Int32)mStatus != iState)
                {
                    lNewTooltipData = SetStatus(iState);
                }

                //only update progress if it has actually changed
                if (iProgress != mProgressBar.ProgressValue)
                {
                    mProgressBar.ProgressValue = iProgress;

                    if (mProgressBar.ProgressValue > 0 && mProgressBar.ProgressValue < 100)
                    {
                        lNewTooltipData = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ShortPercentThroughTaskFormat, lNewTooltipData, mProgressBar.ProgressValue.ToString());
                    }
                }

                // Set on both the preview picture and the control itself, because the picture
                // covers most of the tile.
                mToolTip.SetToolTip(mLayoutPreview, lNewTooltipData);
                mToolTip.SetToolTip(this, lNewTooltipData);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
       }

        /// <summary>
        /// Stores the new status, looks up its display label from the enum name at position
        /// iPrintStatus, then picks the strip colour and icon. For example, Held gives OnHoldColor
        /// with the hold icon.
        /// </summary>
        private String SetStatus(Int32 iPrintStatus)
        {
            String lReturn = String.Empty;

            try
            {               
                mStatus = (PrintStatus)iPrintStatus;
                String[] lNames = Enum.GetNames(typeof(PrintStatus));
                if (lNames == null)
                {
                    lReturn = mStatus.ToString();
                }
                else
                {
                    lReturn = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrintStatus), lNames[iPrintStatus]);
                }

                // Print, Removing, Printing and Loaded share the printing colour and icon.
                // WaitingForNesting uses the ready colour with its own icon. Printed, JobPrinted,
                // JobLoaded and Unknown use the printing colour with no icon.
                switch (mStatus)
                {
                    case PrintStatus.RIP:
                        {
                            mStatusPanel.BackColor = mRippingColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_ripping;

                            break;
                        }
                    case PrintStatus.Print:
                    case PrintStatus.Removing:
                    case PrintStatus.Printing:
                    case PrintStatus.Loaded:
                        {
                            mStatusPanel.BackColor = mPrintingColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_printing;

                            break;
                        }
                    case PrintStatus.Ready:
                        {
                            mStatusPanel.BackColor = mReadyColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_ready;

                            break;
                        }
                    case PrintStatus.WaitingForNesting:
                        {
                            mStatusPanel.BackColor = mReadyColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_waiting_for_nesting;

                            break;
                        }
                    case PrintStatus.Held:
                        {
                            mStatusPanel.BackColor = mOnHoldColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_hold;

                            break;
                        }
                    case PrintStatus.WaitForMediaChange:
                        {
                            mStatusPanel.BackColor = mWaitForUserColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_waiting_for_paper_change;

                            break;
                        }
                    case PrintStatus.Error:
                        {
                            mStatusPanel.BackColor = mErrorColor;
                            mStatusPictureBox.Image = Resources._0320_Printqueue_error;

                            break;
                        }
                    case PrintStatus.JobPrinted:
                    case PrintStatus.Printed:
                    case PrintStatus.Unknown:                        
                    case PrintStatus.JobLoaded:
                        {
                            mStatusPanel.BackColor = mPrintingColor;
                            mStatusPictureBox.Image = null;

                            break;
                        }                   
                    // Any status not listed above gets UnknownStatusColor with no icon.
                    default:
                        {
                            mStatusPanel.BackColor = mUnknownStatusColor;
                            mStatusPictureBox.Image = null;

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
            return lReturn;
        }

        /// <summary>
        /// Always records the hover state, but changes the colour only while the item is not
        /// selected. It invalidates only when the hover flag flips, which forces a repaint if the
        /// cursor is already over the tile when it is created.
        /// </summary>
        private void SetMouseOver(Boolean iMouseHovering)
        {
            try
            {
                bool repaintPreviewPanel = false;

                if (mMouseHovering != iMouseHovering)
                {
                    repaintPreviewPanel = true;
                }

                mMouseHovering = iMouseHovering;                

                if (!mIsSelected)
                {
                    if (mMouseHovering)
                        mPreviewPanel.BackColor = mHoverColor;
                    else
                        mPreviewPanel.BackColor = mNormalColor;

                    //refresh the panel to make sure if the cursor is hovering
                    //when its created that it gets the correct backcolor
                    if (repaintPreviewPanel)
                    {
                        mPreviewPanel.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Raises SelectionChanged only on an actual change and only when ItemID is set, passing a
        /// Job selection item and the new state. Deselecting restores the hover or normal colour
        /// through SetMouseOver.
        /// </summary>
        private void SetAsSelected(Boolean iIsSelected)
        {
            try
            {
                bool sendEvent = false;
                if (mIsSelected != iIsSelected)
                {
                    sendEvent = true;
                }

                mIsSelected = iIsSelected;

                if (mIsSelected)
                    mPreviewPanel.BackColor = mSelectedColor;
                else
                    SetMouseOver(mMouseHovering);

                if (sendEvent && SelectionChanged != null && mItemID != Guid.Empty)
                {
                    SelectionItem item = new SelectionItem(mItemID, SelectableType.Job);
                    SelectionChanged(this, new SelectEventArgs(item, mIsSelected, false));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        #endregion

        #region control events

        /// <summary>
        /// Requests the cache item only when ItemID and HeaderItem are both set and UIProgress is
        /// not; passing this makes the control the client whose OnCacheItemUpdate receives the job.
        /// </summary>
        private void OnLoad(Object sender, EventArgs e)
        {
            try
            {
                if (ItemID != Guid.Empty)
                {
                    if (mHeaderItem != null)
                    {
                        if (_uiprogress == null)
                        {
                            mHeaderItem.GetCacheItem(ItemID, this, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The preview box is anchored on all four sides, so it grows with the control; this keeps
        /// the requested preview no larger than the box.
        /// </summary>
        private void QueueStripListItemResize(object sender, EventArgs e)
        {
            try
            {
                mPreviewRequestor.MaxJobPreviewSize = new System.Drawing.Size(mLayoutPreview.Width, mLayoutPreview.Height);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }     

        /// <summary>
        /// Signature used to re-post OnPreviewChange onto the UI thread.
        /// </summary>
        public delegate void LayoutPreviewDelegate(object sender, LayoutPreviewEventArgs e);
        /// <summary>
        /// May be called off the UI thread. InvokeCheck.InvokeRequiredShort returns true to
        /// marshal, false to apply here, and null when no handle exists, in which case the preview
        /// is dropped. The image is cloned so the control owns its copy, and the previous image is
        /// disposed before it is replaced.
        /// </summary>
        private void OnPreviewChange(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                if (_disposed)
                {
                    return;
                }
                bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
                if (invokeRequired == true)
                {
                    this.BeginInvoke(new LayoutPreviewDelegate(OnPreviewChange), new object[] { sender, e });
                }
                else if (invokeRequired == null)
                {
                    Trace.WriteLine("QueueStripListItem: seems that handle is not created to receive Preview.");
                    return;
                }
                else
                {
                    //dispose previous image if exists
                    if (mLayoutPreview.Image != null) mLayoutPreview.Image.Dispose();

                    //assign preview image
                    mLayoutPreview.Image = (Image)e.PreviewImage.Clone();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Hooked on the control and every child, so leaving any part clears the hover colour.
        /// </summary>
        private void ControlMouseLeave(object sender, EventArgs e)
        {
            try
            {
                SetMouseOver(false);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fires after the mouse rests over the control or a child, not at once on entry.
        /// </summary>
        private void ControlMouseHover(object sender, EventArgs e)
        {
            try
            {
                SetMouseOver(true);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        private void ControlClicked(object sender, EventArgs e)
        {
            HandleControlClicked();
        }

        /// <summary>
        /// Each click toggles selection, so clicking a selected tile deselects it and raises
        /// SelectionChanged again.
        /// </summary>
        private void HandleControlClicked()
        {
            try
            {
                SetAsSelected(!mIsSelected);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }            
        }

        #endregion
        #region Internal Methods

        public QUARORIO.CPTypes.Interfaces.IListSource ListSource
        {
            get { return mListSource; }
            set { mListSource = value; }
        }
        #endregion       

        #region Private Methods
        /// <summary>
        /// Order-sensitive element-by-element comparison: lists with the same IDs in a different
        /// order are not equal, and a null list throws, which is traced and rethrown.
        /// </summary>
        private bool IsEqual(List<Guid> ids1, List<Guid> ids2)
        {           
            try
            {
                if (ids1.Count != ids2.Count)
                {
                    return false;
                }
                for (int i = 0; i < ids1.Count; i++)
                {
                    if (!ids1[i].Equals(ids2[i]))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
            return true;
        }

        /// <summary>
        /// Builds a sort item from the job ID and the current mStatus, with Priority from the
        /// "Priority" column. A null column value gives 0, and non-numeric text throws. When the
        /// media size lookup fails, the size is 0 and JobUnit is left unset.
        /// </summary>
        private void SendSortItemEvent(ICachedJob item)
        {            
            try
            {
                JobUpdateHandler lEvent = this.mJobUpdateEventHandler;
                if (lEvent != null)
                {
                    JobSortItem lSortItem = new JobSortItem(item.JobID, this.mStatus);
                    lSortItem.Priority = Convert.ToInt32(item.GetColumnValue("Priority"));

                    double lSize;
                    if (this._cpSystem.SystemDB.DBGUI.GetMediaSizeUsedByJob(item.JobID, out lSize))
                    {
                        lSortItem.JobUnit = _cpSystem.SystemDefaults.DefaultUnit;
                        lSortItem.JobSize = lSize;
                    }
                    else
                    {
                        lSortItem.JobSize = 0;
                    }


                    lEvent(lSortItem);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        #endregion

        #region DragDrop

        /// <summary>
        /// Tags each part with the ItemID text and registers it as a drag source, so a drag from
        /// any part carries the same ID. The tag holds the ID as it is at this call, so ItemID must
        /// be set first.
        /// </summary>
        public void MakeSender()
        {
            mLayoutPreview.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(mLayoutPreview, GetDragDropDataFromQueueItem);
            mProgressBar.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(mProgressBar, GetDragDropDataFromQueueItem);
            mStatusPictureBox.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(mStatusPictureBox, GetDragDropDataFromQueueItem);
            mStatusPanel.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(mStatusPanel, GetDragDropDataFromQueueItem);
            mPreviewPanel.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(mPreviewPanel, GetDragDropDataFromQueueItem);
            Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(this, GetDragDropDataFromQueueItem);
        }

        /// <summary>
        /// Returns Move data built from the source control's tag, or null for a source that is not
        /// a Control. Each drag start also toggles selection through HandleControlClicked.
        /// </summary>
        private IDragDropData GetDragDropDataFromQueueItem(object source)
        {
            DragDropData<string> data = null;
            Control control = source as Control;
            if (control != null)
            {
                data = new DragDropData<string>(control.Tag.ToString(), DragDropEffects.Move);
            }
            HandleControlClicked();
            return data;
        }

        #endregion DragDrop       
    }
}
