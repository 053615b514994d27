using System;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Carries the data accessor of a queue item that was just generated for a new job.
    /// </summary>
    public class JobQueueItemGeneratedEventArgs : EventArgs
    {
        private IJobQueueItemDataAccessor _item;

        public JobQueueItemGeneratedEventArgs(IJobQueueItemDataAccessor item)
        {
            _item = item;
        }

        public IJobQueueItemDataAccessor Item
        {
            get { return _item; }
        }
    }
}
