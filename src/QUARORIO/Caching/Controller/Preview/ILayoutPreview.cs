/*
 * Declares a layout preview that can be rotated, mirrored and scaled, with frame and coordinate
 * rectangles in PreviewUnit and an event for image state changes.
 */
using QUARORIO.BasicTypes.Types;
using System;
using System.Drawing;

namespace QUARORIO.Caching.Controller.Preview
{
    using Image = global::System.Drawing.Image;
    public interface ILayoutPreview
    {
        bool IsInteractive { get; }
        /// <summary>
        /// Write-only, so callers can set the status icon but cannot read it back.
        /// </summary>
        Image StatusIcon { set; }

        RectangleF Frame { get; set; }
        LengthUnit PreviewUnit { get; }
        RectangleF Coordinates { get; set; }

        /// <summary>
        /// Read-only, unlike Coordinates.
        /// </summary>
        RectangleF UncroppedCoordinates { get; }

        void RotateLeft();
        void RotateRight();
        void MirrorVertical();
        void MirrorHorizontal();
        void ScaleX(double scale);
        void ScaleY(double scale);
        /// <summary>
        /// Takes a target width rather than a factor, unlike ScaleX.
        /// </summary>
        void ScaleXWidth(double width);
        void ScaleYHeight(double height);

        event EventHandler<ImageStateEventArgs> ChangeImageState;
    }
}
