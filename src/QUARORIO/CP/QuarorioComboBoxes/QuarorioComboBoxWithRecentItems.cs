/*
 * Wraps an owner-drawn combo box so that a list bound through a BindingSource is shown below a
 * bold heading and a short most-recently-used block, with a separator line under the last MRU
 * entry and under caller-chosen items. Each bound item is wrapped in a ComboItemWrapper tagged
 * with a role, and RefreshMRU rebuilds the displayed wrapper list by syncing the MRU block first
 * and the regular block second. The MRU order is a list of IDs that is read from and written back
 * to the current user's registry under a key named after MRUListType. Committing a selection moves
 * that item's ID to the top and re-syncs. For the FilterHotfoldersByType kind, the MRU items are
 * kept in their own list, stored with their names, and updated from newly created filters on each
 * reload.
 */
namespace QUARORIO.CP.QuarorioComboBoxes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Threading;
    using System.Windows.Forms;

    using QUARORIO.CP.Definitions;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.FilterEngine;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Tools.ControlUtilties;
    using QUARORIO.Tools.Registry;

    using QUARORIOTrace = global::BasicTools.TraceBase<global::BasicTools.Logging.GenericTrace>;
    using QAmode = QUARORIO.Tools.ControlUtilties.QAmode;
    
    public partial class QuarorioComboBoxWithRecentItems : UserControl
    {
        #region Constants

        /// <summary>
        /// Registry key under the current user; the value name is the MRUListType name, so each
        /// list kind keeps its own MRU string.
        /// </summary>
        private const string RegPath = @"Software\QUARORIO\MRU";
        /// <summary>
        /// MRU entries shown for every list kind except FilterHotfoldersByType, which shows and
        /// keeps up to NUMBER_OF_WORKFLOW_MRU_ITEMS.
        /// </summary>
        private const int NUMBER_OF_MRU_ITEMS = 5;
        private const int NUMBER_OF_WORKFLOW_MRU_ITEMS = 10;
        /// <summary>
        /// Pen width of the separator line; DrawItem also uses it to lift the line off the item's
        /// bottom edge.
        /// </summary>
        private const int SeparatorWidth = 1;
        private const int SeparatorMargin = 0;
        private const DashStyle SeparatorStyle = DashStyle.Solid;
        /// <summary>
        /// Fixed ID given to the heading item, whether it is built as a FilterItem or a ComboItem.
        /// </summary>
        private static readonly Guid s_titleItemId = new Guid("99999999-9999-9999-9999-999999999999");
        private static readonly Color SeparatorColor = Color.Black;

        /// <summary>
        /// Glyph box geometry: each glyph is drawn at _glyphSize square, and the text starts
        /// _glyphSize + 2 * _glyphMargin = 16 pixels to the right of the item's left edge.
        /// </summary>
        private const int _glyphMargin = 2;
        private const int _glyphSize = 12;

        #endregion
        
        #region Members

        /// <summary>
        /// MRU IDs, most recent first; registry reads replace this list, and commits and filter
        /// reloads reorder it.
        /// </summary>
        List<Guid> _mruListIDs = new List<Guid>();
        /// <summary>
        /// None disables both reading and writing of the registry MRU string.
        /// </summary>
        private MRUListType _mruListType = MRUListType.None;

        /// <summary>
        /// Items read from the user's BindingSource; they become the regular block and, for most
        /// list kinds, the pool that MRU IDs are resolved against.
        /// </summary>
        List<IComboItem> _externalComboBoxItems = new List<IComboItem>();
        /// <summary>
        /// MRU items for FilterHotfoldersByType, rebuilt from the stored "id:name" pairs and kept
        /// in the same order as _mruListIDs.
        /// </summary>
        List<IComboItem> _internalComboBoxItems = new List<IComboItem>();

        /// <summary>
        /// Items actually shown, in role blocks: heading, MRU entries, then regular items;
        /// SyncToReference depends on this block order.
        /// </summary>
        private BindingList<ComboItemWrapper> _displayingWrapper = new BindingList<ComboItemWrapper>();

        /// <summary>
        /// BindingSource for user supplied data.
        /// </summary>
        private BindingSource _bindingSource;

        /// <summary>
        /// BindingSource for internal control, with wrapper objects.
        /// </summary>
        private BindingSource _comboBoxDisplayingItemsDataSource = new BindingSource();

        /// <summary>
        /// Descriptor picked by ValueMember; SelectedValue and FindFirst(object) read item values
        /// through it.
        /// </summary>
        private PropertyDescriptor _externalValueMemberProperty;

        /// <summary>
        /// Selection as it was before Up/Down browsing began, so that closing the list or pressing
        /// Escape can restore it; it is cleared once a selection is committed.
        /// </summary>
        private ComboItemWrapper _selectionBeforeKeyEditingStarts;
        /// <summary>
        /// IDs of regular items that get a separator line below them.
        /// </summary>
        private List<Guid> _separatorsFromOutside;
        /// <summary>
        /// Heading entry placed above the MRU block; it is created once by GetTitleCBI.
        /// </summary>
        private IComboItem _mruTitleCBI;
        /// <summary>
        /// Indicates whether a combo box item was changed or not,
        /// </summary>
        private int _inProcessIndexChangeEvent;
        /// <summary>
        /// Chooses whether the heading is built as a FilterItem or as a plain ComboItem.
        /// </summary>
        private bool _isFilterComboBox;

        #endregion

        #region Events

        public event EventHandler DropDownShown;
        private void OnDropDownShown()
        {
            if (this.DropDownShown == null)
                return;
            DropDownShown(this, EventArgs.Empty);
        }

        public event EventHandler DropDownClosed;
        private void OnDropDownClosed()
        {
            if (this.DropDownClosed == null)
                return;
            DropDownClosed(this, EventArgs.Empty);
        }

        public event EventHandler SelectedValueChanged;
        private void OnSelectedValueChanged()
        {
            if (SelectedValueChanged != null)
            {
                SelectedValueChanged(this, new EventArgs());
            }
        }
        
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private QuarorioComboBoxForRecentItems _comboBoxInternal;

        #region Construction

        public QuarorioComboBoxWithRecentItems()
        {
            InitializeComponent();
            Init();
        }
        
        /// <summary>
        /// Clean up from within class.
        /// </summary>
        void DisposePrivate()
        {
            //Unsubscribe from events.
            _comboBoxInternal.SelectionChangeCommitted -= _comboBoxInternal_SelectionChangeCommitted;
            _comboBoxInternal.SelectedIndexChanged -= _comboBoxInternal_SelectedIndexChanged;
            _comboBoxInternal.DrawItem -= _comboBoxInternal_DrawItem;
            _comboBoxInternal.PreviewKeyDown -= _comboBoxInternal_PreviewKeyDown;
            _comboBoxInternal.KeyDown -= _comboBoxInternal_KeyDown;
            _comboBoxInternal.TextChanged -= _comboBoxInternal_TextChanged;
            _comboBoxInternal.DropDownClosed -= _comboBoxInternal_DropDownClosed;
            _comboBoxInternal.DropDown -= _comboBoxInternal_DropDown;
            _comboBoxInternal.KeyPress -= _comboBoxInternal_KeyPress;

            //Solve problem with QuarorioComboBox hosted in DataGridView in FilterCopConditions Added _comboBoxInternal.DataSource = null line.
            //There was a strange problem leading to ObjectDisposedException at _comboBoxInternal.DrawItem when you click somewhere
            //and mouse move over the combo box while exiting the application.
            _comboBoxInternal.DataSource = null;

            _comboBoxDisplayingItemsDataSource.Dispose();
        }
        
        /// <summary>
        /// Creates the heading before any sync can need it, chains the inner combo to the display
        /// BindingSource and that to the wrapper list, and hooks the inner combo events that
        /// DisposePrivate later unhooks.
        /// </summary>
        private void Init()
        {
            GetTitleCBI();

            // Variable owner drawing routes every item through _comboBoxInternal_DrawItem, which
            // paints the glyphs, the bold heading and the separators.
            _comboBoxInternal.DrawMode = DrawMode.OwnerDrawVariable;
            _separatorsFromOutside = new List<Guid>();

            _comboBoxInternal.DataSource = _comboBoxDisplayingItemsDataSource;
            _comboBoxDisplayingItemsDataSource.DataSource = _displayingWrapper;

            _comboBoxInternal.MaxDropDownItems = 35;

            _comboBoxInternal.SelectionChangeCommitted += _comboBoxInternal_SelectionChangeCommitted;
            _comboBoxInternal.SelectedIndexChanged += _comboBoxInternal_SelectedIndexChanged;
            _comboBoxInternal.DrawItem += _comboBoxInternal_DrawItem;
            _comboBoxInternal.PreviewKeyDown += _comboBoxInternal_PreviewKeyDown;
            _comboBoxInternal.KeyDown += _comboBoxInternal_KeyDown;
            _comboBoxInternal.TextChanged += _comboBoxInternal_TextChanged;
            _comboBoxInternal.DropDownClosed += _comboBoxInternal_DropDownClosed;
            _comboBoxInternal.DropDown += _comboBoxInternal_DropDown;
            _comboBoxInternal.KeyPress += _comboBoxInternal_KeyPress;
        }

        #endregion

        #region Public properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedItem
        {
            // Returns the wrapped item and not the wrapper, so callers see their own objects.
            get
            {
                var selected = (ComboItemWrapper)_comboBoxInternal.SelectedItem;
                if (selected != null)
                    return selected.ComboItem;
                return null;
            }
            set
            {
                // The wrapper is matched by reference to the item. The MRU block comes before the
                // regular block, so an item listed in both is selected through its MRU entry.
                if (this.SelectedItem != value)
                {
                    var ci = FindFirst(_displayingWrapper, w => w.ComboItem == value);
                    _comboBoxInternal.SelectedItem = ci;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the member property specified by the ValueMember property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
        {
            // Returns null when nothing is selected; otherwise the value is read through the
            // descriptor chosen by ValueMember.
            get
            {
                var selected = _comboBoxInternal.SelectedItem as ComboItemWrapper;
                if (selected == null)
                    return null;

                return _externalValueMemberProperty.GetValue(selected);
            }
            set
            {
                // FindFirst compares Guid and string values by value and other values by
                // reference, and SelectWithFallback then steers away from the heading.
                if (this.SelectedValue != value)
                {
                    var ci = this.FindFirst(value);
                    SelectWithFallback(ci);
                }
            }
        }
        
        /// <summary>
        /// Sets the Text property to the display member for the selected object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedString
        {
            // Any exception while reading the name is traced and turned into null.
            get
            {
                try
                {
                    var selected = _comboBoxInternal.SelectedItem as ComboItemWrapper;
                    if (selected == null)
                        return null;
                    return selected.ComboItem.Name;
                }
                catch(Exception ex)
                {
                    QUARORIOTrace.StaticTrace(ex, "SelectedString");
                    return null;
                }
            }
            set
            {
                // On a match the item is also committed, so it moves to the top of the MRU list
                // and SelectedValueChanged is raised; when no item has that name, the selection
                // stays as it is.
                if (this.SelectedString == null || this.SelectedString != value)
                {
                    foreach (var wrapper in _displayingWrapper)
                    {
                        if ((wrapper.ComboItem != null) && (wrapper.ComboItem.Name == value))
                        {
                            SelectWithFallback(wrapper);
                            ProcessSelectionCommited();
                            return;
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Prefers the selected item's name and falls back to the inner combo's edit text when
            // nothing is selected or the name is empty.
            get
            {
                var strText = string.Empty;
                if (_comboBoxInternal.SelectedItem != null)
                {
                    strText = ((ComboItemWrapper)_comboBoxInternal.SelectedItem).ComboItem.Name;
                }

                if (string.IsNullOrEmpty(strText))
                {
                    strText = _comboBoxInternal.Text;
                }

                return strText;
            }
            set
            {
                // The handler is detached while the text is set, so setting Text in code raises no
                // TextChanged on this control.
                _comboBoxInternal.TextChanged -= _comboBoxInternal_TextChanged;
                _comboBoxInternal.Text = value;
                _comboBoxInternal.TextChanged += _comboBoxInternal_TextChanged;
            }
        }

        [Browsable(true)]
        public ComboBoxStyle DropDownStyle
        {
            get { return _comboBoxInternal.DropDownStyle; }
            set { _comboBoxInternal.DropDownStyle = value; }
        }

        /// <summary>
        /// Gets or sets the name of the object property to display.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayMember
        {
            get { return _comboBoxInternal.DisplayMember; }
            set 
            { 
                /* ATTENTION: For some reason we need to set a valid ValueMember to prevent
                 * multiple messages: DisplayingWrapper property 'UniqueId' not found.
                 * Parameter name: propertyName
                 * Found in ComboBox.SetItemInternal(Object item, Object value) in... */
                _comboBoxInternal.ValueMember = "UniqueId";
                _comboBoxInternal.DisplayMember = value; 
            }
        }

        /// <summary>
        /// Gets or sets the property to use as the actual value for the items in the ComboBox.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ValueMember
        {
            get
            {
                if (_externalValueMemberProperty != null)
                    return _externalValueMemberProperty.Name;
                
                return null;
            }
            // DataSource has to be assigned first, because the descriptor is looked up in the item
            // properties of that BindingSource; a name that doesn't match any property leaves the
            // descriptor null.
            set
            {
                System.ComponentModel.PropertyDescriptorCollection itemProperties = _bindingSource.GetItemProperties(null);
                _externalValueMemberProperty = itemProperties[value];
            }
        }

        /// <summary>
        /// Gets or sets the data source for this ComboBox.
        /// </summary>
        public object DataSource
        {
            get { return _bindingSource; }
            set 
            {
                // Only a BindingSource is accepted; any other value leaves _bindingSource null.
                // The old source is unhooked before the reload, and the new one is hooked after
                // it, so each later list change reloads the items.
                if (_bindingSource != null)
                {
                    _bindingSource.ListChanged -= _bindingSource_ListChanged;
                }

                _bindingSource = value as BindingSource;
                ReloadDataSource();

                if (_bindingSource != null)
                {
                    _bindingSource.ListChanged += _bindingSource_ListChanged;
                }
            }
        }

        [Browsable(false)]
        public IList<IComboItem> Items
        {
            // Returns a fresh copy that includes the heading and the MRU entries, so an item that
            // is also in the MRU block appears twice.
            get
            {
                IList<IComboItem> ret = new List<IComboItem>(this._displayingWrapper.Count);
                foreach (ComboItemWrapper wrapper in _displayingWrapper)
                {
                    ret.Add(wrapper.ComboItem);
                }
                return ret;
            }
        }

        [Browsable(true)]
        public bool IsFilterComboBox
        {
            get { return _isFilterComboBox; }
            set
            {
                if (_isFilterComboBox != value)
                {
                    _isFilterComboBox = value;
                    GetTitleCBI();
                }
            }
        }

        [Browsable(true)]
        public MRUListType MRUListType
        {
            get { return _mruListType; }
            set
            {
                // Clears the caller's separators, then reloads the IDs stored for the new kind;
                // the display is rebuilt only when the stored order differs from the current one.
                _mruListType = value;
                _separatorsFromOutside.Clear();
                
                if (ReadMRUListFromRegistry())
                {
                    RefreshMRU();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool IsGlyphVisible { get; set; }

        public Color ComboBoxBackColor
        {
            get { return _comboBoxInternal.BackColor; }
            set { _comboBoxInternal.BackColor = value; }
        }

        #endregion

        #region Own items
        
        /// <summary>
        /// Duplicate IDs are ignored. Separator flags are recomputed at once on the items already
        /// shown.
        /// </summary>
        public void AddSeparator(Guid itemId)
        {
            try
            {
                if (!_separatorsFromOutside.Contains(itemId))
                {
                    _separatorsFromOutside.Add(itemId);
                    FixSeparatorIndex();
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public void ClearSeparators()
        {
            try
            {
                _separatorsFromOutside.Clear();
                FixSeparatorIndex();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the selected index to zero.
        /// </summary>
        public void SetSelectedIndexZero()
        {
            try
            {
                // Picks the first regular item and skips the heading and the MRU entries; nothing
                // is raised when it is already selected or when no regular item exists.
                ComboItemWrapper firstRegular = FindFirst(_displayingWrapper, w => w.Role == ComboItemRole.Regular);
                if ((firstRegular != null) && (_comboBoxInternal.SelectedItem != firstRegular))
                {
                    _comboBoxInternal.SelectedItem = firstRegular;
                    OnSelectedValueChanged();
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the selected index to custom.
        /// </summary>
        public void SetCustomItemIfExist()
        {
            // The custom entry is recognised as a regular item with an empty ID whose name equals
            // the localized "Custom" text.
            ComboItemWrapper findCustom = FindFirst(_displayingWrapper, w => w.Role == ComboItemRole.Regular && w.ComboItem.ID == Guid.Empty &&
                w.ComboItem.Name == Resources.Custom);

            if ((findCustom != null) && (_comboBoxInternal.SelectedItem != findCustom))
            {
                _comboBoxInternal.SelectedItem = findCustom;
                OnSelectedValueChanged();
            }
        }

        public void DeselectDisplayText()
        {
            // Moves the caret to the end of the selected name so that the text is not left
            // highlighted; an item has to be selected.
            _comboBoxInternal.SelectionStart = ((ComboItemWrapper)_comboBoxInternal.SelectedItem).ComboItem.Name.Length;
        }

        #endregion

        #region Private methods

        #region UI events

        void _comboBoxInternal_DropDown(object sender, EventArgs e)
        {
            OnDropDownShown();
        }

        /// <summary>
        /// Up/Down browsing that ends with the list closing without a commit returns to the earlier
        /// selection before listeners are told.
        /// </summary>
        void _comboBoxInternal_DropDownClosed(object sender, EventArgs e)
        {
            this.CancelKeyboardEditing();
            OnDropDownClosed();
        }

        void _bindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            ReloadDataSource();
        }

        void _comboBoxInternal_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // By operator precedence this fires for Escape only while the list is open, but for
            // Delete at any time. It marks the key as input, closes the list and restores the
            // selection saved before browsing.
            if (_comboBoxInternal.DroppedDown && e.KeyCode == Keys.Escape || e.KeyCode == Keys.Delete)
            {
                _comboBoxInternal.DroppedDown = false;
                e.IsInputKey = true;
                this.CancelKeyboardEditing();
            }
        }

        void _comboBoxInternal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                //prevent left/right key actions
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                if (!_comboBoxInternal.DroppedDown)
                {
                    _comboBoxInternal.DroppedDown = true;
                }

                // Only the first Up/Down press in a browsing run saves the selection, so repeated
                // presses keep the original one to return to.
                if (_selectionBeforeKeyEditingStarts == null)
                {
                    _selectionBeforeKeyEditingStarts = _comboBoxInternal.SelectedItem as ComboItemWrapper;
                }
            }
        }

        void _comboBoxInternal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // These punctuation characters are swallowed and never reach the edit text.
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == ';' || e.KeyChar == ':' || e.KeyChar == '?' || e.KeyChar == '*' || e.KeyChar == '/' ||
                e.KeyChar == '\\' || e.KeyChar == '|' || e.KeyChar == '"' || e.KeyChar == '<' || e.KeyChar == '>')
            { 
                e.Handled = true;
            }
        }

        void _comboBoxInternal_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ProcessSelectionCommited();
        }
        
        void _comboBoxInternal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Arrow keys or code may land on the heading; this moves the selection off it at once.
            this.PreventTitleSelection();
        }

        void _comboBoxInternal_TextChanged(object sender, EventArgs e)
        {
            // Forwards the inner combo's text changes as this control's own TextChanged.
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Draws one entry: its glyph when glyphs are shown, its text (the MRU heading in bold)
        /// and, below entries that have one, the separator line. The edit part of the combo shows
        /// no separator.
        /// </summary>
        void _comboBoxInternal_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background is painted first even for invalid indexes, so the empty edit area is
            // still cleared.
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= _comboBoxInternal.Items.Count)
            {
                return;
            }
            ComboItemWrapper wrapper = _comboBoxInternal.Items[e.Index] as ComboItemWrapper;
            if (wrapper == null)
            {
                return;
            }

            Rectangle bounds = e.Bounds;
            int textLeft = bounds.Left;
            if (IsGlyphVisible)
            {
                IGlyphedComboItem glyphed = wrapper.ComboItem as IGlyphedComboItem;
                if (glyphed != null && glyphed.Image != null)
                {
                    // The glyph is centered vertically: with a 20-pixel-high item, its top is at
                    // bounds.Top + (20 - 12) / 2 = bounds.Top + 4.
                    e.Graphics.DrawImage(glyphed.Image, new Rectangle(bounds.Left + _glyphMargin, bounds.Top + (bounds.Height - _glyphSize) / 2, _glyphSize, _glyphSize));
                }
                // The text is shifted whether or not this item has an image, so entries stay
                // aligned with each other.
                textLeft += _glyphSize + 2 * _glyphMargin;
            }

            // Only the heading is bold; BoldTheFont returns null when the font is already bold,
            // and e.Font is then used unchanged.
            Font boldFont = wrapper.Role == ComboItemRole.MruTitle ? BoldTheFont(e.Font) : null;
            TextRenderer.DrawText(e.Graphics, _comboBoxInternal.GetItemText(wrapper), boldFont ?? e.Font,
                new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height), e.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            // Only a font created here is disposed; e.Font is owned by the caller.
            if (boldFont != null)
            {
                boldFont.Dispose();
            }

            // The line is drawn one pen width above the bottom so that it stays inside the item's
            // bounds.
            if (wrapper.HasSeparatorBelow && (e.State & DrawItemState.ComboBoxEdit) == 0)
            {
                using (Pen pen = new Pen(SeparatorColor, SeparatorWidth))
                {
                    pen.DashStyle = SeparatorStyle;
                    e.Graphics.DrawLine(pen, bounds.Left + SeparatorMargin, bounds.Bottom - SeparatorWidth, bounds.Right - SeparatorMargin, bounds.Bottom - SeparatorWidth);
                }
            }
            e.DrawFocusRectangle();
        }

        #endregion

        /// <summary>
        /// Handles SelectionChangeCommited events.
        /// </summary>
        private void ProcessSelectionCommited()
        {
            //Seams to be the only way to avoid _comboBoxInternal_SelectedIndexChanged(...) event
            //to change the _comboBoxInternal.SelectedItem value. Details:
            //http://stackoverflow.com/questions/968752/combobox-selectedindexchanged-wont-let-me-set-the-value
            int localValueOfInProcessIndexChangeEvent = Interlocked.Increment(ref _inProcessIndexChangeEvent);
            try
            {                
                if (localValueOfInProcessIndexChangeEvent == 1)
                {
                    // A commit ends any Up/Down browsing, so there is no earlier selection to
                    // restore afterward.
                    _selectionBeforeKeyEditingStarts = null;

                    var selected = _comboBoxInternal.SelectedItem as ComboItemWrapper;
                    if (selected != null)
                    {
                        // Items with an empty ID, like the custom entry, are never added to the
                        // MRU list, and no reordering happens while the QA mode is active.
                        if (selected.ComboItem.ID != Guid.Empty && QATools.Settings.Mode == QAmode.Disabled)
                        {
                            MRUListMoveItemOnTop(selected.ComboItem.ID);
                        }

                        // The MRU refresh may have replaced the wrapper objects, so the selection
                        // is reapplied through the ID fallback.
                        SelectWithFallback(selected);
                        OnSelectedValueChanged();
                    }
                }
            }
            finally
            {
                Interlocked.Decrement(ref _inProcessIndexChangeEvent);
            }
        }

        private void CancelKeyboardEditing()
        {
            if (this._selectionBeforeKeyEditingStarts != null)
            {
                SelectWithFallback(_selectionBeforeKeyEditingStarts);
                _selectionBeforeKeyEditingStarts = null;
            }
        }

        /// <summary>
        /// When the wrapper is no longer in the list, the combo does not take it, and the first
        /// wrapper with the same item ID is chosen instead. The heading is always moved off at the
        /// end.
        /// </summary>
        private void SelectWithFallback(ComboItemWrapper selected)
        {
            _comboBoxInternal.SelectedItem = selected;

            if (_comboBoxInternal.SelectedItem != selected)
            {
                //Select any other filter with the same ID
                ComboItemWrapper another = FindFirst(_displayingWrapper, w => w.ComboItem.ID == selected.ComboItem.ID);
                if (another != null)
                {
                    _comboBoxInternal.SelectedItem = another;
                }
            }

            PreventTitleSelection();
        }

        /// <summary>
        /// Changed the font to Bold.
        /// </summary>
        /// <param name="font"></param>
        private Font BoldTheFont(Font font)
        {
            Font boldFont = null;
            if (font != null)
            {
                FontStyle fs = font.Style;
                if ((fs & FontStyle.Bold) == 0)
                {
                    fs |= FontStyle.Bold;
                    boldFont = new Font(font, fs);
                }
            }
            return boldFont;
        }

        /// <summary>
        /// Regular items get a line when their ID is in _separatorsFromOutside, and all other lines
        /// are cleared. The last non-regular wrapper then gets one: the last MRU entry, or the
        /// heading when the MRU block is empty. This line separates the MRU block from the regular
        /// items.
        /// </summary>
        private void FixSeparatorIndex()
        {
            ComboItemWrapper recentTitle = null;

            //Mind the internal mutable state: "wrapper.HasSeparatorBelow"
            foreach (ComboItemWrapper wrapper in _displayingWrapper)
            {
                if (wrapper.Role == ComboItemRole.Regular)
                {
                    wrapper.HasSeparatorBelow = _separatorsFromOutside.Contains(wrapper.ComboItem.ID);
                }
                else
                {
                    wrapper.HasSeparatorBelow = false;
                    recentTitle = wrapper;
                }
            }

            if (recentTitle != null)
            {
                recentTitle.HasSeparatorBelow = true;
            }
        }

        /// <summary>
        /// Returns a list of MRU items based on MRU List type.
        /// </summary>
        /// <returns>List of IComboItem, values for MRU.</returns>
        private List<IComboItem> PrepareMRUComboBoxItems(int maxNumberOfMRUItems)
        {
            // Walks the IDs in MRU order and resolves each against the internal list for filters
            // or the external list otherwise. IDs with no item are skipped. For example, IDs [a,
            // b, c] with b missing and a limit of 2 give [a, c].
            List<IComboItem> ret = new List<IComboItem>();
            foreach (var id in _mruListIDs)
            {
                IComboItem comboItem = null;
                if (_mruListType == MRUListType.FilterHotfoldersByType) //filter
                {
                    comboItem = _internalComboBoxItems.Find(new Predicate<IComboItem>(x => x.ID == id));
                }
                else
                {
                    comboItem = _externalComboBoxItems.Find(new Predicate<IComboItem>(x => x.ID == id));
                }
                
                if (comboItem != null)
                {
                    if (ret.Count >= maxNumberOfMRUItems)
                        break;
                    ret.Add(comboItem);
                }
            }

            return ret;
        }

        private void ReloadDataSource()
        {
            // With no BindingSource, nothing is reloaded and the display keeps its current items.
            if (_bindingSource != null)
            {
                System.Collections.IEnumerator content = _bindingSource.GetEnumerator();
                if (content != null)
                {
                    this._externalComboBoxItems.Clear();

                    // For filter lists, only the first non-TextData item counts as the newest
                    // filter; the others are neither shown as regular items nor added to the MRU
                    // list.
                    bool firstFilter = true;
                    List<FilterItem> newFilters = new List<FilterItem>(); //list the new created filter that must be added to controll list
                    List<FilterItem> existingFilters = new List<FilterItem>(); //list that keep the existing filters that must be added or moved up in list
                    
                    while (content.MoveNext())
                    {
                        IComboItem item = content.Current as IComboItem;
                        if (item != null)
                        {
                            //collect new filters aka created filters and the old filers used
                            if (this._mruListType == MRUListType.FilterHotfoldersByType && (item as FilterItem).FilterType != FilterType.TextData)
                            {
                                if (item.Name == this._mruTitleCBI.Name)
                                    continue;

                                if (firstFilter)
                                {
                                    IComboItem newFilter = null;

                                    // An item whose name begins with the current top MRU filter's
                                    // name makes that old entry removable, as does an MRU entry
                                    // with exactly the same name.
                                    if (this._internalComboBoxItems.Count > 0 && item.Name.StartsWith(this._internalComboBoxItems[0].Name))
                                    {
                                        newFilter = _internalComboBoxItems[0];
                                    }

                                    IComboItem existingFilter = this._internalComboBoxItems.Find(x => x.Name == item.Name);
                                            
                                    if (existingFilter != null && existingFilter is FilterItem)
                                    {
                                        existingFilters.Add(existingFilter as FilterItem);
                                    }

                                    if (newFilter != null)
                                    {
                                        existingFilters.Add(newFilter as FilterItem);
                                    }
                                                               
                                    newFilters.Add(item as FilterItem);
                                }

                                firstFilter = false;
                            }
                            else
                            {
                                this._externalComboBoxItems.Add(item);
                            }
                        }
                        
                    }

                    //for filter: first used filter or created one must be added first in controll
                    if (existingFilters.Count > 0) //see if movable filters are
                    {
                        // Stale entries are removed from both the item list and the ID list before
                        // the new filter is put in front, so it is never listed twice.
                        foreach (var filterItem in existingFilters)
                        {
                            this._internalComboBoxItems.Remove(filterItem);
                            this._mruListIDs.Remove(filterItem.ID);
                        }
                    }

                    if (newFilters.Count > 0)
                    {
                        foreach (var filterItem in newFilters)
                        {
                            this._internalComboBoxItems.Insert(0, filterItem);
                            this._mruListIDs.Insert(0, filterItem.ID);
                        }
                    }

                    // Both lists are cut to the newest NUMBER_OF_WORKFLOW_MRU_ITEMS entries, and
                    // the ID list only when it is longer too.
                    if (this._internalComboBoxItems.Count > NUMBER_OF_WORKFLOW_MRU_ITEMS)
                    {
                        this._internalComboBoxItems.RemoveRange(NUMBER_OF_WORKFLOW_MRU_ITEMS, this._internalComboBoxItems.Count - NUMBER_OF_WORKFLOW_MRU_ITEMS);
                        if (this._mruListIDs.Count > NUMBER_OF_WORKFLOW_MRU_ITEMS)
                        {
                            this._mruListIDs.RemoveRange(NUMBER_OF_WORKFLOW_MRU_ITEMS, this._mruListIDs.Count - NUMBER_OF_WORKFLOW_MRU_ITEMS);
                        }
                    }
                }

                RefreshMRU();
            }
        }

        /// <summary>
        /// Removing the ID before inserting it keeps it unique. For example, [x, y, z] with y
        /// becomes [y, x, z]; an ID not yet listed is simply added in front.
        /// </summary>
        private void MRUListMoveItemOnTop(Guid id)
        {
            this._mruListIDs.Remove(id);
            this._mruListIDs.Insert(0, id);
            if (this._mruListType == MRUListType.FilterHotfoldersByType)
            {
                IComboItem item = new ComboItem(Guid.Empty, string.Empty, string.Empty);
                item = this._internalComboBoxItems.Find(new Predicate<IComboItem>(x => x.ID == id));

                if (item != null)
                {
                    this._internalComboBoxItems.Remove(item);
                    this._internalComboBoxItems.Insert(0, item);
                }
            }

            RefreshMRU();
        }

        private void RefreshMRU()
        {
            // Change events are held back while both blocks are rebuilt, so the inner combo is not
            // rebound once per insert or removal.
            _displayingWrapper.RaiseListChangedEvents = false;
            try
            {
                if (this.MRUListType == MRUListType.FilterHotfoldersByType)
                    SyncMruList(PrepareMRUComboBoxItems(NUMBER_OF_WORKFLOW_MRU_ITEMS));
                else
                    SyncMruList(PrepareMRUComboBoxItems(NUMBER_OF_MRU_ITEMS));
                // Regular items are synced after the MRU block, whose length sets where the
                // regular block starts.
                SyncToReference(ComboItemRole.Regular, _externalComboBoxItems);
            }
            finally
            {
                // TextChanged is detached around ResetBindings, since the rebind changes the combo
                // text and that change should not reach this control's listeners.
                _comboBoxInternal.TextChanged -= _comboBoxInternal_TextChanged;

                _displayingWrapper.RaiseListChangedEvents = true;
                _displayingWrapper.ResetBindings(); //We must also reset bindings, since BindingList events under .NETCF2.0 32bit do not work at all...
                _comboBoxInternal.TextChanged += _comboBoxInternal_TextChanged;
            }

            // When the bound source is a Type and no items are left, the display source is pointed
            // at WrapperTypeStub built over that item type; once items exist again, the else
            // branch rebinds the wrapper list.
            if (_displayingWrapper.Count == 0
                && _comboBoxDisplayingItemsDataSource.DataSource == _displayingWrapper
                && _bindingSource != null
                && _bindingSource.DataSource is Type)
            {
                Type itemType = (Type)_bindingSource.DataSource;
                _comboBoxDisplayingItemsDataSource.DataSource = typeof(WrapperTypeStub<>).MakeGenericType(itemType);
            }
            else
            {
                if (_comboBoxDisplayingItemsDataSource.DataSource != _displayingWrapper)
                {
                    _comboBoxDisplayingItemsDataSource.DataSource = _displayingWrapper;
                }
            }

            // Each refresh also persists the MRU IDs, reapplies the separator flags to the new
            // wrappers and moves the selection off the heading.
            SaveMRUListToRegistry();
            FixSeparatorIndex();
            PreventTitleSelection();
        }

        /// <summary>
        /// Prevents title (i.e .e index 0) selection.
        /// </summary>
        private void PreventTitleSelection()
        {
            var selected = _comboBoxInternal.SelectedItem as ComboItemWrapper;

            // Index 1 is the first MRU entry, because the heading always sits at index 0 when it
            // is present.
            if (selected != null
                && selected.Role == ComboItemRole.MruTitle
                && _displayingWrapper.Count > 1)
            {
                _comboBoxInternal.SelectedItem = _displayingWrapper[1];
            }
        }

        /// <summary>
        /// Sync the specified value list with combo box.
        /// </summary>
        /// <param name="reference">Value list.</param>
        private void SyncToReference(ComboItemRole referenceRole, IEnumerable<IComboItem> reference)
        {
            //Scan the deleted references within destination
            int ddIdx = _displayingWrapper.Count - 1; //if Count is 0, then -1 = initial index
            for (int i = 0; i < _displayingWrapper.Count; ++i)
            {
                if (_displayingWrapper[i].Role >= referenceRole)
                {
                    ddIdx = i - 1;
                    break;
                }
            }

            //Scan the added references
            if (reference != null)
            {
                foreach(IComboItem sourceCBI in reference)
                {
                    // Each source item is matched against the entry at the next position, and a
                    // new wrapper is inserted wherever the role or item differs. Tracing [Title,
                    // E(a), E(b), R(x)] with entries [b, a]: E(b) is inserted at index 1 and E(a)
                    // is kept. The leftover E(b) is then removed by the loop below, giving [Title,
                    // E(b), E(a), R(x)].
                    ++ddIdx; // Destination Index
                    if (ddIdx < _displayingWrapper.Count)
                    {
                        if (_displayingWrapper[ddIdx].Role != referenceRole 
                            || _displayingWrapper[ddIdx].ComboItem != sourceCBI)
                        {
                            _displayingWrapper.Insert(ddIdx, new ComboItemWrapper(sourceCBI, referenceRole));
                        }
                    }
                    else
                    {
                        _displayingWrapper.Add(new ComboItemWrapper(sourceCBI, referenceRole));
                    }
                }
            }

            //Remove superfluous items
            ++ddIdx;
            // Removes every later wrapper of this role and steps over entries of other roles. With
            // a null reference, this clears the whole block.
            while (ddIdx < _displayingWrapper.Count)
            {
                if (_displayingWrapper[ddIdx].Role == referenceRole)
                {
                    _displayingWrapper.RemoveAt(ddIdx);
                    --ddIdx;
                }
                ++ddIdx;
            }
        }

        /// <summary>
        /// Sync the MRU list with combo box.
        /// </summary>
        /// <param name="value">MRU list.</param>
        private void SyncMruList(List<IComboItem> mruComboBoxItems)
        {
            // An empty MRU list also removes the heading, so no bare heading is shown.
            if (mruComboBoxItems.Count == 0)
            {
                SyncToReference(ComboItemRole.MruTitle, null);
                SyncToReference(ComboItemRole.MruEntry, null);
            }
            else
            {
                SyncToReference(ComboItemRole.MruTitle, new IComboItem[] { _mruTitleCBI });
                SyncToReference(ComboItemRole.MruEntry, mruComboBoxItems);
            }
        }

        private void GetTitleCBI()
        {
            // Builds the heading only once; later calls keep the existing one.
            if(_mruTitleCBI == null)
            {
                string mruComboBoxTitle = CPTools.Controls.Properties.Resources.MRUComboBoxTitle;
                if(_isFilterComboBox)
                {
                    _mruTitleCBI = new FilterItem(s_titleItemId, mruComboBoxTitle, FilterType.All);
                }
                else
                {
                    _mruTitleCBI = new ComboItem(s_titleItemId, mruComboBoxTitle, mruComboBoxTitle);
                }
            }
        }

        private bool ReadMRUListFromRegistry()
        {
            var bRefreshMRU = false;

            if (_mruListType != MRUListType.None)
            {
                try
                {
                    List<Guid> newMruListIDs = new List<Guid>();
                    // Filter lists store "id:name;" pairs and rebuild the internal items from
                    // them; other kinds store "id;" only. A stored value that fails to parse is
                    // logged and leaves the current IDs unchanged.
                    String strMru = RegTool.ReadRegistryStringCurrentUser(RegPath, _mruListType.ToString(), String.Empty);
                    if (_mruListType == MRUListType.FilterHotfoldersByType)
                    {
                        if (!string.IsNullOrEmpty(strMru))
                        {
                            // The internal items are replaced only when a stored value exists; an
                            // empty value leaves them as they are.
                            this._internalComboBoxItems.Clear();
                            foreach (var strGuid in strMru.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                var filterItem = strGuid.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                                newMruListIDs.Add(new Guid(filterItem[0]));
                                _internalComboBoxItems.Add(new FilterItem(Guid.Parse(filterItem[0]), filterItem[1], FilterType.All));
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strMru))
                        {
                            foreach (var guid in strMru.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                                newMruListIDs.Add(new Guid(guid));
                        }
                    }


                    // Reports a change only when the count or the order differs, which lets the
                    // MRUListType setter skip a pointless rebuild.
                    if (_mruListIDs.Count != newMruListIDs.Count)
                    {
                        bRefreshMRU = true;
                        this._mruListIDs = newMruListIDs;
                    }
                    else
                    {
                        for (int i = 0; i < newMruListIDs.Count; ++i)
                        {
                            if (_mruListIDs[i] != newMruListIDs[i])
                            {
                                bRefreshMRU = true;
                                this._mruListIDs = newMruListIDs;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }

            return bRefreshMRU;
        }

        private void SaveMRUListToRegistry()
        {
            // An empty list or a None kind writes nothing, so the stored value of the previous
            // list is not cleared.
            if (this._mruListType != MRUListType.None && _mruListIDs.Count > 0)
            {
                string val = string.Empty;

                if (this._mruListType == MRUListType.FilterHotfoldersByType)
                {
                    // At most 15 IDs are written. Filter entries also need a matching non-TextData
                    // item with a name, and other IDs are left out of the string.
                    for (int i = 0; i < _mruListIDs.Count && i < 15; i++)
                    {
                        var item = this._internalComboBoxItems.Find(new Predicate<IComboItem>(x => x.ID == _mruListIDs[i]));
                        if (item != null && item is FilterItem && (item as FilterItem).FilterType != FilterType.TextData)
                        {
                            if (!string.IsNullOrEmpty(item.ID.ToString()) && !string.IsNullOrEmpty(item.Name))
                            {
                                val += string.Format("{0}:{1};", item.ID, item.Name);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _mruListIDs.Count && i < 15; i++)
                    {
                        val += string.Format("{0};", _mruListIDs[i].ToString());                   
                    }
                }

                // The in-memory list is cut to the same 15 entries that were stored.
                if(_mruListIDs.Count > 15)
                {
                    _mruListIDs.RemoveRange(15, _mruListIDs.Count - 15);
                }
                
                try
                {
                    RegTool.WriteRegistryStringCurrentUser(RegPath, MRUListType.ToString(), val);
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }
        }

        private ComboItemWrapper FindFirst(object value)
        {
            try
            {
                foreach (ComboItemWrapper cbiw in _displayingWrapper)
                {
                    // A Guid or a string is matched by value; any other value is matched by
                    // reference. A null value throws on GetType, and the catch block below turns
                    // that into a logged null result.
                    Type valueType = value.GetType();
                    if (valueType == typeof(Guid))
                    {
                        Guid id = (Guid)value;
                        Guid cbiwId = (Guid)this._externalValueMemberProperty.GetValue(cbiw);
                        if (id != cbiwId)
                            continue;
                        else
                            return cbiw;
                    }
                    else if (valueType == typeof(string))
                    {
                        string s = (string)value;
                        string cbiwS = (string)this._externalValueMemberProperty.GetValue(cbiw);
                        if (s != cbiwS)
                            continue;
                        else
                            return cbiw;
                    }
                    else if (this._externalValueMemberProperty.GetValue(cbiw) == value)
                    {
                        return cbiw;
                    }
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Returns the first match in list order, or null.
        /// </summary>
        private static T FindFirst<T>(BindingList<T> list, Predicate<T> match) where T : class
        {
            foreach (T item in list)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the inner combo and detaches its data source before the designer
                // components are disposed.
                DisposePrivate();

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
            this._comboBoxInternal = new QuarorioComboBoxForRecentItems();
            this._comboBoxInternal.ParentController = this;

            #region Mid Code

            this.SuspendLayout();
            // 
            // _comboBoxInternal
            // 
            this._comboBoxInternal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxInternal.FormattingEnabled = true;
            this._comboBoxInternal.Location = new System.Drawing.Point(0, 0);
            this._comboBoxInternal.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxInternal.Name = "_comboBoxInternal";
            this._comboBoxInternal.Size = new System.Drawing.Size(144, 21);
            this._comboBoxInternal.TabIndex = 0;
            // 
            // QuarorioComboBoxWithRecentItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._comboBoxInternal);
            this.Name = "QuarorioComboBoxWithRecentItems";
            this.Size = new System.Drawing.Size(144, 21);
            this.ResumeLayout(false);

            #endregion
        }

        #endregion
    }
}
