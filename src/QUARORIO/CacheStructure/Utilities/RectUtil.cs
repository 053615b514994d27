using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ImagePlacement;
using System;
using System.Drawing;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.QuarorioResult;
using System.Windows.Forms;



using QUARORIO.CPTypes.Classes.JobTicket;



using QUARORIO.CPTypes.Types;
namespace QUARORIO.CacheStructure.Utilities
{
    internal static class RectUtil
    {
        public static int GetRectInt(double inVal)
        {
            return ImagePlacement.GetRectInt(inVal);
        }

        public static double GetRectDouble(this int inVal)
        {
            return ImagePlacement.GetRectDouble(inVal);
        }

        /// <summary>
        /// The rectangle fits only when clipping it to the area leaves its size unchanged, so both
        /// its position and its size count.
        /// </summary>
        public static bool RectFitOnArea(this Rectangle rect, Rectangle area)
        {
            Rectangle newRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
            newRect.Intersect(area);

            if (newRect.Width != rect.Width || newRect.Height != rect.Height)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks if a rectangle fits in an area.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        public static bool RectFitInArea(Rectangle rect, Rectangle area)
        {
             // Only the size is compared, not the position.
             return SizeFitInArea(rect.Size, area);
        }

        /// <summary>
        /// Checks if a rectangle fits in an area.
        /// </summary>
        /// <param name="size"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        public static bool SizeFitInArea(Size size, Rectangle area)
        {
            return (size.Height <= area.Height && size.Width <= area.Width);
        }

        /// <summary>
        /// Returns the gap between the the rectangle and the area.
        /// 0 = the rect is identical or bigger the area
        /// 1 = the rect is so small that it doesn't cover the area at all
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        public static double GapOfRectInArea(Rectangle rect, Rectangle area)
        {
            return GapOfSizeInArea(rect.Size, area);
        }

        /// <summary>
        /// Returns the gap between the the rectangle and the area.
        /// 0 = the rect is identical or bigger the area
        /// 1 = the rect is so small that it doesn't cover the area at all
        /// </summary>
        /// <param name="size">The size of the rectangle to check</param>
        /// <param name="area">The area to check</param>
        /// <returns></returns>
        public static double GapOfSizeInArea(Size size, Rectangle area)
        {
            // A size that does not fit returns Double.MaxValue, so it always ranks worse than any
            // fitting size.
            if (!SizeFitInArea(size, area))
            {
                return Double.MaxValue;
            }

            // Dividing each side by 100 before multiplying keeps the product in double range. For
            // example, 200x100 in 400x100 gives 1 - 2/4 = 0.5. An area of zero size gives an
            // infinite or NaN ratio.
            double rectSquare = (size.Width / 100d) * (size.Height / 100d);          
            double areaSquare = (area.Width / 100d) * (area.Height / 100d);

            return Math.Round(1 - (rectSquare / areaSquare), 4);
        }

        /// <summary>
        /// Checks the gap of the size in an area which is limited to the height of the size
        /// </summary>
        /// <param name="size">The size (width and height) of the rectangle to check</param>
        /// <param name="area">The area where the are is limited (effective area)</param>
        /// <returns></returns>
        public static double GapOfSizeInAreaWithHeightLimit(Size size, Rectangle area)
        {
            Rectangle limitedArea = GetHeightLimitedArea(size.Height, area);
            return GapOfSizeInArea(size, limitedArea);
        }

        /// <summary>
        /// Clips the area's height to the given height and keeps its location and width.
        /// </summary>
        public static Rectangle GetHeightLimitedArea(int height, Rectangle area)
        {
            Rectangle limitedArea = new Rectangle(area.Location, area.Size);
            if (limitedArea.Height > height)
                limitedArea.Height = height;
            return limitedArea;
        }

        public static Rectangle GetRectFromLayout(this IJobElement element)
        {
            ILayout layout = element.Layout;

            return new Rectangle(GetRectInt(layout.OffsetX),
                                GetRectInt(layout.OffsetY),
                                GetRectInt(layout.Width),
                                GetRectInt(layout.Height));
        }

        public static Orientation GetOrientationFromRectangle(Rectangle rectangle)
        {
            return rectangle.Width > rectangle.Height ? Orientation.Horizontal : Orientation.Vertical;
        }


        public static int IsFlatRectangle(Rectangle rect)
        {
            return IsFlatArea(rect.Width, rect.Height);
        }

        /// <summary>
        /// Returns -1 for tall shapes (width below a fifth of the height), 1 for wide shapes (width
        /// above five times the height), and 0 otherwise. Zero height gives -1, unless the width is
        /// also zero, which gives 0.
        /// </summary>
        public static int IsFlatArea(float width, float height)
        {
            if (height == 0)
            {
                if (width == 0)
                {
                    return 0;
                }
                return -1;
            }

            float ratio = width / height;

            if (ratio < 0.2f)
            {
                return -1;
            }
            if (ratio > 5)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Compares each side with a third of the reference. 0 means both sides are small, 1 only
        /// the height is large, 2 only the width is large, and 3 both are large.
        /// </summary>
        public static int IsLargeArea(float width, float height, float reference)
        {
            float smallerreference = reference * 0.33333f;

            if (width < smallerreference)
            {
                if (height < smallerreference)
                {
                    return 0;
                }
                return 1;
            }
            else
            {
                if (height < smallerreference)
                {
                    return 2;
                }
                return 3;
            }
        }

        public static void SwitchRectangles(ref Rectangle rectangle1, ref Rectangle rectangle2)
        {
            Rectangle tmpRect = rectangle1;
            rectangle1 = rectangle2;
            rectangle2 = tmpRect;
        }

        /// <summary>
        /// The difference of the two areas as a percentage of the larger area. For example, 100 and
        /// 80 give 20 / 1.0 = 20. Two empty sizes give 0/0, which is NaN. Width times height is
        /// integer math and can overflow for large sizes.
        /// </summary>
        public static double GetDifferenceInPercent(Size size1, Size size2)
        {
            int square1 = GetSquare(size1);
            int square2 = GetSquare(size2);

            // Get difference (independent)
            int diff = square1 - square2;

            if (diff < 0)
            {
                diff = diff * (-1);
            }

            double referenceNumber = GetBiggerValue(square1, square2) / 100d;

            // Casting to double is important to get a correkt value
            return diff / referenceNumber;
        }

        public static int GetBiggerValue(int val1, int val2)
        {
            return val1 <= val2 ? val2 : val1;
        }

        public static int GetSquare(Size size)
        {
            return size.Width * size.Height;
        }
    }
}
