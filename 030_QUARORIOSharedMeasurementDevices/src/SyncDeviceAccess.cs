using System;
using System.Threading;

using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Base of the device DLL wrappers: one mutex, shared by all wrappers, lets a single thread at a
    /// time talk to the device drivers. The owning thread may take it again (nested calls).
    /// </summary>
    public abstract class SyncDeviceAccess
    {
        private static readonly Mutex _deviceMutex = new Mutex(false);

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
    }
}
