/*
 * Shows a one-column list of QuarorioListViewItem rows under a column header, with alternating row
 * colours, a single selected row and an optional right-click menu. Each item is a child of a
 * TableLayoutPanel in column 0, one per row, kept above a trailing auto-size row, so RowCount is
 * normally the item count plus one. Inserting shifts later rows down and removing shifts them up.
 * Column widths flow from the header to every item through UpdateWidths, which runs on adds, on
 * resizes, on header width changes after Load, and when the inner panel's vertical scrollbar
 * appears or disappears. Selection is stored on the items themselves, and each change raises
 * OnSelectionChanged with the affected item as sender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.Controls
{
    public class QuarorioListView : UserControl
    {
        /// <summary>
        /// Delegate types for Invoke. Each marshalled public method checks InvokeRequired,
        /// re-invokes itself synchronously on the UI thread through the matching delegate and
        /// returns, so its body runs only on that thread.
        /// </summary>
        private delegate void AddColumnDelegate(string title, int width);
        private delegate void AddItemDelegate(int index, QuarorioListViewItem quarorioListViewItem);
        private delegate void ClearItemsDelegate();
        private delegate QuarorioListViewItem GetItemDelegate(int index);
        private delegate int GetItemIndexDelegate(QuarorioListViewItem quarorioListViewItem);
        private delegate QuarorioListViewItem GetSelectedItemDelegate();
        private delegate void RemoveItem1Delegate(QuarorioListViewItem quarorioListViewItem);
        private delegate void RemoveItem2Delegate(int index);
        private delegate void SetSelectedItemDelegate1(QuarorioListViewItem quarorioListViewItem);
        private delegate void SetSelectedItemDelegate2(int index);

        #region Member Fields

        /// <summary>
        /// Holds the last ReadOnlyMode value; setting it toggles Enabled on the items in the grid
        /// at that moment.
        /// </summary>
        private bool _readOnlyMode;

        /// <summary>
        /// Caches the inner panel's vertical scrollbar visibility as last seen by ListViewLoad or
        /// OnPaint. OnPaint compares against it to react only when the scrollbar flips, and AddItem
        /// reads it to refresh all widths while a scrollbar takes up room.
        /// </summary>
        private bool _verticalScrollVisible;

        /// <summary>
        /// Rows are coloured by the parity of their grid row: even rows use _itemBackColor and odd
        /// rows use _alternateItemBackColor.
        /// </summary>
        private Color _itemBackColor;
        private Color _alternateItemBackColor;
        /// <summary>
        /// Stays Color.Empty until set, and the designer writes it out only when it is not empty.
        /// </summary>
        private Color _highlightedBackColor;
        /// <summary>
        /// Kept here instead of in the base property. It is handed to each added item, and
        /// InnerPanelMouseClick shows it for right clicks in the empty area.
        /// </summary>
        private ContextMenuStrip _contextMenuStrip;
        /// <summary>
        /// Read only at add time, so changing it later leaves existing items as they are.
        /// </summary>
        private bool _showItemToolTips;
        /// <summary>
        /// The header font as it was right after InitializeComponent. HeaderTextFont never disposes
        /// it, ResetHeaderTextFont restores it, and DisposePrivate releases it.
        /// </summary>
        private readonly Font _defaultFont;

        #endregion <Member Fields>

        /// <summary>
        /// InitializeComponent never creates this container, which is why Dispose checks it for
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// _encompassingPanel holds _headerControl docked at the top and _innerPanel below it at
        /// y=25. _innerPanel scrolls and holds _itemsTableLayoutPanel, which grows and shrinks with
        /// its rows.
        /// </summary>
        private Panel _encompassingPanel;
        private QuarorioListViewHeader _headerControl;
        private System.Windows.Forms.TableLayoutPanel _itemsTableLayoutPanel;
        private Panel _innerPanel;

        /// <summary>
        /// The row colours can be set before InitializeComponent, but the default font can only be
        /// read after it, because the header exists only once InitializeComponent has run.
        /// </summary>
        public QuarorioListView()
        {
            _itemBackColor = Color.FromArgb(255, 255, 255);
            _alternateItemBackColor = Color.FromArgb(239, 239, 239);

            InitializeComponent();
            _defaultFont = _headerControl.Font;
            DoubleBuffered = true;
        }
        private void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        /// <summary>
        /// Raised with the affected QuarorioListViewItem as sender on both selection and
        /// deselection, so handlers must read the item's IsSelected to tell which happened.
        /// </summary>
        public event EventHandler OnSelectionChanged;
        #region Accessors

        public Color HeaderTextColor
        {
            get { return _headerControl.ForeColor; }
            set { _headerControl.ForeColor = value; }
        }

        /// <summary>
        /// Replacing the font disposes the previous one unless it is _defaultFont, so a font
        /// assigned here belongs to the list from then on. Assigning an equal font changes nothing.
        /// </summary>
        public Font HeaderTextFont
        {
            get { return _headerControl.Font; }
            set
            {
                Font currentFont = _headerControl.Font;
                if (!currentFont.Equals(value))
                {
                    _headerControl.Font = value;
                    if (!ReferenceEquals(currentFont, _defaultFont) && currentFont != null)
                        currentFont.Dispose();
                }
            }
        }

        /// <summary>
        /// Designer pair with ResetHeaderTextFont: the font is serialised only when it differs from
        /// the one captured at construction.
        /// </summary>
        public bool ShouldSerializeHeaderTextFont()
        {
            return !_headerControl.Font.Equals(_defaultFont);
        }

        public void ResetHeaderTextFont()
        {
            _headerControl.Font = _defaultFont;
        }

        /// <summary>
        /// BackColor shows as a frame around the inner panel. The encompassing panel sits at x=2
        /// with width 188 inside a 192 by 83 control and is 81 high, leaving 2 pixels at each side
        /// and at the bottom, none at the top. Setting this colour repaints that frame only while
        /// the control is enabled.
        /// </summary>
        public Color HeaderColor
        {
            get { return _headerControl.EnabledBackColor; }
            set
            {
                _headerControl.EnabledBackColor = value;
                if (Enabled)
                    BackColor = value;
            }
        }

        /// <summary>
        /// Repaints the frame only while the control is disabled; otherwise the colour takes effect
        /// in OnEnabledChanged.
        /// </summary>
        public Color DisabledHeaderColor
        {
            get { return _headerControl.DisabledBackColor; }
            set
            {
                _headerControl.DisabledBackColor = value;
                if (!Enabled)
                    BackColor = value;
            }
        }

        public int HeaderHeight
        {
            get { return _headerControl.Height; }
            set { _headerControl.Height = value; }
        }

        public Color DividerColor
        {
            get { return _headerControl.DividerColor; }
            set { _headerControl.DividerColor = value; }
        }

        public int DividerWidth
        {
            get { return _headerControl.DividerWidth; }
            set { _headerControl.DividerWidth = value; }
        }

        /// <summary>
        /// Restripes existing items at once; items added later get the colour when AddItem
        /// restripes.
        /// </summary>
        public Color ItemBackColor
        {
            get { return _itemBackColor; }
            set
            {
                _itemBackColor = value;
                SetAlternateColorsForItems();
            }
        }

        public Color AlternateItemBackColor
        {
            get { return _alternateItemBackColor; }
            set
            {
                _alternateItemBackColor = value;
                SetAlternateColorsForItems();
            }
        }

        /// <summary>
        /// Pushes the colour to every item currently in the grid.
        /// </summary>
        public Color HighlightItemBackColor
        {
            get { return _highlightedBackColor; }
            set
            {
                _highlightedBackColor = value;
                SetHighlightColorsForItems();
            }
        }

        public bool ShouldSerializeHighlightItemBackColor()
        {
            return !_highlightedBackColor.Equals(Color.Empty);
        }

        public void ResetHighlightItemBackColor()
        {
            _highlightedBackColor = Color.Empty;
        }

        public bool ShowHeaderToolTips
        {
            get { return _headerControl.ShowToolTips; }
            set { _headerControl.ShowToolTips = value; }
        }

        public bool ShowItemToolTips
        {
            get { return _showItemToolTips; }
            set { _showItemToolTips = value; }
        }

        public Panel InnerPanel { get { return _innerPanel; } }

        /// <summary>
        /// Overrides the base property without calling it, so the menu lives only in
        /// _contextMenuStrip. The click handlers read it back through this getter.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _contextMenuStrip; }
            set { _contextMenuStrip = value; }
        }

        /// <summary>
        /// Counts only QuarorioListViewItem children, so the trailing empty row does not count. It
        /// runs on the calling thread without Invoke.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (Control c in _itemsTableLayoutPanel.Controls)
                {
                    if (c is QuarorioListViewItem)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Sets each current item's Enabled to the inverse of the flag.
        /// </summary>
        public bool ReadOnlyMode
        {
            get { return _readOnlyMode; }
            set
            {
                _readOnlyMode = value;
                EnableDisableItems(!value);
            }
        }

        #endregion

        /// <summary>
        /// Uses a width of 100 and calls the header directly, without the UI-thread marshalling of
        /// the two-argument overload.
        /// </summary>
        public void AddColumn(string title)
        {
            _headerControl.AddColumn(title, 100);
        }

        public void AddColumn(string title, int width)
        {
            if (InvokeRequired)
            {
                var d = new AddColumnDelegate(AddColumn);
                Invoke(d, new object[] { title, width });
                return;
            }
            _headerControl.AddColumn(title, width);
        }

        /// <summary>
        /// index is a grid row and must be in 0..RowCount-1. The highest value, RowCount-1, appends
        /// just above the trailing row. Any other index, or a null item, is ignored without error.
        /// </summary>
        public void AddItem(int index, QuarorioListViewItem quarorioListViewItem)
        {
            if (InvokeRequired)
            {
                var d = new AddItemDelegate(AddItem);
                Invoke(d, new object[] { index, quarorioListViewItem });
                return;
            }
            if (null != quarorioListViewItem && index >= 0 && index < _itemsTableLayoutPanel.RowCount)
            {
                // Moves items from the last item row up to index one row down. It works bottom-up
                // so no item lands on an occupied cell. Example: with two items (RowCount 3) and
                // index 0, row 1 moves to 2, then row 0 moves to 1, which frees row 0.
                for (var i = _itemsTableLayoutPanel.RowCount - 2; i >= index; i--)
                {
                    var tmp = _itemsTableLayoutPanel.GetControlFromPosition(0, i);
                    if (tmp != null)
                        _itemsTableLayoutPanel.SetRow(tmp, i + 1);
                }
                // Every item row gets a fixed 27-pixel style inserted at its position, which
                // pushes the trailing auto-size style down along with it.
                var rs = new RowStyle(SizeType.Absolute, 27);
                _itemsTableLayoutPanel.RowStyles.Insert(index, rs);

                QATools.Namer.ApplyTo(quarorioListViewItem);
                _itemsTableLayoutPanel.Controls.Add(quarorioListViewItem, 0, index);
                // Copies the legacy ContextMenu only to items that have none, so a menu the caller
                // set on the item is kept.
                if (null != ContextMenu && null == quarorioListViewItem.ContextMenu)
                    quarorioListViewItem.ContextMenu = ContextMenu;

                quarorioListViewItem.Dock = DockStyle.None;
                quarorioListViewItem.NormalForeColor = ForeColor;
                quarorioListViewItem.Location = new Point(0, 0);
                quarorioListViewItem.Width = (int)_itemsTableLayoutPanel.ColumnStyles[0].Width - 1;
                quarorioListViewItem.Height = (int)rs.Height;
                quarorioListViewItem.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
                // Assigned unconditionally, so a null list menu clears any strip the item already
                // had.
                quarorioListViewItem.ContextMenuStrip = _contextMenuStrip;
                // Tooltips are only switched on here, never off.
                if (_showItemToolTips)
                    quarorioListViewItem.ShowToolTips = _showItemToolTips;

                // Clicks on the item drive selection through ListViewItemItemClickedEvent;
                // ClearItems removes this subscription before disposing the item.
                quarorioListViewItem.ItemClickedEvent += ListViewItemItemClickedEvent;
                // The grid gains one row for the new item, which keeps RowCount at the item count
                // plus one.
                _itemsTableLayoutPanel.RowCount = _itemsTableLayoutPanel.RowCount + 1;
                // Restripes every item, because an insert changes the parity of all rows below
                // index.
                SetAlternateColorsForItems();
                quarorioListViewItem.UpdateWidths(_headerControl.ColumnWidths);

                // Brings the new row into view. If a vertical scrollbar is already showing, all
                // items are re-sized, because the narrower client area affects every row.
                _innerPanel.ScrollControlIntoView(quarorioListViewItem);
                Invalidate();

                if (_verticalScrollVisible)
                    UpdateWidths();
            }
        }

        /// <summary>
        /// Inserts at RowCount-1, the trailing row. Example: on an empty list RowCount is 1, so the
        /// item goes to row 0 and RowCount becomes 2. RowCount is read on the calling thread before
        /// AddItem marshals.
        /// </summary>
        public void AddItem(QuarorioListViewItem quarorioListViewItem)
        {
            AddItem(_itemsTableLayoutPanel.RowCount - 1, quarorioListViewItem);
        }

        public void AddItemRange(List<QuarorioListViewItem> items)
        {
            if (null != items)
            {
                // Unlike AddItem, this path does not apply the QA namer, and it does not marshal
                // to the UI thread, so it must be called on the owning thread.
                var i = _itemsTableLayoutPanel.RowCount - 1;
                // Layout is suspended for the whole batch and resumed with a layout pass at the
                // end, so the grid lays out once rather than once per item.
                _itemsTableLayoutPanel.SuspendLayout();
                foreach (var quarorioListViewItem in items)
                {
                    // Items go in list order, each at the current end, so no existing rows need
                    // shifting.
                    _itemsTableLayoutPanel.RowStyles.Insert(i, new RowStyle(SizeType.Absolute, 27));
                    _itemsTableLayoutPanel.Controls.Add(quarorioListViewItem, 0, i);
                    if (null != ContextMenu && null == quarorioListViewItem.ContextMenu)
                        quarorioListViewItem.ContextMenu = ContextMenu;

                    quarorioListViewItem.Dock = DockStyle.None;
                    quarorioListViewItem.NormalForeColor = ForeColor;
                    quarorioListViewItem.Location = new Point(0, 0);
                    quarorioListViewItem.Width = (int)_itemsTableLayoutPanel.ColumnStyles[0].Width - 1;
                    quarorioListViewItem.Height = 27;
                    quarorioListViewItem.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
                    quarorioListViewItem.ContextMenuStrip = _contextMenuStrip;
                    if (_showItemToolTips)
                        quarorioListViewItem.ShowToolTips = _showItemToolTips;

                    quarorioListViewItem.ItemClickedEvent += ListViewItemItemClickedEvent;
                    _itemsTableLayoutPanel.RowCount = _itemsTableLayoutPanel.RowCount + 1;

                    quarorioListViewItem.UpdateWidths(_headerControl.ColumnWidths);
                    _innerPanel.ScrollControlIntoView(quarorioListViewItem);

                    i++;
                }
                // Stripes and widths are applied once after the loop rather than once per item.
                SetAlternateColorsForItems();

                if (_verticalScrollVisible)
                    UpdateWidths();
                _itemsTableLayoutPanel.ResumeLayout(true);
                Invalidate();
            }
        }
        
        /// <summary>
        /// Ignores null and items that are not in this grid. The item is detached but not disposed,
        /// so the caller still owns it.
        /// </summary>
        public void RemoveItem(QuarorioListViewItem quarorioListViewItem)
        {
            if (InvokeRequired)
            {
                var d = new RemoveItem1Delegate(RemoveItem);
                Invoke(d, new object[] { quarorioListViewItem });
                return;
            }
            if (quarorioListViewItem != null && _itemsTableLayoutPanel.Controls.Contains(quarorioListViewItem))
                RemoveItemFromItemsTableLayoutPanel(quarorioListViewItem);
        }

        /// <summary>
        /// index is a grid row; rows at or beyond RowCount are ignored.
        /// </summary>
        public void RemoveItem(int index)
        {
            if (InvokeRequired)
            {
                var d = new RemoveItem2Delegate(RemoveItem);
                Invoke(d, new object[] { index });
                return;
            }
            if (_itemsTableLayoutPanel.RowCount > index)
            {
                var quarorioListViewItem = (QuarorioListViewItem)_itemsTableLayoutPanel.GetControlFromPosition(0, index);
                RemoveItemFromItemsTableLayoutPanel(quarorioListViewItem);
            }
        }

        /// <summary>
        /// Unlike RemoveItem, this disposes every child, so cleared items must not be reused.
        /// </summary>
        public void ClearItems()
        {
            if (InvokeRequired)
            {
                var d = new ClearItemsDelegate(ClearItems);
                Invoke(d);
                return;
            }
            // Children are copied out before Clear empties the collection, and each item's click
            // handler is detached on the way.
            IList<Control> allControls = new List<Control>();
            foreach (Control control in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = control as QuarorioListViewItem;
                if (quarorioListViewItem != null)
                    quarorioListViewItem.ItemClickedEvent -= ListViewItemItemClickedEvent;

                allControls.Add(control);
            }
            _itemsTableLayoutPanel.Controls.Clear();
            // Disposes from the last copied child back to the first.
            while (allControls.Count > 0)
            {
                var toDispose = allControls[allControls.Count - 1];
                allControls.RemoveAt(allControls.Count - 1);
                toDispose.Dispose();
            }
            // Returns the grid to its empty state: a single auto-size trailing row and RowCount 1,
            // which lets AddItem(item) append at row 0 again.
            _itemsTableLayoutPanel.RowStyles.Clear();
            _itemsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _itemsTableLayoutPanel.RowCount = 1;
        }

        /// <summary>
        /// Returns the first selected item in child-collection order, or null if none is selected.
        /// That order follows when items joined the collection, not their grid rows.
        /// </summary>
        public QuarorioListViewItem GetSelectedItem()
        {
            QuarorioListViewItem item = null;
            if (InvokeRequired)
            {
                var d = new GetSelectedItemDelegate(GetSelectedItem);
                item = (QuarorioListViewItem)Invoke(d);
            }
            else
            {
                foreach (Control control in _itemsTableLayoutPanel.Controls)
                {
                    var quarorioListViewItem = control as QuarorioListViewItem;
                    if (quarorioListViewItem != null && quarorioListViewItem.IsSelected)
                    {
                        item = quarorioListViewItem;
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Does nothing if selectedItem is not in this grid. Otherwise it clears the previous
        /// selection, selects the item and raises OnSelectionChanged, even if the item was already
        /// selected.
        /// </summary>
        public void SetSelectedItem(QuarorioListViewItem selectedItem)
        {
            if (InvokeRequired)
            {
                var d = new SetSelectedItemDelegate1(SetSelectedItem);
                Invoke(d, new object[] { selectedItem });
                return;
            }
            foreach (Control control in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = control as QuarorioListViewItem;
                if (quarorioListViewItem != null && ReferenceEquals(quarorioListViewItem, selectedItem))
                {
                    QuarorioListViewItem lastSelectedItem = GetSelectedItem();
                    if (lastSelectedItem != null)
                        lastSelectedItem.IsSelected = false;
                    quarorioListViewItem.IsSelected = true;

                    SelectionChanged(quarorioListViewItem);
                    break;
                }
            }
        }

        /// <summary>
        /// Raises OnSelectionChanged with the item as sender; does nothing when no handler is
        /// attached.
        /// </summary>
        public void SelectionChanged(QuarorioListViewItem item)
        {
            if (OnSelectionChanged != null) OnSelectionChanged(item, new EventArgs());
        }

        /// <summary>
        /// The null check runs before marshalling, so null is never sent to the UI thread. It
        /// reuses SetSelectedItemDelegate1 because the signature matches.
        /// </summary>
        public void SetDeselectedItem(QuarorioListViewItem deselectedItem)
        {
            if (deselectedItem == null) return;

            if (InvokeRequired)
            {
                var d = new SetSelectedItemDelegate1(SetDeselectedItem);
                Invoke(d, new object[] { deselectedItem });
                return;
            }
            foreach (Control control in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = control as QuarorioListViewItem;
                if (quarorioListViewItem != null && ReferenceEquals(quarorioListViewItem, deselectedItem))
                {
                    quarorioListViewItem.IsSelected = false;
                    SelectionChanged(quarorioListViewItem);
                    break;
                }
            }
        }

        /// <summary>
        /// Here index counts positions in the child collection, not grid rows. After inserts above
        /// existing rows or after removals, it can differ from GetItemIndex. Out-of-range indexes
        /// are ignored.
        /// </summary>
        public void SetSelectedItem(int index)
        {
            if (InvokeRequired)
            {
                var d = new SetSelectedItemDelegate2(SetSelectedItem);
                Invoke(d, new object[] { index });
                return;
            }
            if (index >= 0 && index < _itemsTableLayoutPanel.Controls.Count)
            {
                Control control = _itemsTableLayoutPanel.Controls[index];
                if (control != null)
                {
                    var quarorioListViewItem = control as QuarorioListViewItem;
                    if (quarorioListViewItem != null)
                    {
                        QuarorioListViewItem lastSelectedItem = GetSelectedItem();
                        if (lastSelectedItem != null)
                            lastSelectedItem.IsSelected = false;
                        quarorioListViewItem.IsSelected = true;
                        SelectionChanged(quarorioListViewItem as QuarorioListViewItem);
                    }
                }
            }
        }

        /// <summary>
        /// A new list in child-collection order, built on the calling thread without Invoke; its
        /// entries are the live item controls.
        /// </summary>
        public List<QuarorioListViewItem> GetItems()
        {
            var itemList = new List<QuarorioListViewItem>();
            foreach (Control control in _itemsTableLayoutPanel.Controls)
            {
                if (control is QuarorioListViewItem)
                    itemList.Add(control as QuarorioListViewItem);
            }
            return itemList;
        }

        /// <summary>
        /// Uses the same child-collection indexing as SetSelectedItem(int), and returns null when
        /// the index is out of range.
        /// </summary>
        public QuarorioListViewItem GetItem(int index)
        {
            QuarorioListViewItem item = null;
            if (InvokeRequired)
            {
                var d = new GetItemDelegate(GetItem);
                item = (QuarorioListViewItem)Invoke(d, new object[] { index });
            }
            else
            {
                if (index >= 0 && index < _itemsTableLayoutPanel.Controls.Count)
                {
                    Control control = _itemsTableLayoutPanel.Controls[index];
                    if (control != null)
                    {
                        var quarorioListViewItem = control as QuarorioListViewItem;
                        if (quarorioListViewItem != null)
                            item = quarorioListViewItem;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Returns the item's grid row, the numbering that AddItem(int) and RemoveItem(int) use.
        /// </summary>
        public int GetItemIndex(QuarorioListViewItem quarorioListViewItem)
        {
            int index = -1;
            if (InvokeRequired)
            {
                var d = new GetItemIndexDelegate(GetItemIndex);
                index = (int)Invoke(d, new object[] { quarorioListViewItem });
            }
            else
            {
                index = _itemsTableLayoutPanel.GetPositionFromControl(quarorioListViewItem).Row;
            }
            return index;
        }

        /// <summary>
        /// Scrollbar changes are picked up at paint time: the cached state is compared with the
        /// inner panel's, and only when it flips does the header recompute its column widths.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_verticalScrollVisible != _innerPanel.VerticalScroll.Visible)
            {
                _verticalScrollVisible = _innerPanel.VerticalScroll.Visible;
                _headerControl.UpdateColumnWidths();
            }
        }

        /// <summary>
        /// Keeps the header's enabled state and the frame colour in step with this control.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            _headerControl.Enabled = Enabled;
            BackColor = (Enabled ? _headerControl.EnabledBackColor : _headerControl.DisabledBackColor);
        }

        /// <summary>
        /// Applies the header's current column widths to every item.
        /// </summary>
        private void UpdateWidths()
        {
            List<int> widths = _headerControl.ColumnWidths;
            foreach (Control c in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = c as QuarorioListViewItem;
                if (quarorioListViewItem != null)
                    quarorioListViewItem.UpdateWidths(widths);
            }
        }

        /// <summary>
        /// Closes the gap by moving each following item up one row, stopping at the first empty
        /// cell, which is the trailing row. Example: removing row 0 of three items moves row 1 to 0
        /// and row 2 to 1, then finds row 3 empty.
        /// </summary>
        private void RemoveItemFromItemsTableLayoutPanel(QuarorioListViewItem quarorioListViewItem)
        {
            var position = _itemsTableLayoutPanel.GetCellPosition(quarorioListViewItem);
            _itemsTableLayoutPanel.Controls.Remove(quarorioListViewItem);
            for (var i = position.Row; i < _itemsTableLayoutPanel.RowCount; i++)
            {
                var tmp = (QuarorioListViewItem)_itemsTableLayoutPanel.GetControlFromPosition(0, i + 1);
                if (tmp == null)
                    break;
                // Moving means removing and re-adding at the new cell, which also puts the item at
                // the end of the child collection.
                _itemsTableLayoutPanel.Controls.Remove(tmp);
                _itemsTableLayoutPanel.Controls.Add(tmp, 0, i);
            }
            // Drops one row: the last item row takes the trailing row's size type and height, and
            // the trailing style is removed. All item rows share the 27-pixel style, so this
            // matches removing the vacated row's style. Example: with one item, the leading styles
            // [27, Auto] become [Auto] and RowCount goes from 2 to 1.
            if (_itemsTableLayoutPanel.RowCount > 1)
            {
                _itemsTableLayoutPanel.RowStyles[_itemsTableLayoutPanel.RowCount - 2].SizeType = _itemsTableLayoutPanel.RowStyles[_itemsTableLayoutPanel.RowCount - 1].SizeType;
                _itemsTableLayoutPanel.RowStyles[_itemsTableLayoutPanel.RowCount - 2].Height = _itemsTableLayoutPanel.RowStyles[_itemsTableLayoutPanel.RowCount - 1].Height;
                _itemsTableLayoutPanel.RowStyles.Remove(_itemsTableLayoutPanel.RowStyles[_itemsTableLayoutPanel.RowCount - 1]);
                _itemsTableLayoutPanel.RowCount = _itemsTableLayoutPanel.RowCount - 1;
            }
            // Restripes because every row below the removed one changed parity.
            SetAlternateColorsForItems();
            Invalidate();
        }

        /// <summary>
        /// Colours come from each item's current cell, with rows 0, 2, 4 getting ItemBackColor and
        /// rows 1, 3, 5 AlternateItemBackColor, so this must run after rows shift.
        /// </summary>
        private void SetAlternateColorsForItems()
        {
            foreach (Control c in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = c as QuarorioListViewItem;
                if (quarorioListViewItem != null)
                {
                    var position = _itemsTableLayoutPanel.GetCellPosition(quarorioListViewItem);
                    quarorioListViewItem.NormalBackColor = (position.Row % 2 == 0) ? _itemBackColor : _alternateItemBackColor;
                }
            }
        }

        private void SetHighlightColorsForItems()
        {
            foreach (Control c in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = c as QuarorioListViewItem;
                if (quarorioListViewItem != null)
                    quarorioListViewItem.HighlightedBackColor = _highlightedBackColor;
            }
        }

        private void EnableDisableItems(bool enable)
        {
            foreach (Control c in _itemsTableLayoutPanel.Controls)
            {
                var quarorioListViewItem = c as QuarorioListViewItem;
                if (quarorioListViewItem != null)
                    quarorioListViewItem.Enabled = enable;
            }
        }

        /// <summary>
        /// Subscribed in ListViewLoad.
        /// </summary>
        private void HeaderControlColumnWidthsChanged(object sender, EventArgs e)
        {
            UpdateWidths();
        }

        /// <summary>
        /// Brings items added before the control was first shown into line with the header, seeds
        /// the scrollbar cache used by OnPaint, and only then starts listening for header width
        /// changes.
        /// </summary>
        private void ListViewLoad(object sender, EventArgs e)
        {
            UpdateWidths();
            _verticalScrollVisible = _innerPanel.VerticalScroll.Visible;
            _headerControl.ColumnWidthsChanged += HeaderControlColumnWidthsChanged;
        }

        private void ListViewClientSizeChanged(object sender, EventArgs e)
        {
            UpdateWidths();
        }

        /// <summary>
        /// The inner panel's client width shrinks when its vertical scrollbar appears, so items are
        /// re-sized here too.
        /// </summary>
        private void InnerPanelClientSizeChanged(object sender, EventArgs e)
        {
            UpdateWidths();
        }

        /// <summary>
        /// Clicking an unselected item moves the selection to it. Clicking the selected item
        /// deselects it, except for a right click while a context menu strip is set, which keeps
        /// the selection. Example: with A selected, a left click on B selects B, and a second left
        /// click on B leaves nothing selected.
        /// </summary>
        private void ListViewItemItemClickedEvent(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                var d = new MouseEventHandler(ListViewItemItemClickedEvent);
                Invoke(d, new[] { sender, e });
                return;
            }
            var currentItem = (QuarorioListViewItem)sender;
            QuarorioListViewItem selectedItem = GetSelectedItem();
            if (selectedItem != null)
            {
                if (!ReferenceEquals(currentItem, selectedItem))
                {
                    selectedItem.IsSelected = false;
                    currentItem.IsSelected = true;
                    SelectionChanged(currentItem);
                }
                else if (e.Button != MouseButtons.Right || ContextMenuStrip == null)
                {
                    selectedItem.IsSelected = false;
                    SelectionChanged(selectedItem);
                }
            }
            else
            {
                currentItem.IsSelected = true;
                SelectionChanged(currentItem);
            }
        }

        /// <summary>
        /// Fires for clicks on the inner panel's own surface, outside the items, and clears any
        /// selection. A right click then opens the strip at the click coordinates, taken relative
        /// to this control.
        /// </summary>
        private void InnerPanelMouseClick(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                var d = new MouseEventHandler(InnerPanelMouseClick);
                Invoke(d, new[] { sender, e });
                return;
            }
            //click below last item
            QuarorioListViewItem selectedItem = GetSelectedItem();
            if (selectedItem != null)
            {
                selectedItem.IsSelected = false;
                SelectionChanged(selectedItem);
            }

            if (MouseButtons.Right == e.Button && null != ContextMenuStrip)
            {
                var p = new Point(e.X, e.Y);
                // The Closed handler removes itself, so repeated right clicks do not pile up
                // subscriptions.
                ContextMenuStrip.Closed += ContextMenuStripClosed;
                ContextMenuStrip.Show(this, p);
            }
        }

        /// <summary>
        /// Only detaches itself from the menu's Closed event.
        /// </summary>
        private void ContextMenuStripClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (InvokeRequired)
            {
                var d = new ToolStripDropDownClosedEventHandler(ContextMenuStripClosed);
                Invoke(d, new[] { sender, e });
                return;
            }
            ContextMenuStrip.Closed -= ContextMenuStripClosed;
        }

        /// <summary>
        /// DisposePrivate and the container are released only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested panels, sets the header height to 25 to match the inner panel's y
        /// offset, and gives the grid one 100-percent column with RowCount 1 on an auto-size first
        /// row. It then wires Load, both ClientSizeChanged handlers and the inner panel's
        /// MouseClick.
        /// </summary>
        private void InitializeComponent()
        {
            _encompassingPanel = new System.Windows.Forms.Panel();
            _innerPanel = new System.Windows.Forms.Panel();
            _itemsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _headerControl = new QuarorioListViewHeader();
            _encompassingPanel.SuspendLayout();
            _innerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _encompassingPanel
            // 
            _encompassingPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            _encompassingPanel.BackColor = System.Drawing.Color.White;
            _encompassingPanel.Controls.Add(_innerPanel);
            _encompassingPanel.Controls.Add(_headerControl);
            _encompassingPanel.Location = new System.Drawing.Point(2, 0);
            _encompassingPanel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 2);
            _encompassingPanel.Name = "_encompassingPanel";
            _encompassingPanel.Size = new System.Drawing.Size(188, 81);
            _encompassingPanel.TabIndex = 0;
            // 
            // _innerPanel
            // 
            _innerPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            _innerPanel.AutoScroll = true;
            _innerPanel.Controls.Add(_itemsTableLayoutPanel);
            _innerPanel.Location = new System.Drawing.Point(0, 25);
            _innerPanel.Margin = new System.Windows.Forms.Padding(0);
            _innerPanel.Name = "_innerPanel";
            _innerPanel.Size = new System.Drawing.Size(188, 56);
            _innerPanel.TabIndex = 1;
            _innerPanel.ClientSizeChanged += InnerPanelClientSizeChanged;
            _innerPanel.MouseClick += InnerPanelMouseClick;
            // 
            // _itemsTableLayoutPanel
            // 
            _itemsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            _itemsTableLayoutPanel.AutoSize = true;
            _itemsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _itemsTableLayoutPanel.BackColor = System.Drawing.Color.White;
            _itemsTableLayoutPanel.ColumnCount = 1;
            _itemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _itemsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _itemsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            _itemsTableLayoutPanel.Name = "_itemsTableLayoutPanel";
            _itemsTableLayoutPanel.RowCount = 1;
            _itemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _itemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _itemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _itemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _itemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _itemsTableLayoutPanel.Size = new System.Drawing.Size(188, 0);
            _itemsTableLayoutPanel.TabIndex = 0;
            // 
            // _headerControl
            // 
            _headerControl.BackColor = System.Drawing.Color.FromArgb(156, 156, 156);
            _headerControl.DisabledBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            _headerControl.DividerColor = System.Drawing.Color.FromArgb(243, 246, 251);
            _headerControl.DividerWidth = 1;
            _headerControl.Dock = System.Windows.Forms.DockStyle.Top;
            _headerControl.EnabledBackColor = System.Drawing.Color.FromArgb(156, 156, 156);
            _headerControl.ForeColor = System.Drawing.Color.Black;
            _headerControl.Location = new System.Drawing.Point(0, 0);
            _headerControl.Margin = new System.Windows.Forms.Padding(0);
            _headerControl.Name = "_headerControl";
            _headerControl.ShowToolTips = true;
            _headerControl.Size = new System.Drawing.Size(188, 25);
            _headerControl.TabIndex = 0;
            _headerControl.TabStop = false;
            // 
            // QuarorioListView
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            Controls.Add(_encompassingPanel);
            Name = "QuarorioListView";
            Size = new System.Drawing.Size(192, 83);
            Load += ListViewLoad;
            ClientSizeChanged += ListViewClientSizeChanged;
            _encompassingPanel.ResumeLayout(false);
            _innerPanel.ResumeLayout(false);
            _innerPanel.PerformLayout();
            ResumeLayout(false);

        }
    }
}
