using QUARORIO.BasicTypes.Types;
using Locals = QUARORIO.CPTypes.Properties.Resources;

namespace QUARORIO.CP.TimeUnitStrings
{
    /// <summary>
    /// The localized name of a time unit, as shown behind a time value (e.g. "5 Days"). The
    /// several spellings of one unit give the same text.
    /// </summary>
    public static class TimeUnitString
    {
        public static string GetTimeUnitString(TimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case TimeUnit.Second:
                case TimeUnit.Seconds:
                case TimeUnit.SECONDS:
                case TimeUnit.TU_Seconds:
                    return Locals.Seconds;
                case TimeUnit.Minutes:
                case TimeUnit.MINUTES:
                case TimeUnit.minutes:
                case TimeUnit.TU_Minutes:
                case TimeUnit.TU_MINUTE:
                    return Locals.Minutes;
                case TimeUnit.Hours:
                case TimeUnit.HOURS:
                case TimeUnit.TU_Hours:
                case TimeUnit.TU_HOUR:
                    return Locals.Hours;
                case TimeUnit.Days:
                case TimeUnit.DAYS:
                case TimeUnit.TU_Days:
                    return Locals.Days;
                case TimeUnit.Weeks:
                case TimeUnit.TU_Weeks:
                    return Locals.Weeks;
                case TimeUnit.Months:
                case TimeUnit.Monthes:
                case TimeUnit.TU_Months:
                    return Locals.Months;
                default:
                    // No localized text for years: the unit's name is shown.
                    return TimeUnit.Years.ToString();
            }
        }
    }
}
