using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CPTypes.FrameInfoHelper;

namespace QUARORIO.Controls.ImageList
{
    /// <summary>
    /// Grid of the images (frames) of a job: one group row per image with its state symbol, number,
    /// name and state message; an image with pages can be expanded to one row per page. The rows
    /// are ordered by image number (<see cref="SortByOrder"/>) or by name. A change of the selected
    /// images raises <see cref="OnSelectedFrameChanged"/>.
    /// </summary>
    public class ImageListView : DataGridView
    {
        #region Constants

        private const int ColumnExpand = 0;
        private const int ColumnState = 1;
        private const int ColumnNumber = 2;
        private const int ColumnName = 3;
        private const int ColumnPage = 4;
        private const int ColumnMessage = 5;

        #endregion

        #region Fields

        private readonly Dictionary<Guid, FrameItem> _frames = new Dictionary<Guid, FrameItem>();
        private readonly HashSet<Guid> _expandedFrames = new HashSet<Guid>();
        private readonly Dictionary<Guid, Image> _stateSymbols = new Dictionary<Guid, Image>();
        private bool _sortByOrder = true;
        private bool _filling;
        private Color _defaultRowColor = Color.LightGray;
        private Color _alternateRowColor = Color.White;
        private Color _selectedCellBackColor = Color.Yellow;
        private Color _selectedCellForeColor = Color.White;
        private Color _cellBorderColor = Color.Red;
        private int _cellBorderWidth = 1;
        private Font _textFont;

        #endregion

        #region Events

        /// <summary>
        /// Raised when other images were selected.
        /// </summary>
        public event EventHandler<SelectedFrameChangedEventArgs> OnSelectedFrameChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageListView"/> class.
        /// </summary>
        public ImageListView()
        {
            AutoGenerateColumns = false;
            MultiSelect = true;

            Columns.Add(new DataGridViewImageColumn { Name = "Expand", HeaderText = string.Empty, Width = 18, ImageLayout = DataGridViewImageCellLayout.Zoom, DefaultCellStyle = { NullValue = null } });
            Columns.Add(new DataGridViewImageColumn { Name = "State", HeaderText = string.Empty, Width = 22, ImageLayout = DataGridViewImageCellLayout.Zoom, DefaultCellStyle = { NullValue = null } });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Number", HeaderText = Properties.Resources.MJM_ImageListView_HeaderText_ImageNumber_HeaderText, Width = 40 });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = Properties.Resources.MJM_ImageListView_HeaderText_Name_HeaderText, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Page", HeaderText = Properties.Resources.MJM_ImageListView_HeaderText_Page_HeaderText, Width = 45 });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Message", HeaderText = Properties.Resources.MJM_ImageListView_HeaderText_Error_HeaderText, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the images are ordered by their number (else by name).
        /// </summary>
        [DefaultValue(true)]
        public bool SortByOrder
        {
            get { return _sortByOrder; }
            set
            {
                if (_sortByOrder == value)
                    return;
                _sortByOrder = value;
                RebuildRows();
            }
        }

        /// <summary>Gets or sets the back colour of the rows.</summary>
        public Color DefaultRowColor { get { return _defaultRowColor; } set { _defaultRowColor = value; ApplyStyles(); } }

        /// <summary>Gets or sets the back colour of every second row.</summary>
        public Color AlternateRowColor { get { return _alternateRowColor; } set { _alternateRowColor = value; ApplyStyles(); } }

        /// <summary>Gets or sets the back colour of the selected rows.</summary>
        public Color SelectedCellBackColor { get { return _selectedCellBackColor; } set { _selectedCellBackColor = value; ApplyStyles(); } }

        /// <summary>Gets or sets the text colour of the selected rows.</summary>
        public Color SelectedCellForeColor { get { return _selectedCellForeColor; } set { _selectedCellForeColor = value; ApplyStyles(); } }

        /// <summary>Gets or sets the colour of the frame around the selected rows.</summary>
        public Color CellBorderColor { get { return _cellBorderColor; } set { _cellBorderColor = value; Invalidate(); } }

        /// <summary>Gets or sets the width of the frame around the selected rows; 0 draws none.</summary>
        public int CellBorderWidth { get { return _cellBorderWidth; } set { _cellBorderWidth = Math.Max(0, value); Invalidate(); } }

        /// <summary>Gets or sets the font of the rows; null keeps the grid's font.</summary>
        public Font TextFont { get { return _textFont; } set { _textFont = value; ApplyStyles(); } }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the given images; the expanded state of images shown before is kept.
        /// </summary>
        public void FillImageList(Dictionary<Guid, FrameItem> frames)
        {
            _frames.Clear();
            _stateSymbols.Clear();
            if (frames != null)
            {
                foreach (KeyValuePair<Guid, FrameItem> pair in frames)
                    _frames[pair.Key] = pair.Value;
            }
            _expandedFrames.RemoveWhere(id => !_frames.ContainsKey(id));
            RebuildRows();
        }

        /// <summary>
        /// Selects the rows of the given images.
        /// </summary>
        public void SelectFrames(List<Guid> rowIds)
        {
            _filling = true;
            try
            {
                ClearSelection();
                foreach (DataGridViewRow row in Rows)
                {
                    DataGridRowInfo info = row.Tag as DataGridRowInfo;
                    if (info != null && info.IsParentRow && rowIds.Contains(info.RowId))
                        row.Selected = true;
                }
            }
            finally
            {
                _filling = false;
            }
            RaiseSelectedFrameChanged();
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelectedFrames()
        {
            ClearSelection();
        }

        /// <summary>
        /// The images whose row (or a page row of which) is selected, in row order.
        /// </summary>
        public List<FrameItem> RetrieveSelectedFrames()
        {
            List<FrameItem> result = new List<FrameItem>();
            foreach (DataGridViewRow row in Rows)
            {
                DataGridRowInfo info = row.Tag as DataGridRowInfo;
                if (row.Selected && info != null && info.Parent != null && !result.Contains(info.Parent))
                    result.Add(info.Parent);
            }
            return result;
        }

        /// <summary>
        /// Shows the new state of an image: its state symbol and message.
        /// </summary>
        public void RefreshFrameState(Guid imgId, ImageStatus state, ImageStateEventArgs e)
        {
            FrameItem frame;
            if (!_frames.TryGetValue(imgId, out frame))
                return;

            frame.State = state;
            if (e != null)
            {
                frame.StateTextMessage = e.StateInfo;
                _stateSymbols[imgId] = e.StateSymbol;
            }

            foreach (DataGridViewRow row in Rows)
            {
                DataGridRowInfo info = row.Tag as DataGridRowInfo;
                if (info != null && info.IsParentRow && info.RowId == imgId)
                {
                    row.Cells[ColumnState].Value = GetStateSymbol(frame);
                    row.Cells[ColumnMessage].Value = frame.StateTextMessage;
                    InvalidateRow(row.Index);
                    break;
                }
            }
        }

        /// <summary>
        /// Allows or forbids sorting by a click on a column header.
        /// </summary>
        public void EnableDisableSortable(bool sortable)
        {
            foreach (DataGridViewColumn column in Columns)
                column.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
        }

        #endregion

        #region Private methods

        private void RebuildRows()
        {
            List<Guid> selected = RetrieveSelectedFrames().Select(f => f.ParentId).ToList();
            IEnumerable<KeyValuePair<Guid, FrameItem>> ordered = _sortByOrder
                ? _frames.OrderBy(p => p.Value.ImageNumber)
                : _frames.OrderBy(p => p.Value.ParentName, StringComparer.CurrentCultureIgnoreCase);

            _filling = true;
            try
            {
                Rows.Clear();
                foreach (KeyValuePair<Guid, FrameItem> pair in ordered)
                {
                    FrameItem frame = pair.Value;
                    bool expanded = frame.HasChildren && _expandedFrames.Contains(pair.Key);

                    DataGridItem groupRow = new DataGridItem(DataGridRowType.GroupRow, false);
                    groupRow.Tag = new DataGridRowInfo(pair.Key, frame, true, frame.HasChildren, expanded, false);
                    groupRow.Cells[ColumnExpand].Value = frame.HasChildren ? (expanded ? (Image)Properties.Resources.collapse : Properties.Resources.expand) : null;
                    groupRow.Cells[ColumnState].Value = GetStateSymbol(frame);
                    groupRow.Cells[ColumnNumber].Value = frame.ImageNumber;
                    groupRow.Cells[ColumnName].Value = frame.ParentName;
                    groupRow.Cells[ColumnPage].Value = string.Empty;
                    groupRow.Cells[ColumnMessage].Value = frame.StateTextMessage;
                    Rows.Add(groupRow);
                    groupRow.Selected = selected.Contains(pair.Key);

                    if (!expanded)
                        continue;

                    for (int i = 0; i < frame.Children.Count; i++)
                    {
                        ChildItem child = frame.Children[i];
                        DataGridItem pageRow = new DataGridItem(DataGridRowType.SimpleRow, false);
                        pageRow.Tag = new DataGridRowInfo(child.ChildId, frame, false, false, false, i == frame.Children.Count - 1);
                        pageRow.Cells[ColumnExpand].Value = null;
                        pageRow.Cells[ColumnState].Value = string.Empty;
                        pageRow.Cells[ColumnNumber].Value = string.Empty;
                        pageRow.Cells[ColumnName].Value = child.ChildName;
                        pageRow.Cells[ColumnPage].Value = child.Page;
                        pageRow.Cells[ColumnMessage].Value = string.Empty;
                        Rows.Add(pageRow);
                    }
                }
            }
            finally
            {
                _filling = false;
            }
            ApplyStyles();
            RaiseSelectedFrameChanged();
        }

        private Image GetStateSymbol(FrameItem frame)
        {
            Image symbol;
            if (_stateSymbols.TryGetValue(frame.ParentId, out symbol) && symbol != null)
                return symbol;

            switch (frame.State)
            {
                case ImageStatus.HasProblems:
                    return Properties.Resources.imgError;
                case ImageStatus.Warning:
                    return Properties.Resources.imgWarning;
                default:
                    return null;
            }
        }

        private void ApplyStyles()
        {
            DefaultCellStyle.SelectionBackColor = _selectedCellBackColor;
            DefaultCellStyle.SelectionForeColor = _selectedCellForeColor;
            if (_textFont != null)
                DefaultCellStyle.Font = _textFont;

            for (int i = 0; i < Rows.Count; i++)
                Rows[i].DefaultCellStyle.BackColor = i % 2 == 0 ? _defaultRowColor : _alternateRowColor;
            Invalidate();
        }

        private void RaiseSelectedFrameChanged()
        {
            if (!_filling && OnSelectedFrameChanged != null)
                OnSelectedFrameChanged(this, new SelectedFrameChangedEventArgs(RetrieveSelectedFrames()));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A click on the glyph of an image with pages expands or collapses it.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex < 0 || e.ColumnIndex != ColumnExpand)
                return;

            DataGridRowInfo info = Rows[e.RowIndex].Tag as DataGridRowInfo;
            if (info == null || !info.IsParentRow || !info.HasChildren)
                return;

            if (!_expandedFrames.Remove(info.RowId))
                _expandedFrames.Add(info.RowId);
            RebuildRows();
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            RaiseSelectedFrameChanged();
        }

        /// <summary>
        /// Draws the frame around a selected row.
        /// </summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (_cellBorderWidth <= 0 || !Rows[e.RowIndex].Selected)
                return;

            Rectangle bounds = e.RowBounds;
            bounds.Width = Math.Min(bounds.Width, Columns.GetColumnsWidth(DataGridViewElementStates.Visible) - HorizontalScrollingOffset);
            using (Pen pen = new Pen(_cellBorderColor, _cellBorderWidth))
            {
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }

        #endregion
    }
}
