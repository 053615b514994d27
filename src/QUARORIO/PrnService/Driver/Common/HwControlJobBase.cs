/*
 * Holds the device a hardware control job runs on, its dual execution context and the print action
 * it affects, and gives subclasses default job-state answers to override. The state queries and
 * CancelJob throw InvalidOperationException until AffectedPrintJob is set; otherwise the defaults
 * report not paused, completed, ready and not cancelling. Dispose only sets a flag and suppresses
 * finalization, so the finalizer does nothing more than that.
 */
using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common
{
    public abstract class HwControlJobBase : IHwControlJob
    {
        bool _disposed;
        IHwDevice _device;
        public IHwDevice ExecutingOn
        {
            get { return _device; }
            set { _device = value; }
        }
        public virtual void WatchPrintJobs(IEnumerable<IHwJob> hwJobs) { }
        ExecutionContextDual _ctx;
        public ExecutionContextDual ExecutionContext
        {
            get { return _ctx; }
            set { _ctx = value; }
        }

        public void Dispose()
        {
            // The flag makes repeat Dispose calls, including the one from the finalizer, no-ops.
            if (!_disposed)
            {
                _disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        ~HwControlJobBase()
        {
            Dispose();
        }

        IcpAction _job;
        public virtual IcpAction AffectedPrintJob
        {
            get { return _job; }
            set { _job = value; }
        }

        public virtual void CancelJob()
        {
            // The base version only checks that an action is set and cancels nothing itself.
            if (_job == null)
                throw new InvalidOperationException();
        }

        public virtual bool IsPaused()
        {
            if (_job == null)
                throw new InvalidOperationException();

            return false;
        }

        public virtual bool IsCompleted()
        {
            if (_job == null)
                throw new InvalidOperationException();

            return true;
        }

        public virtual bool IsReady()
        {
            if (_job == null)
                throw new InvalidOperationException();

            return true;
        }

        public virtual bool IsCancelling()
        {
            return false;
        }

        /// <summary>
        /// Loops while IsCancelling is true, waiting up to 1000 ms per pass on the device's cancel
        /// event and stopping once that event is signaled. With the base IsCancelling returning
        /// false, it returns at once and never reads ExecutingOn.
        /// </summary>
        public virtual void WaitUntilCancellationFinished()
        {
            while (IsCancelling() && !ExecutingOn.DeviceExecutionContext.CancelEvent.WaitOne(1000));
        }
    }
}
