/*
 * Shows one printer's queue as a strip: a printer info panel, then the print queue list and the
 * rip queue list, separated by a header splitter and a rip splitter. Init stores the services and
 * gives each list its own observer. It logs both observers into the filter service with opposite
 * InRip filters and subscribes them to queue job updates; Dispose runs CleanUp to drop those
 * subscriptions. Splitter positions are shared through an IQueueSplitterPosition: moves made here
 * are reported to it, and its change events and this control's resizes write positions back. Init
 * must succeed before the job methods are called, because the observers are created there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;
using System.Xml.Serialization;

using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.ColorProof.JobListView.Queue;
using QUARORIO.FilterEngine;
using QUARORIO.Controls;
using CPTools.ProductInfo.Boundaries;


namespace QUARORIO.CP.Queue
{
    /// <summary>
    /// Besides the area properties, callers reach the print list control, the printer ID and a
    /// context menu setter that applies one menu to both lists.
    /// </summary>
    public class NewQueueStrip : UserControl, QUARORIO.CPTypes.Interfaces.IQueueStrip
    {
        /// <summary>
        /// Event data for ItemDoubleClick; both identifiers can also be replaced after
        /// construction.
        /// </summary>
        public class ItemDoubleClickEventArgs : EventArgs
        {
            public ItemDoubleClickEventArgs(string parentID, string itemID)
            {
                _parentID = parentID;
                _itemID = itemID;
            }

            private string _parentID;
            public string ParentID
            {
                get { return _parentID; }
                set { _parentID = value; }
            }

            private string _itemID;
            public string ItemID
            {
                get { return _itemID; }
                set { _itemID = value; }
            }
        }

        #region fields

        /// <summary>
        /// Created in Init; each one is the item generator of one list control and receives the job
        /// list from its own filter.
        /// </summary>
        private JobQueueStripListObserver _jobQueueStripListObserverRip;
        private JobQueueStripListObserver _jobQueueStripListObserverPrint;

        private System.ComponentModel.IContainer components;

        private Guid _printerID;

        private ICPSystem _cpSystem;
        private IFilterService _filterService;

        private IQueueStripItemFactory _listFactory;
        private IQueueSplitterPosition _splitterObserver;

        /// <summary>
        /// Filter IDs handed out by the filter service in InitQueue and read again by CleanUp to
        /// detach the update callbacks; they are Guid.Empty before Init has run.
        /// </summary>
        private Guid _jobListFilterID = Guid.Empty;
        private Guid _ripListFilterID = Guid.Empty;

        #endregion

        #region Control-Template

        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.Panel _panelBottom;
        private QueuePrinterInfo _printerInfo;

        private System.Windows.Forms.Splitter _splitterLeft;
        private System.Windows.Forms.Splitter _splitterRight;
        private JobQueueStripListControl _jobQueueStripListControlPrint;
        private JobQueueStripListControl _jobQueueStripListControlRip;
        
        #endregion

        #region public

        public JobQueueStripListControl JobQueueStripListControlPrint { get { return _jobQueueStripListControlPrint; } }

        public Guid PrinterId
        {
            get { return _printerID; }
        }

        /// <summary>
        /// Write-only; the same menu instance is attached to both queue lists, so one menu serves
        /// either list.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip JobQueueContextMenuStrip
        {
            set
            {
                _jobQueueStripListControlPrint.ContextMenuStrip = value;
                _jobQueueStripListControlRip.ContextMenuStrip = value;
            }
        }

        #endregion

        #region private

        #region event handlers

        #region Left Splitter

        /// <summary>
        /// Raised by the shared splitter observer; applies the absolute header position, which is
        /// the width of the printer info panel docked before the left splitter.
        /// </summary>
        private void OuterHeaderSplitterPositionChanged(object sender,
                                                        QueueSplitterPosEventArg<int> e)
        {
            SetHeaderSplitterPosition(e.SplitterPosition);
        }

        #endregion

        #region Right Splitter

        /// <summary>
        /// Receives the rip splitter position as a fraction and converts it to pixels for this
        /// strip's current width.
        /// </summary>
        private void OuterRipSplitterPositionChanged(object sender,
                                                     QueueSplitterPosEventArg<double> e)
        {
            SetRipSplitterPosition(e.SplitterPosition);
        }

        #endregion

        #region helper

        /// <summary>
        /// Header positions are shared in absolute pixels, so every strip gets the same printer
        /// info width, such as the designer's 137.
        /// </summary>
        private void SetHeaderSplitterPosition(int absolutePosition)
        {
            if (_splitterLeft.SplitPosition != absolutePosition)
            {
                _splitterLeft.SplitPosition = absolutePosition;
            }
        }

        /// <summary>
        /// Rip positions are shared as fractions, so the proportion between the two lists survives
        /// resizes and differing strip widths.
        /// </summary>
        private void SetRipSplitterPosition(double relative)
        {
            int absolute = ConvertRipSplitterPositionToAbsolute(relative);

            if (_splitterRight.SplitPosition != absolute)
            {
                _splitterRight.SplitPosition = absolute;
            }
        }

        /// <summary>
        /// The base is the width left for the two queue lists after the printer info panel and both
        /// splitters. With Width 850, a 137 pixel info panel and two 5 pixel splitters, the base is
        /// 703, so 0.681 becomes Math.Round(478.7) = 479, the print list's width.
        /// </summary>
        private int ConvertRipSplitterPositionToAbsolute(double relative)
        {
            return (int)Math.Round(relative *
                                   (Width - _printerInfo.Width - _splitterLeft.Width -
                                    _splitterRight.Width));
        }

        /// <summary>
        /// Inverse of the conversion above, e.g. 479 / 703 ≈ 0.681. The double cast makes this
        /// floating-point division, so a zero base gives infinity or NaN rather than an exception.
        /// </summary>
        private double ConvertRipSplitterPositionToRelative(int absolute)
        {
            return absolute /
                   (double)(Width - _printerInfo.Width - _splitterLeft.Width - _splitterRight.Width);
        }

        #endregion

        /// <summary>
        /// e.X is the splitter's new left edge. Because the printer info panel starts at x 0, e.X
        /// equals the new panel width and is reported unchanged.
        /// </summary>
        private void _splitterLeft_SplitterMoved(object sender, SplitterEventArgs e)
        {
            _splitterObserver.SetHeaderSplitterPosition(this,
                                                                e.X);
        }

        /// <summary>
        /// Subtracting the print list's left edge turns the splitter's x coordinate into the print
        /// list width: a splitter at 621 with the list at 142 gives 479, reported as about 0.681.
        /// </summary>
        private void _splitterRight_SplitterMoved(object sender, SplitterEventArgs e)
        {
            _splitterObserver.SetRipSplitterPosition(this,
                                                                ConvertRipSplitterPositionToRelative(
                                                                    e.X -
                                                                    _jobQueueStripListControlPrint.Left));
        }

        /// <summary>
        /// Re-applies the shared positions so the relative rip position is recomputed for the new
        /// width. Growing from 850 to 1000 pixels turns 0.681 of 703 into 0.681 of 853, i.e. 581.
        /// </summary>
        private void QueueStrip_Resize(object sender, EventArgs e)
        {
            UpdateSplitterFromObserver();
        }
        #endregion

        /// <summary>
        /// Pulls both positions from the observer and applies them; called from Init once the
        /// printer info is set up, and after every resize.
        /// </summary>
        private void UpdateSplitterFromObserver()
        {
            int headerSplitterPosition =
                _splitterObserver.HeaderSplitterPosition;
            SetHeaderSplitterPosition(headerSplitterPosition);

            double ripSplitterPosition =
                _splitterObserver.RipSplitterPosition;
            SetRipSplitterPosition(ripSplitterPosition);
        }

        /// <summary>
        /// Only the print queue's observer is updated; the rip queue gets no call here.
        /// </summary>
        public void RemoveJobs(List<Guid> jobIds)
        {
            _jobQueueStripListObserverPrint.RemoveJobs(jobIds);
        }

        public void AddJobs(List<Guid> jobIds)
        {
            _jobQueueStripListObserverPrint.AddJobs(jobIds);
            // The added jobs are also shown with a throbber in the print list until
            // ReleaseLockJObsInList clears all throbbers.
            _jobQueueStripListControlPrint.SetJobWithThrobber(jobIds);
        }

        public void ReleaseLockJObsInList(ICollection<Guid> jobs)
        {
            // Clears every throbber in the print list, not only those of the passed jobs, then
            // hands the jobs to the observer's lock release.
            _jobQueueStripListControlPrint.RemoveAllThrobberFromJobs();
            _jobQueueStripListObserverPrint.RemoveJobsLock(false, jobs);
        }

        /// <summary>
        /// Logs one queue into the filter service, restricts it to this printer, adds the InRip
        /// status filter (the rip queue keeps only jobs in the RIP, the print queue all others),
        /// filters the job list and hands the result to the queue. Returns the first failing
        /// step's result; the update subscription made after login stays in place on a later
        /// failure.
        /// </summary>
        private IQuarorioResult InitQueue(IQueueStripList queueStripList,
                                     out Guid filterID,
                                     IListSource listSource,
                                     string jobListXml,
                                     bool ripMode,
                                     bool fastAreaPreview)
        {
            IQuarorioResult result = _filterService.LogIn<QUARORIO.CacheStructure.Job.ICachedJob>(listSource,
                                               queueStripList.OnJobListUpdate,
                                               out filterID);
            if (!result.Succeeded)
            {
                return result;
            }

            // The subscription is made right after login and before the filters are set; the
            // callback for the same filter ID is removed again in CleanUp.
            _cpSystem.UpdatesCollector.UpdatesQueueJobsEvent += _filterService.GetUpdatesCallback(filterID);

            result = _filterService.SetFilter(filterID,
                                                                           _printerID.ToString(),
                                                                           FilterType.PrintersJobFilter,
                                                                           false);
            if(!result.Succeeded)
            {
                return result;
            }

            result = _filterService.AddFilter(filterID,
                                                                           QUARORIO.CPTypes.PrintStatus.InRip.ToString(),
                                                                           FilterType.PrintStatusFilter, !ripMode);
            if (!result.Succeeded)
            {
                return result;
            }
            // DoFiltering writes the filtered items from the given job list XML into jobItems
            // through the ref parameter. jobItems starts as an empty string, so it stays empty if
            // nothing is written.
            var jobItems = string.Empty;

            _filterService.DoFiltering(filterID, jobListXml, ref jobItems);

            // The wrapper ties the filter service to this queue's filter ID, and the list receives
            // it together with the pre-filtered items.
            var filterWrapper = new QueueFilterDbSourceWrapper(_filterService, filterID);

            result =  queueStripList.Init(_cpSystem,
                                        filterWrapper,
                                        jobItems,
                                        _listFactory,
                                        fastAreaPreview,
                                        _printerID);
            if(!result.Succeeded)
            {
                return result;
            }

            return QuarorioResultFactory.GetSuccess();
            
        }

        /// <summary>
        /// _splitterObserver is only assigned in Init after the argument check, so a strip disposed
        /// without passing that check skips all unhooking.
        /// </summary>
        private void CleanUp()
        {
            if (_splitterObserver == null)
            {
                return;
            }

            _splitterObserver.HeaderSplitterPositionChanged -= OuterHeaderSplitterPositionChanged;
            _splitterObserver.RipSplitterPositionChanged -= OuterRipSplitterPositionChanged;

            _jobQueueStripListObserverPrint.JobUpdate -= _printerInfo.StripJobListChanged;

            // Both callbacks are requested again from the filter service by filter ID so they can
            // be removed from the updates event.
            _cpSystem.UpdatesCollector.UpdatesQueueJobsEvent -= _filterService.GetUpdatesCallback(_jobListFilterID);
            _cpSystem.UpdatesCollector.UpdatesQueueJobsEvent -= _filterService.GetUpdatesCallback(_ripListFilterID);
        }
        #endregion

        #region public
        /// <summary>
        /// Initializes the queue strip for the passed printer. Fails if one of the required services is not defined.
        /// </summary>
        /// <param name="cpSystem">The main system object.</param>
        /// <param name="filterService">The filter service used to filter the job lists of the queues.</param>
        /// <param name="listSource">The source of the jobs shown in the queues.</param>
        /// <param name="jobListXml">The job list to be filtered.</param>
        /// <param name="listFactory">The list factory that creates QueueItem instances.</param>
        /// <param name="splitterObserver">The observer for Left and Right splitter position which will keep track of their positions at all time.</param>
        /// <param name="printerID">The printer's id associated with the current queue strip.</param>
        /// <param name="fastAreaPreview">Whether the fast area preview is used.</param>
        /// <returns>The result of the initialization.</returns>
        public IQuarorioResult Init(ICPSystem cpSystem,
                               IFilterService filterService,
                               IListSource listSource,
                               string jobListXml,
                               IQueueStripItemFactory listFactory,
                               IQueueSplitterPosition splitterObserver,
                               Guid printerID,
                               bool fastAreaPreview)
        {
            // The error wraps an ArgumentNullException with no parameter name; no field has been
            // changed when this returns.
            if (cpSystem == null || filterService == null || listFactory == null || splitterObserver == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            _cpSystem = cpSystem;
            _filterService = filterService;
            _listFactory = listFactory;
            _splitterObserver = splitterObserver;

            _printerID = printerID;
            // Tag holds the printer ID as a string, while the print list's Tag later gets the Guid
            // itself.
            Tag = printerID.ToString();

            _jobQueueStripListObserverRip = new JobQueueStripListObserver();
            _jobQueueStripListObserverPrint = new JobQueueStripListObserver();

            // Each list control pulls its items from its own observer; the selection delegates
            // come from the factory and are shared by both lists.
            _jobQueueStripListControlPrint.JobQueueItemGenerator = _jobQueueStripListObserverPrint;
            _jobQueueStripListControlRip.JobQueueItemGenerator = _jobQueueStripListObserverRip;

            _jobQueueStripListControlPrint.SelectionPublish = _listFactory.SelectionPublish;
            _jobQueueStripListControlPrint.SelectionSubscribe = _listFactory.SelectionSubscribe;

            _jobQueueStripListControlRip.SelectionPublish = _listFactory.SelectionPublish;
            _jobQueueStripListControlRip.SelectionSubscribe = _listFactory.SelectionSubscribe;

            // Subscribed before any step that can fail, so CleanUp has these handlers to remove
            // even after a failed Init.
            _splitterObserver.HeaderSplitterPositionChanged += OuterHeaderSplitterPositionChanged;
            _splitterObserver.RipSplitterPositionChanged += OuterRipSplitterPositionChanged;

            // Each failure is shown to the user in a message box and returned, leaving later steps
            // undone. The print queue is set up before the rip queue, so a print failure leaves
            // the rip list uninitialized.
            var res = _printerInfo.Init(_cpSystem, _printerID);
            if (!res.Succeeded)
            {
                System.Windows.Forms.MessageBox.Show(res.UserMessage);
                return res;
            }
            // Positions are applied only after the printer info panel is initialized, because its
            // width is part of the rip splitter base.
            UpdateSplitterFromObserver();

            // out writes the filter ID straight into the field that CleanUp later reads.
            res = InitQueue(_jobQueueStripListObserverPrint,
                                      out _jobListFilterID,
                                      listSource,
                                      jobListXml,
                                      false,
                                      fastAreaPreview);
            if (!res.Succeeded)
            {
                System.Windows.Forms.MessageBox.Show(res.UserMessage);
                return res;
            }
            res = InitQueue(_jobQueueStripListObserverRip,
                                       out _ripListFilterID,
                                       listSource,
                                       jobListXml,
                                       true,
                                       fastAreaPreview);
            if (!res.Succeeded)
            {
                System.Windows.Forms.MessageBox.Show(res.UserMessage);
                return res;
            }

            // Hooked only after both queues succeeded, so the printer info follows print queue job
            // updates only on a fully initialized strip.
            _jobQueueStripListObserverPrint.JobUpdate += _printerInfo.StripJobListChanged;


            // Reading Handle forces each list control's window handle to be created now, even if
            // the strip is not yet shown; the values themselves are discarded.
            IntPtr handle = _jobQueueStripListControlPrint.Handle;
            handle = _jobQueueStripListControlRip.Handle;
            _jobQueueStripListControlPrint.Tag = PrinterId;

            return QuarorioResultFactory.GetSuccess();
        }

        public void PrinterChanged()
        {
            _printerInfo.PrinterChanged();
        }

        #endregion

        #region IQueueStrip Members

        /// <summary>
        /// IQueueStrip gets the strip itself as its control; the three area properties return child
        /// bounds in this control's client coordinates.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        public Rectangle PrinterInfoArea
        {
            get
            {
                return _printerInfo.Bounds;
            }
        }

        public Rectangle PrinterQueueArea
        {
            get
            {
                return _jobQueueStripListControlPrint.Bounds;
            }
        }

        public Rectangle RipQueueArea
        {
            get
            {
                return _jobQueueStripListControlRip.Bounds;
            }
        }

        #endregion
        #region Event
        public event EventHandler<ItemDoubleClickEventArgs> ItemDoubleClick;
        /// <summary>
        /// Only reacts when the first selected item exists and is selected; the event arguments are
        /// the same fixed identifiers whichever job was clicked.
        /// </summary>
        private void _jobQueueStripListControlPrint_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_jobQueueStripListControlPrint.SelectedItems.Count > 0 &&
                        _jobQueueStripListControlPrint.SelectedItems[0] != null &&
                        _jobQueueStripListControlPrint.SelectedItems[0].IsSelected)
            {
                Guid jobindex = _jobQueueStripListControlPrint.SelectedItems[0].JobQueueItemDataAccessor.ID;

                if (ItemDoubleClick != null)
                {
                    ItemDoubleClick(this, new ItemDoubleClickEventArgs("MainMenu", "JobQueue.Properties"));
                }
            }
        }

        /// <summary>
        /// Same check and event as the print list handler, applied to the rip list.
        /// </summary>
        private void _jobQueueStripListControlRip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_jobQueueStripListControlRip.SelectedItems.Count > 0 &&
                        _jobQueueStripListControlRip.SelectedItems[0] != null &&
                        _jobQueueStripListControlRip.SelectedItems[0].IsSelected)
            {
                Guid jobindex = _jobQueueStripListControlRip.SelectedItems[0].JobQueueItemDataAccessor.ID;

                if (ItemDoubleClick != null)
                {
                    ItemDoubleClick(this, new ItemDoubleClickEventArgs("MainMenu", "JobQueue.Properties"));
                }
            }
        }
        #endregion

        #region destructor

        /// <summary>
        /// CleanUp runs whatever the disposing flag is, before the designer components and the base
        /// control are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CleanUp();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region constructor

        public NewQueueStrip()
        {
            InitializeComponent();

            // Replaces the designer's background colors of both lists and the printer info with
            // the product palette's TreeNode color.
            _jobQueueStripListControlRip.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TreeNode);
            _jobQueueStripListControlPrint.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TreeNode);
            _printerInfo.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TreeNode);
        }
        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelTop = new System.Windows.Forms.Panel();
            this._panelBottom = new System.Windows.Forms.Panel();
            this._splitterLeft = new System.Windows.Forms.Splitter();
            this._splitterRight = new System.Windows.Forms.Splitter();
            this._jobQueueStripListControlRip = new QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListControl();
            this._jobQueueStripListControlPrint = new QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListControl();
            this._printerInfo = new QUARORIO.Controls.QueuePrinterInfo();
            this.SuspendLayout();
            // 
            // _panelTop
            // 
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.MinimumSize = new System.Drawing.Size(0, 5);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(850, 5);
            this._panelTop.TabIndex = 0;
            // 
            // _panelBottom
            // 
            this._panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelBottom.Location = new System.Drawing.Point(0, 63);
            this._panelBottom.MinimumSize = new System.Drawing.Size(0, 5);
            this._panelBottom.Name = "_panelBottom";
            this._panelBottom.Size = new System.Drawing.Size(850, 5);
            this._panelBottom.TabIndex = 1;
            // 
            // _splitterLeft
            // 
            this._splitterLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._splitterLeft.Location = new System.Drawing.Point(137, 5);
            this._splitterLeft.Name = "_splitterLeft";
            this._splitterLeft.Size = new System.Drawing.Size(5, 58);
            this._splitterLeft.TabIndex = 3;
            this._splitterLeft.TabStop = false;
            this._splitterLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._splitterLeft_SplitterMoved);
            // 
            // _splitterRight
            // 
            this._splitterRight.BackColor = System.Drawing.Color.White;
            this._splitterRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._splitterRight.Location = new System.Drawing.Point(621, 5);
            this._splitterRight.Name = "_splitterRight";
            this._splitterRight.Size = new System.Drawing.Size(5, 58);
            this._splitterRight.TabIndex = 4;
            this._splitterRight.TabStop = false;
            this._splitterRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._splitterRight_SplitterMoved);
            // 
            // _jobQueueStripListControlRip
            // 
            this._jobQueueStripListControlRip.AllowDrop = true;
            this._jobQueueStripListControlRip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this._jobQueueStripListControlRip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._jobQueueStripListControlRip.ElementWidth = 55;
            this._jobQueueStripListControlRip.IsSelected = false;
            this._jobQueueStripListControlRip.JobQueueItemGenerator = null;
            this._jobQueueStripListControlRip.Location = new System.Drawing.Point(626, 5);
            this._jobQueueStripListControlRip.Name = "_jobQueueStripListControlRip";
            this._jobQueueStripListControlRip.PrinterId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this._jobQueueStripListControlRip.PrinterName = null;
            this._jobQueueStripListControlRip.PrinterTypeId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this._jobQueueStripListControlRip.ProgressbarHeight = 10;
            this._jobQueueStripListControlRip.SelectionPublish = null;
            this._jobQueueStripListControlRip.SelectionSubscribe = null;
            this._jobQueueStripListControlRip.Size = new System.Drawing.Size(224, 58);
            this._jobQueueStripListControlRip.SpaceDown = 4;
            this._jobQueueStripListControlRip.SpaceLeft = 5;
            this._jobQueueStripListControlRip.SpaceRight = 0;
            this._jobQueueStripListControlRip.SpaceUp = 4;
            this._jobQueueStripListControlRip.TabIndex = 8;
            this._jobQueueStripListControlRip.TabStop = false;
            this._jobQueueStripListControlRip.Tag = "9e403932-de1f-4503-97fa-103dbd3c06b6";
            this._jobQueueStripListControlRip.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._jobQueueStripListControlRip_MouseDoubleClick);
            // 
            // _jobQueueStripListControlPrint
            // 
            this._jobQueueStripListControlPrint.AllowDrop = true;
            this._jobQueueStripListControlPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this._jobQueueStripListControlPrint.Dock = System.Windows.Forms.DockStyle.Left;
            this._jobQueueStripListControlPrint.ElementWidth = 55;
            this._jobQueueStripListControlPrint.IsSelected = false;
            this._jobQueueStripListControlPrint.JobQueueItemGenerator = null;
            this._jobQueueStripListControlPrint.Location = new System.Drawing.Point(142, 5);
            this._jobQueueStripListControlPrint.Name = "_jobQueueStripListControlPrint";
            this._jobQueueStripListControlPrint.PrinterId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this._jobQueueStripListControlPrint.PrinterName = null;
            this._jobQueueStripListControlPrint.PrinterTypeId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this._jobQueueStripListControlPrint.ProgressbarHeight = 10;
            this._jobQueueStripListControlPrint.SelectionPublish = null;
            this._jobQueueStripListControlPrint.SelectionSubscribe = null;
            this._jobQueueStripListControlPrint.Size = new System.Drawing.Size(479, 58);
            this._jobQueueStripListControlPrint.SpaceDown = 4;
            this._jobQueueStripListControlPrint.SpaceLeft = 5;
            this._jobQueueStripListControlPrint.SpaceRight = 0;
            this._jobQueueStripListControlPrint.SpaceUp = 4;
            this._jobQueueStripListControlPrint.TabIndex = 7;
            this._jobQueueStripListControlPrint.Tag = "bdd7bc41-b529-462d-a599-3ded1f145377";
            this._jobQueueStripListControlPrint.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._jobQueueStripListControlPrint_MouseDoubleClick);
            // 
            // _printerInfo
            // 
            this._printerInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._printerInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this._printerInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this._printerInfo.Location = new System.Drawing.Point(0, 5);
            this._printerInfo.MaximumSize = new System.Drawing.Size(500, 58);
            this._printerInfo.MinimumSize = new System.Drawing.Size(137, 58);
            this._printerInfo.Name = "_printerInfo";
            this._printerInfo.Size = new System.Drawing.Size(137, 58);
            this._printerInfo.TabIndex = 2;
            // 
            // QueueStrip
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._jobQueueStripListControlRip);
            this.Controls.Add(this._splitterRight);
            this.Controls.Add(this._jobQueueStripListControlPrint);
            this.Controls.Add(this._splitterLeft);
            this.Controls.Add(this._printerInfo);
            this.Controls.Add(this._panelBottom);
            this.Controls.Add(this._panelTop);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(200, 68);
            this.Name = "NewQueueStrip";
            this.Size = new System.Drawing.Size(850, 68);
            this.Resize += new System.EventHandler(this.QueueStrip_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
