using System;

namespace QUARORIO.ColorProof.JobListView.Queue
{

    /// <summary>
    /// Carries the Guid of the queue item that was removed.
    /// </summary>
    public class JobQueueItemRemovedEventArgs : EventArgs
    {
        private Guid _id;
        public JobQueueItemRemovedEventArgs(Guid id)
        {
            _id = id;
        }

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    /// <summary>
    /// The three argument types below carry no data. Only the event kind matters.
    /// </summary>
    public class JobRemovedEventArgs : EventArgs
    {
        public JobRemovedEventArgs()
        {
        }
    }

    public class NewJobCreatedEventArgs : EventArgs
    {
        public NewJobCreatedEventArgs()
        {
        }
    }

    public class NewPreviewCreatedEventArgs : EventArgs
    {
        public NewPreviewCreatedEventArgs()
        {
        }
    }

}
