/*
 * Runs downloads one at a time, in the order they were added, on a single background thread. Add
 * and both Stop methods change the queue and the current download under one lock. An
 * AutoResetEvent wakes the worker when it is idle. A file ID is never queued twice while it is
 * waiting or running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Cz.Network;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// A thread of its own works off the queued downloads in the order they came.
    /// </summary>
    [Log("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TransferQueue : TraceBase<TransferQueue>, ITransferQueue, IDisposable
    {
        private readonly object _lock = new object();
        private readonly Queue<Download> _queue = new Queue<Download>();
        /// <summary>
        /// The event stays set until the worker waits. An Add that happens between the worker's
        /// empty check and its WaitOne is therefore not lost.
        /// </summary>
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private readonly Thread _worker;
        /// <summary>
        /// Set in the same lock as the dequeue, so Add and Stop always see the running download.
        /// </summary>
        private Download _current;
        private volatile bool _disposed;

        public TransferQueue()
        {
            _worker = new Thread(Run) { IsBackground = true, Name = "CzTransferQueue" };
            _worker.Start();
        }

        public int WaitingTime { get; set; }

        public void Add(Download download)
        {
            lock (_lock)
            {
                // Duplicates are checked against the running download as well as the waiting ones,
                // so adding a file that is in progress does nothing.
                if ((_current != null && _current.FileId == download.FileId) || _queue.Any(d => d.FileId == download.FileId))
                    return;
                _queue.Enqueue(download);
            }
            _wake.Set();
        }

        public void Stop()
        {
            lock (_lock)
            {
                _queue.Clear();
                if (_current != null)
                    _current.Cancel();
            }
        }

        public void Stop(Guid fileId)
        {
            lock (_lock)
            {
                // Rebuilds the queue without that ID and keeps the order of the others.
                List<Download> rest = _queue.Where(d => d.FileId != fileId).ToList();
                _queue.Clear();
                rest.ForEach(_queue.Enqueue);
                if (_current != null && _current.FileId == fileId)
                    _current.Cancel();
            }
        }

        public void Dispose()
        {
            // The flag is set first, so the Set below makes the worker leave its loop instead of
            // taking more work.
            _disposed = true;
            Stop();
            _wake.Set();
        }

        private void Run()
        {
            while (!_disposed)
            {
                Download next = null;
                lock (_lock)
                {
                    if (_queue.Count > 0)
                        next = _current = _queue.Dequeue();
                }
                if (next == null)
                {
                    _wake.WaitOne();
                    continue;
                }
                try
                {
                    next.Execute();
                }
                catch (Exception ex)
                {
                    // A failing download is only traced, and the worker goes on with the next one.
                    Trace(ex, "Download " + next.FileId + " failed");
                }
                lock (_lock)
                    _current = null;
                // WaitingTime is a pause in milliseconds after each download; zero or less means
                // no pause.
                if (WaitingTime > 0)
                    Thread.Sleep(WaitingTime);
            }
        }
    }
}
