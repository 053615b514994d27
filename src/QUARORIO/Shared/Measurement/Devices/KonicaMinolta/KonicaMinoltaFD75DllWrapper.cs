/*
 * Wraps a native measurement-device library behind one device handle, `_deviceHandle`. Public
 * operations that reach the device take the inherited device mutex, check that the handle is set,
 * call one `NativeMethods` entry point and release the mutex in a finally block. `ConnectDevice`
 * has to run first: it closes any open handle, opens a device into `_deviceHandle` and switches it
 * to remote mode. Until then, each call that checks the handle throws
 * `KonicaMinoltaFD75Exception`. The `Set*` methods translate the program's own measurement enums
 * into the device's integer option codes and send them through `SetProperty`. Native status codes
 * are returned to the caller rather than thrown, and caught exceptions are only traced and
 * rethrown.
 */
using System;
using BasicTools.Logging;

using QUARORIO.Shared.Measurement.Devices.KonicaMinolta;

namespace QUARORIO.Shared.Measurement.Devices.KonicaMinolta
{
    /// <summary>
    /// class for handle konica minolta fd-7 scan Dll functions
    /// </summary>
    [Log("MeasurementDevice")]
    public class KonicaMinoltaFD75DllWrapper : SyncDeviceAccess
    {

        /// <summary>
        /// handle used to comunicate with device
        /// </summary>
        private IntPtr _deviceHandle;

        #region constructor
        /// <summary>
        /// Default konstructor
        /// </summary>
        public KonicaMinoltaFD75DllWrapper()
        { }
        #endregion constructor

        /// <summary>
        /// Opens the device and returns the status of the last native call made. That is the
        /// enumeration code if enumeration failed, otherwise the remote-mode code. A failed
        /// remote-mode call still leaves `_deviceHandle` set, so the device counts as connected.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes ConnectDevice()
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "ConnectDevice");

            // The mutex is held for the whole disconnect, open and remote-mode sequence.
            // `DisconnectDevice` and `SetProperty` take it again on this same thread, so this only
            // works if `AccessDeviceMutex` lets the owning thread re-enter.
            AccessDeviceMutex();

            // The try covers every step after the mutex is taken, so the finally below releases it
            // on each return and each exception.
            try
            {
                // First disconnect device and release used resources
                DisconnectDevice();

                // Check device handle
                if (_deviceHandle != IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device handle not correct.");

                // Connect device
                QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes errorCode = NativeMethods.KonicaMinoltaFD75DIEnumDevice(ref _deviceHandle);

                // Remote mode is only attempted after the open reports `DI_NO_ERROR`. For any
                // other code the handle is left as the native call set it, and that code is
                // returned unchanged.
                if ((QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)errorCode == QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR)
                {
                    // force remote mode - if not can be used that panel button for chande system or calibration
                    errorCode = SetRemoteMode();
                }

                // Failure codes come back as values, so callers have to compare the result against
                // `DI_NO_ERROR` themselves.
                return errorCode;
            }
            catch (Exception ex)
            {
                // The full exception text is traced at error level before propagating, so failures
                // show up in the trace even if the caller swallows them.
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                // A bare rethrow keeps the original stack trace and exception type, including
                // `KonicaMinoltaFD75Exception` from the handle check.
                throw;
            }
            finally
            {
                // Runs on every path out of the try, so the mutex acquired above is released
                // exactly once per call.
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Closes the device if a handle is held. It is idempotent: a zero handle makes it a no-op,
        /// so it can be called before the first connect and again from `Dispose`.
        /// </summary>
        public void DisconnectDevice()
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "DisconnectDevice");

            // Taking the mutex keeps a close from overlapping a native call that another thread is
            // making with the same handle.
            AccessDeviceMutex();

            try
            {
                // Only a non-zero handle is passed to the close call, which keeps a zero handle
                // from ever reaching the library.
                if (_deviceHandle != IntPtr.Zero)
                {
                    // The return value of the close call is ignored. If it throws, the next line
                    // does not run and the field keeps its old value.
                    NativeMethods.KonicaMinoltaFD75DICloseDevice(_deviceHandle);
                    // Clearing the field marks the wrapper as disconnected. Later calls then fail
                    // the handle check, and a second disconnect does not close the same handle
                    // twice.
                    _deviceHandle = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Writes 1 to the remote-mode property through `SetProperty`, so it needs a connected
        /// handle. `ConnectDevice` calls it while already holding the mutex.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetRemoteMode()
        {
            // A local is needed because `SetProperty` takes its value by reference.
            int remoteMode = 1;
            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_REMOTEMODE, ref remoteMode);
        }

        /// <summary>
        /// Every property write goes through this method. The value is passed by reference to the
        /// native setter, so the native side receives the address of the caller's variable.
        /// </summary>
        protected QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties type, ref int param)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetProperty");

            // Taken even when called from `ConnectDevice`, which already holds the mutex; see the
            // note there on re-entry.
            AccessDeviceMutex();

            try
            {
                // Throws rather than returning an error code when no device is open. Every wrapper
                // in this class that checks the handle reports a missing connection this way.
                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                // The native status code is returned unchanged. Nothing here checks that the
                // property was accepted.
                return NativeMethods.KonicaMinoltaFD75DISetProperty(_deviceHandle, type, ref param);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Reads the device button states into the caller's array. The array is handed to the
        /// native call as is, with no length or null check here, so the caller decides its size.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes GetButtonStatus(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus[] state)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "GetButtonStatus");

            AccessDeviceMutex();

            try
            {
                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                // The native call receives the same array object the caller passed in, so any
                // results end up in that array.
                return NativeMethods.KonicaMinoltaFD75DIGetButtonStatus(_deviceHandle, state);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Starts a calibration on the connected device and returns its native status code.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes DoCalibration()
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "DoCalibration");

            AccessDeviceMutex();

            try
            {

                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                // The calibration option is fixed to `DEFAULT`. Callers have no way to pass a
                // different option through this method.
                return NativeMethods.KonicaMinoltaFD75DIDoCalibration(_deviceHandle, (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementCalibrationOption.DEFAULT);

            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Selects one-line measuring. It writes the same `DI_PR_MEASMODE` property as
        /// `SetPatchMeasurement`, so whichever of the two ran last decides the mode.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetScanMeasurement()
        {
            int measurementType = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementMeasTypeOption.ONE_LINE_MEASURE;
            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_MEASMODE, ref measurementType);
        }

        /// <summary>
        /// Selects patch measuring through the same measurement-mode property as
        /// `SetScanMeasurement`.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetPatchMeasurement()
        {
            int measurementType = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementMeasTypeOption.PATCH_MEASURE;
            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_MEASMODE, ref measurementType);
        }

        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetColorSpaceMeasurement(QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace colorSpace)
        {
            // The zero start value is never sent: each switch branch either overwrites it or
            // throws.
            int colorSpaceMeasurement = 0;

            // Conver from Fd9 to Fd7 measurement colorSpace type
            switch (colorSpace)
            {
                // For example, `ColorSpace.CIELab` becomes the `COLOR_SPACE_LAB` option code,
                // which `SetProperty` then writes to `DI_PR_COLORSPACE`.
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIELab:
                    colorSpaceMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementColorSpaceOption.COLOR_SPACE_LAB;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CpLuvU:
                    colorSpaceMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementColorSpaceOption.COLOR_SPACE_CIE_LUV;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIEXYZ:
                    colorSpaceMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementColorSpaceOption.COLOR_SPACE_CIE_XYZ;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIExyY:
                    colorSpaceMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementColorSpaceOption.COLOR_SPACE_CIE_YXY;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.ICC_InputLab:
                    colorSpaceMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementColorSpaceOption.ICC_INPUT_LAB;
                    break;

                // Only five color spaces are mapped. Any other value ends here before the mutex is
                // taken or the device is touched.
                default:
                    // This is an `ArgumentException` carrying the enum name, unlike the
                    // `KonicaMinoltaFD75Exception` thrown by the other mappers, so callers need to
                    // catch both types.
                    throw new ArgumentException(colorSpace.ToString());
            }

            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_COLORSPACE, ref colorSpaceMeasurement);
        }

        /// <summary>
        /// Maps an illumination value to the device's calculation-illuminant option and writes it
        /// to `DI_PR_OBS_ILLUMINANT`. Twelve values are accepted: A, C, D50, D65, F2, F7, F8, F11,
        /// F12, P2, P3 and P5.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetCalculateIllumination(QUARORIO.Shared.Measurement.MeasurementConstants.Illumination illumination)
        {
            int observerCalculateIllumination = 0;

            // Convert from Fd-9 to Fd-7 calculate illumination type
            switch (illumination)
            {
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.A:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_A;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.C:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_C;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.D50:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_D50;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.D65:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_D65;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F2:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F2;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F7:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F7;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F8:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F8;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F11:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F11;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F12:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F12;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P2:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P2;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P3:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P3;
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P5:
                    observerCalculateIllumination = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P5;
                    break;

                // Any unlisted illumination throws before any device access, so the property keeps
                // its previous setting.
                default:
                    throw new KonicaMinoltaFD75Exception("Unsuported illumination option :" + illumination.ToString());
            }

            // The same `Illumination` value can also be sent to `SetMeasurementIllumination`. That
            // method writes a different property, so the two settings are independent.
            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_OBS_ILLUMINANT, ref observerCalculateIllumination);
        }

        /// <summary>
        /// Maps the same twelve illumination values to measurement-source option codes and writes
        /// them to `DI_PR_MEAS_SOURCE`. For example, `D65` becomes `MEAS_SRC_D65`.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetMeasurementIllumination(QUARORIO.Shared.Measurement.MeasurementConstants.Illumination illumination)
        {
            int itemMeasurementSource = 0;

            // Convert fom Fd-9 to Fd-7 meausrement light type
            switch (illumination)
            {
                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.A:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_A;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.C:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_C;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.D50:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_D50;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.D65:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_D65;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F2:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_F2;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F7:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_F7;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F8:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_F8;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F11:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_F11;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.F12:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_F12;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P2:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_P2;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P3:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_P3;
                    break;

                case QUARORIO.Shared.Measurement.MeasurementConstants.Illumination.P5:
                    itemMeasurementSource = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementItemMeasurementSourceOption.MEAS_SRC_P5;
                    break;

                // As with the calculation illuminant, an unmapped value throws before the mutex is
                // taken.
                default:
                    throw new KonicaMinoltaFD75Exception("Unsuported illumination option :" + illumination.ToString());
            }

            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_MEAS_SOURCE, ref itemMeasurementSource);
        }

        /// <summary>
        /// Accepts only the two-degree and ten-degree observers and writes the matching option to
        /// `DI_PR_OBSERVER`.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes SetObserver(QUARORIO.Shared.Measurement.MeasurementConstants.Observer observer)
        {
            int observerMeasurement = 0;

            // Convert from Fd-9 observer type to Fd-7
            switch (observer)
            {
                case Shared.Measurement.MeasurementConstants.Observer.TwoDegree:
                    observerMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverOption.OBSERVER_2_DEGREE;
                    break;

                case Shared.Measurement.MeasurementConstants.Observer.TenDegree:
                    observerMeasurement = (int)QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementObserverOption.OBSERVER_10_DEGREE;
                    break;

                // Any other observer value throws `KonicaMinoltaFD75Exception` without touching
                // the device.
                default:
                    throw new KonicaMinoltaFD75Exception("Unsuported observer option :" + observer.ToString());
            }

            return SetProperty(QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties.DI_PR_OBSERVER, ref observerMeasurement);
        }

        /// <summary>
        /// Triggers one measurement with the settings written earlier through the `Set*` methods,
        /// and returns the native status code.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes DoMeasurement()
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "DoMeasurement");

            AccessDeviceMutex();

            try
            {

                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                return NativeMethods.KonicaMinoltaFD75DIDoMeasurement(_deviceHandle);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Returns the library's integer result directly. Unlike the other native calls, this gives
        /// no error-code enum to check.
        /// </summary>
        public int GetNumSamples()
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "DoMeasurement");

            AccessDeviceMutex();

            try
            {

                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                // The integer from the native call is passed through unchanged, with no range
                // check.
                return NativeMethods.KonicaMinoltaFD75DIGetNumSamples(_deviceHandle);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Reads color values for one sample index into the caller's array. The `ref` parameter is
        /// never reassigned here, so the caller keeps the same array object that the native call
        /// receives.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes GetColor(int index, ref float[] color)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "GetColor");

            AccessDeviceMutex();

            try
            {
                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                // Neither the index nor the array length is validated here; both go to the native
                // call as given.
                return NativeMethods.KonicaMinoltaFD75DIGetColor(_deviceHandle, index, color);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Like `GetColor`, but the caller also supplies the length argument. It is passed through
        /// without being compared to `color.Length`.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes GetSpectrum(int index, ref float[] color, int lenght)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "GetSpectrum");

            AccessDeviceMutex();

            try
            {
                if (_deviceHandle == IntPtr.Zero)
                    throw new KonicaMinoltaFD75Exception("Device not connected.");

                return NativeMethods.KonicaMinoltaFD75DIGetSpectrum(_deviceHandle, index, color, lenght);
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, ex.ToString());
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Closes the device handle before the base disposal runs, so the mutex used by
        /// `DisconnectDevice` is still available.
        /// </summary>
        public override void Dispose()
        {
            // If this throws, the next line does not run, so the base disposal is skipped.
            DisconnectDevice();
            base.Dispose();
        }
    }
}
