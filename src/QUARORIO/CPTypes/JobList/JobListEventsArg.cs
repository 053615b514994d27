/*
 * Event argument types for job-list notifications: one carries the affected active job object, the
 * other only the Guid of a newly added job.
 */
using System;

namespace QUARORIO.CPTypes.JobList
{
    public class ChangedEventArgs : EventArgs
    {
        public readonly IActiveJob AffectedJob;

        public ChangedEventArgs(IActiveJob affectedJob)
        {
            AffectedJob = affectedJob;
        }
    }
    public class ActiveJobAddedEventArgs : EventArgs
    {
        public readonly Guid JobId;

        public ActiveJobAddedEventArgs(Guid jobId)
        {
            JobId = jobId;
        }
    }
}
