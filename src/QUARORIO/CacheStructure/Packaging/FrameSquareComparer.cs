using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.StaticFct;

using Trace = System.Diagnostics.Trace;

namespace QUARORIO.CacheStructure.Packaging
{
	/// <summary>
	/// Compares the areas of two frames.
	///
	/// Summary:
	///
	/// - If the frames use different units, the first frame's size is converted
	///   into the unit of the second frame before the areas are compared.
	///
	/// </summary>
	public class FrameSquareComparer : IComparer<IFrame>
	{
        private Dictionary<LengthUnit, Guid> _unitList;

        /// <summary>
        /// Construct comparer
        /// </summary>
        /// <param name="unitList">unit name of frame will be 
        /// scale to unit name of job size by a matched guid
        /// unitList keeps unit names with its guid which is
        /// used to find out the frame's scale factor
        /// </param>
        public FrameSquareComparer(Dictionary<LengthUnit, Guid> unitList)
        {
            // The dictionary is kept by reference. Later changes to it affect unit lookups made by
            // this comparer.
            _unitList = unitList;
        }

        /// <summary>
		/// Compare method required by the IComparer interface. Null frames
		/// are treated as equal.
		/// </summary>
		/// <param name="xFrame">First object of the comparison</param>
		/// <param name="yFrame">Secons object of the comparison</param>
		/// <returns>1 if <c>x &gt; y</c>, -1 if <c>x &lt; y</c>, and 0 if <c>x== y</c></returns>
		public int Compare(IFrame xFrame, IFrame yFrame)
		{
            // A null frame is treated as equal to anything. An error is traced instead of
            // throwing.
            if( xFrame == null || yFrame == null)
			{
                Trace.TraceError( "{0}: {1}: {2}", GetType().ToString(),
                                              "Compare",
                                              "Input must be an IFrame");
                return 0;
			}

            ILayout xFrmLayout = xFrame.Layout;
            ILayout yFrmLayout = yFrame.Layout;

            double xheight = xFrmLayout.Height;
            double yheight = yFrmLayout.Height;
            double xwidth = xFrmLayout.Width;
            double ywidth = yFrmLayout.Width;

            double ysquare = yheight * ywidth;

            double xsquare;
            // Only x is converted, into y's unit, so both areas are in the same unit. Example: x
            // is 10 x 20 in cm and y is in mm, so x becomes 100 x 200 and its area 20000 is
            // compared with y's area in mm².
            if (xFrmLayout.UnitID != yFrmLayout.UnitID)
            {
                LengthUnit xUnit = UnitConverter.GetUnitFromID(xFrmLayout.UnitID, _unitList);
                LengthUnit yUnit = UnitConverter.GetUnitFromID(yFrmLayout.UnitID, _unitList);
                xheight = UnitConverter.Convert(xheight, xUnit, yUnit);
                xwidth = UnitConverter.Convert(xwidth, xUnit, yUnit);
            }
            xsquare = xheight * xwidth;

            // Exact double equality. A tiny conversion rounding can make frames that are equal in
            // size compare as unequal.
            if (xsquare == ysquare)
            {
                return 0;
            }
            if (xsquare > ysquare)
            {
                return 1;
            }
            else
            {
                return -1;
            }
		}
	}

    /// <summary>
    /// 
    /// Summary:
    ///     - In AutoPlacement enabled, use this comparer first to sort the
    ///     frams by their area
    ///
    /// </summary>
    public class SquareFrameComparer : AutoPlacementFrameComparer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SquareFrameComparer"/> class.
        /// </summary>
        /// <param name="sortOrder">The sort order.</param>
        public SquareFrameComparer(SortOrder sortOrder) : base(sortOrder)
        {
        }

        /// <summary>
        /// The area uses the size after the image's own rotation. A 90 degree turn swaps the edges
        /// without changing the area. A size that cannot be read gives Size.Empty, area 0, which
        /// sorts first in ascending order.
        /// </summary>
        protected override int CompareValue(IFrame f1, IFrame f2)
        {
            System.Drawing.Size sizeF1 = GetUnrotatedSize(f1);
            System.Drawing.Size sizeF2 = GetUnrotatedSize(f2);

            // The cast happens before the multiply so that large sizes cannot overflow int. For
            // example, 50000 x 50000 exceeds int range.
            double squareF1 = (double)sizeF1.Width * sizeF1.Height;
            double squareF2 = (double)sizeF2.Width * sizeF2.Height;

            return CompareValue(squareF1, squareF2);
        }
    }

    /// <summary>
    /// 
    /// Summary:
    ///     - In AutoPlacement enabled, use this comparer first to sort the
    ///     frams with by configurable compare mode.
    ///
    /// </summary>
    public class ConfigurableFrameComparer : AutoPlacementFrameComparer
    {
        /// <summary>
        /// Square is used when no mode is given.
        /// </summary>
        private CompareMode _compareMode = CompareMode.Square;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurableFrameComparer"/> class.
        /// </summary>
        /// <param name="compareMode">The compare mode.</param>
        public ConfigurableFrameComparer(CompareMode compareMode)
        {
            _compareMode = compareMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurableFrameComparer"/> class.
        /// </summary>
        /// <param name="sortOrder">The sort order.</param>
        /// <param name="compareMode">The compare mode.</param>
        public ConfigurableFrameComparer(SortOrder sortOrder, CompareMode compareMode)
            : base(sortOrder)
        {
            _compareMode = compareMode;
        }

        protected override int CompareValue(IFrame f1, IFrame f2)
        {
            System.Drawing.Size sizeF1 = GetUnrotatedSize(f1);
            System.Drawing.Size sizeF2 = GetUnrotatedSize(f2);
            System.Drawing.Size rSizeF1 = GetRotatedSize(f1);
            System.Drawing.Size rSizeF2 = GetRotatedSize(f2);

            double squareF1 = (double)sizeF1.Width * sizeF1.Height;
            double squareF2 = (double)sizeF2.Width * sizeF2.Height;
            double aspectRatioF1 = GetAspectRatio(sizeF1);
            double aspectRatioF2 = GetAspectRatio(sizeF2);
            int result = 0;

            switch (_compareMode)
            {
                // The Original modes use the size after the image rotation. Height and Width use
                // the size from GetRotatedSize instead. Every mode except AspectRatio breaks ties
                // by area.
                case CompareMode.OriginalHeight:
                    result = CompareValue(sizeF1.Height, sizeF2.Height);
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                case CompareMode.OriginalWidth:
                    result = CompareValue(sizeF1.Width, sizeF2.Width);
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                case CompareMode.Height:
                    result = CompareValue(rSizeF1.Height, rSizeF2.Height);
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                case CompareMode.Width:
                    result = CompareValue(rSizeF1.Width, rSizeF2.Width);
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                case CompareMode.LongEdge:
                    result = CompareValue(GetLongEdge(sizeF1), GetLongEdge(sizeF2));
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                case CompareMode.ShortEdge:
                    result = CompareValue(GetShortEdge(sizeF1), GetShortEdge(sizeF2));
                    if (result == 0)
                    {
                        result = CompareValue(squareF1, squareF2);
                    }

                    break;

                // Equal areas are broken by width, so a 10 x 40 frame and a 20 x 20 frame still
                // get an order.
                case CompareMode.Square:
                    result = CompareValue(squareF1, squareF2);
                    if (result == 0)
                    {
                        result = CompareValue(rSizeF1.Width, rSizeF2.Width);
                    }

                    break;

                // There is no tie break here. Equal ratios fall through to the file name and page
                // rules in the base Compare.
                case CompareMode.AspectRatio:
                    result = CompareValue(aspectRatioF1, aspectRatioF2);

                    break;

                default:
                    System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "Compare",
                                                  "CompareMode not supported by AutoPlacementSquareComparer");
                    // An unknown mode throws, which aborts the whole sort rather than returning an
                    // order.
                    throw new Exception();
            } // Switch

            return result;
        }
    }
}
