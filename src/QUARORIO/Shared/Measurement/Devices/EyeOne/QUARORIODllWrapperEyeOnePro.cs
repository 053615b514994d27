/*
 * Supplies the two device-specific checks the base wrapper relies on. IsOpen turns the native
 * connection status into a result and opens or reopens the device as needed. IsTypeOfConntected
 * runs during device lookup and decides whether a handle is an accepted hardware revision. Because
 * IsOpen reads DeviceHandle, a zero stored handle first triggers an SDK reset and a lookup through
 * IsTypeOfConntected. Accepted handles are left open and rejected ones are closed.
 */
using System;
using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices.EyeOne;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// The QUARORIODllWrapperEyeOnePro class. Used to map the C dll methods to C-Sharp ones.
    /// </summary>
    [Log("MeasurementDevice")]
    public class QUARORIODllWrapperEyeOnePro : QUARORIOBaseDllWrapperEyeOne
    {
        #region Protected Methods

        /// <summary>
        /// Determines whether the device is open
        /// </summary>
        /// <param name="reopen">if set to <c>true</c> the device is reopened.</param>
        /// <returns>The result</returns>
        protected override QUARORIODeviceConstants.I1_ResultType IsOpen(bool reopen)
        {
            // Reading DeviceHandle here may reset the SDK and look up a device when no handle is
            // stored yet.
            QUARORIODeviceConstants.I1_ConnectionStatusType statusCode = NativeMethods.I1_GetConnectionStatus(DeviceHandle);

            switch (statusCode)
            {
                case QUARORIODeviceConstants.I1_ConnectionStatusType.InvalidConnectionHandle:
                    GenericTrace.StaticTrace(this, TraceLevels.Verbose, "IsOpen InvalidConnectionHandle");
                    // Clearing the static handle makes the next DeviceHandle read reset the SDK
                    // and search again; the open is then tried on that new handle, which stays
                    // zero if no device matched.
                    _deviceHandle = IntPtr.Zero;
                    return NativeMethods.I1_OpenDevice(DeviceHandle);

                case QUARORIODeviceConstants.I1_ConnectionStatusType.I1ProClosed:
                    GenericTrace.StaticTrace(this, TraceLevels.Verbose, "IsOpen I1ProClosed");
                    // The stored handle is still valid and only closed, so the field is used
                    // directly without a new lookup.
                    return NativeMethods.I1_OpenDevice(_deviceHandle);

                case QUARORIODeviceConstants.I1_ConnectionStatusType.I1ProOpen:
                {
                    // The base error recovery passes true for specific last-error codes, forcing a
                    // close and open even on a device reported as open.
                    if (reopen)
                    {
                        GenericTrace.StaticTrace(this, TraceLevels.Verbose, "Reopen I1ProOpen");
                        NativeMethods.I1_CloseDevice(_deviceHandle);
                        return NativeMethods.I1_OpenDevice(_deviceHandle);
                    }
                    else
                    {
                        return QUARORIODeviceConstants.I1_ResultType.eNoError;
                    }
                }
                // Any other status reports eDeviceNotConnected and leaves the stored handle
                // unchanged.
                default:
                    GenericTrace.StaticTrace(this, TraceLevels.Error, "Unknown StatusCode: " + (int)statusCode);
                    return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
        }

        /// <summary>
        /// Determines whether the device is a connected EyeOnePro 1.
        /// </summary>
        /// <param name="deviceHandle">The device handle.</param>
        /// <returns>True if the revison is compatible</returns>
        protected override bool IsTypeOfConntected(IntPtr deviceHandle)
        {

            // The device must be open before its status and its HWRevision option can be read.
            QUARORIODeviceConstants.I1_ResultType result = NativeMethods.I1_OpenDevice(deviceHandle);
            QUARORIODeviceConstants.I1_ConnectionStatusType statusCode = QUARORIODeviceConstants.I1_ConnectionStatusType.I1ProClosed;

            if (result == QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                statusCode = NativeMethods.I1_GetConnectionStatus(deviceHandle);
            }
            if (statusCode == QUARORIODeviceConstants.I1_ConnectionStatusType.I1ProOpen)
            {
                String revision = GetOption(deviceHandle, "HWRevision");
                QUARORIODeviceConstants.EyeOneProHwRevision revisionType;
                // A revision that does not parse, including the empty string GetOption returns on
                // failure, still accepts the device, which stays open.
                if (!Enum.TryParse<QUARORIODeviceConstants.EyeOneProHwRevision>(revision, out revisionType))
                {
                    Logging.Log("QUARORIODllWrapperEyeOnePro has unkown revision " + revision);
                    return true;
                }
                // Relies on enum ordering: REV_OEM416 and later are accepted, and older revisions
                // fall through to be closed.
                if(revisionType >= QUARORIODeviceConstants.EyeOneProHwRevision.REV_OEM416) return true;
            }
            // Closing rejected or unopenable handles keeps them from staying open while the search
            // moves on to the next one.
            NativeMethods.I1_CloseDevice(deviceHandle);
            return false;
        }
        #endregion
    }
}
