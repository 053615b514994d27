using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices.Literals;
using Pair = System.Web.UI.Pair;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// Base of the Eye-One devices (i1Pro, i1iO table): measurement settings, the measuring thread,
    /// the patch strips of the page, error handling with the user's answer, and calibration
    /// bookkeeping. The device class talks to the instrument through its DLL wrapper.
    /// </summary>
    public abstract class QUARORIOBaseEyeOne : QUARORIOBaseMeasureDevice
    {
        /// <summary>
        /// How an error is shown: as a question to the user, as a status text only, or first
        /// retried without asking.
        /// </summary>
        public enum ErrorType
        {
            PromptMessage,
            StatusMessage,
            SilentRetry
        }

        private Thread _measureThread;
        private volatile bool _measurementRunning;
        private volatile bool _measurementCanceled;
        private bool _calibrationDone;
        private Collection<string> _spectrumChannelKeys;
        private List<QUARORIODeviceConstants.MessageBoxAnswer> _currentErrorMessageBoxAnswers = new List<QUARORIODeviceConstants.MessageBoxAnswer>();

        protected QUARORIOBaseEyeOne()
        {
            ChannelsValuesBuffer = new Collection<double>();
        }

        #region Device specific

        /// <summary>
        /// The wrapper of the device DLL; asked for once by DeviceDllWrapper.
        /// </summary>
        protected abstract QUARORIOBaseDllWrapperEyeOne CreateDeviceDllWrapper();

        protected abstract bool IsConnected();

        /// <summary>
        /// Sends the measurement settings to the device.
        /// </summary>
        protected abstract bool SetOptions();

        protected abstract bool Calibrate();

        /// <summary>
        /// The measurement of ChartPage; runs on the measuring thread.
        /// </summary>
        protected abstract void MeasurePatches();

        /// <summary>
        /// A page can be measured when it has patches.
        /// </summary>
        protected virtual bool IsPageValid(IChartPage page)
        {
            return page != null && page.Patches != null && page.Patches.Count > 0;
        }

        #endregion

        #region Measurement settings

        public MeasurementConstants.ColorSpace ResultType { get; set; }

        /// <summary>
        /// Colour space the device delivers its values in (the values CreateMeasureColor reads).
        /// </summary>
        public MeasurementConstants.ColorSpace DeviceColorSpace { get; set; }

        public MeasurementConstants.Illumination Illumination { get; set; }

        public MeasurementConstants.Observer Observer { get; set; }

        public QUARORIODeviceConstants.WhiteBase WhiteBase { get; set; }

        public MeasurementConstants.DensityStandard DensityStandard { get; set; }

        public QUARORIODeviceConstants.DensityFilterMode DensityFilterMode { get; set; }

        public QUARORIODeviceConstants.EyeOneLabTransformationMode LabMode { get; set; }

        public QUARORIODeviceConstants.EyeOneLchTransformationMode LchMode { get; set; }

        public QUARORIODeviceConstants.EyeOneXyzTransformationMode XyzMode { get; set; }

        public MeasurementConstants.DeviceFilter DeviceSoftwareFilter { get; set; }

        public QUARORIODeviceConstants.MeasurementMode DeviceMeasurementMode { get; set; }

        public QUARORIODeviceConstants.RecognitionEnabled PatchRecognitionEnabled { get; set; }

        public QUARORIODeviceConstants.PatchIntensity PatchIntensity { get; set; }

        public bool BeepEnabled { get; set; }

        /// <summary>
        /// Patches measured since the last calibration.
        /// </summary>
        public int MeasurementCounter { get; set; }

        /// <summary>
        /// Patches allowed between two calibrations; 0 means no limit.
        /// </summary>
        protected uint Limit { get; set; }

        protected string DeviceSerialNumber { get; set; }

        protected string DevicePhysicalFilter { get; set; }

        #endregion

        #region Measurement state

        protected IUserInterface UserInterface { get; set; }

        protected IChartPage ChartPage { get; set; }

        /// <summary>
        /// The patch indexes of ChartPage, a collection per strip (patches with the same Y).
        /// </summary>
        protected Collection<Collection<int>> StripPatchIndexes { get; private set; }

        /// <summary>
        /// The patch CreateMeasureColor gives its colour to.
        /// </summary>
        protected IChartPatch PatchBuffer { get; set; }

        /// <summary>
        /// The values read for PatchBuffer, in DeviceColorSpace.
        /// </summary>
        protected Collection<double> ChannelsValuesBuffer { get; private set; }

        /// <summary>
        /// Measure patches that are already measured again.
        /// </summary>
        protected bool IgnoreMeasuredFlag { get; set; }

        protected bool LastActionSuccessful { get; set; }

        protected bool MeasurementRunning
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _measurementRunning; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _measurementRunning = value; }
        }

        protected bool MeasurementCanceled
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _measurementCanceled; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _measurementCanceled = value; }
        }

        protected ErrorType CurrentErrorType { get; private set; }

        protected string CurrentErrorMessage { get; private set; }

        protected QUARORIODeviceConstants.I1_ResultType CurrentErrorCode { get; private set; }

        protected int CurrentErrorMaxRetries { get; private set; }

        private QUARORIOBaseDllWrapperEyeOne _deviceDllWrapper;

        protected QUARORIOBaseDllWrapperEyeOne DeviceDllWrapper
        {
            get
            {
                if (_deviceDllWrapper == null)
                {
                    _deviceDllWrapper = CreateDeviceDllWrapper();
                }
                return _deviceDllWrapper;
            }
        }

        /// <summary>
        /// Keys "380" … "730" (10 nm steps), one per spectral channel of the Eye-One.
        /// </summary>
        protected ReadOnlyCollection<string> SpectrumChannelKeys
        {
            get
            {
                if (_spectrumChannelKeys == null)
                {
                    _spectrumChannelKeys = new Collection<string>();
                    for (int i = 0; i < 36; ++i)
                    {
                        _spectrumChannelKeys.Add(Convert.ToString(380 + i * 10, NumberFormatInfo.InvariantInfo));
                    }
                }
                return new ReadOnlyCollection<string>(_spectrumChannelKeys);
            }
        }

        #endregion

        #region QUARORIOBaseMeasureDevice

        public override bool CanSingleMeasure
        {
            get { return false; }
        }

        public override bool CanManuallyCalibrate
        {
            get { return true; }
        }

        /// <summary>
        /// Every page must be measurable (IsPageValid).
        /// </summary>
        public override bool IsChartValid(IChart chart)
        {
            if (chart == null || chart.Pages == null || chart.Pages.Count == 0)
            {
                return false;
            }
            bool result = true;
            foreach (IChartPage page in chart.Pages)
            {
                if (!IsPageValid(page))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts the measuring thread for the page; waits first for a running measurement to end.
        /// </summary>
        public override void Measure(IChartPage page, IUserInterface userInterface)
        {
            while (MeasurementRunning)
            {
                Thread.Sleep(750);
            }

            ChartPage = page;
            ChartPage.Illumination = Illumination;
            ChartPage.Observer = Observer;
            UserInterface = userInterface;
            IgnoreMeasuredFlag = false;
            LastActionSuccessful = true;
            SetStripPatchIndexes();

            _measureThread = new Thread(MeasurePatches)
            {
                Name = "Eye-One measure thread",
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                IsBackground = true
            };
            _measureThread.Start();
        }

        /// <summary>
        /// Single patches are not measured by these devices (CanSingleMeasure is false).
        /// </summary>
        public override void Measure(List<IChartPatch> patches, IUserInterface userInterface)
        {
            throw new NotSupportedException(Name);
        }

        public override void Calibrate(IUserInterface userInterface)
        {
            UserInterface = userInterface;
            MeasurementCanceled = false;
            if (IsConnected())
            {
                _calibrationDone = Calibrate();
            }
        }

        /// <summary>
        /// Stops the measuring thread (waiting for it while the UI keeps running) and tells the
        /// user interface.
        /// </summary>
        public override void Cancel()
        {
            MeasurementCanceled = true;
            while (MeasurementRunning)
            {
                Application.DoEvents();
                Thread.Sleep(200);
            }
            if (UserInterface != null)
            {
                UserInterface.MeasurementCanceled();
            }
            MeasurementCanceled = false;
        }

        public override void Reset()
        {
            RestartSdk();
        }

        /// <summary>
        /// Gives PatchBuffer the colour of ChannelsValuesBuffer (in DeviceColorSpace) and marks it
        /// measured; counts the measurement.
        /// </summary>
        protected override void CreateMeasureColor()
        {
            IColor measureColor;
            switch (DeviceColorSpace)
            {
                case MeasurementConstants.ColorSpace.CIEXYZ:
                    measureColor = new BraraNexXYZ(ChannelsValuesBuffer[0], ChannelsValuesBuffer[1], ChannelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIExyY:
                    measureColor = new BraraNexxyY(ChannelsValuesBuffer[0], ChannelsValuesBuffer[1], ChannelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIELCh:
                    measureColor = new BraraNexLch(ChannelsValuesBuffer[0], ChannelsValuesBuffer[1], ChannelsValuesBuffer[2]);
                    break;
                default:
                    measureColor = new BraraNexLab(ChannelsValuesBuffer[0], ChannelsValuesBuffer[1], ChannelsValuesBuffer[2]);
                    break;
            }

            PatchBuffer.AddColor(measureColor);
            // set to false first, so the change is reported also for a patch measured again
            PatchBuffer.Measured = false;
            PatchBuffer.Measured = true;
            MeasurementCounter++;
        }

        #endregion

        #region Strips and patches

        private void SetStripPatchIndexes()
        {
            StripPatchIndexes = new Collection<Collection<int>>();
            if (ChartPage == null || ChartPage.Patches == null)
            {
                return;
            }
            double lastY = double.NaN;
            for (int index = 0; index < ChartPage.Patches.Count; index++)
            {
                if (ChartPage.Patches[index].Y != lastY)
                {
                    StripPatchIndexes.Add(new Collection<int>());
                }
                StripPatchIndexes[StripPatchIndexes.Count - 1].Add(index);
                lastY = ChartPage.Patches[index].Y;
            }
        }

        /// <summary>
        /// The patch indexes of a strip; null for an index outside the page.
        /// </summary>
        protected Collection<int> GetPatchIndexesForStrip(int stripIndex)
        {
            if (StripPatchIndexes != null && stripIndex >= 0 && stripIndex < StripPatchIndexes.Count)
            {
                return StripPatchIndexes[stripIndex];
            }
            return null;
        }

        protected int NotMeasuredPatchCount(Collection<int> patchIndexes)
        {
            int counter = 0;
            if (patchIndexes != null)
            {
                foreach (int patchIndex in patchIndexes)
                {
                    if (!ChartPage.Patches[patchIndex].Measured)
                    {
                        counter++;
                    }
                }
            }
            return counter;
        }

        /// <summary>
        /// True when every patch of the page is measured.
        /// </summary>
        protected static bool IsPageMeasured(IChartPage page)
        {
            foreach (IChartPatch patch in page.Patches)
            {
                if (!patch.Measured)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the patches about to be measured.
        /// </summary>
        protected void MarkMeasurementPatches(Collection<int> patchIndexes)
        {
            UserInterface.SetMeasuringPatch(PatchesToMark(patchIndexes));
        }

        /// <summary>
        /// Shows the patches whose measurement failed.
        /// </summary>
        protected void MarkErrorPatches(Collection<int> patchIndexes)
        {
            UserInterface.SetErrorPatch(PatchesToMark(patchIndexes));
        }

        private List<IChartPatch> PatchesToMark(Collection<int> patchIndexes)
        {
            List<IChartPatch> patches = new List<IChartPatch>();
            foreach (int patchIndex in patchIndexes)
            {
                if (IgnoreMeasuredFlag || !ChartPage.Patches[patchIndex].Measured)
                {
                    patches.Add(ChartPage.Patches[patchIndex]);
                }
            }
            return patches;
        }

        /// <summary>
        /// Waits until the device button is pressed; false when the measurement is canceled
        /// meanwhile.
        /// </summary>
        protected bool WaitForDeviceButton()
        {
            while (DeviceDllWrapper.KeyPressed() != QUARORIODeviceConstants.I1_ButtonStatusType.ButtonIsPressed)
            {
                if (MeasurementCanceled)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        #endregion

        #region Calibration

        protected bool MeasurementLimitReached()
        {
            return Limit > 0 && MeasurementCounter >= Limit;
        }

        /// <summary>
        /// The device asked for a calibration (last error) or the measurement limit is reached.
        /// </summary>
        protected bool DeviceNotCalibrated()
        {
            return CurrentErrorCode == QUARORIODeviceConstants.I1_ResultType.eDeviceNotCalibrated || MeasurementLimitReached();
        }

        /// <summary>
        /// Calibrates when the device was not calibrated in this session or needs it again.
        /// </summary>
        protected bool CheckAndCalibrate()
        {
            if (!_calibrationDone || DeviceNotCalibrated())
            {
                _calibrationDone = Calibrate();
                return _calibrationDone;
            }
            return true;
        }

        /// <summary>
        /// Resets the SDK; the device must be calibrated again afterwards.
        /// </summary>
        protected bool RestartSdk()
        {
            _calibrationDone = false;
            return DeviceDllWrapper.ResetSdk() == QUARORIODeviceConstants.I1_ResultType.eNoError;
        }

        #endregion

        #region Errors and messages

        /// <summary>
        /// True when every action succeeded; else the first failure becomes the current error.
        /// </summary>
        protected bool CheckActionsResults(params QUARORIODeviceConstants.I1_ResultType[] results)
        {
            foreach (QUARORIODeviceConstants.I1_ResultType result in results)
            {
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    WrapCurrentError(result, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                        QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps the error, how it is shown, the answers offered and how often it may be retried.
        /// </summary>
        protected void WrapCurrentError(QUARORIODeviceConstants.I1_ResultType errorCode, ErrorType errorType, string message, int retries,
            params QUARORIODeviceConstants.MessageBoxAnswer[] answers)
        {
            LastActionSuccessful = false;
            CurrentErrorCode = errorCode;
            CurrentErrorType = errorType;
            CurrentErrorMessage = message;
            CurrentErrorMaxRetries = retries;
            _currentErrorMessageBoxAnswers.Clear();
            _currentErrorMessageBoxAnswers.AddRange(answers);
        }

        protected QUARORIODeviceConstants.MessageBoxAnswer[] CurrentAnswersToArray()
        {
            return _currentErrorMessageBoxAnswers.ToArray();
        }

        /// <summary>
        /// Asks the user; the answer is the button pressed.
        /// </summary>
        protected QUARORIODeviceConstants.MessageBoxAnswer RespondToMessage(string message, string pictureLocation,
            params QUARORIODeviceConstants.MessageBoxAnswer[] answers)
        {
            List<Pair> buttons = new List<Pair>();
            foreach (QUARORIODeviceConstants.MessageBoxAnswer answer in answers)
            {
                string buttonText;
                switch (answer)
                {
                    case QUARORIODeviceConstants.MessageBoxAnswer.Cancel:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextCancel;
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.Retry:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextRetry;
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextResetAndRetry;
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.Yes:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextYes;
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.No:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextNo;
                        break;
                    default:
                        buttonText = QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextOK;
                        break;
                }
                buttons.Add(new Pair((int)answer, buttonText));
            }
            return (QUARORIODeviceConstants.MessageBoxAnswer)UserInterface.ShowMessage(message, pictureLocation, buttons);
        }

        #endregion

        #region Device information

        protected static string GetDeviceInfoString(string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                return info;
            }
            return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
        }

        /// <summary>
        /// -1 means the device did not report the value.
        /// </summary>
        protected static string GetDeviceInfoString(int info)
        {
            if (info != -1)
            {
                return Convert.ToString(info, NumberFormatInfo.InvariantInfo);
            }
            return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
        }

        /// <summary>
        /// The physical filter as the device reports it: "1" UV cut, "0" none.
        /// </summary>
        protected string RetrieveDevicePhysicalFilterInfoString()
        {
            switch (DevicePhysicalFilter)
            {
                case "1":
                    return QUARORIODeviceResource.MeasureControl_DeviceInfo_PhysicalFilter_UVCut;
                case "0":
                    return QUARORIODeviceResource.MeasureControl_DeviceInfo_PhysicalFilter_None;
                default:
                    return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
            }
        }

        #endregion
    }
}
