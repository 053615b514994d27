using System;
using System.Collections.Generic;
using System.Diagnostics;

using QUARORIO.Caching.Interfaces;

using QUARORIO.CacheStructure.Utilities;

using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CacheStructure.Packaging
{
	/// <summary>
	/// Comparer sorting with the height of the frame.
	/// 
	/// Note since it is the preliminary sorter the ID cannot be used. It can only be used by sorters that come first to the rescue.
	/// </summary>
	public class ExtendedFrameHeightComparer : IComparer<IJobElement>, IFrameCompareExtension
	{
		/// <see cref="IFrameCompareExtension"/>
		private bool _withRotation = false;

		/// <see cref="IFrameCompareExtension"/>
		private double _maxWidth = -1;
	
		public ExtendedFrameHeightComparer()
		{
		}

		/// <summary>
		/// Rotates the frame.
		/// </summary>
		/// <param name="rds">The size class to be rotated.</param>
		private void Rotate(ref RotateableDoubleSize rds)
		{
			// Without rotation the size stays exactly as read from the frame.
			if (!_withRotation)
			{
				// not rotating (most easy, the box is just bigger)
				return;
			}

			// check whether rotation makes it fit at all...
			if (rds.RotatedWidth <= _maxWidth)
			{
				// wow rotation makes it fit at all
				if (rds.Width > _maxWidth) // frame width is too wide to be unrotated
				{
					// rotate the frame (note: no check really necessary, it can only be pegged below the rotated one)
					rds.Rotate();
				}
				// check if both the width and the rotated width fit, but they are different in size.
				else if (RectUtil.IsLargeArea((float)rds.Width, (float)rds.Height, (float)_maxWidth) == 2)
				{
					// rotate the frame so that the larger one is on the bottom
					rds.Rotate();
				}
			}
			// else : let it be the height will make it through the test, giving a larger height that won't
			// fit (so it is a bad match).
		}

		
		/// <see cref="IComparer{T}.Compare"/>
		public int Compare(IJobElement x, IJobElement y)
		{
			// A null side makes the pair compare as equal, so it keeps no fixed position relative
			// to other frames.
			if (x == null || y == null)
			{
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(),
                                                   "Compare",
                                                   "Input must be a non null object.");
				return 0;
			}
            IImage image1 = FrameUtil.GetImageFromFrame(x);
            IImage image2 = FrameUtil.GetImageFromFrame(y);

			RotateableDoubleSize sizeX = new RotateableDoubleSize();
            if (!sizeX.SetFromJobElement(x).Succeeded) 
				image1 = null;

			RotateableDoubleSize sizeY = new RotateableDoubleSize();
            if (!sizeY.SetFromJobElement(y).Succeeded)
                image2 = null;
		
			// Frames whose image or size cannot be read sort after every readable frame. Two
			// unreadable frames compare as equal.
			if (image1 == null)
			{
                if (image2 == null)
                    return 0;
                return 1;
			}
			if (image2 == null)
			{
				return -1;
			}
			// rotate the frame, depending on the width of the paper
			if (_maxWidth != -1)
			{
				// Turning is only considered once a media width has been set; -1 means no width is
				// known.
				Rotate(ref sizeX);
				Rotate(ref sizeY);
			}
			
			// for equal frames it must be considered to turn them to fit on large rolls better.
            // the priority is how a frame stands in the direction of the roll, this means
            // it must be flipped somehow to feed it
            if (image1.Layout.Width == image2.Layout.Height && image1.Layout.Height == image2.Layout.Width)
            {
                // which frame could be placed in the roll directly, could we
                // see a difference? when no, the first one has to be turned
                // to stay in feed direction
                if (image1.Layout.Height > image1.Layout.Width)
                    sizeX.Rotate();
                else
                    sizeY.Rotate();
            }

            // check within the size's since this is the main stuff
            if (sizeX.Height != sizeY.Height)
            {
                // y is compared against x, so taller frames come first. Equal heights then put the
                // wider frame first.
                return sizeY.Height.CompareTo(sizeX.Height);
            }
            if (sizeX.Width != sizeY.Width) // same height, only take the width	
            {
                return sizeY.Width.CompareTo(sizeX.Width);
            }
            // check whether filenames are exaclty the same higher numbers besser
            // otherwise just all pages of the same document stay in the same order
            if (image1.FilePathName != image2.FilePathName)
            {
                // File names are taken in reverse order with a culture-sensitive string
                // comparison. Pages of one file therefore stay together.
                return image2.FilePathName.CompareTo(image1.FilePathName);
            }
        	// check for numbers first
			try
			{
				int number1;
				int number2;
				// Pages of the same file go in ascending number order when both parse, so "9"
				// comes before "10". Otherwise they fall back to string order, where "10" comes
				// before "9".
				if (int.TryParse(image1.PageNumber, out number1) &&
					int.TryParse(image2.PageNumber, out number2))
				{
					return number1.CompareTo(number2);
				}
			}
			catch (Exception)
			{}
			// look in the page number otherwise
			return image1.PageNumber.CompareTo(image2.PageNumber);
		}

        /// <see cref="IFrameCompareExtension"/>
        public double MaxWidth { set { _maxWidth = value; } }

        /// <see cref="IFrameCompareExtension"/>
        public bool WithRotation { set { _withRotation = value; } }
	}
}
