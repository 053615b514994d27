/*
 * Draws a DataGridView button cell normally while Enabled is true, and otherwise as a greyed-out
 * button with grey caption text. The flag changes only how the cell is painted. Clone carries the
 * flag over, because the grid builds new cells by cloning a column's cell template.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// A button cell that can be disabled: it is then drawn greyed out (clicks still reach the
    /// grid; its owner checks Enabled).
    /// </summary>
    public class QuarorioDataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        private bool _enabled = true;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public override object Clone()
        {
            QuarorioDataGridViewDisableButtonCell cell = (QuarorioDataGridViewDisableButtonCell)base.Clone();
            // The base clone gives a new instance of this type with _enabled at its initial true,
            // so the flag has to be copied here or every cloned cell would paint enabled.
            cell.Enabled = _enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (_enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // The disabled path paints everything itself instead of calling base, so it checks the
            // paintParts mask and draws only the parts the grid asked for.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (SolidBrush background = new SolidBrush(cellStyle.BackColor))
                    graphics.FillRectangle(background, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // The button is shifted right and down by the left and top border widths and shrunk by
            // the right and bottom widths, which keeps it inside the border painted above.
            Rectangle buttonArea = cellBounds;
            Rectangle buttonAdjustment = BorderWidths(advancedBorderStyle);
            buttonArea.X += buttonAdjustment.X;
            buttonArea.Y += buttonAdjustment.Y;
            buttonArea.Height -= buttonAdjustment.Height;
            buttonArea.Width -= buttonAdjustment.Width;
            ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);

            // The caption comes from the cell's FormattedValue property, not the formattedValue
            // argument. Only a string value gets a caption; any other value leaves a blank
            // disabled button.
            string text = FormattedValue as string;
            if (text != null)
                TextRenderer.DrawText(graphics, text, DataGridView.Font, buttonArea, SystemColors.GrayText);
        }
    }
}
