/*
 * Drives a Konica Minolta FD-7/FD-5 colour measurement device through a wrapper object to fill
 * chart patches with measured colours. A call to Measure records the page or patch list and the
 * mode, then starts a background thread running MeasurePatches. That thread connects, calibrates
 * and applies the settings, then measures one strip or patch per step. Each step waits for the
 * device button, reads the samples, picks the patch order that best matches the reference colours,
 * and stores the values through CreateMeasureColor. Any failure is recorded by WrapCurrentError
 * and later resolved by CheckErrorAndContinue, which prompts the user, resets or retries.
 * MeasurementRunning and MeasurementCanceled are shared between the caller thread and the measure
 * thread, and Cancel waits on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Tools.Attributes;
using Pair = System.Web.UI.Pair;

namespace QUARORIO.Shared.Measurement.Devices.KonicaMinolta
{
    /// <summary>
    /// A device wrapper for Konica Minolta FD7 and FD5 measurement devices.
    /// </summary>
    [Log("MeasurementDevice")]
    public class KonicaMinoltaFD75MeasurementDevice : QUARORIOBaseMeasureDevice
    {
        #region Enums

        /// <summary>
        /// Chooses how CheckErrorAndContinue handles the recorded error. StatusMessage only shows
        /// the text on the status line and continues. Every other value, SilentRetry included, goes
        /// through the prompt-and-retry loop, because only StatusMessage takes the other branch.
        /// </summary>
        public enum ErrorType
        {
            PromptMessage,
            StatusMessage,
            SilentRetry
        }

        #endregion

        #region Fields

        private IChartPage _chartPage;
        /// <summary>
        /// When true, patches already marked Measured are still highlighted and overwritten. The
        /// patch-list Measure sets it to true and the page Measure sets it to false.
        /// </summary>
        private bool _ignoreMeasuredFlag;
        /// <summary>
        /// Cleared by WrapCurrentError and set again after a successful step or calibration. When
        /// it is false and the recorded answers include ResetAndRetry, CheckAndCalibrate calibrates
        /// again before measuring.
        /// </summary>
        private bool _lastActionSuccessful;
        private Thread _measureThread;
        /// <summary>
        /// Patch indexes of the page grouped into strips by SetStripPatchIndexes. Each inner
        /// collection holds the indexes of consecutive patches that share a Y value.
        /// </summary>
        private Collection<Collection<int>> _stripPatchIndexes;
        private MeasurementConstants.ColorSpace _resultType;
        private List<string> _deviceInformation;
        private KonicaMinoltaFD75DllWrapper _konicaMinoltaFD75DllWrapper;
        private MeasurementConstants.Illumination _illumination;
        private MeasurementConstants.Observer _observer;
        /// <summary>
        /// Both flags are volatile and are also read through synchronized properties, because the
        /// measure thread and the thread calling Cancel or Measure both use them.
        /// </summary>
        private volatile bool _measurementRunning;
        private volatile bool _measurementCanceled;
        private bool _firstCalibrationDone;
        /// <summary>
        /// These fields describe the last error recorded by WrapCurrentError: its message, the
        /// buttons to offer, the device code, the maximum number of prompts and how to handle it.
        /// CheckErrorAndContinue, Calibrate and CheckAndCalibrate read them later.
        /// </summary>
        private string _currentErrorMessage;
        private IUserInterface _userInterface;
        private List<QUARORIODeviceConstants.MessageBoxAnswer> _currentErrorMessageBoxAnswers;
        private QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes _currentErrorCode;
        private int _currentErrorMaxRetries;
        private ErrorType _currentErrorType;
        private QUARORIODeviceConstants.MeasurementMode _deviceMeasurementMode;
        /// <summary>
        /// _limit is the number of measurements allowed before CheckCalibrationLimit recalibrates,
        /// and _measurementCounter counts DoMeasurement calls. A _limit of 0, as set by InitData,
        /// disables the limit.
        /// </summary>
        private uint _limit;
        private int _measurementCounter;
        /// <summary>
        /// When set, the next pass of CheckErrorAndContinue skips the dialog, acts as if
        /// ResetAndRetry was chosen, and clears the flag.
        /// </summary>
        protected bool _manualReset;
        /// <summary>
        /// Working buffers passed from MeasurePatchList to CreateMeasureColor: the patch being
        /// filled and the channel values of its sample. They are rewritten for every patch.
        /// </summary>
        private IChartPatch _patchBuffer;
        private Collection<double> _channelsValuesBuffer;
        private Collection<string> _spectrumChannelKeys;
        private QUARORIOPropertyItemCollection _illuminationValues;

        #endregion

        #region Readonly properties

        /// <summary>
        /// Builds the keys "0" through "35" on first use, one for each of the 36 spectral channels.
        /// It returns a new read-only wrapper each time, so callers cannot change the cached list.
        /// GetLabColor uses these keys only to compare spectra, while CreateMeasureColor stores
        /// spectra under keys 380 to 730.
        /// </summary>
        protected ReadOnlyCollection<string> SpectrumChannelKeys {
            get {
                if (_spectrumChannelKeys == null) {
                    _spectrumChannelKeys = new Collection<string>();
                    for (int i = 0; i < 36; ++i) {
                        _spectrumChannelKeys.Add(Convert.ToString(i, NumberFormatInfo.InvariantInfo));
                    }
                }

                return new ReadOnlyCollection<string>(_spectrumChannelKeys);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// SourceName points the property grid at RetrieveIlluminationValues, which limits the
        /// offered choices to D50 and D65. The chosen value is passed to the device by SetOptions
        /// and copied onto the page by Measure.
        /// </summary>
        [QUARORIODisplay("Illumination", "Colorimetric Settings", "Sets the light type.", SourceName = "RetrieveIlluminationValues", ResourceType = (typeof(QUARORIODeviceResource)), DisplayNameSearchValue = "Illumination", CategoryNameSearchValue = "TristimulusResultOptions", DisplayDescriptionSearchValue = "SetsLightType")]
        [QUARORIOEnumGroup("Tristimulus")]
        public MeasurementConstants.Illumination Illumination {
            get { return _illumination; }
            set { _illumination = value; }
        }

        [QUARORIOEnumGroup("Tristimulus")]
        [QUARORIODisplay("Angle", "Colorimetric Settings", "Sets measurement angle.", ResourceType = typeof(QUARORIODeviceResource), DisplayNameSearchValue = "Angle", CategoryNameSearchValue = "TristimulusResultOptions", DisplayDescriptionSearchValue = "DescriptionAngle")]
        public MeasurementConstants.Observer Observer {
            get { return _observer; }
            set { _observer = value; }
        }

        /// <summary>
        /// Returns a new 1x1 bitmap on every read, so the device has no picture to show.
        /// </summary>
        public override Bitmap DevicePicture {
            get { return new Bitmap(1, 1); }
        }

        public override List<String> DeviceInformation {
            get { return _deviceInformation; }
        }

        public override UserControl MaintenanceControl {
            get { return null; }
        }

        /// <summary>
        /// Builds the property page for this device. The attribute groups shown depend on whether
        /// the colour transformation standard is read-only and on the result colour space.
        /// SetDeviceMeasureControlInfo is called first and has an empty body.
        /// </summary>
        public override object PropertyObject {
            get {
                SetDeviceMeasureControlInfo();

                var objects = new object[] { this };

                var colorTransformationStandardReadWriteAttributesList = new ArrayList();
                var colorTransformationStandardReadOnlyAttributesList = new ArrayList();

                colorTransformationStandardReadWriteAttributesList.Add("Measurement");
                colorTransformationStandardReadOnlyAttributesList.Add("MeasurementReadOnly");
                colorTransformationStandardReadOnlyAttributesList.Add("Filter");

                // The result-type groups below are added only to the list chosen here. For
                // example, with a writable standard and CIELab, the read-write list becomes
                // Measurement, Tristimulus, Lab, while the read-only list stays
                // MeasurementReadOnly, Filter.
                var attributesList = IsColorTransformationStandardReadOnly ? colorTransformationStandardReadOnlyAttributesList : colorTransformationStandardReadWriteAttributesList;

                switch (_resultType) {
                    case MeasurementConstants.ColorSpace.CIELab:
                        attributesList.Add("Tristimulus");
                        attributesList.Add("Lab");
                        break;

                    case MeasurementConstants.ColorSpace.CIELCh:
                        attributesList.Add("Tristimulus");
                        attributesList.Add("Lch");
                        break;

                    case MeasurementConstants.ColorSpace.CIELuv:
                        attributesList.Add("Tristimulus");
                        break;

                    case MeasurementConstants.ColorSpace.CIEXYZ:
                        attributesList.Add("Tristimulus");
                        attributesList.Add("XYZ");
                        break;

                    case MeasurementConstants.ColorSpace.CIExyY:
                        attributesList.Add("Tristimulus");
                        break;


                    case MeasurementConstants.ColorSpace.Density:
                        break;
                    case MeasurementConstants.ColorSpace.Spectrum:
                        break;
                }

                // Both lists are always passed: the read-write list as the editable attribute
                // names and the read-only list as the read-only names, whichever of them received
                // the colour-space groups.
                var attributeNames = (string[])colorTransformationStandardReadWriteAttributesList.ToArray(typeof(string));
                var readOnlyAttributeNames = (string[])colorTransformationStandardReadOnlyAttributesList.ToArray(typeof(string));

                var propertyPage = new QUARORIOPropertyPage(objects, (Type)null, (string[])null, false, attributeNames, readOnlyAttributeNames);

                return propertyPage;
            }
        }

        public override bool CanSingleMeasure {
            get { return true; }
        }

        public override bool CanManuallyCalibrate {
            get { return true; }
        }

        public override bool CanReCalibrateDuringMeasurement {
            get { return true; }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized on these instance accessors makes each get and set lock
        /// on this object. This pairs with the volatile field, so Cancel and Measure on other
        /// threads see changes made by the measure thread.
        /// </summary>
        protected bool MeasurementRunning {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _measurementRunning; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _measurementRunning = value; }
        }

        protected virtual bool MeasurementCanceled {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _measurementCanceled; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _measurementCanceled = value; }
        }

        #endregion

        #region Property list functions

        /// <summary>
        /// Supplies the illumination choices for the property grid through the SourceName link on
        /// Illumination. The collection is built once with D50 and D65 and then reused; the target
        /// and property arguments are not read.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveIlluminationValues(object target, PropertyInfo property)
        {
            if (_illuminationValues == null)
            {
                _illuminationValues = new QUARORIOPropertyItemCollection();
                _illuminationValues.Add(MeasurementConstants.Illumination.D50.ToString(), MeasurementConstants.Illumination.D50);
                _illuminationValues.Add(MeasurementConstants.Illumination.D65.ToString(), MeasurementConstants.Illumination.D65);
            }

            return _illuminationValues;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Density is rejected here because the device settings and CreateMeasureColor have no
        /// density path. Any other colour space becomes the result type for settings, sample
        /// reading and stored colours.
        /// </summary>
        public KonicaMinoltaFD75MeasurementDevice(MeasurementConstants.ColorSpace colorSpace)
        {
            if (colorSpace == MeasurementConstants.ColorSpace.Density) {
                throw new ArgumentException("Density color space not valid.");
            }

            _resultType = colorSpace;
            InitData();
        }

        #endregion

        #region Data intializers

        /// <summary>
        /// Creates the device wrapper and resets the counters. With _limit at 0, recalibration by
        /// count stays off, and the mode defaults to strip scanning until a Measure call sets it.
        /// </summary>
        private void InitData()
        {
            _konicaMinoltaFD75DllWrapper = new KonicaMinoltaFD75DllWrapper();

            _deviceInformation = new List<string>();
            _limit = 0;
            _measurementCounter = 0;
            _channelsValuesBuffer = new Collection<double>();
            _deviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.ScanningReflectance;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pushes illumination, observer, result colour space and scan measurement to the device.
        /// All five calls are made even if an earlier one fails. CheckActionsResults then records
        /// only the first failing code, and a pending cancel turns the result into false after
        /// clearing the status line.
        /// </summary>
        private bool SetOptions()
        {
            var returnValue = true;

            _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusSettingProperties, false);
            var error1 = _konicaMinoltaFD75DllWrapper.SetCalculateIllumination(Illumination);
            var error2 = _konicaMinoltaFD75DllWrapper.SetMeasurementIllumination(Illumination);
            var error3 = _konicaMinoltaFD75DllWrapper.SetObserver(Observer);
            var error4 = _konicaMinoltaFD75DllWrapper.SetColorSpaceMeasurement(_resultType);
            var error5 = _konicaMinoltaFD75DllWrapper.SetScanMeasurement();

            returnValue = CheckActionsResults(error1, error2, error3, error4, error5);

            if (_measurementCanceled) {
                _userInterface.SetStatusMessage(string.Empty, false);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// -1 means the value is not available, so the localized not-available text is returned;
        /// any other number is formatted with invariant culture.
        /// </summary>
        protected static string GetDeviceInfoString(int info)
        {
            if (info != -1) {
                return Convert.ToString(info, NumberFormatInfo.InvariantInfo);
            }

            return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
        }

        protected static string GetDeviceInfoString(string info)
        {
            if (!string.IsNullOrEmpty(info)) {
                return info;
            }

            return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
        }

        private void SetDeviceMeasureControlInfo()
        {
        }

        #endregion

        #region Override definitions

        /// <summary>
        /// A chart is valid only if it has at least one page and every page passes IsPageValid. The
        /// loop does not stop at the first invalid page, but the result is the same.
        /// </summary>
        public override bool IsChartValid(IChart chart)
        {
            bool result = true;

            if (chart == null || chart.Pages == null || chart.Pages.Count <= 0) {
                result = false;
            }
            else {
                foreach (var item in chart.Pages) {
                    if (!IsPageValid(item)) {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A page needs patches, and its template must give a patch size of at least 6 in both X
        /// and Y. For example, a 6 by 5 template fails. Only scanning mode checks this, from
        /// MeasurePatches.
        /// </summary>
        protected bool IsPageValid(IChartPage page)
        {
            var result = true;

            if (page == null || page.Patches == null || page.Patches.Count == 0) {
                result = false;
            } else {
                var quarorioTemplateWraper = new QUARORIOTemplateWraper();
                quarorioTemplateWraper.ChartPageProperties = page.TemplateProperties;

                if( quarorioTemplateWraper.PatchSizeX < 6
                    || quarorioTemplateWraper.PatchSizeY < 6)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts a strip scan of a whole page on a background thread and returns at once.
        /// Progress, errors and completion are reported through the user interface object.
        /// </summary>
        public override void Measure(IChartPage page, IUserInterface userInterface)
        {
            // Polls every 750 ms until a previous measure thread has cleared MeasurementRunning,
            // so two threads do not share the fields below. The patch-list overload does not wait.
            while (MeasurementRunning) {
                Thread.Sleep(750);
            }

            _chartPage = page;
            _chartPage.Illumination = Illumination;
            _chartPage.Observer = Observer;

            // Must run after _chartPage is set, because the strip grouping reads its patches;
            // MeasurePatches later walks these strips.
            SetStripPatchIndexes();

            _userInterface = userInterface;
            _ignoreMeasuredFlag = false;
            _lastActionSuccessful = true;

            _deviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.ScanningReflectance;

            // The thread copies the caller's culture settings so that resource strings and number
            // formats match the caller. IsBackground lets the process exit while a measurement is
            // still waiting for the button.
            _measureThread = new Thread(MeasurePatches) {
                Name = "Konica Minolta FD 7 or 5 measure thread",
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                IsBackground = true
            };

            _measureThread.Start();
        }

        /// <summary>
        /// Measures a free list of patches one at a time on a background thread. The patches are
        /// wrapped in a new CMYK page; strip indexes are not rebuilt because single mode does not
        /// use them.
        /// </summary>
        public override void Measure(List<IChartPatch> patches, IUserInterface userInterface)
        {
            _chartPage = new QUARORIOChartPageCMYK();
            _chartPage.Patches = patches;
            _chartPage.Illumination = Illumination;
            _chartPage.Observer = Observer;

            _userInterface = userInterface;
            _deviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.SingleReflectance;
            // Every listed patch is measured and overwritten, even if it is already marked
            // Measured.
            _ignoreMeasuredFlag = true;
            _lastActionSuccessful = true;

            _measureThread = new Thread(MeasurePatches) {
                Name = "Konica Minolta FD 7 or 5 measure thread",
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                IsBackground = true
            };

            _measureThread.Start();
        }

        #endregion

        #region Overridable methods

        /// <summary>
        /// True only when a limit is set and reached. For example, with _limit 5 the fifth
        /// DoMeasurement makes it true, and with _limit 0 it is never true.
        /// </summary>
        protected bool MeasurementLimitReached()
        {
            return _limit > 0 && _measurementCounter >= _limit;
        }

        /// <summary>
        /// Returns null when no strips are built or the index is beyond the last strip.
        /// NotMeasuredPatchCount then counts 0, so MeasurePatches skips that index.
        /// </summary>
        protected Collection<int> GetPatchIndexesForStrip(int stripIndex)
        {
            Collection<int> result = null;

            if (_stripPatchIndexes != null && _stripPatchIndexes.Count > stripIndex) {
                result = _stripPatchIndexes[stripIndex];
            }

            return result;
        }

        /// <summary>
        /// Counts the patches in the given index list that are not yet Measured; a null list counts
        /// 0. MeasurePatches uses this to skip strips that are already complete.
        /// </summary>
        protected int NotMeasuredPatchCount(Collection<int> patchIndexes)
        {
            int counter = 0;

            if (patchIndexes != null) {
                foreach (var patchIndex in patchIndexes) {
                    if (!_chartPage.Patches[patchIndex].Measured) {
                        counter++;
                    }
                }
            }

            return counter;
        }

        /// <summary>
        /// Shows a 1-based step number in the status line (counter 0 shows 1), clears the previous
        /// highlights and highlights the patches about to be measured.
        /// </summary>
        private void SetCurrentMeasurementStep(Collection<int> patchIndexes, int counter)
        {
            var statusMessage = string.Empty;
            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                statusMessage = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusStripMeasurementStart,
                    Convert.ToString(counter + 1, NumberFormatInfo.InvariantInfo));
            }
            else {
                statusMessage = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusPatchMeasurementStart,
                    Convert.ToString(counter + 1, NumberFormatInfo.InvariantInfo));
            }

            _userInterface.SetStatusMessage(statusMessage, false);

            _userInterface.ResetMeasuringPatch();
            _userInterface.ResetErrorPatch();

            MarkMeasurementPatches(patchIndexes);
        }

        /// <summary>
        /// Highlights only the patches that will be written: unmeasured ones, or all of them when
        /// _ignoreMeasuredFlag is set. MarkErrorPatches uses the same filter.
        /// </summary>
        protected void MarkMeasurementPatches(Collection<int> patchIndexes)
        {
            var measurementPatchList = new List<IChartPatch>();

            foreach (var patchIndex in patchIndexes) {
                if (_ignoreMeasuredFlag || !_chartPage.Patches[patchIndex].Measured) {
                    measurementPatchList.Add(_chartPage.Patches[patchIndex]);
                }
            }

            _userInterface.SetMeasuringPatch(measurementPatchList);
        }

        /// <summary>
        /// Blocks the measure thread until the device reports its measurement button pressed. It
        /// returns false on cancel or on a device error; only the error case records an error for
        /// CheckErrorAndContinue.
        /// </summary>
        protected bool WaitForDeviceButton()
        {
            bool actionSuccessful = true;

            var status = QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR;
            var buttonStates = new QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus[]
            {
                QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus.KEY_STATE_OFF,
                QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus.KEY_STATE_OFF
            };

            // The device is polled every 200 ms. Only the first element of the two-entry state
            // array decides that the button is pressed, and any non-success status ends the loop.
            while (status == QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR && buttonStates[0] != QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus.KEY_STATE_ON)
            {
                if (MeasurementCanceled) {
                    actionSuccessful = false;
                    break;
                }

                Thread.Sleep(200);
                status = _konicaMinoltaFD75DllWrapper.GetButtonStatus(buttonStates);
            }

            // A cancel exits the loop with actionSuccessful already false, so no error is recorded
            // here for it; only a device status failure is recorded, as a prompt with Reset and
            // Retry or Cancel.
            if (actionSuccessful && status != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                actionSuccessful = false;
                WrapCurrentError(status, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10, QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry,
                    QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
            }

            return actionSuccessful;
        }

        /// <summary>
        /// Returns the device's sample count only when it is positive and equals the expected
        /// count. Otherwise it returns int.MinValue, which MeasurePatchList treats as no data.
        /// </summary>
        protected int GetNumberOfSamplesAndCheckValue(int expectedNumberOfSamples)
        {
            var result = int.MinValue;

            var numberOfSamples = _konicaMinoltaFD75DllWrapper.GetNumSamples();

            if (numberOfSamples > 0 && numberOfSamples == expectedNumberOfSamples) {
                result = numberOfSamples;
            }
            else if (numberOfSamples == -1) {
                // -1 from the device is recorded as a prompt error with a zero code and the Reset
                // and Retry or Cancel buttons.
                WrapCurrentError(0, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorGettingNumberOfSamples, 10
                    , QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel
                    );
            }
            else {
                // A count that differs from the expected one, such as 5 samples when 6 were
                // expected, is recorded as a status-line error. CheckErrorAndContinue then only
                // shows the text and returns true, so the same strip is measured again.
                WrapCurrentError(QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR, ErrorType.StatusMessage, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorGettingNumberOfSamples, 10
                    );
            }

            return result;
        }

        /// <summary>
        /// Reads each sample from the device into one collection of channel values: three per
        /// sample for colorimetric spaces and 36 for Spectrum. If any sample fails to read, the
        /// whole result is null.
        /// </summary>
        protected Collection<Collection<double>> GetMeasurementResults(long numberOfSamples)
        {
            var result = new Collection<Collection<double>>();

            if(_resultType != MeasurementConstants.ColorSpace.Spectrum)
            {
                var measurements = new float[3];

                for (int i = 0; i < numberOfSamples; i++)
                {
                    // The shared array is cleared before each call so a value not written by the
                    // device cannot carry over from the previous sample.
                    measurements[0] = 0f;
                    measurements[1] = 0f;
                    measurements[2] = 0f;

                    var measurementResult = _konicaMinoltaFD75DllWrapper.GetColor(i, ref measurements);

                    if (measurementResult != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                        return null;
                    }

                    var measuredColorChannels = new Collection<double> {
                    measurements[0],
                    measurements[1],
                    measurements[2]
                };

                    result.Add(measuredColorChannels);
                }
            }
            else
            {
                // In the spectrum path the array is cleared after its values are copied, so the
                // next GetSpectrum call also starts from zeros.
                var measurements = new float[36];

                for (int i = 0; i < numberOfSamples; i++)
                {
                    var measurementResult = _konicaMinoltaFD75DllWrapper.GetSpectrum(i, ref measurements, 36);

                    if (measurementResult != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                        return null;
                    }

                    var measuredColorChannels = new Collection<double>();
                    for (int j = 0; j < 36; ++j) {
                        measuredColorChannels.Add(measurements[j]);
                        measurements[j] = 0f;
                    }

                    result.Add(measuredColorChannels);
                }
            }

            return result;
        }

        /// <summary>
        /// Compares the measured samples against the reference colours in both directions, because
        /// a strip can be scanned either way. It sums the Lab distances for the forward order and
        /// for the reversed order and returns true when reversed is smaller. For example, forward
        /// 12 and reversed 5 gives true and minError 5; a tie keeps the forward order.
        /// newColorsChannels must have as many entries as stripPatchIndexes.
        /// </summary>
        protected bool TakeReversedPatchOrder(Collection<int> stripPatchIndexes, Collection<Collection<double>> newColorsChannels, out double minError)
        {
            var result = false;
            minError = 0;

            double order1Error = 0;
            double order2Error = 0;

            //// calculate the distance for both patch orders
            for (int i = 0; i < stripPatchIndexes.Count; i++) {
                var refPatch = _chartPage.Patches[stripPatchIndexes[i]];
                var newColor1Channels = newColorsChannels[i];
                // Pairs the i-th reference patch with the i-th sample counted from the end. For 4
                // patches, i = 0 is paired with sample 3.
                var newColor2Channels = newColorsChannels[stripPatchIndexes.Count - i - 1]; //patch reversed order

                var refPatchLab = BraraNexConverter.GetLabColor(refPatch.PositionColor);
                var newColor1PatchLab = GetLabColor(newColor1Channels);
                var newColor2PatchLab = GetLabColor(newColor2Channels);

                var colorDistance1 = GetLabColorDistance(refPatchLab, newColor1PatchLab);
                var colorDistance2 = GetLabColorDistance(refPatchLab, newColor2PatchLab);

                order1Error += colorDistance1;
                order2Error += colorDistance2;
            }

            //set the measured values according to the patch order with less error
            minError = Math.Min(order1Error, order2Error);

            // minError holds the smaller of the two sums, so it matches whichever order is
            // returned.
            if (order1Error > order2Error) {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Performs one device measurement for a strip (scanning) or a single patch. It validates
        /// the sample count, picks the patch order, rejects scans that match the references too
        /// poorly and writes the accepted colours into the patches. The stripIndex argument is not
        /// read in the body.
        /// </summary>
        private bool MeasurePatchList(IList<IChartPatch> patchList, Collection<int> patchIndexes, int stripIndex)
        {
            var actionSuccessful = false;

            if (WaitForDeviceButton()) {
                var status = _konicaMinoltaFD75DllWrapper.DoMeasurement();

                if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                    Console.Beep();
                }

                // The counter goes up even when the measurement fails, so failed attempts also
                // count toward _limit.
                _measurementCounter++;

                if (status == QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                    int numberSamples = 0;

                    if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                        // Additional 2 samples for start and stop patches.
                        numberSamples = GetNumberOfSamplesAndCheckValue(patchIndexes.Count + 2);
                    }
                    else {
                        numberSamples = GetNumberOfSamplesAndCheckValue(patchIndexes.Count);
                    }

                    // int.MinValue means the count check failed and the error is already recorded,
                    // so nothing is stored and actionSuccessful stays false.
                    if (numberSamples != int.MinValue) {
                        var newColorsChannels = GetMeasurementResults(numberSamples);

                        //exclude start and stop colors
                        if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance && newColorsChannels != null) {
                            // Removes the extra start and stop samples. For example, a 4-patch
                            // strip returns 6 samples and keeps the middle 4, which line up with
                            // patchIndexes.
                            newColorsChannels.RemoveAt(0);
                            newColorsChannels.RemoveAt(newColorsChannels.Count - 1);
                        }

                        if (newColorsChannels != null) {
                            double minError = 0;
                            // The sample list is reversed to match the strip order when the
                            // reversed pairing had the smaller total Lab distance.
                            var patchesReversed = TakeReversedPatchOrder(patchIndexes, newColorsChannels, out minError);

                            if (patchesReversed) {
                                var reverseNewColorsChannels = new Collection<Collection<double>>();
                                for (int i = newColorsChannels.Count - 1; i >= 0; --i) {
                                    reverseNewColorsChannels.Add(newColorsChannels[i]);
                                }
                                newColorsChannels = reverseNewColorsChannels;
                            }

                            // The total is divided by numberSamples, which in scanning mode still
                            // includes the start and stop samples. For example, a total of 180
                            // over a 4-patch strip gives 180 / 6 = 30 and is accepted.
                            minError = minError / numberSamples;

                            // An average distance of 40 or more is treated as a failed scan. A
                            // device error is recorded, nothing is stored, and the patches are
                            // shown as errors.
                            if (minError >= 40) {
                                actionSuccessful = false;
                                status = QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_ERROR;
                                WrapMeasureError(status);
                            }
                            else {
                                var lastColorChannels = new Collection<double>();
                                actionSuccessful = true;
                                for (int i = 0; i < patchIndexes.Count; ++i) {
                                    // Each sample's channels are copied into the shared buffer,
                                    // and CreateMeasureColor reads that buffer together with
                                    // _patchBuffer to store the colour.
                                    _patchBuffer = patchList[patchIndexes[i]];

                                    _channelsValuesBuffer.Clear();
                                    lastColorChannels.Clear();

                                    foreach (var channelValue in newColorsChannels[i]) {
                                        var current = channelValue;
                                        _channelsValuesBuffer.Add(current);
                                    }

                                    // Already measured patches keep their colour unless
                                    // _ignoreMeasuredFlag is set, while the sample position still
                                    // advances so later patches line up.
                                    if (_ignoreMeasuredFlag || !_patchBuffer.Measured) {
                                        CreateMeasureColor();
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    actionSuccessful = false;
                    WrapMeasureError(status);
                }
            }

            // Runs for every outcome, including a cancel or failure while waiting for the button.
            _userInterface.ResetDeviceInformation();

            return actionSuccessful;
        }

        /// <summary>
        /// Ends one step and returns the next loop index. On success it shows the done message,
        /// clears error marks and returns counter + 1. On failure it marks the patches as errors
        /// and asks CheckErrorAndContinue. If that returns true, the same index is returned so the
        /// step repeats; if it returns false, int.MaxValue is returned, which ends the loop in
        /// MeasurePatches.
        /// </summary>
        private int SetNextMeasurementStep(Collection<int> patchIndexes, int currentCounter, bool patchesAreMeasured)
        {
            int result = currentCounter;
            string statusMessage = string.Empty;

            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                statusMessage = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusStripMeasurementDone1,
                    Convert.ToString(result + 1, NumberFormatInfo.InvariantInfo));
            }
            else {
                statusMessage = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusPatchMeasurementDone1,
                    Convert.ToString(result + 1, NumberFormatInfo.InvariantInfo));
            }

            if (patchesAreMeasured) {
                _userInterface.SetStatusMessage(statusMessage, false);

                // Only success advances to the next strip or patch.
                result++;

                _userInterface.ResetErrorPatch();
                _lastActionSuccessful = true;
            }
            else {
                //mark error patches
                _userInterface.ResetMeasuringPatch();

                MarkErrorPatches(patchIndexes);

                if (!CheckErrorAndContinue()) {
                    // int.MaxValue is larger than any bound, so the while loop in MeasurePatches
                    // exits after this.
                    result = int.MaxValue;
                    _userInterface.MeasurementCanceled();
                }
                else {
                    _userInterface.SetStatusMessage(string.Empty, false);
                    _userInterface.ResetErrorPatch();
                }
            }

            return result;
        }

        /// <summary>
        /// Body of the measure thread. It validates the chart in scanning mode, then connects,
        /// calibrates and sets options, and walks the strips or patches until all are done, the
        /// user cancels or an error is not resolved. If setup fails, a continued error makes it run
        /// itself again. An exception cancels the measurement, shows the message and reconnects the
        /// device, and the finally block always clears both flags.
        /// </summary>
        private void MeasurePatches()
        {
            try {
                LanguageUtil.SetThreadLanguage();

                // The cancel flag is cleared before MeasurementRunning is set, so a cancel from an
                // earlier run does not stop this one at once.
                MeasurementCanceled = false;
                MeasurementRunning = true;

                var charts = new QUARORIOChart();
                charts.Pages.Add(_chartPage);

                var chartDataValid = true;

                // Only the page overload runs the chart and patch size check; the patch-list
                // overload skips it.
                if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                    chartDataValid = IsChartValid(charts);
                }

                if (chartDataValid) {
                    if (IsConnected() && CheckAndCalibrate() && SetOptions()) {
                        int end = 0;

                        // With the ReflectanceScan mode the bound is the strip count, or 1 when no
                        // strips exist. In every other mode it is the page's patch count, and in
                        // scanning mode GetPatchIndexesForStrip returns null for indexes past the
                        // last strip, so those indexes are skipped.
                        if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ReflectanceScan) {
                            if (_stripPatchIndexes != null) {
                                end = _stripPatchIndexes.Count;
                            }
                            else {
                                end = 1;
                            }
                        }
                        else {
                            end = _chartPage.Patches.Count;
                        }

                        int i = 0;
                        // i advances only through a successful step or a skipped complete strip; a
                        // resolved error keeps i unchanged so the same step repeats.
                        while (i < end) {

                            // When the measurement limit is reached, recalibration happens here
                            // between steps; if it fails and the user does not continue, the loop
                            // ends.
                            if (!CheckCalibrationLimit()) {
                                break;
                            }

                            Collection<int> stripPatchIndexes = null;
                            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                                stripPatchIndexes = GetPatchIndexesForStrip(i);
                            }
                            else {
                                stripPatchIndexes = new Collection<int>();
                                stripPatchIndexes.Add(i);
                            }

                            // In single mode every patch is measured even if already Measured; in
                            // scanning mode a strip whose patches are all Measured is skipped.
                            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.SingleReflectance ||
                                NotMeasuredPatchCount(stripPatchIndexes) > 0) {

                                SetCurrentMeasurementStep(stripPatchIndexes, i);

                                // stripIndex is i for strips and 0 for single patches;
                                // MeasurePatchList does not read it.
                                var stripIndex = _deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance ? i : 0;
                                var patchesAreMeasured = MeasurePatchList(_chartPage.Patches, stripPatchIndexes, stripIndex);

                                if (MeasurementCanceled) {
                                    break;
                                }

                                // Checked before advancing so that a cancel during the button wait
                                // or the device call stops the loop without an error prompt.
                                i = SetNextMeasurementStep(stripPatchIndexes, i, patchesAreMeasured);
                            }
                            else {
                                i++;
                                _lastActionSuccessful = true;
                            }

                            //if all strips are measured but the page is not measured, start over to check the strips again
                            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance && i == end && !IsPageMeasured(_chartPage)) {
                                // A full pass that still leaves unmeasured patches starts again at
                                // strip 0, so complete strips are skipped and only incomplete ones
                                // are measured.
                                i = 0;
                            }

                        }
                        FinishMeasurement();
                    }
                    else if (!MeasurementCanceled) {
                        // After a failed connect, calibrate or set-options, continuing runs the
                        // whole thread body again on the same thread.
                        if (CheckErrorAndContinue()) {
                            MeasurePatches();
                        }
                        else {
                            _userInterface.MeasurementCanceled();
                        }
                    }
                    _userInterface.ResetMeasuringPatch();
                    _userInterface.ResetErrorPatch();
                }
                else {
                    // An invalid chart in scanning mode only shows an OK message; no device action
                    // is taken.
                    RespondToMessage(QUARORIODeviceResource.KonicaMinoltaFD75_MeasureControl_ChartPageNotValid, String.Empty, QUARORIODeviceConstants.MessageBoxAnswer.Ok);
                }
            }
            catch (Exception ex) {
                // Any exception ends the measurement as canceled, shows the exception message with
                // an OK button and then reconnects the device through Reset.
                MeasurementCanceled = true;
                _userInterface.MeasurementCanceled();
                _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusMeasurementFailed, false);

                var parameters = new List<Pair>();
                parameters.Add(new Pair(true, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextOK));

                _userInterface.ShowMessage(string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusMeasurementException, ex.Message),
                    null, parameters);

                Reset();
            }
            finally {
                // Runs on every exit, so a later Measure call waiting on MeasurementRunning can
                // proceed, and the next run starts uncanceled.
                MeasurementRunning = false;
                MeasurementCanceled = false;
            }
        }

        /// <summary>
        /// Reports success unless canceled, then always disconnects the device. In scanning mode
        /// the page is marked Measured only when every patch is measured, and the success text
        /// appears only then.
        /// </summary>
        private void FinishMeasurement()
        {
            string message = QUARORIODeviceResource.EyeOne_MeasureControl_StatusPatchesMeasuredOK;
            if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                message = QUARORIODeviceResource.EyeOne_MeasureControl_StatusPageMeasuredOK;
            }

            if (!MeasurementCanceled) {

                if (_deviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ScanningReflectance) {
                    ((IChartPageBase)_chartPage).Measured = IsPageMeasured(_chartPage);

                    if (((IChartPageBase)_chartPage).Measured) {
                        _userInterface.SetStatusMessage(message, false);
                    }
                }
                else {
                    _userInterface.SetStatusMessage(message, false);
                }

            }

            // The device is disconnected even after a cancel; the next run connects again in
            // IsConnected.
            _konicaMinoltaFD75DllWrapper.DisconnectDevice();
        }

        /// <summary>
        /// True only when the page has patches and every one of them is Measured; a null or empty
        /// page counts as not measured.
        /// </summary>
        protected static bool IsPageMeasured(IChartPage page)
        {
            bool result = true;

            if (page == null ||
                page.Patches == null ||
                page.Patches.Count <= 0) {
                result = false;
            }
            else {
                foreach (var patch in page.Patches) {
                    if (!patch.Measured) {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Groups patch indexes into strips by Y: a new strip starts whenever a patch's Y differs
        /// from the previous patch's Y. For example, Y values 10, 10, 20, 20, 10 give strips [0,1],
        /// [2,3] and [4]. Patches must therefore be ordered row by row for each row to become one
        /// strip.
        /// </summary>
        protected void SetStripPatchIndexes()
        {
            if (_chartPage != null && _chartPage.Patches != null) {
                _stripPatchIndexes = new Collection<Collection<int>>();

                var lastIndex = -1;
                double lastY = -1;

                for (int index = 0; index < _chartPage.Patches.Count; index++) {
                    // lastY starts at -1 so the first patch opens the first strip, with lastIndex
                    // moving from -1 to 0.
                    if (_chartPage.Patches[index].Y != lastY) {
                        lastIndex++;
                        var stripPatchIndexes = new Collection<int>();
                        _stripPatchIndexes.Add(stripPatchIndexes);
                    }

                    _stripPatchIndexes[lastIndex].Add(index);

                    lastY = _chartPage.Patches[index].Y;
                }
            }
        }

        /// <summary>
        /// Connects the device and records a Reset and Retry or Cancel prompt on failure. A pending
        /// cancel also returns false after clearing the status, even if the connection succeeded.
        /// </summary>
        private bool IsConnected()
        {
            _userInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection, false);

            var returnValue = true;

            var isDeviceConnected = _konicaMinoltaFD75DllWrapper.ConnectDevice();
            if (isDeviceConnected != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                returnValue = false;
                WrapCurrentError(isDeviceConnected, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10, QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
            }

            if (MeasurementCanceled) {
                _userInterface.SetStatusMessage(string.Empty, false);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts one sample's channels to Lab according to the result colour space, for
        /// comparison with reference colours in TakeReversedPatchOrder. CIELuv has no case here, so
        /// it returns a default-constructed Lab.
        /// </summary>
        protected BraraNexLab GetLabColor(Collection<double> channelValues)
        {
            var result = new BraraNexLab();

            switch (_resultType) {
                case MeasurementConstants.ColorSpace.CIELab:
                    result = new BraraNexLab(channelValues[0], channelValues[1], channelValues[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIELCh:
                    var lchColor = new BraraNexLch(channelValues[0], channelValues[1], channelValues[2]);
                    result = BraraNexConverter.ConvertLch2Lab(lchColor);
                    break;
                case MeasurementConstants.ColorSpace.CIEXYZ:
                    var xyzColor = new BraraNexXYZ(channelValues[0], channelValues[1], channelValues[2]);
                    result = BraraNexConverter.ConvertXyz2Lab(xyzColor);
                    break;
                case MeasurementConstants.ColorSpace.CIExyY:
                    var yxyColor = new BraraNexxyY(channelValues[0], channelValues[1], channelValues[2]);
                    var xyzColorForYxy = BraraNexConverter.ConvertxyY2Xyz(yxyColor);
                    result = BraraNexConverter.ConvertXyz2Lab(xyzColorForYxy);
                    break;
                // This branch reads four channels scaled by 100; the constructor rejects Density,
                // so no instance reaches it.
                case MeasurementConstants.ColorSpace.Density:
                    var cmykColor = new BraraNexCMYK(channelValues[0] * 100, channelValues[1] * 100, channelValues[2] * 100, channelValues[3] * 100);
                    result = BraraNexConverter.ConvertCmyk2Lab(cmykColor);
                    break;
                // The channel values are copied into a read-only list and paired with the "0" to
                // "35" keys, then converted spectrum to XYZ to Lab.
                case MeasurementConstants.ColorSpace.Spectrum:
                    var saveChannelValues = new List<double>();
                    for (int i = 0; i < channelValues.Count; i++) {
                        saveChannelValues.Add(channelValues[i]);
                    }
                    var readOnlyChannelsValues = new ReadOnlyCollection<double>(saveChannelValues);

                    var spectrumColor = new BraraNexSpectrum(readOnlyChannelsValues, SpectrumChannelKeys);

                    var xyzColorForSpectrum = BraraNexConverter.ConvertSpectrum2Xyz(spectrumColor);
                    result = BraraNexConverter.ConvertXyz2Lab(xyzColorForSpectrum);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the Euclidean distance in Lab, the square root of the summed squared L, A and B
        /// differences. For example, (50,0,0) against (53,4,0) gives 5. If either colour is null
        /// the result is double.MinValue.
        /// </summary>
        protected static double GetLabColorDistance(BraraNexLab color1, BraraNexLab color2)
        {
            double result = double.MinValue;

            if (color1 != null &&
                color2 != null) {
                result = Math.Sqrt(
                    (color1.L - color2.L) * (color1.L - color2.L) +
                    (color1.A - color2.A) * (color1.A - color2.A) +
                    (color1.B - color2.B) * (color1.B - color2.B));
            }

            return result;
        }

        /// <summary>
        /// Builds the stored colour from _channelsValuesBuffer for _patchBuffer, both set by
        /// MeasurePatchList just before the call. The result colour space decides the type, and the
        /// colour is added to the patch.
        /// </summary>
        protected override void CreateMeasureColor()
        {
            IColor measureColor = null;

            switch (_resultType) {
                case MeasurementConstants.ColorSpace.CIELab:
                    measureColor = new BraraNexLab(_channelsValuesBuffer[0], _channelsValuesBuffer[1], _channelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIEXYZ:
                    measureColor = new BraraNexXYZ(_channelsValuesBuffer[0], _channelsValuesBuffer[1], _channelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIExyY:
                    measureColor = new BraraNexxyY(_channelsValuesBuffer[0], _channelsValuesBuffer[1], _channelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIELCh:
                    measureColor = new BraraNexLch(_channelsValuesBuffer[0], _channelsValuesBuffer[1], _channelsValuesBuffer[2]);
                    break;
                case MeasurementConstants.ColorSpace.CIELuv:
                    // Luv keeps the first channel as read and multiplies the other two by 100.
                    measureColor = new BraraNexLuv(_channelsValuesBuffer[0], _channelsValuesBuffer[1] * 100, _channelsValuesBuffer[2] * 100);
                    break;
                case MeasurementConstants.ColorSpace.Spectrum:
                    var channelsValues = new List<double>();
                    var spectrumKeys = new List<string>();
                    for (int i = 0; i < 36; ++i) {
                        channelsValues.Add(_channelsValuesBuffer[i]);
                        // Spectrum keys are 380 + i * 10, so the 36 channels get keys 380, 390,
                        // and so on up to 730.
                        var key = Convert.ToString(380 + i * 10, NumberFormatInfo.InvariantInfo);
                        spectrumKeys.Add(key);
                    }

                    measureColor = new BraraNexSpectrum(new ReadOnlyCollection<double>(channelsValues), new ReadOnlyCollection<string>(spectrumKeys));
                    break;
            }

            _patchBuffer.AddColor(measureColor);

            // Setting it to false first ensures it will be saved in the database at subsequent remesuring attempts
            // if the patch was altered in-memory and never saved to database
            _patchBuffer.Measured = false;
            _patchBuffer.Measured = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Manual calibration from the user interface: it connects, calibrates and applies the
        /// settings. On failure it beeps and shows the recorded error; choosing Reset and Retry
        /// runs the whole method again recursively, and any other answer clears the status line.
        /// </summary>
        public override void Calibrate(IUserInterface userInterface)
        {
            _userInterface = userInterface;

            if (IsConnected() && Calibrate() && SetOptions()) {
                _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrationDone, false);
                _lastActionSuccessful = true;
                if (!_firstCalibrationDone)
                    _firstCalibrationDone = true;
            }
            else {
                System.Console.Beep();
                // Uses the message and buttons stored by the failing step through
                // WrapCurrentError.
                var response = RespondToMessage(_currentErrorMessage, string.Empty, _currentErrorMessageBoxAnswers.ToArray());
                if (response == QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry) {
                    Calibrate(userInterface);
                }
                else {
                    _userInterface.SetStatusMessage(string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Asks the user to prepare the device, with an OK-only message shown before the device
        /// call, then runs the device calibration. A failure records a Reset and Retry or Cancel
        /// prompt, and a pending cancel returns false after clearing the status.
        /// </summary>
        private bool Calibrate()
        {
            bool result = true;

            // The answer to this OK-only message is not checked.
            RespondToMessage(QUARORIODeviceResource.KonicaMinoltaFD75_MeasureControl_InfoPrepareCalibration, string.Empty, QUARORIODeviceConstants.MessageBoxAnswer.Ok);

            _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrating, true);
            var actionStatus = _konicaMinoltaFD75DllWrapper.DoCalibration();

            if (actionStatus != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                WrapCurrentError(actionStatus, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                    QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                result = false;
            }

            if (MeasurementCanceled) {
                _userInterface.SetStatusMessage(string.Empty, false);
                result = false;
            }

            _userInterface.ResetDeviceInformation();

            return result;
        }

        /// <summary>
        /// Between measurement steps, recalibrates and reapplies the settings once the limit is
        /// reached. It returns false only when a failure is not resolved by CheckErrorAndContinue,
        /// after telling the interface the measurement was canceled.
        /// </summary>
        private bool CheckCalibrationLimit()
        {
            var result = true;

            if (MeasurementLimitReached()) {
                _userInterface.ResetErrorPatch();
                _userInterface.ResetMeasuringPatch();

                if (Calibrate()) {
                    var actionSuccessful = SetOptions();
                    if (!actionSuccessful && !CheckErrorAndContinue()) {
                        _userInterface.MeasurementCanceled();
                        result = false;
                    }
                }
                else if (!CheckErrorAndContinue()) {
                    _userInterface.MeasurementCanceled();
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Calibrates before a run when needed. That is when the measurement limit is reached, when
        /// the first calibration has not happened yet, or when the last action failed and its
        /// recorded answers offered Reset and Retry. Otherwise it returns true without calibrating,
        /// and a pending cancel returns false at once.
        /// </summary>
        protected bool CheckAndCalibrate()
        {
            if (MeasurementCanceled) {
                _userInterface.MeasurementCanceled();
                return false;
            }

            bool actionSuccessful = true;

            var resetAndRetry = false;
            if (!_lastActionSuccessful) {
                foreach (var answer in _currentErrorMessageBoxAnswers) {
                    if (answer == QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry) {
                        resetAndRetry = true;
                        break;
                    }
                }
            }

            // && binds tighter than ||, so this reads as the limit being reached, or a retry being
            // needed, or no first calibration yet.
            if (_limit > 0 && _measurementCounter >= _limit ||
                (resetAndRetry || !_firstCalibrationDone)) {
                actionSuccessful = Calibrate();
            }

            if (actionSuccessful) {
                _firstCalibrationDone = true;
            }

            return actionSuccessful;
        }

        /// <summary>
        /// Called from the UI thread. It sets the cancel flag and waits for the measure thread to
        /// leave, keeping the message loop running through Application.DoEvents, then notifies the
        /// interface and clears the flag.
        /// </summary>
        public override void Cancel()
        {
            MeasurementCanceled = true;

            while (MeasurementRunning) {
                // DoEvents lets the UI thread keep handling messages while the loop waits,
                // checking once per second.
                Application.DoEvents();
                Thread.Sleep(1000);
            }

            if (_userInterface != null) {
                _userInterface.MeasurementCanceled();
            }

            MeasurementCanceled = false;
        }

        /// <summary>
        /// Returns false at the first code that is not DI_NO_ERROR and records only that one as a
        /// Reset and Retry or Cancel prompt. No codes, or all successes, returns true.
        /// </summary>
        protected bool CheckActionsResults(params QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes[] results)
        {
            var returnValue = true;

            foreach (var error in results)
                if (error != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR) {
                    returnValue = false;
                    WrapCurrentError(error, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10, QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
                    break;
                }

            return returnValue;
        }

        /// <summary>
        /// Shows as errors the patches of the failed step that would have been written, using the
        /// same filter as MarkMeasurementPatches.
        /// </summary>
        protected void MarkErrorPatches(Collection<int> patchIndexes)
        {
            List<IChartPatch> errorPatchList = new List<IChartPatch>();

            foreach (var patchIndex in patchIndexes) {
                if (_ignoreMeasuredFlag || !_chartPage.Patches[patchIndex].Measured) {
                    errorPatchList.Add(_chartPage.Patches[patchIndex]);
                }
            }

            _userInterface.SetErrorPatch(errorPatchList);
        }

        /// <summary>
        /// Records a measurement failure as a prompt with Reset and Retry or Cancel and up to 10
        /// prompts, with the device-not-connected text.
        /// </summary>
        private void WrapMeasureError(QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes measureError)
        {
            WrapCurrentError(measureError, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10, QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel);
        }

        protected QUARORIODeviceConstants.MessageBoxAnswer[] CurrentAnswersToArray()
        {
            QUARORIODeviceConstants.MessageBoxAnswer[] result = null;
            if (_currentErrorMessageBoxAnswers != null)
            {
                result = _currentErrorMessageBoxAnswers.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Resolves the recorded error and returns whether measuring should go on. A status-type
        /// error is shown, followed by an 800 ms pause, and then it continues. For other errors the
        /// user is prompted up to _currentErrorMaxRetries times: Ok or Retry continues, Cancel
        /// stops, and Reset and Retry reconnects, recalibrates and reapplies options. A reconnect
        /// that fails records a new error, so the next prompt shows that error.
        /// </summary>
        private bool CheckErrorAndContinue()
        {
            var result = false;
            var messageBoxAnswer = QUARORIODeviceConstants.MessageBoxAnswer.Cancel;

            var isResetable = true;

            // isResetable is never changed from true, so Reset and Retry always attempts the
            // reconnect chain.
            if (_currentErrorType != ErrorType.StatusMessage) {
                var retryCounter = 1;
                do {
                    if (!MeasurementCanceled) {
                        // A manual reset request answers the first prompt without showing a dialog
                        // and is consumed once.
                        if (_manualReset) {
                            _manualReset = false;

                            messageBoxAnswer = QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry;
                        }
                        else {
                            Console.Beep();
                            messageBoxAnswer = RespondToMessage(_currentErrorMessage, string.Empty, CurrentAnswersToArray());
                        }

                        if (messageBoxAnswer == QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry) {
                            _userInterface.ResetErrorPatch();

                            //do a full reset (of the DLL and the device, in two situations:
                            //1. if last device status is not ErrorCodes.NoError
                            //2. on second error-retry-cycle or above (first retry is on the same device instance)
                            if (_currentErrorCode != QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes.DI_NO_ERROR || retryCounter > 1)
                                Reset();

                            // Each step in this chain records its own error on failure, so a
                            // failed retry leaves result false and the loop prompts again.
                            if (isResetable && IsConnected() && Calibrate() && SetOptions())
                                result = true;
                        }
                        else if (messageBoxAnswer == QUARORIODeviceConstants.MessageBoxAnswer.Ok ||
                            messageBoxAnswer == QUARORIODeviceConstants.MessageBoxAnswer.Retry) {
                            result = true;
                        }
                        else if (messageBoxAnswer == QUARORIODeviceConstants.MessageBoxAnswer.Cancel) {
                            result = false;
                        }
                    }

                    // With the usual limit of 10, prompts occur at counter values 1 to 10; after
                    // the tenth the counter is 11 and the loop ends with result false. A cancel
                    // before the first prompt leaves the answer at Cancel and also ends it.
                    ++retryCounter;

                    if (messageBoxAnswer == QUARORIODeviceConstants.MessageBoxAnswer.Cancel || result ||
                        retryCounter > _currentErrorMaxRetries) {
                        break;
                    }

                } while (!MeasurementCanceled);
            }
            else {
                // The status-type path never prompts or retries the device; the caller simply
                // repeats the step.
                _userInterface.SetStatusMessage(_currentErrorMessage, false);
                Thread.Sleep(800);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Stores everything CheckErrorAndContinue and the calibration paths need about the current
        /// error, replacing any earlier one. Clearing _lastActionSuccessful here is what lets
        /// CheckAndCalibrate detect the failure later.
        /// </summary>
        protected void WrapCurrentError(QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes errorCode, ErrorType errorType, string message, int retries, params QUARORIODeviceConstants.MessageBoxAnswer[] answers)
        {
            _lastActionSuccessful = false;
            _currentErrorCode = errorCode;
            _currentErrorType = errorType;
            _currentErrorMessage = message;

            if (_currentErrorMessageBoxAnswers == null) {
                _currentErrorMessageBoxAnswers = new List<QUARORIODeviceConstants.MessageBoxAnswer>();
            }

            _currentErrorMessageBoxAnswers.Clear();
            foreach (var answer in answers) {
                _currentErrorMessageBoxAnswers.Add(answer);
            }

            _currentErrorMaxRetries = retries;
        }

        /// <summary>
        /// Turns each answer into a pair of its integer value and localized button text; any answer
        /// without its own case, Ok included, gets the OK text. The integer returned by ShowMessage
        /// is cast back to the answer enum.
        /// </summary>
        protected QUARORIODeviceConstants.MessageBoxAnswer RespondToMessage(string message, string pictureLocation, params QUARORIODeviceConstants.MessageBoxAnswer[] answers)
        {
            var parameters = new List<Pair>();

            foreach (var answer in answers) {
                switch (answer) {
                    case QUARORIODeviceConstants.MessageBoxAnswer.Cancel:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextCancel));
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.Retry:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextRetry));
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextResetAndRetry));
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.Yes:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextYes));
                        break;
                    case QUARORIODeviceConstants.MessageBoxAnswer.No:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextNo));
                        break;
                    default:
                        parameters.Add(new Pair((int)answer, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextOK));
                        break;
                }
            }

            // The call blocks this thread until the user answers, and the measure thread is paused
            // while the dialog is open.
            var result = (QUARORIODeviceConstants.MessageBoxAnswer)_userInterface.ShowMessage(message, pictureLocation, parameters);

            return result;
        }

        /// <summary>
        /// Re-establishes the device connection by calling ConnectDevice again; its result is not
        /// checked.
        /// </summary>
        public override void Reset()
        {
            _konicaMinoltaFD75DllWrapper.ConnectDevice();
        }

        #endregion

    }
}
