/*
 * Base class for hardware maintenance actions. It stores the device and execution context it runs
 * with and leaves the four maintenance operations to subclasses. IsCompleted is true unless
 * overridden. Dispose and the finalizer share one path that runs DoDispose, which releases the
 * protected stream.
 */
using System;

using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
    public abstract class HwMaintenanceBase : IHwMaintenance
    {
        private bool _disposed;
        private IHwDevice _device;
        private ExecutionContextDual _ctx;
        /// <summary>
        /// Assigned by subclasses; DoDispose disposes it and sets it to null so that it is released
        /// only once.
        /// </summary>
        protected IDualStream _stream;

        #region IHwMaintenance

        public IHwDevice ExecutingOn
        {
            get => _device;
            set => _device = value;
        }

        public ExecutionContextDual ExecutionContext
        {
            get => _ctx;
            set => _ctx = value;
        }

        public virtual bool IsCompleted => true;

        public abstract void HeadClean();

        public abstract void HeadAlign();

        public abstract void NozzleCheck();

        public abstract void MediaFeedAmountAdjustment();

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (!_disposed)
            {
                DoDispose();

                // Set only after DoDispose returns, so if DoDispose throws, a later Dispose call
                // runs it again.
                _disposed = true;

                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region HwMaintenanceBase

        /// <summary>
        /// An override that skips this base version leaves _stream undisposed.
        /// </summary>
        protected virtual void DoDispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();

                _stream = null;
            }
        }

        #region Destructor

        /// <summary>
        /// Runs only when Dispose was never completed, since a successful Dispose calls
        /// SuppressFinalize.
        /// </summary>
        ~HwMaintenanceBase()
        {
            Dispose();
        }

        #endregion

        #endregion
    }
}
