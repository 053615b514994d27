using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Interfaces.QuarorioResult;

using Trace = System.Diagnostics.Trace;

namespace QUARORIO.CacheStructure.Packaging
{
	/// <summary>
    /// This is the base class for FrameComparer which is used for the default PlacementMode
	/// </summary>
	public abstract class AutoPlacementFrameComparer : IComparer<IJobElement>, IComparer<IFrame> 
	{
		/// <summary>
		/// The parameterless constructor leaves the enum at its default value.
		/// </summary>
		private SortOrder _sortOrder;

        /// <summary>
        /// Constructs the comparer with default sort order
        /// </summary>
        public AutoPlacementFrameComparer()
		{
		}

        /// <summary>
        /// Constructs comparer to sort frame by a specified sorting setting
        /// </summary>
        /// <param name="sortOrder">describes sorting order</param>
        public AutoPlacementFrameComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

        /// <summary>
        /// Comare two frames with each frames's wide and height 
        /// </summary>
        /// <param name="x">frame one</param>
        /// <param name="y">frame two</param>
        /// <returns>Together with the sort order which is gotten from the caller that calls this
        /// comparer, result can be (in Ascending order):
        /// 1 frame one should be at higher position of the sorted result than frame two
        /// -1 frame two should be at higher position of the sorted result than frame one
        /// 0 frames are at equal position after sorting
        /// </returns>
		public int Compare(IFrame x, IFrame y)
		{
			return Compare((IJobElement)x, (IJobElement)y);
		}

        public int Compare(IJobElement element1, IJobElement element2)
        {
            if (element1 == null || element2 == null)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(),
                                              "Compare",
                                              "Input must be a non null object.");
                return 0;
            }
            // check whether they are really the same, otherwise if they are bitwise 0 the sorting
            // algorithm will detect an infinite loop
            if (element1.ID == element2.ID)
                return 0;
            IImage image1 = FrameUtil.GetImageFromFrame(element1);
            IImage image2 = FrameUtil.GetImageFromFrame(element2);
            // This check runs before CompareValue, so overrides only ever see elements that have
            // an image.
            if (image1 == null)
            {
                return 1;
            }
            else if (image2 == null)
            {
                return -1;
            }
            int result = CompareValue(element1 as IFrame, element2 as IFrame);

            #region Additional Comparing (For a deterministic behavior maybe)
            // check whether filenames are exaclty the same higher numbers besser
            // otherwise just all pages of the same document stay in the same order
            if (result == 0)
            {
                // Ties are broken by reversed file name order, culture-sensitive. Pages of one
                // document therefore stay grouped.
                if (image1.FilePathName != image2.FilePathName)
                {
                    result = image2.FilePathName.CompareTo(image1.FilePathName);
                }
            }
            // check for numbers first
            if (result == 0)
            {
                try
                {
                    int number1;
                    int number2;
                    if (int.TryParse(image1.PageNumber, out number1) &&
                        int.TryParse(image2.PageNumber, out number2))
                    {
                        // Page numbers are reversed here (number2 against number1). Together with
                        // the flip below this decides the final page order.
                        result = number2.CompareTo(number1);
                    }
                }
                catch (Exception)
                { }

                // look in the page number otherwise
                if (result == 0)
                {
                    // String comparison is used when either page number is not an integer.
                    result = image2.PageNumber.CompareTo(image1.PageNumber);
                }
            }
            // check for numbers in filenames
            if (result == 0)
            {
                // This only applies when each name holds exactly one number. For example, "a12b3"
                // yields 12 and 3 and is skipped.
                int[] numbersInFileName1 = SearchNumbersInString(image1.Name);
                int[] numbersInFileName2 = SearchNumbersInString(image2.Name);
                if (numbersInFileName1.Length == 1 && numbersInFileName2.Length == 1)
                {
                    result = numbersInFileName2[0].CompareTo(numbersInFileName1[0]);
                }
            }

            // The negation flips every step above, including the file name and page tie breaks,
            // not just the size value.
            if (_sortOrder == SortOrder.Descending)
            {
                result *= -1;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Gets the rotated size of a frame.
        /// </summary>
        /// <param name="frame">Frame to get size from</param>
        /// <returns></returns>
        protected System.Drawing.Size GetRotatedSize(IFrame frame)
        {
            System.Drawing.Rectangle unRotatedSize = new System.Drawing.Rectangle();
            System.Drawing.Rectangle rotatedSize = new System.Drawing.Rectangle();
            // If the size cannot be read, Size.Empty is returned, giving zero width, height and
            // area.
            if (!EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref unRotatedSize, ref rotatedSize, LengthUnit.mm).Succeeded)
                return System.Drawing.Size.Empty;

            return unRotatedSize.Size;
        }

        /// <summary>
        /// Gets the size of a frame.
        /// </summary>
        /// <remarks>
        /// Takes the rotation of the frame's image into account.
        /// </remarks>
        /// <param name="frame">Frame to get size from</param>
        /// <returns></returns>
        protected System.Drawing.Size GetUnrotatedSize(IFrame frame)
        {
            System.Drawing.Rectangle unRotatedSize = new System.Drawing.Rectangle();
            System.Drawing.Rectangle rotatedSize = new System.Drawing.Rectangle();
            if (!EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref unRotatedSize, ref rotatedSize, LengthUnit.mm).Succeeded)
                return System.Drawing.Size.Empty;

            // A 90 degree turn swaps width and height, so the rotated rectangle is used. 0 and 180
            // degrees keep the original. An unknown rotation gives Size.Empty.
            switch (FrameUtil.GetImageFromFrame(frame).Layout.Rotate)
            {
                case RotationOption.rot0:
                case RotationOption.rot180:
                    return unRotatedSize.Size;
                case RotationOption.rot90:
                case RotationOption.rot270:
                    return rotatedSize.Size;
                default:
                    return System.Drawing.Size.Empty;
            }
        }

        /// <summary>
        /// Gets the aspect ratio of a frame
        /// </summary>
        /// <param name="frameSize">Size of the frame to get aspect ratio from</param>
        /// <returns></returns>
        protected double GetAspectRatio(System.Drawing.Size frameSize)
        {
            double frameLongEdge = GetLongEdge(frameSize);
            double frameShortEdge = GetShortEdge(frameSize);

            // A zero short edge gives infinity, and a 0 x 0 size gives NaN.
            return frameLongEdge / frameShortEdge;
        }

        /// <summary>
        /// Gets the longer edge of a frame
        /// </summary>
        /// <param name="frameSize">Size of the frame to get value from</param>
        /// <returns></returns>
        protected double GetLongEdge(System.Drawing.Size frameSize)
        {
            double result = frameSize.Width > frameSize.Height ? frameSize.Width : frameSize.Height;
            return result;
        }

        /// <summary>
        /// Gets the shorter edge of a frame
        /// </summary>
        /// <param name="frameSize">Size of the frame to get value from</param>
        /// <returns></returns>
        protected double GetShortEdge(System.Drawing.Size frameSize)
        {
            double result = frameSize.Width < frameSize.Height ? frameSize.Width : frameSize.Height;
            return result;
        }

        /// <summary>
        /// Compares the values of two frames.
        /// </summary>
        /// <param name="val1">Value of frame1</param>
        /// <param name="val2">Value of frame2</param>
        /// <returns>
        /// 0 if value1 is equual to value2
        /// 1 if value2 is less than value1
        /// -1 if value1 is less than value2
        /// </returns>
        protected int CompareValue(double val1, double val2)
        {
            int result = 0;
            // NaN fails both tests and therefore yields 0, which treats it as equal to any value.
            if (val1 < val2)
            {
                result = -1;
            }
            else if (val1 > val2)
            {
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Compares the values of two frames.
        /// </summary>
        /// <param name="f1">First frame can called for compare</param>
        /// <param name="f2">Second frame called for compare</param>
        /// <returns>
        /// 0 if value1 is equual to value2
        /// 1 if value2 is less than value1
        /// -1 if value1 is less than value2
        /// </returns>
        protected abstract int CompareValue(IFrame f1, IFrame f2);

        /// <summary>
        /// Searches all signed/unsigned numbers within a string
        /// </summary>
        /// <param name="input">String to search</param>
        /// <returns>all numbers within the string</returns>
        private int[] SearchNumbersInString(string input)
        {
            // Splitting on runs of non-digits leaves only digit runs. A leading or trailing
            // non-digit produces an empty entry, which is filtered out below. A '-' is a
            // non-digit, so signs are not kept. Example: "p12_v3" gives 12 and 3.
            string[] pageNumberSplit = System.Text.RegularExpressions.Regex.Split(input, @"\D+");
            var result = new List<int>();
            for (int i = 0; i < pageNumberSplit.Length; i++)
            {
                int number = -1;
                // A digit run too long for int fails TryParse and is dropped from the result.
                if (!string.IsNullOrEmpty(pageNumberSplit[i]) &&
                    Int32.TryParse(pageNumberSplit[i], out number))
                {
                    result.Add(number);
                }
            }

            return result.ToArray();
        }
    }
}
