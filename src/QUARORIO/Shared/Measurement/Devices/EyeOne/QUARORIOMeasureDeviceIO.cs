/*
 * Drives a motorised table that moves a spectral measuring head over a printed chart page, through
 * a native-library wrapper, and stores each reading as Lab and spectral colours on the page's
 * patches. The constructor fills default options, reads device identity and an XML settings file,
 * and may open a log. MeasurePatches is the entry point: it checks the connection, the UV-cut
 * filter, calibration, options and foil in turn, fixes the chart geometry from three reference
 * corners, derives the scan speed, then loops over strips or single patches with retries and speed
 * changes. Corner positions are kept in the current-user registry per page name, and
 * GetAbsoluteCoordinates maps template positions to device positions from the measured and
 * template corners, so SetChartGeometry must succeed before any strip is scanned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web.UI;
using QUARORIO.CPTypes;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.Registry;
using BasicTools.Logging; 
using System.Xml.Serialization;
using System.IO;



namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// Device class built on the shared base. MeasurePatches calls its protected overrides in
    /// sequence, and its fields hold the state those steps share across one page: the single
    /// wrapper instance, the corner dictionaries, the patch spacing and the current scan speed.
    /// </summary>
    public class QUARORIOMeasureDeviceIO : QUARORIOBaseEyeOne
    {
        #region Class variable declarations
        //***********************
        // Device dll wrapper

        private QUARORIODllWrapperIO _deviceDllWrapper;

        /// <summary>
        /// Settings for the measurement process.
        /// </summary>
        private DeviceSettingsIO _settings = new DeviceSettingsIO();


        //**********************
        // DeviceMeasureControl.PropertyObject

        private string _name;
        /// <summary>
        /// Holds five status lines for the device info panel. InitData creates them as empty
        /// strings, so SetDeviceMeasureControlInfo can assign indexes 0 to 4 without growing the
        /// list.
        /// </summary>
        private List<string> _deviceInformation;

        //**********************
        // SetChartGeometry(out bool pickingCornersCanceled)

        private string _tableSerialNumber;

        /// <summary>
        /// Device-space positions of the three reference corners, either picked with the device
        /// button or loaded from the registry. Each value is an x,y array. The dictionary is set to
        /// null whenever the derived geometry fails, and GetAbsoluteCoordinates then returns
        /// Double.MinValue for both coordinates.
        /// </summary>
        private Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> _measuredCorners;
        /// <summary>
        /// Template positions of the same three corners. Every SetChartGeometry call rebuilds them
        /// from the page's patches, and GetAbsoluteCoordinates pairs them with the measured
        /// corners.
        /// </summary>
        private Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> _templateCorners;

        /// <summary>
        /// Set by SetPatchGeometry. It starts as the first patch's width and then becomes the
        /// measured centre-to-centre pitch minus the gap, rounded to two decimals.
        /// SetScanSpeedAndDelayTime subtracts the aperture sizes from it and compares it with the
        /// small-patch threshold.
        /// </summary>
        private double _patchWidth;
        /// <summary>
        /// Row counterpart of _patchWidth. It is derived the same way, from the distance between
        /// the first patches of the first and last strip.
        /// </summary>
        private double _patchHeight;
        /// <summary>
        /// Set in SetPatchGeometry to the Y difference between the first patches of strips 0 and 1,
        /// minus the patch height. It is then subtracted from _patchHeight.
        /// </summary>
        private double _horizontalGap;
        /// <summary>
        /// Set to the X difference between patches 0 and 1, minus the patch width, and then
        /// subtracted from _patchWidth.
        /// </summary>
        private double _verticalGap;

        /// <summary>
        /// The maximum number of patches per strip.
        /// </summary>
        private int _maxPatchesPerStrip;


        //**********************
        // MeasurePatches()

        /// <summary>
        /// Denotes if the device is in Scan mode or in patch mode.
        /// </summary>
        private bool _isScanMode = true;


        //********************************
        //SetScanSpeedAndDelayTime()
        private int _maxScanSpeed;
        /// <summary>
        /// The slowest speed AdjustScanSpeedAndDelayTime falls back to after failed strips. It is
        /// clamped to at least 1 when computed, while the maximum is capped at 600.
        /// </summary>
        private int _minScanSpeed;
        /// <summary>
        /// The speed last sent to the device. AdjustScanSpeedAndDelayTime steps it between the two
        /// bounds, and both the info panel and the log show it.
        /// </summary>
        private int _actualScanSpeed;
        /// <summary>
        /// Chosen from the patch-size threshold, plus a correction for long integration times. The
        /// info panel and the log show it.
        /// </summary>
        private int _actualDelayTime;


        // Scan directions info
        private bool _isReverseScanDirection;


        // Device Measure Control custom properties

        private QUARORIODeviceConstants.TableMeasurementModes _tableMeasurementMode;

        /// <summary>
        /// The number of consecutive failures tolerated on one strip or patch before the
        /// MeasurePatches loop changes tactic. InitData fixes it at 3.
        /// </summary>
        private int _badScanRetries;

        /// <summary>
        /// True for ReflectanceSpot on a page with no name. Each patch is then located by the user
        /// with the visor and the device button, not by chart geometry.
        /// </summary>
        private bool _isManualMode;


        /// <summary>
        /// True for spot measurement on a named page. Each patch is then driven to, one at a time,
        /// at its mapped coordinates.
        /// </summary>
        private bool _isPatchMode;













        // LOG variables
        bool _useLogFile = false;

        /// <summary>
        /// Opened by InitLogFile only when the settings enable logging. LogFinish closes it and
        /// clears _useLogFile, so every later log call returns at once.
        /// </summary>
        System.IO.StreamWriter _logFile;
        #endregion





        #region Constructors
        /// <summary>
        /// Order matters. ResultType and the filter must be set first because InitData branches on
        /// both. InitCustomSettings must run before InitLogFile, because the log switch and path
        /// come from the loaded settings. The settings log reads the wrapper that InitData creates.
        /// </summary>
        public QUARORIOMeasureDeviceIO(MeasurementConstants.ColorSpace resultType,
            MeasurementConstants.DeviceFilter DeviceSoftwareFilterSetting)
        {
            ResultType = resultType;
            DeviceSoftwareFilter = DeviceSoftwareFilterSetting;

            InitData();

            InitCustomSettings();
            

            InitLogFile();
            LogDeviceSettingsSettings();
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Creates the wrapper, sets default measurement options and reads persisted application
        /// settings. It also queries the device for its modes, serial numbers and filter, so it
        /// talks to the device during construction.
        /// </summary>
        private void InitData()
        {
            _deviceDllWrapper = new QUARORIODllWrapperIO();

            // For density or spectrum results the device colour space is forced to CIELab. In that
            // branch the Lab, LCh and XYZ transformation modes keep whatever values they already
            // had.
            if (ResultType == MeasurementConstants.ColorSpace.Density
                || ResultType == MeasurementConstants.ColorSpace.Spectrum)
            {
                DeviceColorSpace = MeasurementConstants.ColorSpace.CIELab;
            }
            else
            {
                DeviceColorSpace = ResultType;
                LabMode = QUARORIODeviceConstants.EyeOneLabTransformationMode.CIELab;
                LchMode = QUARORIODeviceConstants.EyeOneLchTransformationMode.CIELCh;
                XyzMode = QUARORIODeviceConstants.EyeOneXyzTransformationMode.CIEXYZ;
            }
            Illumination = MeasurementConstants.Illumination.D50;
            WhiteBase = QUARORIODeviceConstants.WhiteBase.Absolute;
            Observer = MeasurementConstants.Observer.TwoDegree;
            DensityStandard = MeasurementConstants.DensityStandard.E;
            DensityFilterMode = QUARORIODeviceConstants.DensityFilterMode.Auto;

            // Called before the option queries. Its status is not checked here, unlike in
            // IsConnected.
            _deviceDllWrapper.IsConnectedAndOpen();
            string measurementModes = _deviceDllWrapper.GetOption("AvailableMeasurementModes");
            string availableResultIndexes = _deviceDllWrapper.GetOption("AvailableResultIndexesKey");
            _deviceDllWrapper.DeviceSoftwareFilter = DeviceSoftwareFilter.ToString();
            // Dual scan is chosen only when Isi1ProV2 is true, the device lists that mode and the
            // UV filter is not requested. Otherwise single reflectance scan is used, and the
            // wrapper's software filter string is replaced by the device's available result
            // indexes.
            if (_deviceDllWrapper.Isi1ProV2 && measurementModes.Contains("DualReflectanceScan")
                && DeviceSoftwareFilter != MeasurementConstants.DeviceFilter.UV)
            {
                DeviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.DualReflectanceScan;
            }
            else
            {
                DeviceMeasurementMode = QUARORIODeviceConstants.MeasurementMode.ReflectanceScan;
                _deviceDllWrapper.DeviceSoftwareFilter = availableResultIndexes;
            }

            PatchRecognitionEnabled = QUARORIODeviceConstants.RecognitionEnabled.no;

            string patchRankValue = QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.PatchIntensity;
            // Parsed by name, ignoring case. A stored value that matches no enum member makes
            // Enum.Parse throw, which aborts construction.
            PatchIntensity = (QUARORIODeviceConstants.PatchIntensity)Enum.Parse(typeof(QUARORIODeviceConstants.PatchIntensity), patchRankValue, true);

            BeepEnabled = false;
            MeasurementCounter = 0;
            // The number of measurements allowed between calibrations, read from persisted
            // settings. The info panel shows 0 as unlimited.
            Limit = QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.MeasurementsBetweenRecalibration_Limit_iO;

            _deviceInformation = new List<string>();
            // Exactly five slots, matching the indexes 0 to 4 that SetDeviceMeasureControlInfo
            // writes.
            for (int i = 0; i < 5; ++i)
            {
                _deviceInformation.Add(string.Empty);
            }

            _name = QUARORIODeviceResource.EyeOneIO_MeasureControl_DeviceInfo_Name;
            // The serial numbers and the physical filter are read once and reused by the info
            // panel. DeviceUsingUVCut reads the filter from the device again before each run.
            DeviceSerialNumber = _deviceDllWrapper.RetrieveDeviceSerialNumber();
            _tableSerialNumber = _deviceDllWrapper.DeviceTableSerialNumber;
            DevicePhysicalFilter = _deviceDllWrapper.RetrieveDevicePhysicalFilter();




            _badScanRetries = 3;
            string _tableMeasurementModeStr = QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.TableMeasurementMode;
            // As with PatchIntensity, an unrecognised stored name throws from Enum.Parse.
            _tableMeasurementMode =
                (QUARORIODeviceConstants.TableMeasurementModes)Enum.Parse(typeof(QUARORIODeviceConstants.TableMeasurementModes), _tableMeasurementModeStr, true);
        }

        /// <summary>
        /// Editable limit on measurements after calibration. Every set saves the application
        /// settings. A value above int.MaxValue is stored as 0; for example, 3000000000 becomes 0,
        /// which the info panel shows as unlimited. This keeps Limit inside int range for the cast
        /// in SetDeviceMeasureControlInfo.
        /// </summary>
        [QUARORIODisplay("Measurements Limit After Calibration", "Common Measurement Settings", "Number of measurements allowed after calibration.",
            ResourceType = typeof(QUARORIODeviceResource), DisplayNameSearchValue = "MeasuredPatchesLimitAfterCalibration",
            CategoryNameSearchValue = "CommonMeasurementSettings", DisplayDescriptionSearchValue = "MeasuredPatchesLimitAfterCalibration_Description")]
        [QUARORIOEnumGroup("Measurement")]
        public uint MeasurementLimit
        {
            get
            {
                return Limit;
            }
            set
            {
                if (value >= 0 && value <= int.MaxValue)
                {
                    Limit = value;
                }
                else
                {
                    Limit = 0;
                }
                QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.MeasurementsBetweenRecalibration_Limit_iO = Limit;
                QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Selects how the chart corners are obtained: picked with table points, or reused from the
        /// registry. It is saved to settings at once, so the next session starts with the same
        /// mode.
        /// </summary>
        [QUARORIODisplay("Table Measurement Mode", "Common Measurement Settings", "Sets measurement mode.",
            ResourceType = typeof(QUARORIODeviceResource),DisplayNameSearchValue="TableMeasurementMode",
            CategoryNameSearchValue="CommonMeasurementSettings", DisplayDescriptionSearchValue="SetsMeasurementMode")]
        [QUARORIOEnumGroup("Measurement")]
        public QUARORIODeviceConstants.TableMeasurementModes TableMeasurementMode
        {
            get { return _tableMeasurementMode; }
            set
            {
                _tableMeasurementMode = value;
                QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.TableMeasurementMode = _tableMeasurementMode.ToString();
                QUARORIO.Shared.Measurement.Devices.Properties.Settings.Default.Save();
            }
        }
        #endregion

        #region QUARORIOBaseDevice overrides

        /// <summary>
        /// Returns the instance created in InitData rather than a new one, so the base class and
        /// this class drive the same wrapper.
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
            get { return _deviceInformation; }
        }

        public override System.Drawing.Bitmap DevicePicture
        {
            get { return QUARORIO.Shared.Measurement.Devices.Literals.QUARORIODeviceResource.DeviceImage_gmb_eyeoneio; }
        }

        /// <summary>
        /// Refreshes the info lines, then builds a property page for this object. Measurement is
        /// shown as editable and Filter as read-only, plus the categories for the current result
        /// type.
        /// </summary>
        public override object PropertyObject
        {
            get
            {
                //****************
                // Set device features in device info

                SetDeviceMeasureControlInfo();

                //********************************
                // Get property object parameters

                var target = new object[] { this };

                List<string> categories = new List<string>();
                List<string> readOnlyCategories = new List<string>();

                categories.Add("Measurement");
                readOnlyCategories.Add("Filter");

                // neededCategories refers to one of the two lists, not a copy, so the switch adds
                // to whichever list the page receives. For CIELab on an editable page, the
                // editable array becomes Measurement, Tristimulus, Lab. When
                // IsColorTransformationStandardReadOnly is true, the same names go to the
                // read-only array instead. Spectrum adds nothing.
                List<string> neededCategories = ((IsColorTransformationStandardReadOnly == true)) ? readOnlyCategories : categories;
               
                switch (ResultType)
                {
                    case MeasurementConstants.ColorSpace.Density:
                        neededCategories.Add("Density");
                        break;
                    case MeasurementConstants.ColorSpace.CIELab:
                        neededCategories.Add("Tristimulus");
                        neededCategories.Add("Lab");
                        break;
                    case MeasurementConstants.ColorSpace.CIELCh:
                        neededCategories.Add("Tristimulus");
                        neededCategories.Add("Lch");
                        break;
                    case MeasurementConstants.ColorSpace.Rgb:
                        neededCategories.Add("Tristimulus");
                        break;
                    case MeasurementConstants.ColorSpace.CIEXYZ:
                        neededCategories.Add("Tristimulus");
                        neededCategories.Add("XYZ");
                        break;
                    case MeasurementConstants.ColorSpace.Cmyk:
                        neededCategories.Add("Tristimulus");
                        break;
                    case MeasurementConstants.ColorSpace.Spectrum:
                        break;
                }

                return new QUARORIOPropertyPage(target, null, null, false, categories.ToArray(), readOnlyCategories.ToArray());
            }
        }

        public override System.Windows.Forms.UserControl MaintenanceControl
        {
            get { return null; }
        }

        public override bool CanReCalibrateDuringMeasurement
        {
            get { return false; }
        }

        #endregion








        /// <summary>
        /// Set the device information as needed by the device info panel.
        /// </summary>
        private void SetDeviceMeasureControlInfo()
        {
            DeviceInformation[0] = Name;
            _deviceInformation[1] = string.Format(QUARORIODeviceResource.MeasureControl_DeviceInfo_SerialNo, 
                GetDeviceInfoString(DeviceSerialNumber));
            _deviceInformation[1] = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, _deviceInformation[1],
                String.Format(QUARORIODeviceResource.EyeOneIO_MeasureControl_DeviceInfo_TableSerialNo,
                GetDeviceInfoString(_tableSerialNumber)));

            _deviceInformation[2] = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_PhysicalFilter,
                RetrieveDevicePhysicalFilterInfoString());

            string measurementCountMax = string.Empty;
            // A Limit of 0 is shown with the unlimited text. Any other value is cast to int, which
            // the MeasurementLimit setter keeps in range.
            if (Limit != 0)
            {
                measurementCountMax = string.Format(QUARORIODeviceResource.Spectroscan_MeasureControl_DeviceInfo_MaxNoOfMeasurements,
                    GetDeviceInfoString((int)Limit));
            }
            else
            {
                measurementCountMax = string.Format(QUARORIODeviceResource.Spectroscan_MeasureControl_DeviceInfo_MaxNoOfMeasurements,
                    QUARORIODeviceResource.Spectroscan_MeasureControl_DeviceInfo_UnlimitedMeasurement);
            }

            _deviceInformation[2] = string.Format(QUARORIODeviceResource.CommaDelimiterFormat,
                _deviceInformation[2], measurementCountMax);
            string measurementsSinceLast = string.Format(QUARORIODeviceResource.Spectroscan_MeasureControl_DeviceInfo_MeasurementsSinceLast,
                GetDeviceInfoString(this.MeasurementCounter));
            measurementsSinceLast = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, measurementsSinceLast,
                string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                QUARORIODeviceResource.EyeOneIO_MeasureControl_DeviceInfo_ScanSpeed,
                GetDeviceInfoString(_actualScanSpeed)));
            measurementsSinceLast = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, measurementsSinceLast,
                string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                QUARORIODeviceResource.EyeOneIO_MeasureControl_DeviceInfo_ScanDelayTime,
                GetDeviceInfoString(_actualDelayTime)));
            _deviceInformation[3] = measurementsSinceLast;

            string resultOptions = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultOptions;
            string resultType = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType;
            string resultSetting = string.Empty;

            // Cmyk has no case here. It keeps the bare result-type title and an empty
            // resultSetting, and so takes the short branch below.
            switch (ResultType)
            {
                case MeasurementConstants.ColorSpace.CIELab:
                case MeasurementConstants.ColorSpace.CIELCh:
                case MeasurementConstants.ColorSpace.Rgb:
                case MeasurementConstants.ColorSpace.CIEXYZ:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Tristimulus);

                    string angle = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TenDegree;
                    // Every observer other than two degrees is labelled as ten degrees.
                    if (Observer == MeasurementConstants.Observer.TwoDegree)
                    {
                        angle = QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase_TwoDegree;
                    }
                    
                    resultSetting = string.Format(QUARORIODeviceResource.ValueDashValueFormat, 
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ColorSpace,
                        DeviceColorSpace.ToString());
                    resultSetting = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultSetting,
                        string.Format(QUARORIODeviceResource.ValueDashValueFormat, QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Illumination,
                        Illumination.ToString()));
                    resultSetting = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultSetting,
                    string.Format(QUARORIODeviceResource.ValueDashValueFormat, QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Angle,
                    angle));
                    break;
                case MeasurementConstants.ColorSpace.Density:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Density);
                    resultSetting = string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_DensityStandard,
                        DensityStandard.ToString());    
                    resultSetting = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultSetting,
                        string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_DensityFilterMode,
                        DensityFilterMode.ToString()));
                    resultSetting = string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultSetting,
                        string.Format(QUARORIODeviceResource.ValueDashValueFormat,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_WhiteBase,
                        WhiteBase.ToString()));
                    break;
                case MeasurementConstants.ColorSpace.Spectrum:
                    resultType = string.Format(QUARORIODeviceResource.ValueDashValueFormat, resultType,
                        QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_ResultType_Spectrum);
                    resultSetting = string.Empty;
                    break;
            }

            // Spectrum, and any type without settings, appends only the type. Tristimulus and
            // density types also list their settings after a comma.
            if (string.IsNullOrEmpty(resultSetting))
            {
                resultOptions = string.Format(QUARORIODeviceResource.TitleValueFormat, resultOptions, resultType);
            }
            else
            {
                resultOptions = string.Format(QUARORIODeviceResource.TitleValueFormat, resultOptions,
                    string.Format(QUARORIODeviceResource.CommaDelimiterFormat, resultType, resultSetting));
            }

            _deviceInformation[4] = resultOptions;
        }

        #region Device actions

        /// <summary>
        /// Returns false without touching the device once the measurement is cancelled. On any
        /// non-OK status from the wrapper, it records a prompt error offering reset-and-retry or
        /// cancel, and returns false.
        /// </summary>
        protected override bool IsConnected()
        {
            if (MeasurementCanceled)
            {
                return false;
            }

            UserInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection, false);
            bool isConnected = true;
            QUARORIODeviceConstants.I1_ResultType resultType = _deviceDllWrapper.IsConnectedAndOpen();
            if (resultType != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                isConnected = false;
                WrapCurrentError(resultType, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                    new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
            }
            return isConnected;
        }

        /// <summary>
        /// Sends beep, colour space with its transformation modes, illuminant, observer and
        /// measurement mode to the device. Every call is made even if an earlier one failed, and
        /// CheckActionsResults judges all the statuses together. The wavelength status is fixed at
        /// OK because no wavelength call is made.
        /// </summary>
        protected override bool SetOptions()
        {
            if (MeasurementCanceled)
            {
                return false;
            }

            UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusSettingProperties, false);

            QUARORIODeviceConstants.I1_ResultType resultTypeBeepEnabled =  _deviceDllWrapper.SetBeepEnabled(BeepEnabled);
            QUARORIODeviceConstants.I1_ResultType resultTypeSetColorSpace =  _deviceDllWrapper.SetColorSpace(DeviceColorSpace, LabMode, LchMode,XyzMode);
            QUARORIODeviceConstants.I1_ResultType resultTypeSetIllumination =  _deviceDllWrapper.SetIllumination(Illumination);
            QUARORIODeviceConstants.I1_ResultType resultTypeSetObserver = _deviceDllWrapper.SetObserver(Observer);
            QUARORIODeviceConstants.I1_ResultType resultTypeSetMeasurementMode = _deviceDllWrapper.SetMeasurementMode(DeviceMeasurementMode);
            
            QUARORIODeviceConstants.I1_ResultType resultTypeSetUserWavelengths = QUARORIODeviceConstants.I1_ResultType.eNoError;

            return CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[]{resultTypeSetIllumination,resultTypeSetObserver,resultTypeSetColorSpace,resultTypeBeepEnabled,
                                                                resultTypeSetMeasurementMode, resultTypeSetUserWavelengths});
        }

        /// <summary>
        /// Returns true at once when UseUVCut is off. Otherwise it keeps reading the physical
        /// filter from the device until it reports "1" or the user declines. Each mismatch shows an
        /// OK/Cancel prompt: OK reads the filter again, Cancel marks the measurement cancelled,
        /// notifies the UI and returns false.
        /// </summary>
        private bool DeviceUsingUVCut()
        {
            bool valid = true;

            if (UseUVCut)
            {
                bool continueMeasure = false;

                do
                {
                    if (MeasurementCanceled)
                    {
                        valid = false;
                        break;
                    }

                    continueMeasure = false;
                    // Only the string "1" is accepted. Any other reply, including an empty one,
                    // triggers the prompt.
                    if (_deviceDllWrapper.RetrieveDevicePhysicalFilter() != "1")
                    {
                        List<Pair> buttonsPairs = new List<Pair>();
                        buttonsPairs.Add(new Pair(true, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextOK));
                        buttonsPairs.Add(new Pair(false, QUARORIODeviceResource.EyeOne_MeasureControl_MessageBoxButtonTextCancel));
                        // The button pairs map OK to true and Cancel to false, so the cast gives
                        // the loop condition directly.
                        continueMeasure = (bool)UserInterface.ShowMessage(QUARORIODeviceResource.IO_MeasureDevice_Message_UVCut_NotValid, null, buttonsPairs);
                        valid = false;

                        if (!continueMeasure)
                        {
                            MeasurementCanceled = true;
                            UserInterface.MeasurementCanceled();
                        }

                    }
                    else
                    {
                        valid = true;
                    }
                } while (continueMeasure);
            }

            return valid;
        }

        /// <summary>
        /// Homes the head first and calibrates only if homing succeeded, so a homing failure is
        /// reported with the homing status. Listed statuses get specific prompts; any other non-OK
        /// status falls through the switch unreported and still returns false. Success beeps, shows
        /// the done message and resets MeasurementCounter to 0. The panel is refreshed whatever the
        /// outcome, unless the measurement was cancelled before the call.
        /// </summary>
        protected override bool Calibrate()
        {
            bool calibrateSuccessful = false;

            if (!MeasurementCanceled)
            {
                UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrating, true);
                QUARORIODeviceConstants.I1_ResultType resultTypeAction = QUARORIODeviceConstants.I1_ResultType.eNoError;

                QUARORIODeviceConstants.I1_ResultType resultTypeGoToHomePosition = _deviceDllWrapper.GoToHomePosition();
                if (resultTypeGoToHomePosition == QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    resultTypeAction = DeviceDllWrapper.Calibrate();
                }
                else
                {
                    resultTypeAction = resultTypeGoToHomePosition;
                }

                // wrap and report action result
                if (resultTypeAction != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    switch (resultTypeAction)
                    {
                        // After homing, a device that is not open or not placed properly is
                        // treated as an unreached position, and the user is offered a plain retry.
                        case QUARORIODeviceConstants.I1_ResultType.eDeviceNotOpen:
                        case QUARORIODeviceConstants.I1_ResultType.eI1NotPlacedProperly:
                            // When the device tries to calibrate and the position was not reached, a message appears with a button for retrying
                            WrapCurrentError(resultTypeAction, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorPositionNotReached, 10,
                                new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                            break;
                        case QUARORIODeviceConstants.I1_ResultType.eNotOnWhiteTile:
                            // iO is cold or dirty
                            WrapCurrentError(resultTypeAction, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorInWhiteBase, 10,
                                new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                            break;
                        case QUARORIODeviceConstants.I1_ResultType.eDeviceNotCalibrated:
                            WrapCurrentError(resultTypeAction, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorDeviceNotCalibrated, 10,
                                new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                            break;
                        case QUARORIODeviceConstants.I1_ResultType.eException:
                        case QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected:
                            WrapCurrentError(resultTypeAction, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                                new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                            break;
                    }
                }
                else if (!MeasurementCanceled)
                {
                    calibrateSuccessful = true;
                    Console.Beep();
                    UserInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusCalibrationDone, false);
                    MeasurementCounter = 0;
                }

                // A cancel that arrives while the device is busy overrides an OK status.
                if (MeasurementCanceled)
                {
                    calibrateSuccessful = false;
                }

                SetDeviceMeasureControlInfo();
                UserInterface.ResetDeviceInformation();
            }
            return calibrateSuccessful;
        }

        /// <summary>
        /// Acts only while a measurement is running. It clears highlights, sends the head home,
        /// releases hold and switches the foil off. It then closes and disposes the wrapper before
        /// the base cancel runs.
        /// </summary>
        public override void Cancel()
        {
            if (!MeasurementRunning)
            {
                return;
            }
  
            SetDeviceToInitialState();

            _deviceDllWrapper.CloseDeviceAndDispose();

            base.Cancel();
        }

        /// <summary>
        /// checks if should initiate procedure for specifying chart corners coordinates
        /// </summary>
        /// <param name="pickingCornersCanceled"> indicates whether the picking corners procedure was canceled </param>
        /// <returns></returns>
        private bool CornerCoordinatesShouldBePicked(out bool pickingCornersCanceled)
        {
            // Table-points mode always asks for picking. Last-references mode reuses the page's
            // registry corners by storing them in _measuredCorners. If none exist, it asks whether
            // to switch to standard picking: OK returns true, Cancel sets pickingCornersCanceled.
            // Any other mode returns false with nothing set, so SetChartGeometry computes the
            // geometry from whatever _measuredCorners already holds.
            bool should = false;
            pickingCornersCanceled = false;
            switch (_tableMeasurementMode)
            {
                case QUARORIODeviceConstants.TableMeasurementModes.MeasureWithTablePoints:
                    should = true;
                    break;
                case QUARORIODeviceConstants.TableMeasurementModes.MeasureWithLastReferences:
                    Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> cornersFromRegistry = GetCornersFromRegistry(ChartPage.Name, false);
                    if (cornersFromRegistry == null)
                    {
                        if (RespondToMessage(QUARORIODeviceResource.Spectroscan_MeasureControl_MessageBoxText_SwitchToStandardMeasureMode, String.Empty,
                            new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Ok, QUARORIODeviceConstants.MessageBoxAnswer.Cancel })
                            == QUARORIODeviceConstants.MessageBoxAnswer.Ok)
                        {
                            should = true;
                        }
                        else
                        {
                            pickingCornersCanceled = true;
                        }
                    }
                    else
                    {
                        _measuredCorners = cornersFromRegistry;
                    }
                    break;
            }
            return should;
        }

        /// <summary>
        /// reads the coordinates for each of the three chart corners and sets the patch geometry
        /// </summary>
        /// <param name="pickingCornersCanceled">value that indicates whether the picking corners procedure was canceled</param>
        private bool SetChartGeometry(out bool pickingCornersCanceled)
        {
            // Builds the template corners from the page, brings the registry in line with them,
            // then either runs the picking procedure or reuses the stored corners, and finally
            // derives the patch geometry and checks reachability. pickingCornersCanceled starts
            // true, so a return caused by an early cancel reports it; it is cleared before the
            // real work.
            pickingCornersCanceled = true;

            if (MeasurementCanceled)
            {
                return false;
            }

            bool cornersDefined = false;
            pickingCornersCanceled = false;
            int x, y, patchIndex;
            // Only these three corners are gathered, compared and stored. The patch-grid corners
            // checked in CornersAreReachable are a separate set of four.
            List<QUARORIODeviceConstants.ChartCorners> headCorners = new List<QUARORIODeviceConstants.ChartCorners>();
            headCorners.Add(QUARORIODeviceConstants.ChartCorners.UpperLeft);
            headCorners.Add(QUARORIODeviceConstants.ChartCorners.LowerLeft);
            headCorners.Add(QUARORIODeviceConstants.ChartCorners.LowerRight);

            //retrieve template coordinates
            _templateCorners = new Dictionary<QUARORIODeviceConstants.ChartCorners, double[]>();
            foreach (QUARORIODeviceConstants.ChartCorners corner in headCorners)
            {
                GetCornerInfo(corner, out patchIndex, out x, out y);
                // Each template corner is the X,Y of the patch that GetCornerInfo finds, so it
                // uses the page's own coordinate units.
                _templateCorners.Add(corner, new double[] { ChartPage.Patches[patchIndex].X, ChartPage.Patches[patchIndex].Y });
            }

            //check that the the template coordinates are in our database
            AdjustTemplateCornersInRegistry(_templateCorners);

            //check if the corner need to be re-set and eventually start picking procedure
            if (CornerCoordinatesShouldBePicked(out pickingCornersCanceled))
            {
                if(!pickingCornersCanceled)
                {
                    Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> measuredCorners = GetCornersFromRegistry(ChartPage.Name, false);
                    if (measuredCorners == null)
                    {
                        // We have no measured corners for this page. Start a new dictionary with empty coordinates.
                        // This will mean that SetPatchGeometry() will fail and MeasurePatches() will call this method
                        // again recursively. Then reading of the cornerCoordinates will succeed and the process
                        // will continue with the corresponding message to pick the corners.
                        _measuredCorners = new Dictionary<QUARORIODeviceConstants.ChartCorners, double[]>();
                        // All three keys share one zero array. A picked corner below replaces its
                        // entry with a new array rather than writing into the shared one.
                        double[] emptyPair = new double[2];
                        _measuredCorners.Add(QUARORIODeviceConstants.ChartCorners.UpperLeft, emptyPair);
                        _measuredCorners.Add(QUARORIODeviceConstants.ChartCorners.LowerLeft, emptyPair);
                        _measuredCorners.Add(QUARORIODeviceConstants.ChartCorners.LowerRight, emptyPair);
                    }
                    else
                    {
                        _measuredCorners = measuredCorners;
                    }


                    QUARORIODeviceConstants.I1_ResultType it = QUARORIODeviceConstants.I1_ResultType.eNoError;
                    // Switches to visor coordinates, sends the head to a fixed start position and
                    // releases hold. All three statuses must be OK before any corner is picked.
                    QUARORIODeviceConstants.I1_ResultType resultType = _deviceDllWrapper.UseVisorCoordinates(true);
                    QUARORIODeviceConstants.I1_ResultType resultType2 = _deviceDllWrapper.SetPosition(155.5f, 123f);
                    QUARORIODeviceConstants.I1_ResultType resultType3 = _deviceDllWrapper.HoldPosition(false);
                    bool success = CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { resultType, resultType2, resultType3 });
                    
                    if (!MeasurementCanceled && success)
                    {
                        foreach (QUARORIODeviceConstants.ChartCorners corner in headCorners)
                        {
                            //we move to the position and wait till the user presses the device button
                            if (!MeasurementCanceled)
                            {
                                GetCornerInfo(corner, out patchIndex, out x, out y);
                                // GetCornerInfo returns zero-based column and row, while the
                                // status text shows them one-based. A corner at column 0, row 4 is
                                // shown as 1 and 5.
                                x++;
                                y++;

                                UserInterface.SetStatusMessage(String.Format(QUARORIODeviceResource.EyeOneIO_MeasureControl_StatusPatchMeasurementStart1,
                                    Convert.ToString(x, System.Globalization.NumberFormatInfo.InvariantInfo),
                                    Convert.ToString(y, System.Globalization.NumberFormatInfo.InvariantInfo)),
                                    false);

                                List<IChartPatch> toMark = new List<IChartPatch>();
                                toMark.Add(ChartPage.Patches[patchIndex]);
                                UserInterface.SetMeasuringPatch(toMark);

                                if (!MeasurementCanceled)
                                {
                                    // On a button press, the current position is read and stored
                                    // for this corner. A position error records a prompt and
                                    // returns at once, before visor coordinates are switched off.
                                    // Without a press nothing is stored, and the corner keeps its
                                    // earlier or zero value.
                                    if (WaitForDeviceButton())
                                    {
                                        if (_deviceDllWrapper.Isi1ProV2)
                                        {
                                            _deviceDllWrapper.SetOption("IndicatorLedKey", "IndicatorLedIOPositionAccept");
                                        }

                                        float propX, propY;
                                        //GetCurrentPosition
                                        it = _deviceDllWrapper.GetPosition(out propX, out propY);

                                        if (it != QUARORIODeviceConstants.I1_ResultType.eNoError)
                                        {
                                            WrapCurrentError(it, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                                                new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                                            return cornersDefined;
                                        }

                                        Console.Beep();
                                        cornersDefined = true;
                                        _measuredCorners[corner] = new double[] { propX, propY };
                                    }
                                }

                                // Waits one second after each corner, pressed or not, before
                                // moving to the next.
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                    }
                    // From here the result depends on switching visor coordinates off, on
                    // cancellation, on SetPatchGeometry and on CornersAreReachable.
                    cornersDefined = true;
                    if (cornersDefined)
                    {
                        QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.UseVisorCoordinates(false);
                        bool success2 = CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { result });
                        if (MeasurementCanceled || !success2)
                        {
                            cornersDefined = false;
                        }
                        else
                        {
                            // Geometry is checked before reachability. Only corners that pass both
                            // are written to the registry under the page name; otherwise the
                            // measured corners are dropped.
                            cornersDefined = (SetPatchGeometry() && CornersAreReachable());
                            if (cornersDefined)
                            {
                                SetCornersInRegistry(ChartPage.Name, false, _measuredCorners);
                            }
                            else
                            {
                                _measuredCorners = null;
                            }
                        }
                    }
                }
            }
            else
            {
                if (!pickingCornersCanceled)
                {
                    // Stored or already-held corners are used directly, and the registry is not
                    // written in this branch.
                    cornersDefined = SetPatchGeometry() && CornersAreReachable();
                    if (!cornersDefined)
                    {
                        _measuredCorners = null;
                    }
                }
            }

            return cornersDefined;
        }

        /// <summary>
        /// Sets the information for the patch with the given position in the page.
        /// </summary>
        /// <param name="chartCorner">the char corner that needs to be identified.</param>
        /// <param name="patchIndex">the index of the corner in the Patches collection.</param>
        /// <param name="x">the column index of the patch with the chartCorner position.</param>
        /// <param name="y">the row index of the patch with the chartCorner position.</param>
        private void GetCornerInfo(QUARORIODeviceConstants.ChartCorners chartCorner, out int patchIndex, out int x, out int y)
        {
            // Finds the patch at one chart corner and its column x and row y in StripPatchIndexes.
            // Pages with all three refpoint properties locate the corner by the template's
            // reference coordinates; other pages take the first or last patch of the first or last
            // strip. The grid search then needs X and Y to be exactly equal. If no patch matches,
            // all three outputs stay -1.
            patchIndex = -1;
            x = -1;
            y = -1;

            //search for reference point
            double refX = -1, refY = -1;
            QUARORIOTemplateWraper wrapper = new QUARORIOTemplateWraper();
            wrapper.ChartPageProperties = ChartPage.TemplateProperties;
            if (wrapper.ChartPageProperties.ContainsKey("refpointTopLeft:")
                && wrapper.ChartPageProperties.ContainsKey("refpointBottomLeft:")
                && wrapper.ChartPageProperties.ContainsKey("refpointBottomRight:"))
            {
                //first find the absolute coordinated that idetifyu the point
                switch (chartCorner)
                {
                    case QUARORIODeviceConstants.ChartCorners.UpperLeft:
                        refX = wrapper.RefTopLeftX;
                        refY = wrapper.RefTopLeftY;
                        break;
                    case QUARORIODeviceConstants.ChartCorners.LowerLeft:
                        refX = wrapper.RefBottomLeftX;
                        refY = wrapper.RefBottomLeftY;
                        break;
                    case QUARORIODeviceConstants.ChartCorners.LowerRight:
                        refX = wrapper.RefBottomRightX;
                        refY = wrapper.RefBottomRightY;
                        break;
                }
            }
            else //old page, find coordinated on the patch grid
            {
                switch (chartCorner)
                {
                    case QUARORIODeviceConstants.ChartCorners.UpperLeft:
                        // Strip order defines the corners: strip 0 gives the upper row and the
                        // last strip gives the lower row.
                        patchIndex = StripPatchIndexes[0][0];  //first strip, first patch
                        break;
                    case QUARORIODeviceConstants.ChartCorners.LowerLeft:
                        patchIndex = StripPatchIndexes[StripPatchIndexes.Count - 1][0];  //last strip, first patch on that strip
                        break;
                    case QUARORIODeviceConstants.ChartCorners.LowerRight:
                        int lastStripIndex = StripPatchIndexes.Count - 1;
                        int lastPatchIndex = StripPatchIndexes[lastStripIndex].Count - 1;
                        patchIndex = StripPatchIndexes[lastStripIndex][lastPatchIndex]; //last strip, last patch
                        break;
                }

                refX = ChartPage.Patches[patchIndex].X;
                refY = ChartPage.Patches[patchIndex].Y;
            }
            //then find the coordinated on the patch grid
            for (int stripIndex = 0; stripIndex < StripPatchIndexes.Count; stripIndex++)
            {
                Collection<int> indexes = StripPatchIndexes[stripIndex];
                for (int patchListIndex = 0; patchListIndex < indexes.Count; patchListIndex++)
                {
                    if (ChartPage.Patches[indexes[patchListIndex]].X == refX && ChartPage.Patches[indexes[patchListIndex]].Y == refY)
                    {
                        patchIndex = indexes[patchListIndex];
                        x = patchListIndex;
                        y = stripIndex;
                        break;
                    }
                }
                // The search stops at the first match, so duplicate coordinates resolve to the
                // earliest strip and patch.
                if (patchIndex >= 0 && x >= 0 && y >= 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// computes the patch geometry
        /// </summary>
        /// <returns></returns>
        private bool SetPatchGeometry()
        {
            // Derives the patch pitch from the longest strip, and the row pitch from the first
            // patches of the first and last strips. Positions are mapped to device coordinates
            // except in table-points mode. If either check fails, a retry/cancel prompt is
            // recorded. With one strip, or one patch in the longest strip, the pitch becomes zero
            // divided by zero, which is NaN. NaN fails the comparison, so such pages are rejected.
            bool geometryIsValid = true;

            // find the last patch of the longest row and its column position
            IChartPatch maxLengthPatch = null;
            IChartPatch maxLengthLastPatch = null;
            IChartPatch firstPatchFromFist = ChartPage.Patches[StripPatchIndexes[0][0]];
            IChartPatch firstPatchFromLast = ChartPage.Patches[StripPatchIndexes[StripPatchIndexes.Count - 1][0]];

            double firstX = 0.0;
            double firstY = 0.0;
            double lastX = 0.0;
            double lastY = 0.0;
            _patchWidth = ChartPage.Patches[0].Width;
            _patchHeight = ChartPage.Patches[0].Height;
            _horizontalGap = 0.0;
            _verticalGap = 0.0;
            _maxPatchesPerStrip = 0;

            foreach (Collection<int> tmp in StripPatchIndexes)
            {
                if (_maxPatchesPerStrip < tmp.Count)
                {
                    _maxPatchesPerStrip = tmp.Count;
                    maxLengthPatch = ChartPage.Patches[tmp[0]];
                    maxLengthLastPatch = ChartPage.Patches[tmp[tmp.Count - 1]];
                }
            }

            //find vertical gap
            if (StripPatchIndexes.Count >= 2)
            {
                // Takes Patches[0] as the start of row 0 and the first index of strip 1 as the
                // start of row 1.
                IChartPatch firstPatchOnRow0 = ChartPage.Patches[0];
                IChartPatch firstPatchOnRow1 = ChartPage.Patches[GetPatchIndexesForStrip(1)[0]];
                _horizontalGap = firstPatchOnRow1.Y - firstPatchOnRow0.Y - _patchHeight;
            }
            //find horizontal gap
            if (ChartPage.Patches.Count >= 2)
            {
                IChartPatch patchColumn0 = ChartPage.Patches[0];
                IChartPatch patchColumn1 = ChartPage.Patches[1];
                _verticalGap = patchColumn1.X - patchColumn0.X - _patchWidth;
            }
            
            //convert relative coordinates to actual coordinates
            if (_tableMeasurementMode != QUARORIODeviceConstants.TableMeasurementModes.MeasureWithTablePoints)
            {
                GetAbsoluteCoordinates(maxLengthPatch.X, maxLengthPatch.Y, out firstX, out firstY);
                GetAbsoluteCoordinates(maxLengthLastPatch.X, maxLengthLastPatch.Y, out lastX, out lastY);
            }
            else
            {
                firstX = maxLengthPatch.X;
                firstY = maxLengthPatch.Y;
                lastX = maxLengthLastPatch.X;
                lastY = maxLengthLastPatch.Y;
            }
            // Example: the longest strip has 11 patches, with its first patch at X 10 and its last
            // at X 110. That gives 100 / 10 = 10, which passes the 5.2 minimum. With a 1.5 gap the
            // stored width becomes 8.5.
            _patchWidth = Math.Abs(lastX - firstX) / Convert.ToDouble(_maxPatchesPerStrip - 1);
            geometryIsValid = (_patchWidth >= 5.2);
            _patchWidth = Math.Round((_patchWidth - _verticalGap), 2);

            //convert relative coordinates to actual coordinates
            if (_tableMeasurementMode != QUARORIODeviceConstants.TableMeasurementModes.MeasureWithTablePoints)
            {
                GetAbsoluteCoordinates(firstPatchFromFist.X, firstPatchFromFist.Y, out firstX, out firstY);
                GetAbsoluteCoordinates(firstPatchFromLast.X, firstPatchFromLast.Y, out lastX, out lastY);
            }
            else
            {
                firstX = firstPatchFromFist.X;
                firstY = firstPatchFromFist.Y;
                lastX = firstPatchFromLast.X;
                lastY = firstPatchFromLast.Y;
            }

            _patchHeight = Math.Abs(lastY - firstY) / Convert.ToDouble(StripPatchIndexes.Count - 1);
            // This replaces the width result, so the value returned is decided by the height test
            // against 6.2.
            geometryIsValid = (_patchHeight >= 6.2);
            _patchHeight = Math.Round((_patchHeight - _horizontalGap), 2);

            if (!geometryIsValid)
            {
                WrapCurrentError(QUARORIODeviceConstants.I1_ResultType.eNoError, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorInvalidArgument, 1,
                            new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
            }

            return geometryIsValid;
        }

        /// <summary>
        /// Verifies if the scan measurement geometry is OK. If not, updates the require message
        /// </summary>
        /// <returns></returns>
        private bool CornersAreReachable()
        {
            // Maps four patches to device coordinates and tests each against
            // CoordinatesAreReachable: the first and last patch of strip 0, and the first and last
            // patch of the last strip. Checking stops at the first unreachable point. Without
            // valid corners, GetAbsoluteCoordinates returns Double.MinValue, which fails this
            // check.
            bool cornersAreReachable = true;

            //*************
            //* Find header corner location

            int maxStripIndex = StripPatchIndexes.Count;
            int firstStripPatchCount = StripPatchIndexes[0].Count;
            int lastStripPatchCount = StripPatchIndexes[maxStripIndex - 1].Count;

            double nextXPosition, nextYPosition;
            IChartPatch patchUpperLeft = ChartPage.Patches[StripPatchIndexes[0][0]];
            IChartPatch patchLowerLeft = ChartPage.Patches[StripPatchIndexes[0][firstStripPatchCount - 1]];
            IChartPatch patchUpperRight = ChartPage.Patches[StripPatchIndexes[maxStripIndex - 1][0]];
            IChartPatch patchLowerRight = ChartPage.Patches[StripPatchIndexes[maxStripIndex - 1][lastStripPatchCount - 1]];

            GetAbsoluteCoordinates(patchUpperLeft.X, patchUpperLeft.Y, out nextXPosition, out nextYPosition);
            cornersAreReachable = cornersAreReachable && CoordinatesAreReachable(nextXPosition, nextYPosition);
            GetAbsoluteCoordinates(patchLowerLeft.X, patchLowerLeft.Y, out nextXPosition, out nextYPosition);
            cornersAreReachable = cornersAreReachable && CoordinatesAreReachable(nextXPosition, nextYPosition);
            GetAbsoluteCoordinates(patchUpperRight.X, patchUpperRight.Y, out nextXPosition, out nextYPosition);
            cornersAreReachable = cornersAreReachable && CoordinatesAreReachable(nextXPosition, nextYPosition);
            GetAbsoluteCoordinates(patchLowerRight.X, patchLowerRight.Y, out nextXPosition, out nextYPosition);
            cornersAreReachable = cornersAreReachable && CoordinatesAreReachable(nextXPosition, nextYPosition);

            if (!cornersAreReachable)
            {
                WrapCurrentError(QUARORIODeviceConstants.I1_ResultType.eNoError, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorInvalidArgument, 1,
                    new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Retry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
            }
            
            return cornersAreReachable;
        }

        /// <summary>
        /// The coordinate are considered reachable if:
        /// 1. -159.5 <= x <= 160.3
        /// 2. 119.5 <= y <= 350.6
        /// </summary>
        /// <param name="x">the x coordinate</param>
        /// <param name="y">the y coordinate</param>
        /// <returns>bool indicating if the coordinates are reachable</returns>
        private static bool CoordinatesAreReachable(double x, double y)
        {
            return (x >= -159.5 && x <= 160.3 && y >= 119.5 && y <= 350.6);
        }

        /// <summary>
        /// computes scan speed and delay time based on patch width, integration time and aperture size
        /// </summary>
        private bool SetScanSpeedAndDelayTime()
        {
            // Reads the device integration time as an invariant-culture string. A null or empty
            // value skips all computation and reports success, leaving speed and delay unchanged.
            // Each speed bound is the patch width minus an aperture size, divided by the time for
            // the configured samples plus one and a minimum integration per patch, so wider
            // patches allow faster scans. An integration time above the threshold switches to the
            // corrected minimum and adds the delay correction.
            string I1Integration = _deviceDllWrapper.DeviceIntegrationTime;
            if (string.IsNullOrEmpty(I1Integration))
            {
                return true;
            }
            // float.Parse throws on a non-numeric string; the handler in MeasurePatches catches
            // it.
            float integrationTime = float.Parse(I1Integration, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo);
            float minItPerPatch = _settings.IntegrationTimeMinValue;
            float samplesPerPatch = _settings.SamplesPerPatch;
            float apertureSizeMax = _settings.ApertureSizeMax;
            float apertureSizeMin = _settings.ApertureSizeMin;

            if (integrationTime > _settings.IntegrationTimeThresholdValue)
            {
                minItPerPatch = _settings.IntegrationTimeCorrectedValue;
            }

            // *** compute scan speed
            _maxScanSpeed = Convert.ToInt32((_patchWidth - apertureSizeMin) / (integrationTime * (samplesPerPatch + 1) + minItPerPatch));
            // Example: width 8.5, apertures 4.5 and 6.5, integration 0.005, 3 samples and a
            // minimum of 0.002. The divisor is 0.022, giving 182 as the maximum and 91 as the
            // minimum after rounding. If the width is below the larger aperture, the minimum goes
            // negative and is clamped to 1 below.
            _minScanSpeed = Convert.ToInt32((_patchWidth - apertureSizeMax) / (integrationTime * (samplesPerPatch + 1) + minItPerPatch));

            _maxScanSpeed = Math.Min(_maxScanSpeed, 600);
            _minScanSpeed = Math.Max(_minScanSpeed, 1);
            // Passing true sets the current speed to the maximum and sends it to the device.
            AdjustScanSpeedAndDelayTime(true);


            // *** compute delay time
            _actualDelayTime = (_patchWidth < _settings.PatchSizeThreshold) ? _settings.DelayTimeSmallPatches : _settings.DelayTimeLargePatches;
            if (integrationTime > _settings.IntegrationTimeThresholdValue)
            {
                _actualDelayTime += _settings.DelayTimeCorrectionValue;
            }

            LogInitialMeasurementSettings(minItPerPatch, integrationTime);
            return true;
        }

        /// <summary>
        /// adjusts scan speed and delay time based on the given criteria
        /// if _actualSpeed is the same that _minSpeed (the fatest speed) or the scan is 
        /// Ok then resets the speed to the maximum possible value. If the scan was not 
        /// Ok then decreases the scan speed
        /// </summary>
        /// <param name="succeeded">parameter that indicates if the scan for a patch row was Ok</param>
        private void AdjustScanSpeedAndDelayTime(bool succeeded)
        {
            // A three-step ladder. Success, or failure at the minimum, resets the speed to the
            // maximum. A failure at the maximum drops to the integer midpoint, and any other
            // failure drops to the minimum. With bounds 91 and 182, repeated failures give 136,
            // then 91, then 182 again. The delay time is not changed here.
            if (succeeded || _actualScanSpeed == _minScanSpeed)
            {
                _actualScanSpeed = _maxScanSpeed;
            }
            else if (_actualScanSpeed == _maxScanSpeed)
            {
                _actualScanSpeed = Convert.ToInt32((_actualScanSpeed + _minScanSpeed) / 2);
            }
            else
            {
                _actualScanSpeed = _minScanSpeed;
            }

            GenericTrace.StaticTrace("MeasureDevice", TraceLevels.Verbose, "Actual speed = " + _actualScanSpeed.ToString());

            QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.SetScanSpeed(_actualScanSpeed);
            CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { result });
        }

        /// <summary>
        /// Uses the start and end coordinates for the strip with given stripIndex and computes
        /// the coordinates (x,y) where the measure device should start and end measuring.
        /// This offset values need to be computed each time based on the coordinates of the section
        /// </summary>
        /// <param name="stripIndex"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        private void SetStripScanCoordinates(int stripIndex, out float startX, out float startY, out float endX, out float endY)
        {
            //we need this function because we should measure only the grayscale patches 
            //and the template points may as well include some empty spaces, that should be cosidered also in the geometry
            int noOfPatchesPerStrip = StripPatchIndexes[stripIndex].Count;
            // Start and end are the first and last patch of the strip. In both table modes they
            // are mapped through GetAbsoluteCoordinates. Any other mode mirrors X about the fixed
            // calibration X and shifts Y by the calibration Y. The results are rounded to 0.1 and
            // passed to ScanAutomatic.
            IChartPatch firstPatch = ChartPage.Patches[StripPatchIndexes[stripIndex][0]];
            IChartPatch lastPatch = ChartPage.Patches[StripPatchIndexes[stripIndex][noOfPatchesPerStrip - 1]];
            double firstX, firstY, lastX, lastY;

            //our original point (0,0) is top right corner 
            #region calibrationCoordinates
            double CalibrationX = +160.3; // the x coorfdinate of calibration position
            double CalibrationY = +119.2; 
            #endregion calibrationCoordinates

            switch (_tableMeasurementMode)
            {
                case QUARORIODeviceConstants.TableMeasurementModes.MeasureWithTablePoints:
                case QUARORIODeviceConstants.TableMeasurementModes.MeasureWithLastReferences:
                    GetAbsoluteCoordinates(firstPatch.X, firstPatch.Y, out firstX, out firstY);
                    GetAbsoluteCoordinates(lastPatch.X, lastPatch.Y, out lastX, out lastY);
                    break;
                default:
                    // Example: a patch at X 20, Y 30 gives device X 140.3 and Y 149.2.
                    firstX = (firstPatch.X - CalibrationX) * -1;
                    firstY = firstPatch.Y + CalibrationY;
                    lastX = (lastPatch.X - CalibrationX) * -1;
                    lastY = lastPatch.Y + CalibrationY;
                    break;
            }

            startX = (float)Math.Round(firstX, 1);
            startY = (float)Math.Round(firstY, 1);
            endX = (float)Math.Round(lastX, 1);
            endY = (float)Math.Round(lastY, 1);
        }

        /// <summary>
        /// Using the x, y coordinates relative to the current chart corners
        /// computes the absolute end corner positions of the device
        /// </summary>
        /// <param name="x">x coordinate computed relative to the chart corners</param>
        /// <param name="y">y coordinate computed relative to the chart corners</param>
        /// <param name="endX">new x coordinate of the device</param>
        /// <param name="endY">new y coordinate of the device</param>
        private void GetAbsoluteCoordinates(double x, double y, out double endX, out double endY)
        {
            // Maps template coordinates to device coordinates, using the measured upper-left
            // corner as the origin and the bottom edge's scale and tilt. If either corner
            // dictionary lacks a corner, both outputs stay Double.MinValue.
            endX = Double.MinValue;
            endY = Double.MinValue;

            QUARORIODeviceConstants.ChartCorners[] chartCorners = new QUARORIODeviceConstants.ChartCorners[]{
                QUARORIODeviceConstants.ChartCorners.UpperLeft,
                QUARORIODeviceConstants.ChartCorners.LowerLeft,
                QUARORIODeviceConstants.ChartCorners.LowerRight};


            if (ContainsCorners(_measuredCorners, chartCorners) && ContainsCorners(_templateCorners, chartCorners))
            {

                // chartHeight is a sign, not a length. It is -1 when the measured lower-left Y is
                // smaller than the lower-right Y, and +1 otherwise, and it flips the cross terms
                // in the final formula.
                int chartHeight = 1;

                //the theoretical distance of the horizontal sides
                double horizontalDistance = 0.0;

                //the theoretical distance of the vertical sides
                double verticalDistance = 0.0;

                double corrXul = _measuredCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][0]; //x value in device coords of the desired (relative) coords. pair, e.g. upper left corner of the chart  
                double corrYul = _measuredCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][1]; //y value in device coords... 
                double corrXll = _measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][0]; //x value in device coords of the desired (relative) coords. pair, e.g. lower left corner of the chart  
                double corrYll = _measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][1]; //y value in device coords... 
                double corrXlr = _measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][0]; //x value in device coords of the desired (relative) coords. pair, e.g. lower right corner of the chart  
                double corrYlr = _measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][1]; //y value in device coords... 

                double nomXul = _templateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][0]; //x value in relative chart coords (= mm) of the desired coordinate-pair, e.g. upper left corner  
                double nomYul = _templateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][1]; //y value in relative chart coords (= mm) 
                double nomXll = _templateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][0]; //x value in relative chart coords (= mm) of the desired coordinate-pair, e.g. lower left corner  
                double nomYll = _templateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][1]; //y value in relative chart coords (= mm) 
                double nomXlr = _templateCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][0]; //x value in relative chart coords (= mm) of the desired coordinate-pair, e.g. lower right corner   

                if (corrYll < corrYlr)
                {
                    chartHeight = -1; // this is the case if the page has been upside down
                }
                else
                    chartHeight = 1;

                // this lines compute the chart's width in device coordinates by using the Pytagoras-theorem   

                double horizontalDeviceDistance = corrXlr - corrXll;
                double verticalDeviceDistance = Math.Abs(corrYll - corrYlr);
                // The device length of the bottom edge per template unit. For example, device
                // points 100 apart in X and level in Y, over a template width of 100, give a scale
                // of 1.0.
                horizontalDistance = Math.Sqrt(Math.Pow(horizontalDeviceDistance, 2) + Math.Pow(verticalDeviceDistance, 2)) / (nomXlr - nomXll);

                // this lines compute the chart's height in device coordinates by using the Pytagoras-theorem   

                double verticalDeviceDistanceLeftEdge = corrYll - corrYul;
                verticalDeviceDistance = Math.Abs(corrXul - corrXll);
                // The same scale for the left edge, from upper-left to lower-left, over the
                // template height.
                verticalDistance = Math.Sqrt(Math.Pow(verticalDeviceDistanceLeftEdge, 2) + Math.Pow(verticalDeviceDistance, 2)) / (nomYll - nomYul);

                double verticalDeviceDistanceRightEdge = Math.Abs(corrYlr - corrYll);
                // These two are the cosine and sine of the bottom edge's tilt. The denominator
                // equals the edge's own device length, so they are its X and Y extents divided by
                // that length.
                double relativeDeviceWidth = horizontalDeviceDistance / ((nomXlr - nomXll) * horizontalDistance);
                double relativeDeviceHeight = verticalDeviceDistanceRightEdge / ((nomXlr - nomXll) * horizontalDistance);


                double deviceCoordNormToChartX = 0.0;
                double deviceCoordNormToChartY = 0.0;
                double deviceCoordXdy = 0.0;
                double deviceCoordXdx = 0.0;
                double deviceCoordYdy = 0.0;
                double deviceCoordYdx = 0.0;


                //********
                //1: Device coordinate to relative chart coordinate 
                deviceCoordNormToChartX = corrXul;
                deviceCoordNormToChartY = corrYul;

                deviceCoordXdx = relativeDeviceWidth * ((x - nomXul) * horizontalDistance);
                deviceCoordXdy = relativeDeviceWidth * ((y - nomYul) * verticalDistance);

                deviceCoordYdy = relativeDeviceHeight * ((y - nomYul) * verticalDistance);
                deviceCoordYdx = relativeDeviceHeight * ((x - nomXul) * horizontalDistance);

                // Example: measured corners UL 100,200, LL 100,100, LR 200,100 and template
                // corners 0,0, 0,100, 100,100. Scale and cosine are 1, sine is 0 and the sign is
                // +1. Template x 30, y 20 then maps to endX 130 and endY 180.
                endX = deviceCoordNormToChartX - (chartHeight) * deviceCoordYdy + deviceCoordXdx;
                endY = deviceCoordNormToChartY - (chartHeight) * deviceCoordYdx - deviceCoordXdy;
            }  
        }

        /// <summary>
        /// Checks if the given dictionary contains all of the provided corners.
        /// </summary>
        /// <param name="dictionary">the dictionary containing chart corners - 
        /// the value in the dictionary is an array of 2 values, x and y for that corner</param>
        /// <param name="corners">corners that needed to be pressent in the dictionary</param>
        /// <returns>the result of the check</returns>
        static private bool ContainsCorners(Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> dictionary,
            params QUARORIODeviceConstants.ChartCorners[] corners)
        {
            // False for a null dictionary or when any listed corner key is missing. The values are
            // not inspected.
            bool contains = (dictionary != null);

            if (contains)
            {
                foreach (QUARORIODeviceConstants.ChartCorners corner in corners)
                {
                    if (!dictionary.ContainsKey(corner))
                    {
                        contains = false;
                        break;
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// Keeps the stored measured corners in line when the template's corner coordinates change.
        /// Each measured corner has the template X change subtracted and the Y change added. For
        /// example, a template upper-left moving from 10,20 to 12,25 turns a stored 100,200 into
        /// 98,205. Nothing happens unless exactly three new corners are given; in that case the new
        /// template corners are then saved.
        /// </summary>
        private void AdjustTemplateCornersInRegistry(Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> newTemplateCorners)
        {
            if (newTemplateCorners != null && newTemplateCorners.Count == 3)
            { 
                Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> oldTemplateCorners = 
                    GetCornersFromRegistry(ChartPage.Name, true);

                Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> measuredCorners =
                    GetCornersFromRegistry(ChartPage.Name, false);

                // The shift happens only when both an earlier template set and a measured set
                // exist. A page seen for the first time only gets its template corners saved.
                if (oldTemplateCorners != null && measuredCorners != null)
                {
                    // adjust measured corners
                    double deltaX;
                    double deltaY;

                    deltaX = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][0] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][0];
                    deltaY = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][1] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][1];
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][0] -= deltaX;
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.UpperLeft][1] += deltaY;

                    deltaX = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][0] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][0];
                    deltaY = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][1] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][1];
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][0] -= deltaX;
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerLeft][1] += deltaY;

                    deltaX = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][0] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][0];
                    deltaY = newTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][1] - oldTemplateCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][1];
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][0] -= deltaX;
                    measuredCorners[QUARORIODeviceConstants.ChartCorners.LowerRight][1] += deltaY;

                    SetCornersInRegistry(ChartPage.Name, false, measuredCorners);
                }

                SetCornersInRegistry(ChartPage.Name, true, newTemplateCorners);
            }
        }

        /// <summary>
        /// method that reads chart reference coordinates (x,y for 3 corners of the chart) from registry
        /// coordinates are retrieved depending on the input parameter isTemplateReference, either from the template coordinates or 
        /// measured ones
        /// </summary>
        /// <param name="templateName">name of the template</param>
        /// <param name="isTemplateReference">used to specify whether the template coordinates or measured ones are needed</param>
        /// <returns>dictionary that stores this chart reference coordinates, null is something went wrong</returns>
        static private Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> GetCornersFromRegistry(string templateName, bool isTemplateReference)
        {
            // Returns a dictionary only when all three corners can be read. Any missing corner
            // gives null, which callers treat as no stored reference.
            Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> corners = null;
            double[] upleft = GetCornerFromRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.UpperLeft);
            double[] lowleft = GetCornerFromRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.LowerLeft);
            double[] lowright = GetCornerFromRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.LowerRight);
            if (upleft != null && lowleft != null && lowright != null)
            {
                corners = new Dictionary<QUARORIODeviceConstants.ChartCorners, double[]>();
                corners.Add(QUARORIODeviceConstants.ChartCorners.UpperLeft, upleft);
                corners.Add(QUARORIODeviceConstants.ChartCorners.LowerLeft, lowleft);
                corners.Add(QUARORIODeviceConstants.ChartCorners.LowerRight, lowright);
            }
            return corners;
        }

        /// <summary>
        /// The method reads from registry the x and y coordinates of the corner with given chartCorner index
        /// </summary>
        /// <param name="templateName">name of the template</param>
        /// <param name="isTemplateReference">used to specify whether the template coordinates or measured ones are needed</param>
        /// <param name="chartCorner">the corner of the chart</param>
        /// <returns></returns>
        static private double[] GetCornerFromRegistry(string templateName, bool isTemplateReference, QUARORIODeviceConstants.ChartCorners chartCorner)
        {
            // Reads the X and Y strings, defaulting to the -500 sentinel, and parses them with the
            // invariant culture. A corner is returned only when both values differ from the
            // sentinel. A stored coordinate of exactly -500 cannot be told apart from a missing
            // one. An unparsable string leaves TryParse's result at 0, which is accepted.
            double[] corner = null;
            double notValidValue = -500.0;
            object tmp = notValidValue;

            double x = notValidValue;
            double y = notValidValue;

            // Template and measured corners are kept side by side under the page name, so each
            // page keeps its own pair.
            string measuredOrTemplate = (isTemplateReference) ? "TemplateCoordinate" : "MeasuredCoordinate";
            string regPath = "Software\\ProfileWizard\\Devices\\ChartReferences\\" + templateName + "\\" + measuredOrTemplate + "\\";
            string key = chartCorner.ToString();
            tmp = RegTool.ReadRegistryStringCurrentUser(regPath, key + "X", notValidValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            if (tmp != null)
            {
                Double.TryParse(tmp.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x);
            }

            tmp = RegTool.ReadRegistryStringCurrentUser(regPath, key + "Y", notValidValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            if (tmp != null)
            {
                Double.TryParse(tmp.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out y);

                if (x != notValidValue && y != notValidValue)
                {
                    corner = new double[] { x, y };
                }
            }
            return corner;
        }

        /// <summary>
        /// Writes the x and y coordinates of the given chart corners into the registry.
        /// </summary>
        /// <param name="templateName">the name of the template</param>
        /// <param name="isTemplateReference">used to specify whether the template coordinates or measured ones are needed</param>
        /// <param name="cornersToSet">the dictionary that contains the corners with the coordinates</param>
        static private void SetCornersInRegistry(string templateName, bool isTemplateReference, Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> cornersToSet)
        {
            // Writes nothing unless the dictionary passes IsValidCornersDictionary, so a partial
            // set never replaces stored corners.
            if (IsValidCornersDictionary(cornersToSet))
            {
                SetCornerInRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.UpperLeft, cornersToSet[QUARORIODeviceConstants.ChartCorners.UpperLeft]);
                SetCornerInRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.LowerLeft, cornersToSet[QUARORIODeviceConstants.ChartCorners.LowerLeft]);
                SetCornerInRegistry(templateName, isTemplateReference, QUARORIODeviceConstants.ChartCorners.LowerRight, cornersToSet[QUARORIODeviceConstants.ChartCorners.LowerRight]);
            }
        }

        /// <summary>
        /// Writes the x and y coordinates of the given chart corner and template name into the registry
        /// </summary>
        /// <param name="templateName">the name of the template</param>
        /// <param name="chartCorner">the corner of the chart</param>
        /// <param name="valuesToSet">array that contains x and y coordinates of the corner</param>
        static private void SetCornerInRegistry(string templateName, bool isTemplateReference, QUARORIODeviceConstants.ChartCorners chartCorner, double[] valuesToSet)
        {
            // Values are written as invariant-culture strings, so GetCornerFromRegistry's
            // invariant parse reads them back whatever the user's locale.
            if ((valuesToSet == null) || (valuesToSet.Length != 2))
            {
                return;
            }

            string measuredOrTemplate = (isTemplateReference) ? "TemplateCoordinate" : "MeasuredCoordinate";
            string regPath = "Software\\ProfileWizard\\Devices\\ChartReferences\\" + templateName + "\\" + measuredOrTemplate + "\\";
            string key = chartCorner.ToString();
            // write X and Y coordinates
            RegTool.WriteRegistryStringCurrentUser(regPath, key + "X", valuesToSet[0].ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            RegTool.WriteRegistryStringCurrentUser(regPath, key + "Y", valuesToSet[1].ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// Checks if the dictionary also contains every enum value for every key in the dictionary 
        /// (the enum value should be double[] containing 2 elements)
        /// </summary>
        /// <param name="cornersToValidate">the dictionary to dor the checks onto</param>
        /// <returns>true if the checks are OK, fals if they are not</returns>
        static private bool IsValidCornersDictionary(Dictionary<QUARORIODeviceConstants.ChartCorners, double[]> cornersToValidate)
        {
            // Needs at least three entries, every key one of the three corners used here and every
            // value a two-element array. Because keys are unique and limited to those three, a
            // valid dictionary holds exactly those corners.
            bool isValid = (cornersToValidate == null || cornersToValidate.Count < 3) ? false : true;
            if (isValid)
            {
                foreach (KeyValuePair<QUARORIODeviceConstants.ChartCorners, double[]> pair in cornersToValidate)
                {
                    switch (pair.Key)
                    {
                        case QUARORIODeviceConstants.ChartCorners.UpperLeft:
                        case QUARORIODeviceConstants.ChartCorners.LowerLeft:
                        case QUARORIODeviceConstants.ChartCorners.LowerRight:
                            break;
                        default:
                            isValid = false;
                            break;
                    }
                    isValid = isValid && (pair.Value != null && pair.Value.Length == 2);
                }
            }
            return isValid;
        }
        #endregion

        #region Measurement actions

        /// <summary>
        /// This flag and the two below are recomputed at the start of each MeasurePatches run, from
        /// DeviceMeasurementMode and the page name.
        /// </summary>
        protected bool IsManualMode
        {
            get { return _isManualMode; }
        }

        protected bool IsScanMode
        {
            get { return _isScanMode; }
        }

        protected bool IsPatchMode
        {
            get { return _isPatchMode; }
        }

        /// <summary>
        /// Main function that manages the strip or single patch measurement. Starts the different events
        /// if any problems are encountered and manages the strip of patch measurement run again in case of error
        /// </summary>
        protected override void MeasurePatches()
        {
            // Runs one page. It resets the flags, derives the mode, validates the chart except in
            // manual mode, then requires connection, UV-cut filter, calibration, options and foil
            // in that order, stopping at the first failure. Once geometry and speed are ready, it
            // loops until every patch index has been passed. A setup failure may restart the run
            // through RecallMeasurePatches. Exceptions are traced, shown and logged, and the
            // finally block always clears MeasurementRunning.
            try
            {
                LanguageUtil.SetThreadLanguage();

                MeasurementCanceled = false;
                MeasurementRunning = true;

                // find if manual picking is needed
                _isManualMode = (DeviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ReflectanceSpot
                    && string.IsNullOrEmpty(ChartPage.Name));
                // Scan mode covers both single and dual reflectance scan. Spot modes on a named
                // page set patch mode instead.
                _isScanMode = DeviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ReflectanceScan
                    || DeviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.DualReflectanceScan;
                _isPatchMode = (DeviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.ReflectanceSpot
                    || DeviceMeasurementMode == QUARORIODeviceConstants.MeasurementMode.DualReflectanceSpot)
                    && !string.IsNullOrEmpty(ChartPage.Name);

                // The page is wrapped in a one-page chart only to run IsChartValid. Manual mode
                // skips the check.
                QUARORIOChart theChart = new QUARORIOChart();
                theChart.Pages.Add(ChartPage);
                if (!_isManualMode)
                {
                    if (!IsChartValid(theChart))
                    {
                        RespondToMessage(QUARORIODeviceResource.EyeOne_MeasureControl_ErrorGettingResults, string.Empty,
                            new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Ok });
                        return;
                    }
                }

                // Cleared for every run, so each page starts with the flag reset.
                _isReverseScanDirection = false;

                // try to measure pages - may regularly happen that data transmission has errors
                bool measurementConditionsOK = false;
                bool pickingCornersCanceled = false;
                
                // The foil is switched on before the checks, but its status is judged only as the
                // last link of the chain below. SetDeviceToInitialState switches it off again.
                QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.EnableElectrostaticFoil(true);

                //******** measure process
                if (IsConnected() && DeviceUsingUVCut() && CheckAndCalibrate()
                    && SetOptions() && CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] {result}))
                {
                    if (MeasurementCanceled)
                    {
                        return;
                    }

                    _deviceDllWrapper.RegisterDeviceEventHandler();

                    if (!_isManualMode)
                    {
                        // Geometry must succeed without a cancel before the scan speed is
                        // computed, because the speed depends on the _patchWidth set by
                        // SetPatchGeometry.
                        measurementConditionsOK = SetChartGeometry(out  pickingCornersCanceled) && !pickingCornersCanceled && SetScanSpeedAndDelayTime();
                    }
                    else
                    {
                        // Manual mode needs no geometry. It only moves to the fixed start position
                        // in visor coordinates and releases hold.
                        QUARORIODeviceConstants.I1_ResultType it0 = _deviceDllWrapper.UseVisorCoordinates(true);
                        QUARORIODeviceConstants.I1_ResultType it = _deviceDllWrapper.SetPosition(155.5f, 123f);
                        QUARORIODeviceConstants.I1_ResultType it2 = _deviceDllWrapper.HoldPosition(false);
                        measurementConditionsOK = CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { it0, it, it2 });
                    }

                    if (measurementConditionsOK)
                    {
                        int badScansForCurrentChart = 0;

                        int currentPatchIndex = 0;
                        int patchCount = ChartPage.Patches.Count;

                        int currentStripIndex = 0;

                        bool manualPatchMeasurement = _isPatchMode;
                        bool enableMeasurement = true;

                        // currentPatchIndex counts patches consumed, not a position: a scan step
                        // adds a whole strip, a single step adds one. When it reaches patchCount
                        // while patches are still unmeasured, the loop starts again from strip 0.
                        while (currentPatchIndex < patchCount)
                        {
                            // The calibration limit is checked before every step, so recalibration
                            // can happen in the middle of a page.
                            if (!CheckCalibrationLimit())
                            {
                                break;
                            }

                            if (MeasurementCanceled)
                            {
                                return;
                            }

                            Collection<int> patchIndexesOfStrip = null;
                            // Patch and manual modes measure one patch per step, chosen by its
                            // position in Patches rather than by strip.
                            if (manualPatchMeasurement || _isManualMode)
                            {
                                patchIndexesOfStrip = new Collection<int>();
                                patchIndexesOfStrip.Add(currentPatchIndex);
                            }
                            else
                            {
                                patchIndexesOfStrip = GetPatchIndexesForStrip(currentStripIndex);
                            }

                            if (MeasurePatchList(ChartPage.Patches, patchIndexesOfStrip, currentPatchIndex, patchCount, currentStripIndex, manualPatchMeasurement))
                            {
                                enableMeasurement = true;
                                LastActionSuccessful = true;

                                SetNextMeasurementStep(currentPatchIndex, currentStripIndex);
                                if (_isScanMode && !manualPatchMeasurement)
                                {
                                    AdjustScanSpeedAndDelayTime(true);
                                }
                            }
                            else
                            {
                                // On failure, the measuring highlight is replaced by error marks
                                // on the step's patches before the user is asked.
                                UserInterface.ResetMeasuringPatch();
                                MarkErrorPatches(patchIndexesOfStrip);
                                
                                // Declining ends the loop, but FinishMeasurement still runs after
                                // the break.
                                if (!CheckErrorAndContinue())
                                {
                                    UserInterface.MeasurementCanceled();
                                    break;
                                }
                                UserInterface.ResetErrorPatch();
                                if (_isScanMode && !manualPatchMeasurement)
                                {
                                    AdjustScanSpeedAndDelayTime(false);
                                }

                                // Retry ladder with _badScanRetries at 3. The first three failures
                                // of a step repeat it. The fourth, in scan mode, switches that
                                // strip to single-patch measurement. After that, any further
                                // failure skips the step as done and resets the count.
                                if (badScansForCurrentChart < _badScanRetries)
                                {
                                    enableMeasurement = false;
                                }
                                else if (badScansForCurrentChart == _badScanRetries && _isScanMode)
                                {
                                    enableMeasurement = false;
                                    manualPatchMeasurement = true;
                                }
                                else
                                {
                                    enableMeasurement = true;
                                    LastActionSuccessful = true;
                                }
                            }

                            if (!manualPatchMeasurement)
                            {
                                LogMeasurementSettings(currentStripIndex);
                            }

                            if (enableMeasurement)
                            {
                                // An accepted scan step moves on by the strip's patch count and to
                                // the next strip. Single steps move on by one patch, and to the
                                // next strip only when IsRowMeasured finds nothing left in it;
                                // that also returns a fallback strip to scanning.
                                // MeasurementCounter grows by the same amount, even for a skipped
                                // step.
                                if (_isScanMode && !manualPatchMeasurement)
                                {
                                    currentPatchIndex += patchIndexesOfStrip.Count;
                                    MeasurementCounter += patchIndexesOfStrip.Count;
                                    currentStripIndex += 1;
                                }
                                else
                                {
                                    currentPatchIndex++;
                                    MeasurementCounter++;
                                    if (IsRowMeasured(currentStripIndex))
                                    {
                                        currentStripIndex += 1;
                                        if (_isScanMode && manualPatchMeasurement)
                                        {
                                            manualPatchMeasurement = false;
                                        }
                                    }
                                }

                                badScansForCurrentChart = 0;
                            }
                            else
                            {
                                badScansForCurrentChart++;
                            }

                            // With scanning, reaching the end while patches are still unmeasured
                            // restarts from the first strip with the original patch-mode setting.
                            // MeasurePatchList returns success at once for steps with nothing left
                            // to measure.
                            if (_isScanMode && currentPatchIndex == patchCount && !QUARORIOBaseEyeOne.IsPageMeasured(ChartPage))
                            {
                                //patches that were not measured with scan
                                currentPatchIndex = 0;
                                currentStripIndex = 0;
                                manualPatchMeasurement = _isPatchMode;
                            }
                        }

                        FinishMeasurement();
                    } // if measurementConditionsOK
                }

                // Called whether or not setup passed. It acts only when measurementConditionsOK is
                // false and the run was not cancelled.
                RecallMeasurePatches(measurementConditionsOK, pickingCornersCanceled);
            }
            catch (Exception ex)
            {

                // Any exception during setup or measuring ends the run. It is traced, shown with a
                // single OK prompt, put in the status line and logged.
                Trace(ex, "MeasurePatches");

                RespondToMessage(QUARORIODeviceResource.ErrMsg_UnhandledExceptionAppThread, string.Empty,
                    new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Ok });

                UserInterface.SetStatusMessage(ex.Message, false);

                Logging.LogException(ex, ColorProofProductThread.ArtistProduct);
            }
            finally
            {
                // Runs after early returns too, so the running flag is always cleared. LogFinish
                // closes the log when logging is on.
                MeasurementRunning = false;
                LogFinish();
            }
        }

        /// <summary>
        /// True when NotMeasuredPatchCount finds no unmeasured patch left in the given strip.
        /// </summary>
        private bool IsRowMeasured(int rowIndex)
        {
            Collection<int> rowPatchIndexes = GetPatchIndexesForStrip(rowIndex);
            return (NotMeasuredPatchCount(rowPatchIndexes) == 0);
        }

        /// <summary>
        /// When the measurement limit is reached, clears the patch highlights and recalibrates. A
        /// cancel at any point returns false, which stops the loop.
        /// </summary>
        private bool CheckCalibrationLimit()
        {
            bool success = true;
            if (MeasurementLimitReached())
            {
                UserInterface.ResetErrorPatch();
                UserInterface.ResetMeasuringPatch();
                // CheckErrorAndContinue runs only when Calibrate fails, and its answer decides
                // whether the run goes on.
                if (!Calibrate() && !CheckErrorAndContinue())
                {
                    UserInterface.MeasurementCanceled();
                    success = false;
                }
            }

            if (MeasurementCanceled)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// In manual mode the status shows one-based patch numbers, so index 3 of 20 reads 4 and
        /// 20. Other modes show the one-based strip number. Both highlights are then cleared before
        /// the new step is marked.
        /// </summary>
        private void SetCurrentMeasurementStep(int patchIndex, int patchCount, int rowIndex)
        {
            if (_isManualMode)
            {
                UserInterface.SetStatusMessage(String.Format(QUARORIODeviceResource.EyeOneIO_MeasureControl_StatusPatchMeasurementStart1,
                        Convert.ToString((patchIndex + 1), System.Globalization.NumberFormatInfo.InvariantInfo),
                        Convert.ToString(patchCount, System.Globalization.NumberFormatInfo.InvariantInfo)), false);
            }
            else
            {
                UserInterface.SetStatusMessage(String.Format(QUARORIODeviceResource.EyeOneIO_MeasureControl_StatusStripMeasurementRunning,
                    Convert.ToString((rowIndex + 1), System.Globalization.NumberFormatInfo.InvariantInfo)), false);
            }

            UserInterface.ResetMeasuringPatch();
            UserInterface.ResetErrorPatch();
        }

        /// <summary>
        /// Measures one step in one of three ways: a spot at mapped coordinates, a spot picked by
        /// the user, or an automatic strip scan. It then copies the Lab and spectral results into
        /// the patches. Results are accepted only when the wrapper returns exactly one reading per
        /// requested patch. A count mismatch returns false without reporting an error, while a
        /// non-OK status goes to WrapMesureError.
        /// </summary>
        private bool MeasurePatchList(List<IChartPatch> patchList, Collection<int> patchIndexes, int patchIndex, int patchCount, int rowIndex, bool patchMode)
        {
            SetDeviceMeasureControlInfo();
            UserInterface.ResetDeviceInformation();

            bool measurementSuccessful = false;
            bool scanMode = false;
            bool paramSetSuccessful = false;
            QUARORIODeviceConstants.I1_ResultType resultType = QUARORIODeviceConstants.I1_ResultType.eNoError;

            SetCurrentMeasurementStep(patchIndex, patchCount, rowIndex);

            if (NotMeasuredPatchCount(patchIndexes) == 0)
            {
                //this should never happen as the number of not measured patches in the strip is checked in the MeasurePatches function
                return true;
            }

            MarkMeasurementPatches(patchIndexes);

            // Moves to the patch's mapped coordinates and measures there. CheckActionsResults
            // judges both the move and the measurement.
            if (patchMode)
            {
                double xPosBefore, yPosBefore;
                IChartPatch patch = patchList[patchIndexes[0]];
                GetAbsoluteCoordinates(patch.X, patch.Y, out xPosBefore, out yPosBefore);
                QUARORIODeviceConstants.I1_ResultType it0 = _deviceDllWrapper.SetPosition((float)xPosBefore, (float)yPosBefore);
                resultType = _deviceDllWrapper.MeasureSinglePatch();
                paramSetSuccessful = CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { it0, resultType});
            }
            else if (_isManualMode)
            {
                float x, y;
                // Arms the key in visor coordinates and waits for the button. The picked position
                // is measured after leaving visor coordinates; the head is then set to the same
                // spot in visor coordinates and released. If the wait fails, paramSetSuccessful
                // stays false and WrapMesureError receives the initial OK status, which reports
                // nothing.
                QUARORIODeviceConstants.I1_ResultType it0 = _deviceDllWrapper.UseVisorCoordinates(true);

                _deviceDllWrapper.KeyPressed();  // start picking the patch

                if (WaitForDeviceButton())
                {
                    if (_deviceDllWrapper.Isi1ProV2)
                    {
                        _deviceDllWrapper.SetOption("IndicatorLedKey", "IndicatorLedIOPositionAccept");
                    }


                    //GetCurrentPosition
                    QUARORIODeviceConstants.I1_ResultType it = _deviceDllWrapper.GetPosition(out x, out y);
                    Console.Beep();

                    QUARORIODeviceConstants.I1_ResultType it2 = _deviceDllWrapper.UseVisorCoordinates(false);
                    QUARORIODeviceConstants.I1_ResultType it3 = _deviceDllWrapper.SetPosition(x, y);
                    resultType = _deviceDllWrapper.TriggerMeasurement();


                    QUARORIODeviceConstants.I1_ResultType it02 = _deviceDllWrapper.UseVisorCoordinates(true);
                    QUARORIODeviceConstants.I1_ResultType it4 = _deviceDllWrapper.SetPosition(x, y);
                    QUARORIODeviceConstants.I1_ResultType it5 = _deviceDllWrapper.UseVisorCoordinates(false);
                    QUARORIODeviceConstants.I1_ResultType it6 = _deviceDllWrapper.HoldPosition(false);
                    
                    paramSetSuccessful = CheckActionsResults(new QUARORIODeviceConstants.I1_ResultType[] { it0, it, 
                                                            it2, it3, it02, it4, it5, it6 });

                }
            }
            else
            {
                float scanStartPosX, scanStartPosY, scanEndPosX, scanEndPosY;
                SetStripScanCoordinates(rowIndex, out scanStartPosX, out scanStartPosY, out scanEndPosX, out scanEndPosY);

                SetDeviceMeasureControlInfo();
                UserInterface.ResetDeviceInformation();

                resultType = _deviceDllWrapper.ScanAutomatic(scanStartPosX, scanEndPosX, scanStartPosY, scanEndPosY, 1, patchIndexes.Count);
                scanMode = true;
                // The scan result is the only status on this path, so the parameter flag is simply
                // set.
                paramSetSuccessful = true;
            }


            if (paramSetSuccessful && resultType == QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                string availableResultIndexes = _deviceDllWrapper.GetOption("AvailableResultIndexesKey");

                int measurementResultsCount = _deviceDllWrapper.StripLabMeasureResults.Count;

                if (measurementResultsCount == patchIndexes.Count)
                {
                    List<List<double>> stripResultsLab = _deviceDllWrapper.StripLabMeasureResults;
                    List<List<double>> stripResultsSpectral = _deviceDllWrapper.StripSpectralMeasureResults;
                    if (stripResultsLab != null && stripResultsSpectral != null)
                    {
                        Collection<double> spectralValues = new Collection<double>();
                        measurementSuccessful = true;
                        for (int i = 0; i < patchIndexes.Count; i++)
                        {
                            // Readings are matched to patches by position: result i belongs to
                            // patchIndexes[i]. The spectrum colour is added to every patch.
                            PatchBuffer = patchList[patchIndexes[i]];
                            ChannelsValuesBuffer.Clear();
                            spectralValues.Clear();

                            foreach (double tmp in stripResultsLab[i])
                            {
                                ChannelsValuesBuffer.Add(tmp);
                            }
                            foreach (double tmp in stripResultsSpectral[i])
                            {
                                spectralValues.Add(tmp);
                            }

                            // add the spectrum color of the measurement
                            PatchBuffer.AddColor(new BraraNexSpectrum(spectralValues, SpectrumChannelKeys));
                            // CreateMeasureColor should not be called when the Ignore "Already Measured" flag is not checked or
                            // when the patch is already measured to avoid resetting of the measure color.
                            // In this way the histogram graphics will be updated.
                            if (IgnoreMeasuredFlag || !PatchBuffer.Measured)
                            {
                                // Creates correspondingly "Measured" and "Spectrum" colors.
                                // This function must be always called after a "Measured" color 
                                // is added to the patch in order to compute the histogram.
                                CreateMeasureColor();
                            }
                        }
                    }
                }

                LogMeasurement(patchIndexes.Count, measurementResultsCount);
            }
            else
            {
                measurementSuccessful = false;
                WrapMesureError(resultType);
            }

            // The direction flag flips after every strip scan attempt, whether it succeeded or
            // not.
            if (scanMode)
            {
                _isReverseScanDirection = !_isReverseScanDirection;
            }

            SetDeviceMeasureControlInfo();
            UserInterface.ResetDeviceInformation();

            return measurementSuccessful;
        }

        /// <summary>
        /// Chooses how a failed measurement is surfaced. Exceptions and an uncalibrated device
        /// retry silently first. Invalid arguments and illegal positions prompt with Cancel only.
        /// Recognition, open and placement failures only show a status message. Any other non-OK
        /// code prompts as a lost connection. OK does nothing.
        /// </summary>
        private void WrapMesureError(QUARORIODeviceConstants.I1_ResultType measureError)
        {
            switch (measureError)
            {
                case QUARORIODeviceConstants.I1_ResultType.eNoError:
                    break;
                case QUARORIODeviceConstants.I1_ResultType.eException:
                    WrapCurrentError(measureError, ErrorType.SilentRetry, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                        new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                    break;
                case QUARORIODeviceConstants.I1_ResultType.eInvalidArgument:
                case QUARORIODeviceConstants.I1_ResultType.eIllegalPosition:
                    WrapCurrentError(measureError, ErrorType.PromptMessage, QUARORIODeviceResource.EyeOneIO_MeasureControl_ErrorInvalidArgument, 1,
                        new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                    break;
                case QUARORIODeviceConstants.I1_ResultType.eDeviceNotOpen:
                case QUARORIODeviceConstants.I1_ResultType.eStripRecognitionFailed:
                case QUARORIODeviceConstants.I1_ResultType.eI1NotPlacedProperly:
                    // no apertur or measurement was not completely successfull
                    WrapCurrentError(measureError, ErrorType.StatusMessage, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorMeasurementFailed, 10,
                        new QUARORIODeviceConstants.MessageBoxAnswer[] { });
                    break;
                case QUARORIODeviceConstants.I1_ResultType.eDeviceNotCalibrated:
                    WrapCurrentError(measureError, ErrorType.SilentRetry, QUARORIODeviceResource.EyeOne_MeasureControl_ErrorMeasurementFailed, 10,
                        new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                    break;
                default:
                    WrapCurrentError(measureError, ErrorType.PromptMessage, QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, 10,
                        new QUARORIODeviceConstants.MessageBoxAnswer[] { QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry, QUARORIODeviceConstants.MessageBoxAnswer.Cancel });
                    break;
            }
        }

        /// <summary>
        /// Reports the finished step one-based, by patch number in manual mode and by strip number
        /// otherwise, and clears the error highlight.
        /// </summary>
        private void SetNextMeasurementStep(int patchIndex, int rowIndex)
        {
            string statusMessage = string.Empty;
            if (_isManualMode)
            {
                statusMessage = String.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusPatchMeasurementDone1,
                    Convert.ToString((patchIndex + 1), System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            else
            {
                statusMessage = String.Format(QUARORIODeviceResource.EyeOne_MeasureControl_StatusStripMeasurementDone1,
                    Convert.ToString((rowIndex + 1), System.Globalization.NumberFormatInfo.InvariantInfo));
            }

            UserInterface.SetStatusMessage(statusMessage, false);
            UserInterface.ResetErrorPatch();
        }

        /// <summary>
        /// Clears the highlights, sends the head home, releases hold and switches the foil off. No
        /// status is checked, so it also runs after failures.
        /// </summary>
        private void SetDeviceToInitialState()
        {
            UserInterface.ResetMeasuringPatch();
            UserInterface.ResetErrorPatch();
            _deviceDllWrapper.GoToHomePosition();
            _deviceDllWrapper.HoldPosition(false);


            QUARORIODeviceConstants.I1_ResultType result = _deviceDllWrapper.EnableElectrostaticFoil(false);
        }

        /// <summary>
        /// Does nothing after a cancel. Manual runs always end with the device reset and the
        /// success text. Other runs set ChartPage.Measured from IsPageMeasured, and reset the
        /// device and show the text only when the whole page is measured.
        /// </summary>
        private void FinishMeasurement()
        {
            string finishMessage = string.Empty;
            if (_isManualMode)
            {
                finishMessage = QUARORIODeviceResource.EyeOne_MeasureControl_StatusPatchesMeasuredOK;
            }
            else
            {
                finishMessage = QUARORIODeviceResource.EyeOne_MeasureControl_StatusPageMeasuredOK;
            }

            if (!MeasurementCanceled)
            {
                if (_isManualMode)
                {
                    SetDeviceToInitialState();
                    UserInterface.SetStatusMessage(finishMessage, false);
                    return;
                }

                ChartPage.Measured = QUARORIOBaseEyeOne.IsPageMeasured(ChartPage);
                if (ChartPage.Measured)
                {
                    SetDeviceToInitialState();
                    UserInterface.SetStatusMessage(finishMessage, false);
                }
            }
        }

        /// <summary>
        /// Handles a run whose setup did not reach the measuring loop. If picking was cancelled,
        /// the UI is told and the device is reset. Otherwise CheckErrorAndContinue decides:
        /// continuing calls MeasurePatches again from the top as a nested call, and refusing
        /// cancels and resets.
        /// </summary>
        private void RecallMeasurePatches(bool measurementConditionsOK, bool pickingCornersCanceled)
        {
            if (MeasurementCanceled)
            {
                return;
            }

            if (!measurementConditionsOK)
            {
                if (!pickingCornersCanceled)
                {
                    if (CheckErrorAndContinue())
                    {
                        if (!MeasurementCanceled)
                        {
                            MeasurePatches();
                        }
                    }
                    else
                    {
                        UserInterface.MeasurementCanceled();
                        SetDeviceToInitialState();
                    }
                }
                else
                {
                    UserInterface.MeasurementCanceled();
                    SetDeviceToInitialState();
                }
            }
        }

        /// <summary>
        /// Decides whether to retry after an error. Status-message errors beep, show the text for
        /// 1.5 seconds and retry. Other errors loop up to CurrentErrorMaxRetries: prompt errors
        /// always ask, while silent ones answer ResetAndRetry themselves in the first round and ask
        /// from the second. OK or Retry continues, Cancel stops. The device key is reset before
        /// returning.
        /// </summary>
        protected bool CheckErrorAndContinue()
        {

            bool shouldRetry = false;
            QUARORIODeviceConstants.MessageBoxAnswer buttonPressed = QUARORIODeviceConstants.MessageBoxAnswer.Cancel;
            if (CurrentErrorType != ErrorType.StatusMessage)
            {
                int retryCount = 1;
                do
                {
                    if (!MeasurementCanceled)
                    {
                        if (CurrentErrorType == ErrorType.PromptMessage ||
                            (CurrentErrorType == ErrorType.SilentRetry && retryCount > 1))
                        {
                            Console.Beep();
                            buttonPressed = RespondToMessage(CurrentErrorMessage, string.Empty, CurrentAnswersToArray());
                        }
                        else
                        {
                            buttonPressed = QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry;
                        }



                        if (buttonPressed == QUARORIODeviceConstants.MessageBoxAnswer.ResetAndRetry)
                        {
                            UserInterface.ResetErrorPatch();
                            // A reset restarts the SDK when the error was an exception or this is
                            // not the first round, then calibrates and sends options. In the first
                            // round it only recalibrates if the device reports it is not
                            // calibrated, otherwise it just sends options again.
                            if (CurrentErrorCode == QUARORIODeviceConstants.I1_ResultType.eException || retryCount > 1)
                            {
                                if (IsConnected())
                                {
                                    if (RestartSdk())
                                    {
                                        shouldRetry = Calibrate() && SetOptions();
                                    }
                                }
                            }
                            else if (IsConnected())
                            {
                                if (DeviceNotCalibrated())
                                {
                                    shouldRetry = Calibrate() && SetOptions();
                                }
                                else
                                {
                                    shouldRetry = SetOptions();
                                }
                            }
                        }
                        else if (buttonPressed == QUARORIODeviceConstants.MessageBoxAnswer.Ok ||
                            buttonPressed == QUARORIODeviceConstants.MessageBoxAnswer.Retry)
                        {
                            shouldRetry = true;
                        }
                        else if (buttonPressed == QUARORIODeviceConstants.MessageBoxAnswer.Cancel)
                        {
                            shouldRetry = false;
                        }
                    }

                    retryCount++;
                } while (buttonPressed != QUARORIODeviceConstants.MessageBoxAnswer.Cancel && !shouldRetry
                     && retryCount <= CurrentErrorMaxRetries && !MeasurementCanceled);
            }
            else
            {
                Console.Beep();
                UserInterface.SetStatusMessage(CurrentErrorMessage, false);
                System.Threading.Thread.Sleep(1500);
                shouldRetry = true;
            }

            _deviceDllWrapper.KeyPressed(); // reset the key device

            return shouldRetry;
        }
        #endregion

        #region Optional functions

        /// <summary>
        /// Rejects null or empty pages, and template patch sizes outside 6–20 in X or 7–20 in Y.
        /// Pages with all three refpoint properties also need a larger bottom-left Y than top-left
        /// Y, a bottom-right X beyond both left points, and equal left X and bottom Y values.
        /// Top-left 10,10, bottom-left 10,200 and bottom-right 300,200 pass; moving bottom-left to
        /// 11,200 fails.
        /// </summary>
        protected override bool IsPageValid(IChartPage page)
        {
            bool valid = true;
            if (page == null || page.Patches == null || page.Patches.Count == 0)
            {
                valid = false;
            }
            else
            {
                QUARORIOTemplateWraper wrapper = new QUARORIOTemplateWraper();
                wrapper.ChartPageProperties = page.TemplateProperties;
                if (wrapper.PatchSizeX < 6 || wrapper.PatchSizeX > 20 ||
                    wrapper.PatchSizeY < 7 || wrapper.PatchSizeY > 20)
                {
                    //wrong patchsize for device
                    valid = false;
                }
                if (wrapper.ChartPageProperties.Contains("refpointTopLeft:") &&
                    wrapper.ChartPageProperties.Contains("refpointBottomLeft:") &&
                    wrapper.ChartPageProperties.Contains("refpointBottomRight:"))
                {
                    if (wrapper.RefBottomLeftY <= wrapper.RefTopLeftY || wrapper.RefBottomRightX <= Math.Max(wrapper.RefTopLeftX, wrapper.RefBottomLeftX))
                    {
                        //wrong cornerpoints for device
                        valid = false;
                    }
                    else if (wrapper.RefTopLeftX != wrapper.RefBottomLeftX || wrapper.RefBottomLeftY != wrapper.RefBottomRightY)
                    {
                        //wrong distance between points
                        valid = false;
                    }
                }
            }
            return valid;
        }



        /// <summary>
        /// Closes and disposes the wrapper when one exists.
        /// </summary>
        protected override void DisposeInternal()
        {
            if (_deviceDllWrapper != null)
            {
                _deviceDllWrapper.CloseDeviceAndDispose();
            }
        }

        public override bool SupportsAutomaticRemeasure
        {
            get { return false; }
        }



        /// <summary>
        /// Keeps the default settings from the field initialiser unless LoadFromFile returns an
        /// object for DeviceSettingsIO.xml.
        /// </summary>
        private void InitCustomSettings()
        {
            DeviceSettingsIO tmp = DeviceSettingsIO.LoadFromFile("DeviceSettingsIO.xml");

            if (tmp != null)
            {
                _settings = tmp;
            }
        }






        #endregion

        #region Logging stuff

        /// <summary>
        /// Does nothing unless the settings enable logging. File.CreateText creates or overwrites
        /// the named file, so each instance starts a fresh log.
        /// </summary>
        private void InitLogFile()
        {
            _useLogFile = _settings.UseLogFile;
            if (!_useLogFile)
            {
                return;
            }


            _logFile = System.IO.File.CreateText(_settings.LogFile);

            if (_logFile == null)
            {
                _useLogFile = false;
            }
        }

        /// <summary>
        /// Writes the header with device identity, integration time, table speed and delay read
        /// from the wrapper, plus the sample and aperture settings. It flushes so the header
        /// reaches the file before measuring starts.
        /// </summary>
        private void LogDeviceSettingsSettings()
        {
            if (!_useLogFile)
            {
                return;
            }

            _logFile.WriteLine("========================================================================");
            _logFile.WriteLine("    LOG STARTED: " + DateTime.Now.ToString());
            _logFile.WriteLine("========================================================================");

            _logFile.WriteLine("{0,30} : {1}", "Device", _name);
            _logFile.WriteLine("{0,30} : {1} - {2}", "i1 SerialNumber", _deviceDllWrapper.RetrieveDeviceSerialNumber(), _deviceDllWrapper.DeviceRevisionVersion);
            _logFile.WriteLine("{0,30} : {1}", "i1 IntegrationTime", _deviceDllWrapper.DeviceIntegrationTime);
            _logFile.WriteLine("{0,30} : {1}", "iO ScanSpeed", _deviceDllWrapper.DeviceScanSpeed);
            _logFile.WriteLine("{0,30} : {1}", "iO DelayTime", _deviceDllWrapper.DeviceScanDelayTime);
            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.WriteLine("{0,30} : {1}", "SamplesPerPatch", _settings.SamplesPerPatch);
            _logFile.WriteLine("{0,30} : {1}", "MinApertureSize",_settings.ApertureSizeMin);
            _logFile.WriteLine("{0,30} : {1}", "MaxApertureSize", _settings.ApertureSizeMax);
            _logFile.Flush();
        }

        
        /// <summary>
        /// Called once per SetScanSpeedAndDelayTime, after the speed has been set to the maximum,
        /// so the logged actual speed equals MaxSpeed.
        /// </summary>
        private void LogInitialMeasurementSettings(float minIntegrationTime, float integrationTime)
        {
            if (!_useLogFile)
            {
                return;
            }

            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.WriteLine("Measurement parameters");
            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.WriteLine("i1 IntegrationTime     = {0}", integrationTime);
            _logFile.WriteLine("i1 Min IntegrationTime = {0}", minIntegrationTime);
            _logFile.WriteLine("i1 Delay Time          = {0}", _actualDelayTime);
            _logFile.WriteLine("iO Scan Speed          = {0,-4}  MinSpeed ={1,-4}  MaxSpeed ={2,-4}", _actualScanSpeed,
                _minScanSpeed, _maxScanSpeed);
            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.Flush();
        }

        /// <summary>
        /// Records requested versus returned readings for each step. It does not flush, so the line
        /// reaches the file with the next flush or close.
        /// </summary>
        private void LogMeasurement(int patchCount, int sampleCount)
        {
            if (!_useLogFile)
            {
                return;
            }

            _logFile.WriteLine("Measurement (Patches/Recognized) = {0}/{1}", patchCount, sampleCount);
        }

        /// <summary>
        /// Called after every step outside single-patch measurement, including failures. The speed
        /// it records has already been adjusted for the next attempt.
        /// </summary>
        private void LogMeasurementSettings(int currentMeasurement)
        {
            if (!_useLogFile)
            {
                return;
            }

            _logFile.WriteLine("Measuring row {0,3} with {1,-4} " + "mm/s.", currentMeasurement,
                _actualScanSpeed, _actualDelayTime);
            _logFile.Flush();
        }


        /// <summary>
        /// Closes the writer and turns logging off. Any later log call on this instance does
        /// nothing, including in a later MeasurePatches run or a nested retry's outer call.
        /// </summary>
        private void LogFinish()
        {
            if (!_useLogFile)
            {
                return;
            }

            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.WriteLine("    " + "LOG FINISHED: " + DateTime.Now.ToString());
            _logFile.WriteLine("------------------------------------------------------------------------");
            _logFile.WriteLine("\n\n");

            _logFile.Close();
            _useLogFile = false;
        }
        #endregion
    }
}
