/*
 * Draws a wedge of colour patches as a grid and lets the user hover, select and optionally
 * multi-select patches with the mouse or arrow keys, raising ChangeSelection when the selection
 * changes. SetStandardAndWedge supplies the grid shape and the colour source, and
 * RecalculateLayout turns the control size into a patch size and a centring origin. Painting, hit
 * testing and invalidation all share _orgX, _orgY and _patchSize, with a pitch of _patchSize + 2
 * per cell. When TargetIDStrip is set, the top cell row is reserved, so every wedge row is drawn
 * and hit one cell lower. Rows, ColsPerRow and TargetIDStrip reach the layout only at the next
 * SetStandardAndWedge or resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.Dialogs.StandardDialog.Args;
using QUARORIO.CP.Dialogs.StandardDialog.Helper;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Strip;
using BasicTools;



namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
	public partial class WedgeControl : UserControl
	{
		private int _rowsPerWedge = 0;
		private int _colsPerRow = 0;
		/// <summary>
		/// Drawn edge length of a patch; RecalculateLayout leaves it 2 below the cell pitch, so
		/// neighbouring patches have a 2-pixel gap.
		/// </summary>
		private int _patchSize = 0;	// Wedge Size

		/// <summary>
		/// Left and top offsets that centre the whole grid in the control.
		/// </summary>
		private int _orgX = 0;			// offset x
		private int _orgY = 0;

		private bool _focus = false;	// focus state

		/// <summary>
		/// Hovered patch; -1 in either coordinate means no patch is hovered.
		/// </summary>
		private int _hotCol = 0;
		private int _hotRow = 0;
		private int _selCol = 0;
		private int _selRow = 0;

		private bool _isMultiSelectEnabled = false;

		// Spot parameters
		private bool _targetIDStrip = false;				// add Spot strip
		private bool _enableTargetIDStrip = true;			// enable option add Spot strip
		/// <summary>
		/// Patch count the strip layout must fit into two rows; RecalculateLayout widens the
		/// columns when it is larger.
		/// </summary>
		private int _noTargetPatches = 23;

		private bool _controlUsedForCustomStandardDialog = false;
		/// <summary>
		/// Selected patches; SelectPatch leaves exactly one entry here, so OnPaint frames it
		/// through the list path.
		/// </summary>
		private List<TableField> _multiList;
		
		// add for standard
		private bool _showStd = false;
		/// <summary>
		/// Null until SetStandardAndWedge; OnPaint fills patches only when both are set, otherwise
		/// it draws outlines alone.
		/// </summary>
		private StandardProofControlWrapper _standard;
		private WedgeProofControlWrapper _wedge;

		public WedgeControl()
		{
			// InitControl runs first so _multiList and the defaults exist before the designer
			// wires the event handlers that use them.
			InitControl();
			InitializeComponent();
			InitControlStyle();
		}

		// initialisation of control variables
		private void InitControl()
		{
			_rowsPerWedge = 2;
			_colsPerRow = 23;
			_patchSize = 25;
			_targetIDStrip = false;
			_focus = false;
			_hotCol = -1;
			_hotRow = -1;
			_selCol = 0;
			_selRow = 0;
            _noTargetPatches = 23; //let the mandatory spot count will be default value.
			_enableTargetIDStrip = true;
			_showStd = false;
			// Default limit is 2 * 23 = 46 patches, one full grid.
			this.NumberOfPatches = _rowsPerWedge * _colsPerRow;
			_multiList = new List<TableField>();
		}

		private void InitControlStyle()
		{
			// OnPaint redraws every patch, so double buffering keeps repaints free of flicker.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}


		[Category("Wedge"), Description("If set to true, disables red outline in custom standard dialog"), DefaultValue(false)]
		public bool ControlUsedForCustomStandardDialog
		{
			get { return this._controlUsedForCustomStandardDialog; }
			set { this._controlUsedForCustomStandardDialog = value; }
		}

		[Category("Wedge"), Description("Enables a targetID strip"), DefaultValue(true)]
		public bool EnableTargetIDStrip
		{
			get { return _enableTargetIDStrip; }
			set { _enableTargetIDStrip = value; }
		}

		[Category("Wedge"), Description("Specifies a targetID strip"), DefaultValue(false)]
		public bool TargetIDStrip
		{
			get { return _targetIDStrip; }
			set { _targetIDStrip = value; }
		}

		[Category("Wedge"), Description("Specifies the type of the wedge"), DefaultValue(false)]
		public bool ShowStandard
		{
			get { return this._showStd; }
			set { this._showStd = value; }
		}

		[Category("Wedge"), Description("Specifies the number of rows"), DefaultValue(2)]
		public int Rows
		{
			get { return this._rowsPerWedge; }
			set { this._rowsPerWedge = value; }
		}

		[Category("Wedge"), Description("Specifies the number Patches per row"), DefaultValue(23)]
		public int ColsPerRow
		{
			get { return this._colsPerRow; }
			set { this._colsPerRow = value; }
		}

		[Category("Wedge"), Description("Allows multi selection of the control for groups"), DefaultValue(false)]
		public bool IsMultiSelectEnabled
		{
			get { return this._isMultiSelectEnabled; }
			set { this._isMultiSelectEnabled = value; }
		}

		/// <summary>
		/// Painting, hit testing and SelectPatch skip any cell with row * ColsPerRow + col at or
		/// above this value; with 23 columns and 40 patches, row 1 column 17 (index 40) is left
		/// empty.
		/// </summary>
		[Category("Wedge"), Description("Limits number of patches to display for OpenColorfor groups"), DefaultValue(false)]
		public int NumberOfPatches
		{
			get;
			set;		
		}

		public void SetStandardAndWedge(StandardProofControlWrapper standard, WedgeProofControlWrapper wedge)
		{
			this._wedge = wedge;
			this._standard = standard;

			// The standard may be null; only the wedge is required.
			if (wedge == null)
				throw new ArgumentNullException("wedge");

			this._rowsPerWedge = wedge.RowsPerWedge;
			this._colsPerRow = wedge.PatchesPerRow;
			this.NumberOfPatches = wedge.Patches.Count;
            this._noTargetPatches = wedge.Patches != null ? wedge.Patches.Count : 0;

			// The selection goes back to the first patch and the multi list is emptied, because
			// old positions may not exist in the new grid.
			_selRow = 0;
			_selCol = 0;
			ClearMultiPatch();

			RecalculateLayout();
			this.Invalidate();
		}

		/// <summary>
		/// Each listed patch is invalidated before the list is cleared, so the next paint erases
		/// its selection frame.
		/// </summary>
		public void ClearMultiPatch()
		{
			for( int i = 0; i < _multiList.Count; i++ )
			{
				InvalidatePatch(_multiList[i].SelectedRow, _multiList[i].SelectedColumn);
			}

			 _multiList.Clear();
		}

		/// <summary>
		/// Appends without a duplicate check, moves the current selection to the field and raises
		/// no ChangeSelection event; null is ignored.
		/// </summary>
		public void SetMultiPatch(TableField field)
		{
			if (field != null)
			{
				_multiList.Add(field);
				_selCol = field.SelectedColumn;
				_selRow = field.SelectedRow;
				InvalidatePatch(field.SelectedRow, field.SelectedColumn);
				InvalidatePatch(_selRow, _selCol);
			}
		}

		/// <summary>
		/// Returns null when multi-select is off; otherwise it hands out the control's own list.
		/// </summary>
		public List<TableField> GetMultiPatches()
		{
			if( this._isMultiSelectEnabled == false )
				return null;

			return this._multiList;
		}

		public int GetSelectedPatchCol()
		{
			return _selCol;
		}

		public int GetSelectedPatchRow()
		{
			return _selRow;
		}

		// Wedge index to standard index
		public int GetPatchStandardIndex(int col, int row)
		{
			// Patches are stored row by row, so row 1, column 3 with 23 per row gives index 26;
			// the first standard patch with an equal ink wins, and -1 means none matches.
			int index = row * this._wedge.PatchesPerRow + col;
			PCIMultiColorIndex wedgeInk = this._wedge.Patches[index].Ink; 
			for( int i = 0; i < this._standard.Patches.Count; i++ )
			{
				if(  this._standard.Patches[i].Ink.Equals(wedgeInk)  )
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Takes (row, col), the reverse of SelectPatch's (col, row); -1 for col invalidates the
		/// whole row, -1 for row the whole column, both -1 the whole control.
		/// </summary>
		public void InvalidatePatch(int row, int col)
		{
			//userdefined size validatied
			if (col >= this._colsPerRow)
				return;

			if (row >= _rowsPerWedge)
				return;
			if (col == -1 && row == -1)
			{
				this.Invalidate();
				return;
			}
			else if (col == -1)
			{
				int y = this.GetPatchPosY(row);
				// The extra pixel covers the fill, which OnPaint draws at _patchSize + 1.
				this.Invalidate(new Rectangle(0, y, this.ClientRectangle.Width, _patchSize + 1));
			}
			else if (row == -1)
			{
				int x = this.GetPatchPosX(col);
				this.Invalidate(new Rectangle(x, 0, _patchSize + 1, this.ClientRectangle.Height));
			}
			else
			{
				int x = this.GetPatchPosX(col);
				int y = this.GetPatchPosY(row);
				this.Invalidate(new Rectangle(x, y, _patchSize + 1, _patchSize + 1));
			}
		}

		public void SelectPatch(int col, int row)
		{
			// Rejects negative coordinates, columns past the row end and cells beyond
			// NumberOfPatches, which also bounds the row.
			if (col < 0 || row < 0 || col >= this._colsPerRow || row * this._colsPerRow + col >= NumberOfPatches)
				return;

			_selCol = col;
			_selRow = row;

			ClearMultiPatch();

			// The multi list is replaced by this single patch, and ChangeSelection is raised even
			// when the patch was already selected.
			TableField tf = new TableField();
			tf.SelectedRow = row;
			tf.SelectedColumn = col;
			_multiList.Add(tf);

			InvalidatePatch(row, col);
			OnChangeSelection(new ChangeSelectionEventArgs(row, col));
		}

		private void RecalculateLayout()
		{
			if(this._rowsPerWedge>0 && this._colsPerRow>0)
			{
				int row = this._rowsPerWedge;
				int col = this._colsPerRow;

				if( _targetIDStrip )
				{
					row++;

                    // The strip must fit in two rows, so 60 target patches against 23 columns give
                    // 30 columns.
                    if (this._noTargetPatches > col * 2)
                        col = this._noTargetPatches / 2;
				}					                  

				// calc patchSize
				int x = this.Size.Width / col;
				int y = this.Size.Height / row;
				this._patchSize = x > y ? y : x;
				// Rounds the cell size down to an even number.
				this._patchSize = (this._patchSize / 2) * 2;
				this._orgX = (this.Size.Width - (col * _patchSize)) / 2;
				this._orgY = (this.Size.Height - (row * _patchSize)) / 2;
				// Subtracted after the origin is computed, so the pitch _patchSize + 2 equals the
				// cell size used for centring.
				this._patchSize -= 2;	// space between patches
			}
			else
                global::BasicTools.Logging.Logging.LogMessage("Cannot perform RecalculateLayout");
		}

		private int GetPatchPosX(int patchNo)
		{
			return _orgX + (patchNo * (_patchSize + 2));
		}

		private int GetPatchPosY(int patchNo)
		{
			if (_targetIDStrip == true)
				patchNo++;

			return _orgY + (patchNo * (_patchSize + 2));
		}

		/// <summary>
		/// Inverse of GetPatchPosX/GetPatchPosY; gap pixels belong to the patch to their left or
		/// above. With orgX 1 and a pitch of 26, X = 60 gives column (60 - 1) / 26 = 2.
		/// </summary>
		private void HitTest( System.Windows.Forms.MouseEventArgs e, out int row, out int col )
		{
			if (e.X > _orgX)
				col = (e.X - _orgX)/(_patchSize + 2);
			else
				col = -1;

			if (e.Y > _orgY)
			{
				row = (e.Y - _orgY)/(_patchSize + 2);

				// A click in the strip row yields -1.
				if(  _targetIDStrip)
					row = row -1;
			}
			else
				row = -1;

			// A cell past NumberOfPatches clears both coordinates, so callers see no patch at all.
			if (row * _colsPerRow + col >= NumberOfPatches)
			{
				row = -1;
				col = -1;
			}

			if (col >= this._colsPerRow)
				col = -1;

			if (row >= _rowsPerWedge)
				row = -1;
		}

		#region Event handlers

		protected override void OnPaint(PaintEventArgs pe)
		{
			Pen penBlack = new Pen(this.ForeColor, 1);
			Pen penSelect = new Pen(Color.DeepSkyBlue, 3);
			Pen penTrack = new Pen(Color.Gold, 3);

			// Inset keeps the 3-pixel frames inside the patch, so they do not spill into
			// neighbouring cells.
			penBlack.Alignment = PenAlignment.Inset;
			penSelect.Alignment = PenAlignment.Inset;
			penTrack.Alignment = PenAlignment.Inset;

			int x = 0;
			int y = 0;

			// paint patches
			for (int i = 0; i < this._rowsPerWedge; i++)
			{
				for (int j = 0; j < this._colsPerRow; j++)
				{
					if (i * _colsPerRow + j < NumberOfPatches)
					{
						x = this.GetPatchPosX(j);
						y = this.GetPatchPosY(i);
						pe.Graphics.DrawRectangle(penBlack, x, y, _patchSize, _patchSize);

						if( this._standard!=null && this._wedge!=null )
						{
							// A wedge patch whose ink the standard lacks (index -1) keeps its outline only.
							int standardIndex = this.GetPatchStandardIndex(j, i);
							if( standardIndex >= 0 )
							{
								Lab lab = this._standard.Patches[standardIndex].Target;
								Color fillColor = global::BasicTools.ColorTool.Lab2Color(lab.L, lab.a, lab.b);
								pe.Graphics.FillRectangle(new SolidBrush(fillColor), x, y, _patchSize + 1,_patchSize + 1);
							}
						}
					}
				}
			}

			// paint selected color
			if (_selCol>=0 && _selRow>=0)
			{
				// paint multi selected patches
				if (this._isMultiSelectEnabled == false && this._multiList.Count == 0)
				{
					x = GetPatchPosX(_selCol) + 1;
					y = GetPatchPosY(_selRow) + 1;
					pe.Graphics.DrawRectangle(penSelect, x, y, _patchSize - 1, _patchSize - 1);
				}
				else
				{
					foreach (TableField multiPatch in _multiList)
					{
						x = GetPatchPosX(multiPatch.SelectedColumn) + 1;
						y = GetPatchPosY(multiPatch.SelectedRow) + 1;
						pe.Graphics.DrawRectangle(penSelect, x, y, _patchSize - 1, _patchSize - 1);
					}
				}
			}

			// paint hotpatch
			if (_hotCol >= 0 && _hotRow >= 0)
			{
				x = GetPatchPosX(_hotCol) + 1;
				y = GetPatchPosY(_hotRow) + 1;
				pe.Graphics.DrawRectangle(penTrack, x, y, _patchSize - 1, _patchSize - 1);
			}

			// paint currentcell
			if (_focus && _selCol>=0 && _selRow >=0)
			{
				x = GetPatchPosX(_selCol) + 2;
				y = GetPatchPosY(_selRow) + 2;
				// Drawn last, inside the blue and gold frames, and only while the control has
				// focus.
				ControlPaint.DrawFocusRectangle(pe.Graphics, new Rectangle(x, y, _patchSize - 3, _patchSize - 3));
			}

			base.OnPaint(pe);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys would otherwise be used for dialog navigation; returning true sends them
			// to OnKeyDown.
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			this.RecalculateLayout();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			int oldHotCol = _hotCol;
			 int oldHotRow = _hotRow;
			 // HitTest writes straight into the hot fields; the old values are kept so both the
			 // old and new patch get repainted.
			 this.HitTest(e, out _hotRow, out _hotCol);

			if ((this._hotCol != oldHotCol) || (this._hotRow != oldHotRow))
			{
				this.InvalidatePatch(oldHotRow, oldHotCol);
				this.InvalidatePatch(_hotRow, _hotCol);
			}
		}

		private void OnMouseLeave(object sender, EventArgs e)
		{
			int lastHotCol = this._hotCol;
			int lastHotRow = this._hotRow;
			this._hotCol = -1;
			this._hotRow = -1;
			this.InvalidatePatch(lastHotRow, lastHotCol);
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			int oldCol = this._selCol;
			int oldRow = this._selRow;
			this.HitTest(e, out _selRow, out _selCol);

			if (this._isMultiSelectEnabled == true)
			{
				bool isFound = false;

				// Shift or Ctrl toggles the clicked patch: it is removed if already listed,
				// otherwise added below; a plain click replaces the list.
				if ( ((ModifierKeys & Keys.Shift) == Keys.Shift ) || ((ModifierKeys & Keys.Control) == Keys.Control ) )
				{
					for( int i = 0; i < this._multiList.Count; i++ )
					{
						TableField multiPatch = this._multiList[i];
						if( multiPatch.SelectedColumn == this._selCol && multiPatch.SelectedRow == this._selRow )
						{
							this.InvalidatePatch(this._multiList[i].SelectedRow, this._multiList[i].SelectedColumn);
							this._multiList.RemoveAt(i);
							isFound = true;
							break;
						}
					}
				}
				else
				{
					this.ClearMultiPatch();
				}

				// A click outside the grid empties the list, and isFound stops a -1 entry being
				// added.
				if (this._selRow == -1 || this._selCol == -1)
				{
					if (this._multiList.Count > 0)
					{
						this.ClearMultiPatch();
					}
					isFound = true;
				}

				if (isFound == false)
				{
					TableField tf = new TableField();
					tf.SelectedRow = this._selRow;
					tf.SelectedColumn = this._selCol;
					this._multiList.Add(tf);

				}
				this.InvalidatePatch(oldRow, oldCol);
				this.InvalidatePatch(_selRow, _selCol);
				// In multi-select mode the event fires on every click, including clicks outside
				// the grid with row and column -1.
				OnChangeSelection(new ChangeSelectionEventArgs(_selRow, _selCol));
			}
			else
			{
				if (this._multiList.Count > 0)
				{
					this.ClearMultiPatch();
				}

				// Without multi-select, the event fires only when the click lands on a different
				// cell; a click outside the grid sets the selection to -1.
				if (( _selCol != oldCol || _selRow != oldRow ))
				{
					this.InvalidatePatch(oldRow, oldCol);
					this.InvalidatePatch(_selRow, _selCol);
					OnChangeSelection(new ChangeSelectionEventArgs(_selRow, _selCol));
				}
			}		
		}

		private void OnEnterFocus(object sender, EventArgs e)
		{
			this._focus = true;
			this.InvalidatePatch(this._selRow, this._selCol);
		}

		private void OnLeaveFocus(object sender, EventArgs e)
		{
			this._focus = false;
			this.InvalidatePatch(this._selRow, this._selCol);
		}

		// change current cell with cursor keys
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Right)
			{
				SelectPatch(this._selCol + 1, this._selRow);
			}
			else if (e.KeyData == Keys.Left)
			{
				SelectPatch(this._selCol - 1, this._selRow);
			}

			if (e.KeyData == Keys.Down)
			{
				SelectPatch(this._selCol, this._selRow + 1);
			}
			else if (e.KeyData == Keys.Up)
			{
				// Up is range-checked here; Left, Right and Down rely on SelectPatch's bounds
				// check.
				if (this._selRow > 0)
					SelectPatch(this._selCol, this._selRow - 1);
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Carries the new row and column, either of which can be -1 after a mouse click outside
		/// the grid.
		/// </summary>
		public event EventHandler<ChangeSelectionEventArgs> ChangeSelection;

		protected virtual void OnChangeSelection(ChangeSelectionEventArgs e)
		{
			if (ChangeSelection != null)
				ChangeSelection(this, e);
		}
		#endregion
	}
}
