/*
 * Shows a file-name text cell with a browse button painted into its right edge. Painting and
 * clicking both go through ShowsButton, so a click is handled only where a button is drawn.
 * Painting widens the right padding by the button width, which stops the text short of the button.
 * A left click inside the button opens an OpenFileDialog set up from the current value or the
 * column. The chosen path is then written and committed through the grid.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Grid cell with a file name and a browse button at its right edge. The button opens the
    /// open dialog with the filter and start folder of its <see cref="OpenFileColumn"/>; the chosen
    /// file becomes the cell value. A read-only cell shows no button.
    /// </summary>
    public class OpenFileCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Width in pixels of the button strip, also added to the right padding when painting.
        /// </summary>
        private const int ButtonWidth = 22;

        /// <summary>
        /// The browse button, relative to the cell.
        /// </summary>
        private Rectangle ButtonBounds(Rectangle cellBounds)
        {
            // For a 100 by 22 cell: x = 100 - 22 - 1 = 77, y = 1, width 22, height 19. The height
            // cannot go below 0 in very short cells.
            return new Rectangle(cellBounds.Width - ButtonWidth - 1, 1, ButtonWidth, Math.Max(0, cellBounds.Height - 3));
        }

        private bool ShowsButton(int rowIndex)
        {
            // No button without a grid, for a negative row index, or when the cell or the whole
            // grid is read-only.
            return DataGridView != null && rowIndex >= 0 && !ReadOnly && !DataGridView.ReadOnly;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool button = ShowsButton(rowIndex);
            if (button)
                cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + ButtonWidth, cellStyle.Padding.Bottom);

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The button is drawn only when the content foreground is being painted.
            if (!button || (paintParts & DataGridViewPaintParts.ContentForeground) == 0)
                return;

            Rectangle bounds = ButtonBounds(cellBounds);
            // ButtonBounds is relative to the cell, so it is moved to the cell's position on the
            // graphics.
            bounds.Offset(cellBounds.Location);
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            ControlPaint.DrawButton(graphics, bounds, ButtonState.Normal);
            TextRenderer.DrawText(graphics, "...", cellStyle.Font ?? DataGridView.Font, bounds, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// A click on the browse button opens the dialog.
        /// </summary>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || !ShowsButton(e.RowIndex))
                return;

            Rectangle cellBounds = DataGridView.GetCellDisplayRectangle(ColumnIndex, e.RowIndex, false);
            // e.Location is relative to the cell, so only the size of the display rectangle
            // matters for the hit test.
            if (!ButtonBounds(cellBounds).Contains(e.Location))
                return;

            OpenFileColumn column = OwningColumn as OpenFileColumn;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = true;
                if (column != null && !string.IsNullOrEmpty(column.OpenFileFilter))
                    dialog.Filter = column.OpenFileFilter;

                string current = Value as string;
                // The current value is used as the start only if it has no invalid path characters
                // and names an existing file; otherwise the column's default folder is used, if
                // one is set.
                if (!string.IsNullOrEmpty(current) && current.IndexOfAny(Path.GetInvalidPathChars()) < 0 && File.Exists(current))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(current);
                    dialog.FileName = Path.GetFileName(current);
                }
                else if (column != null && !string.IsNullOrEmpty(column.DefaultPathForOpenFileDlg))
                {
                    dialog.InitialDirectory = column.DefaultPathForOpenFileDlg;
                }

                if (dialog.ShowDialog(DataGridView) != DialogResult.OK)
                    return;

                // The cell is made current first, so the dirty notice and EndEdit apply to it;
                // EndEdit commits the new path and InvalidateCell repaints it.
                DataGridView.CurrentCell = this;
                Value = dialog.FileName;
                DataGridView.NotifyCurrentCellDirty(true);
                DataGridView.EndEdit();
                DataGridView.InvalidateCell(this);
            }
        }
    }
}
