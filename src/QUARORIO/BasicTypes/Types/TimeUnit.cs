/*
 * Minutes is 0 and is the default. Names that differ only by case are separate values, for example
 * MINUTES is 2 and minutes is 12.
 */
namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Unit of a time span.
    /// </summary>
    public enum TimeUnit
    {
        Minutes,
        Second,
        MINUTES,
        Days,
        Hours,
        Seconds,
        Weeks,
        Years,
        Months,
        SECONDS,
        HOURS,
        DAYS,
        minutes,
        TU_Days,
        TU_Hours,
        TU_Minutes,
        TU_Months,
        TU_Seconds,
        TU_Weeks,
        TU_Year,
        Monthes,
        Year,
        TU_MINUTE,
        TU_HOUR
    }
}
