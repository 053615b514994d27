/*
 * A DataGridView text cell for calibration names that shades alternate rows, draws only top and
 * bottom borders on the selected row, and shows the cell value as a tooltip. PaintBorder changes
 * the style and border objects it is handed before calling the base method, so the changes apply
 * to the current paint pass. GetValue refreshes ToolTipText whenever the grid reads the value.
 */
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Output
{
    public class CalibrationNameCell : DataGridViewTextBoxCell
    {
        public CalibrationNameCell()
            : base()
        {
        }

        /// <summary>
        /// Used to style the cell background and borders
        /// </summary>
        protected override void PaintBorder(Graphics graphics, Rectangle clipBounds, Rectangle bounds, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            // Even rows (0, 2, 4…) get the tab background colour. Odd rows keep the BackColor the
            // style already has.
            if (RowIndex % 2 == 0)
            {
                cellStyle.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ColorTabBackGround);
            }

            // Only the row at SelectedRows[0] is compared. If several rows are selected, the
            // others are painted as unselected.
            if (DataGridView.SelectedRows.Count > 0 &&
                RowIndex == DataGridView.SelectedRows[0].Index)
            {
                // GridColor belongs to the whole grid, so this changes the line colour for every
                // cell painted after this one.
                DataGridView.GridColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.LiteBlue);
                cellStyle.SelectionForeColor = Color.FromArgb(0x00, 0x46, 0xb9);
                // No left or right border, plus single top and bottom borders, draws a horizontal
                // band across the selected row.
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            }
            else
            {
                // Unselected rows get no border on any side.
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }
            // The base method draws using the modified style and border settings.
            base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
        }

        /// <summary>
        /// Getting the cell value, Also to make a tool tip for the calibration name
        /// </summary>
        protected override object GetValue(int rowIndex)
        {
            object value = base.GetValue(rowIndex);

            // A null value leaves the previous ToolTipText in place.
            if (value != null)
            {
                // The tooltip shows the full text, so a name cut off by the column width can still
                // be read.
                this.ToolTipText = value.ToString();
            }

            return value;
        }
    }
}
