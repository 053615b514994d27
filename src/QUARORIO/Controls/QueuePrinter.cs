/*
 * A WinForms control that shows one strip per printer from the system's printer pool, stacked in a
 * scrolling panel under a shared column header. Init stores the services, sets the splitter
 * positions, builds the strips and subscribes to the printer and print-status update events.
 * Updates are moved onto the UI thread and either refresh one strip or run UpdatePrinters again.
 * UpdatePrinters matches the strip dictionary to the pool under a lock, then reorders the strips,
 * realigns the header and recomputes the allowed height. One splitter observer is passed to every
 * strip, and its changes also realign the header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Queue;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CPTypes.QuarorioResult;
using IListSource = QUARORIO.CPTypes.Interfaces.IListSource;

namespace QUARORIO.Controls
{
    public class QueuePrinter : UserControl, IQueue
    {
        /// <summary>
        /// Signature of StripUpdate, which is raised after each batch of printer updates has been
        /// handled.
        /// </summary>
        public delegate void StripUpdateDelegate();

        private ICPSystem _cpSystem;
        /// <summary>
        /// Returns the control's own dictionary rather than a copy, so callers see strips added or
        /// removed by later updates.
        /// </summary>
        public Dictionary<Guid, IQueueStrip> StripList
        {
            get
            {
                return _stripList;
            }
        }

        private Dictionary<Guid, IQueueStrip> _stripList = new Dictionary<Guid, IQueueStrip>();
        /// <summary>
        /// Every strip gets this same observer in its Init, so splitter positions are shared by all
        /// strips and the header can follow any one of them.
        /// </summary>
        private IQueueSplitterPosition _splitterObserver = new QueueSplitterPosition();

        /// <summary>
        /// Pixel height budgeted per strip when AdjustMinMaxSize computes the allowed control
        /// height.
        /// </summary>
        private const int _fixedStripHeight = 68;
        private const int _scrollBarWidth = 18;

        private IFilterService _filterService = null;

        private IQueueStripItemFactory _listFactory = null;
        private IListSource _listSource = null;

        /// <summary>
        /// Passed to every strip created by UpdatePrinters; Init overwrites this default.
        /// </summary>
        private bool _fastAreaPreview = true;

        private IContainer components = null;
        private TopDownFullWidthPanel _flowLayoutPanel;
        private QueueHeader _queueHeader;

        public event MinMaxSizeEventHandler MinMaxSizeChanged;
        public event StripUpdateDelegate StripUpdate;

        public QueuePrinter()
        {
            InitializeComponent();
            _splitterObserver.AfterSomeSplitterPositionChanged += _splitterObserver_AfterSomeSplitterPositionChanged;
            // Measured once after the designer layout: the control is 200 high and the panel ends
            // at 24 + 170 = 194, giving a 6-pixel gap below the panel.
            _bottomBorder = Bottom - _flowLayoutPanel.Bottom;
        }

        /// <summary>
        /// Returns an error result instead of throwing when any of the four services is null, and
        /// then stores nothing. The requested width is measured from this control's left edge, so
        /// the panel offset is subtracted: with the designer offset of 12, a width of 300 gives a
        /// header splitter position of 288.
        /// </summary>
        public IQuarorioResult Init(ICPSystem cpSystem, IFilterService filterService, IListSource listSource, IQueueStripItemFactory listFactory, bool fastAreaPreview, int desiredPrinterControlAreaWidth)
        {

            if (cpSystem == null || filterService == null || listSource == null || listFactory == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            _cpSystem = cpSystem;
            _filterService = filterService;
            _listFactory = listFactory;
            _listSource = listSource;
            _fastAreaPreview = fastAreaPreview;

            // Stays hidden until UpdateHeader finds at least one strip.
            _queueHeader.Visible = false;

            _queueHeader.InfoHeaderLeft = _flowLayoutPanel.Left;
            _splitterObserver.SetHeaderSplitterPosition(null, desiredPrinterControlAreaWidth - _flowLayoutPanel.Left);
            _splitterObserver.SetRipSplitterPosition(null, 0.66);
            // The strips are built before subscribing, and the true flag makes this first pass
            // always sort, realign the header and recompute the size, even with no printers.
            UpdatePrinters(true);
            // Both events go to the same handler, which tells the update kinds apart by their
            // flags.
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent += OnUpdatePrinter;
            _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent += OnUpdatePrinter;
            return QuarorioResultFactory.GetSuccess();

        }

        /// <summary>
        /// Works even if Init never ran: the splitter handler is always detached, and the update
        /// events only when a system was stored.
        /// </summary>
        private void CleanUp()
        {
            _splitterObserver.AfterSomeSplitterPositionChanged -= _splitterObserver_AfterSomeSplitterPositionChanged;
            if (_cpSystem == null)
                return;
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= OnUpdatePrinter;
            _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= OnUpdatePrinter;

        }

        /// <summary>
        /// Printers are read from the pool before the lock is taken. Only the dictionary work and
        /// the later layout steps run under the lock.
        /// </summary>
        private void UpdatePrinters(bool isInitialization)
        {
            PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();

            Boolean structureChanged = false;
            lock (_stripList)
            {
                // Only printers without a strip are counted, so three new printers give 6 here.
                // The total is stored before any new strip is created.
                int itemNumberCounter = 0;
                foreach (var printer in printers)
                {
                    if (!_stripList.ContainsKey(printer.PrinterID))
                    {
                        // 2 strip list needs to be added - Queue and history
                        itemNumberCounter += 2;
                    }
                }

                StaticQueueItemHolder.NumberOfQueueStripLists = itemNumberCounter;

                // The items string is fetched once per pass and handed to every strip created in
                // this pass.
                string itemsString = string.Empty;
                _listSource.GetJobListViewMainItems("Dummy", true, ref itemsString);


                foreach (var printer in printers)
                {
                    if (!_stripList.ContainsKey(printer.PrinterID))
                    {
                        IQueueStrip item = new NewQueueStrip();

                        if (item.Init(this._cpSystem, this._filterService, this._listSource, itemsString, this._listFactory, _splitterObserver, printer.PrinterID, this._fastAreaPreview).IsError)
                        {
                            // If one strip fails to initialize, every strip is dropped from the
                            // dictionary and the pass ends before deletion, sorting, header and
                            // size updates. Their controls are removed from the panel and disposed.
                            foreach (IQueueStrip existing in _stripList.Values)
                                DeletePrinterStrip(existing);
                            DeletePrinterStrip(item);
                            this._stripList.Clear();
                            return;
                        }
                        AddPrinterStrip(printer.PrinterID, item);
                        structureChanged = true;
                    }
                }

                // Keys to remove are collected first, because removing from a Dictionary while
                // enumerating its Keys throws InvalidOperationException.
                List<Guid> fordelete = new List<Guid>();
                foreach (Guid key in _stripList.Keys)
                {
                    bool deletestrip = true;
                    foreach (var printer in printers)
                    {
                        if (printer.PrinterID == key)
                        {
                            deletestrip = false;
                            break;
                        }
                    }

                    if (deletestrip == true)
                    {
                        DeletePrinterStrip(_stripList[key]);
                        fordelete.Add(key);
                        structureChanged = true;
                    }
                }

                foreach (Guid key in fordelete)
                    _stripList.Remove(key);

                // Both operands are plain bools, so this is true after any added or removed strip,
                // and always on the first pass.
                if (structureChanged | isInitialization)
                {
                    SortPrinterStripsByName();
                    UpdateHeader();
                    FireMinMaxSizeEvent();
                }
            }
        }

        /// <summary>
        /// Only removes and disposes the control. Removing the entry from the dictionary is left to
        /// the caller.
        /// </summary>
        private void DeletePrinterStrip(IQueueStrip istrip)
        {
            Control strip = istrip as Control;
            if (strip != null)
            {
                _flowLayoutPanel.Controls.Remove(strip);
                strip.Dispose();
            }
        }

        private void SortPrinterStripsByName()
        {
            if (_flowLayoutPanel.Controls.Count < 2)
                return;

            // Keyed by printer name with the default string comparer. Strips whose name is empty
            // or already used are left out and keep their place after the sorted ones.
            SortedList<string, IQueueStrip> sortlist = new SortedList<string, IQueueStrip>();

            foreach (KeyValuePair<Guid, IQueueStrip> keyValuePair in _stripList)
            {
                string printername = _cpSystem.SystemPools.PrinterPool.GetPrinterName(keyValuePair.Key);
                if (!string.IsNullOrEmpty(printername) && !sortlist.ContainsKey(printername))
                {
                    sortlist.Add(printername, keyValuePair.Value);
                }
            }

            int i = 0;
            foreach (KeyValuePair<string, IQueueStrip> keyValuePair in sortlist)
            {
                IQueueStrip strip = keyValuePair.Value;
                // The target index only advances for strips actually found in the panel, so the
                // sorted strips fill indexes 0, 1, 2 and so on without gaps.
                int oldindex = _flowLayoutPanel.Controls.IndexOf(strip.Control);
                if (oldindex >= 0)
                {
                    if (oldindex != i)
                        _flowLayoutPanel.Controls.SetChildIndex(strip.Control, i);
                    i++;
                }
            }
        }

        private void AddPrinterStrip(Guid printerID, IQueueStrip strip)
        {
            if (strip == null || strip.Control == null)
                return;

            // The panel stretches the strip to its width; anchored to both sides, the flow layout
            // under Mono gives it no width (its minimum), so the strips' widths would differ.
            strip.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            _stripList.Add(printerID, strip);
            _flowLayoutPanel.Controls.Add(strip.Control);
        }

        /// <summary>
        /// The lock only covers the lookup. PrinterChanged runs after the lock is released, and
        /// unknown printer IDs are ignored.
        /// </summary>
        private void UpdatePrinterInfo(Guid printerID)
        {
            IQueueStrip item = null;

            lock (_stripList)
            {
                if (!_stripList.TryGetValue(printerID, out item))
                    return;
            }

            item.PrinterChanged();
        }

        private void UpdateHeader()
        {
            // With no strips the header is hidden, because there is nothing to align it with.
            if (_stripList.Count == 0)
            {
                _queueHeader.Visible = false;
                return;
            }

            // Aligns to whichever strip the dictionary enumerates first; this works because all
            // strips share the splitter observer. The panel's left offset turns strip coordinates
            // into this control's coordinates.
            Dictionary<Guid, IQueueStrip>.ValueCollection.Enumerator enm = _stripList.Values.GetEnumerator();
            enm.MoveNext();
            IQueueStrip strip = enm.Current;

            _queueHeader.Visible = true;
            _queueHeader.PrinterHeaderLeft = strip.PrinterQueueArea.Left + _flowLayoutPanel.Left;
            _queueHeader.RipHeaderLeft = strip.RipQueueArea.Left + _flowLayoutPanel.Left;
        }

        private void FireMinMaxSizeEvent()
        {
            // The event fires only when the minimum or maximum height actually changed.
            bool sizeChanged = AdjustMinMaxSize();
            if (MinMaxSizeChanged != null && sizeChanged)
            {
                MinMaxSizeChanged(this, EventArgs.Empty);
            }
        }

        private bool AdjustMinMaxSize()
        {

            // With a 24-pixel header, the 68-pixel strip and the 6-pixel border, the minimum is 98
            // and three strips give a maximum of 24 + 204 + 6 = 234.
            int newMin = _queueHeader.Height + _fixedStripHeight + _bottomBorder;
            int newMax = _queueHeader.Height + (_fixedStripHeight * _stripList.Count) + _bottomBorder;

            bool changed = MinimumSize.Height != newMin || !(MaximumSize.Height == newMax);

            MinimumSize = new Size(0, newMin);
            MaximumSize = new Size(4000, newMax);

            return changed;
        }

        private readonly int _bottomBorder;

        private void OnUpdatePrinter(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // True posts the same call to the UI thread with BeginInvoke and returns. A null
            // result drops the batch, and false handles it here.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                this.BeginInvoke(new UpdatesDelegate(OnUpdatePrinter), new object[] { updateIDs, fullRefresh });
                return;
            }

            if (!invokeRequired.HasValue)
                return;

            bool fullrefresh = false;

            foreach (UpdateItem item in updateIDs)
            {
                // Status or parameter changes only refresh that printer's strip. Any other item
                // with either of the two low Action bits set asks for a full rebuild, which runs
                // at most once per batch.
                if (item.IsActionUpdateStatus || item.IsActionUpdateParameters)
                {
                    UpdatePrinterInfo(item.ID);
                }
                else if ((item.Action & 3u) != 0)
                {
                    fullrefresh = true;
                }
            }

            if (fullrefresh)
                UpdatePrinters(false);

            // Raised after every batch that reaches this point, even when no strip changed.
            if (StripUpdate != null)
                StripUpdate();
        }

        void _splitterObserver_AfterSomeSplitterPositionChanged(object sender, EventArgs e)
        {
            // Changes reported with a null sender do not realign the header.
            if (sender != null)
                UpdateHeader();
        }

        private void QueuePrinter_Resize(object sender, EventArgs e)
        {
            UpdateHeader();
        }

        protected override void Dispose(bool disposing)
        {
            // CleanUp runs outside the disposing check, so the event handlers are detached on
            // every Dispose call.
            CleanUp();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 24-pixel header sits at the top. The panel starts at (12, 24) and is anchored on all
        /// sides, so it grows with the control, while the header only stretches sideways.
        /// </summary>
        private void InitializeComponent()
        {
            this._flowLayoutPanel = new TopDownFullWidthPanel();
            this._queueHeader = new QueueHeader();
            this.SuspendLayout();
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._flowLayoutPanel.AutoScroll = true;
            this._flowLayoutPanel.BackColor = Color.Transparent;
            this._flowLayoutPanel.Location = new Point(12, 24);
            this._flowLayoutPanel.Margin = new Padding(0, 0, 30, 0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new Size(688, 170);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // _queueHeader
            // 
            this._queueHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._queueHeader.BackColor = Color.Transparent;
            this._queueHeader.Location = new Point(0, 0);
            this._queueHeader.Margin = new Padding(0);
            this._queueHeader.MaximumSize = new Size(3000, 24);
            this._queueHeader.MinimumSize = new Size(24, 24);
            this._queueHeader.Name = "_queueHeader";
            this._queueHeader.Size = new Size(718, 24);
            this._queueHeader.TabIndex = 1;
            // 
            // QueuePrinter
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this._queueHeader);
            this.Controls.Add(this._flowLayoutPanel);
            this.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "QueuePrinter";
            this.Size = new Size(718, 200);
            this.Resize += new EventHandler(this.QueuePrinter_Resize);
            this.ResumeLayout(false);
        }
    }
}
