/*
 * Looks up active jobs by ID and announces newly added ones.
 */
using System;
namespace QUARORIO.CPTypes.JobList
{
    public interface IActiveJobPool
    {
        IActiveJob Get(Guid jobId);
        event EventHandler<ActiveJobAddedEventArgs> ActiveJobAdded;
    }
}
