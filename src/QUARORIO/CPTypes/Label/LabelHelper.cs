/*
 * Formats a date as date-only text in the short date pattern of the culture a newly started thread
 * receives, which can differ from a culture assigned to the caller's thread.
 */
using System;
using System.Globalization;
using System.Threading;

namespace QUARORIO.CPTypes.Label
{
    public static class LabelHelper
    {
        /// <summary>
        /// Format date according current regional settings.
        /// </summary>
        public static string FormatDateByRegionalSettings(DateTime dateTime)
        {
            DateTime convertedDate = default(DateTime);
            // This is a fallback in the caller's culture; the worker thread overwrites it, and
            // Join makes that write visible before the return.
            String dateStr = dateTime.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
            CultureInfo currentCulture = new CultureInfo("en-US");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            Thread culturelessThread = new Thread(() =>
            {
                currentCulture = Thread.CurrentThread.CurrentCulture;
                // Rebuilt from year, month and day only, so any time of day is dropped.
                convertedDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                dateStr = convertedDate.ToString(currentCulture.DateTimeFormat.ShortDatePattern);
            });
            culturelessThread.Start();
            culturelessThread.Join();
            return dateStr;
        }
    }
}
