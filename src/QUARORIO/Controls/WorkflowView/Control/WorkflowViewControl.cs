/*
 * Extends the WinForms DataGridView into a read-only grid whose row 0 is custom-painted as a
 * header, with printer details in columns 3 and up, and whose body rows hold workflow and
 * hotfolder cells with their own selection rules. Mouse and keyboard gestures are routed through
 * MakeSingleSelection, MakeToggleSelection or MakeAnchorSelection. These set cell Selected flags,
 * mirror them onto each cell's paired cell, and keep the Guid lists of selected workflow and
 * hotfolder rows in step through ChangeHFWFSelectionState. _anchor is the cell that shift ranges
 * and arrow keys start from. _selectionInProgress holds back SelectionChanged so that each gesture
 * raises it once, after all flags are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.ControlParts;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.Interfaces;
using QUARORIO.Controls.WorkflowView.Classes;
using QUARORIO.Controls.Properties;

using System.Management;

namespace QUARORIO.Controls.WorkflowView.Control
{
	public class WorkflowViewControl : DataGridView
	{
		/// <summary>
		/// Origin for shift-click ranges and arrow-key moves. It is set by single and toggle
		/// selection and left unchanged by range selection, so repeated shift-clicks all pivot on
		/// the same cell. It is null when nothing is anchored, and then OnKeyDown does nothing.
		/// </summary>
		private DataGridViewBaseCell _anchor;
		/// <summary>
		/// While true, OnSelectionChanged swallows the event, so the many Selected changes made in
		/// one gesture end in a single notification.
		/// </summary>
		private bool _selectionInProgress;
		/// <summary>
		/// Row IDs of selected workflow rows, with no duplicates. They are kept in step with cell
		/// Selected flags only through ChangeHFWFSelectionState and SelectionClear.
		/// </summary>
		private List<Guid> _selWFs = new List<Guid>();
		/// <summary>
		/// HFID values of selected hotfolder rows, with the same upkeep as the workflow list.
		/// </summary>
		private List<Guid> _selHFs = new List<Guid>();

		public WorkflowViewControl()
			: base()
		{
			// Cells cannot be edited, so clicks only drive the selection logic below.
			ReadOnly = true;
		}

		public IList<Guid> SelectedWorkflows
		{
			get
			{
				// AsReadOnly gives a wrapper over the live list, so callers see later selection
				// changes but cannot modify it.
				return _selWFs.AsReadOnly();		
			}
		}
		
		public IList<Guid> SelectedHotfolders
		{
			get
			{
				return _selHFs.AsReadOnly();		
			}
		}

		/// <summary>
		/// Events
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			// Set before any Selected flag changes, so the grid's own SelectionChanged calls
			// during the work are suppressed.
			_selectionInProgress = true;
		
			// A column or row index of -1 (a header click) is not guarded before this lookup.
			DataGridViewCell c = base[e.ColumnIndex, e.RowIndex];
			if (c != null)
			{
				if (e.Button == MouseButtons.Right) // Do not change selection state if right click and the item is already selected. WorkFlow view store the selection
				{
					if (!c.Selected)
					{
						// Right-clicking an unselected cell replaces the selection. Right-clicking
						// a selected cell keeps a multi-selection intact.
						MakeSingleSelection(c);
					}
				}
				else
				{
					if (ModifierKeys.HasFlag(Keys.Control)) // Make toggle selection (make selected as unselected and vice/verse)
					{
						MakeToggleSelection(c);
					}
					else if (ModifierKeys.HasFlag(Keys.Shift)) // Make selection between anchor(the last selected) item and the case one
					{
						MakeAnchorSelection(c);
					}
					else
					{
						MakeSingleSelection(c);
					}
				}
			}
			else
			{
				SelectionClear();
			}

			_selectionInProgress = false;
			// Raised once here, after the flag is cleared, so it now reaches the base handler.
			OnSelectionChanged(new EventArgs());
			Invalidate();

			// Only header-row clicks get the grid's built-in mouse-down handling. For body rows it
			// is skipped, so the built-in selection cannot override the selection just made.
			if (e.RowIndex == 0)
			{
				base.OnCellMouseDown(e);
			}
			
		}

		/// <summary>
		/// Keeps a workflow or hotfolder cell and its partner in the same state. The partner is the
		/// next column, except that a cell in column 1 pairs with column 0. For example, a click in
		/// column 0 mirrors onto column 1, and a click in column 1 mirrors back onto column 0. The
		/// partner's ID bookkeeping then runs with the partner's own CellType.
		/// </summary>
		private void CheckIfWorkflowOrHfAndSelectStandardCell(DataGridViewCell item)
		{
			if (((DataGridViewBaseCell)item).CellType == CellType.WorkFlow || ((DataGridViewBaseCell)item).CellType == CellType.HotFolder)
			{
				DataGridViewCell cSelLabel = base[item.ColumnIndex + 1, item.RowIndex];
				if (item.ColumnIndex == 1)
					cSelLabel = base[item.ColumnIndex - 1, item.RowIndex];
				cSelLabel.Selected = item.Selected;
				ChangeHFWFSelectionState(cSelLabel);
			}
		}

		/// <summary>
		/// base.OnKeyDown is never called, so the grid's default key navigation is replaced
		/// entirely by the moves below. Every move goes through MakeSingleSelection, which moves
		/// _anchor, so the next key press continues from the new cell.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_anchor != null)
			{
				// Standardization of responding to keyboard up, down event: 
				// simulate mouse shift + click to do selection depend on ctrl-key pressed or not
				bool isSelectionChange = false;
				_selectionInProgress = true;
				// Candidate cells for Ctrl+A come from column 0 of each row that matches the
				// anchor's type (and, for workflows, its parent). If nothing matches, all
				// hotfolder rows are used instead.
				IList<DataGridViewBaseCell> cT = GetCellsForCellTypeAndAnchorParent(_anchor.CellType);
				if (cT.Count == 0)
				{
					cT = GetCellsForCellTypeAndAnchorParent(CellType.HotFolder);
				}
				if (e.Control && e.KeyCode == Keys.A)
				{
					SelectionClear();
					DataGridViewBaseCell cFirst = cT.FirstOrDefault(x => x.Visible);
					if (cFirst != null)
					{
						// Moves the grid's current cell to the first visible candidate before the
						// candidates are marked selected.
						CurrentCell = cFirst;
					}
					foreach (DataGridViewBaseCell item in cT)
					{
						if (item.Visible)
						{
							item.Selected = true;
							ChangeHFWFSelectionState(item);
							CheckIfWorkflowOrHfAndSelectStandardCell(item);
							isSelectionChange = true;
						}
					}
				}
				else if (e.KeyCode == Keys.Left)
				{
					if (_anchor.ColumnIndex > 0)
					{
						DataGridViewCell c = base[_anchor.ColumnIndex - 1, _anchor.RowIndex];
						MakeSingleSelection(c);
						isSelectionChange = true;
					}
				}
				else if (e.KeyCode == Keys.Right)
				{
					if (_anchor.ColumnIndex < Columns.Count - 1)
					{
						DataGridViewCell c = base[_anchor.ColumnIndex + 1, _anchor.RowIndex];
						// From column 0 of a workflow or hotfolder row, column 1 is its paired
						// cell. The move therefore jumps two columns, to column 2.
						if (_anchor.ColumnIndex == 0) // First Column wich is display only, is not selectable
						{
							if (_anchor.CellType == CellType.WorkFlow || _anchor.CellType == CellType.HotFolder)
							{
								c = base[_anchor.ColumnIndex + 2, _anchor.RowIndex];
							}
						}

						MakeSingleSelection(c);
						isSelectionChange = true;
					}
				}
				else if (e.KeyCode == Keys.Up)
				{
					// Row 0 is the header, so moving up stops at row 1.
					if (_anchor.RowIndex > 1)
					{
						int index = 1;
						DataGridViewCell c = base[_anchor.ColumnIndex, _anchor.RowIndex - index];

						// Skips hidden rows. For example, from row 5 with rows 4 and 3 hidden,
						// index grows to 3 and row 2 is chosen. If every row up to row 1 is
						// hidden, the last cell checked is invisible, so nothing changes.
						while (!c.Visible && (_anchor.RowIndex - index) > 1)
						{
							c = base[_anchor.ColumnIndex, _anchor.RowIndex - ++index];							
						}
						
						if (c.Visible)
						{
							MakeSingleSelection(c);
							isSelectionChange = true;
						}
					}
				}
				else if (e.KeyCode == Keys.Down)
				{
					// The last grid row is never a target, which matches the range scanned by
					// GetCellsForCellTypeAndAnchorParent.
					if (_anchor.RowIndex < Rows.Count - 1)
					{
						int index = 1;
						DataGridViewCell c = base[_anchor.ColumnIndex, _anchor.RowIndex + index];

						while (!c.Visible && (_anchor.RowIndex + index) < Rows.Count - 1)
						{
							c = base[_anchor.ColumnIndex, _anchor.RowIndex  + ++index];
						}

						if (c.Visible)
						{
							MakeSingleSelection(c);
							isSelectionChange = true;
						}

					}
				}
				_selectionInProgress = false;
				
				if (isSelectionChange)
				{
					OnSelectionChanged(new EventArgs());
				}
				Invalidate();
			}
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			DataGridViewBaseCell c = this[e.ColumnIndex, e.RowIndex] as DataGridViewBaseCell;

			if (c == null) return;

			// Row 0 is drawn entirely here, and e.Handled then stops the grid's own painting of
			// it. Columns 0 to 2 show their text value. Later columns show printer details taken
			// from an IPrinterContainer in the cell's Tag.
			if (e.RowIndex == 0)
			{
				if (e.ColumnIndex >= 0)
				{
					using (SolidBrush brush = new SolidBrush(WorkflowViewConstants.HeaderDefaultBackColor))
						e.Graphics.FillRectangle(brush, e.CellBounds);
					SizeF textSize;
					int HorizAlignment = 0;

					if (e.ColumnIndex < 3)
					{
						// The value is passed through GetShortString with the cell width, and the
						// returned text is centered. For example, a 100 px cell at Left 200 with a
						// 40 px string draws at x = 30 + 200 = 230, at y = 3.
						string shortStringFIle = StringSizeHelper.GetShortString(c.Value.ToString(), WorkflowViewConstants.HeaderFont, e.CellBounds.Width, e.Graphics);

						textSize = e.Graphics.MeasureString(
							shortStringFIle,
							WorkflowViewConstants.HeaderFont);

						HorizAlignment = (int)(((e.CellBounds.Width - textSize.Width) / 2f) + e.CellBounds.Left);
						using (SolidBrush textBrush = new SolidBrush(WorkflowViewConstants.HeaderDefaultForeColor))
							e.Graphics.DrawString(shortStringFIle, WorkflowViewConstants.HeaderFont, textBrush,
							HorizAlignment, 3);
					}
					else
					{
						if (c.Selected)
						{
							using (SolidBrush brush = new SolidBrush(WorkflowViewConstants.SelectedCellBackgroundColor))
								e.Graphics.FillRectangle(brush, e.CellBounds);
						}

						if (c.Tag is IPrinterContainer)
						{
							IPrinterContainer p = (IPrinterContainer)c.Tag;

							if (c.IsHovered)
							{
								using (SolidBrush brush = new SolidBrush(WorkflowViewConstants.HoverBackgroundColor))
									e.Graphics.FillRectangle(brush, e.CellBounds);
								using (Pen pen = new Pen(WorkflowViewConstants.SelectedCellBorderColor, 2))
								{
									// A 2 px hover border, inset by 2 px so it stays inside the
									// cell bounds.
									e.Graphics.DrawRectangle(pen, e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4);
								}
							}


							string shortString = StringSizeHelper.GetShortString(p.PrinterName, WorkflowViewConstants.HeaderFont, e.CellBounds.Width, e.Graphics);
							textSize = e.Graphics.MeasureString(
								shortString,
								WorkflowViewConstants.HeaderFont);
							HorizAlignment = (int)(((e.CellBounds.Width - textSize.Width) / 2f) + e.CellBounds.Left);
							using (SolidBrush textBrush = new SolidBrush(WorkflowViewConstants.HeaderDefaultForeColor))
								e.Graphics.DrawString(shortString, WorkflowViewConstants.HeaderFont, textBrush, HorizAlignment, 3);

							if (p.PrinterImage != null)
							{
								HorizAlignment = ((e.CellBounds.Width - p.PrinterImage.Width) / 2) + e.CellBounds.Left;
								// The image sits 1 px below the name, which starts at y = 3.
								int VertAlignment = 3 + (int)textSize.Height + 1;
								e.Graphics.DrawImage(p.PrinterImage, new Point(HorizAlignment, VertAlignment));

								// Image for printer state
								int statusImageVertAlignment = 25;
								// The state icon is drawn 6 px to the right of the printer image
								// at a fixed y of 25. Error and Warning share the same icon, and
								// states not listed in the switch get no icon.
								int statusimageHorizAlignment = HorizAlignment + p.PrinterImage.Width + 6;

								Image stateImage = null;

								switch (p.State)
								{
									case QuarorioControlConstants.OverviewWorkFlowState.Error:
										stateImage = Resources.PrinterError;
										break;
									case QuarorioControlConstants.OverviewWorkFlowState.Held:
										stateImage = Resources.PrinterHold;
										break;
									case QuarorioControlConstants.OverviewWorkFlowState.InProces:
										stateImage = Resources.PrinterReady;
										break;
									case QuarorioControlConstants.OverviewWorkFlowState.Warning:
										stateImage = Resources.PrinterError;
										break;
                                    case QuarorioControlConstants.OverviewWorkFlowState.NotCalibrated:
                                        stateImage = Resources.PrinterNeedsCalibration;
                                        break;
								}

								if (stateImage != null)
								{
									e.Graphics.DrawImage(stateImage, new Point(statusimageHorizAlignment, statusImageVertAlignment));
								}
							}
						}
					}

					// Draws a vertical separator on the right edge of every header cell except the
					// last column, inset 5 px from the top and bottom.
					if (c.DataGridView != null && e.ColumnIndex < c.DataGridView.ColumnCount - 1)
					{
						using (Pen pen = new Pen(WorkflowViewConstants.HeaderDefaultBorderColor, 2))
						{
							e.Graphics.DrawLine(pen,
								new Point(e.CellBounds.Left + e.CellBounds.Width - 1, 5),
								new Point(e.CellBounds.Left + e.CellBounds.Width - 1, e.CellBounds.Height - 5));
						}
					}

					e.Handled = true;
				}
			}
			else if (c.Selected && c.ColumnIndex >= 3)
			{
				// A selected body cell in a printer column that has no value is deselected here,
				// during painting, and its ID bookkeeping is updated.
				if (c.Value == null || c.Value.ToString() == string.Empty)
				{
					c.Selected = false;
					ChangeHFWFSelectionState(c);
				}
			}

			base.OnCellPainting(e);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			// Suppressed while a gesture is still changing flags. The gesture raises the event
			// itself once it is done.
			if (!_selectionInProgress)
			{
				base.OnSelectionChanged(e);
			}
		}

		protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
		{
			DataGridViewBaseCell c = this[e.ColumnIndex, e.RowIndex] as DataGridViewBaseCell;

			if (c != null)
			{
				c.IsHovered = true;

				// Hovering either cell of a workflow or hotfolder pair highlights both, using the
				// same partner rule as CheckIfWorkflowOrHfAndSelectStandardCell. Both cells are
				// invalidated so they repaint.
				if (c.CellType == CellType.WorkFlow || c.CellType == CellType.HotFolder)
				{
					DataGridViewBaseCell cT = this[e.ColumnIndex + 1, e.RowIndex] as DataGridViewBaseCell;
					if (e.ColumnIndex == 1)
						cT = this[e.ColumnIndex - 1, e.RowIndex] as DataGridViewBaseCell;

					if (cT != null)
					{
						cT.IsHovered = true;
					}
					this.InvalidateCell(cT);
				}
				
				// Only cells drawn in the ProofStandardLinkCell style show the hand cursor.
				// Entering any other cell resets the cursor to the default.
				if (c.CellDrawStringStyle == CellDrawStringStyle.ProofStandardLinkCell)
				{
					this.Cursor = Cursors.Hand;
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
				this.InvalidateCell(c);
			}

			base.OnCellMouseEnter(e);
		}

		protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
		{
			DataGridViewBaseCell c = this[e.ColumnIndex, e.RowIndex] as DataGridViewBaseCell;

			if (c != null)
			{
				c.IsHovered = false;

				// Clears hover on the partner cell as well, mirroring OnCellMouseEnter.
				if (c.CellType == CellType.WorkFlow || c.CellType == CellType.HotFolder)
				{
					DataGridViewBaseCell cT = this[e.ColumnIndex + 1, e.RowIndex] as DataGridViewBaseCell;
					if (e.ColumnIndex == 1)
						cT = this[e.ColumnIndex - 1, e.RowIndex] as DataGridViewBaseCell;
					if (cT != null)
					{
						cT.IsHovered = false;
					}
					this.InvalidateCell(cT);
				}

				this.InvalidateCell(c);
			}

			base.OnCellMouseLeave(e);
		}

		/// <summary>
		/// Deselects every selected cell and empties both ID lists. It does not touch _anchor.
		/// </summary>
		private void SelectionClear()
		{
			foreach (object item in SelectedCells)
			{
				((DataGridViewCell)item).Selected = false;
			}

			_selHFs.Clear();
			_selWFs.Clear();
		}

		/// <summary>
		/// Selects only the given cell, records its row ID, makes it the current cell and the new
		/// anchor, then mirrors the selection onto its paired cell. The cell must be a
		/// DataGridViewBaseCell, because the anchor assignment casts it.
		/// </summary>
		private void MakeSingleSelection(DataGridViewCell item)
		{
			SelectionClear();
			item.Selected = true;
			ChangeHFWFSelectionState(item);
			CurrentCell = item;
			_anchor = (DataGridViewBaseCell)item;
			CheckIfWorkflowOrHfAndSelectStandardCell(item);
		}

		private void MakeToggleSelection(DataGridViewCell item)
		{
			// Ctrl-click adds or removes a cell only when it is compatible with the anchor.
			// Otherwise it starts a new single selection, so a multi-selection never mixes
			// hotfolders with workflows or workflows of different parents.
			if (_anchor == null || IsCellsCompatibleForSelection(_anchor, item))
			{
				item.Selected = !item.Selected;
				ChangeHFWFSelectionState(item);
				CheckIfWorkflowOrHfAndSelectStandardCell(item);
				if (SelectedCells.Count > 0)
				{
					// After a toggle the clicked cell becomes the anchor if anything is still
					// selected. If nothing remains selected, the anchor is dropped.
					_anchor = (DataGridViewBaseCell)item;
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

		private void MakeAnchorSelection(DataGridViewCell actionItem)
		{
			DataGridViewBaseCell c = actionItem as DataGridViewBaseCell;
			bool compare = false;
			// A range is allowed only between two workflow cells with the same ParentID, or
			// between two hotfolder cells. With no anchor, compare stays false, so the row check
			// below is never reached.
			if (_anchor != null && c.CellType == CellType.WorkFlow && _anchor.CellType == CellType.WorkFlow && c.ParentID.Equals(_anchor.ParentID))
			{
				compare = true;
			}
			if (!compare)
			{
				compare = _anchor != null && c.CellType == CellType.HotFolder && _anchor.CellType == CellType.HotFolder;
			}

			if (!compare || actionItem.RowIndex == _anchor.RowIndex)
			{
				MakeSingleSelection(c);
				return;
			}

			IList<DataGridViewBaseCell> ctype = GetCellsForCellTypeAndAnchorParent(_anchor.CellType);

			bool started = false;

			// The candidates are column 0 cells in top-to-bottom row order. started flips at each
			// boundary row, and both boundaries count as selected. For example, with the anchor on
			// row 4 and a click on row 7, rows 4 to 7 are selected. Every other candidate is
			// deselected, and so is any hidden row inside the range.
			foreach (DataGridViewBaseCell item in ctype)
			{
				bool isBoundary = (item.RowIndex == _anchor.RowIndex || item.RowIndex == c.RowIndex);

				if (isBoundary)
				{
					started = !started;
				}

				item.Selected = (started || isBoundary) && item.Visible;

				ChangeHFWFSelectionState(item);
				CheckIfWorkflowOrHfAndSelectStandardCell(item);
			}
		}

		/// <summary>
		/// Scans column 0 of every row except the last. It returns all hotfolder cells, or only the
		/// workflow cells whose ParentID equals the anchor's. The workflow case therefore needs a
		/// non-null _anchor.
		/// </summary>
		private IList<DataGridViewBaseCell> GetCellsForCellTypeAndAnchorParent(CellType cellType)
		{
			List<DataGridViewBaseCell> ctype = new List<DataGridViewBaseCell>();

			for (int i = 0; i < Rows.Count - 1; i++)
			{
				DataGridViewBaseCell item = this[0, i] as DataGridViewBaseCell;

				if (item != null && item.CellType == cellType)
				{
					bool r = cellType == CellType.HotFolder || (cellType == CellType.WorkFlow && item.ParentID.Equals(_anchor.ParentID));

					if (item.CellType == cellType && r)
					{
						ctype.Add(item);
					}
				}
			}

			return ctype;
		}

		/// <summary>
		/// Returns false for cells that are not DataGridViewBaseCell and for cells of type Unknown.
		/// It returns true for any two hotfolders, and otherwise requires the same type and the
		/// same ParentID.
		/// </summary>
		private bool IsCellsCompatibleForSelection(DataGridViewCell c1, DataGridViewCell c2)
		{
			DataGridViewBaseCell c1Temp = c1 as DataGridViewBaseCell;
			if (c1Temp == null)
				return false;

			DataGridViewBaseCell c2Temp = c2 as DataGridViewBaseCell;
			if (c2Temp == null)
				return false;
			if (c1Temp.CellType == CellType.Unknown)
				return false;
			if (c2Temp.CellType == CellType.Unknown)
				return false;
			if (c1Temp.CellType == CellType.HotFolder && c2Temp.CellType == CellType.HotFolder)
				return true;
			return c1Temp.CellType == c2Temp.CellType && c1Temp.ParentID == c2Temp.ParentID;
		}

		private void ChangeHFWFSelectionState(DataGridViewCell item)
		{
			// Rows that are not DataGridViewBaseRow are ignored. The IDs come from the row, not
			// the cell, so both cells of a pair map to the same ID.
			DataGridViewBaseRow thisRow = Rows[item.RowIndex] as DataGridViewBaseRow;

			if (thisRow != null)
			{

				if (((DataGridViewBaseCell)item).CellType == CellType.HotFolder)
				{
					if (item.Selected)
					{
						if (!_selHFs.Contains(thisRow.HFID))
							_selHFs.Add(thisRow.HFID);
					}
					else
					{
						if (_selHFs.Contains(thisRow.HFID))
							_selHFs.Remove(thisRow.HFID);
					}
				}
				else if (((DataGridViewBaseCell)item).CellType == CellType.WorkFlow)
				{
					if (item.Selected)
					{
						if (!_selWFs.Contains(thisRow.ID))
							_selWFs.Add(thisRow.ID);
					}
					else
					{
						if (_selWFs.Contains(thisRow.ID))
							_selWFs.Remove(thisRow.ID);
					}
				}
				else
				{
					// Any cell that is neither a hotfolder nor a workflow empties both ID lists,
					// whatever its Selected state.
					_selHFs.Clear();
					_selWFs.Clear();
				}
			}
		}
	}
}
