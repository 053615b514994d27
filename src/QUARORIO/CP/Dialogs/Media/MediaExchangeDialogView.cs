/*
 * Shows media exchange items in a grid and reports each user action to a controller as a small
 * model object tagged with a ViewAction. Init must run before the user can act, because every
 * handler calls the controller. UpdateViewFromModel rebuilds all rows from the model's Media list,
 * then restores the sort, the selection and the current cell. Toggling a check box, by click or
 * key, enables that row's printer button and sends a CheckedChanged model for the row. The printer
 * button sends RequestPrinterDialog, and OK or Cancel send their action and then close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CP.DataGridViewElements.Cells;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.MediaExchangeDialog;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs.Media
{
	public partial class MediaExchangeDialogView : Form, IMediaExchangeDialogView
	{
		private IMediaExchangeDialogController _controller;

		public MediaExchangeDialogView()
		{
			InitializeComponent();
			_dgv.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.CPLeftSidePanelRowBackground);
			_dgv.CellClick += OnDgvCellClick;

			_dgv.KeyUp += OnDgvKeyUp;
		}

		public void Init(IMediaExchangeDialogController controller)
		{
			_controller = controller;
		}

		public void UpdateViewFromModel(IMediaExchangeDialogModel model)
		{
			//Sore values
			DataGridViewColumn sortedColumn = _dgv.SortedColumn;
			SortOrder sortOrder = _dgv.SortOrder;
			// -1 means there was no current cell; the cell is restored at the end only if both
			// indexes were set and the row still exists.
			int col = -1;
			int row = -1;
			if (_dgv.CurrentCell != null)
			{
				row = _dgv.CurrentCell.RowIndex;
				col = _dgv.CurrentCell.ColumnIndex;
			}
			// Selection is saved by row position, not by item, so after the rebuild the same
			// positions are selected even if they now hold other items.
			var selectedIndexes = new List<int>();
			foreach (DataGridViewRow row1 in _dgv.SelectedRows)
				if (row1.Selected)
					selectedIndexes.Add(row1.Index);

			_dgv.Rows.Clear();
			foreach (IMediaExchangeListItem item in model.Media)
			{
				var row1 = new DataGridViewRow();
				// Cell order is relied on elsewhere: index 0 is the check box the handlers toggle,
				// and index 3 is the button cell they cast directly.
				row1.Cells.AddRange(new DataGridViewCell[]
				{
					new DataGridViewCheckBoxCell
					{
						Value = item.Checked
					},
					new DataGridViewTextBoxCell
					{
						Value = item.SourceMedia
					},
					new DataGridViewTextBoxCell
					{
						Value = item.TargetMedia
					},
					new DgvTextBoxCellWithButton
					{
						Value = item.PrinterDialogModel.ToString(),
						IsButtonEnabled = item.Checked
					}
				});
				var buttonCell = (row1.Cells[3] as DgvTextBoxCellWithButton);
				if (buttonCell != null)
					buttonCell.ButtonClicked += OnDgvButtonCellClick;

				// Handlers cast Tag to PaperTypeClass to name the media; the cast gives null for
				// any other type.
				row1.Tag = item.Tag;
				_dgv.Rows.Add(row1);
			}

			//Sort and Restore selection
			ListSortDirection sortDirection = ListSortDirection.Ascending;
			if(sortOrder == SortOrder.Descending)
				sortDirection = ListSortDirection.Descending;

			// With no earlier sort, the grid sorts ascending on column 1, the source media; for
			// example, the first call has SortOrder.None and sorts ascending on that column.
			if(sortedColumn == null)
				sortedColumn = _dgv.Columns[1];

			_dgv.Sort(sortedColumn, sortDirection);

			_dgv.ClearSelection();
			// Positions past the new row count are skipped: if rows 4 and 7 were selected and
			// there are now 5 rows, only row 4 is reselected.
			foreach (int i in selectedIndexes)
				if (i < _dgv.Rows.Count)
					_dgv.Rows[i].Selected = true;

			if (col != -1 && row != -1 && row < _dgv.Rows.Count)
				_dgv.CurrentCell = _dgv[col, row];
		}

		protected void OnDgvCellClick(Object sender, DataGridViewCellEventArgs e)
		{
			if(e.ColumnIndex < 0 || e.RowIndex < 0)
				return;
			
			DataGridViewCell cell = _dgv.CurrentCell;

			if(cell is DataGridViewCheckBoxCell)
			{
				// Value holds item.Checked as set in UpdateViewFromModel; the toggled value also
				// enables or disables the printer button in column 3 of the same row.
				bool value = !(bool)cell.Value;
				cell.Value = value;

				((DgvTextBoxCellWithButton)_dgv[3, e.RowIndex]).IsButtonEnabled = value;

				// Only the changed row goes to the controller, not the whole list.
				IMediaExchangeDialogModel model = CreateModelForCheckedChanged(e.RowIndex, value);

				_controller.UpdateModelFromView(model);
			}
		}
		
		protected void OnDgvButtonCellClick(Object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
				return;

			// The model holds just this row's item, so the controller knows which media the
			// printer dialog is for.
			CPTypes.PaperSettings.PaperTypeClass paperType = _dgv.Rows[e.RowIndex].Tag as CPTypes.PaperSettings.PaperTypeClass;
			var model = new MediaExchangeDialogModel(MediaExchangeDialogModel.ViewAction.RequestPrinterDialog);

			IMediaExchangeListItem item =
				new MediaExchangeListItem(paperType);

			model.Media.Add(item);
			_controller.UpdateModelFromView(model);
            
		}

		private void _buttonCancel_Click(object sender, EventArgs e)
		{
			// DialogResult is set before the controller is told and before Close.
			DialogResult = DialogResult.Cancel;
			var model = new MediaExchangeDialogModel(MediaExchangeDialogModel.ViewAction.Cancel);
			_controller.UpdateModelFromView(model);

			Close();
		}

		private void _buttonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			var model = new MediaExchangeDialogModel(MediaExchangeDialogModel.ViewAction.OK);
			_controller.UpdateModelFromView(model);

			Close();
		}

		private void OnDgvKeyUp(object sender, KeyEventArgs e)
		{
			// Any released key other than a navigation key toggles a current check box cell, the
			// same as a click, and every key is marked handled.
			e.Handled = true;
			// Navigation keys leave early, so moving through the grid never toggles a check box.
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Tab:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return;
			}
			DataGridViewCell cell = _dgv.CurrentCell;

			if(cell is DataGridViewCheckBoxCell)
			{
				bool value = !(bool)cell.Value;
				cell.Value = value;


				((DgvTextBoxCellWithButton) _dgv[3, cell.RowIndex]).IsButtonEnabled = value;

				IMediaExchangeDialogModel model = CreateModelForCheckedChanged(cell.RowIndex, value);

				_controller.UpdateModelFromView(model);
			}
		}
		
		/// <summary>
		/// Builds a one-item CheckedChanged model from the row's Tag and the new checked state.
		/// </summary>
		private IMediaExchangeDialogModel CreateModelForCheckedChanged(int rowIndex, bool itemChecked)
		{
			var model = new MediaExchangeDialogModel(MediaExchangeDialogModel.ViewAction.CheckedChanged);

			IMediaExchangeListItem item = new MediaExchangeListItem(_dgv.Rows[rowIndex].Tag as CPTypes.PaperSettings.PaperTypeClass);
			item.Checked = itemChecked;
			model.Media.Add(item);

			return model;
		}

		/// <summary>
		/// Explicit interface member that forwards to the modal Form.ShowDialog.
		/// </summary>
		DialogResult IMediaExchangeDialogView.ShowDialog()
		{
			return ShowDialog();
		}
	}
}
