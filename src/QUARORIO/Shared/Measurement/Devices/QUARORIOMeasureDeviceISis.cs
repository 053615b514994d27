/*
 * Drives a chart-scanning device through one static ISIS API object that all instances share. The
 * constructor reads the serial number and the physical filter once, and
 * SetDeviceMeasureControlInfo later turns them into the device information lines.
 * MeasurementWorkerDoWork runs on a background worker. It checks the connection, applies the
 * options in InitDevice, polls until a chart is inserted, triggers a prescan, and lets
 * DoMeasurement copy Lab and spectrum results into the page's patches. Each stage checks for
 * cancellation and turns any device error code into a status message through DisplayDeviceError.
 * Reset and CancelDevice both send an inserted chart back home.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Tools.Attributes;
using System.Drawing;
using BasicTools.Logging;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Chart-scanning device driven through the ISIS API. Results are written row by row into the
    /// page's patches.
    /// </summary>
    [Log("MeasurementDevice")]
    public class QUARORIOMeasureDeviceISis : QUARORIO.Shared.Measurement.Devices.QUARORIOAbstractBaseMeasureDevice
    {
        /// <summary>
        /// Backing field for Illumination. The constructor sets it to D50, and InitDevice reads it
        /// when it sends the illumination option to the device.
        /// </summary>
        private QUARORIODllWrapperISis.ISisIlluminations _illumination;

        /// <summary>
        /// Static, so every instance, including the ISis2 subclass, shares one API object. Options
        /// set by one InitDevice remain in effect until they are overwritten.
        /// </summary>
        protected static ISIS.IsisAPIBase s_isis = new ISIS.IsisAPIBase();
        /// <summary>
        /// Set once in the constructor from the "SerialNumber" option. It is not refreshed when a
        /// measurement runs.
        /// </summary>
        private string _deviceSerialNumber = string.Empty;
        /// <summary>
        /// Holds the localised filter label, not the raw option value. It is set once in the
        /// constructor and is not refreshed afterwards.
        /// </summary>
        private string _devicePhysicalFilter = string.Empty;

        /// <summary>
        /// Serial number and physical filter are read once here. The device information shows these
        /// construction-time values.
        /// </summary>
        public QUARORIOMeasureDeviceISis(MeasurementConstants.ColorSpace resultType)
            : base(resultType)
        {
            Name = QUARORIODeviceResource.ISis_MeasureDevice_Name;

            Illumination = QUARORIODllWrapperISis.ISisIlluminations.D50;
            // These queries run during construction, so creating the device already talks to the
            // shared API object.
            _deviceSerialNumber = RetrieveDeviceSerialNumber();
            _devicePhysicalFilter = RetrieveDevicePhysicalFilter();
        }

        /// <summary>
        /// Changing this value has no effect on the device until the next InitDevice, which reads
        /// it and sends it as the "Colorimetric.Illumination" option.
        /// </summary>
        [QUARORIODisplay(DisplayName="Illumination", Category="Colorimetric Settings",
        Description="Sets the light type.", ResourceType = typeof(QUARORIODeviceResource), SourceName="RetrieveIlluminationValues",
        DisplayNameSearchValue = "Illumination", CategoryNameSearchValue = "TristimulusResultOptions", DisplayDescriptionSearchValue = "SetsLightType"), QUARORIOEnumGroup("Tristimulus")]
        public QUARORIODllWrapperISis.ISisIlluminations Illumination
        {
            get { return _illumination; }
            set { _illumination = value; }
        }

        /// <summary>
        /// Empty override. Stopping a run relies on the CancellationPending checks in
        /// MeasurementWorkerDoWork and DoMeasurement.
        /// </summary>
        override public void AbortRequest()
        {
        }

        override public Bitmap DevicePicture
        {
            get { return QUARORIODeviceResource.DeviceImage_gmb_iSis; }
        }

        /// <summary>
        /// Number of spectral values per patch that this device reports to the base class.
        /// </summary>
        protected override int SpectrumSize
        {
            get { return 36; }
        }

        protected override MeasurementConstants.Illumination GetIllumination()
        {
            // A direct cast, which relies on ISisIlluminations and
            // MeasurementConstants.Illumination sharing numeric values.
            return (MeasurementConstants.Illumination)_illumination;
        }

        #region override methods

        /// <summary>
        /// Runs on the background worker in the order: connect, set options, wait for the chart,
        /// prescan, measure. Cancellation is checked between steps. A device error is reported and
        /// the method returns without calling MeasurementCanceled.
        /// </summary>
        protected override void MeasurementWorkerDoWork(BackgroundWorker bw)
        {
            // IsConnected posts a "checking connection" status each time it is called, so a failed
            // first check shows that message twice.
            if (!IsConnected())
            {
                // circumvent minor OS crash
                // if no ISIS is connected the "Connection*.dll" has to be released first
                s_isis.Reset();

                // This is the second attempt, made after Reset. If it also fails, the run ends
                // with the not-connected message, and MeasurementCanceled is not called.
                if (!IsConnected())
                {
                    // The second argument is true only when the run is attended.
                    // DisplayDeviceError always passes false for error messages.
                    _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_NotConnected, !_userInterface.RunningUnattended);
                    return;
                }
            }

            // This check comes before InitDevice, so a run cancelled here never resets the device
            // or changes its options.
            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_Initializing,
                !_userInterface.RunningUnattended);

            //Initialize device to default values.
            ISIS.iSisErrorType deviceError = InitDevice();
            // A failed InitDevice may leave some options set and others not. Options already
            // applied stay on the shared API object.
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                DisplayDeviceError(deviceError);
                return;
            }

            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_AwaitingChartInput,
                 !_userInterface.RunningUnattended);

            //Wait while chart is not inserted.
            bool chartIsInserted = false;
            // Polls every 500 ms with no timeout, until the chart is inserted or the run is
            // cancelled.
            while (!bw.CancellationPending && !chartIsInserted)
            {
                // The query fills chartIsInserted by reference. A query error ends the run even
                // while the loop is still waiting.
                deviceError = s_isis.IsChartInserted(ref chartIsInserted);
                if (deviceError != ISIS.iSisErrorType.NoError)
                {
                    DisplayDeviceError(deviceError);
                    return;
                }
                // The sleep also runs after the query that detects the chart, so there is always a
                // further 500 ms delay before the prescan.
                Thread.Sleep(500);
            }

            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_PreparingMeasurement,
                !_userInterface.RunningUnattended);

            // The prescan runs only after the chart is confirmed inserted. Its error, like the
            // others, is reported and ends the method.
            deviceError = s_isis.TriggerPreScan();
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                DisplayDeviceError(deviceError);
                return;
            }

            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_MeasuringChart,
                 !_userInterface.RunningUnattended);

            // When DoMeasurement stops because of cancellation, it returns NoError. That is why
            // the cancellation check below reports MeasurementCanceled instead of success.
            deviceError = DoMeasurement(bw);
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                DisplayDeviceError(deviceError);
                return;
            }

            if (bw.CancellationPending)
            {
                _userInterface.MeasurementCanceled();
                return;
            }

            // Reached only when every step returned NoError and no cancellation was pending at any
            // check.
            _userInterface.SetStatusMessage(QUARORIODeviceResource.ISis_MeasureControl_StatusMessage_MeasurementSucceeded,
                !_userInterface.RunningUnattended);
        }

        /// <summary>
        /// Maps the error code to display text through the wrapper and shows it. Unlike progress
        /// messages, it passes false as the second argument.
        /// </summary>
        private void DisplayDeviceError(ISIS.iSisErrorType retVal)
        {
            string errorMessage = QUARORIODllWrapperISis.ISisErrorValueToDisplayMessage(retVal);
            _userInterface.SetStatusMessage(errorMessage, false);
        }

        /// <summary>
        /// Each trigger reads two chart rows at once, so row advances by 2. The patch index is row
        /// * columns + column, and the partner row adds one row of columns. For example, with 10
        /// columns, row 2 column 3 is patch 23 and its partner is patch 33.
        /// </summary>
        private ISIS.iSisErrorType DoMeasurement(BackgroundWorker bw)
        {
            //Get measurement result.
            ISIS.iSisErrorType retVal = ISIS.iSisErrorType.NoError;
            // This wrapper reads row and column counts from the same template properties that
            // InitDevice sent to the device, so the loop bounds match the configured chart.
            QUARORIOTemplateWraper chart = new QUARORIOTemplateWraper();
            chart.ChartPageProperties = _page.TemplateProperties;

            int patchNo = 0;
            // With an odd row count, the last trigger covers a single row. For example, with 5
            // rows the loop visits rows 0, 2 and 4, and row 4 has no partner.
            for (int row = 0; row < chart.NoOfRows; row += 2)
            {
                if (bw.CancellationPending)
                {
                    break;
                }
                // The row reported is the first row of the pair being read.
                _userInterface.SetMeasuringRow(row);

                //we read 2 lines from the chart
                retVal = s_isis.TriggerMeasurement(false);
                // A failed trigger stops the scan. Patches from earlier row pairs keep their
                // results and stay marked as measured.
                if (retVal != ISIS.iSisErrorType.NoError)
                {
                    break;
                }

                for (int column = 0; column < chart.NoOfColumns; column++)
                {
                    float[] triStimulus = null;
                    float[] spectrum = null;

                    // Row and column are passed in chart coordinates, the same indexes used to
                    // compute the patch number.
                    retVal = s_isis.GetTriStimulus(row, column, ref triStimulus);

                    // break leaves the column loop, and a failed call also ends the row loop.
                    // The method returns the retVal from the last call made.
                    if (retVal != ISIS.iSisErrorType.NoError || null == triStimulus)
                        break;

                    retVal = s_isis.GetSpectrum(row, column, ref spectrum);

                    if (retVal != ISIS.iSisErrorType.NoError || null == spectrum)
                        break;

                    //color data of first measured patch
                    patchNo = row * chart.NoOfColumns + column;
                    // The first three tristimulus values are stored as an Lab colour.
                    // _page.Patches must hold at least rows times columns entries, or this index
                    // throws.
                    _page.Patches[patchNo].AddColor(new BraraNexLab(triStimulus[0], triStimulus[1], triStimulus[2]));
                    _page.Patches[patchNo].AddColor(new BraraNexSpectrum(spectrum, SpectrumChannelKeys));
                    _page.Patches[patchNo].Measured = true;

                    //color data of second measured patch
                    if (row + 1 < chart.NoOfRows)
                    {
                        // Runs only when a partner row exists. In the 5-row example, the pair
                        // starting at row 4 skips this block because 5 < 5 is false.
                        retVal = s_isis.GetTriStimulus(row + 1, column, ref triStimulus);

                        if (retVal != ISIS.iSisErrorType.NoError || null == triStimulus)
                            break;

                        retVal = s_isis.GetSpectrum(row + 1, column, ref spectrum);

                        if (retVal != ISIS.iSisErrorType.NoError || null == spectrum)
                            break;
                        patchNo = patchNo + chart.NoOfColumns;
                        _page.Patches[patchNo].AddColor(new BraraNexLab(triStimulus[0], triStimulus[1], triStimulus[2]));
                        _page.Patches[patchNo].AddColor(new BraraNexSpectrum(spectrum, SpectrumChannelKeys));
                        _page.Patches[patchNo].Measured = true;
                    }
                }

                // Carries a break out of the column loop up to the row loop, so a failed read
                // stops the whole scan.
                if (retVal != ISIS.iSisErrorType.NoError)
                {
                    break;
                }
            }

            // A cancellation break leaves retVal as NoError. If the run is cancelled before the
            // first row, the initial NoError is returned.
            return retVal;
        }


        private ISIS.iSisErrorType InitDevice()
        {
            // Resets first so the library starts from a fresh state and any inserted chart is sent
            // home. Options are then set in a fixed order, and the first failure is returned.
            Reset();

            // The colour space option is sent first and converted to the device's string form by
            // the wrapper.
            ISIS.iSisErrorType deviceError = s_isis.SetOption("ColorSpaceDescription.Type",
                QUARORIODllWrapperISis.ColorSpaceValueToDeviceString(ColorSpace));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("Colorimetric.Illumination",
                QUARORIODllWrapperISis.IlluminationValueToDeviceString(Illumination));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("Colorimetric.Observer",
                QUARORIODllWrapperISis.ObserverValueToDeviceString(Observer));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            // The chart type is fixed at "0" and is not taken from the template.
            deviceError = s_isis.SetOption("ChartType", "0");
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            // This is a separate wrapper from the one in DoMeasurement. Both read
            // _page.TemplateProperties, so the device layout and the result loops agree while
            // those properties stay the same.
            QUARORIOTemplateWraper template = new QUARORIOTemplateWraper();
            template.ChartPageProperties = _page.TemplateProperties;
            // Numbers use the invariant format, so the device always receives '.' as the decimal
            // separator.
            deviceError = s_isis.SetOption("NumberOfRows", template.NoOfRows.ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("NumberOfColumns", template.NoOfColumns.ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            //large bar
            deviceError = s_isis.SetOption("LargeBarSizeX", template.GetDoubleProperty("BarSizeX:").ToString(NumberFormatInfo.InvariantInfo));
            // Template keys are passed to GetDoubleProperty exactly as written, including the
            // trailing colon.
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("LargeBarSizeY", template.GetDoubleProperty("BarSizeY:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("DistToLargeBar", template.GetDoubleProperty("DistancePaperEdgeToBar:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("DistToFirstLineY", template.GetDoubleProperty("DistBarToFirstLine:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            //markers
            deviceError = s_isis.SetOption("MarkerDistance", template.GetDoubleProperty("MarkersDistance:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            deviceError = s_isis.SetOption("DistToFirstField", template.GetDoubleProperty("MarkerPatchDistance:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            //measurement area size
            deviceError = s_isis.SetOption("PatchSizeX", template.PatchSizeX.ToString(NumberFormatInfo.InvariantInfo));
            // Patch size comes from wrapper properties, not from the GetDoubleProperty keys used
            // for the bar, marker and chart values.
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }
            
            deviceError = s_isis.SetOption("PatchSizeY", template.PatchSizeY.ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            //chart size
            deviceError = s_isis.SetOption("ChartSizeX", template.GetDoubleProperty("ChartSizeX:").ToString(NumberFormatInfo.InvariantInfo));
            if (deviceError != ISIS.iSisErrorType.NoError)
            {
                return deviceError;
            }

            // The filter options are applied last, so every earlier option is already set. ISis2
            // overrides this step to use its software filter.
            return SetFilterSettings();
        }

        /// <summary>
        /// With UV-cut, flow and illumination mode are both set to "0". Otherwise the device must
        /// report PhysicalFilter "1" to get mode "1". An empty value gives NODEVICE, and any other
        /// value gives the generic error.
        /// </summary>
        protected virtual ISIS.iSisErrorType SetFilterSettings()
        {
            if (UseUVCut)
            {
                ISIS.iSisErrorType retVal = s_isis.SetOption("MeasurementFlow", "0");
                if (retVal != ISIS.iSisErrorType.NoError)
                {
                    return retVal;
                }
                return s_isis.SetOption("IlluminationMode", "0");
            }
            else
            {
                // Queried at measurement time, unlike the label cached in the constructor. For
                // example, a device that reports "2" with UseUVCut off gets UnknownError below.
                string isisPhysFilterValue = s_isis.GetOption("PhysicalFilter");
                if (string.IsNullOrEmpty(isisPhysFilterValue))
                {
                    return ISIS.iSisErrorType.DeviceNotConnected;
                }

                if (isisPhysFilterValue.Equals("1"))
                {
                    ISIS.iSisErrorType retVal = s_isis.SetOption("MeasurementFlow", "1");
                    if (retVal != ISIS.iSisErrorType.NoError)
                    {
                        return retVal;
                    }
                    return s_isis.SetOption("IlluminationMode", "1");
                }
                return ISIS.iSisErrorType.UnknownError;
            }
        }

        /// <summary>
        /// Returns true whenever the insertion query succeeds, whatever MoveHome returns.
        /// </summary>
        protected override bool CancelDevice()
        {
            // The insertion query decides the result. A failed query returns false and nothing is
            // moved.
            bool isChartInserted = false;
            ISIS.iSisErrorType retVal = s_isis.IsChartInserted(ref isChartInserted);

            if (retVal == ISIS.iSisErrorType.NoError)
            {
                if (isChartInserted)
                {
                    retVal = s_isis.MoveHome();
                }
                return true ;
            }

            return false;
        }

        /// <summary>
        /// Releases the library, then sends an inserted chart home.
        /// </summary>
        public override void Reset()
        {
            // s_isis is static, so this reset affects every device instance that shares it,
            // including an ISis2 instance.
            s_isis.Reset();

            bool isChartInserted = false;
            // The query runs after the library reset, so the chart check reflects the freshly
            // reset state.
            ISIS.iSisErrorType retVal = s_isis.IsChartInserted(ref isChartInserted);
            if (retVal == ISIS.iSisErrorType.NoError && isChartInserted)
            {
                s_isis.MoveHome();
            }
        }

        #endregion

        #region MeasureControlInfo

        /// <summary>
        /// Retrieves the device phisical filter
        /// </summary>
        /// <returns>the physical filter</returns>
        private string RetrieveDevicePhysicalFilter()
        {
            string physFilter = string.Empty;
            // "1" maps to the label for both filters and "2" to the UV-cut label. Any other value,
            // including an empty or null result, falls to the not-available text.
            switch (s_isis.GetOption("PhysicalFilter"))
            {
                case "1":
                    physFilter = QUARORIODeviceResource.MeasureControl_DeviceInfo_PhysicalFilter_Both;
                    break;
                case "2":
                    physFilter = QUARORIODeviceResource.MeasureControl_DeviceInfo_PhysicalFilter_UVCut;
                    break;
                default:
                    physFilter = QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
                    break;
            }

            return physFilter;
        }

        /// <summary>
        /// Retrieves the device serial number
        /// </summary>
        /// <returns>the serial number</returns>
        private string RetrieveDeviceSerialNumber()
        {            
            // Returned unformatted. SetDeviceMeasureControlInfo passes it through
            // GetDeviceInfoString before display.
            return s_isis.GetOption("SerialNumber");            
        }

        /// <summary>
        /// Posts a status message as a side effect before it queries the device, so each call
        /// updates the UI.
        /// </summary>
        private bool IsConnected()
        {
            _userInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection,
                false);

            return s_isis.IsConnected() == ISIS.iSisErrorType.NoError;
        }

        /// <summary>
        /// Fills slots 0, 1, 2 and 4 and leaves slot 3 untouched. DeviceInformation must already
        /// hold at least five entries.
        /// </summary>
        protected override void SetDeviceMeasureControlInfo()
        {
            DeviceInformation[0] = Name;

            // Uses the serial number cached at construction, not a fresh device query.
            DeviceInformation[1] = string.Format(QUARORIODeviceResource.MeasureControl_DeviceInfo_SerialNo,
                GetDeviceInfoString(_deviceSerialNumber));

            DeviceInformation[2] = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_PhysicalFilter,
                _devicePhysicalFilter);

            string resultOptions = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultOptions;
            string resultType = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType;
            // Stays empty unless a tristimulus colour space fills it. That choice decides which
            // result-options format is used below.
            string otherProperties = string.Empty;

            // Tristimulus spaces also list colour space, illumination and observer angle. Density
            // and spectrum add only the result type. Any other space keeps the bare result-type
            // label.
            switch (ColorSpace)
            {
                //CorrespondingVisualData, Pantone, LAB, XYZ
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CorrespondingVisualData:
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.Pantone:
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIELab:
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.CIEXYZ:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Tristimulus);

                    // Defaults to the ten-degree label. Only TwoDegree switches it, so any other
                    // observer value is shown as ten degrees.
                    string whiteBase = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TenDegree;
                    if (Observer == MeasurementConstants.Observer.TwoDegree)
                    {
                        whiteBase = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TwoDegree;
                    }

                    // Builds three label and value pairs: colour space, illumination and angle.
                    // Each pair uses the dash format, and the pairs are joined with the comma
                    // format.
                    otherProperties = string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ColorSpace, ColorSpace.ToString());
                    otherProperties = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, otherProperties,
                            string.Format(QUARORIODeviceResource.ValueDashValueFormat, QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Illumination, Illumination.ToString()));
                    otherProperties = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, otherProperties,
                            string.Format(QUARORIODeviceResource.ValueDashValueFormat, QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Angle, whiteBase));
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.Density:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Density);
                    break;
                case QUARORIO.Shared.Measurement.MeasurementConstants.ColorSpace.Spectrum:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Spectrum);
                    otherProperties = string.Empty;
                    break;
            }

            // With no extra properties, the title holds just the result type. Otherwise the result
            // type and the extra properties are joined with a comma first.
            if (string.IsNullOrEmpty(otherProperties))
            {
                resultOptions = string.Format(QUARORIODeviceResource.TitleValueFormat,
                    resultOptions, resultType);
            }
            else
            {
                resultOptions = string.Format(QUARORIODeviceResource.TitleValueFormat,
                    resultOptions, string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultType, otherProperties));
            }



            // Slot 4 is written last, after the result options string has been fully built.
            DeviceInformation[4] = resultOptions;
        }

        #endregion MeasureControlInfo


    }
}
