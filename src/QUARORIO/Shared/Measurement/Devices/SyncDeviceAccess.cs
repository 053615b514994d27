using System;
using System.Threading;

using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Base of the device DLL wrappers: one named mutex, opened by every wrapper, lets a single
    /// thread at a time talk to the device drivers. The owning thread may take it again (nested
    /// calls). Dispose closes this wrapper's handle of the mutex.
    /// </summary>
    public abstract class SyncDeviceAccess : IDisposable
    {
        private const string DeviceMutexName = "QUARORIO.MeasurementDeviceAccess";

        private readonly Mutex _deviceMutex = new Mutex(false, DeviceMutexName);

        /// <summary>
        /// How long a thread waits for the device before giving up.
        /// </summary>
        protected const int DeviceMutexTimeout = 60000;

        /// <summary>
        /// Takes the device mutex; false when it could not be had within DeviceMutexTimeout.
        /// </summary>
        protected bool AccessDeviceMutex()
        {
            bool acquired;
            try
            {
                acquired = _deviceMutex.WaitOne(DeviceMutexTimeout);
            }
            catch (AbandonedMutexException)
            {
                // the previous owner ended without releasing: the mutex is ours now
                acquired = true;
            }
            if (!acquired)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, QUARORIODeviceResource.SyncDeviceAccessTimeout);
            }
            return acquired;
        }

        protected void ReleaseDeviceMutex()
        {
            try
            {
                _deviceMutex.ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // not held by this thread (AccessDeviceMutex timed out before)
            }
        }

        public virtual void Dispose()
        {
            _deviceMutex.Close();
        }
    }
}
