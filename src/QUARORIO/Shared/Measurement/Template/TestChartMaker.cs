/*
 * Renders a template's patch list into a white bitmap whose size in pixels comes from millimetre
 * positions and dots-per-metre resolutions, with an optional text band under the patches and an
 * optional black frame. A first pass over the patches finds the chart's extent. A second pass
 * fills each patch rectangle, and then the label and frame are drawn on top. The returned bitmap
 * belongs to the caller; the font and graphics are released before returning.
 */
using System;
using System.Drawing;

using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement.Common;

namespace QUARORIO.Shared.Measurement.Template
{
    /// <summary>
    /// Draws the test chart of a template: every patch of the template's patch list centred on its
    /// position (the point the instrument measures; millimetres) at its size in its position colour
    /// on white, with the template name (and the
    /// prelinearization type for a prelinearization step) in a band below the patches.
    /// Resolutions are in dots per metre.
    /// </summary>
    public class TestChartMaker : ITestChartMaker
    {
        public Bitmap MakeImage(QUARORIOTemplateWraper templateWrapper,
            int horizontalResolutionDpm,
            int verticalResolutionDpm,
            string templateFileName,
            bool drawFrame,
            bool iIsPrelinStep,
            PreLinType iPrelinNeeded)
        {
            // A null wrapper, a null list and an empty list all end in TestChartException rather
            // than an empty image.
            if (templateWrapper == null || templateWrapper.PatchList == null || templateWrapper.PatchList.Count == 0)
                throw new TestChartException("The template has no patches: " + templateFileName);

            // Dividing dots per metre by 1000 gives pixels per millimetre; for example, 11811 dpm
            // gives 11.811 px/mm.
            double scaleX = horizontalResolutionDpm / 1000.0;   // pixels per millimetre
            double scaleY = verticalResolutionDpm / 1000.0;

            double chartWidth = 0.0;
            double chartHeight = 0.0;
            // The chart starts at 0,0 mm and reaches to the farthest right and bottom patch edges,
            // since each patch is centred on its X,Y.
            foreach (IChartPatch patch in templateWrapper.PatchList)
            {
                chartWidth = Math.Max(chartWidth, patch.X + patch.Width / 2);
                chartHeight = Math.Max(chartHeight, patch.Y + patch.Height / 2);
            }

            string label = templateFileName;
            if (iIsPrelinStep)
                label = string.Format("{0} ({1})", templateFileName, iPrelinNeeded);

            // Example: a patch at X 10 mm with width 6 mm ends at 13 mm; 13 * 11.811 = 153.5,
            // rounded up to 154 pixels.
            int width = (int)Math.Ceiling(chartWidth * scaleX);
            int patchesHeight = (int)Math.Ceiling(chartHeight * scaleY);
            // A zero-pixel size would make the Bitmap constructor fail, so it is turned into a
            // TestChartException first.
            if (width < 1 || patchesHeight < 1)
                throw new TestChartException(string.Format("Resolution {0} x {1} dots per metre is too low for the test chart {2}",
                    horizontalResolutionDpm, verticalResolutionDpm, templateFileName));

            // The text is 3 mm high, given in pixels, and at least one pixel.
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, (float)(3.0 * scaleY)), GraphicsUnit.Pixel))
            {
                // An empty label adds no band; otherwise the band is the font height plus two
                // pixels, one above and one below the text.
                int labelHeight = string.IsNullOrEmpty(label) ? 0 : font.Height + 2;
                Bitmap bitmap = new Bitmap(width, patchesHeight + labelHeight);
                // Multiplying dots per metre by 0.0254 gives dots per inch, the unit SetResolution
                // takes; 11811 dpm becomes about 300 dpi.
                bitmap.SetResolution((float)(horizontalResolutionDpm * 0.0254), (float)(verticalResolutionDpm * 0.0254));

                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    foreach (IChartPatch patch in templateWrapper.PatchList)
                    {
                        // A patch without a position colour is filled white, so it does not show
                        // on the white background.
                        Color color = patch.PositionColor != null ? patch.PositionColor.Color : Color.White;
                        using (Brush brush = new SolidBrush(color))
                        {
                            g.FillRectangle(brush, (float)((patch.X - patch.Width / 2) * scaleX), (float)((patch.Y - patch.Height / 2) * scaleY),
                                (float)(patch.Width * scaleX), (float)(patch.Height * scaleY));
                        }
                    }

                    if (labelHeight > 0)
                        g.DrawString(label, font, Brushes.Black, 0, patchesHeight + 1);

                    // The frame is drawn last, over patches and label; its right and bottom edges
                    // sit at Width - 1 and Height - 1 so the pen stays inside the bitmap.
                    if (drawFrame)
                        g.DrawRectangle(Pens.Black, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                }
                return bitmap;
            }
        }
    }
}
