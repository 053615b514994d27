/*
 * Supplies custom DateTime format strings for a 24-hour hour-and-minute time, built with the time
 * separator of either the current culture or the invariant culture. The array methods return five
 * patterns in a fixed order: the standard short-time specifier, then HH:mm, H:mm, HH:m and H:m
 * with the culture's separator in place of the colon. Such an array suits parsing against a list
 * of accepted formats. The single-string methods return only the two-digit form.
 */
using System.Globalization;

namespace QUARORIO.CPTypes.StaticFct
{
    public class TimeFormatsFactory
    {
        /// <summary>
        /// "t" is the standard short-time format, so its meaning follows the culture used when
        /// formatting or parsing.
        /// </summary>
        private const string TIME_FORMAT = "t";
        private const string HOURS_FORMAT = "HH";
        private const string SHORT_HOURS_FORMAT = "H";
        private const string MINUTES_FORMAT = "mm";
        private const string SHORT_MINUTES_FORMAT = "m";
        /// <summary>
        /// Composite template with three parts: hour, separator, minute.
        /// </summary>
        private const string TIME_FORMAT_FORMAT = "{0}{1}{2}";

        /// <summary>
        /// CurrentCulture is read on every call, so the result follows the calling thread's
        /// culture.
        /// </summary>
        public static string[] GetHourMinutesTimeFormats()
        {
            string hourMinutesTimeFormat = string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
            string hourMinutesTimeFormat2 = string.Format(TIME_FORMAT_FORMAT, SHORT_HOURS_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
            string hourMinutesTimeFormat3 = string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, SHORT_MINUTES_FORMAT);
            string hourMinutesTimeFormat4 = string.Format(TIME_FORMAT_FORMAT, SHORT_HOURS_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, SHORT_MINUTES_FORMAT);
            return new string[] { TIME_FORMAT, hourMinutesTimeFormat, hourMinutesTimeFormat2, hourMinutesTimeFormat3, hourMinutesTimeFormat4 };
        }

        /// <summary>
        /// The invariant culture's separator is a colon, so these patterns match text such as 09:05
        /// whatever the machine's culture is.
        /// </summary>
        public static string[] GetInvariantHourMinutesTimeFormats()
        {
            string hourMinutesTimeFormat = string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.InvariantCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
            string hourMinutesTimeFormat2 = string.Format(TIME_FORMAT_FORMAT, SHORT_HOURS_FORMAT, CultureInfo.InvariantCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
            string hourMinutesTimeFormat3 = string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.InvariantCulture.DateTimeFormat.TimeSeparator, SHORT_MINUTES_FORMAT);
            string hourMinutesTimeFormat4 = string.Format(TIME_FORMAT_FORMAT, SHORT_HOURS_FORMAT, CultureInfo.InvariantCulture.DateTimeFormat.TimeSeparator, SHORT_MINUTES_FORMAT);
            return new string[] { TIME_FORMAT, hourMinutesTimeFormat, hourMinutesTimeFormat2, hourMinutesTimeFormat3, hourMinutesTimeFormat4 };
        }

        public static string GetHourMinutesTimeFormat()
        {
            return string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
        }

        public static string GetInvariantHourMinutesTimeFormat()
        {
            return string.Format(TIME_FORMAT_FORMAT, HOURS_FORMAT, CultureInfo.InvariantCulture.DateTimeFormat.TimeSeparator, MINUTES_FORMAT);
        }

    }
}
