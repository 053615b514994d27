/*
 * Serialises work onto one dedicated background thread. BeginInvoke enqueues a work item under a
 * lock on the queue and pulses the worker, which waits on the same lock, dequeues one item at a
 * time and runs it outside the lock. Each item also serves as the IAsyncResult returned to the
 * caller, and its wait handle is set once the delegate has run or failed. Dispose only stops new
 * posts; items already queued still run before the thread ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace QUARORIO.Synchronizer
{
    /// <summary>
    /// Runs delegates one after the other on a worker thread of its own, in the order they were
    /// posted (like a window's message loop, without a window). Callers on other threads check
    /// InvokeRequired and post their work with BeginInvoke.
    /// </summary>
    public class Synchronizer : IDisposable
    {
        private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
        private readonly Thread _thread;
        private bool _disposed;

        public Synchronizer()
        {
            _thread = new Thread(Run);
            // A background thread does not keep the process alive if Dispose is never called.
            _thread.IsBackground = true;
            _thread.Name = GetType().Name;
            _thread.Start();
        }

        public bool InvokeRequired
        {
            // True on every thread except the worker itself.
            get { return Thread.CurrentThread != _thread; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            WorkItem item = new WorkItem(method, args);
            lock (_queue)
            {
                // Checked inside the lock so no item can be enqueued after Dispose has let the
                // worker see an empty queue and exit.
                if (_disposed)
                    throw new ObjectDisposedException(GetType().Name);
                _queue.Enqueue(item);
                Monitor.Pulse(_queue);
            }
            return item;
        }

        public void Dispose()
        {
            lock (_queue)
            {
                // The pulse wakes a waiting worker so it sees the flag; the thread is not joined
                // here.
                _disposed = true;
                Monitor.Pulse(_queue);
            }
        }

        private void Run()
        {
            while (true)
            {
                WorkItem item;
                lock (_queue)
                {
                    // The loop re-checks after each wake-up, so a pulse that arrives with nothing
                    // to do sends the worker back to waiting.
                    while (_queue.Count == 0 && !_disposed)
                        Monitor.Wait(_queue);
                    // Reached with an empty queue only once disposed; while items remain the
                    // worker keeps dequeuing, so the queue is drained before exit.
                    if (_queue.Count == 0)
                        return;
                    item = _queue.Dequeue();
                }
                // Runs outside the lock so other threads can post while a delegate executes.
                item.Execute();
            }
        }

        private class WorkItem : IAsyncResult
        {
            private readonly Delegate _method;
            private readonly object[] _args;
            private readonly ManualResetEvent _done = new ManualResetEvent(false);

            public WorkItem(Delegate method, object[] args)
            {
                _method = method;
                _args = args;
            }

            public void Execute()
            {
                try
                {
                    // DynamicInvoke wraps exceptions thrown by the delegate in a
                    // TargetInvocationException, hence the InnerException in the log call.
                    _method.DynamicInvoke(_args);
                }
                catch (Exception ex)
                {
                    // The posting thread does not wait for the result: a failure is logged.
                    global::BasicTools.Logging.Logging.LogException(ex.InnerException ?? ex);
                }
                // Set before the event so a thread woken through AsyncWaitHandle already sees
                // IsCompleted as true.
                IsCompleted = true;
                _done.Set();
            }

            public bool IsCompleted { get; private set; }

            public WaitHandle AsyncWaitHandle
            {
                get { return _done; }
            }

            public object AsyncState
            {
                get { return null; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }
        }
    }
}
