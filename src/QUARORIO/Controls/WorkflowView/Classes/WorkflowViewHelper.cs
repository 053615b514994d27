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

        /// <summary>
        /// The 14 px status icon of a workflow or hotfolder name cell. Deactivated gets a 1x1
        /// bitmap, so no icon shows but DrawImage still receives an image; any other status
        /// without an icon gives null. The caller owns and disposes the returned image.
        /// </summary>
        public static Image GetStatusImage(QuarorioControlConstants.OverviewWorkFlowState status)
        {
            switch (status)
            {
                case QuarorioControlConstants.OverviewWorkFlowState.Error:
                    return ResizeResource(Properties.Resources.PrinterError, 14);
                case QuarorioControlConstants.OverviewWorkFlowState.Held:
                    return ResizeResource(Properties.Resources.PrinterHold, 14);
                case QuarorioControlConstants.OverviewWorkFlowState.InProces:
                    return ResizeResource(Properties.Resources.PrinterReady, 14);
                case QuarorioControlConstants.OverviewWorkFlowState.Deactivated:
                    return new Bitmap(1, 1);
                case QuarorioControlConstants.OverviewWorkFlowState.NotCalibrated:
                    return ResizeResource(Properties.Resources.PrinterNeedsCalibration, 14);
                case QuarorioControlConstants.OverviewWorkFlowState.Warning:
                    return ResizeResource(Properties.Resources.PrinterWaitingForPaperChange, 14);
                default:
                    return null;
            }
        }

    }
}
