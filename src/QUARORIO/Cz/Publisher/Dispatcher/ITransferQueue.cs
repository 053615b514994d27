using System;
using QUARORIO.Cz.Network;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Runs downloads one after the other, apart from the dispatcher.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ITransferQueue
    {
        /// <summary>ms paused between two downloads.</summary>
        int WaitingTime { get; set; }

        /// <summary>Queues the download unless one for the same file is queued or running.</summary>
        void Add(Download download);

        /// <summary>Drops every queued download and cancels the running one.</summary>
        void Stop();

        /// <summary>Drops or cancels the download of the file.</summary>
        void Stop(Guid fileId);
    }
}
