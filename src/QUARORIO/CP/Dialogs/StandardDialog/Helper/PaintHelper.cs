/*
 * Custom painting for tool strip buttons drawn as an image above a text label.
 * PaintToolStripMenuButton serves as a Paint handler. It resizes the item to fit its text and
 * clears the background. When the item is hovered or pressed, it draws a gradient with a rounded
 * border from RoundedRect. It then draws the image (a grayscale copy from GetGrayscaleImage when
 * disabled), the label with its mnemonic underline, and a down arrow for drop-down buttons.
 * Positions are fixed pixel offsets sized for a 32-pixel image, with the label at y 38.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;


namespace QUARORIO.CP.Dialogs.StandardDialog.Helper
{
    public static class PaintHelper
    {
        /// <summary>
        /// Builds a closed outline with corner arcs of the given radius, moving one d-by-d square
        /// from corner to corner. With pressed true only the top corners are rounded: the
        /// bottom-right step shrinks to a point at the corner because arc.Top + 2*radius equals
        /// arc.Bottom, and the bottom-left step is a straight line to the left edge.
        /// </summary>
        public static GraphicsPath RoundedRect(int x, int y, int width, int height, int radius, bool pressed)
        {
            RectangleF rect = new RectangleF(x, y, width, height);

            var d = radius * 2F;
            SizeF size = new SizeF(d, d);
            RectangleF arc = new RectangleF(rect.Location, size);
            GraphicsPath path = new GraphicsPath();

            // Top-left arc, starting on the left edge at y + radius.
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = rect.Right - d;
            path.AddArc(arc, 270, 90);

            // bottom right arc 
            arc.Y = rect.Bottom - d;

            if (pressed)
            {
                path.AddLine(arc.Right, arc.Top + (2 * radius), arc.Right, arc.Bottom);
            }  else 
            {
                path.AddArc(arc, 0, 90);    
            }

            // bottom left arc
            arc.X = rect.Left;
            
            if (pressed)
            {
                path.AddLine(arc.Right, arc.Bottom, arc.Left, arc.Bottom);
            }
            else
            {
                path.AddArc(arc, 90, 90);
            }
                    

            // Closing joins the last bottom-left point back to the start of the top-left arc,
            // which forms the left edge.
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Returns a new bitmap that the caller must dispose; the matrix sets red, green and blue
        /// each to 0.3R + 0.59G + 0.11B and leaves alpha unchanged.
        /// </summary>
        public static System.Drawing.Bitmap GetGrayscaleImage(Image original)
        {
            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][] 
                  {
                     new float[] {.3f, .3f, .3f, 0, 0},
                     new float[] {.59f, .59f, .59f, 0, 0},
                     new float[] {.11f, .11f, .11f, 0, 0},
                     new float[] {0, 0, 0, 1, 0},
                     new float[] {0, 0, 0, 0, 1}
                  });

            //create some image attributes
            ImageAttributes attributes = new ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image
            //using the grayscale color matrix
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0 ,0 ,original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            //dispose the Graphics object
            g.Dispose();

            return newBitmap;
        }


        public static void PaintToolStripMenuButton(object sender, PaintEventArgs e)
        {
            System.Windows.Forms.ToolStripItem item = sender as System.Windows.Forms.ToolStripItem;


            // Paint the ToolStripButton's image manually
            if (item != null)
            {
                string text = item.Text;

                int prefix = -1;
                bool hasPrefix = false;

                // Only the first ampersand counts as the mnemonic marker; it is removed from the
                // drawn text and its index is kept for the underline.
                if (item.Text.Contains("&"))
                {
                    prefix = item.Text.IndexOf("&");
                    text = text.Remove(prefix, 1);
                    hasPrefix = true;
                }


                // Fills only the clip rectangle with the palette's WindowShadow color before any
                // other drawing.
                e.Graphics.FillRectangle(new SolidBrush(ProductPalette.Current.GetColor(ProductColors.WindowShadow)), e.ClipRectangle);

                // Centers a 32-pixel image; integer division drops an odd pixel.
                int imagex = (item.Width - 32) / 2;

                SizeF size = e.Graphics.MeasureString(text, item.Font);
                int stringLenght = (int)System.Math.Round(size.Width);

                // min button width
                int buttonWidth = stringLenght;
                if (buttonWidth < 30)
                {
                    buttonWidth = 30;
                }

                int arrowWidth = 0;

                // make room for down arrow
                if (item is System.Windows.Forms.ToolStripDropDownButton)
                {
                    arrowWidth = 14;
                }



                // The item is resized on every paint: text 50 pixels wide on a drop-down button
                // gives 50 + 12 + 14 = 76, and text narrower than 30 pixels still counts as 30.
                item.Width = buttonWidth + 12 + arrowWidth;



                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                // MouseOver
                if (item.Selected || item.Pressed)
                {

                    Color start = Color.FromArgb(242, 246, 251);
                    Color end = Color.FromArgb(230, 246, 251);

                    Pen borderpen = new System.Drawing.Pen(new SolidBrush(Color.FromArgb(165, 205, 242)), 1);

                    // defensive drawing - glas button remove border
                    if (((item is ToolStripDropDownButton) == true) && item.Pressed == true )
                    {

                        LinearGradientBrush brushpress = new LinearGradientBrush(new Rectangle(1, 1, item.Width - 3, item.Height - 1), start, end, 90);
                        e.Graphics.FillRectangle(brushpress, new Rectangle(1, 1, item.Width - 3, item.Height - 1));
                        e.Graphics.DrawPath(borderpen, RoundedRect(0, 0, (item.Width - 1), item.Height - 1, 3, true));

                    }
                    else
                    {

                        e.Graphics.DrawPath(borderpen, RoundedRect(0, 0, (item.Width - 1), item.Height - 2, 3, false));
                        LinearGradientBrush brush2 = new LinearGradientBrush(new Rectangle(1, 1, item.Width - 3, item.Height - 4), start, end, 90);
                        e.Graphics.FillRectangle(brush2, new Rectangle(1, 1, item.Width - 3, item.Height - 4));

                    }


                }

                Image image = item.Image;
                Brush brushfont = new SolidBrush(item.ForeColor);
               
                // Disabled items draw a grayscale copy of the image and gray text.
                if (item.Enabled == false)
                {
                    image = GetGrayscaleImage(item.Image);
                    brushfont = new SolidBrush(Color.Gray);
                }

                

                e.Graphics.DrawImage(image, new Point(imagex, 4));
                // Only the grayscale copy is created here, so only it is disposed; the item keeps
                // its own image.
                if (image != item.Image)
                {
                    image.Dispose();
                }


                // Calculate the X position of the button
                e.Graphics.DrawString(text, item.Font, brushfont, new PointF((item.Width - arrowWidth - stringLenght) / 2, 38));

                // Underlines the mnemonic character at y 50: the character's width is measured on
                // its own, and its offset is the width of the text before it, added to (Width -
                // stringLenght) / 2.
                if (hasPrefix == true && !string.IsNullOrEmpty(item.Text))
                {
                    SizeF childsize = e.Graphics.MeasureString(text.Substring(prefix, 1), item.Font);

                    CharacterRange[] cRanges = new CharacterRange[1];
                    cRanges[0] = new CharacterRange(0, 1);

                    StringFormat format = new StringFormat();
                    format.SetMeasurableCharacterRanges(cRanges);
                    Region[] ranges = e.Graphics.MeasureCharacterRanges(text.Substring(prefix, 1), item.Font, new RectangleF(0, 0, childsize.Width, childsize.Height), format);

                    RectangleF rect = ranges[0].GetBounds(e.Graphics);

                    int charwidth = (int)rect.Width;
                    int charstart = 0;

                    if (prefix > 0)
                    {
                        charstart = (int)e.Graphics.MeasureString(text.Substring(0, prefix), item.Font).Width;
                    }

                    e.Graphics.DrawLine(new Pen(brushfont, 1), new Point((item.Width - stringLenght) / 2 + 2 + charstart, 0x32), new Point((item.Width - stringLenght) / 2 + charstart + charwidth, 50));
                }




                // Drop-down arrow: a filled triangle 12 pixels wide from y 41 down to a point at y
                // 48, centered one pixel left of where the arrow space begins.
                if (arrowWidth != 0)
                {
                    Point[] points = new Point[3];

                    points[0] = new Point((item.Width - arrowWidth - 7), 41);
                    points[1] = new Point((item.Width - arrowWidth + 5), 41);
                    points[2] = new Point((item.Width - arrowWidth - 1), 48);

                    e.Graphics.FillPolygon(new SolidBrush(Color.Black), points);
                }

            }
        }
    }
}
