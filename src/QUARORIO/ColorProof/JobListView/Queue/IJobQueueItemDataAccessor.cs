using System;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Retrieves the data of a job shown in the queue list
    /// </summary>
    public interface IJobQueueItemDataAccessor
    {
        event EventHandler<ImageCreatedEventArgs> JobPreviewCreated;
        event EventHandler<StateChangedEventArgs> JobStateChanged;
        event EventHandler<PrinterInfoChangedEventArgs> PrinterInfoChanged;
        Guid ID { get; }
        /// <summary>
        /// Picture data is loaded and unloaded on request so that hidden items do not keep previews
        /// in memory.
        /// </summary>
        void GetPictureData();
        void UnloadPictureData();
        /// <summary>
        /// Events are raised only between StartDataRetrieval and StopDataRetrieval.
        /// </summary>
        void StartDataRetrieval();
        void SetAfterJob(IJobQueueItemData item);
        void StopDataRetrieval();
    }
}
