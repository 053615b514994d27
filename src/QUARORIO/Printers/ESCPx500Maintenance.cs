/*
 * Holds one printer's maintenance settings and exposes them as properties that an attribute-driven
 * property grid and an XML serializer read and write. Two button-style string properties start a
 * head-clean or nozzle-check job on the adapter's installed printer, and plain numeric and bool
 * properties hold job-count frequencies. Automatic calibration, calibration verification and
 * check-and-clean each keep a day set, an interval in weeks, a start time, a scheduler start time
 * and a last execution time. The calibration pickers build their choices from the adapter's
 * calibration container pool and only list sets once Printer is assigned. The four delta
 * properties clamp their input and copy it into an AutoCalibrationSettings object, which backs the
 * IAutoCalibrationSettings members.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.DeviceCalibration;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;
using System.Globalization;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Maintenance settings for one printer instance. Each scheduled task (automatic calibration,
    /// calibration verification, check-and-clean) has two kinds of properties. The XML-serialized
    /// ones only store values. The QUARORIODisplay ones also restart that task's countdown and
    /// raise PropertyChanged. Loading a file therefore never resets a running schedule, while an
    /// operator edit always does.
    /// </summary>
    [QUARORIOXmlSerializable("Maintenance")]
    public class ESCPx500Maintenance : PrinterMaintenanceBase, ICleanHeadJobCountable, INozzleTestJobCountable, IAutoCaliTimerable, IAutoCalibrationSettings, ICaliStatusChangedActions, IAutoCheckAndClean
    {
        #region private const fields

        /// <summary>
        /// Returned as text by MinIntervalInWeeks and MaxIntervalInWeeks, which the interval
        /// display attributes name as their minimum and maximum value methods. The interval setters
        /// themselves only reject zero or less and apply no upper bound, so 60 assigned from code
        /// or XML is still stored.
        /// </summary>
        private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
        private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";
        /// <summary>
        /// Bounds that SetValue applies in the four delta setters; for example 200 is stored as
        /// 128, -3 as 0 and 2.46 as 2.5.
        /// </summary>
        private const double MAX_DELTA_VALUE = 128d;
        private const double MIN_DELTA_VALUE = 0d;
        /// <summary>
        /// Bounds for the display setter of the pre-check threshold only; 0.04 becomes 0.1 and 7
        /// becomes 4. AutoCaliPreCheckThresholdVal stores its value without these bounds.
        /// </summary>
        private const double MIN_PRE_CHECK_THRESHOLD = 0.1;
        private const double MAX_PRE_CHECK_THRESHOLD = 4;

        #endregion private const fields

        #region private fields

        /// <summary>
        /// Intervals of the three schedules start at one week, and their setters keep them at one
        /// or more because zero or negative input returns early.
        /// </summary>
        private int _autoCaliRepeatIntervalWeeks = 1;
        private int _caliVerificationRepeatIntervalWeeks = 1;
        private int _autoCheckAndCleanRepeatIntervalWeeks = 1;
        /// <summary>
        /// Day sets for automatic calibration, verification and check-and-clean. The display
        /// setters replace them with the assigned object, and the serialized string properties
        /// rebuild them from text.
        /// </summary>
        private QUARORIO.CPTypes.Scheduler.SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
        private QUARORIO.CPTypes.Scheduler.SelectedDaysInWeek _selectedDaysForCaliVerification = new SelectedDaysInWeek();
        private QUARORIO.CPTypes.Scheduler.SelectedDaysInWeek _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek();
        /// <summary>
        /// Exposed only through FirstCheck; nothing in this class reads it or changes it after this
        /// initial true.
        /// </summary>
        private bool _firstCheck = true;
        /// <summary>
        /// Backs CalibrationRulesPreffered and CalibrationRules. The delta setters and the
        /// constraints setter write into it, so its rules reflect only values assigned through
        /// those properties since construction.
        /// </summary>
        private IAutoCalibrationSettings _autoCaliConstraints = new AutoCalibrationSettings();
        /// <summary>
        /// Starts at the construction time, while the two calibration scheduler start times start
        /// at DateTime.MinValue.
        /// </summary>
        private DateTime _autoCheckAndCleanSchedulerStartTime = System.DateTime.Now;
        private DateTime _autoCheckAndCleanLastExecutionTime = DateTime.MinValue;
        private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
        private DateTime _caliVerificationSchedulerStartTime = DateTime.MinValue;
        /// <summary>
        /// DateTime.MinValue marks no run since the schedule was last changed; each countdown reset
        /// for automatic calibration writes that value here.
        /// </summary>
        private DateTime _lastExecutionTime = DateTime.MinValue;
        private DateTime _lastCaliVerificationExecutionTime = DateTime.MinValue;
        /// <summary>
        /// Selected calibration set of each calibration schedule. Guid.Empty is the "not activated"
        /// entry of the pickers, and CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID stands for every
        /// activated set.
        /// </summary>
        private System.Guid _autoCali;
        private System.Guid _caliVerificationID;
        /// <summary>
        /// Raw stored pre-check threshold; zero or less makes the AutoCaliPreCheckThreshold getter
        /// derive a value instead.
        /// </summary>
        private double _preCheckThreshold;
        /// <summary>
        /// Start times of the three schedules. Each is written by a serialized text property, a
        /// display text property and a serialized DateTime property.
        /// </summary>
        private DateTime _startTime;
        private DateTime _startTimeForCaliVerification;
        private DateTime _autoCheckAndCleanStartDateTime;
        /// <summary>
        /// Default delta thresholds. They reach _autoCaliConstraints only once the matching
        /// property setter runs, not at construction.
        /// </summary>
        private double _averageDeltaE = 1;
        private double _averageDeltaL = 1;
        private double _maxDeltaE = 5;
        private double _maxDeltaL = 5;
        private DateTime _nextExecutionTime;
        private bool _enableAutoCaliPreCheck;
        /// <summary>
        /// Taken from the adapter's environment in the constructor; RetrieveAvailableCalis needs
        /// both it and _printer to return any sets.
        /// </summary>
        private ICaliContainerPool _caliContainerPool;
        private PrinterBase _printer;
        /// <summary>
        /// One collection shared by both picker source methods. Each call clears and refills this
        /// same object and returns it, so a result kept from one call changes with the next call to
        /// either method.
        /// </summary>
        private QUARORIOPropertyItemCollection _availableCalis;
        private AdapterBase _adapter;
        private AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;
        private bool _startAutoCaliWizardForCalibrationOutdated;

        /// <summary>
        /// Protected, so derived classes can read and write these fields directly, without going
        /// through the clamping in the property setters.
        /// </summary>
        protected int _CleanHeadFrequency;
        protected int _NozzleTestFrequency;
        protected bool _nozzlePattern2;

        #endregion private fields

        #region ctor

        /// <summary>
        /// The adapter's caliset environment must implement IPrinterModelCapabilitiesEnvironment,
        /// or the explicit cast throws InvalidCastException. Printer is not assigned here, so the
        /// calibration pickers stay empty until a caller sets it.
        /// </summary>
        public ESCPx500Maintenance(AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
            _caliContainerPool = ((QUARORIO.CP.Printer.PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)_adapter.CurrentInstanceConfigurationForCaliset.Environment).CaliContainerPool;

            // Sets both calibration selections to Guid.Empty and creates the shared picker
            // collection before any property is read.
            InitData();
        }

        private void InitData()
        {
            _autoCali = Guid.Empty;
            _caliVerificationID = Guid.Empty;
            _availableCalis = new QUARORIOPropertyItemCollection();
        }

        #endregion ctor

        /// <summary>
        /// Returns the localized maintenance-services text, so any list or grid that shows this
        /// object through ToString shows that label.
        /// </summary>
        public override string ToString()
        {
            return Resources.MaintenanceServices;
        }

        /// <summary>
        /// Returns false for every MaintenanceFunctions value. Head clean and nozzle check run
        /// through the CleanHeads and NozzleTest setters instead.
        /// </summary>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            return false;
        }

        /// <summary>
        /// Works as a button. The getter always gives an empty string, assigning any non-empty
        /// string starts one head-clean job, and null or empty does nothing.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
        [QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", Priority = 4,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CleanHeads",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("Maintenance")]
        public string CleanHeads
        {
            get
            {
                return string.Empty;
            }
            set
            {
                string dummy = value;
                if (string.IsNullOrEmpty(dummy)) return;
                try
                {
                    // Takes the printer from the adapter on each press, not from the Printer
                    // property. The capabilities must be EpMaintenance; a failed cast, job
                    // creation or start lands in the empty catch, so the setter returns normally
                    // and reports nothing.
                    var printer = _adapter.InstalledPrinter;
                    var capability = ((EpMaintenance)printer.GetMaintenanceCapabilities()).HeadClean;
                    var maintenance = printer.CreateMaintenanceJob(capability);
                    printer.BeginExecute(maintenance);
                    // Logs the state the job has when BeginExecute returns, not its final outcome.
                    Trace.WriteLine($"Reached state '{maintenance.State}'");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Negative counts are stored as 0, so -5 becomes 0 while 0 and any positive value are kept
        /// unchanged; there is no upper bound.
        /// </summary>
        [QUARORIODisplay("Clean Print Heads after Number of Jobs", "Automated Services", "Frequency of clean heads in jobs.", Priority = 3, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CleanHeadFrequencyInJobs",
            CategoryNameSearchValue = "AutomatedServices",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        [QUARORIOXmlSerializeProperty(NodeName = "CleanHeadFrequency")]
        public int CleanHeadFrequency
        {
            get
            {
                return this._CleanHeadFrequency;
            }
            set
            {
                if (value < 0)
                {
                    this._CleanHeadFrequency = 0;
                }
                else
                {
                    this._CleanHeadFrequency = value;
                }
            }
        }

        /// <summary>
        /// Same button pattern as CleanHeads: a non-empty assignment starts one job for the
        /// NozzleCheck capability, and errors are dropped in the same way.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
        [QUARORIODisplay("Nozzle Test", "Utilities", "Test the nozzle pattern.", Priority = 5, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "NozzleTest",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("Maintenance")]
        public string NozzleTest
        {
            get
            {
                return string.Empty;
            }
            set
            {
                string dummy = value;
                if (string.IsNullOrEmpty(dummy)) return;
                try
                {
                    var printer = _adapter.InstalledPrinter;
                    var capability = ((EpMaintenance)printer.GetMaintenanceCapabilities()).NozzleCheck;
                    var maintenance = printer.CreateMaintenanceJob(capability);
                    printer.BeginExecute(maintenance);
                    Trace.WriteLine($"Reached state '{maintenance.State}'");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same clamping as CleanHeadFrequency: -2 is stored as 0, and 0 or positive counts stay as
        /// given.
        /// </summary>
        [QUARORIODisplay("Print Nozzle Pattern after Number of Jobs", "Automated Services", "Frequency of nozzle tests in jobs.", Priority = 4, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "NozzleTestFrequencyInJobs",
            CategoryNameSearchValue = "AutomatedServices",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        [QUARORIOXmlSerializeProperty(NodeName = "NozzleTestFrequency")]
        public int NozzleTestFrequency
        {
            get
            {
                return this._NozzleTestFrequency;
            }
            set
            {
                if (value < 0)
                {
                    this._NozzleTestFrequency = 0;
                }
                else
                {
                    this._NozzleTestFrequency = value;
                }
            }
        }

        /// <summary>
        /// Virtual, so a derived class can override how this flag is read and stored; here it is a
        /// plain serialized value.
        /// </summary>
        [QUARORIODisplay("Print Nozzle Pattern in Job, after Images", "Automated Services", "Print nozzle pattern after print job.", Priority = 5, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "NozzlePatternAfter",
            CategoryNameSearchValue = "AutomatedServices",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        [QUARORIOXmlSerializeProperty(NodeName = "NozzlePattern2")]
        public virtual bool NozzlePattern2
        {
            get
            {
                return this._nozzlePattern2;
            }
            set
            {
                this._nozzlePattern2 = value;
            }
        }

        #region IAutoCheckAndClean
        /// <summary>
        /// True only when at least one check-and-clean day is selected. An interval or start time
        /// alone does not make the schedule count as in use.
        /// </summary>
        public bool AutoCheckAndCleanInUse
        {
            get
            {
                return this._selectedDaysForAutoCheckAndClean.IsAnyDaySelected;
            }
        }

        /// <summary>
        /// Serialized form of the check-and-clean interval. It shares the field with the display
        /// property but leaves the countdown alone. A stored 0 or less is ignored, so the previous
        /// value, one week by default, remains.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanRepeatIntervalInWeeks")]
        public int AutoCheckAndCleanRepeatIntervalInWeeks
        {
            get
            {
                return this._autoCheckAndCleanRepeatIntervalWeeks;
            }
            set
            {
                if (value <= 0) return;
                this._autoCheckAndCleanRepeatIntervalWeeks = value;
            }
        }

        /// <summary>
        /// An input of zero or less returns before anything changes, so neither the countdown nor
        /// the event is touched. For example 0 keeps the old interval, while 3 stores 3, restarts
        /// the countdown and raises the event.
        /// </summary>
        [QUARORIODisplay("Repeat Interval (Weeks)", "Automatic Maintenance Scheduler", "Frequency of Automatic Maintenance in weeks.", Priority = 3, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanRepeatIntervalInWeeks",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "",
            MaximumValueMethod = "MaxIntervalInWeeks",
            MinimumValueMethod = "MinIntervalInWeeks")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public int AutoCheckAndCleanRepeatIntervalInWeeksDisplay
        {
            get
            {
                return this._autoCheckAndCleanRepeatIntervalWeeks;
            }
            set
            {
                if (value <= 0) return;
                this._autoCheckAndCleanRepeatIntervalWeeks = value;
                //restart the uiCountdown
                this.AutoCheckAndCleanSchedulerStartTime = System.DateTime.Now;
                this.AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The setter stores the assigned object itself and then restarts the countdown. The getter
        /// hands out the live object, so changes made to it directly neither restart the countdown
        /// nor raise the event.
        /// </summary>
        [QUARORIODisplay("Day of the Week", "Automatic Maintenance Scheduler", "Check and clean print heads on selected days.", Priority = 2, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanDaysInWeek",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDaysForCheckAndClean
        {
            get
            {
                return this._selectedDaysForAutoCheckAndClean;
            }
            set
            {
                this._selectedDaysForAutoCheckAndClean = value;
                //restart the uiCountdown
                this.AutoCheckAndCleanSchedulerStartTime = System.DateTime.Now;
                this.AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Text form of the check-and-clean days for XML. The setter builds a new
        /// SelectedDaysInWeek from the text and keeps the countdown as it is.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "SelectedDaysForCheckAndCleanInWeek")]
        public string SelectedDaysForCheckAndCleanInWeek
        {
            get { return this._selectedDaysForAutoCheckAndClean.ToString(); }
            set { this._selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek(value); }
        }

        /// <summary>
        /// Reference point of the check-and-clean countdown. The display setters set it to the
        /// current time and the serializer restores the stored value.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanSchedulerStartTime")]
        public DateTime AutoCheckAndCleanSchedulerStartTime
        {
            get
            {
                return this._autoCheckAndCleanSchedulerStartTime;
            }
            set { this._autoCheckAndCleanSchedulerStartTime = value; }
        }

        /// <summary>
        /// Text form of the check-and-clean start time for XML. TryParseExact sets its out argument
        /// to DateTime.MinValue when parsing fails, so unreadable text here replaces the stored
        /// start time with MinValue, whereas the display setter keeps the old one.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartTime")]
        public string AutoCheckAndCleanStartTime
        {
            get
            {
                return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out _autoCheckAndCleanStartDateTime);
            }
        }

        /// <summary>
        /// Display form of the check-and-clean start time; it reads and writes the same field as
        /// the serialized text and DateTime properties.
        /// </summary>
        [QUARORIODisplay("Start at (24 h Time Format)", "Automatic Maintenance Scheduler", "The time the Automatic Maintenance should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanStartTime",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public string AutoCheckAndCleanStartTimeDisplay
        {
            get
            {
                return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Text that does not parse is ignored, so the previous start time and the running
                // countdown remain. After a successful parse the countdown restarts, the last run
                // is cleared and PropertyChanged is raised.
                DateTime parsedTime;
                if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out parsedTime)) return;
                _autoCheckAndCleanStartDateTime = parsedTime;
                this.AutoCheckAndCleanSchedulerStartTime = System.DateTime.Now;
                this.AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                {
                    // Passes EventArgs.Empty where the other setters create a new EventArgs;
                    // handlers get no data either way.
                    this.PropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// the startTime starting attribute in version earlier as v2.2.0.1
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartDateTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCheckAndCleanStartDateTime
        {
            get
            {
                return this._autoCheckAndCleanStartDateTime;
            }
            // Writes the same field as AutoCheckAndCleanStartTime. This node is tagged
            // OverrideRegular (100) instead of Regular (0), and whichever of the two nodes is
            // applied last sets the start time. This node keeps the full DateTime, while the text
            // node keeps only what the hour-minute format prints.
            set
            {
                this._autoCheckAndCleanStartDateTime = value;
            }
        }

        /// <summary>
        /// Last check-and-clean run. Each display setter of this schedule writes DateTime.MinValue
        /// here, and the serializer restores the stored value.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanLastExecutionTime")]
        public DateTime AutoCheckAndCleanLastExecutionTime
        {
            get
            {
                return this._autoCheckAndCleanLastExecutionTime;
            }
            set { this._autoCheckAndCleanLastExecutionTime = value; }
        }
        #endregion

        #region events
        /// <summary>
        /// Raised by the display setters of the schedules and of the pre-check settings. The
        /// serialized setters and the threshold delta setters never raise it.
        /// </summary>
        public event EventHandler PropertyChanged;
        #endregion events

        /// <summary>
        /// Has no XML or display attribute, so it is a runtime value only. Nothing in this class
        /// computes it from the schedule fields.
        /// </summary>
        public DateTime NextExecutionTime
        {
            get
            {
                return this._nextExecutionTime;
            }
            set
            {
                this._nextExecutionTime = value;
            }
        }

        /// <summary>
        /// Runtime flag without XML or display attribute; it starts as true and only callers change
        /// it.
        /// </summary>
        public bool FirstCheck
        {
            get
            {
                return this._firstCheck;
            }
            set
            {
                this._firstCheck = value;
            }
        }

        /// <summary>
        /// Serialized pre-check flag. It shares _enableAutoCaliPreCheck with
        /// AutoCaliEnableCaliPreCheck but raises no event.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliEnableAutoCaliPreCheck")]
        public bool AutoCaliEnablePreChk
        {
            get
            {
                return this._enableAutoCaliPreCheck;
            }
            set
            {
                this._enableAutoCaliPreCheck = value;
            }
        }

        /// <summary>
        /// Display form of the pre-check flag. It raises PropertyChanged but, unlike the schedule
        /// settings, leaves the calibration countdown and last execution time as they are.
        /// </summary>
        [QUARORIODisplay("Enable Calibration Pre-Check", "Automatic Calibration Scheduler", "Enable Automatic Calibration Pre-Check.", Priority = 6, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliEnableAutoCaliPreCheck",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public bool AutoCaliEnableCaliPreCheck
        {
            get
            {
                return this._enableAutoCaliPreCheck;
            }
            set
            {
                this._enableAutoCaliPreCheck = value;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raw serialized threshold without clamping. A stored 0 or negative value keeps the
        /// derived fallback of AutoCaliPreCheckThreshold, and a stored 9 stays 9 even though the
        /// display setter allows at most 4.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliPreCheckThreshold")]
        public double AutoCaliPreCheckThresholdVal
        {
            get
            {
                return _preCheckThreshold;
            }
            set
            {
                _preCheckThreshold = value;
            }
        }

        [QUARORIODisplay("Calibration Pre-Check Threshold", "Automatic Calibration Scheduler", "Calibration Pre-Check Threshold", Priority = 5, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliPreCheckThreshold",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public double AutoCaliPreCheckThreshold
        {
            get
            {
                // With no stored threshold above zero, the getter derives one: 1 when the
                // constraints prefer the calibration set's thresholds, otherwise twice
                // AverageDeltaE. That gives 2 with the default average delta E of 1, or 3 after
                // AverageDeltaE is set to 1.5.
                if (_preCheckThreshold <= 0)
                {
                    //the thresholds from pre exiting auto cali cfg
                    if (_autoCalibrationConstraintsForThisPrinterInstance == QUARORIO.CPTypes.Printer.AutoCalibrationConstraints.PreferThresholdsFromCaliSet)
                        return 1;
                    return this.AverageDeltaE * 2;
                }
                return _preCheckThreshold;
            }
            set
            {
                // SetValue bounds the input to 0.1 through 4 and rounds in-range values to one
                // decimal. Since the result is at least 0.1, a value assigned here never brings
                // the derived fallback back; for example 2.36 becomes 2.4 and 0 becomes 0.1.
                double doubleValue = SetValue(value, MAX_PRE_CHECK_THRESHOLD, MIN_PRE_CHECK_THRESHOLD);
                _preCheckThreshold = doubleValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Serialized automatic calibration selection, stored as loaded without checking it against
        /// the pool. RetrieveCaliSets later replaces it with Guid.Empty if it no longer fits.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliDoAutoCali")]
        public System.Guid AutoCali
        {
            get { return _autoCali; }
            set
            {
                _autoCali = value;
            }
        }

        /// <summary>
        /// Serialized verification selection. RetrieveCaliSetsForCaliVerification applies the same
        /// check and reset to it.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerification")]
        public System.Guid CaliVerificationID
        {
            get
            {
                return this._caliVerificationID;
            }
            set
            {
                this._caliVerificationID = value;
            }
        }

        /// <summary>
        /// Picker for the automatic calibration set. Its choices come from RetrieveCaliSets, which
        /// SourceName names, and a new pick restarts the calibration countdown.
        /// </summary>
        [QUARORIODisplay("Do Auto Calibration", "Automatic Calibration Scheduler", "Perform an auto calibration.", SourceName = "RetrieveCaliSets", Priority = 4, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "DoAutoCalibration",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public System.Guid AutoCaliDisplay
        {
            get { return _autoCali; }
            set
            {
                _autoCali = value;

                //restart the uiCountdown
                this.AutoCaliSchedulerStartTime = System.DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Picker for the verification set. Its choices come from
        /// RetrieveCaliSetsForCaliVerification, and a new pick restarts the verification countdown,
        /// not the calibration one.
        /// </summary>
        [QUARORIODisplay("Do Auto Calibration", "Calibration Verification Scheduler", "Perform an auto calibration.", SourceName = "RetrieveCaliSetsForCaliVerification", Priority = 4, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "DoAutoCalibration",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCaliVerification")]
        public System.Guid AutoCaliVerificationDisplay
        {
            get { return _caliVerificationID; }
            set
            {
                _caliVerificationID = value;

                //restart the uiCountdown
                this.CaliVerificationSchedulerStartTime = System.DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Serialized automatic calibration interval; zero or less is ignored and the countdown is
        /// left alone.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
        public int AutoCaliRepeatIntervalWeeks
        {
            get
            {
                return this._autoCaliRepeatIntervalWeeks;
            }
            set
            {
                if (value <= 0) return;
                this._autoCaliRepeatIntervalWeeks = value;
            }
        }

        /// <summary>
        /// Display form of the automatic calibration interval. Zero or less returns early; any
        /// other value restarts the calibration countdown and raises the event.
        /// </summary>
        [QUARORIODisplay("Repeat interval (weeks)", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration in weeks.", Priority = 3, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "",
            MinimumValueMethod = "MinIntervalInWeeks",
            MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public int AutoCaliRepeatIntervalWeeksDisplay
        {
            get
            {
                return this._autoCaliRepeatIntervalWeeks;
            }
            set
            {
                if (value <= 0) return;
                this._autoCaliRepeatIntervalWeeks = value;

                //restart the uiCountdown
                this.AutoCaliSchedulerStartTime = System.DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Carries no XML attribute, and no other property exposes
        /// _caliVerificationRepeatIntervalWeeks, so every assignment to this interval goes through
        /// this setter and restarts the verification countdown.
        /// </summary>
        [QUARORIODisplay("Repeat interval (weeks)", "Calibration Verification Scheduler", "Frequency of Calibration Verification in weeks.", Priority = 3, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "",
            MinimumValueMethod = "MinIntervalInWeeks",
            MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroup("AutoCaliVerification")]
        public int CaliVerificationRepeatIntervalWeeks
        {
            get
            {
                return this._caliVerificationRepeatIntervalWeeks;
            }
            set
            {
                if (value <= 0) return;
                this._caliVerificationRepeatIntervalWeeks = value;

                //restart the uiCountdown
                this.CaliVerificationSchedulerStartTime = System.DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Replaces the verification day set with the assigned object and restarts the verification
        /// countdown. As with the other day sets, edits made to the object returned by the getter
        /// skip the restart.
        /// </summary>
        [QUARORIODisplay("Day of the Week", "Calibration Verification Scheduler", "Frequency of Automatic Calibration inside one week.", Priority = 2, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliDaysInWeek",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCaliVerification")]
        public SelectedDaysInWeek SelectedDaysForCaliVerification
        {
            get
            {
                return this._selectedDaysForCaliVerification;
            }
            set
            {
                this._selectedDaysForCaliVerification = value;

                //restart the uiCountdown
                this.CaliVerificationSchedulerStartTime = System.DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Replaces the automatic calibration day set and restarts its countdown; the object
        /// returned by the getter is the live set.
        /// </summary>
        [QUARORIODisplay("Day of the Week", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration inside one week.", Priority = 2, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliDaysInWeek",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDays
        {
            get
            {
                return this._selectedDays;
            }
            set
            {
                this._selectedDays = value;
                //restart the uiCountdown
                this.AutoCaliSchedulerStartTime = System.DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Text form of the automatic calibration days under node AutoCaliSelectedDays; the setter
        /// rebuilds the set from text and leaves the countdown alone.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
        public string SelectedDaysInWeek
        {
            get { return _selectedDays.ToString(); }
            set { _selectedDays = new SelectedDaysInWeek(value); }
        }

        /// <summary>
        /// Text form of the verification days; works like SelectedDaysInWeek but for the
        /// verification set.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSelectedDays")]
        public string SelectedDaysInWeekForCaliVerification
        {
            get { return _selectedDaysForCaliVerification.ToString(); }
            set { _selectedDaysForCaliVerification = new SelectedDaysInWeek(value); }
        }

        /// <summary>
        /// day and time of the last auto cali timer start/change
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSchedulerStartTime")]
        public DateTime AutoCaliSchedulerStartTime
        {
            get
            {
                return this._autoCaliSchedulerStartTime;
            }
            // Written to the current time by each automatic calibration display setter and
            // restored as stored by the serializer.
            set { this._autoCaliSchedulerStartTime = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSchedulerStartTime")]
        public DateTime CaliVerificationSchedulerStartTime
        {
            get
            {
                return this._caliVerificationSchedulerStartTime;
            }
            set { this._caliVerificationSchedulerStartTime = value; }
        }

        /// <summary>
        /// Text form of the automatic calibration start time. As with AutoCheckAndCleanStartTime,
        /// text that fails to parse leaves _startTime at DateTime.MinValue.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
        public string AutoCaliStartTime
        {
            get { return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out _startTime);
            }
        }

        /// <summary>
        /// Text form of the verification start time; failed parsing leaves
        /// _startTimeForCaliVerification at DateTime.MinValue.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTime")]
        public string CaliVerificationStartTime
        {
            get { return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out _startTimeForCaliVerification);
            }
        }

        [QUARORIODisplay("Start at (24 h Time Format)", "Calibration Verification Scheduler", "The time the Calibration Verification should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliStartTime",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCaliVerification")]
        public string CaliVerificationStartTimeDisplay
        {
            // Formats the same field that the serialized text and V2 DateTime properties write.
            get { return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                // Same order as the other start-time setters. Unparseable input is ignored;
                // otherwise the countdown restarts and the event is raised.
                DateTime parsedTime;
                if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out parsedTime)) return;
                _startTimeForCaliVerification = parsedTime;
                this.CaliVerificationSchedulerStartTime = System.DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, EventArgs.Empty);
                }
            }
        }
        [QUARORIODisplay("Start at (24 h Time Format)", "Automatic Calibration Scheduler", "The time the Automatic Calibration should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliStartTime",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public string AutoCaliStartTimeDisplay
        {
            // Formats the same _startTime that AutoCaliStartTime and AutoCaliStartDateTime write.
            get
            {
                return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Same order as the other start-time setters. Unparseable input is ignored;
                // otherwise the countdown restarts and the event is raised.
                DateTime parsedTime;
                if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces,
                                       out parsedTime)) return;
                _startTime = parsedTime;
                this.AutoCaliSchedulerStartTime = System.DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCaliStartDateTime //the startTime starting attribute in version earlier as v2.2.0.1
        {
            // Reads and writes _startTime directly, like AutoCaliStartTime. Its node carries the
            // OverrideRegular order value, so the two nodes compete for the same field when a file
            // is loaded.
            get { return _startTime; }
            set { _startTime = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime CaliVerificationStartDateTime //the startTime starting attribute in version earlier as v2.2.0.1
        {
            // Same pairing as AutoCaliStartDateTime, but for the verification start time.
            get { return _startTimeForCaliVerification; }
            set { _startTimeForCaliVerification = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliLastExecutionTime")]
        public DateTime AutoCaliLastExecutionTime //the date time the auto cali calibration was performed
        {
            // Each automatic calibration display setter writes DateTime.MinValue here; any other
            // value comes from callers or the serializer.
            get { return _lastExecutionTime; }
            set { _lastExecutionTime = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationLastExecutionTime")]
        public DateTime CaliVerificationLastExecutionTime //the date time the calibration verification was performed
        {
            // Each verification display setter writes DateTime.MinValue here to restart that
            // countdown.
            get { return _lastCaliVerificationExecutionTime; }
            set { _lastCaliVerificationExecutionTime = value; }
        }

        public PrinterBase Printer
        {
            // Must be set before the pickers list anything. While it is null, both picker methods
            // offer only the "not activated" entry and reset any stored selection, including the
            // all-sets one, to Guid.Empty.
            get { return _printer; }
            set
            {
                _printer = value;
            }
        }

        [QUARORIODisplay("Start Automatic Calibration", "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"", "Start an automatic calibration if calibration is set to outdated.", Priority = 5, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated",
            CategoryNameSearchValue = "AutomaticActions",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutomaticActions")]
        [QUARORIOXmlSerializeProperty(NodeName = "StartAutoCaliWizardForCalibrationOutdated")]
        public bool StartAutoCaliWizardForCalibrationOutdated
        {
            // Stored and serialized only; nothing in this class acts on the flag.
            get
            {
                return this._startAutoCaliWizardForCalibrationOutdated;
            }
            set
            {
                this._startAutoCaliWizardForCalibrationOutdated = value;
            }
        }

        #region IAutoCalibrationSettings
        public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, PropertyInfo property)
        {
            // Builds the choices in order: "not activated" (Guid.Empty), then each activated set
            // in name order, then "calibrate all" when more than one is activated. With sets A
            // activated, B deactivated and C activated, the list is not activated, A, C, all.
            List<QUARORIO.CP.CaliContainers.CaliContainer> calis = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(Resources.AutoCalibration_NotActivated, System.Guid.Empty);
            int activatedCaliCount = 0;
            for (int i = 0, iCount = calis.Count; i < iCount; i++)
            {
                var availableCali = calis[i];
                if (availableCali.ActivationStatus == CPTypes.ActivationStatus.Activated)
                {
                    _availableCalis.Add(availableCali.Name, availableCali.ID);
                    activatedCaliCount++;
                }
            }
            // Counts only the sets added above, so deactivated or otherwise non-activated sets
            // never make the "all" entry appear.
            var isOneActivatedCaliOrLess = (activatedCaliCount <= 1);
            if (activatedCaliCount > 1)
            {
                _availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }
            // Keeps the stored selection only if it still fits. "All" survives with two or more
            // activated sets. A specific ID survives if the pool holds it in any state other than
            // Deactivated. For example, with only A activated a stored "all" becomes Guid.Empty,
            // and a stored B (deactivated) also becomes Guid.Empty. The reset leaves the countdown
            // alone and raises no event.
            if ((_autoCali == CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID
                 && isOneActivatedCaliOrLess)
                 || (_autoCali != CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID
                     && !CheckIfExistsNotDeactivated(calis, _autoCali)))
                _autoCali = System.Guid.Empty;
            // Returns the shared collection, which the next call to either picker method clears
            // and refills.
            return _availableCalis;
        }

        public QUARORIOPropertyItemCollection RetrieveCaliSetsForCaliVerification(object target, PropertyInfo property)
        {
            // Same structure as RetrieveCaliSets, but for the verification selection and with an
            // extra creator filter on the listed sets.
            List<QUARORIO.CP.CaliContainers.CaliContainer> calis = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(Resources.AutoCalibration_NotActivated, System.Guid.Empty);
            int activatedCaliCount = 0;
            for (int i = 0, iCount = calis.Count; i < iCount; i++)
            {
                var availableCali = calis[i];
                // Verification offers only activated sets whose creator is QUARORIOCreatorID. The
                // count for the "all" entry is taken over this narrower set.
                if (availableCali.ActivationStatus == CPTypes.ActivationStatus.Activated && availableCali.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID)
                {
                    _availableCalis.Add(availableCali.Name, availableCali.ID);
                    activatedCaliCount++;
                }
            }
            // For example, with two activated sets created by QUARORIOCreatorID and one activated
            // set from another creator, the count is 2 and "all" is offered, while the third set
            // stays unlisted.
            var isOneActivatedCaliOrLess = (activatedCaliCount <= 1);
            if (activatedCaliCount > 1)
            {
                _availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }
            // The same validity rule as in RetrieveCaliSets, applied to the verification
            // selection. The existence check still runs against every set in the pool, not only
            // those created by QUARORIOCreatorID.
            if ((_caliVerificationID == CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID
                 && isOneActivatedCaliOrLess)
                 || (_caliVerificationID != CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID
                     && !CheckIfExistsNotDeactivated(calis, _caliVerificationID)))
                _caliVerificationID = System.Guid.Empty;
            // Returns the same shared collection that RetrieveCaliSets fills, so the two pickers
            // never hold separate lists at the same time.
            return _availableCalis;
        }

        /// <summary>
        /// retrieve calibration sets from pool, sorted by name
        /// </summary>
        private System.Collections.Generic.List<QUARORIO.CP.CaliContainers.CaliContainer> RetrieveAvailableCalis()
        {
            List<QUARORIO.CP.CaliContainers.CaliContainer> calis = new List<QUARORIO.CP.CaliContainers.CaliContainer>();
            // With no pool or no printer the result is an empty list rather than null, so callers
            // can loop over it without a check.
            if (this._caliContainerPool != null && this._printer != null)
            {
                List<QUARORIO.CP.CaliContainers.CaliContainer> unsortedCalis = this._caliContainerPool.Get(_printer);
                if (unsortedCalis != null)
                {
                    // Sort reorders the list the pool returned in place, and the loop then copies
                    // the entries into the new list, so the result is a separate list in name
                    // order.
                    QUARORIO.CP.CaliContainers.CaliContainer.CompareNames collator = new QUARORIO.CP.CaliContainers.CaliContainer.CompareNames();
                    //sort the calis after the name of the caliSet
                    unsortedCalis.Sort(collator);
                    for (int i = 0, iCount = unsortedCalis.Count; i < iCount; i++)
                    {
                        QUARORIO.CP.CaliContainers.CaliContainer availableCali = unsortedCalis[i];
                        calis.Add(availableCali);
                    }
                }
            }
            return calis;
        }

        /// <summary>
        /// Linear search by ID. It returns true for the first match whose status is anything but
        /// Deactivated, so a set in a status other than Activated still counts, even though the
        /// pickers only list Activated sets.
        /// </summary>
        private bool CheckIfExistsNotDeactivated(List<QUARORIO.CP.CaliContainers.CaliContainer> calis, Guid id)
        {
            var calisCount = calis.Count;
            var exist = false;
            for (int i = 0; i < calisCount; i++)
            {
                if (calis[i].ID == id && calis[i].ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated) { exist = true; break; }
            }
            return exist;
        }

        [QUARORIODisplay("prefer common auto cali thresholds", "Automatic Calibration Constraints", "prefer common auto cali thresholds instead of given by calibration set", SourceName = "GetAutoCalibrationConstraintsFct", Priority = 5, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "PreferThisAutoCaliThresholds",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCalibrationConstraints")]
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCalibrationConstraints")]
        public AutoCalibrationConstraints AutoCalibrationConstraintsForThisPrinterInstance
        {
            // Returns the chosen threshold source. The pre-check threshold getter also reads this
            // field to pick its fallback.
            get
            {
                return this._autoCalibrationConstraintsForThisPrinterInstance;
            }
            set
            {
                // Keeps the flag in _autoCaliConstraints in step with the enum: true only for
                // PreferThresholdsFromPrinter, false for any other value.
                this._autoCalibrationConstraintsForThisPrinterInstance = value;
                this._autoCaliConstraints.CalibrationRulesPreffered = (this._autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferThresholdsFromPrinter);
            }
        }

        /// <summary>
        /// Fixed two-item source for the constraints picker; target and property are not used.
        /// </summary>
        public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection()
            {
                new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.PreferThresholdsFromCaliSet),
                new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.PreferThresholdsFromPrinter)
            };
        }


        [QUARORIODisplay("average delta E", "Automatic Calibration Constraints", "average delta E if Auto Calibration Constraints are prefered", Priority = 3, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
        public double AverageDeltaE
        {
            // Clamped to 0 through 128 and rounded to one decimal by SetValue, then copied into
            // the rules object; also sets the pre-check fallback, which is twice this value.
            get { return _averageDeltaE; }
            set
            {
                double dblValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaE = dblValue;
                // Writes into the current CalibrationRules object. If CalibrationRules is later
                // replaced through its setter, the new object does not get this value until
                // AverageDeltaE is assigned again.
                _autoCaliConstraints.CalibrationRules.AverageDeltaE = dblValue;
            }
        }

        [QUARORIODisplay("average delta L", "Automatic Calibration Constraints", "average delta L if Auto Calibration Constraints are prefered", Priority = 1, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
        public double AverageDeltaL
        {
            get { return _averageDeltaL; }
            set
            {
                // Same clamping and copy as AverageDeltaE, for the average lightness delta; for
                // example 130 is stored as 128.
                double dblValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaL = dblValue;
                _autoCaliConstraints.CalibrationRules.AverageDeltaL = dblValue;
            }
        }

        [QUARORIODisplay("max delta E", "Automatic Calibration Constraints", "max delta E if Auto Calibration Constraints are prefered", Priority = 4, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
        public double MaxDeltaE
        {
            get { return _maxDeltaE; }
            set
            {
                // Same clamping and copy as the averages; -1 is stored as 0.
                double dblValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaE = dblValue;
                _autoCaliConstraints.CalibrationRules.MaxDeltaE = dblValue;
            }
        }

        [QUARORIODisplay("max delta L", "Automatic Calibration Constraints", "max delta L if Auto Calibration Constraints are prefered", Priority = 2, ResourceType = typeof(Resources),
            DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
        public double MaxDeltaL
        {
            get { return _maxDeltaL; }
            set
            {
                // Same clamping and copy as the other deltas; 4.44 is stored as 4.4.
                double dblValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaL = dblValue;
                _autoCaliConstraints.CalibrationRules.MaxDeltaL = dblValue;
            }
        }
        #endregion IAutoCalibrationSettings


        public bool AreCalibrationRulesPreffered()
        {
            // Reads the enum field, while CalibrationRulesPreffered reads the flag on
            // _autoCaliConstraints. The two agree as long as that flag is only changed through the
            // enum setter.
            if (this._autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferThresholdsFromPrinter)
                return true;
            return false;
        }

        #region IAutoCalibrationSettings Members
        public bool CalibrationRulesPreffered
        {
            // Forwards to _autoCaliConstraints. Setting it here does not change
            // AutoCalibrationConstraintsForThisPrinterInstance or AreCalibrationRulesPreffered.
            get { return this._autoCaliConstraints.CalibrationRulesPreffered; }
            set { this._autoCaliConstraints.CalibrationRulesPreffered = value; }
        }

        public ICalibrationRules CalibrationRules
        {
            // Forwards to _autoCaliConstraints. A replacement object does not pick up the stored
            // delta fields until their setters run again.
            get { return this._autoCaliConstraints.CalibrationRules; }
            set { this._autoCaliConstraints.CalibrationRules = value; }
        }

        public string MinIntervalInWeeks()
        {
            // Named by MinimumValueMethod on the three interval display attributes; the bound is
            // returned as text.
            return MIN_REPEAT_INTERVAL_IN_WEEKS;
        }

        public string MaxIntervalInWeeks()
        {
            // Named by MaximumValueMethod on the interval display attributes; the setters
            // themselves do not enforce this bound.
            return MAX_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// return the passed value between given borders; if the value is not in borders the higher/lower border is given back
        /// </summary>
        /// <param name="value">the value that can have any value</param>
        /// <param name="maxValue">the maximum value the passed value can obtain</param>
        /// <param name="minValue">the mimimum value the passed value can obtain</param>
        /// <returns>value if it is in the min max range; otherwise the min or max value</returns>
        private double SetValue(double value, double maxValue, double minValue)
        {
            // Out-of-range values come back as the bound itself, unrounded; values in range are
            // rounded to one decimal. Math.Round uses round-half-to-even, so 0.25 gives 0.2 and
            // 0.35 gives 0.4, while 1.26 gives 1.3. NaN fails both comparisons and passes through
            // Math.Round unchanged.
            double returnValue = value;
            if (returnValue > maxValue)
                returnValue = maxValue;
            else if (returnValue < minValue)
                returnValue = minValue;
            else
                returnValue = Math.Round(value, 1); // cut to one digit

            return returnValue;
        }         
        #endregion

        /// <summary>
        /// Order values for the DeserializationOrder of QUARORIOXmlSerializeProperty. The three V2
        /// start-time DateTime properties use OverrideRegular (100), a higher value than Regular
        /// (0).
        /// </summary>
        protected enum DeserializationSequence : int
        {
            Regular = 0,
            OverrideRegular = 100,
        }
    }
}
