/*
 * Lists the printers that a media change applies to, each with a check box, under a label naming
 * the source and target media. UpdateViewFromModel fills the rows and the label. Clicks toggle
 * only the local check box. OK sends each row to the controller as its own one-printer model, then
 * closes. Cancel closes without calling the controller.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CP.Dialogs.Interfaces;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs.Media
{
	public partial class MediaExchangePrinterDialogView : Form, IMediaExchangePrinterDialogView
	{
		private IMediaExchangePrinterDialogController _controller;

		public MediaExchangePrinterDialogView()
		{
			InitializeComponent();
			_dgv.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.CPLeftSidePanelRowBackground);
			_dgv.CellClick += OnDgvCellClick;
		}

		public void Init(IMediaExchangePrinterDialogController controller)
		{
			_controller = controller;
		}

		public void UpdateViewFromModel(IMediaExchangePrinterDialogModel model)
		{
			_dgv.Rows.Clear();
			foreach (IMediaExchangePrinterListItem item in model.Printers)
			{
				var row = new DataGridViewRow();
				row.Cells.AddRange(new DataGridViewCell[]
				{
					new DataGridViewCheckBoxCell
					{
						Value = item.Checked
					},
					new DataGridViewTextBoxCell
					{
						Value = item.Name
					}
				});
				row.Tag = item.Tag;
				_dgv.Rows.Add(row);
			}
			UpdateButtons();
			_exchangingMediaLabel.Text = string.Format("Changing media from {0} to {1} for the following printers", model.SourceMedia , model.TargetMedia);
		}

		/// <summary>
		/// OK is disabled when the list is empty, so there is nothing to confirm.
		/// </summary>
		private void UpdateButtons()
		{
			if(_dgv.RowCount == 0)
			{
				_buttonOK.Enabled = false;
				return;
			}

			_buttonOK.Enabled = true;
		}

		protected void OnDgvCellClick(Object sender, DataGridViewCellEventArgs e)
		{
			if(e.ColumnIndex < 0 || e.RowIndex < 0)
				return;

			// Uses the clicked indexes; only the check box column reacts.
			DataGridViewCell cell = _dgv[e.ColumnIndex, e.RowIndex];

			if(cell is DataGridViewCheckBoxCell)
			{
				cell.Value = !(bool)cell.Value;
			}
		}

		private void _buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void _buttonOK_Click(object sender, EventArgs e)
		{
			// The controller gets one UpdateModelFromView call per row. A row whose Tag is not a
			// PrinterBase ends the loop and returns, so the rows after it are never sent.
			for(int i = 0; i < _dgv.RowCount; i++)
			{
				PrinterBase pb = (_dgv.Rows[i].Tag as PrinterBase);

				if (pb == null)
					return;

				bool value = (bool) _dgv[0, i].Value;

				var item = new MediaExchangePrinterListItem(pb) {Checked = value};

				var model = new MediaExchangePrinterDialogModel();
				model.Printers.Add(item);
				_controller.UpdateModelFromView(model);
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		DialogResult IMediaExchangePrinterDialogView.ShowDialog()
		{
			return ShowDialog();
		}
	}
}
