using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using BasicTools.Logging;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// The QUARORIOBaseDllWrapperEyeOne class. Used to map the C dll methods to C-Sharp ones.
    /// </summary>
    public abstract class QUARORIOBaseDllWrapperEyeOne : SyncDeviceAccess
    {
        #region Fields
        
        #region Public Delegates

        /// <summary>
        /// The device event handler delegate
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void I1_EventHandler(IntPtr deviceHandle, QUARORIODeviceConstants.I1_DeviceEvent eventType, IntPtr context);

        #endregion

        #region Private Fields

        /// <summary>
        /// Indicates if a button events were raised by the I1 device
        /// </summary>
        protected volatile bool _keyPressed = false;
        /// <summary>
        /// The device event handler
        /// </summary>
        protected I1_EventHandler _deviceEventHandler;

        /// <summary>
        /// This is static, so every wrapper instance in the process shares one device handle.
        /// IntPtr.Zero means that no device is known.
        /// </summary>
        protected static IntPtr _deviceHandle = IntPtr.Zero;
        #endregion

        #region Private fields

        /// <summary>
        /// Indicates if the device should beep at specific occasions
        /// </summary>
        private bool _beepEnabled = false;

        #endregion
        
        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the handle of the connected device; resets the SDK and looks up the device if no handle is known.
        /// </summary>
        protected IntPtr DeviceHandle
        {
            get
            {
                // A lazy lookup: the first read, or the first read after the handle has been
                // cleared, resets the SDK and then picks the first device of the supported type.
                // The result can still be IntPtr.Zero when nothing matches.
                if (_deviceHandle == IntPtr.Zero)
                {
                    ResetSdk();
                    _deviceHandle = GetConnectedDeviceHandle();
                }
                return _deviceHandle;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Determines whether the device is connected and open
        /// </summary>
        /// <param name="reopen">if set to <c>true</c> the device is reopened.</param>
        /// <returns>Device state</returns>
        protected abstract QUARORIODeviceConstants.I1_ResultType IsOpen(bool reopen);

        /// <summary>
        /// Determines whether the device is a connected EyeOnePro 1.
        /// </summary>
        /// <param name="deviceHandle">The device handle.</param>
        /// <returns>True if the revison is compatible</returns>
        protected abstract bool IsTypeOfConntected(IntPtr deviceHandle);

        /// <summary>
        /// Gets an option of the given device.
        /// </summary>
        /// <param name="deviceHandle">The device handle.</param>
        /// <param name="key">The option key.</param>
        /// <returns>The option value or an empty string</returns>
        protected static String GetOption(IntPtr deviceHandle, string key)
        {
            try
            {
                string eyeOneOption = string.Empty;
                // This static overload does not take the device mutex or try to reconnect. On
                // failure it only logs the SDK error and returns an empty string.
                QUARORIODeviceConstants.I1_ResultType result = TryGetOption(deviceHandle, key, out eyeOneOption);
                if (result == QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return eyeOneOption;
                }

                Logging.Log("Result1: " + result);
                CheckErrorCode();
                return string.Empty;
            }
            catch (Exception exception)
            {
                Logging.Log(exception, ColorProofProductThread.NonSpecificProcess, "Device access failed");
                throw;
            }
        }

        #endregion
        
        #region Public Methods

        #region IsConnectedAndOpen

        /// <summary>
        /// Determines whether a device is connected and open
        /// </summary>
        /// <returns>Device state result</returns>
        public QUARORIODeviceConstants.I1_ResultType IsConnectedAndOpen()
        {
            // If the mutex cannot be acquired, this reports not connected instead of blocking or
            // throwing.
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
            QUARORIODeviceConstants.I1_ResultType result = QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            try
            {
                // When no device is attached at all, the cached handle is dropped so that a later
                // read performs a fresh lookup.
                if (GetConnectedDevicesCount() == 0)
                {
                    _deviceHandle = IntPtr.Zero;
                    return result;
                }

                // Without reopen, an already open device is accepted as is.
                result = IsOpen(false);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }
        #endregion

        #region ResetSdk

        /// <summary>
        /// Resets whole SDK because this step must be performed as a first and last one
        /// </summary>
        /// <returns>Result</returns>
        public QUARORIODeviceConstants.I1_ResultType ResetSdk()
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            try
            {
                // Resetting all SDK state must come before the table extensions are registered.
                // The result of the reset is ignored; only the registration result is returned.
                NativeMethods.I1_SetGlobalOption("Reset",
                                                 QUARORIODeviceConstants.Reset.All.ToString());
                return NativeMethods.I1_RegisterTableExtensions();
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Failed to initialize IO/I1 SDK: " + exception.Message);
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }
        #endregion

        #region CloseDeviceAndDispose

        /// <summary>
        ///Closes the device, resests the global parameter, and releases the DeviceHandle.
        /// </summary>
        public void CloseDeviceAndDispose()
        {
            if (!AccessDeviceMutex())
            {
                return;
            }
            try
            {
                NativeMethods.I1_SetGlobalOption("Reset",
                                                        QUARORIODeviceConstants.Reset.All.ToString());
                // The DeviceHandle getter can trigger a reset and a lookup here when no handle is
                // cached, so closing can first open a device.
                NativeMethods.I1_CloseDevice(DeviceHandle);
                _deviceHandle = IntPtr.Zero;
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Failed to shut down IO/I1 SDK: " + exception.Message);
                throw;
            }
            finally
            {
                // This clears the handle on the failure path too, so the next access always
                // performs a fresh lookup.
                _deviceHandle = IntPtr.Zero;
                ReleaseDeviceMutex();
            }
        }

        #endregion

        #region SetOption

        /// <summary>
        /// Sets a device option. If the first attempt fails, the SDK error is checked, the device
        /// is reopened after a connection loss, and the set is tried once more.
        /// </summary>
        public QUARORIODeviceConstants.I1_ResultType SetOption(string key, string value)
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result = QUARORIODeviceConstants.I1_ResultType.eException;
            try
            {

                // IsConnectedAndOpen takes the device mutex again while this method holds it, so
                // that mutex must be re-entrant for this nesting.
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                result = NativeMethods.I1_SetOption(DeviceHandle, key, value);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    // The set is retried only when the error check reports success. That includes
                    // error codes that lead to no reconnect at all.
                    if (CheckErrorCodeAndTextAndGetNewDeviceHandle() == QUARORIODeviceConstants.I1_ResultType.eNoError)
                    {
                        result = NativeMethods.I1_SetOption(DeviceHandle, key, value);
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
            // The 200 ms pause comes after the mutex is released, so other callers are not blocked
            // while the device settles. It runs on every path that did not return early.
            Thread.Sleep(200);

            return result;
        }

        #endregion

        #region GetOption

        /// <summary>
        /// Unlike the static overload, this reads through the cached _deviceHandle without a
        /// lookup, and it throws when the read still fails after one reconnect.
        /// </summary>
        public String GetOption(string key)
        {
            if (!AccessDeviceMutex())
            {
                // An unavailable mutex gives an empty string, the same value that a failed read
                // gives in the static overload.
                return "";
            }
            try
            {
                string eyeOneOption = string.Empty;
                QUARORIODeviceConstants.I1_ResultType result = TryGetOption(_deviceHandle, key, out eyeOneOption);
                if (result == QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return eyeOneOption;
                }

                Logging.Log("Result1: " + result);
                result = CheckErrorCodeAndTextAndGetNewDeviceHandle();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    throw new Exception("CheckErrorCodeAndTextAndGetNewDeviceHandle: " + result);
                }

                eyeOneOption = String.Empty;
                // The retry rereads _deviceHandle because the reconnect may have replaced it.
                result = TryGetOption(_deviceHandle, key, out eyeOneOption);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    throw new Exception("TryGetOption 2: " + result);
                }

                return eyeOneOption;
            }
            catch (Exception exception)
            {
                Logging.Log(exception, ColorProofProductThread.NonSpecificProcess, "Device access failed");
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }
        #endregion

        #region KeyPressed

        /// <summary>
        /// Gets the key pressed status.
        /// </summary>
        /// <returns>Key pressed status.</returns>
        public QUARORIODeviceConstants.I1_ButtonStatusType KeyPressed()
        {
            QUARORIODeviceConstants.I1_ButtonStatusType result = QUARORIODeviceConstants.I1_ButtonStatusType.ButtonNotPressed;
            // Reading the flag consumes it: each button press is reported once, and repeated
            // presses before a read collapse into one.
            if (_keyPressed)
            {
                _keyPressed = false;
                return QUARORIODeviceConstants.I1_ButtonStatusType.ButtonIsPressed;
            }
            return result;
        }
        #endregion

        #region RetrieveNumberOfAvailableSamples

        /// <summary>
        /// Gets the number of available spectral samples.
        /// </summary>
        /// <returns>The count of available spectral samples.</returns>
        public uint RetrieveNumberOfAvailableSamples()
        {
            if (!AccessDeviceMutex())
            {
                return 0;
            }
            uint count = 0;
            try
            {
                QUARORIODeviceConstants.I1_ResultType result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return 0;
                }
                // The cast to uint assumes that the native count is not negative.
                count = (uint)NativeMethods.I1_GetNumberOfAvailableSamples(DeviceHandle);
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                count = 0;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
            return count;
        }
        #endregion

        #region SetSubstrate

        public QUARORIODeviceConstants.I1_ResultType SetSubstrate(float[] substrateSpectrum)
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType status;
            try
            {
                // No connection check is made here, unlike in the measurement calls. The spectrum
                // array goes straight to the SDK.
                status = NativeMethods.I1_SetSubstrate(DeviceHandle, substrateSpectrum);
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                status = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
            Thread.Sleep(200);
            return status;
        }
        #endregion

        #region RegisterDeviceEventHandler

        /// <summary>
        /// Registers the device event handler.
        /// </summary>
        internal void RegisterDeviceEventHandler()
        {
            // This local is the only managed reference until it is stored in _deviceEventHandler.
            // That field keeps the delegate alive for as long as native code may call it.
            I1_EventHandler device_Event_Handler = DeviceEventHandler;
            RegisterDeviceEventHandler(device_Event_Handler);
        }

        /// <summary>
        /// Registers the device event handler.
        /// </summary>
        /// <param name="evenHandler">Function pointer to the event callback function</param>
        /// <returns>Delegate object which keeps reference to the callback function.</returns>
        protected I1_EventHandler RegisterDeviceEventHandler(I1_EventHandler evenHandler)
        {
            _deviceEventHandler = evenHandler;
            // The function pointer stays valid only while _deviceEventHandler references the
            // delegate. Registering again replaces the field, and the earlier delegate can then be
            // collected.
            IntPtr callback = Marshal.GetFunctionPointerForDelegate(_deviceEventHandler);
            // A normal GCHandle is never freed here, so this instance stays rooted. Each
            // registration allocates another handle.
            GCHandle context = GCHandle.Alloc(this);
            NativeMethods.I1_RegisterDeviceEventHandler(callback, (IntPtr)context);

            return _deviceEventHandler;
        }

        /// <summary>
        /// Called by DLL when a device event reporting occurs
        /// </summary>
        /// <param name="deviceHandle">Handle to the device generating event.</param>
        /// <param name="eventType">Type of event generated.</param>
        /// <param name="context">Context passed in when event registered</param>
        protected void DeviceEventHandler(IntPtr deviceHandle, QUARORIODeviceConstants.I1_DeviceEvent eventType,
                                          IntPtr context)
        {


            // This callback comes from the native driver, possibly on a driver thread. That is why
            // _keyPressed is volatile.
            switch (eventType)
            {
                case QUARORIODeviceConstants.I1_DeviceEvent.I1ProButtonPressed:
                    _keyPressed = true;
                    if (_beepEnabled)
                    {
                        // Console.Beep blocks the callback for the length of the tone, 75 ms at
                        // 2140 Hz.
                        Console.Beep(2140, 75);
                    }

                    break;
                case QUARORIODeviceConstants.I1_DeviceEvent.I1ProScanReadyToMove:
                // These events only beep. Events not listed here are ignored.
                case QUARORIODeviceConstants.I1_DeviceEvent.I1ProArrival:
                case QUARORIODeviceConstants.I1_DeviceEvent.I1ProDeparture:
                case QUARORIODeviceConstants.I1_DeviceEvent.eI1IOArrival:
                case QUARORIODeviceConstants.I1_DeviceEvent.eI1IODeparture:


                    if (_beepEnabled)
                    {
                        Console.Beep(2140, 75);
                    }

                    break;
            }
        }
        #endregion

        #region MeasurmentInitialization

        /// <summary>
        /// Performs a calibration. Call this method before performing a measurement, unless you're I1 SDK version 1.1.7.20 and you where previously doing a calibration.
        /// </summary>
        /// <returns>Result</returns>
        public QUARORIODeviceConstants.I1_ResultType Calibrate()
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                // The connection check above and the calibration run under one mutex hold, so no
                // other wrapper call can come between them.
                result = NativeMethods.I1_Calibrate(DeviceHandle);                

            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }

        /// <summary>
        /// Triggers a measurement.
        /// </summary>
        /// <returns>The measurement result</returns>
        public QUARORIODeviceConstants.I1_ResultType TriggerMeasurement()
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                result = NativeMethods.I1_TriggerMeasurement(DeviceHandle);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }

        /// <summary>
        /// Gets the measured spectrum.
        /// </summary>
        /// <param name="spectrum">The measured spectrum</param>
        /// <param name="index">The zero-based index; see User's Guide for more info.</param>
        /// <returns>The result</returns>
        public QUARORIODeviceConstants.I1_ResultType GetSpectrum(float[] spectrum, long index)
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }

                // The caller allocates spectrum, and it must be large enough for the spectrum the
                // SDK writes into it.
                result = NativeMethods.I1_GetSpectrum(DeviceHandle, spectrum, index);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
            return result;
        }

        /// <summary>
        /// Gets the measured densities. Note that only Status A, T and E density are available with the i1ProDLL versions prior to RevD.
        /// </summary>
        /// <param name="density">The measured density. Note that <see cref="QUARORIODeviceConstants.I1_DensityIndex.eI1SComponentUnknown"/> indicates that there is no density for this channel, but that the sample is chromatic.</param>
        /// <param name="index">Index. The zero based sample index; see User's Guide for more info.</param>
        /// <returns>The result</returns>
        public QUARORIODeviceConstants.I1_ResultType GetDensity(out float density, long index)
        {
            // A density of -1 marks that nothing was read when the mutex or the connection check
            // fails.
            density = -1;
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }

                result = NativeMethods.I1_GetDensity(DeviceHandle, out density, index);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }

        /// <summary>
        /// Gets the measured densities. 
        /// </summary>
        /// <param name="densities">Array of length 8 to return densities requested</param>
        /// <param name="autoDensityIndex">Set to to the index of the selected status automatically by the instrument.</param>
        /// <param name="index">The zero-based sample index; see User's Guide for more info</param>
        /// <returns>The result</returns>
        public QUARORIODeviceConstants.I1_ResultType GetDensities(float[] densities, out long autoDensityIndex, long index)
        {
            // Zero is returned on the early-exit paths, so it cannot be told apart from a real
            // index 0 without checking the result.
            autoDensityIndex = 0;
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                result = NativeMethods.I1_GetDensities(DeviceHandle, densities, out autoDensityIndex, index);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }

        /// <summary>
        /// Gets the measured tristimulus values.
        /// </summary>
        /// <param name="tristimulus">Receives the measured tristimulus values. The tristimulus values are returned as floating point values from 0.0 to 1.0 for measurements of reflective materials and as values greater than 1.0 (may exceed 500) for self-luminous sources.</param>
        /// <param name="index">The zero-based sample index; see User's Guide for more info.</param>
        /// <returns>The result</returns>
        public QUARORIODeviceConstants.I1_ResultType GetTriStimulus(float[] tristimulus, long index)
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            QUARORIODeviceConstants.I1_ResultType result;
            try
            {
                result = IsConnectedAndOpen();
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                // The caller's tristimulus array must hold the values the SDK writes, three
                // elements in FlushAllMeasureResultsFromDevice.
                result = NativeMethods.I1_GetTriStimulus(DeviceHandle, tristimulus, index);                
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                result = QUARORIODeviceConstants.I1_ResultType.eException;
                throw;
            }
            finally
            {
                ReleaseDeviceMutex();
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Reads all measured values from the device, thereby deleting previous measured values. Useful when disable fast read, measure, but do not read values because some setting was false.
        /// </summary>
        public void FlushAllMeasureResultsFromDevice()
        {
            if (!AccessDeviceMutex())
            {
                return;
            }
            try
            {
                // Every available sample is read and the values are thrown away. This emptying
                // step depends on the fact that a read removes the sample from the device, as the
                // summary above states.
                uint count = RetrieveNumberOfAvailableSamples();
                for (int i = 0; i < count; i++)
                {
                    // The size of 3 matches the tristimulus values.
                    float[] spectrum = new float[3];
                    GetTriStimulus(spectrum, i);
                }
                // This recount is not used afterwards.
                count = RetrieveNumberOfAvailableSamples();
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        /// <summary>
        /// Checks via device id the the device is an EyeOnePro 2
        /// </summary>
        /// <returns>True if device is an EyeOnePro 2</returns>
        public bool IsEyeOnePro2()
        {
            int serialNumber;
            //first device serienNumber is too old
            if (!Int32.TryParse(RetrieveDeviceSerialNumber(), out serialNumber))
            {
                return false;
            }
            // Only serial numbers above 1000000 count as version 2. 1000000 itself does not.
            return serialNumber > 1000000;
        }

        #region Measurement device settings

        /// <summary>
        /// Sets the illumination option for interpolation.
        /// </summary>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>        
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetIllumination(MeasurementConstants.Illumination illumination)
        {
            return SetOption("Colorimetric.Illumination",
                             illumination.ToString());
        }

        /// <summary>
        /// Sets the observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid measurement condition.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetObserver(MeasurementConstants.Observer observer)
        {
            return SetOption("Colorimetric.Observer", observer.ToString());
        }

        /// <summary>
        /// Sets the color space.
        /// </summary>
        /// <param name="colorSpace">The color space.</param>
        /// <param name="labMode">The lab mode.</param>
        /// <param name="lchMode">The LCH mode.</param>
        /// <param name="xyzMode">The XYZ mode.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid value for key.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetColorSpace(QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace colorSpace, QUARORIODeviceConstants.EyeOneLabTransformationMode labMode, QUARORIODeviceConstants.EyeOneLchTransformationMode lchMode, QUARORIODeviceConstants.EyeOneXyzTransformationMode xyzMode)
        {
            // This mutex hold wraps the nested SetOption call, which takes the mutex again, so
            // SetOption's 200 ms pause happens while this outer hold is still in place.
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eException;
            }
            try
            {
                // Density and any other colour space not listed below use the enum name
                // itself as the SDK value.
                string colorSpaceName = colorSpace.ToString();

                switch (colorSpace)
                {
                    case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIELab:
                        colorSpaceName = labMode.ToString();
                        break;
                    case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIELCh:
                        colorSpaceName = lchMode.ToString();
                        break;
                    case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIEXYZ:
                        colorSpaceName = xyzMode.ToString();
                        break;
                    case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.Density:
                        break;
                }
                return SetOption("ColorSpaceDescription.Type",
                                 colorSpaceName.ToString());
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }


        /// <summary>
        /// Sets the white base.
        /// </summary>
        /// <param name="whiteBase">The white base.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid value for key.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetWhiteBase(QUARORIODeviceConstants.WhiteBase whiteBase)
        {
            return SetOption("Colorimetric.WhiteBase", whiteBase.ToString());
        }

        /// <summary>
        /// Sets the density standard.
        /// </summary>
        /// <param name="densityStandard">The density standard.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid value for key.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetDensityStandard(
            QUARORIO.Shared.Measurement.MeasurementConstants.DensityStandard densityStandard)
        {
            return SetOption("Colorimetric.DensityStandard", densityStandard.ToString());
        }

        /// <summary>
        /// Sets the density Standard.
        /// </summary>
        /// <param name="densityFilterMode">The density filter mode.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid value for key.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetDensityFilterMode(
            QUARORIODeviceConstants.DensityFilterMode densityFilterMode)
        {
            return SetOption("Colorimetric.DensityFilterMode", densityFilterMode.ToString());
        }

        /// <summary>
        /// Sets the beep enabled flag for measurement device.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> than beep is enabled when measurment finished.</param>
        /// <returns>Always returns I1_ResultType.eNoError</returns>
        public QUARORIODeviceConstants.I1_ResultType SetBeepEnabled(bool enabled)
        {
            // This flag is only read by the event callback. The device itself is not contacted.
            _beepEnabled = enabled;
            return QUARORIODeviceConstants.I1_ResultType.eNoError;
        }

        /// <summary>
        /// Sets the measurement mode.
        /// </summary>
        /// <param name="measurementMode">The measurement mode.</param>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidKey">Invalid key</exception>
        /// <exception cref="QUARORIODeviceConstants.I1_ResultType.eOptionInvalidValue">Invalid value for key.</exception>
        /// <returns>The result.</returns>
        public QUARORIODeviceConstants.I1_ResultType SetMeasurementMode(
            QUARORIODeviceConstants.MeasurementMode measurementMode)
        {
            return SetOption("MeasurementMode", measurementMode.ToString());
        }


        /// <summary>
        /// Sets the recognition enabled.
        /// </summary>
        /// <param name="recognitionEnabled">The recognition enabled.</param>
        /// <returns>The result</returns>
        public QUARORIODeviceConstants.I1_ResultType SetRecognitionEnabled(
            QUARORIODeviceConstants.RecognitionEnabled recognitionEnabled)
        {
            // The recognitionEnabled argument is ignored. The same key and value are always sent.
            return SetOption("RecognitionKey", "RecognitionBasic");
        }

        #endregion

        #region Retrieve version and device information functions

        /// <summary>
        /// Retrieves the device physical filter.
        /// </summary>
        /// <returns>String containing the device physical filter</returns>
        public String RetrieveDevicePhysicalFilter()
        {
            return GetOption("HasUVcutFilter");
        }

        /// <summary>
        /// Retrieves the device serial number.
        /// </summary>
        /// <returns>String containing the device serial number</returns>
        public String RetrieveDeviceSerialNumber()
        {
            return GetOption("SerialNumber");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads an option of the given device.
        /// </summary>
        /// <param name="deviceHandle">The device handle.</param>
        /// <param name="key">The option key.</param>
        /// <param name="option">Receives the option value.</param>
        /// <returns>The result</returns>
        private static QUARORIODeviceConstants.I1_ResultType TryGetOption(IntPtr deviceHandle, string key, out string option)
        {
            uint size = 0;
            // The first call passes a null buffer so the SDK reports the required size in size.
            // The second call then fills a buffer of that capacity.
            QUARORIODeviceConstants.I1_ResultType result = NativeMethods.I1_GetOption(deviceHandle, key, null, ref size);
            if (result == QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                StringBuilder buffer = new StringBuilder((int)size);
                result = NativeMethods.I1_GetOption(deviceHandle, key, buffer, ref size);
                if (result == QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    option = buffer.ToString();
                    return result;
                }
            }
            option = string.Empty;
            return result;
        }

        /// <summary>
        /// Gets the number of connected devices.
        /// </summary>
        /// <returns>The count of connected devices</returns>
        private int GetConnectedDevicesCount()
        {
            try
            {
                IntPtr devices = IntPtr.Zero;
                uint count = 0;
                // The SDK's return value is ignored here, so a failed enumeration counts as
                // whatever count holds, normally 0.
                NativeMethods.I1_GetDevices(ref devices, out count);
                return (int)count;
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Device access failed: " + exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Logs the last error text and returns the last error number of the SDK.
        /// </summary>
        /// <returns>The last error number or an empty string</returns>
        private static string CheckErrorCode()
        {
            StringBuilder errorNumber = new StringBuilder(256);
            // size is shared by both queries, and the first query may change it before the second
            // one uses it.
            uint size = 256;
            try
            {
                StringBuilder errorText = new StringBuilder(256);
                if (NativeMethods.I1_GetGlobalOption("LastErrorText", errorText, ref size) == QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    string text = errorText.ToString();
                    Logging.Log("I1_GetGlobalOption LastErrorText: " + text);
                }
            }
            catch (Exception)
            {
            }
            if (NativeMethods.I1_GetGlobalOption("LastErrorNumber", errorNumber, ref size) == QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                string number = errorNumber.ToString();
                Logging.Log("QUARORIOBaseDllWrapperEyeOne LastErrorNumber " + number);
                return number;
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks the last error and reopens the device if the connection was lost.
        /// </summary>
        /// <returns>The result</returns>
        private QUARORIODeviceConstants.I1_ResultType CheckErrorCodeAndTextAndGetNewDeviceHandle()
        {
            string errorCode = CheckErrorCode();
            QUARORIODeviceConstants.I1_ResultType result = QUARORIODeviceConstants.I1_ResultType.eNoError;
            try
            {
                // Only these two SDK error numbers lead to a reconnect. Any other error, including
                // none, returns eNoError, so callers retry as if the device were fine.
                if (errorCode == "0x4006201")
                {
                    result = IsOpen(true);
                    // A device that is already open is usable, so this status counts as success.
                    if (result == QUARORIODeviceConstants.I1_ResultType.eDeviceAlreadyOpen)
                    {
                        result = QUARORIODeviceConstants.I1_ResultType.eNoError;
                    }
                    if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                    {
                        GenericTrace.StaticTrace(TraceLevels.Warning, "IsOpen: " + result.ToString());
                        // The second attempt clears the handle first. IsOpen then reads
                        // DeviceHandle, which resets the SDK and looks up the device again before
                        // reopening.
                        _deviceHandle = IntPtr.Zero;
                        result = IsOpen(true);
                        if (result == QUARORIODeviceConstants.I1_ResultType.eDeviceAlreadyOpen)
                        {
                            result = QUARORIODeviceConstants.I1_ResultType.eNoError;
                        }
                    }
                }
                else if (errorCode == "0x4006202")
                {
                    // In this branch an already open status is not turned into success.
                    result = IsOpen(true);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and swallowed, so the result from before the failure is
                // returned, which can be eNoError.
                Logging.Log(exception);
            }
            return result;
        }

        /// <summary>
        /// Gets the handle of the first connected device of the supported type.
        /// </summary>
        /// <returns>The device handle or IntPtr.Zero</returns>
        private IntPtr GetConnectedDeviceHandle()
        {
            IntPtr connectedHandle = IntPtr.Zero;
            try
            {
                IntPtr devices = IntPtr.Zero;
                uint count = 0;
                QUARORIODeviceConstants.I1_ResultType result = NativeMethods.I1_GetDevices(ref devices, out count);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    Logging.Log("I1_GetDevices: " + result.ToString());
                }
                // When enumeration fails, count may be 0 and the result is IntPtr.Zero.
                IntPtr[] handles = new IntPtr[(int)count];
                if (count > 0)
                {
                    // The SDK hands back a native array of count handles. It is copied so that
                    // each candidate can be checked in turn.
                    Marshal.Copy(devices, handles, 0, (int)count);
                    for (int i = 0; i < handles.Length; i++)
                    {
                        // The first accepted candidate wins and is left open. Rejected candidates
                        // are closed by IsTypeOfConntected.
                        if (IsTypeOfConntected(handles[i]))
                        {
                            connectedHandle = handles[i];
                            break;
                        }
                    }
                }
                return connectedHandle;
            }
            catch (Exception exception)
            {
                Logging.Log("Device access failed: " + exception.Message);
                throw;
            }
        }

        #endregion
    }
    #endregion
}
