/*
 * Turns a ComboBox into a tree picker: the items, their expansion state and the list that pops up
 * are held by a ComboTreeDropDown that the control owns, and most appearance properties simply
 * forward to it. The control keeps the selection itself in _selectedItem, _selectedIndex and
 * SelectedValue, and paints the edit area in OnDrawItem as the selected item's image and text or
 * path. Clicks, the wheel and the arrow keys are caught in WndProc, PreProcessMessage and
 * OnKeyDown, so they open or close the drop-down or step the selection instead of reaching the
 * native list. Every selection change first raises PreviewSelectionChanged, which can cancel it,
 * then raises the changed events and refreshes the tooltip. Items can be filled from a
 * BindingSource, and they are rebuilt from it on each list change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Interfaces;
using System.Linq;

namespace QUARORIO.Controls
{
    [ToolboxItem(true), DesignerCategory("")]
    public class QuarorioComboBoxTree : ComboBox
    {

        /// <summary>
        /// Chooses how the tree's expansion is set each time the drop-down opens; the DroppedDown
        /// setter reads it through DefaultItemState.
        /// </summary>
        public enum ItemStateOnOpening
        {
            AllItemsExpanded,
            AllItemsCollapsed,
            LeavePreviusEpansion
        }
        /// <summary>
        /// Used only for WM_CTLCOLORSTATIC in WndProc, where the new brush is returned as the
        /// message result.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern IntPtr CreateSolidBrush(int color);

        /// <summary>
        /// Sets the background colour of the device context whose handle arrives in the WParam of
        /// WM_CTLCOLORSTATIC.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern int SetBkColor(IntPtr hdc, int color);
        
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONDBLCLK = 0x203;
        private const int WM_CTLCOLORSTATIC = 0x0138;
        private const int WM_MOUSEWHEEL = 522;
        /// <summary>
        /// PathEllipsis trims the middle of text that is too long, so the end of a long path stays
        /// visible in the edit area.
        /// </summary>
        const TextFormatFlags TEXT_FORMAT_FLAGS = TextFormatFlags.PathEllipsis | TextFormatFlags.TextBoxControl | TextFormatFlags.VerticalCenter;

        /// <summary>
        /// Owns the item collection, images, indentation and visible-item state; it is created in
        /// the constructor before anything reads the forwarding properties.
        /// </summary>
        ComboTreeDropDown _dropDown;
        /// <summary>
        /// Kept in step with _selectedIndex by both selection setters: a null item always goes with
        /// index -1.
        /// </summary>
        private IComboTreeItem _selectedItem;
        private int _selectedIndex;
        /// <summary>
        /// While true, nodes_CollectionChanged ignores collection changes; Sort sets it so
        /// reordering does not clear the selection.
        /// </summary>
        private bool _isUpdating;
        private string _nullValue;
        private string _pathSeparator;
        private bool _showPath;
        private bool _useNodeNamesForPath;
        private bool _useBackColorForDisabledState;
        /// <summary>
        /// Changed only by the drop-down's Opened and Closed handlers, never by the DroppedDown
        /// setter, so it tracks whether the list is really shown.
        /// </summary>
        private bool _droppedDown;

        /// <summary>
        /// Created lazily by ProcessToolTip the first time tooltips are enabled with a selection
        /// change or setting.
        /// </summary>
        private ToolTip _toolTip;
        private bool _showToolTip;

        #region Public Members

        #region Properties

        [Description("Gets or sets the displaying of the tooltip"), Category("Appearance"), Browsable(true)]
        public bool ShowToolTip
        {
            get { return _showToolTip; }
            set
            {
                // Outside design mode the tooltip is switched on or off right away, rather than
                // waiting for the next selection change.
                _showToolTip = value;
                if (!DesignMode)
                {
                    ProcessToolTip();
                }
            }
        }

        [DefaultValue(ComboTreeDropDown.IndentType.DepthIndentation)]
        [Description("Type of item indentation.")]
        [Category("Appearance")]
        public ComboTreeDropDown.IndentType IndentType
        {
            get { return _dropDown.Indent; }
            set { _dropDown.Indent = value; }
        }

        /// <summary>
        /// The assigned value is ignored: the setter toggles. When closed it applies
        /// DefaultItemState and opens, and when open it closes, so assigning true to an open list
        /// closes it. WndProc relies on this with DroppedDown = !DroppedDown.
        /// </summary>
        public bool DroppedDown
        {
            get
            {
                return _droppedDown;
            }
            set
            {
                if (!_droppedDown)
                {
                    switch (DefaultItemState)
                    {
                        case ItemStateOnOpening.AllItemsExpanded:
                            _dropDown.ExpandAll();
                            break;
                        case ItemStateOnOpening.AllItemsCollapsed:
                            _dropDown.CollapseAll();
                            break;
                        case ItemStateOnOpening.LeavePreviusEpansion:
                            break;
                    }
                    // Opening comes after the expand or collapse so the list appears with its
                    // final layout.
                    _dropDown.Open();

                }              
                else
                    _dropDown.Close();
            }
        }

        /// <summary>
        /// This property and the image properties below are plain pass-throughs to the drop-down,
        /// which does the drawing.
        /// </summary>
        [DefaultValue(0),
        Description("The index of the default image to use for expanded nodes."),
        Category("Appearance")]
        public int ExpandedImageIndex
        {
            get { return _dropDown.ExpandedImageIndex; }
            set { _dropDown.ExpandedImageIndex = value; }
        }

        [DefaultValue(""),
        Description("The name of the default image to use for expanded nodes."),
        Category("Appearance")]
        public string ExpandedImageKey
        {
            get { return _dropDown.ExpandedImageKey; }
            set { _dropDown.ExpandedImageKey = value; }
        }

        [DefaultValue(0),
        Description("The index of the default image to use for nodes."),
        Category("Appearance")]
        public int ImageIndex
        {
            get { return _dropDown.ImageIndex; }
            set { _dropDown.ImageIndex = value; }
        }

        [DefaultValue(""),
        Description("The name of the default image to use for nodes."),
        Category("Appearance")]
        public string ImageKey
        {
            get { return _dropDown.ImageKey; }
            set { _dropDown.ImageKey = value; }
        }

        [DefaultValue(null),
        Description("An ImageList component which provides the images displayed beside nodes in the control."),
        Category("Appearance")]
        public System.Windows.Forms.ImageList Images
        {
            get { return _dropDown.Images; }
            set { _dropDown.Images = value; }
        }

        /// <summary>
        /// Returns the drop-down's top-level collection; the constructor subscribes to its
        /// CollectionChanged so that removals can clear the selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("The collection of top-level nodes contained by the control."),
        Category("Data")]
        public QUARORIO.CP.Definitions.ComboTreeItemsCollection Items
        {
            get { return _dropDown.Items; }
        }

        public List<IComboTreeItem> SelectableItems
        {
            // Rebuilt on every read by walking the whole tree, so callers that loop should cache
            // the result.
            get { return GetSelectableItems(_dropDown.Items); }
        }

        /// <summary>
        /// Collects leaves depth-first in collection order: an item with no children is added, and
        /// otherwise only its leaf descendants are added, never the item itself. For A(B, C(D)), E
        /// the result is B, D, E.
        /// </summary>
        private List<IComboTreeItem> GetSelectableItems(IList<IComboTreeItem> items)
        {
            List<IComboTreeItem> SelectableItems = new List<IComboTreeItem>();

            foreach (IComboTreeItem item in items)
            {
                if (item.Items.Count == 0)
                {
                    SelectableItems.Add(item);
                    continue;
                }

                List<IComboTreeItem> temp = GetSelectableItems(item.Items);
                SelectableItems.AddRange(temp);
            }

            return SelectableItems;
        }
        
        [DefaultValue(""),
        Description("The text displayed in the editable portion of the control if the SelectedNode property is null."),
        Category("Appearance")]
        public string NullValue
        {
            // Also used as the tooltip text when nothing is selected.
            get { return _nullValue; }
            set
            {
                _nullValue = value;
                Invalidate();
            }
        }

        [DefaultValue(""),
        Description("The path to the selected node."),
        Category("Behavior")]
        public string Path
        {
            // Uses the configurable separator and the Name-or-Text choice, whereas PathDefault
            // always uses a backslash and Text.
            get { return GetPath(_pathSeparator, _useNodeNamesForPath); }
            set { SetPath(value, _pathSeparator, _useNodeNamesForPath); }
        }

        public string PathDefault
        {
            get { return GetPath("\\", false); }
            set { SetPath(value, "\\", false); }
        }

        /// <summary>
        /// Starts with the selected item and walks up through Parent, putting each ancestor and a
        /// separator in front. With Leaf under Mid under Root and "\\" this gives Root\Mid\Leaf.
        /// With no selection it returns an empty string.
        /// </summary>
        public string GetPath(string separator, bool useNodeNamesForPath)
        {            
            StringBuilder sb = new StringBuilder();
            if (_selectedItem != null)
            {
                sb.Append(useNodeNamesForPath ? _selectedItem.Name : _selectedItem.Text);

                IComboTreeItem parent = _selectedItem;
                while ((parent = parent.Parent) != null)
                {
                    sb.Insert(0, separator);
                    sb.Insert(0, useNodeNamesForPath ? parent.Name : parent.Text);
                }
            }
            return sb.ToString();
        }

        public void SetPath(string value, string separator, bool useNodeNamesForPath)
        {
            IComboTreeItem node = null;
            // Empty entries are dropped, so leading, trailing or doubled separators are ignored,
            // and an empty string leaves node null, which clears the selection.
            string[] pathTokens = value.Split( new string []{separator}, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < pathTokens.Length; i++)
            {
                // Each token is looked up only among the children of the previous match, starting
                // from the top-level items.
                QUARORIO.CP.Definitions.ComboTreeItemsCollection children = node == null ? _dropDown.Items : node.Items;
                if (useNodeNamesForPath)
                {
                    try
                    {
                        node = children[pathTokens[i]];
                    }
                    catch (KeyNotFoundException ex)
                    {
                        // The lookup failure is rethrown as ArgumentException with the original as
                        // inner exception, so both lookup modes fail with the same exception type.
                        throw new ArgumentException("Invalid path string.", "value", ex);
                    }
                }
                else
                {
                    bool found = false;
                    foreach (IComboTreeItem child in children)
                    {
                        // Text matching ignores case and takes the first child that matches, so
                        // siblings with the same text resolve to the earlier one.
                        if (child.Text.Equals(pathTokens[i], StringComparison.InvariantCultureIgnoreCase))
                        {
                            node = child;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        throw new ArgumentException("Invalid path string.", "value");
                    }
                }
            }

            // The node is applied through the SelectedItem setter, so cancellation and the
            // ExpandOnClick rule can still leave the selection different from the node found.
            SelectedItem = node;
        }

        [DefaultValue("\\"),
        Description("The string used to separate nodes in the path string."),
        Category("Behavior")]
        public string PathSeparator
        {
            get { return _pathSeparator; }
            set
            {
                _pathSeparator = value;
                if (_showPath)
                    Invalidate();
            }
        }

        /// <summary>
        /// When true, items that have children can never become selected: both selection setters
        /// clear the selection instead.
        /// </summary>
        [DefaultValue(false), 
        Description("Determines whether clicking an item with sub items will select or expand the item."), 
        Category("Behavior")]
        public bool ExpandOnClick { get; set; }

        [DefaultValue(true), 
        Description("Determines whether to show Expand/Collapse Glyph in front of item."), 
        Category("Appearance")]
        public bool ShowGlyph { get; set; }

        [DefaultValue(false), 
        Description("Determines whether the Name property of the nodes is used to construct the path string. The default behaviour is to use the Text property."),
        Category("Behavior")]
        public bool UseNodeNamesForPath
        {
            get { return _useNodeNamesForPath; }
            set
            {
                _useNodeNamesForPath = value;
                if (_showPath)
                    Invalidate();
            }
        }

        [Browsable(false)]
        public IComboTreeItem SelectedItem
        {
            get { return _selectedItem; }
            // Nothing happens when the value is already selected or AllowSelection is false.
            // Otherwise PreviewSelectionChanged may cancel, and if it does not, the value is
            // mapped onto the control's own instance and the index is recomputed. After that the
            // change events fire and the tooltip is refreshed.
            set
            {
                if (_selectedItem != value && AllowSelection)
                {
                    var cancel = new System.ComponentModel.CancelEventArgs(false);
                    OnSelectionChanging(cancel);

                    if (!cancel.Cancel)
                    {   
                        try
                        {
                            // A null value, or a parent item while ExpandOnClick is on, clears the
                            // selection instead of setting it.
                            if (value != null && (value.Items.Count <= 0 || !ExpandOnClick))
                            {
                                // The identical instance is preferred; failing that, the first
                                // item in AllItems with the same ID and Name is used, so an equal
                                // item from elsewhere maps onto the control's own object. If
                                // neither exists, _selectedItem becomes null, the next access to
                                // it throws, and the catch clears the selection.
                                if (_dropDown.AllItems.Contains(value))//Same object is available  
                                    _selectedItem = value;
                                else
                                    _selectedItem = _dropDown.AllItems.FirstOrDefault(x => x.ID == value.ID && x.Name == value.Name); //Same Item is available

                                if (!string.IsNullOrEmpty(ValueMember))
                                {
                                    // ValueMember is looked up on the IComboTreeItem interface by
                                    // reflection. If no such property exists, GetProperty returns
                                    // null, GetValue throws, and the catch clears the selection.
                                    PropertyInfo info = typeof(IComboTreeItem).GetProperty(ValueMember);
                                    SelectedValue = info.GetValue(_selectedItem, null);
                                }

                                // The index is the position in AllItems of the first item with the
                                // same ID. For IDs 5, 7, 9 and a selected ID of 9 it is 2, and
                                // with no match it ends equal to the item count.
                                int i = 0;
                                foreach (IComboTreeItem item in _dropDown.AllItems)
                                {
                                    if (item.ID == _selectedItem.ID)
                                    {
                                        break;
                                    }
                                    i++;
                                }

                                _selectedIndex = i;
                            }
                            else
                            {
                                _selectedItem = null;
                                SelectedValue = null;
                                _selectedIndex = -1;
                            }
                        }
                        catch
                        {
                            // Any failure above leaves the control in the empty state (null item,
                            // null value, index -1) rather than half updated.
                            _selectedItem = null;
                            SelectedValue = null;
                            _selectedIndex = -1;
                        }


                        // The events fire for every accepted change, including one that ended up
                        // clearing the selection, in the order value, index, item.
                        Invalidate();
                        OnSelectedValueChanged(EventArgs.Empty);
                        OnSelectedIndexChanged(EventArgs.Empty);
                        OnSelectedItemChanged(EventArgs.Empty);
                        ProcessToolTip();
                    }
                }
            }
        }

        [Browsable(false)]
        public object SelectedValue { get; private set; }

        [Browsable(false)]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            // Mirrors the SelectedItem setter, but the index counts positions in AllItems rather
            // than only the top-level items or leaves.
            set
            {
                if (_selectedIndex != value && AllowSelection)
                {
                    var cancel = new System.ComponentModel.CancelEventArgs(false);
                    OnSelectionChanging(cancel);

                    if (!cancel.Cancel)
                    {
                        // Negative indices clear the selection after the preview event has had its
                        // chance to cancel.
                        if (value >= 0)
                        {
                            // Walks AllItems until it reaches the position given by value and
                            // takes the item found there.
                            int i = 0;
                            foreach (IComboTreeItem item in _dropDown.AllItems)
                            {
                                if (i == value)
                                {
                                    _selectedItem = item;
                                    break;
                                }
                                i++;
                            }


                            // Applies the same rule as SelectedItem: a parent item while
                            // ExpandOnClick is on clears the selection.
                            if (_selectedItem != null && (_selectedItem.Items.Count <= 0 || !ExpandOnClick))
                            {
                                if (!string.IsNullOrEmpty(ValueMember))
                                {
                                    PropertyInfo info = typeof(IComboTreeItem).GetProperty(ValueMember);
                                    SelectedValue = info.GetValue(_selectedItem, null);
                                }
                                _selectedIndex = value;
                            }
                            else
                            {
                                _selectedItem = null;
                                SelectedValue = null;
                                _selectedIndex = -1;
                            }
                        }
                        else
                        {
                            _selectedItem = null;
                            SelectedValue = null;
                            _selectedIndex = -1;
                        }

                        Invalidate();
                        OnSelectedValueChanged(EventArgs.Empty);
                        OnSelectedIndexChanged(EventArgs.Empty);
                        OnSelectedItemChanged(EventArgs.Empty);
                        ProcessToolTip();
                    }
                }
            }
        }

        [DefaultValue(false),
        Description("Determines whether the path to the selected node is displayed in the editable portion of the control."),
        Category("Appearance")]
        public bool ShowPath
        {
            get { return _showPath; }
            set
            {
                _showPath = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Exposes the protected ShowFocusCues to other types in the assembly.
        /// </summary>
        internal bool ShowsFocusCues
        {
            get { return ShowFocusCues; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public IComboTreeItem TopNode
        {
            get { return _dropDown.TopNode; }
            set { _dropDown.TopNode = value; }
        }

        [Browsable(false)]
        public int VisibleCount
        {
            get { return _dropDown.VisibleCount; }
        }

        /// <summary>
        /// Read only in WndProc, where it makes a disabled control paint with BackColor.
        /// </summary>
        [DefaultValue(false),
        Description("Gets or sets the which color is used for disabled state."),
        Category("Appearance")]
        public bool UseBackColorForDisabledState
        {
            get
            {
                return _useBackColorForDisabledState;
            }
            set
            {
                _useBackColorForDisabledState = value;
            }
        }

        /// <summary>
        /// Read by the DroppedDown setter each time the list opens.
        /// </summary>
        [DefaultValue(ItemStateOnOpening.AllItemsExpanded),
        Description("Gets or sets a value indicating whether all items are expanded, all items are collapse, or previus expansion is saved on opening DropDown."),
        Category("Data")]
        public ItemStateOnOpening DefaultItemState { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised before every selection change made through SelectedItem or SelectedIndex; setting
        /// Cancel leaves the selection and all events untouched.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler PreviewSelectionChanged;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Owner drawing plus DropDownList means the base control never shows item text itself, so
        /// OnDrawItem paints the edit area. The drop-down must exist before Items is used, because
        /// Items forwards to it.
        /// </summary>
        public QuarorioComboBoxTree()
        {
            DoubleBuffered = true;
            DefaultItemState = ItemStateOnOpening.AllItemsExpanded;
            _toolTip = null;
            _showToolTip = true;

            DrawMode = DrawMode.OwnerDrawVariable;
            DropDownStyle = ComboBoxStyle.DropDownList;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Opaque tells WinForms the control paints its whole area, so no background is erased
            // first.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.StandardClick, true);

            _nullValue = string.Empty;
            _pathSeparator = "\\";
            ShowGlyph = true;
            ExpandOnClick = false;

            _dropDown = new ComboTreeDropDown(this);
            _dropDown.Opened += new EventHandler(dropDown_Opened);
            _dropDown.Closed += new ToolStripDropDownClosedEventHandler(dropDown_Closed);
            // Computes the initial visible item list before any items or selection exist.
            _dropDown.UpdateVisibleItems();
            Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(nodes_CollectionChanged);
        }

        /// <summary>
        /// The tooltip is released whatever the disposing flag says; the drop-down, a managed
        /// component, only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_toolTip != null)
            {
                _toolTip.Dispose();
                _toolTip = null;
            }
            if (disposing)
                _dropDown.Dispose();
            base.Dispose(disposing);
        }

        #endregion
        #endregion

        #region Protected Members

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Keeps the popup list in the same font as the edit area.
            _dropDown.Font = Font;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys start as suppressed; only the keys handled below, and F4, keep that state, and
            // every other key is handed back unsuppressed before the base call.
            e.Handled = e.SuppressKeyPress = true;

            if (e.Alt && e.KeyCode == Keys.Down && !DroppedDown)
            {
                DroppedDown = true;
            }
            else if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Left) && !DroppedDown)
            {
                // A null node leaves the selection as it is, and the setter still applies its
                // cancel and ExpandOnClick rules.
                IComboTreeItem node = _dropDown.GetPrevDisplayedNode();
                if (node != null)
                {
                    SelectedItem = node;
                }
            }
            else if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Right) && !DroppedDown)
            {
                IComboTreeItem next = _dropDown.GetNextDisplayedNode();
                if (next != null)
                {
                    SelectedItem = next;
                }
            }
            else if (e.KeyCode != Keys.F4)
            {
                e.Handled = e.SuppressKeyPress = false;
            }
            base.OnKeyDown(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Paints only the selected item, not a list entry: its image, then its text or path,
            // or NullValue when nothing is selected.
            e.DrawBackground();

            Image img = _dropDown.GetNodeImage(SelectedItem);
            string text = SelectedItem != null ? _showPath ? Path : SelectedItem.Text : _nullValue;
            // The image sits 4 pixels from the left, centred vertically: with a bounds height of
            // 20 and a 16-pixel image, the top is 10 - 8 = 2 and Right is 20. Without an image a
            // zero-size rectangle at x = 1 puts the text just past that pixel.
            Rectangle imageBounds = img == null ? new Rectangle(1,0,0,0) : new Rectangle(4, e.Bounds.Height / 2 - img.Height / 2, img.Width, img.Height);
            Rectangle textBounds = new Rectangle(imageBounds.Right + DefaultPadding.Left, DefaultPadding.Top+2 , e.Bounds.Width - DefaultPadding.Right - imageBounds.Right-3, e.Bounds.Height - DefaultPadding.Bottom);

            if (img != null)
                e.Graphics.DrawImage(img, imageBounds);

            // A disabled control always uses GrayText, which wins over focus; a focused one uses
            // HighlightText.
            Color foreColor = ForeColor;
            if (!Enabled)
                foreColor = SystemColors.GrayText;
            else if (Focused)
                foreColor = SystemColors.HighlightText; ;
            
            TextRenderer.DrawText(e.Graphics, text, Font, textBounds, foreColor, TEXT_FORMAT_FLAGS);

            // The focus rectangle is not drawn while the list is open.
            if (Focused && ShowFocusCues && !DroppedDown)
            {
                e.DrawFocusRectangle();
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            // A handler is added every time a BindingSource is assigned, and the items are then
            // rebuilt right away.
            if (DataSource is BindingSource)
            {
                (DataSource as BindingSource).ListChanged += new ListChangedEventHandler(DataSource_ListChanged);
            }
            UpdateDataSource();
        }

        #endregion

        #region Public Methods
 
        public void Sort()
        {
            // The earlier state is saved so a Sort nested in an outer update does not end it
            // early.
            bool updating = _isUpdating;

            _isUpdating = true;
            // While the flag is set, collection changes raised by the sort are ignored, so the
            // selection survives.
            _dropDown.Sort(null);

            if (!updating)
                EndUpdate();
        }
        #endregion

        #region Private Methods

        private void ProcessToolTip()
        {
            // Uses the same text that OnDrawItem paints, so the tooltip matches the visible text,
            // including the path form.
            string text = SelectedItem != null ? _showPath ? Path : SelectedItem.Text : _nullValue;

            try
            {
                if (!_showToolTip)
                {
                    if (_toolTip != null)
                    {
                        _toolTip.Active = false;
                    }
                }
                else
                {
                    
                    if (_toolTip == null)
                    {
                        _toolTip = new ToolTip();
                        _toolTip.IsBalloon = false;
                    }
                    _toolTip.Active = true;
                    _toolTip.SetToolTip(this, text);
                }
            }
            catch (Exception ex)
            {
                // Tooltip errors are traced instead of thrown, because this runs inside the
                // selection setters and the ShowToolTip setter.
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "ProcessToolTip", ex.Message));
            }
        }

        void dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // This and dropDown_Opened are the only places the open state changes; each also
            // raises the matching ComboBox event.
            _droppedDown = false;
            OnDropDownClosed(EventArgs.Empty);
        }

        void dropDown_Opened(object sender, EventArgs e)
        {
            _droppedDown = true;
            OnDropDown(EventArgs.Empty);
        }

        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateDataSource();
        }

        private void UpdateDataSource()
        {
            // A full rebuild: clearing raises CollectionChanged, which can drop the selection, and
            // Contains skips duplicates within the source.
            Items.Clear();
            if (DataSource != null)
            {
                foreach (IComboTreeItem item in (DataSource as BindingSource))
                {
                    if(!Items.Contains(item))
                        Items.Add(item);
                }
            }
        }

        private void OnSelectionChanging(System.ComponentModel.CancelEventArgs cancel)
        {
            // Handlers get the shared CancelEventArgs, so any one of them can cancel the change.
            if (PreviewSelectionChanged != null)
                PreviewSelectionChanged(this, cancel);
        }

        private void nodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!_isUpdating)
            {
                // The selection is cleared when the drop-down no longer owns it, for example after
                // removal; that assignment goes through the setter and can itself be cancelled.
                if (!_dropDown.OwnsNode(_selectedItem))
                    SelectedItem = null;
                _dropDown.UpdateVisibleItems();
            }
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            const int WM_ARROWS = 0x104;
            bool preprocessed = false;
            // 0x104 is WM_SYSKEYDOWN and 40 is VK_DOWN. XOR with itself turns the message into 0
            // (WM_NULL), so Alt+Down is not preprocessed as a system key before OnKeyDown handles
            // it.
            if (msg.Msg == WM_ARROWS && ((int)msg.WParam & 0xFFFF) == 40)
                msg.Msg = msg.Msg ^ WM_ARROWS;
            if (!preprocessed) preprocessed = base.PreProcessMessage(ref msg);
            return preprocessed;
        }

        /// <summary>
        /// Only the default case passes a message on to base.WndProc, so each message handled
        /// below, and WM_CTLCOLORSTATIC even with the flag off, never reaches the native control.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            int msg = m.Msg;
            switch (msg)
            {
                case WM_CTLCOLORSTATIC:
                    if (_useBackColorForDisabledState)
                    {
                        // The text background and the returned brush both use BackColor, so the
                        // disabled edit area paints in that colour instead of the system default.
                        SetBkColor(m.WParam, ColorTranslator.ToWin32(this.BackColor));
                        IntPtr hBrush = CreateSolidBrush(ColorTranslator.ToWin32(this.BackColor));
                        m.Result = hBrush;
                        return;
                    }
                    break;

                case WM_LBUTTONDOWN:
                case WM_LBUTTONDBLCLK:
                    // Focus is taken first so the control keeps keyboard input, and the toggle
                    // replaces the native list opening.
                    Focus();
                    DroppedDown = !DroppedDown;
                    return;

                case WM_MOUSEWHEEL:

                    //*********************************************************
                    // Calculate how much it should scroll
                    //*********************************************************
                    int WheelCounter = 0;

                    // The wheel delta is the signed high word of WParam. Its sign is flipped
                    // so that scrolling down gives a positive count.
                    int wheelDelta = (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
                    // One notch down gives a delta of -120; with MouseWheelScrollDelta 120 and 3
                    // scroll lines the count is -(-1)*3 = 3. Integer division turns a delta below
                    // 120 into 0.
                    WheelCounter = -(wheelDelta / SystemInformation.MouseWheelScrollDelta) * SystemInformation.MouseWheelScrollLines;

                    if (DroppedDown)
                    {
                        // When open, the list scrolls by the computed number of lines.
                        _dropDown.ScrollDropDown(WheelCounter);
                    }
                    else
                    {
                        // When closed, one wheel event moves the selection by one displayed node,
                        // whatever its size; a count of 0 takes the previous-node branch.
                        if (WheelCounter > 0)
                        {
                            IComboTreeItem node = _dropDown.GetNextDisplayedNode();
                            if (node != null)
                            {
                                SelectedItem = node;
                            }
                        }
                        else
                        {
                            IComboTreeItem node = _dropDown.GetPrevDisplayedNode();
                            if (node != null)
                            {
                                SelectedItem = node;
                            }
                        }
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        #endregion
    }
}
