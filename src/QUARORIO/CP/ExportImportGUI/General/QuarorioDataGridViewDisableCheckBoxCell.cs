/*
 * Paints a DataGridView check box cell normally while Enabled is true, and otherwise as a disabled
 * check box glyph, checked or unchecked, centred in the cell. Only painting depends on the flag.
 * Clone copies the flag so cells cloned from a column template keep it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// A check box cell that can be disabled: it is then drawn greyed out with its value; its
    /// owner makes it read-only as well.
    /// </summary>
    public class QuarorioDataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        private bool _enabled = true;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public override object Clone()
        {
            // The base clone leaves _enabled at true, so the flag is copied explicitly.
            QuarorioDataGridViewDisableCheckBoxCell cell = (QuarorioDataGridViewDisableCheckBoxCell)base.Clone();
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

            // Without base.Paint, the background and border are drawn here, each only when the
            // paintParts mask includes it.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (SolidBrush background = new SolidBrush(cellStyle.BackColor))
                    graphics.FillRectangle(background, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // Any value other than a boxed true, such as null, DBNull or a CheckState, is drawn
            // unchecked.
            bool isChecked = formattedValue is bool && (bool)formattedValue;
            // The glyph size is measured with the current renderer so centring fits the actual
            // glyph. For example, a 13x13 glyph in a 60x22 cell is drawn at X+23, Y+4, using
            // integer division.
            Size glyph = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedDisabled);
            Point location = new Point(cellBounds.X + (cellBounds.Width - glyph.Width) / 2,
                cellBounds.Y + (cellBounds.Height - glyph.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(graphics, location,
                isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled);
        }
    }
}
