/*
 * Shows one print-queue job as a tile in a WinForms strip: a layout preview image, a status bar
 * coloured by print status with an icon, and a progress bar. OnLoad asks the header cache manager
 * for the job, and the cache answers through OnCacheItemUpdate. If an MRE is set, that callback
 * only hands the item to a waiting thread. Otherwise it moves to the UI thread, reads name, status
 * and progress into the tooltip, status bar and progress bar, then raises JobUpdate with a sort
 * item. Previews are requested in OnROIEnter, cancelled in OnROILeft, and swapped in by
 * OnPreviewChange on the UI thread. Clicks toggle selection and raise SelectionChanged, hover
 * changes the background, left and right arrows raise NextItem, and MakeSender registers the tile
 * and its children as drag sources that carry the item ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Selection;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using BasicTools.DragDrop;
using IListSource = QUARORIO.CPTypes.Interfaces.IListSource;

namespace QUARORIO.ColorProof.JobListView.Queue
{   
    /// <summary>
    /// Queue Strip Element representing a Job.
    /// </summary> 
    [Description("Queue Strip Element representing a Job")]
    public class QueueStripListItem<THeader> : UserControl, IQueueStripListItem, IROIStateChanged, ICacheClient<THeader>, IItem where THeader : ICacheItem, IListHeader<ItemOfJobList>, IListProperties
    {
        #region Variables & Constants

        // Internal
        private Guid mItemID = Guid.Empty;
        /// <summary>
        /// Cache manager that OnLoad queries for ItemID, passing this control as the client that
        /// later receives OnCacheItemUpdate.
        /// </summary>
        private ICacheManager<THeader> mHeaderItem = null;
        private System.Drawing.Bitmap _bm = new Bitmap(50, 50);
        /// <summary>
        /// The Name: can be FirstPageName, FileCount, CreationDateTime, etc.
        /// </summary>
        private string mNameID = string.Empty;
        /// <summary>
        /// Created in the constructor with OnPreviewChange as its callback; OnROIEnter starts its
        /// requests and OnROILeft cancels them.
        /// </summary>
        private IPreviewRequestor mPreviewRequestor = null;
        /// <summary>
        /// Starting at Unrecognized means the comparison in UpdateJobEntries sees a change on the
        /// first update carrying any other status, so SetStatus runs and sets the bar colour and
        /// icon.
        /// </summary>
        private PrintStatus mStatus = PrintStatus.Unrecognized; // it is important for the somgotic state to be invalid

        /// <summary>
        /// Kept separately from the selection flag, so that deselecting can restore either the
        /// hover colour or the normal colour.
        /// </summary>
        private bool mMouseHovering = false;
       
        // Properties
        private bool mIsSelected = false;
        /// <summary>
        /// Alpha 140 makes the black shadow lines drawn by OnPaint semi-transparent.
        /// </summary>
        private Color mShadowColor = Color.FromArgb(140, 0, 0, 0);
        /// <summary>
        /// Hover, selected and normal colours are applied to mPreviewPanel's background, not to the
        /// status bar.
        /// </summary>
        private Color mHoverColor = Color.FromArgb(255, 243, 246, 251);
        private Color mSelectedColor = Color.FromArgb(255, 165, 205, 242);
        private Color mNormalColor = Color.White;
        /// <summary>
        /// SetStatus copies these status colours onto mStatusPanel. Changing one later does not
        /// repaint the bar until a different status arrives.
        /// </summary>
        private Color mRippingColor = Color.FromArgb(255, 177, 177, 177);
        private Color mPrintingColor = Color.FromArgb(255, 41, 125, 41);
        private Color mReadyColor = Color.FromArgb(255, 90, 212, 107);
        private Color mOnHoldColor = Color.FromArgb(255, 135, 180, 255);
        private Color mWaitForUserColor = Color.FromArgb(255, 255, 162, 0);
        private Color mErrorColor = Color.FromArgb(255, 178, 43, 43);
        private Color mUnknownStatusColor = Color.DeepPink;

        // Designer controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox mLayoutPreview;
        private System.Windows.Forms.Panel mStatusPanel;
        private System.Windows.Forms.PictureBox mStatusPictureBox;
        private QUARORIO.Controls.QueueStripListItemProgressBar mProgressBar;
        private System.Windows.Forms.Panel mPreviewPanel;
        private System.Windows.Forms.ToolTip mToolTip;
        #endregion
        #region Public Properties

        /// <summary>
        /// Read by SendSortItemEvent for the job's media size and default unit; it is assigned at
        /// the end of the constructor.
        /// </summary>
        ICPSystem _cpSystem = null;
        /// <summary>
        /// Set by CleanUp. OnPreviewChange checks it and drops preview callbacks that arrive after
        /// disposal.
        /// </summary>
        bool _disposed = false;

        /// <summary>
        /// When set, SetUIProgress reports each cache update through it, and OnLoad no longer
        /// requests the cache item itself.
        /// </summary>
        public IProgress UIProgress
        {
            set
            {
                _uiprogress = value;
            }
        }

        IProgress _uiprogress = null;
        /// <summary>
        /// Holds the last item handed over through the MRE path. A later null (deleted) update in
        /// the non-MRE path redraws from it and then clears it.
        /// </summary>
        THeader _iItem = default(THeader);
        ManualResetEvent _mre;

        /// <summary>
        /// While set, OnCacheItemUpdate does no UI work: it stores the item in _iItem and signals
        /// this event so a waiting thread can take it.
        /// </summary>
        public ManualResetEvent MRE
        {
            set
            {
                _mre = value;
            }
        }

        /// <summary>
        /// Gets or sets the Job item data
        /// </summary>
        [Browsable(false), Description("Job item data"), Category("Data")]
        public ICacheManager<THeader> HeaderItem
        {
            get { return mHeaderItem; }
            set { mHeaderItem = value; }
        }
        /// <summary>
        /// Gets or sets the Name Idetifier
        /// </summary>
        [Browsable(false), Description("Name Idetifier"), Category("Data")]
        public string NameID
        {
            get { return mNameID; }
            set { mNameID = value; }
        }
        /// <summary>
        /// Gets or sets the SelectedStatus of the Item
        /// </summary>
        [Browsable(true), Description("Selected Status"), Category("Behavior")]
        public bool IsSelected
        {
            get
            {
                return mIsSelected;
            }
            set
            {
                // This setter changes only the colour. Unlike SetAsSelected, it never raises
                // SelectionChanged.
                mIsSelected = value;
                if (mIsSelected)
                {
                    mPreviewPanel.BackColor = mSelectedColor;
                }
                else
                {
                    // Falls back to the hover or normal colour, depending on whether the mouse is
                    // still over the tile.
                    SetMouseOver(mMouseHovering);
                }
            }
        }
        /// <summary>
        /// Gets the current print Status
        /// </summary>
        [Browsable(true),Description("Gets the current print Status"),Category("Behavior")]
        public PrintStatus CurrentPrintStatus
        {
            get
            {
                return mStatus;
            }
        }
        /// <summary>
        /// Gets the current Status color
        /// </summary>
        [Browsable(true), Description("Gets the current Status Color"), Category("Behavior")]
        public Color CurrentStatusColor
        {
            get
            {
                // Reads the panel itself, so the value is whatever SetStatus last applied, or the
                // designer's White before any status has arrived.
                return mStatusPanel.BackColor;
            }
        }
        /// <summary>
        /// Gets or sets the current Shadow Color
        /// </summary>
        [Browsable(true), Description("Drop Shadow Color"), Category("Appearance")]
        public Color ShadowColor
        {
            get
            {
                return mShadowColor;
            }
            set
            {
                mShadowColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Hover Color
        /// </summary>
        [Browsable(true), Description("Rollover Color"), Category("Appearance")]
        public Color HoverColor
        {
            get
            {
                return mHoverColor;
            }
            set
            {
                mHoverColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Selected Color
        /// </summary>
        [Browsable(true), Description("Selected Color"), Category("Appearance")]
        public Color SelectedColor
        {
            get
            {
                return mSelectedColor;
            }
            set
            {
                mSelectedColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Normal Color
        /// </summary>
        [Browsable(true), Description("Normal Default Color"), Category("Appearance")]
        public Color NormalColor
        {
            get
            {
                return mNormalColor;
            }
            set
            {
                mNormalColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Rippling Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is Ripping"), Category("Appearance")]
        public Color RippingColor
        {
            get
            {
                return mRippingColor;
            }
            set
            {
                mRippingColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Printing Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is Printing"), Category("Appearance")]
        public Color PrintingColor
        {
            get
            {
                return mPrintingColor;
            }
            set
            {
                mPrintingColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Ready Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is Ready"), Category("Appearance")]
        public Color ReadyColor
        {
            get
            {
                return mReadyColor;
            }
            set
            {
                mReadyColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current OnHold Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is On Hold"), Category("Appearance")]
        public Color OnHoldColor
        {
            get
            {
                return mOnHoldColor;
            }
            set
            {
                mOnHoldColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current WaitForUser Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is Waiting for User action"), Category("Appearance")]
        public Color WaitForUserColor
        {
            get
            {
                return mWaitForUserColor;
            }
            set
            {
                mWaitForUserColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Error Color
        /// </summary>
        [Browsable(true), Description("Color of Status Bar when the job is in error"), Category("Appearance")]
        public Color ErrorColor
        {
            get
            {
                return mErrorColor;
            }
            set
            {
                mErrorColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the current Unknown Status Color
        /// </summary>
        [Browsable(true), Description("Color of any other Job Status"), Category("Appearance")]
        public Color UnknownStatusColor
        {
            get
            {
                return mUnknownStatusColor;
            }
            set
            {
                mUnknownStatusColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the item
        /// </summary>
        [Browsable(false), Category("Data"), Description("Gets or sets the ID of the item")]
        public Guid ItemID
        {
            get
            {
                return mItemID;
            }
            set
            {
                mItemID = value;
            }
        }

        /// <summary>
        /// Sets the Context Menu Strip
        /// </summary>
        [Browsable(false), Category("Behavior"), Description("Sets the Context Menu Strip")]
        public ContextMenuStrip ItemMenu
        {
            set
            {
                // Assigns the menu to the UserControl, so it opens from a right-click on the tile.
                this.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// UNUSED
        /// </summary>
        [Browsable(false), Category("Behavior"), Description("UNUSED")]
        public IColumnProvider ColumnProvider
        {
            set {}
        }

        /// <summary>
        /// Sets the SelectedItems (UNUSED)
        /// </summary>
        [Browsable(false), Category("Behavior"), Description("Sets the SelectedItems (UNUSED)")]
        public IReadItemSelection SelectedItems
        {
            set
            {
                mSelection = value;
            }
        }


        /// <summary>
        /// Gets or sets the Collapsed/Expanded status (UNUSED)
        /// </summary>
        [Browsable(false), Category("Behavior"), Description("Gets or sets the Collapsed/Expanded status (UNUSED)")]
        public bool IsCollapsed
        {
            get
            {
                // Always reports false, and the setter discards its value.
                return false;
            }
            set {}
        }
        /// <summary>
        /// Gets or sets the dark side (UNUSED)
        /// </summary>
        [Browsable(false), Category("Appearance"), Description("Gets or sets the dark side (UNUSED)")]
        public bool DarkerItem
        {
            get
            {
                return false;
            }
            set {}
        }
        #endregion
        #region Public Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iCPSystem"></param>
        /// <param name="iMainCache"></param>
        /// <param name="fastAreaPreview"></param>
        public QueueStripListItem(ICPSystem iCPSystem, IMainCache iMainCache, bool fastAreaPreview)
        {
            try
            {
                // The ID starts empty, so OnLoad, OnROIEnter and SetAsSelected skip their cache,
                // preview and event work until a caller assigns ItemID.
                mItemID = Guid.Empty;
                InitializeComponent();
                this.Visible = true;
                mPreviewPanel.BackColor = mNormalColor;
                // The requestor calls OnPreviewChange back when a preview is ready; that callback
                // may arrive on another thread, which OnPreviewChange handles.
                mPreviewRequestor = iCPSystem.SystemCreatorPreviewRequestor(iCPSystem, OnPreviewChange, iMainCache, "QueueStripListItem", fastAreaPreview);
                // Initial 40x40 limit; OnROIEnter and the Resize handler later replace it with the
                // size of the layout preview box.
                mPreviewRequestor.MaxJobPreviewSize = new Size(40, 40);
                mPreviewRequestor.JobPreviewAlways = true;
                mPreviewRequestor.EnableSoftProof = QUARORIO.CP.Properties.Settings.Default.SoftProofForQueue;
                // Must run after InitializeComponent, because it walks the child controls created
                // there. Children added later get no click or hover handlers.
                ConnectEvents();
                _cpSystem = iCPSystem;
            } 
            catch (Exception ex)
            {
                // The error is logged and rethrown, so a failed requestor setup fails
                // construction.
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        #endregion

        public bool PreviewRequestStarted
        {
            get { return _previewRequestStarted; }
        }

        private bool _previewRequestStarted = false;

        #region IROIStateChanged Implementation
        /// <summary>
        /// IROIStateChanged Implementation
        /// </summary>
        /// <returns></returns>
        public IQuarorioResult OnROIEnter()
        {
            // The flag makes repeated enter calls no-ops while a request is outstanding.
            if (_previewRequestStarted)
                return QuarorioResultFactory.GetSuccess();

            // With an empty ID no request is made and the flag stays false, so a later entry after
            // ItemID is set will still start the preview.
            if (ItemID != Guid.Empty)
            {
                // Matches the request to the box's current size, so the returned image fits the
                // picture box.
                mPreviewRequestor.MaxJobPreviewSize = new Size(mLayoutPreview.Width, mLayoutPreview.Height);
                mPreviewRequestor.CreateJobPreview(ItemID);
                _previewRequestStarted = true;
            }
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// IROIStateChanged Implementation
        /// </summary>
        /// <returns></returns>
        public IQuarorioResult OnROILeft()
        {
            // Cancels only a request this control started. The flag is cleared only when ItemID is
            // non-empty, mirroring OnROIEnter.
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

        #region ICacheClient<THeader> Implementation
        /// <summary>
        /// ICacheClient<THeader> Implementation
        /// </summary>
        /// <param name="iItem"></param>
        public void OnCacheItemUpdate(THeader iItem)
        {
            // MRE handoff path: no UI or controls are touched here, so this branch is fine to run
            // on the cache's thread.
            if (_mre != null)
            {
                _iItem = iItem;
                _mre.Set();
            }
            else
            {
                try
                {
                    // The item has been deleted
                    if (iItem == null)
                    {
                        // Only an item stored earlier through the MRE path can be redrawn here; if
                        // there is none, the deletion is ignored.
                        if (_iItem != null)
                        {
                            String itemName = string.Empty;
                            if (!string.IsNullOrEmpty(NameID))
                                itemName = _iItem.GetColumnValue(NameID);
                            int itemStatus = _iItem.HeaderStatus;
                            int itemProgress = _iItem.HeaderProgress;

                            SetUIProgress("updating from db: " + itemName);
                            UpdateJobEntries(itemName, itemStatus, itemProgress);
                            _iItem = default(THeader);
                        }
                    }
                    else
                    {
                        // Re-enters this same method on the UI thread. BeginInvoke returns at
                        // once, so the cache's thread does not wait for the redraw.
                        if (InvokeRequired)
                        {   
                            BeginInvoke(new CacheClientCallback<THeader>(OnCacheItemUpdate), iItem);
                        }
                        else
                        {
                            String itemName = string.Empty;
                            if (!string.IsNullOrEmpty(NameID))
                                itemName = iItem.GetColumnValue(NameID);
                            int itemStatus = iItem.HeaderStatus;
                            int itemProgress = iItem.HeaderProgress;

                            SetUIProgress("updating from db: " + itemName);
                            UpdateJobEntries(itemName, itemStatus, itemProgress);
                            
                            // Raised after UpdateJobEntries, so the sort item built from mStatus
                            // already carries the new status.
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
        #region IQueueStripListItem Implementation
        /// <summary>
        /// IQueueStripListItem Implementation
        /// </summary>
        /// <param name="args"></param>
        public void SelectNextItem(NextItemEventArgs args)
        {
        }
        /// <summary>
        /// IQueueStripListItem Implementation
        /// </summary>
        public void UpdateSelection()
        {
            
        }

        /// <summary>
        /// Selecting through SetAsSelected(true) raises SelectionChanged only if the tile was not
        /// already selected and ItemID is set.
        /// </summary>
        public void SetFocus()
        {
           SetAsSelected(true);
        }

        /// <summary>
        /// Every column ID is reported as sortable.
        /// </summary>
        public bool IsSortable(string columnID)
        {
            return true;
        }
        #endregion

        #region Event Overrides
        /// <summary>
        /// Handles the control painting
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws 3-pixel shadow lines along the right and bottom edges, inside the 3-pixel
            // right and bottom Padding set in the designer. At 257x175 the vertical line runs at
            // x=255 from y=2 to 175, and the horizontal line at y=173 from x=2 to 254. Saving and
            // restoring the graphics state leaves e.Graphics as it was.
            base.OnPaint(e);

            System.Drawing.Drawing2D.GraphicsState gs = e.Graphics.Save();
            Pen p = new Pen(mShadowColor, 3);
            e.Graphics.DrawLine(p, Width - 2, 2, Width - 2, Height);
            e.Graphics.DrawLine(p, 2, Height - 2, Width - 3, Height - 2);
            p.Dispose();
            e.Graphics.Restore(gs);
        }
        /// <summary>
        /// Handles the key presses
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            try
            {
                // Left and right only raise NextItem with a direction. The key still goes to the
                // base handler, whose result alone decides what is returned.
                if (keyData == Keys.Left)
                {
                    if (NextItem != null)
                        NextItem(this, new NextItemEventArgs(NextItemEventArgs.directions.left, Keys.None));
                }
                else if (keyData == Keys.Right)
                {
                    if (NextItem != null)
                        NextItem(this, new NextItemEventArgs(NextItemEventArgs.directions.right, Keys.None));
                }

                handled = base.ProcessCmdKey(ref msg, keyData);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }

            return handled;
        }
        #endregion

        #region Public Event(s)
        /// <summary>
        /// Raised when navigating to the neighbouring item
        /// </summary>
        public event EventHandler<NextItemEventArgs> NextItem;
        public event EventHandler<SelectEventArgs> SelectionChanged;
        public event EventHandler<CollapseEventArgs> CollapsedChanged;
        public event EventHandler<ItemCountEventArgs> ItemNumberChanged;

        private event JobUpdateHandler mJobUpdateEventHandler;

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
        #endregion
        #region Private Methods

        /// <summary>
        /// Reports progress 0 with the text; the cancel flag it returns is not read.
        /// </summary>
        private void SetUIProgress(string info)
        {
            if (_uiprogress != null)
            {
                bool cancel = false;
                this._uiprogress.ShowProgress(0, info, ref cancel);
            }
        }

        /// <summary>
        /// Cleans up the class
        /// </summary>
        private void CleanUp()
        {
            try
            {
                // Set first, so preview callbacks arriving during teardown return before touching
                // the requestor or the picture box.
                _disposed = true;
                if (mPreviewRequestor != null)
                {
                    mPreviewRequestor.Dispose();
                }
                    
                if (mPreviewRequestor != null)
                    mPreviewRequestor = null;
                    
                if (mLayoutPreview.Image != null)
                    mLayoutPreview.Image.Dispose();
                    
                if (mLayoutPreview != null)
                    mLayoutPreview.Dispose();

                if (mStatusPanel != null)
                    mStatusPanel.Dispose();

                if (mStatusPictureBox != null)
                    mStatusPictureBox.Dispose();

                if (mProgressBar != null)
                    mProgressBar.Dispose();

                if (mPreviewPanel != null)
                    mPreviewPanel.Dispose();

                if (mToolTip != null)
                    mToolTip.Dispose();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Connects all the control events
        /// </summary>
        private void ConnectEvents()
        {
            try
            {
                // The control's own handlers are wired here, and the overload below wires every
                // descendant. The children cover the tile's surface, so without them their clicks
                // and hovers would not reach the tile.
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
        /// Recursive method to connect the events to child controls
        /// </summary>
        /// <param name="iControl"></param>
        private void ConnectEvents(Control iControl)
        {
            try
            {
                // Depth-first: each child gets the three handlers, then its own children are
                // visited. This way controls nested in mStatusPanel and mPreviewPanel are covered.
                foreach (Control cntrl in iControl.Controls)
                {
                    cntrl.Click += new System.EventHandler(ControlClicked);
                    cntrl.MouseHover += new System.EventHandler(ControlMouseHover);
                    cntrl.MouseLeave += new System.EventHandler(ControlMouseLeave);

                    if (cntrl.Controls.Count > 0)
                        ConnectEvents(cntrl);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates the control with the Job Values
        /// </summary>
        /// <param name="iName"></param>
        /// <param name="iState"></param>
        /// <param name="iProgress"></param>
        private void UpdateJobEntries(String iName, int iState, int iProgress)
        {
            // The tooltip text stays empty unless something changed. A new status yields its
            // label; a new progress value strictly between 0 and 100 is formatted with that label.
            // For example, status unchanged and progress 40 to 55 gives the format applied to an
            // empty label and "55"; progress reaching 100 adds nothing.
            try
            {
                String tempStr = String.Empty;
                
                // File Name
                mToolTip.ToolTipTitle = iName;

                // State
                if (mStatus != (PrintStatus) iState)
                {
                    tempStr = SetStatus(iState);
                }

                // Progress
                if (iProgress != mProgressBar.ProgressValue)
                {
                    mProgressBar.ProgressValue = iProgress;
                    if (mProgressBar.ProgressValue > 0 && mProgressBar.ProgressValue < 100)
                        tempStr = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ShortPercentThroughTaskFormat, tempStr, mProgressBar.ProgressValue.ToString());
                }

                // Tool tips
                mToolTip.SetToolTip(mLayoutPreview, tempStr);
                // Only the layout preview and the tile itself get the tooltip; the status bar
                // children do not.
                mToolTip.SetToolTip(this, tempStr);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Sets the status icon
        /// </summary>
        /// <param name="iPrintStatus"></param>
        /// <returns></returns>
        private String SetStatus(int iPrintStatus)
        {
            // Stores the new status, then looks up the localized label using the enum name at
            // position iPrintStatus in Enum.GetNames.
            string strStatus = String.Empty;

            try
            {
                mStatus = (PrintStatus)iPrintStatus;
                String[] pstatus = Enum.GetNames(typeof(PrintStatus));

                if (pstatus == null)
                    strStatus = ((PrintStatus)mStatus).ToString();
                else
                    strStatus = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrintStatus), pstatus[iPrintStatus]);

                // Maps the status to a bar colour and icon. The processing statuses share the
                // printing look; Completed, Demo, SubmitToRip and DemoJobAlreadyDone use the
                // printing colour with no icon; any other value gets the unknown colour.
                switch (mStatus)
                {
                    case PrintStatus.InRip:
                        mStatusPanel.BackColor = mRippingColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_ripping;
                        break;
                    case PrintStatus.Processing: //Processing (13) - Processing (15)
                    case PrintStatus.Processing_Screen_Preview:
                    case PrintStatus.ProcessingColorManagement:
                    case PrintStatus.Printing:
                        mStatusPanel.BackColor = mPrintingColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_printing;
                        break;
                    case PrintStatus.RIPProcessed:
                        mStatusPanel.BackColor = mReadyColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_ready;
                        break;
                    case PrintStatus.Queued:
                        mStatusPanel.BackColor = mReadyColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_waiting_for_nesting;
                        break;
                    case PrintStatus.Held:
                        mStatusPanel.BackColor = mOnHoldColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_hold;
                        break;
                    case PrintStatus.WaitingForPaperChange:
                        mStatusPanel.BackColor = mWaitForUserColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_waiting_for_paper_change;
                        break;
                    case PrintStatus.Error:
                        mStatusPanel.BackColor = mErrorColor;
                        mStatusPictureBox.Image = Resources._0320_Printqueue_error;
                        break;
                    case PrintStatus.Completed:
                    case PrintStatus.Demo:
                    case PrintStatus.SubmitToRip:
                    case PrintStatus.DemoJobAlreadyDone:
                        mStatusPanel.BackColor = mPrintingColor;
                        mStatusPictureBox.Image = null;
                        break;
                    default:
                        mStatusPanel.BackColor = mUnknownStatusColor;
                        mStatusPictureBox.Image = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
            return strStatus;
        }
        /// <summary>
        /// Sets the mouse over (hover) color
        /// </summary>
        /// <param name="iMouseHovering"></param>
        private void SetMouseOver(bool iMouseHovering)
        {
            try
            {
                // The hover state is stored even while selected, so a later deselection shows the
                // right colour. Invalidate runs only when the hover state actually flips and the
                // tile is not selected.
                bool needRefresh = false;

                if (mMouseHovering != iMouseHovering)
                    needRefresh = true;

                mMouseHovering = iMouseHovering;
                if (!mIsSelected)
                {
                    if (mMouseHovering)
                        mPreviewPanel.BackColor = mHoverColor;
                    else
                        mPreviewPanel.BackColor = mNormalColor;

                    // Fix the redrawing
                    if (needRefresh)
                        mPreviewPanel.Invalidate();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Sets the selected status
        /// </summary>
        /// <param name="iIsSelected"></param>
        private void SetAsSelected(bool iIsSelected)
        {
            try
            {
                // SelectionChanged fires only on a real change and only once ItemID is set. It
                // reports a JobOrOutput selection item with the new state.
                bool changeStatus = false;
                if (mIsSelected != iIsSelected)
                    changeStatus = true;

                mIsSelected = iIsSelected;

                if (mIsSelected)
                {
                    mPreviewPanel.BackColor = mSelectedColor;
                }
                else
                {
                    SetMouseOver(mMouseHovering);
                }

                if ((changeStatus) && (SelectionChanged != null) && (mItemID != Guid.Empty))
                {
                    QUARORIO.Selection.SelectionItem si = new QUARORIO.Selection.SelectionItem(mItemID, SelectableType.JobOrOutput);
                    SelectionChanged(this, new SelectEventArgs(si, mIsSelected, false));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Requests the job only when ItemID and the header manager are set and no UIProgress is
        /// attached. The result arrives later in OnCacheItemUpdate, not as a return value.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            try
            {
                if (ItemID != Guid.Empty && mHeaderItem != null && _uiprogress == null)
                    mHeaderItem.GetCacheItem(ItemID, this, false);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Keeps later preview requests sized to the anchored picture box. A request already
        /// running keeps its old size.
        /// </summary>
        private void QueueStripListItemResize(object sender, EventArgs e)
        {
            try
            {
                mPreviewRequestor.MaxJobPreviewSize = new Size(mLayoutPreview.Width, mLayoutPreview.Height);
            
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Handles the on-preview change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewChange(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                // Drops previews that arrive after CleanUp.
                if(_disposed) return;

                // Three outcomes: true means marshal to the UI thread and return; null means the
                // handle does not exist yet, so the preview is traced and dropped; false means
                // continue here on the UI thread.
                bool? needsInvoke = InvokeCheck.InvokeRequiredShort(this);
                if (needsInvoke == true)
                {
                    BeginInvoke(new LayoutPreviewDelegate(OnPreviewChange), sender, e);
                    return;
                }

                if (needsInvoke == null)
                {
                    Trace.WriteLine("QueueStripListItem: seems that handle is not created to receive Preview.");
                    return;
                }

                // The previous image is disposed before it is replaced. The control keeps a clone,
                // so it owns its own copy rather than the event argument's image.
                if (mLayoutPreview.Image != null)
                    mLayoutPreview.Image.Dispose();

                mLayoutPreview.Image = (Image)e.PreviewImage.Clone();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Signature used to marshal OnPreviewChange through BeginInvoke.
        /// </summary>
        public delegate void LayoutPreviewDelegate(object sender, LayoutPreviewEventArgs e);
        /// <summary>
        /// Handles the mouse-hover leave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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
        /// Handles the mouse-hover
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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
        /// <summary>
        /// Handles the control clicked events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlClicked(object sender, EventArgs e)
        {
            // Wired to the tile and every child by ConnectEvents, so a click anywhere on the tile
            // toggles selection.
            HandleControlClicked();
        }

        private void HandleControlClicked()
        {
            try
            {
                // Toggles selection: a second click deselects and raises SelectionChanged again.
                SetAsSelected(!mIsSelected);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }

        #endregion

        #region ICacheClient<THeader> Add-on Implementation

        public IListSource ListSource
        {
            get { return mListSource; }
            set { mListSource = value; }
        }
        IListSource mListSource = null;
        IReadItemSelection mSelection = null;

        /// <summary>
        /// Compares two ID lists in order: equal only with the same length and the same ID at each
        /// index. For example [a,b] against [b,a] is false, and two empty lists are true.
        /// </summary>
        private bool IsEqual(List<Guid> ids1, List<Guid> ids2)
        {
            try
            {
                if (ids1.Count != ids2.Count)
                    return false;

                for (int i = 0; i < ids1.Count; i++)
                {
                    if (ids1[i] != ids2[i])
                        return false;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
            return true;
        }

        private void SendSortItemEvent(THeader item)
        {
            try
            {
                // The handler is copied to a local first, so a listener removed between the null
                // check and the call cannot cause a null invocation.
                JobUpdateHandler evnt = mJobUpdateEventHandler;

                if (evnt != null)
                {
                    // The sort key uses mStatus, which UpdateJobEntries has already updated for
                    // this item.
                    JobSortItem sortItem = new JobSortItem(item.ID, mStatus);
                    // Add priority
                    sortItem.Priority = Convert.ToInt32(item.GetColumnValue("Priority"));

                    // Add the media size used
                    double mediaSize;
                    // If the lookup fails, JobSize is forced to 0 and JobUnit keeps whatever
                    // JobSortItem starts with.
                    bool dbResult = _cpSystem.SystemDB.DBGUI.GetMediaSizeUsedByJob(item.ID, out mediaSize);

                    if (dbResult)
                    {
                        // Job Unit
                        sortItem.JobUnit = _cpSystem.SystemDefaults.DefaultUnit;

                        // Media Size
                        sortItem.JobSize = mediaSize;
                    }
                    else
                    {
                        sortItem.JobSize = 0;
                    }

                    // Listeners are called synchronously on the UI thread that ran
                    // OnCacheItemUpdate.
                    evnt(sortItem);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
	    #endregion

        #region Drag'n'drop making sender 
        /// <summary>
        /// Writes the current ItemID as a string into each part's Tag and registers that part as a
        /// drag source. GetDragDropDataFromQueueItem reads the ID back from Tag, so this must run
        /// after ItemID is set, and it must run again if ItemID changes.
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

            this.Tag = mItemID.ToString();
            DragDropHandler.Instance.MakeSender(this, GetDragDropDataFromQueueItem);
        }

        /// <summary>
        /// Builds Move data from the source control's Tag. A source that is not a Control yields
        /// null data.
        /// </summary>
        private IDragDropData GetDragDropDataFromQueueItem(object source)
        {
            DragDropData<string> dd = null;
            if (source is Control)
            {
                dd = new DragDropData<string>(((Control)source).Tag.ToString(), DragDropEffects.Move);
            }

            // Starting a drag also toggles selection, the same as a click.
            HandleControlClicked();

            return dd;
        }

        #endregion

        /// <summary>
        /// Managed cleanup runs only when disposing explicitly: CleanUp first, then the designer
        /// container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mLayoutPreview = new System.Windows.Forms.PictureBox();
            this.mStatusPanel = new System.Windows.Forms.Panel();
            this.mProgressBar = new QUARORIO.Controls.QueueStripListItemProgressBar();
            this.mStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.mPreviewPanel = new System.Windows.Forms.Panel();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mLayoutPreview)).BeginInit();
            this.mStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusPictureBox)).BeginInit();
            this.mPreviewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLayoutPreview
            // 
            this.mLayoutPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLayoutPreview.BackColor = System.Drawing.Color.Transparent;
            this.mLayoutPreview.Location = new System.Drawing.Point(3, 2);
            this.mLayoutPreview.Margin = new System.Windows.Forms.Padding(2);
            this.mLayoutPreview.Name = "mLayoutPreview";
            this.mLayoutPreview.Size = new System.Drawing.Size(249, 156);
            this.mLayoutPreview.TabIndex = 0;
            this.mLayoutPreview.TabStop = false;
            // 
            // mStatusPanel
            // 
            this.mStatusPanel.BackColor = System.Drawing.Color.White;
            this.mStatusPanel.Controls.Add(this.mProgressBar);
            this.mStatusPanel.Controls.Add(this.mStatusPictureBox);
            this.mStatusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mStatusPanel.ForeColor = System.Drawing.Color.White;
            this.mStatusPanel.Location = new System.Drawing.Point(0, 160);
            this.mStatusPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.mStatusPanel.MaximumSize = new System.Drawing.Size(2000, 12);
            this.mStatusPanel.Name = "mStatusPanel";
            this.mStatusPanel.Size = new System.Drawing.Size(254, 12);
            this.mStatusPanel.TabIndex = 1;
            // 
            // mProgressBar
            // 
            this.mProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.mProgressBar.ForeColor = System.Drawing.Color.White;
            this.mProgressBar.Location = new System.Drawing.Point(3, 3);
            this.mProgressBar.Margin = new System.Windows.Forms.Padding(3, 3, 2, 2);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.ProgressValue = 0;
            this.mProgressBar.Size = new System.Drawing.Size(237, 5);
            this.mProgressBar.TabIndex = 0;
            // 
            // mStatusPictureBox
            // 
            this.mStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mStatusPictureBox.Location = new System.Drawing.Point(242, 0);
            this.mStatusPictureBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.mStatusPictureBox.Name = "mStatusPictureBox";
            this.mStatusPictureBox.Size = new System.Drawing.Size(10, 10);
            this.mStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.mStatusPictureBox.TabIndex = 1;
            this.mStatusPictureBox.TabStop = false;
            // 
            // mPreviewPanel
            // 
            this.mPreviewPanel.BackColor = System.Drawing.Color.White;
            this.mPreviewPanel.Controls.Add(this.mLayoutPreview);
            this.mPreviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPreviewPanel.Location = new System.Drawing.Point(0, 0);
            this.mPreviewPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mPreviewPanel.Name = "mPreviewPanel";
            this.mPreviewPanel.Size = new System.Drawing.Size(254, 160);
            this.mPreviewPanel.TabIndex = 0;
            // 
            // QueueStripListItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mPreviewPanel);
            this.Controls.Add(this.mStatusPanel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "QueueStripListItem";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.Size = new System.Drawing.Size(257, 175);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Resize += new System.EventHandler(this.QueueStripListItemResize);
            ((System.ComponentModel.ISupportInitialize)(this.mLayoutPreview)).EndInit();
            this.mStatusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mStatusPictureBox)).EndInit();
            this.mPreviewPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Explicit IItem member that reports the control's own ContainsFocus.
        /// </summary>
        bool IItem.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        /// <summary>
        /// Forwards IItem subscriptions to the control's DoubleClick event, which fires only for
        /// double-clicks on the tile itself, since no child handlers are wired for it.
        /// </summary>
        event EventHandler IItem.DoubleClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }
    }
}
