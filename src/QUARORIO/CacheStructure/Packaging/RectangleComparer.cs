/*
 * Orders rectangles by the coordinate of one chosen edge in ascending order, so sorting with it
 * puts the smallest Top, Right, Bottom or Left value first. An optional second edge breaks ties on
 * the first.
 */
using System.Drawing;
using System.Collections.Generic;
namespace QUARORIO.CacheStructure.Packaging
{
    public class RectangleComparer : IComparer<Rectangle>
    {
        private CompareEdge _primaryCompareEdge;
        /// <summary>
        /// Null means no tie-break, so Compare returns the primary result even when it is zero.
        /// </summary>
        private CompareEdge? _seconaryCompareEdge;

        /// <summary>
        /// Leaves the primary edge at the enum's default value of zero and sets no secondary edge.
        /// </summary>
        public RectangleComparer()
        {

        }

        public RectangleComparer(CompareEdge compareEdge)
        {
            _primaryCompareEdge = compareEdge;
        }

        public RectangleComparer(CompareEdge primaryCompareEdge, CompareEdge seconaryCompareEdge)
        {
            _primaryCompareEdge = primaryCompareEdge;
            _seconaryCompareEdge = seconaryCompareEdge;
        }

        public int Compare(Rectangle x, Rectangle y)
        {
            int retVal = CompareInternal(x, y, _primaryCompareEdge);
            if (retVal == 0 && _seconaryCompareEdge != null)
            {
                // Example with Top then Left: rectangles at (Left 0, Top 5) and (Left 3, Top 5)
                // tie on Top, so Left decides and the result is -1.
                retVal = CompareInternal(x, y, (CompareEdge)_seconaryCompareEdge);
            }
            return retVal;
        }

        private int CompareInternal(Rectangle x, Rectangle y, CompareEdge compareEdge)
        {
            switch (compareEdge)
            {
                case CompareEdge.Top:
                    // Comparing instead of subtracting keeps the sign right even for coordinates
                    // near the int limits.
                    if (x.Top == y.Top)
                        return 0;
                    else if (x.Top > y.Top)
                        return 1;
                    else
                        return -1;
                case CompareEdge.Right:
                    if (x.Right == y.Right)
                        return 0;
                    else if (x.Right > y.Right)
                        return 1;
                    else
                        return -1;
                case CompareEdge.Bottom:
                    if (x.Bottom == y.Bottom)
                        return 0;
                    else if (x.Bottom > y.Bottom)
                        return 1;
                    else
                        return -1;
                case CompareEdge.Left:
                    if (x.Left == y.Left)
                        return 0;
                    else if (x.Left > y.Left)
                        return 1;
                    else
                        return -1;
                // Any other edge value makes every pair compare equal.
                default:
                    return 0;
            }


        }
    }
}
