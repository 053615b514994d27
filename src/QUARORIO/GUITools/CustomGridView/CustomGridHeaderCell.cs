using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.GUITools.CustomGridView
{
    /// <summary>
    /// Flat column header of the program's grids: the header's back colour, its text and a line
    /// under it. With drawSeparator (the default) a line at the right divides it from the next
    /// header; a header without text, like that of a button column, is made without it.
    /// </summary>
    public class CustomGridHeaderCell : DataGridViewColumnHeaderCell
    {
        private readonly bool _drawSeparator;

        public CustomGridHeaderCell()
            : this(true)
        {
        }

        public CustomGridHeaderCell(bool drawSeparator)
        {
            _drawSeparator = drawSeparator;
        }

        public override object Clone()
        {
            CustomGridHeaderCell clone = new CustomGridHeaderCell(_drawSeparator);
            clone.Value = Value;
            clone.Style = Style;
            clone.ContextMenuStrip = ContextMenuStrip;
            clone.ToolTipText = ToolTipText;
            return clone;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            using (SolidBrush back = new SolidBrush(cellStyle.BackColor))
            {
                graphics.FillRectangle(back, cellBounds);
            }
            using (Pen line = new Pen(SystemColors.ControlDark))
            {
                graphics.DrawLine(line, cellBounds.Left, cellBounds.Bottom - 1, cellBounds.Right - 1, cellBounds.Bottom - 1);
                if (_drawSeparator)
                {
                    graphics.DrawLine(line, cellBounds.Right - 1, cellBounds.Top + 4, cellBounds.Right - 1, cellBounds.Bottom - 5);
                }
            }
            string text = formattedValue as string;
            if (!string.IsNullOrEmpty(text))
            {
                Rectangle textBounds = new Rectangle(cellBounds.Left + 4, cellBounds.Top, cellBounds.Width - 8, cellBounds.Height);
                TextRenderer.DrawText(graphics, text, cellStyle.Font, textBounds, cellStyle.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }
    }
}
