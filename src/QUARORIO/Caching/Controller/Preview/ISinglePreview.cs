/*
 * Declares a single preview with a read-only frame size, settable coordinates in PreviewUnit, and
 * operations to rotate, mirror and scale along each axis.
 */
using QUARORIO.BasicTypes.Types;
using System.Drawing;

namespace QUARORIO.Caching.Controller.Preview
{
    public interface ISinglePreview
    {
        SizeF FrameSize { get; }
        LengthUnit PreviewUnit { get; }
        RectangleF Coordinates { get; set; }

        void RotateLeft();
        void RotateRight();
        void MirrorVertical();
        void MirrorHorizontal();
        void ScaleX(double scale);
        void ScaleY(double scale);
    }
}
