using System;
using System.Globalization;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Text box cell for numbers: while it is edited, only digits, a sign, the decimal separator
    /// and editing keys are accepted.
    /// </summary>
    public class DataGridViewNumeric : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            Control editingControl = DataGridView.EditingControl;
            if (editingControl != null)
            {
                // The editing control is shared by all text box cells of the grid, so the filter
                // is attached once and taken off when editing ends.
                editingControl.KeyPress -= EditingControlKeyPress;
                editingControl.KeyPress += EditingControlKeyPress;
            }
        }

        public override void DetachEditingControl()
        {
            if (DataGridView != null && DataGridView.EditingControl != null)
                DataGridView.EditingControl.KeyPress -= EditingControlKeyPress;
            base.DetachEditingControl();
        }

        private static void EditingControlKeyPress(object sender, KeyPressEventArgs e)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)
                || format.NumberDecimalSeparator.IndexOf(e.KeyChar) >= 0
                || format.NegativeSign.IndexOf(e.KeyChar) >= 0
                || format.PositiveSign.IndexOf(e.KeyChar) >= 0)
                return;
            e.Handled = true;
        }
    }
}
