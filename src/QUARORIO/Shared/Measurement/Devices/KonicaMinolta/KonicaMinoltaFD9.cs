/*
 * Measures a chart page on the FD9 through an Fd9Measure wrapper, running on a BackgroundWorker.
 * The worker registers and connects the device, then polls its status every 500 ms. While the
 * device reports that it is measuring, the worker copies each newly counted patch's Lab values and
 * spectrum into the page. A run ends when the page is measured, a device call fails, a patch read
 * fails or cancellation is requested. CancelDevice is then called and the user interface is told
 * whether the run finished or was cancelled. The flag last set by the SDK's Run call is shared
 * with CancelDevice and Reset, which pass it back when cancelling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;

using BasicTools.Logging;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Devices;
using static QUARORIO.Shared.Measurement.MeasurementConstants;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Shared.Colors;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using Fd9;
using static Fd9.Fd9Base;

namespace QUARORIO.Shared.Measurement.Devices.KonicaMinolta
{
    [Log("MeasurementDevice")]
    public class KonicaMinoltaFD9 : QUARORIOAbstractBaseMeasureDevice
    {

        #region Parameters

        /// <summary>
        /// The single SDK wrapper used for registering, connecting, polling, reading patches and
        /// cancelling, and as the source of resource strings and the device picture.
        /// </summary>
        private Fd9Measure _fd9;

        private Illumination _illumination;
        private DeviceFilter _deviceSoftwareFilter;
        /// <summary>
        /// Reset to false before each Run, which may set it through its ref parameter; CancelDevice
        /// and Reset hand the latest value to CancelMeasurement.
        /// </summary>
        private bool _stopMeasurementForBreak;

        #endregion

        #region  Constructors
        /// <summary>
        /// Only the file description of the entry assembly is passed to the SDK wrapper; the
        /// constructor does not contact the device.
        /// </summary>
        public KonicaMinoltaFD9(ColorSpace resultType, DeviceFilter softwareFilter, Illumination illumination, Observer observer)
            : base(resultType)
        {
            FileVersionInfo fvi
                = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);

            _fd9 = new Fd9Measure(fvi.FileDescription);
            Observer = observer;

            _deviceSoftwareFilter = softwareFilter;
            _illumination = illumination;
        }

        #endregion

        #region Propeties

        /// <summary>
        /// The editor fills the choice list from RetrieveIlluminationValues, named by SourceName;
        /// the chosen value reaches the device as its enum name in SetMeasureParameters.
        /// </summary>
        [QUARORIODisplay("Illumination",
            "Colorimetric Settings",
            "Sets the light type.",
            SourceName = "RetrieveIlluminationValues",
            ResourceType = typeof(QUARORIODeviceResource),
            DisplayNameSearchValue = "Illumination",
            CategoryNameSearchValue = "TristimulusResultOptions",
            DisplayDescriptionSearchValue = "SetsLightType"), QUARORIOEnumGroup("Tristimulus")]
        public Illumination Illumination
        {
            get { return _illumination; }
            set { _illumination = value; }
        }

        public DeviceFilter DeviceSoftwareFilter
        {
            get { return _deviceSoftwareFilter; }
            set { _deviceSoftwareFilter = value; }
        }

        protected override int SpectrumSize
        {
            get
            {
                // Number of spectral channels each patch delivers; the spectrum passed to
                // BraraNexSpectrum is paired with SpectrumChannelKeys on this basis.
                return 36;
            }
        }

        #endregion

        #region Methods

        public override void AbortRequest()
        {
            
        }

        protected override void MeasurementWorkerDoWork(BackgroundWorker bw)
        {
            _userInterface.SetStatusMessage(_fd9.ResourceManager.GetString("fd9Status.Init"), false);

            FD9_DeviceData deviceData;
            KmResult res = _fd9.Register(out deviceData);

            // Registration must yield a non-empty target name before anything else runs. Otherwise
            // the worker returns after the error message, without calling MeasurementFinished or
            // MeasurementCanceled.
            if (res != KmResult.Success || String.IsNullOrEmpty(new String(deviceData.target)))
            {
                _userInterface.SetStatusMessage(_fd9.ResourceManager.GetString("Error.DeviceNotConnected"), false);
                return;
            }

            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            _userInterface.SetStatusMessage(_fd9.ResourceManager.GetString("fd9Status.InitDevice"), false);

            // Retries Connect every 500 ms until it succeeds; the status read between tries is not
            // used. If cancellation arrives first, the polling loop below is skipped and the run
            // ends as cancelled.
            while (!bw.CancellationPending)
            {
                res = _fd9.Connect(deviceData);
                if (res == KmResult.Success)
                {
                    break;
                }

                FD9_Status status;
                _fd9.GetStatus(out status);

                System.Threading.Thread.Sleep(500);
            }

            // lastMeasuredPatch counts the patches already copied into the page, so each pass
            // reads only the patches the device has counted since the previous pass.
            int lastMeasuredPatch = 0;
            bool isMeasurementCanceled = false;
            string resultMessageResourceAlias = null;
            while (!bw.CancellationPending)
            {
                FD9_Status status;
                // isMeasurementCanceled is overwritten on every pass. A failed Run sets it true,
                // while a failed status read leaves it false, so only a failed Run ends the run as
                // cancelled.
                res = TriggerDevice(out status, out isMeasurementCanceled);
                if (res != KmResult.Success)
                {
                    resultMessageResourceAlias = _fd9.Translate(res);
                    break;
                }

                Trace(TraceLevels.Verbose, "FD9 Status: " + status.sdkStatus.ToString());

                // The translated SDK status is shown as a progress message on every pass and kept
                // as the final message unless a later step replaces it.
                resultMessageResourceAlias = _fd9.Translate(status.sdkStatus);
                _userInterface.SetStatusMessage(resultMessageResourceAlias, true);

                // Patches are read only while the device reports one of these four states; in any
                // other state the loop just waits and polls again.
                if (status.sdkStatus == FD9_eSDKStatus.SDK_WAIT_MEASURE_COMPLETION ||
                    status.sdkStatus == FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION ||
                    status.sdkStatus == FD9_eSDKStatus.SDK_RUN_MEASURE || 
                    status.sdkStatus == FD9_eSDKStatus.SDK_WAIT_ERROR_MEASURE)
                {
                    // The device's measurable patch count must equal the page's patch count;
                    // otherwise the run stops with the invalid-chart message.
                    if (_fd9.MeasureablePatchCount != _page.Patches.Count)
                    {
                        resultMessageResourceAlias = _fd9.ResourceManager.GetString("Error.InvalidChart");
                        break;
                    }

                    // The observer is sent as its integer value, and the filter and illuminant as
                    // their enum names; they are sent again on every measuring pass.
                    res = _fd9.SetMeasureParameters((int)Observer, DeviceSoftwareFilter.ToString(), Illumination.ToString());
                    if (res != KmResult.Success)
                    {
                        resultMessageResourceAlias = _fd9.Translate(res);
                        break;
                    }

                    // Example: lastMeasuredPatch 4 and measuredCounts 7 read patches 4, 5 and 6. A
                    // failure here ends the run as cancelled.
                    if (!ReadMeasurement(lastMeasuredPatch, (int)status.measuredCounts))
                    {
                        // break for measurment error so we can try again...
                        isMeasurementCanceled = true;
                        break;
                    }

                    // When the page reports Measured, the loop stops and the done message replaces
                    // the status text.
                    if (((IChartPageBase)_page).Measured)
                    {
                        resultMessageResourceAlias = _fd9.ResourceManager.GetString("processStatus.done");
                        // when measurement is ok from next loop measurement is done - break because user interface must remove embedded spectrophotometer page
                        break;
                    }

                    // Advanced only after a successful read; a failed read ends the measurement
                    // above.
                    lastMeasuredPatch = (int)status.measuredCounts;
                }

                if (bw.CancellationPending)
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
            }

            // Cancellation overrides any other outcome and clears the message, so neither of the
            // status updates below runs.
            if (bw.CancellationPending)
            {
                isMeasurementCanceled = true;
                resultMessageResourceAlias = null;
            }

            if (resultMessageResourceAlias != null)
            {
                _userInterface.SetStatusMessage(resultMessageResourceAlias, false);
            }

            // CancelDevice runs on every exit from the polling loop, success included, before the
            // user interface is notified.
            CancelDevice();

            if (isMeasurementCanceled)
            {
                _userInterface.MeasurementCanceled();
            }
            else
            {
                _userInterface.MeasurementFinished();
            }

            // The message is set again after the finish or cancel notification, so it is the last
            // status this method sends.
            if (resultMessageResourceAlias != null)
            {
                _userInterface.SetStatusMessage(resultMessageResourceAlias, false);
            }
        }

        /// <summary>
        /// Fills DeviceInformation slots 1, 2 and 4 with the serial number, a fixed physical-filter
        /// text, and a result summary built from ColorSpace, Illumination and Observer.
        /// </summary>
        protected override void SetDeviceMeasureControlInfo()
        {
            DeviceInformation[1] = String.Format(
                QUARORIODeviceResource.MeasureControl_DeviceInfo_SerialNo,
                GetDeviceInfoString(_fd9.SerialNumber));

            DeviceInformation[2] = String.Format(
                QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_PhysicalFilter,
                QUARORIODeviceResource.Spectroscan_MeasureControl_DeviceInfo_UnlimitedMeasurement);

            String resultType = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultOptions;
            String resultOptions = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType;
            String colourResults = String.Empty;

            // Tristimulus colour spaces add colour space, illuminant and observer-angle entries
            // joined with the comma format. Density and Spectrum add only their result type, and
            // any other ColorSpace leaves both texts unchanged.
            switch (ColorSpace)
            {
                case ColorSpace.CIEXYZ:
                case ColorSpace.CIELab:
                case ColorSpace.HunterLab:
                case ColorSpace.CIELCh:
                    resultOptions = String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        resultOptions,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Tristimulus);

                    String whitebase = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TenDegree;
                    // Only a two-degree observer switches the angle text; every other Observer
                    // value shows the ten-degree text.
                    if (Observer == Observer.TwoDegree)
                    {
                        whitebase = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TwoDegree;
                    }

                    colourResults = String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ColorSpace,
                        ColorSpace.ToString());

                    colourResults = String.Format(
                        QUARORIODeviceResource.CommaDelimiterFormat,
                        colourResults,
                        String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Illumination,
                        Illumination.ToString()));

                    colourResults = String.Format(
                        QUARORIODeviceResource.CommaDelimiterFormat,
                        colourResults,
                        String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Angle,
                        whitebase));
                    break;
                case ColorSpace.Density:
                    resultOptions = String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        resultOptions,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Density);
                    break;
                case ColorSpace.Spectrum:
                    resultOptions = String.Format(
                        QUARORIODeviceResource.ValueDashValueFormat,
                        resultOptions,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Spectrum);
                    colourResults = String.Empty;
                    break;
            }

            // Without colour entries the summary is the title plus the options; otherwise the
            // options and colour entries are joined with a comma first.
            if (String.IsNullOrEmpty(colourResults))
            {
                resultType = String.Format(
                    QUARORIODeviceResource.TitleValueFormat,
                    resultType,
                    resultOptions);
            }
            else
            {
                resultType = String.Format(
                    QUARORIODeviceResource.TitleValueFormat,
                    resultType,
                    String.Format(
                    QUARORIODeviceResource.CommaDelimiterFormat,
                    resultOptions,
                    colourResults));
            }

            DeviceInformation[4] = resultType;
        }

        /// <summary>
        /// On a failed status read, status comes back as a default value and cancel stays false.
        /// </summary>
        private KmResult TriggerDevice(out FD9_Status status, out bool cancel)
        {
            cancel = false;

            KmResult retval = _fd9.GetStatus(out status);
            if (retval != KmResult.Success)
            {
                status = new FD9_Status();
                return retval;
            }

            _stopMeasurementForBreak = false;
            cancel = false;
            // Run may update both flags through ref. A failed Run forces cancel to true, so the
            // worker ends the run as cancelled.
            retval = _fd9.Run(status, ref _stopMeasurementForBreak, ref cancel);

            if (retval != KmResult.Success)
            {
                cancel = true;
                return retval;
            }

            return KmResult.Success;
        }

        /// <summary>
        /// Copies patches from lastMeasuredPatch up to count minus one into the page. Returns false
        /// on an inconsistent count or a failed SDK read.
        /// </summary>
        private bool ReadMeasurement(int lastMeasuredPatch, int count)
        {
            // No new patches since the last pass counts as success, so the worker keeps polling.
            if (count - lastMeasuredPatch == 0)
            {
                return true;
            }

            // if we have count that seems to be invalid
            if (lastMeasuredPatch >= count && lastMeasuredPatch != 0)
            {
                // A count below lastMeasuredPatch, such as 5 after 7, returns false here.
                return false;
            }

            // The wrapper supplies the page's column count, which turns each patch's row and
            // column into a patch index.
            QUARORIOTemplateWraper wrp = new QUARORIOTemplateWraper();
            wrp.ChartPageProperties = _page.TemplateProperties;

            for (int i = lastMeasuredPatch; i < count; i++)
            {
                int row;
                int col;

                float[] tristimulus = null;
                float[] spectrum = null;

                // Both calls must succeed; the first failure is reported as a measurement error,
                // since the caller moves past every patch of this pass.
                if( _fd9.GetTriStimulus(i, out tristimulus, out row, out col) != KmResult.Success ||
                    _fd9.GetSpectrum(i, out spectrum, out row, out col) != KmResult.Success)
                {
                    return false;
                }

                // row and col come from GetSpectrum, whose outputs overwrite those of
                // GetTriStimulus.
                _userInterface.SetMeasuringRow(row);
                // The index is row-major: with 10 columns, row 2 and column 3 give patch 23.
                int index = row * wrp.NoOfColumns + col;
                // Only the first three tristimulus values become the Lab colour; the spectrum is
                // paired with SpectrumChannelKeys.
                _page.Patches[index].AddColor(new BraraNexLab(tristimulus[0], tristimulus[1], tristimulus[2]));
                _page.Patches[index].AddColor(new BraraNexSpectrum(spectrum, SpectrumChannelKeys));
                _page.Patches[index].Measured = true;
            }

            return true;
        }

        /// <summary>
        /// Reports connected only when Register succeeds with a non-empty target name; any
        /// exception counts as not connected.
        /// </summary>
        private bool IsConnected()
        {
            _userInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection, false);
            try
            {
                FD9_DeviceData deviceData;
                if (_fd9.Register(out deviceData) != KmResult.Success)
                {
                    return false;
                }

                string deviceName = new String(deviceData.target);

                if (String.IsNullOrEmpty(deviceName))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                // Catching all exceptions
                return false;
            }
        }

        /// <summary>
        /// Passes the flag left by the last Run to the SDK and returns true whatever the SDK does.
        /// </summary>
        protected override bool CancelDevice()
        {
            _fd9.CancelMeasurement(_stopMeasurementForBreak);
            return true;
        }

        public override Bitmap DevicePicture
        {
            get
            {
                // The picture is loaded from the SDK wrapper's resources under a fixed key.
                return (Bitmap)_fd9.ResourceManager.GetObject("pictureBox.Image");
            }
        }

        /// <summary>
        /// Makes the same SDK cancel call as CancelDevice, with the same flag.
        /// </summary>
        public override void Reset()
        {
            _fd9.CancelMeasurement(_stopMeasurementForBreak);
        }

        protected override Illumination GetIllumination()
        {
            return Illumination;
        }

        /// <summary>
        /// Builds the illuminant choices for the Illumination editor, each shown by its enum name;
        /// target and property are not used. Twelve illuminants are offered: A, C, D50, D65, F2 and
        /// F6 to F12.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveIlluminationValues(Object target, System.Reflection.PropertyInfo property)
        {
            QUARORIOPropertyItemCollection itemSource = new QUARORIOPropertyItemCollection();
            itemSource.Add(Illumination.A.ToString(), Illumination.A);
            itemSource.Add(Illumination.C.ToString(), Illumination.C);
            itemSource.Add(Illumination.D50.ToString(), Illumination.D50);
            itemSource.Add(Illumination.D65.ToString(), Illumination.D65);
            itemSource.Add(Illumination.F2.ToString(), Illumination.F2);
            itemSource.Add(Illumination.F6.ToString(), Illumination.F6);
            itemSource.Add(Illumination.F7.ToString(), Illumination.F7);
            itemSource.Add(Illumination.F8.ToString(), Illumination.F8);
            itemSource.Add(Illumination.F9.ToString(), Illumination.F9);
            itemSource.Add(Illumination.F10.ToString(), Illumination.F10);
            itemSource.Add(Illumination.F11.ToString(), Illumination.F11);
            itemSource.Add(Illumination.F12.ToString(), Illumination.F12);
            return itemSource;
        }
        #endregion
    }
}
