/*
 * Shows job-queue items as a horizontal strip of fixed-width tiles that scrolls with two buttons,
 * and tracks which tiles the user selects. Items are added and removed through events from the
 * assigned generator. Those handlers move onto the UI thread when the handle exists, and run
 * directly without repainting when it does not. Painting lays the tiles out from the scroll offset
 * and records each tile's left and right edges, which the mouse selection and shift-range code
 * later hit-test against. Clicks with the Ctrl and Shift flags update the selection list and
 * publish it through SelectionPublish, while events from SelectionSubscribe are applied back onto
 * the tiles; drag data and drag-enter checks link queues of compatible printer types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using BasicTools.DragDrop;
using QUARORIO.Controls;
using QUARORIO.Selection;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    public class JobQueueStripListControl : QuarorioBaseControl, IQueueListControlConfiguration
    {
        #region Fields (21)

        /// <summary>
        /// Gap left between the area used for tiles and the left scroll button when working out the
        /// right limit of the strip.
        /// </summary>
        private const int ElementSpacing = 3;
        /// <summary>
        /// Pixels the strip moves per click of a scroll button.
        /// </summary>
        private const int Speed = 25;
        /// <summary>
        /// Width of each scroll button, used both in the designer and when the buttons are placed.
        /// </summary>
        private const int leftRightButtonWidth = 14;
        /// <summary>
        /// Win32 left-button-down message and the wParam flag for Ctrl, read in DefWndProc.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int MK_CONTROL = 0x0008;

        /// <summary>
        /// Set when the control gets focus and cleared on Leave; exposed through IsSelected.
        /// </summary>
        bool _isSselected;
        private Guid _printerTypeId;
        private Guid _printerId;
        string _printerName;
        /// <summary>
        /// Modifier state read by CheckSelection; Ctrl and Shift pressed together reset both to
        /// false.
        /// </summary>
        bool _ctrlPressed;
        bool _shiftPressed;
        ISelectionPublish<SelectionItem> _selectionPublish;
        ISelectionSubscribe<SelectionItem> _selectionSubscribe;
        IJobQueueItemGenerator _jobQueueItemGenerator;
        List<IJobQueueItem> _jobQueueItemList;
        /// <summary>
        /// Anchor item: the last item selected by a plain or Ctrl click or by a subscribed
        /// selection event; a Shift range starts from it.
        /// </summary>
        IJobQueueItem _selectedItem;
        /// <summary>
        /// Set when OnMouseDown handled the selection, so the matching OnMouseUp does not handle it
        /// a second time.
        /// </summary>
        private bool _selectionProcessed;
        /// <summary>
        /// Horizontal scroll offset in pixels, and the x position of the first tile;
        /// ResetDisposition and MoveRight keep it at 0 or below.
        /// </summary>
        int _disposition;

        /// <summary>
        /// Width of one tile and also the step between tiles, so adjacent tiles touch with no
        /// spacing.
        /// </summary>
        int _elementWidth;

        int _spaceUp;
        int _spaceDown;
        int _spaceLeft;
        int _spaceRight;
        int _progressbarHeight;

        /// <summary>
        /// Printer type IDs whose drags DragEnter accepts.
        /// </summary>
        List<Guid> _compatiblePrinters = new List<Guid>();
        /// <summary>
        /// Current multi-selection, kept in the order the items were selected; it is cleared
        /// whenever any item is removed.
        /// </summary>
        readonly List<IJobQueueItem> _selectedItems = new List<IJobQueueItem>();

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Sets user-painted double buffering, then creates the buttons before InitData, which
        /// reads them.
        /// </summary>
        public JobQueueStripListControl()
        {
            // Set optimized double buffering
            SetStyle(ControlStyles.UserPaint |
                        ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.DoubleBuffer, true);

            InitializeComponent();
            InitData();
        }

        /// <summary>
        /// The item list has to exist before SetLeftRightButton runs, because that method uses its
        /// count to decide whether the scroll buttons are shown.
        /// </summary>
        void InitData()
        {
            _elementWidth = 100;
            _spaceDown = 10;
            _spaceLeft = 10;
            _spaceRight = 10;
            _spaceUp = 10;
            _progressbarHeight = 15;

            _jobQueueItemList = new List<IJobQueueItem>();
            SetLeftRightButton();

            DragEnter += JobQueueStripListControl_DragEnter;
            GiveFeedback += JobQueueStripListControl_GiveFeedback;
        }

        #endregion Constructors

        #region Properties (23)
        /// <summary>
        /// Returns the live list rather than a copy, so callers see every later change.
        /// </summary>
        public List<IJobQueueItem> SelectedItems { get { return _selectedItems; } }
        public int ProgressbarHeight { get { return _progressbarHeight; } set { _progressbarHeight = value; } }
        public int SpaceUp { get { return _spaceUp; } set { _spaceUp = value; } }
        public int SpaceDown { get { return _spaceDown; } set { _spaceDown = value; } }
        public int SpaceLeft { get { return _spaceLeft; } set { _spaceLeft = value; } }
        public int SpaceRight { get { return _spaceRight; } set { _spaceRight = value; } }
        public int ElementWidth { get { return _elementWidth; } set { _elementWidth = value; } }
        public Guid PrinterId { get { return _printerId; } set { _printerId = value; } }
        public bool IsSelected { get { return _isSselected; } set { _isSselected = value; } }
        public string PrinterName { get { return _printerName; } set { _printerName = value; } }
        public List<Guid> CompatiblePrinters { get { return _compatiblePrinters; } set { _compatiblePrinters = value; } }
        /// <summary>
        /// Designer serialization hook: the list is written out only when it has entries.
        /// </summary>
        private bool ShouldSerializeCompatiblePrinters()
        {
            return _compatiblePrinters.Count > 0;
        }

        /// <summary>
        /// Designer reset hook that empties the list in place.
        /// </summary>
        private void ResetCompatiblePrinters()
        {
            _compatiblePrinters.Clear();
        }
        public Guid PrinterTypeId { get { return _printerTypeId; } set { _printerTypeId = value; } }

        /// <summary>
        /// Detaches both handlers from the old generator before swapping, so only the current
        /// generator can add or remove tiles.
        /// </summary>
        public IJobQueueItemGenerator JobQueueItemGenerator
        {
            get { return _jobQueueItemGenerator; }
            set
            {
                if (_jobQueueItemGenerator != null)
                {
                    _jobQueueItemGenerator.NewQueueJobItemGenerated -= _jobQueueItemGenerator_NewQueueJobItemGenerated;
                    _jobQueueItemGenerator.JobQueueItemRemovedEvent -= _jobQueueItemGenerator_JobQueueItemRemovedEvent;
                }
                _jobQueueItemGenerator = value;
                if (_jobQueueItemGenerator != null)
                {
                    _jobQueueItemGenerator.NewQueueJobItemGenerated += _jobQueueItemGenerator_NewQueueJobItemGenerated;
                    _jobQueueItemGenerator.JobQueueItemRemovedEvent += _jobQueueItemGenerator_JobQueueItemRemovedEvent;
                }
            }
        }

        public ISelectionPublish<SelectionItem> SelectionPublish
        {
            get { return _selectionPublish; }
            set { _selectionPublish = value; }
        }

        /// <summary>
        /// Same swap pattern as the generator: the old source stops driving SetSelectedFromList
        /// before the new one is attached.
        /// </summary>
        public ISelectionSubscribe<SelectionItem> SelectionSubscribe
        {
            get { return _selectionSubscribe; }
            set
            {
                if (_selectionSubscribe != null)
                {
                    _selectionSubscribe.SelectionEvent -= _selectionSubscribe_SelectionEvent;
                }
                _selectionSubscribe = value;
                if (_selectionSubscribe != null)
                {
                    _selectionSubscribe.SelectionEvent += _selectionSubscribe_SelectionEvent;
                }
            }
        }
        #endregion Properties

        #region Methods (60)

        /// <summary>
        /// May be raised on any thread; RemoveJobQueueItem handles moving onto the UI thread.
        /// </summary>
        void _jobQueueItemGenerator_JobQueueItemRemovedEvent(object sender, JobQueueItemRemovedEventArgs e)
        {
            RemoveJobQueueItem(e.ID);
        }

        private delegate void RemoveJobQueueItemDelegate(Guid item);

        /// <summary>
        /// With a handle but off the UI thread, the call posts itself back through BeginInvoke.
        /// Without a handle it runs at once and skips Invalidate, since there is nothing on screen
        /// to repaint.
        /// </summary>
        private void RemoveJobQueueItem(Guid item)
        {
            if (IsHandleCreated)
            {
                if (!InvokeRequired)
                {
                    RemoveJobQueueItem(item, true);
                }
                else
                {
                    BeginInvoke(new RemoveJobQueueItemDelegate(RemoveJobQueueItem), item);
                }
            }
            else
            {
                RemoveJobQueueItem(item, false);
            }
        }

        /// <summary>
        /// Removes the first item whose accessor ID matches, stops its data retrieval and detaches
        /// its handlers, so it no longer triggers repaints or resorts. Removing inside the loop is
        /// fine because of the break. Resorting, scroll clamping and clearing the whole selection
        /// run even when no ID matched.
        /// </summary>
        void RemoveJobQueueItem(Guid item, bool invalidate)
        {
            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                IJobQueueItem jobQueueItem = _jobQueueItemList[i];
                if (jobQueueItem.JobQueueItemDataAccessor.ID == item)
                {
                    jobQueueItem.IsVisible = false;
                    jobQueueItem.JobQueueItemDataAccessor.StopDataRetrieval();
                    _jobQueueItemList.Remove(jobQueueItem);
                    jobQueueItem.MakeRedraw -= item_MakeRedraw;
                    jobQueueItem.JobQueueItemDataAccessor.JobStateChanged -= JobQueueItemDataAccessor_JobStateChanged;
                    SetLeftRightButton();
                    if (invalidate)
                    {
                        Invalidate();
                    }
                    break;
                }
            }

            ResortJobItems();
            ResetDisposition();
            _selectedItems.Clear();
        }

        /// <summary>
        /// In-place insertion sort by the items' CompareTo; the strict &gt; keeps equal items in
        /// their existing order. Example: with A&lt;B&lt;C, [B,A,C] at j=1 takes key A, shifts B
        /// right and writes A at 0, giving [A,B,C].
        /// </summary>
        void InsertionSort(List<IJobQueueItem> list)
        {
            int count = list.Count;

            for (int j = 1; j < count; j++)
            {
                IJobQueueItem key = list[j];
                int i = j - 1;

                for (; i >= 0 && list[i].CompareTo(key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }

                list[i + 1] = key;
            }
        }
        void _jobQueueItemGenerator_NewQueueJobItemGenerated(object sender, JobQueueItemGeneratedEventArgs e)
        {
            AddJobQueueItem(e.Item);
        }

        /// <summary>
        /// Delegate used so the single-argument overload can post itself through BeginInvoke.
        /// </summary>
        private delegate void AddJobQueueItemDelegate(IJobQueueItemDataAccessor dataAccessor);
        /// <summary>
        /// Same thread handling as RemoveJobQueueItem: post to the UI thread when required, or run
        /// without repainting before the handle exists.
        /// </summary>
        private void AddJobQueueItem(IJobQueueItemDataAccessor dataAccessor)
        {
            if (IsHandleCreated)
            {
                if (!InvokeRequired)
                {
                    AddJobQueueItem(dataAccessor, true);
                }
                else
                {
                    BeginInvoke(new AddJobQueueItemDelegate(AddJobQueueItem), dataAccessor);
                }
            }
            else
            {
                AddJobQueueItem(dataAccessor, false);
            }
        }

        /// <summary>
        /// An accessor counts as a duplicate if the same object or an equal ID is already listed.
        /// Only new items get a tile, handlers and started data retrieval. The layout, repaint,
        /// resort and scroll clamp after the block run for duplicates too.
        /// </summary>
        private void AddJobQueueItem(IJobQueueItemDataAccessor dataAccessor, bool invalidate)
        {
            bool found = false;

            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                IJobQueueItem jobQueueItem = _jobQueueItemList[i];
                if (jobQueueItem.JobQueueItemDataAccessor == dataAccessor || jobQueueItem.JobQueueItemDataAccessor.ID == dataAccessor.ID)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                IJobQueueItem newItem = new QuarorioJobQueueItem(dataAccessor, this, this);
                _jobQueueItemList.Add(newItem);

                // Removing before adding leaves exactly one subscription even if the handler was
                // already attached.
                newItem.MakeRedraw -= item_MakeRedraw;
                newItem.MakeRedraw += item_MakeRedraw;

                newItem.JobQueueItemDataAccessor.JobStateChanged -= JobQueueItemDataAccessor_JobStateChanged;
                newItem.JobQueueItemDataAccessor.JobStateChanged += JobQueueItemDataAccessor_JobStateChanged;

                dataAccessor.StartDataRetrieval();
                SetLeftRightButton();
                if (invalidate)
                {
                    Invalidate();
                }
            }

            SetLeftRightButton();
            if (invalidate)
            {
                Invalidate();
            }
            ResortJobItems();
            ResetDisposition();
        }

        private delegate void ResortJobItemsCallback();
        private void ResortJobItems()
        {
            // A null result leads to neither branch, so no sort happens; otherwise the sort always
            // runs on the control's own thread.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired.HasValue && invokeRequired.Value)
            {
                BeginInvoke(new ResortJobItemsCallback(ResortJobItems));
            }
            else if (invokeRequired.HasValue && !invokeRequired.Value)
            {
                InsertionSort(_jobQueueItemList);
            }
        }

        /// <summary>
        /// A state change can change an item's sort position, so the list is resorted; no repaint
        /// is requested here.
        /// </summary>
        void JobQueueItemDataAccessor_JobStateChanged(object sender, StateChangedEventArgs e)
        {
            ResortJobItems();
        }

        /// <summary>
        /// Any tile asking to redraw repaints the whole control.
        /// </summary>
        void item_MakeRedraw(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Button visibility depends on Width, so it is updated before the offset is clamped to the
        /// new right limit.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SetLeftRightButton();
            ResetDisposition();
            Invalidate();
        }

        /// <summary>
        /// Ctrl and Shift held together clear both flags, so CheckSelection treats the click as a
        /// plain click.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _ctrlPressed = e.Control;
            _shiftPressed = e.Shift;
            if (e.Control && e.Shift)
            {
                _ctrlPressed = false;
                _shiftPressed = false;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Releasing any key clears both flags.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            _ctrlPressed = false;
            _shiftPressed = false;

            base.OnKeyUp(e);
        }

        /// <summary>
        /// Sets the Ctrl flag from the mouse message itself when MK_CONTROL is in wParam, so
        /// Ctrl-click selection works even if no KeyDown reached this control. The flag is only set
        /// here, never cleared.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    if ((m.WParam.ToInt32() & MK_CONTROL) == MK_CONTROL)
                    {
                        _ctrlPressed = true;
                    }
                    break;
            }

            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Clears the modifier flags so a key released while another control had focus does not
        /// leave them set.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            _ctrlPressed = false;
            _shiftPressed = false;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// With zero or one item selected, the click is applied on press. With two or more, it
        /// waits until release, so pressing on an existing multi-selection leaves it in place until
        /// the button comes up.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_selectedItems.Count < 2)
            {
                ProcessSelection(e);
                _selectionProcessed = true;
            }

            SetupMouseOverData(e.Location);

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Applies the deferred selection. Example: Ctrl-clicking a second tile processes it on
        /// press (count becomes 2, flag set), so on release the flag stops it being toggled back
        /// off.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_selectedItems.Count > 1 && !_selectionProcessed)
            {
                ProcessSelection(e);
            }
            _selectionProcessed = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Runs CheckSelection directly, without the button filter that ProcessSelection applies.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            CheckSelection(e.Location);
            SetupMouseOverData(e.Location);
        }

        /// <summary>
        /// Empties the tooltip so old text is not shown as the pointer enters.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            toolListViewToolTip.SetToolTip(this, string.Empty);
        }

        /// <summary>
        /// Empties the tooltip as the pointer leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            toolListViewToolTip.SetToolTip(this, string.Empty);
        }

        /// <summary>
        /// Repaints the whole control on every move, then updates the tooltip for the tile under
        /// the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Invalidate();
            SetupMouseOverData(e.Location);
        }

        /// <summary>
        /// Flags tiles whose IDs are listed to draw a throbber; it does not repaint. DragEnter
        /// refuses drags that contain such items.
        /// </summary>
        public void SetJobWithThrobber(List<Guid> jobIds)
        {
            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                IJobQueueItem jobQueueItem = _jobQueueItemList[i];
                if (jobIds.Contains(jobQueueItem.JobQueueItemDataAccessor.ID))
                {
                    jobQueueItem.IsDrawThrobber = true;
                }
            }
        }

        /// <summary>
        /// Clears the throbber flag on every tile, again without repainting.
        /// </summary>
        public void RemoveAllThrobberFromJobs()
        {
            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                IJobQueueItem jobQueueItem = _jobQueueItemList[i];
                jobQueueItem.IsDrawThrobber = false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            StripListPaint(e);
            base.OnPaint(e);
        }

        /// <summary>
        /// Places tiles left to right from the scroll offset, each exactly ElementWidth apart. A
        /// tile is drawn when its left edge lies between -ElementWidth and Width. Example: offset
        /// -150 and width 100 put tile 0 at -150 (hidden), tile 1 at -50 (drawn) and tile 2 at 50.
        /// The area under the scroll buttons is then painted over with BackColor.
        /// </summary>
        void StripListPaint(PaintEventArgs e)
        {
            int disposition = _disposition;
            int dispositionMax = Width;
            if (btnLeft.Visible || btnRight.Visible)
            {
                dispositionMax = btnLeft.Left - ElementSpacing;
            }
            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                IJobQueueItem jobQueueItem = _jobQueueItemList[i];
                jobQueueItem.XPosition = disposition;
                // YPosition holds the tile's right edge, not a vertical position; hit tests and
                // range selection depend on this.
                jobQueueItem.YPosition = disposition + _elementWidth;
                if (disposition >= -_elementWidth && disposition <= Width)
                {
                    if (!jobQueueItem.IsVisible)
                    {
                        jobQueueItem.IsVisible = true;
                    }
                }
                else
                {
                    if (jobQueueItem.IsVisible)
                    {
                        jobQueueItem.IsVisible = false;
                    }
                }
                if (jobQueueItem.IsVisible)
                {
                    jobQueueItem.Draw(e.Graphics);
                }
                disposition += _elementWidth;
            }
            using (Brush backBrush = new SolidBrush(BackColor))
            {
                // Covers any part of a tile that reaches under the buttons.
                e.Graphics.FillRectangle(backBrush, dispositionMax, 0, Width - dispositionMax, Height);
            }
        }

        /// <summary>
        /// Uses the first non-empty tooltip text found in list order, and changes the tooltip only
        /// when that text differs from the current one.
        /// </summary>
        void SetupMouseOverData(Point mouseLocation)
        {
            string selectVal = string.Empty;
            for (int i = 0; i < _jobQueueItemList.Count; i++)
            {
                string val = _jobQueueItemList[i].GetToolTipData(mouseLocation);
                if (!string.IsNullOrEmpty(val))
                {
                    selectVal = val;
                    break;
                }
            }
            if (toolListViewToolTip.GetToolTip(this) != selectVal)
            {
                toolListViewToolTip.SetToolTip(this, selectVal);
            }
        }

        /// <summary>
        /// Shows the buttons when the tiles together are wider than the control, and places them at
        /// the right edge each time they become visible. Example: for Width 354 the left button
        /// goes to 354-14-15=325 and the right to 354-15=339, the same positions as in the
        /// designer.
        /// </summary>
        void SetLeftRightButton()
        {
            if (_jobQueueItemList != null && _jobQueueItemList.Count * _elementWidth > Width)
            {
                if (btnLeft != null && !btnLeft.Visible)
                {
                    btnLeft.Visible = true;
                    btnLeft.Location = new Point(Width - leftRightButtonWidth - 15, btnLeft.Location.Y);
                    btnLeft.Width = leftRightButtonWidth;
                }
                if (btnRight != null && !btnRight.Visible)
                {
                    btnRight.Visible = true;
                    btnRight.Location = new Point(Width - 15, btnRight.Location.Y);
                    btnRight.Width = leftRightButtonWidth;
                }
            }
            else
            {
                if (btnLeft != null && btnLeft.Visible)
                {
                    btnLeft.Visible = false;
                }
                if (btnRight != null && btnRight.Visible)
                {
                    btnRight.Visible = false;
                }
            }
        }

        /// <summary>
        /// When the strip is scrolled left far enough to leave a gap before the right limit, it
        /// shifts right to close that gap, and the offset is never allowed above 0. Example: 5
        /// tiles of 100, offset -200, limit 322: the end is at 300, so the offset becomes -178 and
        /// the last tile ends at 322.
        /// </summary>
        void ResetDisposition()
        {
            int dispositionMax = Width;
            if (btnLeft != null && btnLeft.Visible)
            {
                dispositionMax = btnLeft.Left - ElementSpacing ;
            }
            if (_jobQueueItemList != null)
            {
                int poz = _disposition + _jobQueueItemList.Count * _elementWidth;
                if (poz < dispositionMax && _disposition < 0)
                {
                    _disposition += dispositionMax - poz;
                }

                if (_disposition > 0)
                {
                    _disposition = 0;
                }
            }
        }

        /// <summary>
        /// Scrolls left by Speed, but never past the point where the last tile's right edge meets
        /// the right limit. Example: end 340 and limit 322 give 340-25=315, which is not above 322,
        /// so the offset moves by only 18.
        /// </summary>
        void MoveLeft()
        {
            int poz = _disposition + _jobQueueItemList.Count * _elementWidth;
            int dispositionMax = Width;
            if (btnLeft != null && btnLeft.Visible)
            {
                dispositionMax = btnLeft.Left - ElementSpacing;
            }
            if (poz > dispositionMax)
            {

                if ((poz - Speed) > dispositionMax)
                {
                    _disposition -= Speed;
                }
                else
                {
                    _disposition -= poz - dispositionMax;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Scrolls right by Speed, clamped at 0 so the first tile cannot move right of the left
        /// edge.
        /// </summary>
        void MoveRight()
        {
            _disposition += Speed;
            if (_disposition > 0)
            {
                _disposition = 0;
            }
            Invalidate();
        }

        /// <summary>
        /// Mirrors OnKeyDown so the modifiers are still tracked while a scroll button has focus.
        /// </summary>
        void btnLeftRight_KeyDown(object sender, KeyEventArgs e)
        {
            _ctrlPressed = e.Control;
            _shiftPressed = e.Shift;
            if (e.Control && e.Shift)
            {
                _ctrlPressed = false;
                _shiftPressed = false;
            }
        }

        /// <summary>
        /// Mirrors OnKeyUp for the scroll buttons.
        /// </summary>
        void btnLeftRight_KeyUp(object sender, KeyEventArgs e)
        {
            _ctrlPressed = false;
            _shiftPressed = false;
        }

        /// <summary>
        /// Feeds IsSelected; it is cleared again in OnLeave.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            _isSselected = true;
            base.OnGotFocus(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            _isSselected = false;
            base.OnLeave(e);
        }

        /// <summary>
        /// For Move drags the default cursors are turned off, so the custom cursor set in DragEnter
        /// stays visible.
        /// </summary>
        void JobQueueStripListControl_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = (e.Effect == DragDropEffects.Move) ? false : true;
        }

        /// <summary>
        /// Only PrinterQueueDragDropData from a compatible printer type, with no throbber on any of
        /// its items, is accepted. It draws a 500x105 cursor image showing one item's icon, or the
        /// last item's icon with the item count, plus the move message. Other data formats leave
        /// the effect unchanged.
        /// </summary>
        void JobQueueStripListControl_DragEnter(object sender, DragEventArgs e)
        {
            var customCursor = new Bitmap(500, 105);
            using (var graphics = Graphics.FromImage(customCursor))
            {
                if (e.Data.GetDataPresent(typeof (PrinterQueueDragDropData)))
                {
                    var queueDragDropData = (PrinterQueueDragDropData) e.Data.GetData(typeof (PrinterQueueDragDropData));
                    if (_compatiblePrinters.Contains(queueDragDropData.SenderPrinterTypeId) &&
                        !IsDrawThrobberTrueInSelectedItems(queueDragDropData.SelectedItems))
                    {
                        if (queueDragDropData.SelectedItems.Count == 1)
                        {
                            ((IJobQueueItem) queueDragDropData.SelectedItems[0]).DrawDragIcon(graphics,
                                                                                              string.Format(
                                                                                                  QUARORIO.CPTools.Controls.Properties.
                                                                                                      Resources.
                                                                                                      DragEnterMsgToUserMoveTo,
                                                                                                  _printerName));
                        }
                        else if (queueDragDropData.SelectedItems.Count > 1)
                        {
                            ((IJobQueueItem)
                             queueDragDropData.SelectedItems[queueDragDropData.SelectedItems.Count - 1]).
                                DrawDragMultipleIcon(graphics, queueDragDropData.SelectedItems.Count,
                                                     string.Format(
                                                         QUARORIO.CPTools.Controls.Properties.Resources.DragEnterMsgToUserMoveTo,
                                                         _printerName));
                        }
                        Cursor.Current = CustomCursor.CreateCursor(customCursor, hotSpotX: 0, hotSpotY: 0);
                        customCursor.Dispose();
                    }
                    else
                    {
                        // Refuses drops from incompatible printer types and drags that contain
                        // busy items.
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is cast to IJobQueueItem, so the list must hold only such items. It returns
        /// true at the first entry with a throbber, and false for an empty list.
        /// </summary>
        bool IsDrawThrobberTrueInSelectedItems(List<object> items)
        {
            bool isDrawThrobber = false;
            foreach (object deserializedItem in items)
            {
                if (((IJobQueueItem)deserializedItem).IsDrawThrobber)
                {
                    isDrawThrobber = true;
                    break;
                }
            }
            return isDrawThrobber;
        }
        #endregion Methods

        /// <summary>
        /// Scrolls the strip left.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            MoveLeft();
        }

        /// <summary>
        /// Scrolls the strip right.
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            MoveRight();
        }

        /// <summary>
        /// May arrive from any thread; SetSelectedFromList handles moving onto the UI thread.
        /// </summary>
        void _selectionSubscribe_SelectionEvent(object sender, SelectionEventArgs<SelectionItem> e)
        {
            SetSelectedFromList(e);
        }

        private delegate void SetSelectedFromListDelegate(SelectionEventArgs<SelectionItem> e);
        /// <summary>
        /// An entry applies if it is a JobQueue item that is either not from CZone or part of a
        /// deselect, or if it is any CZone item from another printer. A selection this control
        /// publishes (CZone, own printer ID) therefore leaves the local state as it is. The first
        /// entry that applies clears the local selection once; when selecting, each matching tile
        /// is then selected and the last one becomes the anchor.
        /// </summary>
        private void SetSelectedFromList(SelectionEventArgs<SelectionItem> e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new SetSelectedFromListDelegate(SetSelectedFromList), e);
                return;
            }
            bool atLeastOneIsFromSender = false;
            if (e != null)
            {
                for (int f = 0; f < e.ItemList.Count; f++)
                {
                    if ((e.ItemList[f].Type == SelectableType.JobQueue && (e.ItemList[f].SelSource != SelectionSource.CZone || !e.IsSelected)) ||
                        (e.ItemList[f].SelSource == SelectionSource.CZone && e.ItemList[f].ParentId != _printerId))
                    {
                        if (!atLeastOneIsFromSender)
                        {
                            atLeastOneIsFromSender = true;
                            DeselectAllItems();
                        }
                        if (e.IsSelected)
                        {
                            for (int i = 0; i < _jobQueueItemList.Count; i++)
                            {
                                if (e.ItemList[f].Guid == _jobQueueItemList[i].ID)
                                {
                                    _jobQueueItemList[i].SimpleChangeSelection(true);
                                    _selectedItem = _jobQueueItemList[i];
                                    _selectedItems.Add(_jobQueueItemList[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when any selected tile reports a hit at the point; this lets a right-click inside
        /// the current selection keep it.
        /// </summary>
        bool IsClickOnSelection(Point mouseLocation)
        {
            bool rez = false;
            for (int i = 0; i < _selectedItems.Count; i++)
            {
                if (_selectedItems[i].CheckIfSelected(mouseLocation))
                {
                    rez = true;
                    break;
                }
            }

            return rez;
        }

        /// <summary>
        /// Swaps the arguments so x is not greater than y, then takes every tile that overlaps the
        /// open interval (x, y). Example: x=120 and y=260 with tiles at 0-100, 100-200 and 200-300
        /// take the second and third tiles.
        /// </summary>
        List<IJobQueueItem> SelectItemsBetween(int x, int y)
        {
            var rez = new List<IJobQueueItem>();
            if (x > y)
            {
                x = x + y;
                y = x - y;
                x = x - y;
            }
            foreach (IJobQueueItem jobQueueItem in _jobQueueItemList)
            {
                if (jobQueueItem.YPosition > x && jobQueueItem.XPosition < y)
                {
                    rez.Add(jobQueueItem);
                }
            }
            return rez;
        }

        /// <summary>
        /// Clears the selected state of every tile and empties the selection list.
        /// </summary>
        void DeselectAllItems()
        {
            foreach (IJobQueueItem jobQueueItem in _jobQueueItemList)
            {
                jobQueueItem.SimpleChangeSelection(false);
            }
            _selectedItems.Clear();
        }

        /// <summary>
        /// A left click always applies. A right click applies only outside the current selection,
        /// and other buttons do nothing.
        /// </summary>
        void ProcessSelection(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CheckSelection(e.Location);
            }
            else if (e.Button == MouseButtons.Right && !IsClickOnSelection(e.Location))
            {
                CheckSelection(e.Location);
            }
        }

        #region selection

        /// <summary>
        /// Shift replaces the selection with the range between the anchor and the click, without
        /// moving the anchor. Ctrl toggles the tile under the pointer. A plain click selects only
        /// the tile hit, and a click on empty space keeps the current selection. The result is
        /// always published and sets the context menu state, so SelectionPublish and
        /// ContextMenuStrip must both be assigned.
        /// </summary>
        void CheckSelection(Point mouseLocation)
        {
            if (_shiftPressed)
            {
                if (_selectedItem == null)
                {
                    SelectFirstLeftItem();
                }
                List<IJobQueueItem> selection = null;
                if (_selectedItem != null)
                {
                    // Example: anchor tile at 100-200 and click at x=40 give the range 40 to 200,
                    // which selects the tiles at 0-100 and 100-200.
                    int x = mouseLocation.X > _selectedItem.XPosition ? _selectedItem.XPosition : mouseLocation.X;
                    int y = mouseLocation.X > _selectedItem.XPosition ? mouseLocation.X : _selectedItem.YPosition;
                    selection = SelectItemsBetween(x, y);
                }
                DeselectAllItems();

                if (selection != null)
                {
                    foreach (IJobQueueItem jobQueueItem in selection)
                    {
                        jobQueueItem.SimpleChangeSelection(true);
                        _selectedItems.Add(jobQueueItem);
                    }
                }
            }
            else if (_ctrlPressed)
            {
                foreach (IJobQueueItem jobQueueItem in _jobQueueItemList)
                {
                    if (jobQueueItem.CheckIfSelected(mouseLocation))
                    {
                        if (jobQueueItem.IsSelected)
                        {
                            jobQueueItem.SimpleChangeSelection(false);
                            if (_selectedItems.Contains(jobQueueItem))
                            {
                                _selectedItems.Remove(jobQueueItem);
                            }
                        }
                        else
                        {
                            jobQueueItem.SimpleChangeSelection(true);
                            if (!_selectedItems.Contains(jobQueueItem))
                            {
                                _selectedItems.Add(jobQueueItem);
                            }
                            _selectedItem = jobQueueItem;
                        }
                        break;
                    }
                }
            }
            else if (!_ctrlPressed && !_shiftPressed)
            {
                foreach (IJobQueueItem jobQueueItem in _jobQueueItemList)
                {
                    if (jobQueueItem.CheckIfSelected(mouseLocation))
                    {
                        DeselectAllItems();
                        jobQueueItem.SimpleChangeSelection(true);
                        _selectedItem = jobQueueItem;
                        _selectedItems.Clear();
                        _selectedItems.Add(jobQueueItem);
                        break;
                    }
                }
            }
            // The whole current selection is published after every click, and an empty list is
            // sent as a deselection.
            var toSendSelection = new List<SelectionItem>();
            foreach (IJobQueueItem selectedItem in _selectedItems)
            {
                toSendSelection.Add(new SelectionItem(selectedItem.ID,SelectableType.JobQueue, SelectionSource.CZone,_printerId));
            }
            if (toSendSelection.Count > 0)
            {
                _selectionPublish.SetSelection(toSendSelection[0], true, true);
                for (int i = 1; i < toSendSelection.Count; i++)
                {
                    _selectionPublish.SetSelection(toSendSelection[i], true, false);
                }
            }
            else
            {
                _selectionPublish.SetSelection(toSendSelection, false, true);
            }
            // Menu entries are enabled only while something is selected. When the anchor's job has
            // failed, the entries tagged Image.Hold and Image.Delete are disabled; only the
            // anchor's status is checked.
            for (int i = 0; i < ContextMenuStrip.Items.Count; i++)
            {
                if (ContextMenuStrip.Items[i] != null)
                {
                    ContextMenuStrip.Items[i].Enabled = _selectedItems.Count > 0;
                }
                if (_selectedItem != null && _selectedItems.Count > 0 && 
                    _selectedItem.JobQueueItemData.PrintStatus == CPTypes.PrintStatus.FAILED && 
                    ContextMenuStrip.Items[i].Tag != null)
                {
                    if (ContextMenuStrip.Items[i].Tag.ToString() == "Image.Hold" ||
                        ContextMenuStrip.Items[i].Tag.ToString() == "Image.Delete")
                    {
                        ContextMenuStrip.Items[i].Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the tile with the greatest XPosition, and leaves the anchor null when the list is
        /// empty.
        /// </summary>
        void SelectFirstLeftItem()
        {
            IJobQueueItem jobQueueItem = null;
            foreach (IJobQueueItem queueItem in _jobQueueItemList)
            {
                if (jobQueueItem == null)
                {
                    jobQueueItem = queueItem;
                }
                if (jobQueueItem.XPosition < queueItem.XPosition)
                {
                    jobQueueItem = queueItem;
                }
            }
            _selectedItem = jobQueueItem;
        }

        /// <summary>
        /// Returns clones made for the drag icon, in selection order.
        /// </summary>
        List<object> GetSelectedItems()
        {
            var items = new List<object>();
            foreach (IJobQueueItem selectedItem in _selectedItems)
            {
                IJobQueueItem selItem = selectedItem.MakeCloneForDragIcon();
                items.Add(selItem);
            }
            return items;
        }

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it carries the printer and printer type
        /// IDs that a target's DragEnter checks against its CompatiblePrinters. The source argument
        /// is not used.
        /// </summary>
        public IDragDropData GetDragDropDataFromQueueItem(object source)
        {
            DragDropData<PrinterQueueDragDropData> ddData = null;

            var queueItem = new PrinterQueueDragDropData(GetSelectedItems(), _printerId, _printerTypeId);

            if (_selectedItems.Count > 0)
            {
                ddData = new DragDropData<PrinterQueueDragDropData>(queueItem , DragDropEffects.Move);
            }
            return ddData;
        }

        #endregion

        #region Designer

        /// <summary>
        /// The container owns the tooltip; child controls such as the buttons are disposed by the
        /// base Control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons are anchored to the right edge so they follow resizes. Their starting
        /// positions match those SetLeftRightButton gives for the default width of 354.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnRight = new System.Windows.Forms.Button();
            btnLeft = new System.Windows.Forms.Button();
            toolListViewToolTip = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            // 
            // btnRight
            // 
            btnRight.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            btnRight.Location = new System.Drawing.Point(339, 0);
            btnRight.Name = "btnRight";
            btnRight.Size = new System.Drawing.Size(leftRightButtonWidth, 113);
            btnRight.TabIndex = 1;
            btnRight.Text = ">";
            btnRight.UseVisualStyleBackColor = true;
            btnRight.Click += btnRight_Click;
            btnRight.KeyDown += btnLeftRight_KeyDown;
            btnRight.KeyUp += btnLeftRight_KeyUp;
            // 
            // btnLeft
            // 
            btnLeft.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            btnLeft.Location = new System.Drawing.Point(325, 0);
            btnLeft.Name = "btnLeft";
            btnLeft.Size = new System.Drawing.Size(leftRightButtonWidth, 113);
            btnLeft.TabIndex = 0;
            btnLeft.Text = "<";
            btnLeft.UseVisualStyleBackColor = true;
            btnLeft.Click += btnLeft_Click;
            btnLeft.KeyDown += btnLeftRight_KeyDown;
            btnLeft.KeyUp += btnLeftRight_KeyUp;
            // 
            // JobQueueStripListControl
            // 
            AllowDrop = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(btnLeft);
            Controls.Add(btnRight);
            Name = "JobQueueStripListControl";
            Size = new System.Drawing.Size(354, 113);
            ResumeLayout(false);
        }
        /// <summary>
        /// Explicit interface member that reads and writes the control's own Height.
        /// </summary>
        int IQueueListControlConfiguration.Height
        {
            get { return Height; }
            set { Height = value; }
        }
        #endregion

        /// <summary>
        /// Owns the tooltip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.ToolTip toolListViewToolTip;
    }

}
