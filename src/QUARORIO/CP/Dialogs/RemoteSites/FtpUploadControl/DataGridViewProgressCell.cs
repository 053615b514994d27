/*
 * A DataGridView cell that holds an int and draws it as a progress bar with its percentage.
 * GetFormattedValue returns null so the image cell has no image to show. Paint lets the base draw
 * everything but the content, then draws the bar and text itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.RemoteSites.FtpUploadControl
{
    /// <summary>
    /// Cell that shows its value (0 to 100) as a progress bar with the percentage on it.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        public DataGridViewProgressCell()
        {
            // Cells hold whole percentages.
            ValueType = typeof(int);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Painted by Paint below; the image cell's own formatting would look for an image.
            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Values are clamped to 0..100, so 150 draws as 100, -5 as 0, and the string "42" as
            // 42. A non-numeric string throws FormatException and draws as 0, as does a null
            // value.
            int percent = 0;
            if (value != null)
            {
                try
                {
                    percent = Math.Max(0, Math.Min(100, Convert.ToInt32(value)));
                }
                catch (FormatException)
                {
                    percent = 0;
                }
            }

            // ContentForeground is masked out, so the base draws background, border and selection
            // but no image.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);

            // Stops here when the caller did not ask for content.
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
                return;

            // The bar is 14 pixels high, centred vertically, 4 pixels in from the left and 5 from
            // the right. A 100-pixel cell gives a 91-pixel bar.
            Rectangle bar = new Rectangle(cellBounds.X + 4, cellBounds.Y + (cellBounds.Height - 14) / 2, cellBounds.Width - 9, 14);
            // Cells 9 pixels wide or less get no bar and no text.
            if (bar.Width <= 0)
                return;

            using (Brush background = new SolidBrush(Color.WhiteSmoke))
                graphics.FillRectangle(background, bar);
            if (percent > 0)
            {
                using (Brush fill = new SolidBrush(Color.FromArgb(96, 144, 190)))
                    graphics.FillRectangle(fill, bar.X, bar.Y, bar.Width * percent / 100, bar.Height);
            }
            graphics.DrawRectangle(Pens.Gray, bar);
            TextRenderer.DrawText(graphics, percent + "%", cellStyle.Font, bar, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}
