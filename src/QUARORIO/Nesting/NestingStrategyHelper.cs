/*
 * Static helpers shared by the nesting strategies: converting paper width between units, measuring
 * frame coverage of a job layout, computing the maximum image age and the time left, and page
 * arithmetic for splitting a printed image into jobs under an all, odd or even page subset. The
 * time helpers return TimeSpan.Zero when no age limit applies, and callers treat that as no time
 * trigger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using System.Diagnostics;
using QUARORIO.CPTypes.Interfaces.Dialog;
using System.Runtime.InteropServices;

namespace QUARORIO.Nesting
{
    [ComVisible(false)]
    public class NestingStrategyHelper
    {
        /// <summary>
        /// Gets the paper width
        /// </summary>
        public static double GetPaperWidth(PaperSizeSettings paper, Dictionary<LengthUnit, Guid> unitList, Guid outUnitID)
        {
            double width = paper.Width;

            // When the unit IDs are equal, the width is returned without conversion.
            if (outUnitID == paper.Unit)
                return width;

            // Units are found by looking up their IDs in unitList; an ID missing from the list
            // falls back to MetreUnit for the paper and to inch for the output.
            LengthUnit u1 = LengthUnit.MetreUnit;
            LengthUnit u2 = LengthUnit.inch;
            foreach (KeyValuePair<LengthUnit, Guid> pair in unitList)
            {
                if (pair.Value == paper.Unit)
                    u1 = pair.Key;

                if (pair.Value == outUnitID)
                    u2 = pair.Key;
            }

            width = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(width, u1, u2);
            return width;
        }

        /// <summary>
        /// Returns the frame area, computed with the given distance, as a percentage of the layout
        /// area. For example, frames of 150 in a 20 by 10 layout give 75. A zero or negative layout
        /// area gives 0 instead of dividing.
        /// </summary>
        public static double GetPercentualFrameCoverage(IJob job, double frameDistance)
        {
            double totalFrameArea = JobUtil.GetJobFrameArea(job, frameDistance);
            double layoutArea = job.Layout.Width * job.Layout.Height;
            double percentualCoverage = 0.0;

            if (layoutArea > 0)
            {
                percentualCoverage = (totalFrameArea / layoutArea) * 100;
            }
            return percentualCoverage;
        }

        /// <summary>
        /// Turns a value and unit into a TimeSpan, so 120 MINUTES becomes two hours; when disabled,
        /// the result is zero.
        /// </summary>
        public static TimeSpan GetMaxAge(int maxImgAgeValue, TimeUnit maxImageAgeUnit, bool enabled)
        {
            TimeSpan maxAge = TimeSpan.Zero;

            if (!enabled)
                return maxAge;

            switch (maxImageAgeUnit)
            {
                case TimeUnit.SECONDS:
                    maxAge = new TimeSpan(0, 0, 0, maxImgAgeValue);
                    break;
                case TimeUnit.MINUTES:
                    maxAge = new TimeSpan(0, 0, maxImgAgeValue, 0);
                    break;
                case TimeUnit.HOURS:
                    maxAge = new TimeSpan(0, maxImgAgeValue, 0, 0);
                    break;
                case TimeUnit.DAYS:
                    maxAge = new TimeSpan(maxImgAgeValue, 0, 0, 0);
                    break;
                // An unknown unit is traced and then treated like a disabled limit.
                default:
                    {
                        Trace.TraceError(String.Format("{0}: {1}: {2}", "NestingStrategyHelper", "GetMaxAge", "NestingStrategySingleLine: Invalid time unit for max image age."));
                        maxAge = TimeSpan.Zero;
                    }
                    break;
            }
            return maxAge;
        }

        /// <summary>
        /// Returns the maximum age minus the job age, or zero when either is zero. For example, a
        /// 120-minute limit and a job 90 minutes old give 30 minutes.
        /// </summary>
        public static TimeSpan GetJobTimeLeft(IJob job, int maxImgAgeValue, TimeUnit maxImageAgeUnit, bool enabled)
        {
            TimeSpan maxAge = NestingStrategyHelper.GetMaxAge(maxImgAgeValue, maxImageAgeUnit, enabled);
            TimeSpan jobAge = JobUtil.GetJobAge(job);

            if (maxAge == TimeSpan.Zero || jobAge == TimeSpan.Zero)
                return TimeSpan.Zero;

            return maxAge - jobAge;
        }

        /// <summary>
        /// Gives the page count of the job that holds the given page: full jobs hold
        /// maximumPagesInJob pages and the last job holds the remainder. Example with 10 pages, all
        /// pages and a maximum of 4: page 9 has index 9, 10/4 truncates to 2, and 9 &gt; 8, so the
        /// result is 10 % 4 = 2; page 5 gives 4.
        /// </summary>
        public static int CalculateNumberOfPagesInThisJob(int numberOfPagesInImage, int pageNumberOfImageFromJob, int maximumPagesInJob, Subset subset)
        {
            int pageIndexInJob = CalculatePageIndexInJob(pageNumberOfImageFromJob, subset);
            int calculatePagesForPrinting = CalculateNumberOfPagesForPrinting(numberOfPagesInImage, subset);
            double quotient = (double)calculatePagesForPrinting / (double)maximumPagesInJob;
            if (pageIndexInJob > ((int)quotient * maximumPagesInJob))
                return calculatePagesForPrinting % maximumPagesInJob;

            return maximumPagesInJob;
        }

        /// <summary>
        /// Counts the pages that print for a subset: 7 pages give 7 for all pages, 3 for even and 4
        /// for odd. Any other subset gives 1.
        /// </summary>
        private static int CalculateNumberOfPagesForPrinting(int numberOfPagesInImage, Subset subset)
        {
            int result = 1;
            switch (subset)
            {
                case Subset.AllPagesInRange:
                    result = numberOfPagesInImage;
                    break;
                case Subset.EvenPagesOnly:
                    result = numberOfPagesInImage / 2;
                    break;
                case Subset.OddPagesOnly:
                    if (numberOfPagesInImage % 2 == 0) result = numberOfPagesInImage / 2;
                    else result = numberOfPagesInImage / 2 + 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Page numbers are 1-based: the odd subset accepts 1, 3 and 5, the even subset accepts 2
        /// and 4, and any other subset accepts none.
        /// </summary>
        public static bool IsCompatibleWithSubset(int imagePageNumber, Subset subset)
        {
            bool result = false;
            switch (subset)
            {
                case Subset.AllPagesInRange:
                    result = true;
                    break;
                case Subset.OddPagesOnly:
                    result = ((imagePageNumber % 2) == 1);
                    break;
                case Subset.EvenPagesOnly:
                    result = ((imagePageNumber % 2) == 0);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps a page number to its position among the printed pages, so odd page 5 becomes 3 and
        /// even page 6 becomes 3. Throws ArgumentOutOfRangeException when the page is not in the
        /// subset.
        /// </summary>
        public static int CalculatePageIndexInJob(int pageNumberOfImageFromJob, Subset subset)
        {
            int pageIndexInJob = 1;
            if (!IsCompatibleWithSubset(pageNumberOfImageFromJob, subset)) throw new ArgumentOutOfRangeException();

            switch (subset)
            {
                case Subset.AllPagesInRange:
                    pageIndexInJob = pageNumberOfImageFromJob;
                    break;
                case Subset.OddPagesOnly:
                    pageIndexInJob = (pageNumberOfImageFromJob / 2) + 1;
                    break;
                case Subset.EvenPagesOnly:
                    pageIndexInJob = pageNumberOfImageFromJob / 2;
                    break;
            }
            return pageIndexInJob;
        }

        /// <summary>
        /// True when two 1-based indexes fall in the same block of maximumPagesInJob; with a block
        /// size of 4, indexes 3 and 4 match, but 4 and 5 do not.
        /// </summary>
        public static bool ArePageIndexesCompatible(int randomPageIndexInJob, int imagePageIndexInJob, int maximumPagesInJob)
        {
            return (((randomPageIndexInJob - 1) / maximumPagesInJob) == ((imagePageIndexInJob - 1) / maximumPagesInJob));
        }
    }
}
