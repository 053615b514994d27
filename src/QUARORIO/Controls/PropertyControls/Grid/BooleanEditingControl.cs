/*
 * Hosts an owner-drawn ComboBox as the grid's in-cell editor for rows that show a boolean as one
 * of two answer strings. The grid sets the grid and the row index before
 * ApplyCellStyleToEditingControl reads that row's colours. A click opens the drop-down, and each
 * selection change marks the current cell dirty. The selected item itself is the value handed back
 * to the grid. Items are painted by hand in black on white, switching to system colours for the
 * focused, selected item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents the boolean editingi control
	/// </summary>
	public class BooleanEditingControl : ComboBox, IDataGridViewEditingControl
	{
		#region Fields (2) 
		
		private DataGridView _dataGridView;
		private bool _valueChanged;
		private int _rowIndex;
		
		#endregion Fields 
		
		#region IDataGridViewEditingControl Members (9)
		
		#region Properties (8) 
		
		public object EditingControlFormattedValue
		{
			get
			{
				// The formatted value is the selected item object, which is the answer string
				// picked from Items, not a bool.
				return SelectedItem;
			}
			set
			{
				SelectedItem = value;
			}
		}
		
		public int EditingControlRowIndex
		{
			get
			{
				return _rowIndex;
			}
			set
			{
				_rowIndex = value;
			}
		}
		
		public bool RepositionEditingControlOnValueChange
		{
			get
			{
				return false;
			}
		}
		
		public DataGridView EditingControlDataGridView
		{
			get
			{
				return _dataGridView;
			}
			set
			{
				_dataGridView = value;
			}
		}
		
		public bool EditingControlValueChanged
		{
			get
			{
				return _valueChanged;
			}
			set
			{
				_valueChanged = value;
			}
		}
		
		public Cursor EditingPanelCursor
		{
			get { return Cursor; }
		}
		
		#endregion Properties 
		
		#region Constructors (1) 
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BooleanEditingControl"/> class.
		/// </summary>
		public BooleanEditingControl()
		{
			IntegralHeight = true;
			// Owner drawing at a fixed item height routes all item painting through
			// BooleanEditingControl_DrawItem.
			DrawMode = DrawMode.OwnerDrawFixed;
			DrawItem += BooleanEditingControl_DrawItem;
			Click += BooleanEditingControl_Click;
		}
		
		#endregion Constructors 
		
		#region Methods (9) 
		
		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			if (dataGridViewCellStyle != null)
			{
				Font = dataGridViewCellStyle.Font;
			}
			ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
			BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
		}
		
		public void PrepareEditingControlForEdit(bool selectAll)
		{
            // No preparation needs to be done.
		}
		
		private void BooleanEditingControl_Click(object sender, EventArgs e)
		{
			// Opens the list on any click, so a single click is enough to choose an answer.
			DroppedDown = true;
		}

		private void BooleanEditingControl_DrawItem(object sender, DrawItemEventArgs e)
		{

			Graphics g = e.Graphics;
			SolidBrush foreColor = new SolidBrush(Color.Black);
			SolidBrush backColor = new SolidBrush(Color.White);
			// Highlights only when the state equals one of these two exact flag sets. Any other
			// combination, such as Selected without Focus, paints black on white.
			if (e.State == (DrawItemState.Focus | DrawItemState.NoAccelerator | DrawItemState.NoFocusRect | DrawItemState.Selected) ||
			    e.State == (DrawItemState.Focus | DrawItemState.Selected))
			{
				foreColor.Color = SystemColors.ControlText;
				backColor.Color = SystemColors.ControlLight;
			}
			int index = e.Index;
			// Index is -1 when the box paints without an item, for example the edit area with
			// nothing selected; item 0 is painted in that case.
			if (e.Index < 0)
			{
				index = 0;
			}
			g.FillRectangle(backColor, e.Bounds);
			// Drawing failures, such as an empty Items list or a non-string item, are swallowed so
			// painting goes on, and the brushes are still disposed below.
			try
			{
				g.DrawString((string) Items[index], e.Font, foreColor, e.Bounds);
			}
			catch (Exception)
			{
				
			}

			foreColor.Dispose();
			backColor.Dispose();
			
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			_valueChanged = true;
			// Needs EditingControlDataGridView to be set already. The dirty notice makes the grid
			// read the new selection when the edit ends.
			EditingControlDataGridView.NotifyCurrentCellDirty(true);
			base.OnSelectedIndexChanged(e);
		}
		
		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}
		
		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			return true;
		}
		
		#endregion Methods 
		#endregion
	}
}
