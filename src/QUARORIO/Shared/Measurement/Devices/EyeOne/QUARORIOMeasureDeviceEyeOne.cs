/*
 * Drives a hand-held Eye-One through its DLL wrapper. MeasurePatches runs the whole session: it
 * repeats the connection check, calibration and option setup until all three succeed, then walks
 * the page strip by strip. Each step reports a failure through WrapCurrentError, and AskToContinue
 * shows that stored error and turns the user's answer into retry, SDK restart and retry, or
 * cancellation. MeasureStrip reads one sample per patch of a strip in scan order, adds its
 * spectrum to the patch and fills ChannelsValuesBuffer for CreateMeasureColor. The one wrapper
 * instance is made in the constructor and handed to the base through CreateDeviceDllWrapper; the
 * Pro subclass swaps it by overriding CreateWrapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// The hand-held Eye-One (i1Pro): the user scans the chart strip by strip, pressing the device
    /// button at the start of each strip. The device is calibrated on its white tile before the
    /// first strip and again when the measurement limit is reached.
    /// </summary>
    public class QUARORIOMeasureDeviceEyeOne : QUARORIOBaseEyeOne
    {
        /// <summary>
        /// Made once in the constructor and used for every SDK call, so the base class and this
        /// class always talk to the same wrapper.
        /// </summary>
        private readonly QUARORIOBaseDllWrapperEyeOne _deviceDllWrapper;
        /// <summary>
        /// Four fixed slots (name, serial number, physical filter, measurement counter); the
        /// DeviceInformation getter overwrites them and returns this same list each time.
        /// </summary>
        private readonly List<string> _deviceInformation = new List<string> { string.Empty, string.Empty, string.Empty, string.Empty };
        private string _name;

        public QUARORIOMeasureDeviceEyeOne(MeasurementConstants.ColorSpace resultType, MeasurementConstants.DeviceFilter deviceSoftwareFilterSetting)
        {
            ResultType = resultType;
            DeviceSoftwareFilter = deviceSoftwareFilterSetting;
            // The device is only asked for tristimulus values, so Density and Spectrum results are
            // measured as CIELab, and the rest come from the spectrum or later conversion; any
            // other result type, for example CIEXYZ, is passed through unchanged.
            DeviceColorSpace = resultType == MeasurementConstants.ColorSpace.Density || resultType == MeasurementConstants.ColorSpace.Spectrum
                ? MeasurementConstants.ColorSpace.CIELab
                : resultType;
            LabMode = QUARORIODeviceConstants.EyeOneLabTransformationMode.CIELab;
            LchMode = QUARORIODeviceConstants.EyeOneLchTransformationMode.CIELCh;
            XyzMode = QUARORIODeviceConstants.EyeOneXyzTransformationMode.CIEXYZ;
            Illumination = MeasurementConstants.Illumination.D50;
            Observer = MeasurementConstants.Observer.TwoDegree;
            WhiteBase = QUARORIODeviceConstants.WhiteBase.Absolute;
            DensityStandard = MeasurementConstants.DensityStandard.E;
            DensityFilterMode = QUARORIODeviceConstants.DensityFilterMode.Auto;
            DeviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.ReflectanceScan;
            PatchRecognitionEnabled = QUARORIODeviceConstants.RecognitionEnabled.no;
            MeasurementDirection = QUARORIODeviceConstants.MeasurementDirection.Automatic;
            _name = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Name;
            // CreateWrapper is virtual and called from the constructor, so an override runs before
            // the derived constructor body and must not rely on that class's fields.
            _deviceDllWrapper = CreateWrapper();
        }

        /// <summary>
        /// The direction the strips are scanned in; from right to left turns the sample order round.
        /// </summary>
        public QUARORIODeviceConstants.MeasurementDirection MeasurementDirection { get; set; }

        /// <summary>
        /// The DLL wrapper for this device type.
        /// </summary>
        protected virtual QUARORIOBaseDllWrapperEyeOne CreateWrapper()
        {
            return new QUARORIODllWrapperEyeOne();
        }

        /// <summary>
        /// Hands back the instance made in the constructor instead of creating a new wrapper on
        /// every call.
        /// </summary>
        protected override QUARORIOBaseDllWrapperEyeOne CreateDeviceDllWrapper()
        {
            return _deviceDllWrapper;
        }

        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override List<string> DeviceInformation
        {
            get
            {
                // Read freshly on every get, so the serial number, physical filter and counter
                // shown always reflect the latest values read from the device.
                _deviceInformation[0] = Name;
                _deviceInformation[1] = string.Format(QUARORIODeviceResource.MeasureControl_DeviceInfo_SerialNo, GetDeviceInfoString(DeviceSerialNumber));
                _deviceInformation[2] = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_PhysicalFilter, RetrieveDevicePhysicalFilterInfoString());
                _deviceInformation[3] = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_MeasurementCounter, GetDeviceInfoString(MeasurementCounter));
                return _deviceInformation;
            }
        }

        public override System.Drawing.Bitmap DevicePicture
        {
            get { return QUARORIODeviceResource.DeviceImage_gmb_eyeone; }
        }

        /// <summary>
        /// The device itself: its measurement settings are shown in a property grid.
        /// </summary>
        public override object PropertyObject
        {
            get { return this; }
        }

        public override UserControl MaintenanceControl
        {
            get { return null; }
        }

        public override bool CanReCalibrateDuringMeasurement
        {
            get { return true; }
        }

        /// <summary>
        /// Returns false without any error set when the measurement is already cancelled;
        /// MeasurePatches then checks MeasurementCanceled before asking the user anything.
        /// </summary>
        protected override bool IsConnected()
        {
            if (MeasurementCanceled)
            {
                return false;
            }
            UserInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection, false);
            QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.IsConnectedAndOpen();
            if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                // The answers offered here are Reset and retry or Cancel; AskToContinue restarts
                // the SDK when Reset and retry is chosen.
                WrapCurrentError(result, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                    QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                return false;
            }
            // Serial number and physical filter are read only after a successful connection check;
            // DeviceInformation shows them.
            DeviceSerialNumber = _deviceDllWrapper.RetrieveDeviceSerialNumber();
            DevicePhysicalFilter = _deviceDllWrapper.RetrieveDevicePhysicalFilter();
            return true;
        }

        protected override bool SetOptions()
        {
            if (MeasurementCanceled)
            {
                return false;
            }
            UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusSettingProperties, false);
            // All five wrapper calls are arguments, so they run left to right before
            // CheckActionsResults, and every setting is sent even when an earlier one failed.
            return CheckActionsResults(
                _deviceDllWrapper.SetBeepEnabled(BeepEnabled),
                _deviceDllWrapper.SetColorSpace(DeviceColorSpace, LabMode, LchMode, XyzMode),
                _deviceDllWrapper.SetIllumination(Illumination),
                _deviceDllWrapper.SetObserver(Observer),
                _deviceDllWrapper.SetMeasurementMode(DeviceMeasurementMode));
        }

        /// <summary>
        /// Calibrates on the white tile; the user is asked to place the device there first.
        /// </summary>
        protected override bool Calibrate()
        {
            if (MeasurementCanceled)
            {
                return false;
            }
            // The user has to confirm placing the device on the white tile before the SDK
            // calibration starts.
            RespondToMessage(QUARORIODeviceResource.EyeOne_MeasureControl_InfoPrepareCalibration, string.Empty, QUARORIODeviceConstants.MessageBoxAnswer.Ok);
            UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrating, true);
            QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.Calibrate();
            if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                // Only eNotOnWhiteTile gets its own message; every other calibration error is
                // reported as a device that is not connected.
                string message = result == QUARORIODeviceConstants.I1_ResultType.eNotOnWhiteTile
                    ? QUARORIODeviceResource.MeasureControl_ErrorNotOnWhiteTile
                    : QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected;
                WrapCurrentError(result, ErrorType.PromptMessage, message, 10,
                    QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                return false;
            }
            // A successful calibration clears the measurement counter, and the device information
            // shown is reset after it.
            MeasurementCounter = 0;
            UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrationDone, false);
            UserInterface.ResetDeviceInformation();
            return true;
        }

        /// <summary>
        /// Connects, calibrates, sets the options, then has the user scan each strip not yet
        /// measured. A failure is shown with the answers of the error; Retry repeats, Reset and
        /// retry restarts the SDK first, Cancel ends the measurement.
        /// </summary>
        protected override void MeasurePatches()
        {
            MeasurementRunning = true;
            try
            {
                // The && short-circuits, so calibration runs only after a successful connection
                // check and options are set only after calibration; any failure repeats all three
                // from the start unless the user cancels.
                while (!(IsConnected() && CheckAndCalibrate() && SetOptions()))
                {
                    if (MeasurementCanceled || !AskToContinue())
                    {
                        return;
                    }
                }

                // Strips are numbered from 0 until GetPatchIndexesForStrip returns null; it is
                // called once for the loop test and once more for the indexes.
                for (int strip = 0; GetPatchIndexesForStrip(strip) != null; strip++)
                {
                    Collection<int> patchIndexes = GetPatchIndexesForStrip(strip);
                    // The same strip is scanned again while NotMeasuredPatchCount still finds
                    // unmeasured patches in it, which is how a failed or incomplete scan is
                    // repeated.
                    while (NotMeasuredPatchCount(patchIndexes) > 0)
                    {
                        if (MeasurementCanceled)
                        {
                            return;
                        }
                        // Calibration runs again here only when the measurement limit has been
                        // reached; if it fails, continue goes back to the loop test and tries
                        // again after the user agrees.
                        if (MeasurementLimitReached() && !CheckAndCalibrate())
                        {
                            if (!AskToContinue())
                            {
                                return;
                            }
                            continue;
                        }
                        MarkMeasurementPatches(patchIndexes);
                        UserInterface.SetMeasuringRow(strip);
                        UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusStripMeasurementStart, true);
                        // A false result ends the measurement at once; the finally block still
                        // clears MeasurementRunning.
                        if (!WaitForDeviceButton())
                        {
                            return;
                        }
                        // On a failed scan the strip's patches are shown as errors until the user
                        // answers, then the error marks are cleared and the outer while scans the
                        // strip again.
                        if (!MeasureStrip(patchIndexes))
                        {
                            UserInterface.ResetMeasuringPatch();
                            MarkErrorPatches(patchIndexes);
                            if (!AskToContinue())
                            {
                                return;
                            }
                            UserInterface.ResetErrorPatch();
                        }
                    }
                }

                // Reached only after every strip has been read, so the page is reported as
                // measured.
                UserInterface.ResetMeasuringPatch();
                UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusPageMeasuredOK, false);
                UserInterface.MeasurementFinished();
            }
            catch (Exception ex)
            {
                // Any exception ends the measurement as cancelled after it has been logged.
                global::BasicTools.Logging.Logging.LogException(ex);
                UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusMeasurementException, false);
                UserInterface.MeasurementCanceled();
            }
            finally
            {
                // Runs on every return path, including the early returns inside the loops.
                MeasurementRunning = false;
            }
        }

        /// <summary>
        /// Takes the scan of one strip: one sample per patch, Lab (in DeviceColorSpace) and spectrum.
        /// </summary>
        private bool MeasureStrip(Collection<int> patchIndexes)
        {
            // A single trigger scans the whole strip; the samples are then read one by one.
            QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.TriggerMeasurement();
            if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                WrapCurrentError(result, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorMeasurementFailed, 10,
                    QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                return false;
            }
            // The number of samples must equal the number of patches in the strip; the SDK call
            // itself succeeded, so the error is stored with eNoError and only the message tells
            // what went wrong.
            uint samples = _deviceDllWrapper.RetrieveNumberOfAvailableSamples();
            if (samples != patchIndexes.Count)
            {
                WrapCurrentError(QUARORIODeviceConstants.I1_ResultType.eNoError, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorGettingNumberOfSamples, 10,
                    QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                return false;
            }

            // With a scan from right to left the first sample belongs to the last patch.
            bool reverse = MeasurementDirection == QUARORIODeviceConstants.MeasurementDirection.FromRightToLeft;
            float[] tristimulus = new float[3];
            float[] spectrum = new float[SpectrumChannelKeys.Count];
            for (int i = 0; i < patchIndexes.Count; i++)
            {
                // For example, with 5 patches and reverse set, i = 0 reads sample 4 and i = 4
                // reads sample 0.
                long sample = reverse ? patchIndexes.Count - 1 - i : i;
                // The two arrays are reused for every sample and overwritten by each call; a
                // failure stops the strip, and patches handled earlier in it keep the spectra
                // already added.
                if (!CheckActionsResults(_deviceDllWrapper.GetTriStimulus(tristimulus, sample), _deviceDllWrapper.GetSpectrum(spectrum, sample)))
                {
                    return false;
                }
                // PatchBuffer and ChannelsValuesBuffer are shared with CreateMeasureColor, so they
                // must be set before it is called.
                PatchBuffer = ChartPage.Patches[patchIndexes[i]];
                ChannelsValuesBuffer.Clear();
                foreach (float value in tristimulus)
                {
                    ChannelsValuesBuffer.Add(value);
                }
                Collection<double> spectralValues = new Collection<double>();
                foreach (float value in spectrum)
                {
                    spectralValues.Add(value);
                }
                // The spectrum is added to every patch of the strip, even one already measured.
                PatchBuffer.AddColor(new BraraNexSpectrum(spectralValues, SpectrumChannelKeys));
                // A measured colour is created only for patches not yet measured, or for all of
                // them when IgnoreMeasuredFlag is set.
                if (IgnoreMeasuredFlag || !PatchBuffer.Measured)
                {
                    CreateMeasureColor();
                }
            }
            // Shows the number of patches in this strip and the number still unmeasured on the
            // whole page.
            UserInterface.SetStatusMessage(string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusStripMeasurementDone1, patchIndexes.Count,
                RemainingPatchCount()), false);
            return true;
        }

        /// <summary>
        /// Counts over the whole page, not the current strip.
        /// </summary>
        private int RemainingPatchCount()
        {
            int count = 0;
            foreach (IChartPatch patch in ChartPage.Patches)
            {
                if (!patch.Measured)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Shows the current error; true when the user wants to go on (after a reset where asked).
        /// </summary>
        private bool AskToContinue()
        {
            // Shows the message and answers stored by the last WrapCurrentError call.
            QUARORIODeviceConstants.MessageBoxAnswer answer = RespondToMessage(CurrentErrorMessage, "nogo", CurrentAnswersToArray());
            switch (answer)
            {
                case QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry:
                    RestartSdk();
                    return true;
                case QUARORIODeviceConstants.MessageBoxAnswer.Retry:
                    return true;
                // Any answer other than the two retry answers, such as Cancel, cancels the
                // measurement for good.
                default:
                    MeasurementCanceled = true;
                    UserInterface.MeasurementCanceled();
                    return false;
            }
        }
    }

    /// <summary>
    /// The Eye-One Pro 2 (and later revisions) with its own DLL wrapper.
    /// </summary>
    public class QUARORIOMeasureDeviceEyeOnePro : QUARORIOMeasureDeviceEyeOne
    {
        public QUARORIOMeasureDeviceEyeOnePro(MeasurementConstants.ColorSpace resultType, MeasurementConstants.DeviceFilter deviceSoftwareFilterSetting)
            : base(resultType, deviceSoftwareFilterSetting)
        {
        }

        /// <summary>
        /// Used by the base constructor through the virtual call, so the Pro device gets its own
        /// wrapper from the start.
        /// </summary>
        protected override QUARORIOBaseDllWrapperEyeOne CreateWrapper()
        {
            return new QUARORIODllWrapperEyeOnePro();
        }
    }

    /// <summary>
    /// Wrapper of the first Eye-One revisions: the devices the Pro wrapper does not take.
    /// </summary>
    public class QUARORIODllWrapperEyeOne : QUARORIODllWrapperEyeOnePro
    {
        /// <summary>
        /// Accepts only devices the Pro wrapper rejects, so the two wrappers never both claim the
        /// same device.
        /// </summary>
        protected override bool IsTypeOfConntected(IntPtr deviceHandle)
        {
            // A device the Pro wrapper recognises is closed again and refused here.
            if (base.IsTypeOfConntected(deviceHandle))
            {
                NativeMethods.I1_CloseDevice(deviceHandle);
                return false;
            }
            // Accepted only if the device opens without error and then reports I1ProOpen.
            return NativeMethods.I1_OpenDevice(deviceHandle) == QUARORIODeviceConstants.I1_ResultType.eNoError
                && NativeMethods.I1_GetConnectionStatus(deviceHandle) == QUARORIODeviceConstants.I1_ConnectionStatusType.I1ProOpen;
        }
    }
}
