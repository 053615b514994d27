/*
 * Base for periodic status polling on a CnHwDevice. Setting the first ExecutionContext starts a
 * timer that fires at once and then every UpdateInterval milliseconds. Each tick pauses the timer,
 * calls the subclass's DoUpdateStatus, raises StatusChanged when it returns true, and re-arms the
 * timer. A cancel request on the context disposes the timer and waits until no tick is still
 * running.
 */
using System;
using System.Threading;

using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    abstract public class CnHwStatusRequest : HwStatusRequestBase, IStatus
    {
        private readonly object _statusLock = new object();
        private Timer _statusTimer;
        protected abstract int UpdateInterval { get; }
        /// <summary>
        /// Counts ticks currently inside DoUpdateStatus, so the cancel handler can wait for them to
        /// finish.
        /// </summary>
        private int _usageCounter;
        // hw status request main interface, derived classes must implement this method
        protected abstract bool DoUpdateStatus();

        public override ExecutionContextDual ExecutionContext {
            set {
                // Only the change from null starts polling and subscribes to CancelRequested;
                // later assignments just replace the context without a second subscription.
                bool newExecution = ExecutionContext == null;
                base.ExecutionContext = value;
                if (newExecution) {
                    StartContinuesOperation();
                    ExecutionContext.CancelRequested += ExecutionContext_CancelRequested;
                }
            }
        }

        /// <summary>
        /// Raised when the printer state changes
        /// </summary>
        public event EventHandler<EventArgs> StatusChanged;

        protected ICanonStatusServer GetStatusServer() {
            // Requires the request to execute on a CnHwDevice.
            return (ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext);
        }

        protected ICanonMediaIntegration GetMediaServer() {
            return (ExecutingOn as CnHwDevice).GetMediaServer(ExecutionContext);
        }

        #region continuous bevahor

        private void UpdateStatus(object state) {
            lock (_statusLock) {
                // The timer is stopped before the work so a slow DoUpdateStatus cannot overlap the
                // next tick. The interval restarts only afterwards: a 3 s read with a 10 s
                // interval gives 13 s between read starts.
                if (_statusTimer != null) _statusTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            try {
                Interlocked.Increment(ref _usageCounter);
                if (DoUpdateStatus()) OnStatusChanged(EventArgs.Empty);
            }
            catch (CancellationException) {
                // A cancellation ends polling by disposing the timer; any other exception is
                // swallowed and the next tick tries again.
                ReleaseTimer();
            }
            catch (Exception) {//nothing
            }
            finally {
                Interlocked.Decrement(ref _usageCounter);
            }

            lock (_statusLock) {
                // After ReleaseTimer the field is null, so a tick that was running when cancel
                // came does not re-arm.
                if (_statusTimer != null) _statusTimer.Change(UpdateInterval, UpdateInterval);
            }
        }

        private void OnStatusChanged(EventArgs e) {
            if (StatusChanged != null) {
               StatusChanged(this, e);
            }
        }

        private void StartContinuesOperation() {
            lock(_statusLock)
            {
                if (_statusTimer == null) {
                    // Due time 0 makes the first poll run right away on a timer thread.
                    _statusTimer = new Timer(UpdateStatus, null, 0, UpdateInterval);
                }
                else {
                    // An existing timer is rescheduled to fire now instead of a second timer being
                    // created.
                    _statusTimer.Change(0, UpdateInterval);
                }
            }
        }

        private void ExecutionContext_CancelRequested(object sender, EventArgs e) {
            // After the timer is gone, the handler waits in 10 ms steps until running ticks
            // finish; CompareExchange with 0 and 0 serves as an atomic read of the counter.
            ReleaseTimer();
            while (Interlocked.CompareExchange(ref _usageCounter, 0, 0) > 0) Thread.Sleep(10);
        }

        protected void ReleaseTimer() {
            lock (_statusLock) {
                if (_statusTimer != null) {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }
        }
        #endregion
    }
}
