/*
 * Waits on caller-supplied handles or a timeout while also watching a cancel event that subclasses
 * supply. A cancel request interrupts any of these waits with an exception.
 */
using QUARORIO.PrnShared.Api;
using System;
using System.Threading;

namespace QUARORIO.PrnShared.Common
{
    public abstract class CancelableWaits
    {
        protected abstract ManualResetEvent CancelRequestEvent { get; }

        protected int WaitAny(WaitHandle[] waitHandles, int millisecondsTimeout)
        {
            var realHandles = new WaitHandle[waitHandles.Length + 1];
            // Index 0 is the cancel event, so it wins over caller handles signaled at the same
            // time.
            realHandles[0] = CancelRequestEvent;
            waitHandles.CopyTo(realHandles, 1);
            var result = WaitHandle.WaitAny(realHandles, millisecondsTimeout, false);
            if (result == 0)
            {
                // Resetting it here means one request cancels only the one wait that saw it.
                CancelRequestEvent.Reset();
                throw new CancellationException();
            }
            else if (result > 0 && result < realHandles.Length)
            {
                // Shifts back to the caller's own indices: with two caller handles, a signal on
                // the second gives 2 here and 1 returned; a timeout result lies outside this range
                // and passes through unchanged.
                result--;
            }

            return result;
        }

        protected bool WaitOne(WaitHandle waitHandle, int millisecondsTimeout)
        {
            return WaitAny(new[] { waitHandle }, millisecondsTimeout) == 0;
        }
        protected void Sleep(int millisecondsTimeout)
        {
            // With no other handles, this either times out or throws on cancel.
            WaitAny(new WaitHandle[0], millisecondsTimeout);
        }
    }
}
