/*
 * Hardware control job that queries the Mutoh status server at most about once per second and
 * turns one bit of its operating state into cancellation. IsCancelling returns the cached flag,
 * while IsCompleted runs the base check, throws CancellationException when the flag is set and
 * otherwise returns true.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mutoh.Status;
using QUARORIO.PrnService.Driver.Mutoh.VS628MP;
using QUARORIO.PrnShared.Api;
using System;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    class MutohHwControlJob : HwControlJobBase
    {
        /// <summary>
        /// Min interval to request for new status info.
        /// </summary>
        TimeSpan _minUpdateInterval = new TimeSpan(0, 0, 1);
        bool _cancelling;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first UpdateJobStatus call always queries the
        /// server.
        /// </summary>
        DateTime _statusTimestamp;

        public override bool IsCompleted()
        {
            base.IsCompleted();
            CheckForJobError();
            return true;
        }

        public override bool IsCancelling()
        {
            UpdateJobStatus();
            return _cancelling;
        }

        private void CheckForJobError()
        {
            UpdateJobStatus();
            if (_cancelling)
            {
                throw new CancellationException();
            }
        }

        private void UpdateJobStatus()
        {
            // The comparison is strict: a call exactly one second after the last query still uses
            // the cached _cancelling value.
            if (DateTime.Now - _statusTimestamp > _minUpdateInterval)
            {                
                long printerErrorInfo = GetStatusServer().OperatingState;
                // Only bit 0x1000000 of OperatingState is tested; any other bits leave _cancelling
                // false.
                _cancelling = (printerErrorInfo & 0x1000000L) == 0x1000000L;
                _statusTimestamp = DateTime.Now;
            }
        }

        /// <summary>
        /// Get real time 628 status info.
        /// </summary>
        /// <returns></returns>
        private IMutohStatusServer GetStatusServer()
        {
            // ExecutingOn must be a MutohHwDevice; for any other device the as-cast yields null
            // and this call throws.
            return (ExecutingOn as MutohHwDevice).GetStatusServer(ExecutionContext);
        }
    }
}
