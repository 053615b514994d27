/*
 * Follows a Roland job until it finishes by polling the device's status server at most about once
 * a second. Bit 24 of the operating state is cached as a cancelling flag. IsCompleted always
 * returns true after the base check unless that flag is set, in which case it throws
 * CancellationException. IsCancelling returns the same cached flag.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Properties;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland
{
    class RlHwControlJob : HwControlJobBase
    {
        /// <summary>
        /// One second; status reads closer together than this reuse the cached flag.
        /// </summary>
        TimeSpan _minUpdateInterval = new TimeSpan(0, 0, 1);
        bool _cancelling;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first check always queries the device.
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

        /// <summary>
        /// Update cached job status.
        /// </summary>
        private void UpdateJobStatus()
        {
            if (DateTime.Now - _statusTimestamp > _minUpdateInterval)
            {
                var jobStatus = GetStatusServer().OperatingState;
                // bit 24 indicates a printing stopped flag that we need
                _cancelling = (jobStatus & (1L << 24)) == (1L << 24);
                _statusTimestamp = DateTime.Now;
            }
        }

        private IRlStatusServer GetStatusServer()
        {
            // Assumes the executing device is an RlHwDeviceBase.
            return (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);
        }

    }
}
