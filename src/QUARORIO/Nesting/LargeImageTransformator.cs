using System.Drawing;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;

using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.Nesting
{
    /// <summary>
    /// Places a frame that is alone on its job and did not fit: when it fits the nesting area only
    /// turned by 90 degrees, its images are turned left and the frame size is recalculated; then
    /// the frame is put at the start of the nesting area (horizontally centred if asked). On a
    /// roll the usable length is that of the printable area, on sheets that of the nesting area.
    /// A frame that fits neither way gets a FrameLayoutError.
    /// </summary>
    [Log("Nesting")]
    internal class LargeImageTransformator : TraceBase<LargeImageTransformator>
    {
        private readonly IVisitorLauncher<IJobElement> _layoutSizeVisitor;

        public LargeImageTransformator(JobCreator.IJCSystem jcSystem, IVisitorLauncher<IJobElement> layoutSizeVisitor)
        {
            _layoutSizeVisitor = layoutSizeVisitor;
        }

        public IQuarorioResult DoLargeImageTransformation(ref IFrame frame, RectangleF nestingArea, RectangleF printableArea, bool centerImage, bool roll)
        {
            double areaWidth = nestingArea.Width;
            double areaHeight = roll ? printableArea.Height - (nestingArea.Top - printableArea.Top) : nestingArea.Height;

            ILayout layout = frame.Layout;
            if (!Fits(layout.Width, layout.Height, areaWidth, areaHeight) && Fits(layout.Height, layout.Width, areaWidth, areaHeight))
            {
                Trace(TraceLevels.Info, "DoLargeImageTransformation: RotateLeft");
                foreach (IJobElement elem in frame.ReadOnlyChildsList)
                {
                    if (elem is IImage)
                    {
                        (elem as IImage).Layout.RotateLeft();
                    }
                }
                IQuarorioResult res = _layoutSizeVisitor.Start(frame);
                if (!res.Succeeded)
                {
                    return res;
                }
            }

            if (!Fits(layout.Width, layout.Height, areaWidth, areaHeight))
            {
                Trace(TraceLevels.Info, "DoLargeImageTransformation: frame " + layout.Width + "x" + layout.Height + " does not fit " + areaWidth + "x" + areaHeight);
                IQuarorioResult error = QuarorioResultFactory.GetError(QuarorioResultType.FrameLayoutError);
                error.UserMessage = string.Format(Resources.FrameNotPlacedOnMedia, frame.GetImageName());
                return error;
            }

            layout.OffsetX = nestingArea.Left + (centerImage ? (areaWidth - layout.Width) / 2.0 : 0.0);
            layout.OffsetY = nestingArea.Top;
            return QuarorioResultFactory.GetSuccess();
        }

        private static bool Fits(double width, double height, double areaWidth, double areaHeight)
        {
            return width <= areaWidth && height <= areaHeight;
        }
    }
}
