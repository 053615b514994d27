using System;
using System.Threading;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Runs an executor body once, on a thread of its own or on the thread pool, and drives a
    /// state object of the executor's own states: the processing state before the body, the
    /// processed state after it, the cancelled state when a cancel was requested and the failed
    /// state when the body threw.
    /// </summary>
    internal abstract class ExecutorBase<TStates>
    {
        protected ChangeableState<TStates> _state;

        private readonly Thread _executionThread;

        private readonly ManualResetEvent _completeEvent = new ManualResetEvent(false);

        protected ExecutorBase()
        {
            // Created here so that a derived constructor can name it; started by Start.
            _executionThread = new Thread(ExecuteWrapper);
            _executionThread.IsBackground = true;
        }

        protected Thread ExecutionThread
        {
            get { return _executionThread; }
        }

        protected abstract ManualResetEvent CancelRequestEvent { get; }

        protected virtual bool UseThreadPool
        {
            get { return true; }
        }

        protected abstract TStates StateCancelled { get; }
        protected abstract TStates StateProcessing { get; }
        protected abstract TStates StateProcessed { get; }
        protected abstract TStates StateFailed { get; }
        protected abstract TStates StateHold { get; }

        protected abstract void Execute();

        public virtual void Start()
        {
            if (UseThreadPool)
            {
                ThreadPool.QueueUserWorkItem(ExecuteWrapper);
            }
            else
            {
                _executionThread.Start();
            }
        }

        protected virtual void ExecuteWrapper(object dummy)
        {
            try
            {
                if (_state.PromoteIf(s => CancelRequestEvent.WaitOne(0, false) == false, StateProcessing))
                {
                    Execute();
                    _state.Promote(StateProcessed);
                }
                else
                {
                    _state.Promote(StateCancelled);
                }
            }
            catch (CancellationException)
            {
                _state.Promote(StateCancelled);
            }
            catch (ThreadAbortException)
            {
                _state.Promote(StateCancelled);
            }
            catch (Exception ex)
            {
                HandleUnhandledException(ex);
                _state.Promote(StateFailed);
            }
            finally
            {
                _completeEvent.Set();
            }
        }

        /// <summary>
        /// Set once the body has ended, however it ended.
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get { return _completeEvent; }
        }

        public bool IsCompleted
        {
            get { return _completeEvent.WaitOne(0, false); }
        }

        protected virtual void HandleUnhandledException(Exception ex)
        {
            Logger.LogException(ex, GetType().Name);
        }

        /// <summary>
        /// Waits the given time and throws CancellationException as soon as a cancel is requested;
        /// Sleep(0) only checks for it.
        /// </summary>
        protected void Sleep(int milliseconds)
        {
            if (CancelRequestEvent.WaitOne(milliseconds, false))
            {
                throw new CancellationException();
            }
        }

        /// <summary>
        /// Waits for one of the handles like WaitHandle.WaitAny and gives its index, or
        /// WaitHandle.WaitTimeout; a cancel request ends the wait with CancellationException.
        /// </summary>
        protected int WaitAny(WaitHandle[] waitHandles, int millisecondsTimeout)
        {
            WaitHandle[] all = new WaitHandle[waitHandles.Length + 1];
            all[0] = CancelRequestEvent;
            Array.Copy(waitHandles, 0, all, 1, waitHandles.Length);
            int index = WaitHandle.WaitAny(all, millisecondsTimeout, false);
            if (index == 0)
            {
                throw new CancellationException();
            }
            return index == WaitHandle.WaitTimeout ? WaitHandle.WaitTimeout : index - 1;
        }

        /// <summary>
        /// Long background work runs below normal priority, so the service stays responsive.
        /// </summary>
        protected void DropPriority()
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
        }

        /// <summary>
        /// Back to normal priority, e.g. while feeding data to a printer that waits for it.
        /// </summary>
        protected void RestorePriority()
        {
            Thread.CurrentThread.Priority = ThreadPriority.Normal;
        }
    }
}
