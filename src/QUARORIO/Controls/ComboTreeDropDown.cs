/*
 * Shows a tree of items as a flat, scrollable list inside a tool-strip drop-down that belongs to a
 * QuarorioComboBoxTree. The tree lives in _items. Every change to the tree or to an expansion must
 * be followed by UpdateVisibleItems, which flattens the displayed part into _visibleItems, resizes
 * the list and re-clamps the scroll position. The nested ItemsView paints rows from _topIndex,
 * turns mouse and key input into highlight, toggle and choose calls on the drop-down, and keeps
 * its scroll bar in step through UpdateScrollBar. Choosing a selectable item writes the owner's
 * SelectedItem and closes the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Drop-down of a <see cref="QuarorioComboBoxTree"/>. It owns the tree of items and shows the
    /// displayed ones (top-level items and the children of expanded items) as an indented list
    /// with expand glyphs, images and a scroll bar. Clicking an item selects it in the owner and
    /// closes; clicking a glyph (or, with ExpandOnClick, an item with children) expands or
    /// collapses it.
    /// </summary>
    public class ComboTreeDropDown : ToolStripDropDown
    {
        #region IndentType enum

        /// <summary>
        /// How items are indented in the list.
        /// </summary>
        public enum IndentType
        {
            /// <summary>
            /// All items start at the left edge.
            /// </summary>
            None,

            /// <summary>
            /// Each level of depth indents an item further.
            /// </summary>
            DepthIndentation
        }

        #endregion

        #region Fields

        /// <summary>
        /// Pixels added to the left offset per level of Depth; a depth-2 item starts its glyph at 2
        /// + 2 * 16 = 34.
        /// </summary>
        private const int IndentWidth = 16;
        /// <summary>
        /// Side of the square expand glyph in pixels; GlyphWidth is the wider column it occupies,
        /// which is also the width that reacts to clicks.
        /// </summary>
        private const int GlyphSize = 9;
        private const int GlyphWidth = 14;

        private readonly QuarorioComboBoxTree _owner;
        /// <summary>
        /// Top-level items; the whole tree hangs below them.
        /// </summary>
        private readonly ComboTreeItemsCollection _items = new ComboTreeItemsCollection(null);
        /// <summary>
        /// The displayed items in display order; _topIndex and _highlightedIndex index into this
        /// list and must be re-checked whenever it is rebuilt.
        /// </summary>
        private readonly List<IComboTreeItem> _visibleItems = new List<IComboTreeItem>();
        private readonly ItemsView _view;
        private readonly ToolStripControlHost _host;

        /// <summary>
        /// Index in _visibleItems of the first painted row; SetTopIndex keeps it between 0 and
        /// Count minus VisibleCount.
        /// </summary>
        private int _topIndex;
        /// <summary>
        /// Index in _visibleItems of the row drawn as highlighted; -1 when none.
        /// </summary>
        private int _highlightedIndex = -1;
        private IndentType _indent = IndentType.DepthIndentation;
        private System.Windows.Forms.ImageList _images;
        /// <summary>
        /// Default image used by GetNodeImage when an item names none of its own; the key is tried
        /// before the index.
        /// </summary>
        private int _imageIndex;
        private string _imageKey = string.Empty;
        /// <summary>
        /// Default image for expanded items with children, tried after the item's own expanded
        /// image.
        /// </summary>
        private int _expandedImageIndex;
        private string _expandedImageKey = string.Empty;

        #endregion Fields

        #region Constructor

        public ComboTreeDropDown(QuarorioComboBoxTree owner)
        {
            _owner = owner;
            AutoSize = true;
            DropShadowEnabled = false;
            Padding = new Padding(1);
            Margin = Padding.Empty;

            // The list is a plain control wrapped in a host item, because a ToolStripDropDown only
            // holds tool-strip items.
            _view = new ItemsView(this);
            _host = new ToolStripControlHost(_view);
            // AutoSize is off so that the size set by UpdateSize decides the host's size rather
            // than the view's preferred size.
            _host.AutoSize = false;
            _host.Margin = Padding.Empty;
            _host.Padding = Padding.Empty;
            // base.Items is the real tool-strip item list; Items of this class hides it with the
            // tree collection.
            base.Items.Add(_host);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the top-level items.
        /// </summary>
        public new ComboTreeItemsCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets every item of the tree, depth first, whether displayed or not.
        /// </summary>
        public List<IComboTreeItem> AllItems
        {
            get
            {
                // Built anew on every read with all levels, including children of collapsed items,
                // so callers may change the list without touching the tree.
                List<IComboTreeItem> all = new List<IComboTreeItem>();
                Collect(_items, all, false);
                return all;
            }
        }

        public IndentType Indent
        {
            get { return _indent; }
            set
            {
                _indent = value;
                // Indentation only changes drawing, so a repaint is enough.
                _view.Invalidate();
            }
        }

        public System.Windows.Forms.ImageList Images
        {
            get { return _images; }
            set
            {
                _images = value;
                // The image list can change ItemHeight, so the size and scroll range are rebuilt,
                // not only repainted.
                UpdateVisibleItems();
            }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                _view.Invalidate();
            }
        }

        public string ImageKey
        {
            get { return _imageKey; }
            set
            {
                _imageKey = value ?? string.Empty;
                _view.Invalidate();
            }
        }

        public int ExpandedImageIndex
        {
            get { return _expandedImageIndex; }
            set
            {
                _expandedImageIndex = value;
                _view.Invalidate();
            }
        }

        public string ExpandedImageKey
        {
            get { return _expandedImageKey; }
            set
            {
                _expandedImageKey = value ?? string.Empty;
                _view.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the first item shown in the list.
        /// </summary>
        public IComboTreeItem TopNode
        {
            // Null when the list is empty, since _topIndex is then 0.
            get { return _topIndex < _visibleItems.Count ? _visibleItems[_topIndex] : null; }
            set
            {
                // Items that are not displayed are ignored, leaving the scroll position unchanged.
                int index = _visibleItems.IndexOf(value);
                if (index >= 0)
                    SetTopIndex(index);
            }
        }

        /// <summary>
        /// Gets the number of rows the list shows at once.
        /// </summary>
        public int VisibleCount
        {
            // The smaller of the displayed count and MaxDropDownItems, the limit being at least 1;
            // with 30 displayed items and MaxDropDownItems 8 this gives 8, with 3 items 3, and
            // with none 0.
            get { return Math.Min(_visibleItems.Count, Math.Max(1, _owner.MaxDropDownItems)); }
        }

        private int ItemHeight
        {
            get
            {
                // Rows fit both the text and the images: with Font.Height 13 and 16-pixel images,
                // max(13 + 4, 16 + 2) gives 18.
                int height = Font.Height + 4;
                if (_images != null)
                    height = Math.Max(height, _images.ImageSize.Height + 2);
                return height;
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Shows the list below the owner, scrolled to the selected item.
        /// </summary>
        public void Open()
        {
            // Rebuilds first so that the index lookups below see the current expansions.
            UpdateVisibleItems();
            // -1 when nothing is selected or the selection sits under a collapsed item;
            // EnsureVisible then leaves the scroll position alone.
            _highlightedIndex = _visibleItems.IndexOf(_owner.SelectedItem);
            EnsureVisible(_highlightedIndex);
            // Opens with its top-left corner at the owner's bottom-left corner.
            Show(_owner, new Point(0, _owner.Height));
            // Focus goes to the view so that arrow keys reach its OnKeyDown.
            _view.Focus();
        }

        public void ExpandAll()
        {
            SetExpanded(true);
        }

        public void CollapseAll()
        {
            SetExpanded(false);
        }

        /// <summary>
        /// Rebuilds the list of displayed items after the tree or an expansion changed.
        /// </summary>
        public void UpdateVisibleItems()
        {
            _visibleItems.Clear();
            // Walks only into expanded items, so children of a collapsed item are left out of the
            // list.
            Collect(_items, _visibleItems, true);
            // A highlight past the new end is dropped; a highlight still in range keeps its index
            // even if another item now sits there.
            if (_highlightedIndex >= _visibleItems.Count)
                _highlightedIndex = -1;
            // UpdateSize comes before SetTopIndex so the view is resized for the new row count
            // before the top is clamped and the scroll bar reset.
            UpdateSize();
            SetTopIndex(_topIndex);
        }

        /// <summary>
        /// Returns the displayed item after the owner's selection (the first one when nothing is
        /// selected), skipping items that cannot be selected; null at the end.
        /// </summary>
        public IComboTreeItem GetNextDisplayedNode()
        {
            // IndexOf gives -1 for no selection, so the search then starts at row 0.
            for (int i = _visibleItems.IndexOf(_owner.SelectedItem) + 1; i < _visibleItems.Count; i++)
            {
                if (IsSelectable(_visibleItems[i]))
                    return _visibleItems[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the displayed item before the owner's selection, skipping items that cannot be
        /// selected; null at the start or when nothing is selected.
        /// </summary>
        public IComboTreeItem GetPrevDisplayedNode()
        {
            // With no selection the start is -2, the loop never runs and null is returned.
            for (int i = _visibleItems.IndexOf(_owner.SelectedItem) - 1; i >= 0; i--)
            {
                if (IsSelectable(_visibleItems[i]))
                    return _visibleItems[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the image of an item: its own (expanded) image, else the default one of the
        /// list; null without an image list or item.
        /// </summary>
        public Image GetNodeImage(IComboTreeItem item)
        {
            if (item == null || _images == null)
                return null;

            // Expanded images apply only to expanded items that have children.
            if (item.Expanded && item.Items.Count > 0)
            {
                Image expanded = FindImage(item.ExpandedImageKey, item.ExpandedImageIndex);
                if (expanded != null)
                    return expanded;
                expanded = FindImage(_expandedImageKey, _expandedImageIndex);
                if (expanded != null)
                    return expanded;
            }

            // Order of lookup: the item's expanded image, the list's expanded default, the item's
            // own image, then the list's default.
            return FindImage(item.ImageKey, item.ImageIndex) ?? FindImage(_imageKey, _imageIndex);
        }

        /// <summary>
        /// Sorts the items of every level; a null comparer sorts by the items' own order.
        /// </summary>
        public void Sort(IComparer<IComboTreeItem> comparer)
        {
            SortCollection(_items, comparer);
            UpdateVisibleItems();
        }

        /// <summary>
        /// Gets whether the item belongs to the tree of this drop-down.
        /// </summary>
        public bool OwnsNode(IComboTreeItem item)
        {
            if (item == null)
                return false;
            // An item belongs here when its TopParent is one of the top-level items, compared by
            // reference, not by equality.
            IComboTreeItem top = item.TopParent;
            foreach (IComboTreeItem root in _items)
            {
                if (ReferenceEquals(root, top))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls the list by the given number of rows (positive: down).
        /// </summary>
        public void ScrollDropDown(int rows)
        {
            // SetTopIndex clamps the result, so scrolling past either end stops at the first or
            // last page.
            SetTopIndex(_topIndex + rows);
        }

        #endregion Public methods

        #region Protected methods

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Guards calls made while _view is still unassigned, before the constructor body has
            // created it.
            if (_view == null)
                return;
            _view.Font = Font;
            UpdateSize();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Keys this drop-down handles are consumed; others go on to the base processing.
            return HandleKey(keyData) || base.ProcessDialogKey(keyData);
        }

        #endregion Protected methods

        #region Private methods

        private bool HandleKey(Keys keyData)
        {
            // The highlighted item, or null when _highlightedIndex is -1.
            IComboTreeItem highlighted = _highlightedIndex >= 0 ? _visibleItems[_highlightedIndex] : null;
            switch (keyData)
            {
                case Keys.Up:
                    // At the first or last row nothing moves, but the key is still reported
                    // handled.
                    if (_highlightedIndex > 0)
                        Highlight(_highlightedIndex - 1);
                    return true;
                case Keys.Down:
                    if (_highlightedIndex < _visibleItems.Count - 1)
                        Highlight(_highlightedIndex + 1);
                    return true;
                case Keys.Right:
                case Keys.Left:
                    // Right only expands a collapsed item and Left only collapses an expanded one:
                    // the toggle runs when Expanded differs from "key is Right". Items without
                    // children ignore both keys.
                    if (highlighted != null && highlighted.Items.Count > 0 && highlighted.Expanded != (keyData == Keys.Right))
                        Toggle(highlighted);
                    return true;
                case Keys.Enter:
                    if (highlighted != null)
                        Choose(highlighted);
                    return true;
            }
            return false;
        }

        private bool IsSelectable(IComboTreeItem item)
        {
            // When the owner expands on click, items with children are never selectable and are
            // toggled instead; otherwise every item is.
            return item.Items.Count == 0 || !_owner.ExpandOnClick;
        }

        private void Highlight(int index)
        {
            _highlightedIndex = index;
            EnsureVisible(index);
            _view.Invalidate();
        }

        private void Toggle(IComboTreeItem item)
        {
            item.Expanded = !item.Expanded;
            UpdateVisibleItems();
            // The rows below the item shift after the rebuild, so the highlight is set again to
            // the item's new index.
            _highlightedIndex = _visibleItems.IndexOf(item);
            _view.Invalidate();
        }

        /// <summary>
        /// Expands or collapses an item that cannot be selected, else selects it and closes.
        /// </summary>
        private void Choose(IComboTreeItem item)
        {
            // Parents under ExpandOnClick are toggled and the drop-down stays open.
            if (!IsSelectable(item))
            {
                Toggle(item);
                return;
            }
            _owner.SelectedItem = item;
            Close(ToolStripDropDownCloseReason.ItemClicked);
        }

        private void SetExpanded(bool expanded)
        {
            // Runs over AllItems, so items under collapsed parents change too; leaves keep their
            // Expanded value.
            foreach (IComboTreeItem item in AllItems)
            {
                if (item.Items.Count > 0)
                    item.Expanded = expanded;
            }
            UpdateVisibleItems();
        }

        private void EnsureVisible(int index)
        {
            if (index < 0)
                return;
            // Scrolls as little as needed: with _topIndex 0, VisibleCount 8 and index 12, the top
            // becomes 12 - 8 + 1 = 5, so the index is the last painted row.
            if (index < _topIndex)
                SetTopIndex(index);
            else if (index >= _topIndex + VisibleCount)
                SetTopIndex(index - VisibleCount + 1);
        }

        private void SetTopIndex(int index)
        {
            // With 30 displayed items and 8 rows shown, max is 22; asking for 25 gives 22 and
            // asking for -3 gives 0.
            int max = Math.Max(0, _visibleItems.Count - VisibleCount);
            _topIndex = Math.Max(0, Math.Min(max, index));
            _view.UpdateScrollBar();
            _view.Invalidate();
        }

        private void UpdateSize()
        {
            // Width follows the owner, at least 20, less the 1-pixel padding on each side, so an
            // owner 150 wide gives 148; height has at least one row, so an empty list still shows
            // a strip.
            Size size = new Size(Math.Max(_owner.Width, 20) - Padding.Horizontal, Math.Max(1, VisibleCount) * ItemHeight);
            _view.Size = size;
            _host.Size = size;
        }

        private Image FindImage(string key, int index)
        {
            // Callers check _images for null first. A key that the image list holds wins; a
            // negative or out-of-range index means no image.
            if (!string.IsNullOrEmpty(key) && _images.Images.ContainsKey(key))
                return _images.Images[key];
            if (index >= 0 && index < _images.Images.Count)
                return _images.Images[index];
            return null;
        }

        private static void Collect(IEnumerable<IComboTreeItem> items, List<IComboTreeItem> list, bool displayedOnly)
        {
            foreach (IComboTreeItem item in items)
            {
                // Pre-order: a parent comes before its children. With A expanded over A1 and A2
                // and B collapsed over B1, displayed-only gives A, A1, A2, B.
                list.Add(item);
                if (!displayedOnly || item.Expanded)
                    Collect(item.Items, list, displayedOnly);
            }
        }

        private static void SortCollection(ComboTreeItemsCollection items, IComparer<IComboTreeItem> comparer)
        {
            // Sorted on a copy and re-added, then each child collection is sorted the same way; a
            // null comparer makes List.Sort use the default comparer of IComboTreeItem, and since
            // List.Sort is not stable, equal items may change places.
            List<IComboTreeItem> sorted = new List<IComboTreeItem>(items);
            sorted.Sort(comparer);
            items.Clear();
            foreach (IComboTreeItem item in sorted)
            {
                items.Add(item);
                SortCollection(item.Items, comparer);
            }
        }

        #endregion Private methods

        #region ItemsView

        /// <summary>
        /// The list shown inside the drop-down.
        /// </summary>
        private class ItemsView : Control
        {
            /// <summary>
            /// Reads the drop-down's private state directly; the drop-down remains the owner of the
            /// item list and indices.
            /// </summary>
            private readonly ComboTreeDropDown _dropDown;
            private readonly VScrollBar _scrollBar = new VScrollBar();

            public ItemsView(ComboTreeDropDown dropDown)
            {
                _dropDown = dropDown;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
                BackColor = SystemColors.Window;
                _scrollBar.Dock = DockStyle.Right;
                // Hidden until UpdateScrollBar finds more items than rows.
                _scrollBar.Visible = false;
                _scrollBar.ValueChanged += new EventHandler(ScrollBarValueChanged);
                Controls.Add(_scrollBar);
            }

            public void UpdateScrollBar()
            {
                int count = _dropDown._visibleItems.Count;
                int shown = _dropDown.VisibleCount;
                // With 30 items and 8 shown, LargeChange 8 and Maximum 29 make the highest
                // reachable Value 29 - 8 + 1 = 22, the same limit SetTopIndex uses.
                _scrollBar.Visible = count > shown;
                if (_scrollBar.Visible)
                {
                    _scrollBar.Minimum = 0;
                    _scrollBar.LargeChange = Math.Max(1, shown);
                    _scrollBar.Maximum = count - 1;
                    // Setting Value raises ValueChanged, which ScrollBarValueChanged ignores
                    // because the value already equals _topIndex.
                    _scrollBar.Value = _dropDown._topIndex;
                }
            }

            protected override bool IsInputKey(Keys keyData)
            {
                // Arrow keys are declared input keys so they reach OnKeyDown instead of being used
                // for dialog navigation.
                return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left
                    || keyData == Keys.Right || base.IsInputKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (_dropDown.HandleKey(e.KeyData))
                    e.Handled = true;
                base.OnKeyDown(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                int itemHeight = _dropDown.ItemHeight;
                // The scroll bar is docked over the right edge, so rows stop at its left side when
                // it shows.
                int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
                List<IComboTreeItem> items = _dropDown._visibleItems;

                // Paints only the rows from _topIndex downward; rows past the end of the list stay
                // empty background.
                for (int row = 0; row < _dropDown.VisibleCount; row++)
                {
                    int index = _dropDown._topIndex + row;
                    if (index >= items.Count)
                        break;
                    DrawItem(e.Graphics, items[index], new Rectangle(0, row * itemHeight, width, itemHeight),
                        index == _dropDown._highlightedIndex);
                }
            }

            private void DrawItem(Graphics g, IComboTreeItem item, Rectangle bounds, bool highlighted)
            {
                Color foreColor = highlighted ? SystemColors.HighlightText : SystemColors.WindowText;
                if (highlighted)
                    g.FillRectangle(SystemBrushes.Highlight, bounds);
                if (item.Separator)
                    g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Top, bounds.Right, bounds.Top);

                // Left edge after indentation: 2 pixels plus Depth * IndentWidth, or just 2 with
                // no indentation. This must match glyphLeft in OnMouseClick so clicks hit the
                // drawn glyph.
                int x = bounds.Left + 2 + (_dropDown._indent == IndentType.DepthIndentation ? item.Depth * IndentWidth : 0);
                if (_dropDown._owner.ShowGlyph)
                {
                    if (item.Items.Count > 0)
                        DrawGlyph(g, new Rectangle(x, bounds.Top + (bounds.Height - GlyphSize) / 2, GlyphSize, GlyphSize), item.Expanded, foreColor);
                    // The glyph column is reserved for every item while ShowGlyph is on, so leaves
                    // line up with their expandable siblings.
                    x += GlyphWidth;
                }

                Image image = _dropDown.GetNodeImage(item);
                if (image != null)
                {
                    g.DrawImage(image, x, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                    // Images are followed by a 3-pixel gap: a 16-pixel image at x 48 starts the
                    // text at 67.
                    x += image.Width + 3;
                }

                Rectangle textBounds = new Rectangle(x, bounds.Top, Math.Max(0, bounds.Right - x), bounds.Height);
                // Each item's FontStyle needs its own font, disposed right after drawing.
                using (Font font = new Font(Font, item.FontStyle))
                {
                    TextRenderer.DrawText(g, item.Text, font, textBounds, foreColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
            }

            private static void DrawGlyph(Graphics g, Rectangle box, bool expanded, Color color)
            {
                using (Pen pen = new Pen(color))
                {
                    g.DrawRectangle(pen, box);
                    int middleY = box.Top + box.Height / 2;
                    int middleX = box.Left + box.Width / 2;
                    // The minus stroke is always drawn; a collapsed item adds the vertical stroke
                    // to make a plus.
                    g.DrawLine(pen, box.Left + 2, middleY, box.Right - 2, middleY);
                    if (!expanded)
                        g.DrawLine(pen, middleX, box.Top + 2, middleX, box.Bottom - 2);
                }
            }

            private int IndexAt(int y)
            {
                // With ItemHeight 18, _topIndex 5 and y 40, the row is 40 / 18 = 2, so the index
                // is 7; points above the view or below the last item give -1.
                int index = _dropDown._topIndex + y / _dropDown.ItemHeight;
                return y >= 0 && index < _dropDown._visibleItems.Count ? index : -1;
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                int index = IndexAt(e.Y);
                // Repaints only when the hovered row changes.
                if (index >= 0 && index != _dropDown._highlightedIndex)
                {
                    _dropDown._highlightedIndex = index;
                    Invalidate();
                }
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                int index = IndexAt(e.Y);
                if (e.Button != MouseButtons.Left || index < 0)
                    return;

                IComboTreeItem item = _dropDown._visibleItems[index];
                int glyphLeft = 2 + (_dropDown._indent == IndentType.DepthIndentation ? item.Depth * IndentWidth : 0);
                // The hit area starts where DrawItem placed the glyph and spans the full
                // GlyphWidth column, wider than the 9-pixel box; anywhere else on the row chooses
                // the item.
                if (_dropDown._owner.ShowGlyph && item.Items.Count > 0 && e.X >= glyphLeft && e.X < glyphLeft + GlyphWidth)
                    _dropDown.Toggle(item);
                else
                    _dropDown.Choose(item);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                // Wheel up has positive Delta: one notch equal to MouseWheelScrollDelta with three
                // scroll lines gives -3, scrolling up three rows. Partial notches below the delta
                // round to 0 in integer division.
                _dropDown.ScrollDropDown(-(e.Delta / SystemInformation.MouseWheelScrollDelta) * SystemInformation.MouseWheelScrollLines);
            }

            private void ScrollBarValueChanged(object sender, EventArgs e)
            {
                if (_scrollBar.Value != _dropDown._topIndex)
                {
                    // The scroll bar's own range already keeps Value within bounds, so _topIndex
                    // is set directly rather than through SetTopIndex, which would call
                    // UpdateScrollBar again.
                    _dropDown._topIndex = _scrollBar.Value;
                    Invalidate();
                }
            }
        }

        #endregion ItemsView
    }
}
