using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Printer
{
    /// <summary>
    /// Status update to jobs with more than one printer status request.
    /// </summary>
    public abstract class HwStatusRequest : HwStatusRequestBase, IStatus
    {
        /// <summary>
        /// Interval between status updates.
        /// </summary>
        protected abstract int UpdateInterval
        {
            get;
        }

        /// <summary>
        /// Request the current status from the printer.
        /// </summary>
        /// <returns>true if the status has changed.</returns>
        protected abstract bool DoUpdateStatus();

        /// <summary>
        /// Timer that control each status updates.
        /// </summary>
        private Timer _statusTimer;

        /// <summary>
        /// Referene counter of current working threads;
        /// </summary>
        private int _usageCounter;

        /// <summary>
        /// Event occurent when status updated.
        /// </summary>
        public event EventHandler<EventArgs> StatusChanged;

        /// <summary>
        /// Release current timer object.
        /// </summary>
        private void ReleaseTimer()
        {
            // Shared by the cancel handler and the catch in UpdateStatus, so a second call finds
            // the timer already null and does nothing.
            lock (_statusLock)
            {
                if (_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }
        }

        public override ExecutionContextDual ExecutionContext
        {
            set
            {
                // The timer and the cancel handler are set up only on the first assignment; later
                // assignments replace the context without subscribing again.
                bool isFirstTime = base.ExecutionContext == null;
                base.ExecutionContext = value;
                if (isFirstTime)
                {
                    StartContinuesOperation();
                    ExecutionContext.CancelRequested += new EventHandler(ExecutionContext_CancelRequested);
                }
            }
        }
        
        /// <summary>
        /// Enable an interval printer status update.
        /// </summary>
        private void StartContinuesOperation()
        {
            lock (_statusLock)
            {
                if (_statusTimer == null)
                {
                    // Due time 0 runs the first status request at once on a thread-pool thread,
                    // then repeats every UpdateInterval milliseconds.
                    _statusTimer = new Timer(UpdateStatus, null, 0, UpdateInterval);
                }
                else
                {
                    _statusTimer.Change(0, UpdateInterval);
                }
            }
        }

        void ExecutionContext_CancelRequested(object sender, EventArgs e)
        {
            ReleaseTimer();
            // Waits until every UpdateStatus call that is running has left DoUpdateStatus, so
            // cancellation returns only after the last printer request is over.
            while (Interlocked.CompareExchange(ref _usageCounter, 0, 0) > 0)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pass a request to printer for a status update.
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateStatus(Object obj)
        {
            // The timer is stopped for the whole request, so a slow printer reply never causes two
            // requests to overlap.
            lock (_statusLock)
            {
                if (_statusTimer != null)
                {
                    _statusTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }

            try
            {
                // Counted so the cancel handler can wait for requests that are in flight.
                Interlocked.Increment(ref _usageCounter);
                bool isHwStatusChanged = DoUpdateStatus();
                if (isHwStatusChanged)
                {
                    OnStatusChanged(EventArgs.Empty);
                }
            }
            catch (QUARORIO.PrnShared.Api.CancellationException)
            {
                // A cancelled job ends the polling for good; the null check below then skips the
                // restart.
                ReleaseTimer();
            }
            catch (Exception)
            {
            }
            finally
            {
                Interlocked.Decrement(ref _usageCounter);
            }

            // Restarts polling one full interval after this request ended, not after it started;
            // after a release the timer stays null and polling stops.
            lock(_statusLock)
            {
                if (_statusTimer != null)
                {
                    _statusTimer.Change(UpdateInterval, UpdateInterval);
                }
            }
        }

        /// <summary>
        /// Report parent about status update.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void OnStatusChanged(EventArgs eventArgs)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, eventArgs);
            }
        }

        private object _statusLock = new object();
    }
}
