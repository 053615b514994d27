/*
 * Event data types for the job queue. Item removal carries the removed item's id. Job removal and
 * new job creation carry no data. A new preview carries the image and the frame and session ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.ColorProof.JobListView.Queue
{

    public class JobQueueItemRemovedEventArgs : EventArgs
    {
        private Guid _id;
        public JobQueueItemRemovedEventArgs(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Unlike the preview arguments, this id can be changed after construction.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }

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

        /// <summary>
        /// These properties are set only here, and the parameterless constructor leaves them at
        /// their defaults.
        /// </summary>
        public NewPreviewCreatedEventArgs(Image newImage, Guid frameId, Guid sessionId, IEnumerable<IChannel> channels, float aspectRatio, bool imageOnly)
        {
            NewImage = newImage;
            FrameId = frameId;
            SessionId = sessionId;
        }

        public Image NewImage { get; private set; }
        public Guid FrameId { get; private set; }
        public Guid SessionId { get; private set; }
    }

}
