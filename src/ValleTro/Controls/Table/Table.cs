using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValleTro.Controls.Table.Elements;
using ValleTro.Controls.Table.Events;

namespace ValleTro.Controls.Table
{
	/// <summary>
	/// Table control showing the data of an <see cref="ITableSource"/>: a column for each
	/// <see cref="Column"/> of the <see cref="Columns"/> groups, with the group names above the column
	/// headers, and a row for each <see cref="Row"/> of <see cref="Rows"/>. The position asked of the
	/// source for a row is a copy of <see cref="Position"/> with the row's ID set at each of the
	/// <see cref="SelectedPositionIndexes"/>. A click on a column header of a sortable table raises
	/// <see cref="OnSorted"/>; the handler reorders the data and calls <see cref="DisplayData"/>.
	/// </summary>
	public class Table : System.Windows.Forms.UserControl
	{
		public delegate void OnSortedEventHandler(object sender, SortedChangingEventArgs e);

		/// <summary>Raised when the user asks to sort by a column (or group) header.</summary>
		public event OnSortedEventHandler OnSorted;

		private DataGridView _grid;
		private GroupCollection _columns;
		private RowCollection _rows;
		private ITableSource _dataSource;
		private object[] _position;
		private int[] _selectedPositionIndexes;
		private Color _foreSelectedColor = Color.Empty;
		private Color _backSelectedColor = Color.Empty;
		private bool _sortable;
		private bool _sortableGroupColumns;
		private TableOrientation _orientation = TableOrientation.Columns;

		/// <summary>Column and group of each grid column, by grid column index.</summary>
		private List<Column> _gridColumns = new List<Column>();
		private List<Group> _gridGroups = new List<Group>();
		private bool _columnsChanged = true;

		private object _sortID;
		private bool _sortedByGroup;
		private SortingOrder _sortOrder = SortingOrder.Ascending;

		public Table()
		{
			_grid = new DataGridView();
			_grid.Dock = DockStyle.Fill;
			_grid.BorderStyle = BorderStyle.None;
			_grid.AllowUserToAddRows = false;
			_grid.AllowUserToDeleteRows = false;
			_grid.AllowUserToResizeRows = false;
			_grid.MultiSelect = false;
			_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			_grid.EnableHeadersVisualStyles = false;
			_grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			_grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			_grid.CellPainting += new DataGridViewCellPaintingEventHandler(Grid_CellPainting);
			_grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(Grid_ColumnHeaderMouseClick);
			_grid.CellParsing += new DataGridViewCellParsingEventHandler(Grid_CellParsing);
			_grid.CellEndEdit += new DataGridViewCellEventHandler(Grid_CellEndEdit);
			_grid.Scroll += new ScrollEventHandler(Grid_Scroll);
			this.Controls.Add(_grid);
		}

		#region Properties

		/// <summary>Text colour of the selected row; Color.Empty keeps each cell's own colour.</summary>
		public Color ForeSelectedColor
		{
			get { return _foreSelectedColor; }
			set { _foreSelectedColor = value; }
		}

		/// <summary>Background colour of the selected row.</summary>
		public Color BackSelectedColor
		{
			get { return _backSelectedColor; }
			set
			{
				_backSelectedColor = value;
				_grid.DefaultCellStyle.SelectionBackColor = value;
			}
		}

		public Font CellFont
		{
			get { return _grid.DefaultCellStyle.Font; }
			set { _grid.DefaultCellStyle.Font = value; }
		}

		/// <summary>Menu of commands shown on a right click in the table; null for none.</summary>
		public ContextMenuStrip Commands
		{
			get { return _grid.ContextMenuStrip; }
			set { _grid.ContextMenuStrip = value; }
		}

		public TableOrientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		/// <summary>If set, a click on a column header raises <see cref="OnSorted"/>.</summary>
		public bool Sortable
		{
			get { return _sortable; }
			set { _sortable = value; }
		}

		/// <summary>If set, a click on a group header of a sortable table raises <see cref="OnSorted"/>
		/// with the group's ID.</summary>
		public bool SortableGroupColumns
		{
			get { return _sortableGroupColumns; }
			set { _sortableGroupColumns = value; }
		}

		public bool ShowRowHeaders
		{
			get { return _grid.RowHeadersVisible; }
			set { _grid.RowHeadersVisible = value; }
		}

		/// <summary>The column groups shown.</summary>
		public GroupCollection Columns
		{
			get { return _columns; }
			set
			{
				_columns = value;
				_columnsChanged = true;
			}
		}

		/// <summary>The rows shown.</summary>
		public RowCollection Rows
		{
			get { return _rows; }
			set { _rows = value; }
		}

		public ITableSource DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; }
		}

		/// <summary>Position asked of the data source; the row ID is set at the SelectedPositionIndexes.</summary>
		public object[] Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>Indexes in <see cref="Position"/> that take the ID of each row.</summary>
		public int[] SelectedPositionIndexes
		{
			get { return _selectedPositionIndexes; }
			set { _selectedPositionIndexes = value; }
		}

		#endregion Properties

		/// <summary>
		/// Shows the current data of <see cref="DataSource"/> for <see cref="Rows"/> and <see cref="Columns"/>.
		/// </summary>
		public void DisplayData()
		{
			int firstRow = _grid.FirstDisplayedScrollingRowIndex;
			int selectedRow = _grid.CurrentCell != null ? _grid.CurrentCell.RowIndex : -1;

			_grid.Rows.Clear();
			if (_columnsChanged)
				BuildColumns();

			if (_dataSource == null || _rows == null || _grid.Columns.Count == 0)
				return;

			foreach (Row row in _rows)
			{
				DataGridViewRow gridRow = _grid.Rows[_grid.Rows.Add()];
				gridRow.HeaderCell.Value = row.DisplayName;
				gridRow.Tag = row;
				object[] position = RowPosition(row);
				for (int i = 0; i < _gridColumns.Count; i++)
				{
					FillCell(gridRow.Cells[i], _dataSource.GetTableData(position, _gridColumns[i].ID));
				}
			}

			if (firstRow >= 0 && firstRow < _grid.Rows.Count)
				_grid.FirstDisplayedScrollingRowIndex = firstRow;
			if (selectedRow >= 0 && selectedRow < _grid.Rows.Count)
				_grid.CurrentCell = _grid.Rows[selectedRow].Cells[0];
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_grid.BackgroundColor = this.BackColor;
			_grid.DefaultCellStyle.BackColor = this.BackColor;
		}

		#region private methods

		private void BuildColumns()
		{
			_grid.Columns.Clear();
			_gridColumns.Clear();
			_gridGroups.Clear();
			_columnsChanged = false;
			if (_columns == null)
				return;

			Font headerFont = _grid.ColumnHeadersDefaultCellStyle.Font ?? this.Font;
			_grid.ColumnHeadersHeight = 2 * (headerFont.Height + 6);

			foreach (Group group in _columns)
			{
				foreach (Column column in group.Columns)
				{
					DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
					gridColumn.HeaderText = column.DisplayName;
					gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					if (!column.BackColor.IsEmpty)
						gridColumn.DefaultCellStyle.BackColor = column.BackColor;
					if (!column.ForeColor.IsEmpty)
						gridColumn.DefaultCellStyle.ForeColor = column.ForeColor;
					_grid.Columns.Add(gridColumn);
					_gridColumns.Add(column);
					_gridGroups.Add(group);
				}
			}
		}

		private object[] RowPosition(Row row)
		{
			if (_position == null || _selectedPositionIndexes == null)
				return new object[] { row.ID };

			object[] position = (object[])_position.Clone();
			foreach (int index in _selectedPositionIndexes)
				position[index] = row.ID;
			return position;
		}

		private void FillCell(DataGridViewCell gridCell, Cell cell)
		{
			gridCell.Tag = cell;
			if (cell == null)
			{
				gridCell.Value = null;
				gridCell.ReadOnly = true;
				return;
			}

			gridCell.Value = cell.FormatValue();
			gridCell.ReadOnly = cell.ReadOnly;

			DataGridViewCellStyle style = new DataGridViewCellStyle();
			if (!cell.BackColor.IsEmpty)
				style.BackColor = cell.BackColor;
			if (!cell.ForeColor.IsEmpty)
				style.ForeColor = cell.ForeColor;
			gridCell.Style = style;
			gridCell.Style.SelectionForeColor = _foreSelectedColor.IsEmpty ? gridCell.InheritedStyle.ForeColor : _foreSelectedColor;
		}

		private void Grid_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			Cell cell = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as Cell;
			if (cell == null)
				return;
			try
			{
				e.Value = cell.ParseValue(e.Value as string);
			}
			catch (FormatException)
			{
				// text that is no value of the cell's type keeps the old value
				e.Value = cell.Value;
			}
			e.ParsingApplied = true;
		}

		private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			Row row = _grid.Rows[e.RowIndex].Tag as Row;
			if (row == null || _dataSource == null)
				return;

			object[] position = RowPosition(row);
			object columnID = _gridColumns[e.ColumnIndex].ID;
			_dataSource.SetTableData(position, columnID, _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
			FillCell(_grid.Rows[e.RowIndex].Cells[e.ColumnIndex], _dataSource.GetTableData(position, columnID));
		}

		private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (!_sortable || e.ColumnIndex < 0 || e.ColumnIndex >= _gridColumns.Count)
				return;

			bool byGroup = e.Y < _grid.ColumnHeadersHeight / 2;
			if (byGroup && !_sortableGroupColumns)
				return;

			object id = byGroup ? _gridGroups[e.ColumnIndex].ID : _gridColumns[e.ColumnIndex].ID;
			if (byGroup == _sortedByGroup && Equals(id, _sortID) && _sortOrder == SortingOrder.Ascending)
				_sortOrder = SortingOrder.Descending;
			else
				_sortOrder = SortingOrder.Ascending;
			_sortID = id;
			_sortedByGroup = byGroup;
			_grid.Invalidate(new Rectangle(0, 0, _grid.Width, _grid.ColumnHeadersHeight));

			if (OnSorted != null)
				OnSorted(this, new SortedChangingEventArgs(id, _sortOrder, SortingType.None));
		}

		private void Grid_Scroll(object sender, ScrollEventArgs e)
		{
			// the group headers span several columns, so they are drawn again as a whole
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
				_grid.Invalidate(new Rectangle(0, 0, _grid.Width, _grid.ColumnHeadersHeight));
		}

		/// <summary>
		/// Draws a column header as two bands: the group name across all columns of the group above,
		/// the column name in the column's header colour below.
		/// </summary>
		private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex != -1 || e.ColumnIndex < 0 || e.ColumnIndex >= _gridColumns.Count)
				return;

			Column column = _gridColumns[e.ColumnIndex];
			Group group = _gridGroups[e.ColumnIndex];
			Rectangle bounds = e.CellBounds;
			int half = bounds.Height / 2;

			// the group spans the neighbouring grid columns of the same group
			int first = e.ColumnIndex;
			while (first > 0 && _gridGroups[first - 1] == group)
				first--;
			int last = e.ColumnIndex;
			while (last < _gridGroups.Count - 1 && _gridGroups[last + 1] == group)
				last++;
			int left = bounds.Left;
			for (int i = first; i < e.ColumnIndex; i++)
				left -= _grid.Columns[i].Width;
			int width = 0;
			for (int i = first; i <= last; i++)
				width += _grid.Columns[i].Width;
			Rectangle groupRect = new Rectangle(left, bounds.Top, width - 1, half - 1);
			Rectangle columnRect = new Rectangle(bounds.Left, bounds.Top + half, bounds.Width - 1, bounds.Height - half - 1);

			Color headerBack = e.CellStyle.BackColor.IsEmpty ? SystemColors.Control : e.CellStyle.BackColor;
			Color headerFore = e.CellStyle.ForeColor.IsEmpty ? SystemColors.ControlText : e.CellStyle.ForeColor;
			Font font = e.CellStyle.Font ?? this.Font;
			Graphics g = e.Graphics;
			Region oldClip = g.Clip;
			g.SetClip(bounds);

			using (Brush back = new SolidBrush(headerBack))
				g.FillRectangle(back, bounds);
			using (Brush columnBack = new SolidBrush(column.HeaderColor.IsEmpty ? headerBack : column.HeaderColor))
				g.FillRectangle(columnBack, columnRect);
			g.DrawRectangle(SystemPens.ControlDark, groupRect);
			g.DrawRectangle(SystemPens.ControlDark, columnRect);

			TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
			TextRenderer.DrawText(g, group.DisplayName, font, groupRect, headerFore, flags);
			TextRenderer.DrawText(g, column.DisplayName, font, columnRect, headerFore, flags);

			if (_sortID != null)
			{
				if (_sortedByGroup && Equals(group.ID, _sortID) && e.ColumnIndex == last)
					DrawSortGlyph(g, new Rectangle(bounds.Left, groupRect.Top, bounds.Width - 1, groupRect.Height), headerFore);
				else if (!_sortedByGroup && Equals(column.ID, _sortID))
					DrawSortGlyph(g, columnRect, headerFore);
			}

			g.Clip = oldClip;
			e.Handled = true;
		}

		private void DrawSortGlyph(Graphics g, Rectangle rect, Color color)
		{
			int x = rect.Right - 10;
			int y = rect.Top + rect.Height / 2;
			Point[] triangle = _sortOrder == SortingOrder.Ascending
				? new Point[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) }
				: new Point[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
			using (Brush brush = new SolidBrush(color))
				g.FillPolygon(brush, triangle);
		}

		#endregion private methods
	}
}
