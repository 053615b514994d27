using System;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Announces queue items being added or removed
    /// </summary>
    public interface IJobQueueItemGenerator
    {
        /// <summary>
        /// Add and remove are announced separately, so the list can update without a full reload.
        /// </summary>
        event EventHandler<JobQueueItemGeneratedEventArgs> NewQueueJobItemGenerated;
        event EventHandler<JobQueueItemRemovedEventArgs> JobQueueItemRemovedEvent;
    }
}
