/*
 * Shows the properties held by a PropertyGridDataSourceManager in a three-column grid (icon, name,
 * value), either under collapsible group rows or as one alphabetically sorted list. BindData
 * rebuilds all rows from the data source and copies collapsed and hidden state, and the selection,
 * from the rows it replaces. It then computes each row's Top and places an embedded view control
 * over the value column for each PropertyGridQuarorioViewRow. Scrolling, resizing, focus and
 * value-column width changes reposition those controls. Mouse, wheel and key overrides handle
 * expand and collapse, default-value buttons, numeric steps and Tab navigation. They share the
 * _valueChanging flag, which marks an edit that has not yet been committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls.EmailAddContactItem;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyEditorGridView : DataGridView
    {
        #region Private members

        /// <summary>
        /// Stored only for the CPSystem property; no member here reads it.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Supplies the group rows and member rows that BindData adds, and the group lookup used
        /// when toggling groups and resetting defaults; it is set only through DataSource.
        /// </summary>
        private PropertyGridDataSourceManager _dataSource;
        /// <summary>
        /// Mode of the last BindData that had a data source. ToggleGroupCollapse hides or shows
        /// member rows only when this is true; otherwise it only recomputes the layout.
        /// </summary>
        private bool _grouped;
        private Image _iconCollapse;
        private Image _iconExpand;
        /// <summary>
        /// Gates clicks on a row's editor sign in EnterEditingControl for file or folder, e-mail
        /// contact and custom editor rows, and one of the ways an editable list drops down.
        /// </summary>
        private bool _showEditorSign;
        /// <summary>
        /// Base font for GetColumnFont. The ValueColumnFont setter disposes the font it replaces,
        /// so the grid owns any font assigned to it.
        /// </summary>
        private Font _valueColumnFont;
        private Font _nameColumnFont;
        private Color _iconColumnBackColor;
        /// <summary>
        /// True while a cell change is pending. NotifyCurrentCellDirty sets it, and raising either
        /// grid event, EndEditOutside or a click away from the value cell clears it. Several
        /// handlers refuse to toggle or enter an editor while it is set.
        /// </summary>
        private bool _valueChanging;
        /// <summary>
        /// When true, BindData removes cell borders and each added row is striped by SetCellStyle.
        /// </summary>
        private bool _doubleRowColor;
        private Color _alternatingRowBackColor;
        /// <summary>
        /// View controls currently hosted in the grid's Controls collection, one per view row.
        /// SetViewControls rebuilds the list, and ResetViewControls and ScrollViewControls only
        /// move its members.
        /// </summary>
        private List<BaseQuarorioViewControl> _viewControls;
        /// <summary>
        /// While true, ResetViewControls does nothing. Clearing it through the property repositions
        /// the controls at once.
        /// </summary>
        private bool _waitWhileLoadingObject;
        /// <summary>
        /// Used to marshal BindData onto the thread that owns the grid.
        /// </summary>
        private delegate void BindDataCallback(bool grouped);
        /// <summary>
        /// Cell of the last mouse-down on a data row. OnMouseWheel uses it to decide whether the
        /// wheel steps a numeric value instead of scrolling.
        /// </summary>
        private int _rowIndex;
        private int _columnIndex;
        /// <summary>
        /// Cached font returned by GetColumnFont. The grid owns it and disposes it in
        /// DisposePrivate.
        /// </summary>
        private Font _columnFont;
        private bool _dontBoldValueText;
        /// <summary>
        /// Designer container, disposed in Dispose when it exists.
        /// </summary>
        private IContainer components;

        #endregion

        #region Public props

        public ICPSystem CPSystem
        {
            get { return _cpSystem; }
            set { _cpSystem = value; }
        }
        public bool DontBoldValueText
        {
            get { return _dontBoldValueText; }
            set { _dontBoldValueText = value; }
        }        
        public Color AlternatingRowBackColor
        {
            get { return _alternatingRowBackColor; }
            set { _alternatingRowBackColor = value; }
        }
        public bool DoubleRowColor
        {
            get { return _doubleRowColor; }
            set { _doubleRowColor = value; }
        }
        /// <summary>
        /// Lets callers read or force the pending-edit flag shared by the editing and mouse
        /// handlers.
        /// </summary>
        public bool ValueChanging
        {
            get { return _valueChanging; }
            set { _valueChanging = value; }
        }
        [Browsable(false)]
        public Color IconColumnBackColor
        {
            get { return _iconColumnBackColor; }
            set { _iconColumnBackColor = value; }
        }
        [Browsable(false)]
        public Font ValueColumnFont
        {
            get { return _valueColumnFont; }
            // Disposes the previous font only when a different instance is assigned. Code holding
            // the old font must not use it after replacing it, and reassigning the same instance
            // does nothing.
            set
            {
                if (_valueColumnFont != value)
                {
                    if (_valueColumnFont != null)
                    {
                        _valueColumnFont.Dispose();
                    }
                    _valueColumnFont = value;
                }
            }
        }
        [Browsable(false)]
        public Font NameColumnFont
        {
            get { return _nameColumnFont; }
            // Follows the same rule as ValueColumnFont: the replaced font is disposed, so this
            // grid owns the assigned one.
            set
            {
                if (_nameColumnFont != value)
                {
                    if (_nameColumnFont != null)
                    {
                        _nameColumnFont.Dispose();
                    }
                    _nameColumnFont = value;
                }
            }
        }
        [Browsable(false)]
        public bool ShowEditorSign
        {
            get
            {
                return _showEditorSign;
            }
            set
            {
                _showEditorSign = value;
            }
        }
        [Category("Appearance")]
        public Image CollapseIcon
        {
            get
            {
                return _iconCollapse;
            }
            set
            {
                _iconCollapse = value;
            }
        }
        [Category("Appearance")]
        public Image ExpandIcon
        {
            get
            {
                return _iconExpand;
            }
            set
            {
                _iconExpand = value;
            }
        }
        /// <summary>
        /// Hides the base DataSource, so the grid's own data binding is not used and BindData adds
        /// the rows by hand. The setter casts, so any value that is not a
        /// PropertyGridDataSourceManager throws InvalidCastException; null is accepted.
        /// </summary>
        public new object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = (PropertyGridDataSourceManager)value;
            }
        }
        public bool WaitWhileLoadingObject
        {
            get
            {
                return _waitWhileLoadingObject;
            }
            // Storing the flag and then calling ResetViewControls means that clearing it
            // repositions the controls immediately, while setting it leaves them where they are.
            set
            {
                _waitWhileLoadingObject = value;
                ResetViewControls();
            }
        }

        #endregion

        /// <summary>
        /// Raised from OnRowEnter, so each mouse-down on a plain row raises it even when the row is
        /// already selected.
        /// </summary>
        public event EventHandler<SelectedRowChangedEventArgs> SelectedRowChanged;
        /// <summary>
        /// Raised when a row reports a value change, and when a check box bound to another boolean
        /// property is clicked.
        /// </summary>
        public event EventHandler<PropertyValueChangedEventArgs> OnPropertyValueChanged;

        #region Constructor

        /// <summary>
        /// InitializeComponent only hooks the Enter handler. InitData, which creates the columns
        /// and the view-control list that the rest of the class needs, runs only outside design
        /// mode.
        /// </summary>
        public PropertyEditorGridView()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                InitData();
            }
        }

        /// <summary>
        /// Called from Dispose(true). It disposes the cached font, then the rows, then the cell
        /// templates of the three columns made by SetColumns.
        /// </summary>
        private void DisposePrivate()
        {
            if (_columnFont != null)
            {
                _columnFont.Dispose();
            }
            DisposeRows();
            DisposeCellTemplates();
        }
        /// <summary>
        /// Copies the rows into an array first, because Rows.Clear removes them from the collection
        /// while they still have to be disposed afterwards.
        /// </summary>
        private void DisposeRows()
        {
            var rows = new DataGridViewRow[Rows.Count];
            Rows.CopyTo(rows, 0);
            Rows.Clear();
            foreach (var row in rows)
            {
                row.Dispose();
            }
        }



        /// <summary>
        /// Takes the templates of columns 0 to 2 before Columns.Clear, since they cannot be reached
        /// through the columns once the columns are gone.
        /// </summary>
        private void DisposeCellTemplates()
        {
            var cells = new DataGridViewCell[]
                            {
                                Columns[0].CellTemplate,
                                Columns[1].CellTemplate,
                                Columns[2].CellTemplate
                            };
            Columns.Clear();
            foreach (var cell in cells)
            {
                cell.Dispose();
            }
        }

        /// <summary>
        /// Builds a font from ValueColumnFont, bold unless DontBoldValueText is set, in which case
        /// the value font's own style is kept. If the cache is empty or differs, the new font
        /// replaces it and the old cached font is disposed. Otherwise the new font is disposed.
        /// Callers share the cached instance and must not dispose it. ValueColumnFont must be set
        /// first.
        /// </summary>
        public Font GetColumnFont()
        {
            var currentFontStyle = (FontStyle) (_dontBoldValueText ? _valueColumnFont.Style : FontStyle.Bold);
            var fontBold = new Font(_valueColumnFont, currentFontStyle);

            if(_columnFont == null || !_columnFont.Equals(fontBold))
            {
                // Swap: the new font goes into the cache, and the old cache (possibly null)
                // becomes the one disposed below.
                var help = _columnFont;
                _columnFont = fontBold;
                fontBold = help;
            }

            if (fontBold != null)
            {
                fontBold.Dispose();
            }
            return _columnFont;
        }

        /// <summary>
        /// Sets the grid options, creates the three columns and an empty view-control list, and
        /// hooks the handlers that keep the view controls aligned with scrolling, the scroll bar,
        /// resizing and the value column's width.
        /// </summary>
        private void InitData()
        {
            AllowUserToAddRows = false;
            ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            AutoScrollOffset = new Point(0, 0);
            _valueChanging = false;

            SetColumns();

            _viewControls = new List<BaseQuarorioViewControl>();

            Scroll += PropertyEditorGridView_Scroll;
            // The vertical scroll bar's width is subtracted from the controls' Left, so its
            // appearing or disappearing must re-place them.
            VerticalScrollBar.VisibleChanged += VerticalScrollBar_VisibleChanged;
            Resize += PropertyEditorGridView_Resize;
            ColumnWidthChanged += PropertyEditorGridView_ColumnWidthChanged;
            CellParsing += PropertyEditorGridView_CellParsing;
            DataError += PropertyEditorGridView_DataError;
        }

        #endregion

        /// <summary>
        /// Handling DataError at all stops DataGridView from showing its default error dialog when
        /// a cell value cannot be converted.
        /// </summary>
        private void PropertyEditorGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        #region Rows creation / Expanding / Collapsing

        /// <summary>
        /// Column 0 holds the expand and collapse icons, column 1 the name and column 2 the value.
        /// Other methods index the columns by these numbers. The name and value columns get
        /// PropertyEditorGridCell templates, and their default templates are disposed before being
        /// replaced.
        /// </summary>
        private void SetColumns()
        {
            Columns.Clear();
            Columns.Add("ExpandCollapse", "Icons");
            Columns.Add("PropertyName", "Name");
            Columns.Add("PropertyValue", "Value");

            Columns[1].CellTemplate.Dispose();
            Columns[1].CellTemplate = new PropertyEditorGridCell();

            Columns[2].CellTemplate.Dispose();
            Columns[2].CellTemplate = new PropertyEditorGridCell();
        }

        public void CollapseAll()
        {
            ToggleAllGroupRows(true);
        }

        public void ExpandAll()
        {
            ToggleAllGroupRows(false);
        }

        /// <summary>
        /// Toggles only the groups whose state differs from the target, so every group ends in the
        /// requested state. Toggling is skipped while an edit is pending or when there is no data
        /// source, but the view controls are still hidden on collapse and shown on expand.
        /// </summary>
        private void ToggleAllGroupRows(bool collapse)
        {
            if (!_valueChanging && _dataSource != null)
            {
                foreach (var group in _dataSource.AttributeGroup)
                {
                    if (group.GroupRow.Collapsed != collapse)
                    {
                        ToggleGroupCollapse(group.GroupRow);
                    }
                }
            }
            for (var i = 0; i < _viewControls.Count; i++)
            {
                _viewControls[i].Visible = !collapse;
            }
        }

        /// <summary>
        /// Flips the group's Collapsed flag, finds the group by the text in its name cell (read
        /// only when the row has more than two cells), and flips Hidden on each member. Because
        /// these are flips, members must start in line with the group's state. Each member with
        /// complex children has its subtree collapsed, so expanding a group shows those members
        /// folded. The layout is then recomputed.
        /// </summary>
        private void ToggleGroupCollapse(PropertyGridGroupRow group)
        {
            if (_grouped)
            {
                group.Collapsed = !group.Collapsed;
                var groupName = (group.Cells.Count > 2) ? group.Cells[1].Value.ToString() : string.Empty;
                PropertyAttributeGroup propertyGroup;
                if (_dataSource.TryGetGroup(groupName, out propertyGroup))
                {
                    foreach (var row in propertyGroup.Rows)
                    {
                        row.Hidden = !row.Hidden;
                        if (row.PropCompTypeGroup != null)
                        {
                            ToggleComplexRowCollapse(row, true);
                        }
                    }
                }
            }
            SetRowTops();
            ResetViewControls();
        }

        /// <summary>
        /// Marks each group row as expanded without changing its members' Hidden flags or the
        /// layout.
        /// </summary>
        public void SetCollapsedPropertyForAllGroupRows()
        {
            foreach (var row in Rows)
            {
                var expanded = row as PropertyGridGroupRow;
                if (expanded != null)
                {
                    expanded.Collapsed = false;
                }
            }
        }

        /// <summary>
        /// Flips one complex row's child group. Direct children get Hidden equal to the new
        /// collapsed state, and deeper descendants are forced to that same state. Expanding
        /// therefore opens the whole subtree, and collapsing closes it. A row without a child group
        /// is left alone.
        /// </summary>
        private void ToggleComplexRowsCollapse(PropertyGridRow row)
        {
            if (row.PropCompTypeGroup != null)
            {
                row.PropCompTypeGroup.Collapsed = !row.PropCompTypeGroup.Collapsed;
                foreach (var childRow in row.PropCompTypeGroup.Rows)
                {
                    childRow.Hidden = row.PropCompTypeGroup.Collapsed;
                    if (childRow.PropCompTypeGroup != null)
                    {
                        ToggleComplexRowCollapse(childRow, row.PropCompTypeGroup.Collapsed);
                    }
                }
            }
        }
        /// <summary>
        /// Sets an explicit collapsed state on the row's child group and on every descendant, and
        /// hides or shows all of their rows to match.
        /// </summary>
        private void ToggleComplexRowCollapse(PropertyGridRow row, bool collapse)
        {
            if (row.PropCompTypeGroup != null)
            {
                row.PropCompTypeGroup.Collapsed = collapse;
                foreach (var childRow in row.PropCompTypeGroup.Rows)
                {
                    childRow.Hidden = collapse;
                    if (childRow.PropCompTypeGroup != null)
                    {
                        ToggleComplexRowCollapse(childRow, collapse);
                    }
                }
            }
        }

        /// <summary>
        /// Double-click path. A group row toggles wherever it is hit. Any other row toggles its
        /// complex children only when the click is outside the value column, so double-clicking a
        /// value is left to editing. Header clicks (row index below 0) are ignored.
        /// </summary>
        private void ChangeRowCollapseState(int rowIndex, int columnIndex)
        {
            if (rowIndex >= 0)
            {
                if (Rows[rowIndex] is PropertyGridGroupRow)
                {
                    var selectedRow = (PropertyGridGroupRow)Rows[rowIndex];
                    ToggleGroupCollapse(selectedRow);
                }
                else if (columnIndex != 2)
                {
                    var row = (PropertyGridRow)Rows[rowIndex];
                    ToggleComplexRowsCollapse(row);
                }
            }
        }

        /// <summary>
        /// Culture-sensitive comparison of the names given by GetRowName. If either row is null the
        /// result is -1.
        /// </summary>
        public static int PropertyEditorRowComparison(PropertyGridRow row1, PropertyGridRow row2)
        {
            return (row1 != null && row2 != null)
                       ? string.Compare(PropertyGridDataSourceManager.GetRowName(row1), PropertyGridDataSourceManager.GetRowName(row2))
                       : -1;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Called from another thread, it queues itself with BeginInvoke and returns before the
        /// rows are rebuilt. On the grid's thread it commits any pending edit, replaces all rows in
        /// grouped or alphabetical order, carries over state and selection, restores the scroll
        /// position where possible and rebuilds the view controls.
        /// </summary>
        public void BindData(bool grouped)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new BindDataCallback(BindData), new object[] { grouped });
                return;
            }
            try
            {
                // Taken before the rows are disposed; it is -1 when no row is displayed.
                var curScroll = FirstDisplayedScrollingRowIndex;

                if (_doubleRowColor)
                {
                    CellBorderStyle = DataGridViewCellBorderStyle.None;
                }

                _valueChanging = false;
                PropertyGridRow sameRow = null;
                var existingRows = new List<PropertyGridRow>();
                if (SelectedRows.Count > 0)
                {
                    // The old row object is disposed below, so SetSelectedRow later finds its
                    // replacement by type, name and category.
                    sameRow = SelectedRows[0] as PropertyGridRow;
                }

                if (_dataSource != null)
                {
                    _grouped = grouped;
                    if (Rows.Count > 0)
                    {
                        // A snapshot of the old rows, so the new rows with the same names can take
                        // over their collapsed and hidden state.
                        existingRows = GetExistingRows();
                    }
                    // Commits a pending edit while its row still exists; the rows are disposed
                    // next.
                    EndEditOutside();
                    DisposeRows();

                    if (grouped)
                    {
                        AddRowsGrouped(existingRows);
                    }
                    else
                    {
                        AddRowsAlphabeticaly(existingRows);
                    }

                }
                // Runs even without a data source, hooking each row now in the grid.
                SetEventHandlersForRows();

                if (existingRows.Count > 0)
                {
                    SetSelectedRow(sameRow);
                }

                // The old index is restored only when it still names a visible row after the
                // rebind.
                if (curScroll != -1 && curScroll < RowCount && Rows[curScroll].Visible)
                {
                    FirstDisplayedScrollingRowIndex = curScroll;
                }
                // SetRowTops must come before SetViewControls, because control positions are
                // computed from row Tops.
                SetRowTops();
                SetViewControls();
            }
            catch (Exception ex)
            {
                // Any failure is written through Trace and not rethrown, so callers see no
                // exception and the grid may be left partly rebuilt.
                Trace.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}: {1}: {2}", GetType(), "BindData", ex.Message));
            }
        }

        /// <summary>
        /// Assigns each non-hidden row a Top equal to the sum of the heights of the earlier
        /// non-hidden rows. Hidden rows keep their old Top. With heights 22, 25 (hidden) and 30,
        /// the Tops are 0, unchanged and 22. The cast requires every row to be a PropertyGridRow.
        /// </summary>
        private void SetRowTops()
        {
            var top = 0;
            PropertyGridRow row = null;

            for (var i = 0; i < Rows.Count; i++)
            {
                row = (PropertyGridRow)Rows[i];
                if (!row.Hidden)
                {
                    row.Top = top;
                    top = top + row.Height;
                }
            }
        }

        /// <summary>
        /// Removes and disposes the previously hosted controls, then takes each view row's
        /// ViewAttributeControl and sizes it. The width is either LayoutWidth in pixels or
        /// LayoutWidth percent of the value column: 50 with a 200-pixel column gives 100. Negative
        /// widths become 0. All the controls are added in one AddRange.
        /// </summary>
        private void SetViewControls()
        {
            PropertyGridQuarorioViewRow curRow = null;
            BaseQuarorioViewControl control = null;
            int width;

            for (var i = 0; i < _viewControls.Count; i++)
            {
                control = _viewControls[i];
                if (Controls.Contains(control))
                {
                    Controls.Remove(control);
                    control.Dispose();
                    control = null;
                }
            }
            _viewControls.Clear();

            var scroolIndent = VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0;
            var columnWidth = Columns[2].Width;

            for (var i = 0; i < Rows.Count; i++)
            {
                curRow = Rows[i] as PropertyGridQuarorioViewRow;

                if (curRow != null)
                {
                    control = curRow.ViewAttributeControl;
                    var percentWidth = curRow.LayoutWidth / 100.0;
                    width = curRow.IsWidthInPixels ? curRow.LayoutWidth : Convert.ToInt32(percentWidth * columnWidth);
                    if (width < 0) width = 0;

                    PopulateViewControl(ref control, curRow, width, scroolIndent);

                    _viewControls.Add(control);
                }
            }

            Controls.AddRange(_viewControls.ToArray());
        }
        /// <summary>
        /// Repositions the existing controls without recreating them. It uses each control's own
        /// LayoutWidth and IsWidthInPixels and its OwningRow, and does nothing while
        /// WaitWhileLoadingObject is set.
        /// </summary>
        private void ResetViewControls()
        {
            if (!_waitWhileLoadingObject)
            {
                PropertyGridQuarorioViewRow gridRow = null;
                BaseQuarorioViewControl viewControl = null;
                int width;

                int scroolIndent = (VerticalScrollBar.Visible) ? VerticalScrollBar.Width : 0;
                int columnWidth = Columns[2].Width;

                for (int i = 0; i < _viewControls.Count; i++)
                {
                    viewControl = _viewControls[i];
                    gridRow = viewControl.OwningRow;
                    var percentWidth = viewControl.LayoutWidth / 100.0;
                    width = (viewControl.IsWidthInPixels) ? viewControl.LayoutWidth : Convert.ToInt32(percentWidth * columnWidth);
                    if (width < 0) width = 0;

                    PopulateViewControl(ref viewControl, gridRow, width, scroolIndent);
                }
            }
        }

        /// <summary>
        /// Sets the height to the row height minus 3 and right-aligns the control: for a 300-wide
        /// grid, a 100-wide control and a 17-wide scroll bar, Left is 182. The default Top assumes
        /// every row has this row's height. A QuarorioCustomButtonViewControl instead takes its Top
        /// from the visible-row distance plus a margin. It is right-aligned and moved left by
        /// IndentFromRight when that is nonzero. Otherwise it is placed after the icon and name
        /// columns (plus the grid's Left) and IndentFromLeft.
        /// </summary>
        private void PopulateViewControl(ref BaseQuarorioViewControl viewControl, PropertyGridQuarorioViewRow gridRow, int width, int scrollIndent)
        {
            viewControl.Width = width;
            viewControl.Height = gridRow.Height - 3;
            viewControl.Top = gridRow.Top + 2 - (FirstDisplayedScrollingRowIndex * gridRow.Height);
            viewControl.Left = this.Width - viewControl.Width - scrollIndent - 1;
            int distanceFromTop = CalculateDistanceFromTop(gridRow);
            int topMargin = CalculateTopMargin(gridRow);

            if (viewControl is QuarorioCustomButtonViewControl)
            {
                if (viewControl.IndentFromRight != 0)
                {
                    viewControl.Width = width;
                    viewControl.Height = gridRow.Height - 3;
                    viewControl.Top = distanceFromTop + topMargin;
                    viewControl.Left = this.Width - viewControl.Width - viewControl.IndentFromRight - scrollIndent - 1;
                }
                else
                {
                    viewControl.Width = width;
                    viewControl.Height = gridRow.Height - 3;
                    viewControl.Top = distanceFromTop + topMargin;
                    viewControl.Left = (Left + Columns[0].Width + Columns[1].Width) + viewControl.IndentFromLeft;
                }
            }
        }

        /// <summary>
        /// Starts at 2 pixels and becomes 4 when this row is shorter than the first displayed row.
        /// With no displayed row (index -1) the margin stays 2, and an out-of-range index is logged
        /// and also gives 2.
        /// </summary>
        private int CalculateTopMargin(PropertyGridQuarorioViewRow gridRow)
        {
            int topMargin = 2;
            try
            {
                if ((FirstDisplayedScrollingRowIndex >= 0) && (Rows.Count > FirstDisplayedScrollingRowIndex) &&
                    (gridRow.Height < Rows[FirstDisplayedScrollingRowIndex].Height))
                {
                    topMargin += 2;
                }
            }
            catch (ArgumentOutOfRangeException aoore)
            {
                Logging.LogException(aoore);
            }
            
            return topMargin;
        }

        /// <summary>
        /// For a row at or below the first displayed row, adds the heights of visible rows from the
        /// row itself back to, but not including, the first displayed row. With the first displayed
        /// row at 3, the row at 5 and all heights 20, rows 5 and 4 give 40. A row scrolled above
        /// gets -(height + 3), which puts its control above the visible area.
        /// </summary>
        private int CalculateDistanceFromTop(PropertyGridQuarorioViewRow gridRow)
        {
            int distanceFromTop = 0;
            if (gridRow.Index >= FirstDisplayedScrollingRowIndex)
            {
                for (int i = gridRow.Index; i > FirstDisplayedScrollingRowIndex; i--)
                {
                    if (Rows[i].Visible)
                    {
                        distanceFromTop += Rows[i].Height;
                    }
                }
            }
            else
            {
                distanceFromTop = -gridRow.Height - 3;
            }
            return distanceFromTop;
        }

        /// <summary>
        /// On scroll only Top changes; width and Left stay as the last reset left them.
        /// </summary>
        private void ScrollViewControls()
        {
            PropertyGridQuarorioViewRow gridRow = null;
            for (int i = 0; i < _viewControls.Count; i++)
            {
                BaseQuarorioViewControl viewControl = _viewControls[i];
                gridRow = viewControl.OwningRow;
                var distanceFromTop = CalculateDistanceFromTop(gridRow);
                int topMargin = CalculateTopMargin(gridRow);
                viewControl.Top = distanceFromTop + topMargin;
            }
        }

        /// <summary>
        /// Black text on every row. Rows with an odd RowIndex get AlternatingRowBackColor and even
        /// ones white. Selection colors equal the back colors, so selected rows look unselected.
        /// RowIndex restarts at 0 in each group and each child list, so every stripe run starts
        /// white.
        /// </summary>
        private void SetCellStyle(PropertyGridRow row)
        {
            if (row != null)
            {
                row.DefaultCellStyle.ForeColor = Color.Black;
                row.DefaultCellStyle.SelectionForeColor = Color.Black;

                if ((row.RowIndex % 2) != 0)
                {
                    row.DefaultCellStyle.BackColor = _alternatingRowBackColor;
                    row.DefaultCellStyle.SelectionBackColor = _alternatingRowBackColor;
                }
                else
                {
                    row.DefaultCellStyle.BackColor = Color.White;
                    row.DefaultCellStyle.SelectionBackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Selects the first row with the same runtime type, name and category as the given row and
        /// makes it current. A null row or no match leaves the selection unchanged.
        /// </summary>
        private void SetSelectedRow(PropertyGridRow row)
        {
            if (row != null)
            {
                foreach (PropertyGridRow currentRow in Rows)
                {
                    if (currentRow.GetType() == row.GetType() &&
                        PropertyGridDataSourceManager.GetRowName(row) == PropertyGridDataSourceManager.GetRowName(currentRow) &&
                        PropertyGridDataSourceManager.GetRowCategoryName(row) == PropertyGridDataSourceManager.GetRowCategoryName(currentRow))
                    {
                        currentRow.Selected = true;
                        SetCurrentCell(currentRow);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the complex row's children directly after it in their list order, depth first,
        /// numbering RowIndex from 0 within each child list for striping. Each child takes its
        /// hidden and collapsed state from an old row with the same name. The children's Hidden
        /// flag is not reset here, so a child with no match keeps its current value.
        /// </summary>
        private void AddComplexPropertyRows(PropertyGridRow row, List<PropertyGridRow> existingRows)
        {
            if (row.PropCompTypeGroup != null)
            {
                SetMatchingPropertiesForValueRows(row, existingRows);

                var index = 0;
                foreach (var complexRow in row.PropCompTypeGroup.Rows)
                {
                    complexRow.RowIndex = index;
                    index++;
                    if (_doubleRowColor)
                    {
                        SetCellStyle(complexRow);
                    }
                    Rows.Add(complexRow);
                    SetMatchingPropertiesForValueRows(complexRow, existingRows);
                    if (complexRow.PropCompTypeGroup != null)
                    {
                        AddComplexPropertyRows(complexRow, existingRows);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each group row, then its members, each member followed by its complex descendants.
        /// Members are first set to shown, so only a member that matches an old hidden row starts
        /// hidden. Group rows take their Collapsed flag from the old group of the same name.
        /// </summary>
        private void AddRowsGrouped(List<PropertyGridRow> existingRows)
        {
            foreach (var group in _dataSource.AttributeGroup)
            {
                SetMatchingRowProperties(group.GroupRow, existingRows);
                Rows.Add(group.GroupRow);
                var index = 0;
                foreach (var row in group.Rows)
                {
                    row.Hidden = false;
                    SetMatchingRowProperties(row, existingRows);
                    row.RowIndex = index;
                    if (_doubleRowColor)
                    {
                        SetCellStyle(row);
                    }
                    Rows.Add(row);
                    index++;
                    row.Selected = false;
                    AddComplexPropertyRows(row, existingRows);
                }
            }
        }

        /// <summary>
        /// Flattens the members of all groups and sorts them by name. Group rows are not added in
        /// this mode. Complex descendants still follow their parent row.
        /// </summary>
        private void AddRowsAlphabeticaly(List<PropertyGridRow> existingRows)
        {
            var rows = new List<PropertyGridRow>();
            foreach (var group in _dataSource.AttributeGroup)
            {
                foreach (var row in group.Rows)
                {
                    rows.Add(row);
                }
            }

            rows.Sort(PropertyEditorRowComparison);

            var index = 0;

            foreach (var row in rows)
            {
                row.Hidden = false;
                SetMatchingRowProperties(row, existingRows);
                row.RowIndex = index;
                if (_doubleRowColor)
                {
                    SetCellStyle(row);
                }
                Rows.Add(row);
                index++;
                row.Selected = false;
                AddComplexPropertyRows(row, existingRows);
            }
        }

        /// <summary>
        /// Hooks each row's value-change event, and each view row's ViewControlChanged, to the
        /// handlers that re-raise them as this grid's events.
        /// </summary>
        private void SetEventHandlersForRows()
        {
            for (var i = 0; i < Rows.Count; i++)
            {
                var row = (PropertyGridRow)Rows[i];
                row.OnPropertyValueChanged += row_OnPropertyValueChanged;
                var viewRow = row as PropertyGridQuarorioViewRow;
                if (viewRow != null)
                {
                    viewRow.ViewControlChanged += ViewRow_ViewControlChanged;
                }
            }
        }

        /// <summary>
        /// Clears the pending-edit flag after raising the event, even with no subscribers, because
        /// a reported change ends the edit.
        /// </summary>
        private void FirePropertyValueChangedEvent(string propertyName, object newValue, object oldValue)
        {
            if (OnPropertyValueChanged != null)
            {
                OnPropertyValueChanged(this, new PropertyValueChangedEventArgs(propertyName, newValue, oldValue));
            }
            _valueChanging = false;
        }
        /// <summary>
        /// Also clears the pending-edit flag, so entering a row ends the pending state.
        /// </summary>
        private void FireSelectedRowChanged(int rowIndex)
        {
            if (SelectedRowChanged != null)
            {
                SelectedRowChanged(this, new SelectedRowChangedEventArgs(rowIndex));
            }
            _valueChanging = false;
        }

        #endregion

        #region Internal methods
        /// <summary>
        /// Does nothing when there are no old rows. A group row copies its Collapsed flag, and any
        /// other row copies Hidden and the child group's Collapsed flag.
        /// </summary>
        public static void SetMatchingRowProperties(PropertyGridRow newRow, List<PropertyGridRow> existingRows)
        {
            if (existingRows.Count > 0)
            {
                var newGroupRow = newRow as PropertyGridGroupRow;
                if (newGroupRow != null)
                {
                    SetMatchingPropertiesForGroupRow(newGroupRow, existingRows);
                    return;
                }

                SetMatchingPropertiesForValueRows(newRow, existingRows);
            }
        }

        /// <summary>
        /// The first old group row with the same name decides the new group's Collapsed flag. A
        /// group with no match keeps its own flag.
        /// </summary>
        public static void SetMatchingPropertiesForGroupRow(PropertyGridGroupRow newGroupRow, List<PropertyGridRow> existingRows)
        {
            for (var i = 0; i < existingRows.Count; i++)
            {
                PropertyGridGroupRow currentGroupRow = existingRows[i] as PropertyGridGroupRow;
                if (currentGroupRow != null &&
                    PropertyGridDataSourceManager.GetRowName(newGroupRow) == PropertyGridDataSourceManager.GetRowName(currentGroupRow))
                {
                    newGroupRow.Collapsed = currentGroupRow.Collapsed;
                    return;
                }
            }
        }

        /// <summary>
        /// Takes the first old non-group row with the same name, regardless of its group. It copies
        /// Hidden, and copies the child group's Collapsed flag only when both rows have a child
        /// group. With no match, nothing changes.
        /// </summary>
        public static void SetMatchingPropertiesForValueRows(PropertyGridRow newRow, List<PropertyGridRow> existingRows)
        {
            foreach (var currentRow in existingRows)
            {
                if (!(currentRow is PropertyGridGroupRow) &&
                    PropertyGridDataSourceManager.GetRowName(newRow) == PropertyGridDataSourceManager.GetRowName(currentRow))
                {
                    newRow.Hidden = currentRow.Hidden;
                    if ((newRow.PropCompTypeGroup == null) || (currentRow.PropCompTypeGroup == null))
                    {
                        break;
                    }
                    newRow.PropCompTypeGroup.Collapsed = currentRow.PropCompTypeGroup.Collapsed;
                    return;
                }
            }
        }

        /// <summary>
        /// Snapshot of the current rows in grid order. The same row object is listed only once.
        /// </summary>
        private List<PropertyGridRow> GetExistingRows()
        {
            var existingRows = new List<PropertyGridRow>();
            foreach (PropertyGridRow row in Rows)
            {
                if (!existingRows.Contains(row))
                {
                    existingRows.Add(row);
                }
            }
            return existingRows;
        }

        /// <summary>
        /// SetCurrentCellAddressCore is called with the anchor set, no validation of the cell being
        /// left and no mouse click. This moves the current cell without validation events and picks
        /// the column from the row's type.
        /// </summary>
        public void SetCurrentCell(PropertyGridRow row)
        {
            if (row != null)
            {
                var fileFolderRow = row as PropertyGridFileFolderRow;
                var saveFileFolderRow = row as PropertyGridSaveFileFolderRow;
                var defaultRow = row as PropertyGridDefaultRow;
                var emailContact = row as PropertyGridEmailAddContactRow;
                var selectDaysRow = row as PropertyGridSelectDaysRow;

                if ((fileFolderRow == null) && (defaultRow == null) && (emailContact == null) && selectDaysRow == null)
                {
                    SetCurrentCellAddressCore(2, row.Index, true, false, false);
                }
                else
                {
                    SetCurrentCellAddressCore(1, row.Index, true, false, false);
                }

                if ((saveFileFolderRow == null) && (defaultRow == null))
                {
                    SetCurrentCellAddressCore(2, row.Index, true, false, false);
                }
                else
                {
                    SetCurrentCellAddressCore(1, row.Index, true, false, false);
                }
            }
        }

        /// <summary>
        /// Turns every comma into a dot and parses with en-US formatting, so "1,5" and "1.5" both
        /// give 1.5 for float, decimal and double cells. Other target types are left to the default
        /// parsing. A PrinterIPAddress is built from the text after the comma replacement and is
        /// always marked as parsed.
        /// </summary>
        private void PropertyEditorGridView_CellParsing(
            object sender, DataGridViewCellParsingEventArgs e)
        {
            var strValue = e.Value as string;
            if (strValue != null)
            {
                strValue = strValue.Replace(",", ".");
                var culture = new CultureInfo("en-US");
                if (e.DesiredType == typeof(float))
                {
                    float result = 0;
                    // Text that does not parse is left to the default parsing, which rejects it.
                    if (float.TryParse(strValue, NumberStyles.Number, culture.NumberFormat, out result))
                    {
                        e.Value = result;
                        e.ParsingApplied = true;
                    }
                }
                else if (e.DesiredType == typeof(decimal))
                {
                    decimal result = 0;
                    if (decimal.TryParse(strValue, NumberStyles.Number, culture.NumberFormat, out result))
                    {
                        e.Value = result;
                        e.ParsingApplied = true;
                    }
                }

                else if (e.DesiredType == typeof(double))
                {
                    double result = 0;
                    if (double.TryParse(strValue, NumberStyles.Number, culture.NumberFormat, out result))
                    {
                        e.Value = result;
                        e.ParsingApplied = true;
                    }
                }
                else if (e.DesiredType == typeof (int))
                {
                    int result = 0;
                    // NumberStyles.Number accepts a decimal point, but int.TryParse fails on a
                    // nonzero fraction, so "2.5" is rejected.
                    if (int.TryParse(strValue, NumberStyles.Number, culture.NumberFormat, out result))
                    {
                        e.Value = result;
                        e.ParsingApplied = true;
                    }
                }
                else if (e.DesiredType == typeof (PrinterIPAddress))
                {
                    e.Value = new PrinterIPAddress(strValue);
                    e.ParsingApplied = true;
                }
            }
        }

        /// <summary>
        /// Commits only when a cell is in edit mode and a change is pending. EndEdit runs under
        /// EditOnKeystrokeOrF2, and EditOnEnter is restored afterwards. On every path the
        /// pending-edit flag ends false.
        /// </summary>
        public void EndEditOutside()
        {
            if (IsCurrentCellInEditMode && _valueChanging)
            {
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                EndEdit();
                _valueChanging = true;
                EditMode = DataGridViewEditMode.EditOnEnter;
            }
            _valueChanging = false;
        }

        #endregion

        /// <summary>
        /// After a mouse-down in the value column, opens the current editor's own UI. A clicked
        /// editor sign browses for a file or folder, runs the e-mail contact button or the custom
        /// editor's browse. Non-check-box booleans drop down. Lists drop down when they are not
        /// editable or when their sign is clicked. Each action needs the editing control to have
        /// focus, and an InvalidCastException is swallowed so the click does nothing.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        private void EnterEditingControl(
            PropertyGridRow row, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                var fileFolderRow = row as PropertyGridFileFolderRow;
                var booleanRow = row as PropertyGridBooleanRow;
                var listRow = row as PropertyGridListRow;
                var customEditorRow = row as PropertyGridCustomEditorRow;
                var emailContact = row as PropertyGridEmailAddContactRow;

                if (_showEditorSign && fileFolderRow != null &&
                    EditingControl is FileFolderControl &&
                    row.IsEditorSignClicked(e))
                {
                    if (EditingControl.Focused)
                    {
                        ((FileFolderControl)EditingControl).ClickBrowse();
                    }
                }
                else if (_showEditorSign && emailContact != null &&
                    EditingControl is EmailAddContactControl &&
                    row.IsEditorSignClicked(e))
                {
                    if (EditingControl.Focused)
                    {
                        ((EmailAddContactControl)EditingControl).BtnClick();
                    }
                }
                else if (booleanRow != null &&
                    booleanRow.QuestionType != PropertyEditorConstants.BoolDisplayType.CheckBox &&
                    EditingControl is BooleanEditingControl)
                {
                    if (EditingControl.Focused)
                    {
                        ((BooleanEditingControl)EditingControl).DroppedDown = true;
                    }
                }
                else if (listRow != null && EditingControl is ComboBoxEditingControl)
                {
                    if ((!listRow.EditableLists || (_showEditorSign && row.IsEditorSignClicked(e))) && EditingControl.Focused)
                    {
                        ((ComboBoxEditingControl)EditingControl).DroppedDown = true;
                    }
                }
                else if (_showEditorSign && customEditorRow != null && EditingControl is ButtonEditingControl)
                {
                    {
                        if (row.IsEditorSignClicked(e) && EditingControl.Focused)
                        {
                            ((ButtonEditControl)EditingControl).ClickBrowse();
                        }
                    }
                }
            }
            catch (InvalidCastException)
            {
                
            }
        }

        /// <summary>
        /// Re-raised from the ViewControlChanged event of any view row hooked in
        /// SetEventHandlersForRows, with this grid as the sender.
        /// </summary>
        public event EventHandler<ViewControChangedlEventArgs> ViewControlChanged;

        /// <summary>
        /// The grid's layout may have changed while it did not have focus, so the view controls are
        /// re-placed on entry.
        /// </summary>
        private void PropertyEditorGridView_Enter(object sender, EventArgs e)
        {
            ResetViewControls();
        }

        /// <summary>
        /// For each e-mail contact row in the given category, copies the Contact's To, Cc or Bcc,
        /// chosen by the row's display name, into both the row's value and the bound property. Rows
        /// with other display names are skipped.
        /// </summary>
        public void ChangeRowValue(string category, Contact newValue, object oldValue)
        {
            for (var i = 0; i < Rows.Count; i++)
            {
                var row = Rows[i] as PropertyGridEmailAddContactRow;
                if(row != null && row.Descriptor.Category == category)
                {
                    switch (row.Descriptor.DisplayName)
                    {
                        case "To":
                            row.Value = newValue.To;
                            row.SetPropertyValue(newValue.To);
                            break;
                        case "Cc":
                            row.Value = newValue.Cc;
                            row.SetPropertyValue(newValue.Cc);
                            break;
                        case "Bcc":
                            row.Value = newValue.Bcc;
                            row.SetPropertyValue(newValue.Bcc);
                            break;
                    }
                }
            }
        }

        private void row_OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            FirePropertyValueChangedEvent(e.PropertyName, e.NewValue, e.OldValue);
        }

        /// <summary>
        /// Locks resizing of the name and value columns while the current row is a
        /// PropertyGridQuarorioEditorRow and unlocks it otherwise. The checks keep the properties
        /// from being reassigned when they already hold the right state.
        /// </summary>
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (CurrentRow is PropertyGridQuarorioEditorRow)
            {
                if (Columns[1].Resizable == DataGridViewTriState.True)
                {
                    Columns[2].Resizable = Columns[1].Resizable = DataGridViewTriState.False;
                }
            }
            else
            {
                if (Columns[1].Resizable != DataGridViewTriState.True)
                {
                    Columns[2].Resizable = Columns[1].Resizable = DataGridViewTriState.True;
                }
            }
        }

        /// <summary>
        /// Mono's grid ends the edit under way when its form first makes its binding context,
        /// which a list editor's data source asks for; so the context is made before any edit.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _ = BindingContext;
        }

        /// <summary>
        /// Mono's grid leaves the focus on itself; the editing control takes it as under .NET.
        /// </summary>
        public override bool BeginEdit(bool selectAll)
        {
            bool began = base.BeginEdit(selectAll);
            if (began && EditingControl != null)
            {
                EditingControl.Focus();
            }
            return began;
        }

        /// <summary>
        /// Mono's grid neither keeps the dirty state nor raises CurrentCellDirtyStateChanged, so
        /// the change under way is noted here; Enter then commits it as under .NET.
        /// </summary>
        public override void NotifyCurrentCellDirty(bool dirty)
        {
            if (dirty)
            {
                _valueChanging = true;
            }
            base.NotifyCurrentCellDirty(dirty);
        }

        /// <summary>
        /// Cancels editing for check-box booleans, which OnCellMouseDown toggles directly. It also
        /// cancels for rows not displayed, group rows, read-only rows, rows with complex children
        /// whose type does not derive directly from ValueType, and select-days rows. For cancelled
        /// cells the base handler, and so the CellBeginEdit event, is skipped.
        /// </summary>
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            var booleanRow = Rows[e.RowIndex] as PropertyGridBooleanRow;
            var selectDaysRow = Rows[e.RowIndex] as PropertyGridSelectDaysRow;
            var row = (PropertyGridRow)Rows[e.RowIndex];
            if (booleanRow != null && booleanRow.QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox)
            {
                e.Cancel = true;
            }
            else if (!row.Displayed || (row is PropertyGridGroupRow) || row.IsReadOnly ||
                (row.Descriptor.PropertyType.BaseType != typeof(ValueType) && (row.PropCompTypeGroup != null)))
            {
                e.Cancel = true;
            }
            else if (selectDaysRow != null)
            {
                e.Cancel = true;
            }
            else
            {
                base.OnCellBeginEdit(e);
            }
        }

        /// <summary>
        /// When the last mouse-down was in the value column of a PropertyGridDefaultRow, the wheel
        /// steps that row's number instead of scrolling: a positive Delta steps up and a negative
        /// one down. A stored index that no longer exists after a rebind throws, is caught and
        /// leaves the row null, so the grid scrolls.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            PropertyGridRow row = null;
            try
            {
                if (Rows.Count > 0)
                {
                    row = (PropertyGridRow)Rows[_rowIndex];
                }
            }
            catch (Exception)
            {
            }
            
            bool scrollForNumericValueRow = false;
            if (row != null)
            {
                var defaultRow = row as PropertyGridDefaultRow;
                if (defaultRow != null && _columnIndex == 2)
                {
                    scrollForNumericValueRow = true;
                    var numericArrow = PropertyGridRow.NumericArrowType.None;
                    if (defaultRow != null)
                    {
                        if (e.Delta > 0)
                        {
                            numericArrow = PropertyGridRow.NumericArrowType.UpArrow;
                        }
                        if (e.Delta < 0)
                        {
                            numericArrow = PropertyGridRow.NumericArrowType.DownArros;
                        }
                        SetNumericValue(row, numericArrow);
                    }
                }
            }
            if (row == null || !scrollForNumericValueRow)
            {
                base.OnMouseWheel(e);
            }
        }

        #region Mouse EventHandlers
        /// <summary>
        /// Handles the clicks on a row, in order, and stops at the first that applies. A default
        /// button resets the value, the inactive-property check box toggles, and a numeric arrow
        /// steps the value. Otherwise a plain row enters its editor when nothing is pending and
        /// commits first when the click leaves the edited cell. A group or complex row commits any
        /// pending change. A check box bound to another boolean property is flipped and reported.
        /// </summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            var endedEdit = false;
            _rowIndex = e.RowIndex;
            _columnIndex = e.ColumnIndex;

            var row = (PropertyGridRow)Rows[e.RowIndex];
            var groupRow = row as PropertyGridGroupRow;
            var booleanRow = row as PropertyGridBooleanRow;

            if (row != null && row.IsDefaultButtonClicked(e.RowIndex, e.ColumnIndex, e.Location))
            {
                SetPropertyDefaultValue(row, groupRow);
                return;
            }
            if (row != null && row.IsCheckBoxInactivePropertyHit(e.RowIndex, e.ColumnIndex, e.Location))
            {
                row.CheckBoxInactivePropertyChecked = !row.CheckBoxInactivePropertyChecked;
                // The value cell is editable only while the inactive-property check box is
                // checked.
                row.Cells[2].ReadOnly = !row.CheckBoxInactivePropertyChecked;
                row.SetCheckBoxInactivePropertyCheckedValue(row.CheckBoxInactivePropertyChecked);
                InvalidateRow(row.Index);
                return;
            }
            var numericSignClicked = row.IsNumericUpDownButtonClicked(e);
            if (numericSignClicked != PropertyGridRow.NumericArrowType.None)
            {
                SetNumericValue(row, numericSignClicked);
                return;
            }
            if (row != null)
            {
                if (!(row.IsDefaultButtonClicked(e.RowIndex, e.ColumnIndex, e.Location)))
                {
                    if (groupRow == null && row.PropCompTypeGroup == null)
                    {
                        if (!_valueChanging && !IsCurrentCellDirty)
                        {
                            if (e.ColumnIndex == 2 && EditingControl != null)
                            {
                                EnterEditingControl(row, e);
                            }

                            // Called directly so SelectedRowChanged fires on each click, including
                            // a click on the row that is already current.
                            OnRowEnter(new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex));

                            if (row.CheckBoxAttribute == null &&
                                booleanRow != null && booleanRow.QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox &&
                                booleanRow.IsCheckBoxIconHit(e, false, true))
                            {
                                // A check-box boolean without a bound check-box attribute is
                                // flipped on the click itself, since OnCellBeginEdit cancels
                                // editing for it.
                                booleanRow.Value = !Convert.ToBoolean(booleanRow.Value, CultureInfo.InvariantCulture);
                            }
                            base.OnCellMouseDown(e);
                            endedEdit = true;
                        }
                        else if ((SelectedRows.Count > 0 && SelectedRows[0].Index != e.RowIndex) || e.ColumnIndex != 2)
                        {
                            EndEditOutside();
                            base.OnCellMouseDown(e);
                            endedEdit = true;
                        }
                    }
                    else
                    {
                        if (_valueChanging || IsCurrentCellDirty)
                        {
                            EndEditOutside();
                        }
                        base.OnCellMouseDown(e);
                        endedEdit = true;
                    }
                    if ((row.CheckBoxAttribute != null) && row.IsCheckBoxIconHit(e, true, true))
                    {
                        var oldBoolValue = false;
                        var newBoolValue = false;

                        // A status other than True or False changes nothing, yet the event is
                        // still raised with false for both the old and the new value.
                        var refStatus = row.GetReferencedBoolPropertyStatus(row.CheckBoxAttribute.BoundPropertyName);
                        if (refStatus == PropertyEditorConstants.ReferencedBoolPropertyStatus.True)
                        {
                            oldBoolValue = true;
                            row.SetReferencedBoolPropertyValue(row.CheckBoxAttribute.BoundPropertyName, false);
                            newBoolValue = false;
                        }
                        else if (refStatus == PropertyEditorConstants.ReferencedBoolPropertyStatus.False)
                        {
                            oldBoolValue = false;
                            row.SetReferencedBoolPropertyValue(row.CheckBoxAttribute.BoundPropertyName, true);
                            newBoolValue = true;
                        }
                        FirePropertyValueChangedEvent(row.CheckBoxAttribute.BoundPropertyName, newBoolValue, oldBoolValue);
                        if (!endedEdit)
                        {
                            base.OnCellMouseDown(e);
                        }
                    }
                    // A click on another row, or outside the value column, abandons the pending
                    // state.
                    if ((SelectedRows.Count > 0 && SelectedRows[0].Index != e.RowIndex) || e.ColumnIndex != 2)
                    {
                        _valueChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the default only when the row does not already report its default as selected.
        /// </summary>
        private void SetDefaultRowValue(PropertyGridRow row)
        {
            if (!row.IsDefaultValueSelected())
            {
                row.SetPropertyValue(row.DefaultValue);
            }
        }

        /// <summary>
        /// A group row's button resets every row in that group's RowsWithDefaultValue; any other
        /// row resets itself. List rows go through the check that the default is one of their
        /// items.
        /// </summary>
        private void SetPropertyDefaultValue(PropertyGridRow row, PropertyGridGroupRow groupRow)
        {
            if (groupRow != null)
            {
                string groupName;

                groupName = (groupRow.Cells.Count > 2) ? groupRow.Cells[1].Value.ToString() : string.Empty;

                PropertyAttributeGroup propertyGroup;
                if (_dataSource.TryGetGroup(groupName, out propertyGroup))
                {
                    if(propertyGroup != null)
                    {
                        foreach (var editorRow in propertyGroup.RowsWithDefaultValue)
                        {
                            var listRow = editorRow as PropertyGridListRow;
                            if (listRow != null)
                            {
                                SetDefaultValueForComboBox(editorRow, listRow);
                                continue;
                            }
                            SetDefaultRowValue(editorRow);
                        }
                    }
                }
            }
            else
            {
                var listRow = row as PropertyGridListRow;
                if (listRow != null)
                {
                    SetDefaultValueForComboBox(row, listRow);
                    return;
                }
                SetDefaultRowValue(row);
            }
        }

        /// <summary>
        /// Applies the default only if a combo item's trimmed text equals DefaultValue. Otherwise a
        /// message box names the property from its name cell. Rows without an edit control are left
        /// unchanged. DefaultValue is cast to string, so a default of another type throws.
        /// </summary>
        private void SetDefaultValueForComboBox(PropertyGridRow row, PropertyGridListRow listRow)
        {
            if (listRow.EditControl != null)
            {
                var listItems = ((ComboBoxEditControl)listRow.EditControl).List.Items.Count;
                var found = false;
                for (var j = 0; j < listItems; j++)
                {
                    var item = ((PropertyEditorListItem)((ComboBoxEditControl)listRow.EditControl).List.Items[j]).Text;
                    if (item != null && item.Trim() == (string)row.DefaultValue)
                    {
                        found = true;
                        SetDefaultRowValue(row);
                        break;
                    }
                }

                if (!found)
                {
                    MessageBox.Show(string.Format(Resources.messageMissingComboBoxDefaulValue, row.Cells[1].Value),
                        Resources.messageMissingComboBoxDefaulValueTitle,
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// The up arrow adds one step and any other arrow subtracts one. A double row steps by
        /// IncrementStep, or 0.1 without one, and rounds to that step's decimals: 1.2 down by
        /// "0.25" gives 0.95. An int row steps by IncrementStep or 1. A result outside the row's
        /// limits is dropped, and other value types are ignored.
        /// </summary>
        private void SetNumericValue(PropertyGridRow row, PropertyGridRow.NumericArrowType numeric)
        {
            var rowValueType = row.ValueType;
            var valueFronString = numeric == PropertyGridRow.NumericArrowType.UpArrow ? 1 : -1;

            if (rowValueType == typeof(double))
            {
                var incrementStep = 0.1;
                if (!string.IsNullOrEmpty(row.IncrementStep))
                {
                    double.TryParse(row.IncrementStep, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out incrementStep);
                }
                if (row.Value is double)
                {
                    var currValue = (double)row.Value; ;
                    currValue = currValue + valueFronString * incrementStep;
                    if (!row.IsMinMaxViolated(currValue))
                    {
                        // Rounding removes binary drift: 1.2 + 0.1 would otherwise be stored as
                        // 1.3000000000000003.
                        currValue = Math.Round(currValue, GetDecimals(row.IncrementStep));
                        row.SetPropertyValue(currValue);
                        row.Value = currValue;
                        row.Cells[2].Value = currValue;
                    }
                }
            }
            else if (rowValueType == typeof(int))
            {
                var incrementStep = 1;
                if (!string.IsNullOrEmpty(row.IncrementStep))
                {
                    int.TryParse(row.IncrementStep, out incrementStep);
                }
                if (row.Value is int)
                {
                    var currValue = (int)row.Value;
                    currValue = currValue + valueFronString * incrementStep; ;
                    if (!row.IsMinMaxViolated(currValue))
                    {
                        row.SetPropertyValue(currValue);
                        row.Value = currValue;
                        row.Cells[2].Value = currValue;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the digits after a dot or comma in the step text: "0.25" gives 2 and "0,5" gives
        /// 1. Null, text without a separator such as "1", and text ending in a separator such as
        /// "5." all give 2.
        /// </summary>
        private static int GetDecimals(string incrementStep)
        {
            var decimals = 2;
            if (incrementStep == null)
            {
                return decimals;
            }
            var separators = new[] { "." };
            if (incrementStep.Contains("."))
            {
                separators[0] = ".";
            }
            else if (incrementStep.Contains(","))
            {
                separators[0] = ",";
            }
            var parts = incrementStep.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2)
            {
                decimals = parts[1].Length;
            }
            return decimals;
        }

        /// <summary>
        /// A double-click on a default button does nothing more, so the reset from the mouse-down
        /// is not followed by a toggle or by the base handling.
        /// </summary>
        protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            var row = e.RowIndex >= 0 ? (PropertyGridRow)Rows[e.RowIndex] : null;
            if (row != null && row.IsDefaultButtonClicked(e.RowIndex, e.ColumnIndex, e.Location))
            {
                return;
            }
            ChangeRowCollapseState(e.RowIndex, e.ColumnIndex);
            base.OnCellMouseDoubleClick(e);
        }

        /// <summary>
        /// A click on the icon of a group row or of a complex row toggles it. Otherwise a click on
        /// the default button of a row that has a default value writes that value. Clicking away
        /// from the selected row or the value column clears the pending-edit flag.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            var row = (PropertyGridRow)Rows[e.RowIndex];
            var groupRow = row as PropertyGridGroupRow;
            if ((groupRow != null || row.PropCompTypeGroup != null) && row.IsIconHit(e))
            {
                if (groupRow != null)
                {
                    ToggleGroupCollapse(groupRow);
                }
                else
                {
                    ToggleComplexRowsCollapse(row);
                }
            }
            else
            {
                if (row.DefaultValue != null && row.IsDefaultButtonClicked(e.RowIndex, e.ColumnIndex, e.Location))
                {
                    row.SetPropertyValue(row.DefaultValue);
                }
            }

            if ((SelectedRows.Count > 0 && SelectedRows[0].Index != e.RowIndex) || e.ColumnIndex != 2)
            {
                _valueChanging = false;
            }
        }

        #endregion

        #region Key EventHandlers
        /// <summary>
        /// Tab and Shift+Tab move to the next or previous editable value cell and are consumed.
        /// Return commits the pending edit and is consumed. Arrow keys are consumed after a commit
        /// when the current cell is in the icon or name column, and go to the base otherwise. All
        /// other keys go to the base.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var isHandled = true;

            if (keyData == Keys.Tab)
            {
                SetNewSelectedCell(TabDirection.Down);
                isHandled = false;
            }
            else if (keyData == (Keys.Shift | Keys.Tab))
            {
                SetNewSelectedCell(TabDirection.Up);
                isHandled = false;
            }

            switch (keyData)
            {
                case Keys.Return:
                    EndEditOutside();
                    return true;
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    {
                        if (CurrentCell != null && CurrentCell.ColumnIndex < 2)
                        {
                            EndEditOutside();
                            return true;
                        }
                    }
                    break;

            }
            
            if (isHandled)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            return true;
        }

        /// <summary>
        /// Moves the current cell one column right on the same row. If that cell is then in edit
        /// mode, the character is sent again with SendKeys so it reaches the editor. The base is
        /// not called, so the KeyPress event is not raised. From the value column nothing moves.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (CurrentCell != null)
            {
                var rowIndex = CurrentCell.RowIndex;
                var columnIndex = CurrentCell.ColumnIndex + 1;
                if (columnIndex < Columns.Count)
                {
                    CurrentCell = this[columnIndex, rowIndex];
                    if (CurrentCell.IsInEditMode)
                    {
                        e.Handled = true;
                        SendKeys.SendWait(e.KeyChar.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection in the name column, using column 1 for the value column too, and
        /// skips invisible rows. The current cell changes only when an invisible row was skipped.
        /// Return reselects the cell when it is visible and makes it current.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (CurrentCell != null)
            {
                int rowIndex = CurrentCell.RowIndex;
                int columnIndex = CurrentCell.ColumnIndex;
                if (columnIndex == 2)
                {
                    columnIndex--;
                }
                if ((e.KeyCode == Keys.Left || e.KeyData == Keys.Up) && rowIndex > 0)
                {
                    this[columnIndex, rowIndex].Selected = false;
                    rowIndex -= 1;
                    if (this[columnIndex, rowIndex].Visible)
                    {
                        this[columnIndex, rowIndex].Selected = true;
                    }
                    else
                    {
                        rowIndex--;
                        for (; rowIndex != -1; rowIndex--)
                        {
                            if (this[columnIndex, rowIndex].Visible)
                            {
                                this[columnIndex, rowIndex].Selected = true;
                                CurrentCell = this[columnIndex, rowIndex];
                                return;
                            }
                        }
                    }
                }
                else if ((e.KeyData == Keys.Right || e.KeyData == Keys.Down) && rowIndex < Rows.Count - 1)
                {
                    this[columnIndex, rowIndex].Selected = false;
                    rowIndex += 1;
                    if (this[columnIndex, rowIndex].Visible)
                    {
                        this[columnIndex, rowIndex].Selected = true;
                    }
                    else
                    {
                        rowIndex++;
                        for (; rowIndex != Rows.Count; rowIndex++)
                        {
                            if (this[columnIndex, rowIndex].Visible)
                            {
                                this[columnIndex, rowIndex].Selected = true;
                                CurrentCell = this[columnIndex, rowIndex];
                                return;
                            }
                        }
                    }
                }
                else if (e.KeyData == Keys.Return)
                {
                    if (this[columnIndex, rowIndex].Visible)
                    {
                        this[columnIndex, rowIndex].Selected = true;
                    }
                    CurrentCell = this[columnIndex, rowIndex];
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises SelectedRowChanged before the base handling, which also clears the pending-edit
        /// flag.
        /// </summary>
        protected override void OnRowEnter(DataGridViewCellEventArgs e)
        {
            FireSelectedRowChanged(e.RowIndex);
            base.OnRowEnter(e);
        }

        #region Events
        /// <summary>
        /// Row heights and widths are not changed by scrolling, so only the Tops are recomputed.
        /// </summary>
        private void PropertyEditorGridView_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollViewControls();
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            ResetViewControls();
        }

        private void PropertyEditorGridView_Resize(object sender, EventArgs e)
        {
            ResetViewControls();
        }

        /// <summary>
        /// Only the value column's width affects the controls' width and Left. Refresh then redraws
        /// each control at its new size.
        /// </summary>
        private void PropertyEditorGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Index == 2)
            {
                ResetViewControls();
                for (var i = 0; i < _viewControls.Count; i++)
                {
                    _viewControls[i].Refresh();
                }
            }
        }

        private void ViewRow_ViewControlChanged(object sender, ViewControChangedlEventArgs e)
        {
            if (ViewControlChanged != null)
            {
                ViewControlChanged(this, e);
            }
        }
        #endregion

        #region NewSelected
        /// <summary>
        /// Starts at the next or previous row and wraps around: with 5 rows, Down from row 4 goes
        /// to row 0. It skips group rows and rows whose value cell is invisible or read-only, and
        /// checks at most Rows.Count candidates. It commits the edit first, and stays put when an
        /// int cell's edited text does not parse.
        /// </summary>
        private void SetNewSelectedCell(TabDirection direction)
        {
            if (CurrentCell == null || Rows == null) return;

            int newRowIndex;
            if (direction == TabDirection.Down)
            {
                newRowIndex = CurrentCell.RowIndex + 1;
            }
            else
            {
                newRowIndex = CurrentCell.RowIndex - 1;
            }

            for (var loopCount = 0; loopCount != Rows.Count; loopCount++)
            {
                if (direction == TabDirection.Down)
                {
                    if (newRowIndex == RowCount)
                        newRowIndex = 0;
                }
                else if (newRowIndex < 0)
                    newRowIndex = RowCount - 1;

                if (Rows[newRowIndex] is PropertyGridGroupRow || !Rows[newRowIndex].Cells[2].Visible || Rows[newRowIndex].Cells[2].ReadOnly)
                {
                    if (direction == TabDirection.Down)
                        newRowIndex++;
                    else
                        newRowIndex--;
                }
                else
                {
                    CheckEditingControl();
                    if (CurrentCell.ValueType == typeof(int))
                    {
                        int result;
                        if (!int.TryParse(CurrentCell.EditedFormattedValue.ToString(), out result))
                        {
                            break;
                        }
                        CurrentCell = Rows[newRowIndex].Cells[2];
                        return;
                    }
                    CurrentCell = Rows[newRowIndex].Cells[2];
                    return;
                }
            }
        }
        /// <summary>
        /// While a cell is being edited, commits it under programmatic edit mode. A
        /// save-file-folder editor with a changed path first copies its path text into the value
        /// cell. EditOnEnter is restored afterwards.
        /// </summary>
        private void CheckEditingControl()
        {
            if (IsCurrentCellInEditMode)
            {
                EditMode = DataGridViewEditMode.EditProgrammatically;
                BeginEdit(false);
                var editingControl = EditingControl as SaveFileFolderEditingControl;
                if ((editingControl != null) && (editingControl.IsValueChange))
                {
                    CurrentRow.Cells[2].Value = editingControl.TxtPath;
                }
                EndEdit();
                EditMode = DataGridViewEditMode.EditOnEnter;
            }
        }
        #endregion

        # region Dispose

        /// <summary>
        /// The grid's own cleanup runs only when disposing is true, and before the base disposal,
        /// while the columns and rows still exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposePrivate();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Hooks only the Enter handler, inside the ISupportInitialize and layout suspension pair.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            Enter += PropertyEditorGridView_Enter;
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
