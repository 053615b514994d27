using System;
using System.Threading;
using System.Threading.Tasks;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Runs one action: Start hands the action's state to this executor and runs Execute on a
    /// thread of its own.
    /// The state moves Waiting, Processing, then Processed, Cancelled or Failed; the wait
    /// handle is set when the run is over.
    /// </summary>
    public abstract class ActionExecutorBase : IActionExecutor
    {
        protected const CpActionState StateProcessing = CpActionState.Processing;
        protected const CpActionState StateProcessed = CpActionState.Processed;
        protected const CpActionState StateCancelled = CpActionState.Cancelled;
        protected const CpActionState StateFailed = CpActionState.Failed;

        protected readonly IcpAction action;

        /// <summary>
        /// The state object of the action, handed over by IcpAction.MeetExecutor.
        /// </summary>
        protected ChangeableState<CpActionState> _state;

        protected readonly ManualResetEvent _completeEvent = new ManualResetEvent(false);

        private readonly Thread _executionThread;

        protected ActionExecutorBase(IcpAction action)
        {
            this.action = action;
            // Created here so that a derived constructor can name it; Start runs it when the
            // executor does not use the thread pool.
            _executionThread = new Thread(ExecuteWrapper);
            _executionThread.IsBackground = true;
        }

        protected Thread ExecutionThread
        {
            get { return _executionThread; }
        }

        public IcpAction Action
        {
            get { return action; }
        }

        public ChangeableState<CpActionState> StateToUpdate
        {
            set { _state = value; }
        }

        /// <summary>
        /// Signalled once cancelling of the action was requested.
        /// </summary>
        protected WaitHandle CancelRequestEvent
        {
            get { return action.CancelEvent; }
        }

        /// <summary>
        /// true: Execute runs on a thread TaskScheduler.Default starts for its long-running task,
        /// false: on ExecutionThread.
        /// </summary>
        protected virtual bool UseThreadPool
        {
            get { return true; }
        }

        protected abstract void Execute();

        public virtual void Start()
        {
            action.MeetExecutor(this);
            if (UseThreadPool)
            {
                Task.Factory.StartNew(ExecuteWrapper, null, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
            else
            {
                _executionThread.Start();
            }
        }

        /// <summary>
        /// Moves to Processing unless cancelling was already requested, runs Execute and records the
        /// outcome in the state.
        /// </summary>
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
        /// Logs the exception and passes it on in the action's response.
        /// </summary>
        protected virtual void HandleUnhandledException(Exception ex)
        {
            Logger.LogException(ex, GetType().Name);
            if (action.Response.Current == null)
            {
                action.Response.Current = new CpResponseBase();
            }
            action.Response.Current.FormatException(ex);
        }

        /// <summary>
        /// Waits the given time; throws CancellationException as soon as cancelling is requested.
        /// The event is reset before throwing, so one cancel request aborts exactly one wait.
        /// </summary>
        protected void Sleep(int milliseconds)
        {
            if (CancelRequestEvent.WaitOne(milliseconds, false))
            {
                action.CancelEvent.Reset();
                throw new CancellationException();
            }
        }

        #region IAsyncResult

        public object AsyncState
        {
            get { return action; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return _completeEvent; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public bool IsCompleted
        {
            get { return _completeEvent.WaitOne(0, false); }
        }

        #endregion
    }
}
