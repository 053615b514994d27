using System;
using QUARORIO.Cz.Network;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Hands a file download to the transfer queue, so the dispatcher is not held up by it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TransferTask : Task
    {
        private readonly Download _download;
        private readonly ITransferQueue _queue;

        public TransferTask(Download download, ITransferQueue queue, Guid galvaFenFileId)
        {
            _download = download;
            _queue = queue;
            GalvaFenFileId = galvaFenFileId;
        }

        public Guid GalvaFenFileId { get; private set; }

        /// <summary>How often the download has been tried again before this task.</summary>
        public int RetryCount { get; set; }

        protected override TaskResult ProcessInternal()
        {
            _download.FileId = GalvaFenFileId;
            _download.RetryCount = RetryCount;
            _queue.Add(_download);
            return TaskResult.Succedeed;
        }
    }
}
