/*
 * Exposes an event that delivers batches of UpdateJobProgressItem together with a full-refresh
 * flag.
 */
namespace QUARORIO.CPTypes.System
{
    public interface IJobProgressTracker
    {
        event UpdateDelegate<UpdateJobProgressItem> UpdateJobProgressEvent;
    }
}
