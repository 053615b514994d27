/*
 * Enums and constants shared by the image layout controls. They cover work modes, pointer actions
 * on an image, view cuts, margins and custom cursors, as well as fixed sizes, paper setting names
 * and zoom limits.
 */
namespace QUARORIO.Controls.ImageLayout
{
    public class ImageLayoutConstants
    {
        public enum WorkMode
        {
            Work, ZoomIn, ZoomOut, Hand
        }

        public enum DivisionType
        {
            BottomAligned, TopAligned
        }

        public enum Orientation
        {
            Horizontal, Vertical
        }

        public enum ProcessingAction
        {
            CreateMagnetLine,
            Move,
            RotateUpperLeft,
            RotateUpperRight,
            RotateLowerLeft,
            RotateLowerRight,
            CropLeft,
            CropRight,
            CropTop,
            CropBottom,
            ScaleLeft,
            ScaleRight,
            ScaleTop,
            ScaleBottom,
            ScaleNESWTop,
            ScaleNESWBottom,
            ScaleNWSETop,
            ScaleNWSEBottom,
            /// <summary>
            /// NoAction is the last member, after all the crop, scale and rotate actions.
            /// </summary>
            NoAction
        }

        public enum LayoutImageView
        {
            PaperCut,
            MarginsCut,
            FullView
        }

        public enum MarginType
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 matches no named margin.
            /// </summary>
            Left = 1,
            Right,
            Top,
            Bottom
        }

        public enum CustomCursors
        {
            RotateUpperLeft,
            RotateUpperRight,
            RotateLowerLeft,
            RotateLowerRight,
            HandActive,
            HandPassive,
            ZoomIn,
            ZoomOut,
            ZoomDisable,
        }

        #region Constants

        public const float PaperShadowWidth = 3.0F;
        public const int ScrollBarWidth = 20;
        /// <summary>
        /// A static field rather than a constant, so its value can change at run time, unlike the
        /// others in this region.
        /// </summary>
        internal static int PaperOffset = 30;
        public const int PaperRollIncreasingStep = 80;
        public const int SmallChange = 2;
        public const int LargeChange = 4;
        public const int MagnetLineIsPointArea = 5;
        public const int RulerOffset = 25;

        /// <summary>
        /// The constant names differ from their string values, e.g. PaperHeight is "Height" and
        /// FixedPaperLength is "FixedLength".
        /// </summary>
        public const string PaperType = "PaperType";
        public const string PaperHeight = "Height";
        public const string PaperWidth = "Width";
        public const string FixedPaperLength = "FixedLength";

        public const string Unit = "Unit";

        public const int MinimumRectangleSizeForZoomWithLaso = 10;//pixel
        /// <summary>
        /// Zoom runs from 0.05 to 5 in steps of 0.05, which gives 99 steps from the minimum to the
        /// maximum.
        /// </summary>
        public const double ZoomStepWidth = 0.05d;
        public const double ZoomMinRange = 0.05d;
        public const double ZoomMaxRange = 5d;
        public const int ClickExpirationTime = 100;//milliseconds

        #endregion
    }
}
