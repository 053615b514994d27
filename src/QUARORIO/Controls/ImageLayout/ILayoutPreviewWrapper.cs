/*
 * Contract for an object that paints one layout preview and snaps positions to magnet lines;
 * drawing works in float, while both snapping methods work in decimal.
 */
namespace QUARORIO.Controls.ImageLayout
{
    using System.Collections.Generic;
    using System.Drawing;

    public interface ILayoutPreviewWrapper
    {
        void Draw(Graphics g, bool drawimmages, float pixelsPerUnit, float zoomIndex, float paperOffset, float scrollStepX, float scrollStepY, Color hoverColor, float hoveredImageBorderThickness, ImageLayoutConstants.LayoutImageView imageView, IPaperView paperView, ICollection<object> processingObjects, Color selectionColor, float selectedImageBorderThickness);

        /// <summary>
        /// The three flags here mirror the top, middle-center and bottom UseMagnetOn settings of
        /// IImageLayoutControl, just as the vertical variant's flags mirror left, middle-center and
        /// right.
        /// </summary>
        decimal GetHorizontalMagnetLinePosition(decimal position, decimal zoomIndex, decimal pixelsPerUnit, decimal magnetisePixel, bool useMagnetOnTop, bool useMagnetOnMiddleCenter, bool useMagnetOnBottom);

        decimal GetVerticalMagnetLinePosition(decimal position, decimal zoomIndex, decimal pixelsPerUnit, decimal magnetisePixel, bool useMagnetOnLeft, bool useMagnetOnMiddleCenter, bool useMagnetOnRight);
    }
}
