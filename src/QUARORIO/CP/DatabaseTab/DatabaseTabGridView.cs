/*
 * A DataGridView that shows a tree of HierarchicalDataNode items as a flat grid, with one column
 * per tree level. A node sits in the first row of its block, and the rows below it stay null in
 * that column until its next sibling. _flat holds one node array per grid row; CreateFlatTable
 * rebuilds it from _root, Expand/CollapseFlatTable edit it in place, and cell values are read from
 * it through OnCellValueNeeded. Selection is kept in _selected with _anchor as the reference node,
 * and multi-selection is limited to siblings. Mouse and arrow-key handlers update each node's
 * IsSelected flag, raise SelectionChanged, and scroll with FocusSelection.
 */
using BasicTools.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace QUARORIO.CP.DatabaseTab
{
	public class DatabaseTabGridView : DataGridView
	{
		#region Fields

        const int _minRowsForPrinter = 6; //matching this as difference between rows isn't an issue in that case (4 rows * 2 lines) = (3 rows * 2 lines + 1 line of spacing)
        /// <summary>
        /// The top-level nodes; each one starts a block in column 0.
        /// </summary>
        List<HierarchicalDataNode> _root = new List<HierarchicalDataNode>();
        /// <summary>
        /// Each entry has ColumnCount slots. A null slot means that row continues the block of the
        /// nearest non-null cell above it in that column.
        /// </summary>
        List<HierarchicalDataNode[]> _flat;
        /// <summary>
        /// The sibling list used for Shift ranges and arrow-key moves is taken from this node's
        /// parent, or from _root when it has none.
        /// </summary>
        HierarchicalDataNode _anchor = null;
        List<HierarchicalDataNode> _selected = new List<HierarchicalDataNode>();
        /// <summary>
        /// Serialises only the full rebuilds done in CreateFlatTable.
        /// </summary>
        object _createObj = new object();

		#endregion

		#region Constructors

		public DatabaseTabGridView()
		{
			this.SetStyle(ControlStyles.UserPaint |
                        ControlStyles.SupportsTransparentBackColor |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer, true);
		}

		#endregion

		#region Overrides

        protected override void OnSizeChanged(EventArgs e)
        {
            if (ColumnCount > 0)
			{
				try
				{
					// Scrolls back to the first column before the base resize handling. When there
					// are no columns, the base handler is skipped completely.
					this.FirstDisplayedScrollingColumnIndex = 0;
					base.OnSizeChanged(e);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<HierarchicalDataNode> HierarchicalData
		{
			get { return _root; }
			set { _root = value; }
		}

		public IEnumerable<HierarchicalDataNode> Selected
		{
			get { return _selected; }
		}

		public void ClearSelection() //public version of SelectionClear
		{
			SelectionClear();
			OnSelectionChanged(new EventArgs());
		}

		/// <summary>
		/// Flattens every root node, then clears the rows and sets RowCount so the grid asks for
		/// every cell value again. The timing covers only the flattening.
		/// </summary>
		public void CreateFlatTable()
		{
			lock (_createObj)
			{
				DateTime time = DateTime.Now;
				_flat = new List<HierarchicalDataNode[]>();
				foreach (HierarchicalDataNode item in _root)
				{
					_flat.AddRange(CreateFlatTable(item, 0));
				}
				TimeSpan elapsedTime = DateTime.Now - time;
				Rows.Clear();
				RowCount = _flat.Count;
				this.Refresh();
				if (_selected.Count > 0)
				{
					FocusSelection();
				}
				Debug.WriteLine("Creating flat table took: " + elapsedTime.TotalSeconds + " seconds");
			}
		}

		/// <summary>
		/// Replaces `span` rows starting at `row` with a single row that keeps cells 0..col. The
		/// top-level owner's layout is then fixed. If the owner is expanded and its earlier RowSpan
		/// was below six, blank rows are inserted until six rows from realRow are reached, stopping
		/// where another top-level node starts. Otherwise, rows that are blank in column 0 after
		/// the old span are removed.
		/// </summary>
		public void CollapseFlatTable(int row, int col, int span)
		{
			int realRow;
			HierarchicalDataNode ownerCell = GetParentNode(row, 0, out realRow);
			int origHeight = ownerCell.RowSpan;
			HierarchicalDataNode[] newOwnerCell = new HierarchicalDataNode[ColumnCount];
			for (int i = 0; i <= col; i++)
			{
				newOwnerCell[i] = FindItem(row, i);
			}
			_flat.RemoveRange(row, span);
			_flat.Insert(row, newOwnerCell);

            if (ownerCell.IsExpanded && origHeight < _minRowsForPrinter)
            {
				for (int i = origHeight; i < _minRowsForPrinter; i++)
				{
					if (realRow + i >= _flat.Count || _flat[realRow + i][0] != null)
					{
						_flat.Insert(realRow + i, new HierarchicalDataNode[ColumnCount]);
					}
				}
			}
            else
            {
				while (realRow + origHeight < _flat.Count && _flat[realRow + origHeight][0] == null)
				{
					_flat.RemoveAt(realRow + origHeight);
				}
			}
			RowCount = _flat.Count;
		}

		/// <summary>
		/// Replaces the row with the flattened subtree of the node at (row, col), and copies the
		/// ancestors in cells 0..col into its first row. Padding is added only when col is 0,
		/// because CreateFlatTable pads level 0 only.
		/// </summary>
		public void ExpandFlatTable(int row, int col)
		{
			int realRow;
			HierarchicalDataNode ownerCell = GetParentNode(row, 0, out realRow);
			int oldSpan = ownerCell.RowSpan;
			HierarchicalDataNode[] items = new HierarchicalDataNode[ColumnCount];
			for (int i = 0; i <= col; i++)
			{
				items[i] = FindItem(row, i);
			}
			_flat.RemoveAt(row);
			List<HierarchicalDataNode[]> cells = CreateFlatTable(items[col], col);
			for (int i = 0; i <= col; i++)
			{
				cells[0][i] = items[i];
			}
			_flat.InsertRange(row, cells);
            if (ownerCell.IsExpanded)
			{
                // Removes blank padding rows after the owner's old span while the row at realRow+6
                // is also blank in column 0. This trims padding that the inserted rows made
                // unnecessary.
                while (realRow + oldSpan < _flat.Count && realRow + _minRowsForPrinter < _flat.Count &&
					_flat[realRow + oldSpan][0] == null &&
					_flat[realRow + _minRowsForPrinter][0] == null)
				{
					_flat.RemoveAt(realRow + oldSpan);
				}
			}
			RowCount = _flat.Count;
		}

		public HierarchicalDataNode FindItem(int row, int col)
		{
			// Returns null for any position outside the table instead of throwing.
			if(row < 0 || row >= _flat.Count || col < 0 || col >= _flat[row].Length)
			{
				return null;
			}
			return _flat[row][col];
		}

		/// <summary>
		/// Walks upward in one column to the first non-null cell. Example: rows 3 and 4 are null in
		/// column 0 and row 2 holds a node, so row 4 gives that node and index 2. When nothing is
		/// found, it returns null and the index is reset to rowIndex.
		/// </summary>
		public HierarchicalDataNode GetParentNode(int rowIndex, int columnIndex, out int ownerCellIndex)
		{
			HierarchicalDataNode ownerCell = null;
			ownerCellIndex = rowIndex;
            //this will basically look for the column index in every parent row and it will set the ownerCellIndex to be that if not null
            while (ownerCell == null && ownerCellIndex >= 0)
            {
                ownerCell = FindItem(ownerCellIndex, columnIndex);
                if(ownerCell == null)
                    ownerCellIndex--;
            }

            if (ownerCell == null)
			{
				ownerCell = null;
				ownerCellIndex = rowIndex;
			}
			return ownerCell;
		}

		/// <summary>
		/// A row-major linear scan that returns the first match, or (-1,-1) when the node is
		/// absent.
		/// </summary>
		public Tuple<int, int> FindItemLocation(HierarchicalDataNode item)
		{
			for (int i = 0; i < _flat.Count; i++)
			{
				for (int j = 0; j < _flat[i].Length; j++)
				{
					if (_flat[i][j] == item)
					{
						return new Tuple<int, int>(i, j);
					}
				}
			}
			return new Tuple<int, int>(-1, -1);
		}
        
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);
			}
			catch (Exception)
			{
				// An exception during painting is swallowed and a new paint is requested instead.
				this.Invalidate();
			}
		}

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			// Each cell's value is the node object itself, or null for continuation and padding
			// cells.
			e.Value = FindItem(e.RowIndex, e.ColumnIndex);
		}

		protected override void OnCellContextMenuStripNeeded(DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			int realRow;
			// Resolves the owning node, so blank cells inside a node's block still show that
			// node's menu.
			HierarchicalDataNode item = GetParentNode(e.RowIndex, e.ColumnIndex, out realRow);
			if (item != null)
			{
				e.ContextMenuStrip = item.Menu;
			}
		}

		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			int ownerCellIndex; //not used yet
			HierarchicalDataNode selectedNode = GetParentNode(e.RowIndex, e.ColumnIndex, out ownerCellIndex);
			if (selectedNode != null)
			{
				// A right click, an AddMoreNode, or an existing AddMoreNode selection forces a
				// single selection. A right click on a node that is already selected keeps the
				// current multi-selection.
				if (e.Button == MouseButtons.Right || selectedNode is AddMoreNode ||
					(_selected.Count > 0 && _selected[0] is AddMoreNode))
				{
					if (!selectedNode.IsSelected)
					{
						MakeSingleSelection(selectedNode);
					}
				}
				else if (ModifierKeys.HasFlag(Keys.Control))
				{
					MakeToggleSelection(selectedNode);
				}
				else if (ModifierKeys.HasFlag(Keys.Shift))
				{
					MakeAnchorSelection(selectedNode);
				}
				else
				{
					MakeSingleSelection(selectedNode);
				}
			}
			else
			{
				// A click with no owning node clears the selection but keeps _anchor.
				// SelectionChanged is raised in every case.
				SelectionClear();
			}
			OnSelectionChanged(new EventArgs());
			base.OnCellMouseDown(e);
			this.Invalidate();
		}

		/// <summary>
		/// Raises no event and leaves _anchor in place. ClearSelection adds the event.
		/// </summary>
		void SelectionClear()
		{
			foreach (HierarchicalDataNode item in Selected)
			{
				item.IsSelected = false;
			}
			_selected.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// All keys are marked handled and base.OnKeyDown is not called, so the grid's own key
			// navigation never runs.
			e.Handled = true;
			if (_anchor != null)
			{
				var items = (_anchor.Parent != null) ? _anchor.Parent.Items : _root;
				// Selects every visible sibling except AddMoreNode, and raises SelectionChanged
				// once for each node added.
				if (e.Control && e.KeyCode == Keys.A) //select all, good for deleting
				{
					SelectionClear();
					foreach (HierarchicalDataNode item in items)
					{
						if (item.IsVisible && !(item is AddMoreNode))
						{
							item.IsSelected = true;
							_selected.Add(item);
							OnSelectionChanged(new EventArgs());
						}
					}
				}
				else if (e.KeyCode == Keys.Left)
				{
					if (_anchor.Parent != null)
					{
						MakeSingleSelection(_anchor.Parent);
						FocusSelection();
						OnSelectionChanged(new EventArgs());
					}
				}
				else if (e.KeyCode == Keys.Right)
				{
					if (_anchor.Items.Count > 0)
					{
						// A collapsed anchor is expanded in the flat table first, so its children
						// exist in rows before one of them is selected and focused.
						if (!_anchor.IsExpanded)
						{
							_anchor.IsExpanded = true;
							Tuple<int, int> loc = FindItemLocation(_anchor);
							ExpandFlatTable(loc.Item1, loc.Item2);
							this.RowCount += (_anchor.RowSpan - 1);
						}
						int index = GetFirstVisibleNode(_anchor.Items, 0, true);
						if (index > -1)
						{
							MakeSingleSelection(_anchor.Items[index]);
						}
						FocusSelection();
						OnSelectionChanged(new EventArgs());
					}
				}
				else if (e.KeyCode == Keys.Up)
				{
					int index = items.IndexOf(_anchor);
					if (index > 0)
					{
						index = GetFirstVisibleNode(items, --index, false);
						if (index > -1)
						{
							MakeSingleSelection(items[index]);
						}
						FocusSelection();
						OnSelectionChanged(new EventArgs());
					}
				}
				else if (e.KeyCode == Keys.Down)
				{
					int index = items.IndexOf(_anchor);
					// Moving down works only from indexes below Count-2. With five siblings that
					// means indexes 0 to 2, and GetFirstVisibleNode never returns the last index.
					if (index < items.Count - 2)
					{
						index = GetFirstVisibleNode(items, ++index, true);
						if (index > -1)
						{
							MakeSingleSelection(items[index]);
						}
						FocusSelection();
						OnSelectionChanged(new EventArgs());
					}
				}
			}
			this.Invalidate();
		}

		/// <summary>
		/// Needs _selected to be non-empty. A node above the view becomes the first displayed row.
		/// For a node below the view, the grid scrolls down by the node's RowSpan while that is
		/// smaller than the visible row count, and otherwise jumps straight to the node.
		/// </summary>
		void FocusSelection()
		{
			int loc = FindItemLocation(_selected[0]).Item1;
			if (loc >= 0 && loc < FirstDisplayedScrollingRowIndex)
			{
				FirstDisplayedScrollingRowIndex = loc;
			}
			else if (loc >= FirstDisplayedScrollingRowIndex + DisplayedRowCount(false))
			{
				while (loc >= FirstDisplayedScrollingRowIndex + DisplayedRowCount(false))
				{
					if (_selected[0].RowSpan < DisplayedRowCount(false))
					{
						FirstDisplayedScrollingRowIndex += _selected[0].RowSpan;
					}
					else
					{
						FirstDisplayedScrollingRowIndex = loc;
					}
				}
			}
		}

		/// <summary>
		/// The clicked node becomes the new anchor, which Shift ranges and arrow keys start from.
		/// </summary>
		void MakeSingleSelection(HierarchicalDataNode actionItem)
		{
			SelectionClear();
			actionItem.IsSelected = true;
			_selected.Add(actionItem);
			_anchor = actionItem;
		}

		/// <summary>
		/// Toggling works only among the anchor's siblings; a node in another parent starts a new
		/// single selection. The anchor moves to the toggled node even when it was deselected, as
		/// long as something is still selected.
		/// </summary>
		void MakeToggleSelection(HierarchicalDataNode item)
		{
            if (_anchor == null || item.Parent == _anchor.Parent)
			{
				item.IsSelected = !item.IsSelected;
				if (item.IsSelected)
				{
					_selected.Add(item);
				}
				else
				{
					_selected.Remove(item);
				}
				if (_selected.Count > 0)
				{
					_anchor = item;
				}
				else
				{
					_anchor = null;
				}
			}
			else
			{
				MakeSingleSelection(item);
			}
		}

		/// <summary>
		/// Makes one pass over the sibling list and flips `between` at each endpoint, so the
		/// visible nodes from the anchor to the clicked node are selected and every other sibling
		/// is deselected. Example: siblings A to E with anchor B and a click on D select B, C and
		/// D. The anchor stays put, so the next Shift-click measures from B again.
		/// </summary>
		void MakeAnchorSelection(HierarchicalDataNode actionItem)
		{
            if (_anchor == null || actionItem.Parent != _anchor.Parent || _anchor is AddMoreNode || actionItem is AddMoreNode)
			{
				MakeSingleSelection(actionItem);
			}
			else
			{
				var items = (_anchor.Parent != null) ? _anchor.Parent.Items : _root;
				bool between = false;
				if (actionItem != _anchor)
				{
					foreach (HierarchicalDataNode item in items)
					{
						bool endpoint = item == _anchor || item == actionItem;
						if (endpoint)
						{
							between = !between;
						}
						if ((between || endpoint) && item.Parent == _anchor.Parent && item.IsVisible)
						{
							item.IsSelected = true;
						}
						else
						{
							item.IsSelected = false;
						}
						if (item.IsSelected)
						{
							if(!_selected.Contains(item))
								_selected.Add(item);
						}
						else
						{
							if(_selected.Contains(item))
								_selected.Remove(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Steps from start in the given direction until it reaches a visible node, index 0, or
		/// Count-1. The last index is never returned. Example: Count 5 with start 2 ascending, and
		/// items 2 and 3 hidden, reaches 4 and returns -1.
		/// </summary>
		int GetFirstVisibleNode(IList<HierarchicalDataNode> items, int start, bool ascending)
		{
			int result = start;
			while (result > -1 && result < items.Count - 1 && !items[result].IsVisible)
			{
				if (ascending)
				{
					result++;
				}
				else
				{
					result--;
				}
			}
			if (result < items.Count - 1)
			{
				return result;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// A hidden node produces no rows. An expanded node, or one with exactly one visible child,
		/// produces its children's rows one after another, and top-level blocks are padded with
		/// blank rows up to six. Any other node produces a single row. The node is written into the
		/// first row at its own level. An expanded non-top-level node with no visible children
		/// yields no rows, so it does not appear.
		/// </summary>
		List<HierarchicalDataNode[]> CreateFlatTable(HierarchicalDataNode item, int level)
		{
			List<HierarchicalDataNode[]> result = new List<HierarchicalDataNode[]>();
			if (item.IsVisible)
			{
                if (item.IsExpanded || item.Items.FindAll(x => x.IsVisible).Count == 1)
				{
					foreach (HierarchicalDataNode childItem in item.Items)
					{
						result.AddRange(CreateFlatTable(childItem, level + 1));
					}
					if (level == 0 && result.Count < _minRowsForPrinter)
					{
						for (int i = result.Count; i < _minRowsForPrinter; i++)
						{
							result.Add(new HierarchicalDataNode[ColumnCount]);
						}
					}
				}
				else
				{
					HierarchicalDataNode[] row = new HierarchicalDataNode[ColumnCount];
					result.Add(row);
				}
				if (result.Count > 0)
				{
					result[0][level] = item;
				}
			}
			return result;
		}

		#endregion
	}
}
