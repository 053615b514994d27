using System.Drawing;
using System.Drawing.Drawing2D;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Shared painting of the tab dialogs.
    /// </summary>
    public static class QUARORIOTabDesign
    {
        private static Rectangle _gradientBounds;
        private static Brush _gradientBrush;

        /// <summary>
        /// Returns the background brush of property dialogs: a vertical gradient from the tab header
        /// colour at the top of the bounds to the page colour at the bottom. The brush is shared
        /// (kept for the last bounds asked for) and must not be disposed by the caller.
        /// </summary>
        public static Brush GetPropertyControlGradient(Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                bounds = new Rectangle(bounds.X, bounds.Y, 1, 1);
            if (_gradientBrush == null || bounds != _gradientBounds)
            {
                if (_gradientBrush != null)
                    _gradientBrush.Dispose();
                _gradientBrush = new LinearGradientBrush(bounds, QuarorioControlConstants.TabHeaderColor,
                    QuarorioControlConstants.TabBackgroundColor, LinearGradientMode.Vertical);
                _gradientBounds = bounds;
            }
            return _gradientBrush;
        }
    }
}
