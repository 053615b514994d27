/*
 * An image cell in a DataGridView that restyles its own row while painting. Even rows get a light
 * grey background and grid lines take a palette colour. Only the first selected row keeps left,
 * top and bottom borders, plus a blue vertical line drawn just inside the cell's left edge. A
 * not-calibrated tooltip is set when the shown bitmap is not 17 by 17 pixels.
 */
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Output
{
    public class StatusCell : DataGridViewImageCell
    {
        protected override void PaintBorder(
            Graphics graphics,
            Rectangle clipBounds, Rectangle bounds,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            //Colouring alternating row backcolor 
            if (RowIndex % 2 == 0)
            {
                // Odd rows keep the style's existing BackColor, so RowIndex 4 turns grey and 5
                // does not.
                cellStyle.BackColor = Color.FromArgb(239, 239, 239);
            }
           
            //get the pallet color for Grid line 
            DataGridView.GridColor = ProductPalette.Current.GetColor(ProductColors.TableCellDataBorder);

            // Only SelectedRows[0] is checked, so when several rows are selected just that one is
            // bordered; Count is tested first because indexing an empty collection throws.
            if (DataGridView.SelectedRows.Count > 0 && RowIndex == DataGridView.SelectedRows[0].Index)
            {
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            }
            else
            {
                // With every side cleared, unselected rows show no cell borders.
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }
            
            base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
        }

        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Reading Size throws on a null Value; nothing here clears the tooltip once set.
            if (((Bitmap)Value).Size != new Size(17, 17))
                ToolTipText = Resources.GuiElemements_OutputDetail_PrinterCalibration_StatusMsg_NotCalibrated;
            
            // Base paints background and image first, so the line below lands on top.
            base.Paint(graphics, clipBounds, cellBounds,
          rowIndex, elementState, value, formattedValue, errorText,
          cellStyle, advancedBorderStyle, paintParts);

            if (DataGridView.SelectedRows.Count > 0 && RowIndex == DataGridView.SelectedRows[0].Index)
            {
                using (Pen pen = new Pen(Color.FromArgb(96, 144, 190)))
                {
                    // For a cell at Left 100 with height 22, this draws from (101, Y) to (101,
                    // Y+22).
                    graphics.DrawLine(pen, new Point(cellBounds.Left + 1, cellBounds.Y), new Point(cellBounds.Left + 1, cellBounds.Y + cellBounds.Height));
                }
            }

        }
    }
}
