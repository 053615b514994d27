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
        /// Long background work runs below normal priority, so the service stays responsive.
        /// </summary>
        protected void DropPriority()
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
        }
    }
}
