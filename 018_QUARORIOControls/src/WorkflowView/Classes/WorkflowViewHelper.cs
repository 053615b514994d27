using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace QUARORIO.Controls.WorkflowView.Classes
{
    public class WorkflowViewHelper
    {
        /// <summary>
        /// Scales to the given height and keeps the aspect ratio, so a 200x100 image at height 50
        /// becomes 100x50. The caller owns and disposes the returned bitmap; the source is left
        /// untouched.
        /// </summary>
        public static Image ResizeImage(Image imgToResize, int imageHeight)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = ((float)imageHeight / (float)sourceHeight);
            // Truncation can give width zero for very narrow sources, and a zero-height source
            // divides to infinity, so either makes the Bitmap constructor throw.
            int fileWidth = (int)(sourceWidth * nPercent);

            //Image object 
            Bitmap b = new Bitmap(fileWidth, imageHeight);

            Graphics g = Graphics.FromImage((Image)b);

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, fileWidth, imageHeight);
            g.Dispose();
            return (Image)b;
        }

        /// <summary>
        /// ResizeImage for a freshly loaded resource image, which is disposed here; the caller
        /// owns and disposes the returned bitmap.
        /// </summary>
        public static Image ResizeResource(Image source, int imageHeight)
        {
            using (source)
            {
                return ResizeImage(source, imageHeight);
            }
        }

    }
}
