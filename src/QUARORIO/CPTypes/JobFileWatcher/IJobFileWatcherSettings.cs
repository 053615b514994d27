/*
 * Sets the interval, in milliseconds, between periodic job file scans.
 */
namespace QUARORIO.CPTypes.JobFileWatcher
{
    public interface IJobFileWatcherSettings
    {
        int PeriodicScanTimeInMilliSec { get; set; }
    }
}
