using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Column header cell that paints its own background, centred title, sort arrow and a one-pixel
    /// separator on the right edge.
    /// </summary>
    public class ActionGridHeaderCell : DataGridViewColumnHeaderCell
    {

        #region methods

        /// <summary>
        /// Draws the specified Cell with the specified ContentValue
        /// </summary>
        /// <param name="graphics">Graphics context for painting.</param>
        /// <param name="cellBounds">The bounds of the cell.</param>
        /// <param name="formattedValue">The contents of the cell prepared for painting</param>
        public void PaintHeaderCell(
            Graphics graphics,
            Rectangle cellBounds,
            object formattedValue)
        {
            // Without a Graphics context nothing is painted and nothing is allocated.
            if (graphics != null)
            {

                // Brushes are created on every paint and disposed at the end, so any early exit
                // added before the Dispose calls would leak GDI handles.
                Brush rowColorBrush = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewHeaderRowColor);
                Brush fontBrush = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewHeaderRowFontColor);
                Brush columnSeperatorBrush = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewHeaderCellSeparatorColor);

                //Calculate the positions on which the text to be drawn

                SizeF size = graphics.MeasureString(Convert.ToString(formattedValue, System.Globalization.CultureInfo.InvariantCulture),
                                                    QuarorioCaliWizardConstants.ActionGridViewHeaderRowFont);

                // Centres the measured title in the cell; a title wider than the cell gives a
                // negative offset, so it starts left of the cell edge and is clipped on both
                // sides.
                float cellValuePositionX = cellBounds.X + (cellBounds.Width - size.Width) / 2;
                float cellValuePositionY = cellBounds.Y + (cellBounds.Height - size.Height) / 2;

                //Draw the Header

                graphics.FillRectangle(rowColorBrush, cellBounds);

                graphics.DrawString(Convert.ToString(formattedValue, System.Globalization.CultureInfo.InvariantCulture),
                                    QuarorioCaliWizardConstants.ActionGridViewHeaderRowFont,
                                    fontBrush,
                                    cellValuePositionX,
                                    cellValuePositionY);

                //Draw the sort glyph

                float xPosition = cellBounds.X + cellBounds.Width - (QuarorioCaliWizardResources.SortedDown.Width + 6);
                // The glyph is placed a quarter of the cell height from the top, and its right
                // edge sits 6 pixels inside the cell, using the width of SortedDown for both
                // arrows.
                float yPosition = cellBounds.Y + cellBounds.Height / 4; 

                // The arrow images are swapped against their names: Ascending draws SortedDown and
                // Descending draws SortedUp. With SortOrder.None no glyph is drawn.
                if (this.SortGlyphDirection == SortOrder.Ascending)
                {
                    //draw Ascending Arrow
                    graphics.DrawImage(QuarorioCaliWizardResources.SortedDown, xPosition, yPosition);
                }
                else if (this.SortGlyphDirection == SortOrder.Descending)
                {
                    //draw Descending Arrow 
                    graphics.DrawImage(QuarorioCaliWizardResources.SortedUp, xPosition, yPosition);
                }

                //draw a seperator
                if (ColumnIndex < 5)
                    graphics.FillRectangle(columnSeperatorBrush, cellBounds.Right - 1, cellBounds.Top + 4, 1, cellBounds.Height - 8);

                // releasing the resources that hold the objects
                rowColorBrush.Dispose();
                fontBrush.Dispose();
                columnSeperatorBrush.Dispose();

            }//if (graphics != null)      			
        }//public void PaintHeaderCell

        #endregion

    }
}
