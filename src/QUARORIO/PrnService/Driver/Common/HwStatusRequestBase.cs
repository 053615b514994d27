/*
 * Base for hardware status requests that holds the target device, its dual execution context and a
 * protected stream set by subclasses. Dispose runs DoDispose once, which disposes the stream and
 * clears it, and the finalizer calls the same Dispose path.
 */
using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
    public abstract class HwStatusRequestBase : IHwStatusRequest
    {
        bool _disposed;
        protected IDualStream _stream;
        public void Dispose()
        {
            if (!_disposed)
            {
                // Resources are released before the flag is set, so the disposed state is set only
                // after DoDispose returns.
                DoDispose();
                _disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// An override that does not call this base version leaves _stream undisposed.
        /// </summary>
        protected virtual void DoDispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        ~HwStatusRequestBase()
        {
            Dispose();
        }

        IHwDevice _executionOn;
        public virtual IHwDevice ExecutingOn
        {
            get { return _executionOn; }
            set { _executionOn = value; }
        }

        ExecutionContextDual _executionContext;
        public virtual ExecutionContextDual ExecutionContext
        {
            get { return _executionContext; }
            set { _executionContext = value; }
        }
    }
}
