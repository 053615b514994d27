/*
 * Paints a grid cell that shows a small icon or color swatch in place of text for string or Color
 * values. Paint hands null and other values to the base text-box painting. For the two kinds it
 * handles, it raises SetCellFormat, fills the whole cell background according to selection state,
 * and draws the icon or swatch. It then draws a separator line along the bottom. GetSize fixes the
 * preferred width and keeps the base height.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Controls
{
    public class DataGridViewColor : DataGridViewTextBoxCell
    {
        #region Events
        /// <summary>
        /// Raised on every custom paint, before any drawing, with the row index, column 0 and the
        /// cell value; values handed to base painting do not raise it.
        /// </summary>
        public event FormatCellEventHandler SetCellFormat;
        #endregion

        /// <summary>
        /// Width in pixels of the left strip that holds the icon or swatch; the centring arithmetic
        /// below derives its sizes from it.
        /// </summary>
        private int _imgSize = 25;

        protected override System.Drawing.Size GetSize(int rowIndex)
        {
            // Preferred width is fixed at 28 pixels, three more than the 25-pixel strip, while the
            // height still follows the base cell.
            return new System.Drawing.Size(28, base.GetSize(rowIndex).Height);
        }

        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Only Color and string values get custom drawing; null or any other type paints as
            // ordinary text and skips the event.
            if (value == null || (!(value is System.Drawing.Color) && !(value is string)))
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            if (SetCellFormat != null)
            {
                SetCellFormat(this, new DataGridFormatCellEventArgs(rowIndex, 0, value));
            }

            System.Drawing.Rectangle contentRect = new System.Drawing.Rectangle(cellBounds.X + _imgSize, cellBounds.Y, cellBounds.Width - _imgSize, cellBounds.Height);

            contentRect.Offset(0, 1);
            contentRect.Height -= 2;
            // The whole cell is filled first, so the icon, swatch and line drawn later sit on the
            // selection or normal background.
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                using (System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(cellStyle.SelectionBackColor))
                {
                    graphics.FillRectangle(backBrush, cellBounds);
                }
            }
            else
            {
                using (System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(backBrush, cellBounds);
                }
            }
            if (value is string)
            {
                // Centres a 16-pixel box in the 25-pixel strip. With a cell 22 high, minwidth is 9
                // and minheight 6, so the box starts 4 right and 3 down from the cell corner and
                // the image area is 14 by 14. A cell shorter than 16 clamps minheight to 0 and
                // shrinks the area with the cell.
                int minImgSize = 16;
                int minwidth = _imgSize - minImgSize;
                if (minwidth < 0) minwidth = 0;
                int minheight = cellBounds.Height - minImgSize;
                if (minheight < 0) minheight = 0;
                int newHeight = cellBounds.Height - (minheight + 2);
                int newWidth = _imgSize - (minwidth + 2);
                int xStart = cellBounds.X + minwidth / 2;
                int yStart = cellBounds.Y + minheight / 2;
                System.Drawing.Point[] points = new System.Drawing.Point[3];
                // The three points draw a gray L along the box's bottom and right edges; with the
                // numbers above it runs from (x+1, y+14) to (x+14, y+14) and up to (x+14, y+1).
                points[0] = new System.Drawing.Point(xStart + 1, yStart + minImgSize - 2);
                points[1] = new System.Drawing.Point(xStart + minImgSize - 2, yStart + minImgSize - 2);
                points[2] = new System.Drawing.Point(xStart + minImgSize - 2, yStart + 1);

                System.Drawing.Rectangle imgBounds = new System.Drawing.Rectangle(xStart, yStart, newWidth, newHeight);
                // The match ignores case; any other string draws no image, only the gray edge.
                if (value.ToString().ToLowerInvariant() == "mxd")
                    graphics.DrawImage(Resources.MultiMxdImage_19x19, imgBounds);
                else if (value.ToString().ToLowerInvariant() == "mxn")
                    graphics.DrawImage(Resources.MultiMxnImage, imgBounds);

                using (System.Drawing.Pen linePen = new System.Drawing.Pen(System.Drawing.Color.Gray))
                {
                    graphics.DrawLines(linePen, points);
                }
            }
            else
            {
                System.Drawing.Color currentColor = (System.Drawing.Color)value;
                // A transparent value gets no swatch and no edge, leaving only the background and
                // bottom line.
                if (currentColor != System.Drawing.Color.Transparent)
                {
                    int minImgSize = 16;
                    int minwidth = _imgSize - minImgSize;
                    if (minwidth < 0) minwidth = 0;
                    int minheight = cellBounds.Height - minImgSize;
                    if (minheight < 0) minheight = 0;
                    int newHeight = cellBounds.Height - (minheight + 2);
                    int newWidth = _imgSize - (minwidth + 2);
                    int xStart = cellBounds.X + minwidth / 2;
                    int yStart = cellBounds.Y + minheight / 2;

                    System.Drawing.Rectangle imgBounds = new System.Drawing.Rectangle(xStart, yStart, newWidth, newHeight);

                    // At 45 degrees the gradient runs from the color at alpha 120 to the full
                    // color, shading the swatch.
                    using (LinearGradientBrush gradient = new LinearGradientBrush(imgBounds, System.Drawing.Color.FromArgb(120, currentColor), currentColor, 45))
                    {
                        graphics.FillRectangle(gradient, imgBounds);
                    }
                    System.Drawing.Point[] points = new System.Drawing.Point[3];
                    points[0] = new System.Drawing.Point(xStart + 1, yStart + minImgSize - 2);
                    points[1] = new System.Drawing.Point(xStart + minImgSize - 2, yStart + minImgSize - 2);
                    points[2] = new System.Drawing.Point(xStart + minImgSize - 2, yStart + 1);

                    using (System.Drawing.Pen linePen = new System.Drawing.Pen(System.Drawing.Color.Gray))
                    {
                        graphics.DrawLines(linePen, points);
                    }
                }
            }

            // The bottom separator is drawn in every custom-painted case, whatever the value.
            using (System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark))
            {
                graphics.DrawLine(p, cellBounds.Left, cellBounds.Bottom - 1, cellBounds.Right, cellBounds.Bottom - 1);
            }
        }
    }
}
