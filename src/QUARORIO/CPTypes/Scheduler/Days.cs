/*
 * Weekday values run from Monday at 0 to Sunday at 6, with None at 7.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public enum Days
    {
        Monday = 0,
        Tuesday = 1,
        Wednesday = 2,
        Thursday = 3,
        Friday = 4,
        Saturday = 5,
        Sunday = 6,
        None = 7
    }
}
