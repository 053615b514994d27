/*
 * Lets execution contexts hold a session one at a time, in the order they were queued.
 * EnqueueExecution queues a context with the number of session closes it needs: the job's copy
 * count when the printer makes copies on the host, otherwise 1. It then signals the item at the
 * head. OpenSession blocks until that context's item is signalled or the context's cancel event
 * fires. CloseSession counts down the copies and then calls Remove, which drops the item and
 * signals the new head. All queue access happens under _lock, but the wait itself happens outside
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Implements a lock queue that provides a FIFO ordering
    /// </summary>
    class FifoLockQueue : ILockQueueSessionControl, IDisposable
    {
        /// <summary>
        /// Guards every read and change of _queue; OpenSession releases it before waiting so that
        /// Remove and EnqueueExecution can run and signal meanwhile.
        /// </summary>
        private readonly object _lock = new object();
        private readonly Queue<Item> _queue = new Queue<Item>();
        /// <summary>
        /// Set to 1 through Interlocked.Exchange, so only the first Dispose call tears down the
        /// queue.
        /// </summary>
        private int _isDisposed;

        private class Item : IDisposable
        {
            /// <summary>
            /// Manual-reset, so once this item reaches the head it stays signalled, and every later
            /// OpenSession for the same context returns at once.
            /// </summary>
            private readonly ManualResetEvent _onDuty = new ManualResetEvent(false);
            private int _isDisposed;

            public Item(ExecutionContextDual ctx)
            {
                Ctx = ctx;
            }

            public ExecutionContextDual Ctx { get; private set; }

            /// <summary>
            /// Number of session closes this context needs before it gives up its turn; 1 means a
            /// single close.
            /// </summary>
            public int Copies { get; set; }

            public WaitHandle OnDuty
            {
                get => _onDuty;
            }

            public bool IsDisposed
            {
                get => _isDisposed != 0;
            }

            #region IDisposable

            /// <summary>
            /// Skips a disposed item so Set is never called on an event that has already been
            /// disposed.
            /// </summary>
            public void Signal()
            {
                if (_isDisposed == 0)
                {
                    _onDuty.Set();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // Exchange returns the previous value, so only the first caller sees 0 and
                // disposes the event.
                if (Interlocked.Exchange(ref _isDisposed, /* true */ 1) == 0)
                {
                    if (disposing)
                    {
                        _onDuty.Dispose();
                    }
                }
            }

            #endregion
        }

        #region ILockQueueSessionControl

        public void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            // Stays at 1 if the capability lookup or the cast to IcpPrintJob throws, because the
            // catch below swallows the exception.
            int copies = 1;
            try
            {
                if (action.Printer.GetPrintingCapabilities().CopyCreator.HostBasedCopy)
                {
                    IcpPrintJob job = (IcpPrintJob)action;
                    copies = job.JobCopies;
                }
            }
            catch (Exception) { }
            lock (_lock)
            {
                // A context may appear only once, so Remove and CloseSession find at most one item
                // for it.
                if (_queue.Any(x => x.Ctx == ctx))
                {
                    throw new InvalidOperationException("Repeated enqueuing");
                }

                _queue.Enqueue(new Item(ctx) { Copies = copies });

                if (_queue.Count() > 0)
                {
                    // Signals the head after every enqueue; for a first item this lets its
                    // OpenSession pass immediately, and re-setting an already set event changes
                    // nothing.
                    _queue.Peek().Signal();
                }
            }
        }

        public void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            Remove(ctx);
        }

        public void OpenSession(ExecutionContextDual ctx)
        {
            Item item = null;

            lock (_lock)
            {
                item = _queue.FirstOrDefault(x => x.Ctx == ctx);
            }

            if (item == null || item.IsDisposed)
            {
                throw new InvalidOperationException("Context is not in queue");
            }

            // Index 0 is cancellation and index 1 is the turn; if both are set, WaitAny returns
            // the lower index, so cancellation wins.
            int result = WaitHandle.WaitAny(new WaitHandle[] { ctx.CancelEvent, item.OnDuty },
                                            Timeout.Infinite);

            if (result == 0)
            {
                // Resets the cancel event before throwing so that the context's next wait is not
                // cancelled straight away.
                ctx.CancelEvent.Reset();

                throw new CancellationException();
            }

            if (result != 1)
            {
                throw new InvalidOperationException("Unexpected result waiting for OpenSession");
            }
        }

        public void CloseSession(ExecutionContextDual ctx)
        {
            lock (_lock)
            {
                var item = _queue.FirstOrDefault(x => x.Ctx == ctx);
                // Example: with Copies 3, the first close leaves 2, the second leaves 1, and the
                // third falls through to Remove; an unknown context also falls through, and Remove
                // then does nothing.
                if (item != null && item.Copies > 1)
                {
                    item.Copies--;

                    return;
                }
            }

            Remove(ctx);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Interlocked.Exchange(ref _isDisposed, /* true */ 1) == 0)
            {
                if (disposing)
                {
                    lock (_lock)
                    {
                        // Disposing each pending item frees its event; a later Signal on such an
                        // item does nothing because it checks its own flag.
                        foreach (var item in _queue)
                        {
                            item.Dispose();
                        }

                        _queue.Clear();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Removing the head disposes it and signals the next item. Any other match is dropped by
        /// rebuilding the queue, which keeps the other items in order and sends no signal because
        /// the head is unchanged.
        /// </summary>
        private void Remove(ExecutionContextDual ctx)
        {
            lock (_lock)
            {
                if (_queue.Count() > 0)
                {
                    if (_queue.Peek().Ctx == ctx)
                    {
                        _queue.Dequeue().Dispose();

                        if (_queue.Count() > 0)
                        {
                            _queue.Peek().Signal();
                        }
                    }
                    else
                    {
                        if (_queue.Any(x => x.Ctx == ctx))
                        {
                            var items = _queue.ToArray();

                            _queue.Clear();

                            foreach (var item in items)
                            {
                                if (item.Ctx != ctx)
                                {
                                    _queue.Enqueue(item);
                                }
                                else
                                {
                                    item.Dispose();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
