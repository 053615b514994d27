/*
 * Holds the maintenance and scheduling settings of one printer and starts head-cleaning and
 * nozzle-check jobs on it. Three schedules (check-and-clean, automatic calibration and calibration
 * verification) each keep a time of day, selected weekdays, a repeat interval in weeks, a
 * scheduler start time and a last execution time. The operator setters reset the scheduler start
 * to DateTime.Now and the last execution to DateTime.MinValue. Calibration set choices are listed
 * from the printer's cali container pool, which needs Printer to be set, and a chosen id that no
 * longer fits the list falls back to Guid.Empty during listing. Delta thresholds and the
 * constraint choice are clamped or mirrored into an AutoCalibrationSettings object that backs the
 * IAutoCalibrationSettings members.
 */
namespace QUARORIO.Printers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.StaticFct;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
    using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;
    using QUARORIO.CP.CaliContainers;
    using QUARORIO.Printers.Adapter;
    using QUARORIO.Printers.IntegratedMeasurementDevices;
    using QUARORIO.CPTypes.Printer;
    using QUARORIO.CPTypes.Scheduler;
    using QUARORIO.DeviceCalibration;

    /// <summary>
    /// Maintenance settings and service actions for one printer instance. Properties with a
    /// QUARORIOXmlSerializeProperty attribute are the stored form. Properties with a
    /// QUARORIODisplayAttribute are the operator form. Display setters also restart the matching
    /// schedule; stored setters only assign, so loading settings never restarts a schedule.
    /// </summary>
    [QUARORIOXmlSerializableAttribute("Maintenance")]
    public class ESCPx300Maintenance : PrinterMaintenanceBase, ICleanHeadJobCountable, INozzleTestJobCountable, IAutoCaliTimerable, IAutoCalibrationSettings, ICaliStatusChangedActions, IAutoCheckAndClean
    {
        #region Attributes

        /// <summary>
        /// Returned as text by MinIntervalInWeeks and MaxIntervalInWeeks, which the repeat-interval
        /// display attributes name as their bounds; the interval setters themselves only reject
        /// values below 1.
        /// </summary>
        private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
        private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";

        /// <summary>
        /// Bounds for the four delta thresholds, applied by SetValue in their setters: 130 becomes
        /// 128, and -2 becomes 0.
        /// </summary>
        private const double MAX_DELTA_VALUE = 128;
        private const double MIN_DELTA_VALUE = 0;

        /// <summary>
        /// Bounds for the pre-check threshold when it is set through AutoCaliPreCheckThreshold; the
        /// stored form AutoCaliPreCheckThresholdVal assigns without them.
        /// </summary>
        private const double MIN_PRE_CHECK_THRESHOLD = 0.1;
        private const double MAX_PRE_CHECK_THRESHOLD = 4;

        /// <summary>
        /// Selected calibration set ids for automatic calibration and for verification; Guid.Empty
        /// matches the not-activated entry that both RetrieveCaliSets methods list first.
        /// </summary>
        private Guid _autoCali;
        private Guid _caliVerificationID;

        /// <summary>
        /// Zero or below means no threshold was chosen; the AutoCaliPreCheckThreshold getter then
        /// derives a value instead of returning this one.
        /// </summary>
        private double _preCheckThreshold;

        /// <summary>
        /// Each interval defaults to one week; the setters keep the old value when given zero or a
        /// negative number, so these never drop below 1.
        /// </summary>
        private int _autoCaliRepeatIntervalWeeks = 1;
        private int _caliVerificationRepeatIntervalWeeks = 1;
        private int _autoCheckAndCleanRepeatIntervalWeeks = 1;

        /// <summary>
        /// Weekday selections of the three schedules; each has an operator property taking the
        /// object and a stored string property that rebuilds it from text.
        /// </summary>
        private SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
        private SelectedDaysInWeek _selectedDaysForCaliVerification = new SelectedDaysInWeek();
        private SelectedDaysInWeek _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek();

        /// <summary>
        /// Times of day for the three schedules; the string properties print them in the
        /// hour-minute format from TimeFormatsFactory and parse them back with the matching
        /// formats.
        /// </summary>
        private DateTime _startTime;
        private DateTime _startTimeForCaliVerification;
        private DateTime _autoCheckAndCleanStartDateTime;

        /// <summary>
        /// State for IAutoCaliTimerable; neither field carries a serialize attribute, so a new
        /// instance starts again at default(DateTime) and true.
        /// </summary>
        private DateTime _nextExecutionTime;
        private bool _firstCheck = true;

        /// <summary>
        /// Backing object for the IAutoCalibrationSettings members; the constraint and delta
        /// setters push their values into it.
        /// </summary>
        private IAutoCalibrationSettings _autoCaliConstraints = new AutoCalibrationSettings();

        private bool _enableAutoCaliPreCheck;

        /// <summary>
        /// The check-and-clean scheduler start begins at construction time, while the calibration
        /// and verification starts begin at DateTime.MinValue; loaded settings overwrite all of
        /// them. DateTime.MinValue is also what every operator setter writes as last execution when
        /// it restarts a schedule.
        /// </summary>
        private DateTime _autoCheckAndCleanSchedulerStartTime = DateTime.Now;
        private DateTime _autoCheckAndCleanLastExecutionTime = DateTime.MinValue;
        private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
        private DateTime _caliVerificationSchedulerStartTime = DateTime.MinValue;
        private DateTime _lastExecutionTime = DateTime.MinValue;
        private DateTime _lastCaliVerificationExecutionTime = DateTime.MinValue;

        /// <summary>
        /// Taken from the adapter's environment in the constructor and queried by
        /// RetrieveAvailableCalis together with _printer.
        /// </summary>
        private QUARORIO.CPTypes.System.ICaliContainerPool _caliContainerPool;
        private PrinterBase _printer;
        /// <summary>
        /// One collection reused by both RetrieveCaliSets methods: each call clears and refills it
        /// and returns the same instance, so a collection returned earlier changes with the next
        /// call.
        /// </summary>
        private QUARORIOPropertyItemCollection _availableCalis;

        /// <summary>
        /// Initial delta thresholds; field initializers do not run the setters, so
        /// _autoCaliConstraints.CalibrationRules only receives these figures once a delta setter is
        /// called.
        /// </summary>
        private double _averageDeltaE = 1;
        private double _averageDeltaL = 1;
        private double _maxDeltaE = 5;
        private double _maxDeltaL = 5;

        private AdapterBase _adapter;

        /// <summary>
        /// Values given as DeserializationOrder: the V2 start-time nodes carry OverrideRegular
        /// (100) while the string start-time nodes set no order, and each V2 property writes the
        /// same field as its string counterpart, so this order decides which node's value remains.
        /// </summary>
        protected enum DeserializationSequence : int
        {
            Regular = 0,
            OverrideRegular = 100
        }

        /// <summary>
        /// Job counts for the automatic head clean and nozzle pattern; their setters store negative
        /// input as 0.
        /// </summary>
        protected int _CleanHeadFrequency;
        protected int _NozzleTestFrequency;
        protected bool _nozzlePattern2;
        
        /// <summary>
        /// PrimaryGiven or RationallyGiven, offered to the operator with the
        /// PreferThresholdsFromCaliSet and PreferThresholdsFromPrinter labels by
        /// GetAutoCalibrationConstraintsFct.
        /// </summary>
        private AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;

        private bool _startAutoCaliWizardForCalibrationOutdated;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Passes the adapter to the base class, then reads the cali container pool from the
        /// adapter's current caliset configuration environment; the direct cast throws
        /// InvalidCastException if that environment does not implement
        /// PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment. Printer is not set here, so
        /// calibration lists stay empty until it is assigned.
        /// </summary>
        public ESCPx300Maintenance(AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
            _caliContainerPool = ((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)_adapter.CurrentInstanceConfigurationForCaliset.Environment).CaliContainerPool;

            InitData();
        }

        /// <summary>
        /// Starts with no calibration set selected for either schedule and an empty option
        /// collection.
        /// </summary>
        private void InitData()
        {
            _autoCali = Guid.Empty;
            _caliVerificationID = Guid.Empty;
            _availableCalis = new QUARORIOPropertyItemCollection();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Used as the label of this settings object, taken from the localized resources.
        /// </summary>
        public override string ToString()
        {
            return Resources.MaintenanceServices;
        }

        /// <summary>
        /// Reports false for every MaintenanceFunctions value without starting any work; cleaning
        /// and nozzle checks run through the CleanHeads and NozzleTest setters instead.
        /// </summary>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            return false;
        }
        #endregion

        #region Clean head

        /// <summary>
        /// Button property: the getter always returns an empty string, and writing any non-empty
        /// text starts one head-cleaning job; the text itself is not used.
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
        [QUARORIODisplayAttribute("Clean Heads", "Utilities", "Clean the print heads.", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "Maintenance" })]
        public string CleanHeads
        {
            get
            {
                return string.Empty;      
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // Takes the HeadClean job from the installed printer's maintenance
                        // capabilities as EpMaintenance, wraps it in a maintenance job and starts
                        // it with BeginExecute; the trace shows the job's state right after the
                        // start call returns, not its final state.
                        var printer = _adapter.InstalledPrinter;
                        var ma = printer.GetMaintenanceCapabilities() as EpMaintenance;
                        var headClean = ma.HeadClean;
                        var action = printer.CreateMaintenanceJob(headClean);
                        printer.BeginExecute(action);
                        Trace.WriteLine(string.Format("Reached state '{0}'", action.State));

                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Serialized under CleanHeadFrequency; -3 is stored as 0, while 0 and positive counts are
        /// stored unchanged.
        /// </summary>
        [QUARORIODisplayAttribute("Clean Print Heads after Number of Jobs", "Automated Services", "Frequency of clean heads in jobs.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeadFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializeProperty(NodeName = "CleanHeadFrequency")]
        public int CleanHeadFrequency
        {
            get
            {
                return _CleanHeadFrequency;
            }
            set
            {
                if (value < 0)
                    _CleanHeadFrequency = 0;
                else
                    _CleanHeadFrequency = value;
            }
        }
        #endregion

        #region Nozzle test

        /// <summary>
        /// Button property like CleanHeads: reading gives an empty string and writing non-empty
        /// text starts one nozzle-check job.
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
        [QUARORIODisplayAttribute("Nozzle Test", "Utilities", "Test the nozzle pattern.", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue="")]
        [QUARORIOEnumGroupAttribute(new string[] { "Maintenance" })]
        public string NozzleTest
        {
            get
            {
                return string.Empty;              
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // Same sequence as CleanHeads, but with the NozzleCheck job from
                        // EpMaintenance.
                        var printer = _adapter.InstalledPrinter;
                        var ma = printer.GetMaintenanceCapabilities() as EpMaintenance;
                        var nozzleJob = ma.NozzleCheck;
                        var action = printer.CreateMaintenanceJob(nozzleJob);
                        printer.BeginExecute(action);
                        Trace.WriteLine(string.Format("Reached state '{0}'", action.State));

                    }
                    catch (Exception e)
                    {
                    }
                } 
            }
        }

        /// <summary>
        /// Number of jobs between nozzle patterns; negative input is stored as 0, for example -1
        /// becomes 0.
        /// </summary>
        [QUARORIODisplayAttribute("Print Nozzle Pattern after Number of Jobs", "Automated Services", "Frequency of nozzle tests in jobs.", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTestFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializeProperty(NodeName = "NozzleTestFrequency")]
        public int NozzleTestFrequency
        {
            get
            {
                return _NozzleTestFrequency;
            }
            set
            {
                if (value < 0)
                    _NozzleTestFrequency = 0;
                else
                    _NozzleTestFrequency = value;
            }
        }

        /// <summary>
        /// Virtual, so a derived class can change how the nozzle-pattern-after-images flag is read
        /// or stored.
        /// </summary>
        [QUARORIODisplayAttribute("Print Nozzle Pattern in Job, after Images", "Automated Services", "Print nozzle pattern after print job.", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzlePatternAfter", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializeProperty(NodeName = "NozzlePattern2")]
        public virtual bool NozzlePattern2
        {
            get
            {
                return _nozzlePattern2;
            }
            set{_nozzlePattern2 = value;}
        }
        #endregion

        #region Methods

        /// <summary>
        /// True when at least one weekday is selected for check-and-clean; the interval and start
        /// time do not affect it.
        /// </summary>
        public bool AutoCheckAndCleanInUse
        {
            get { return _selectedDaysForAutoCheckAndClean.IsAnyDaySelected; }
        }

        #endregion

        #region Properties

        #region IAutoCheckAndClean members

        /// <summary>
        /// Stored form of the check-and-clean interval; zero or negative values from the settings
        /// leave the current value, which starts at 1.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanRepeatIntervalInWeeks")]
        public int AutoCheckAndCleanRepeatIntervalInWeeks
        {
            get { return _autoCheckAndCleanRepeatIntervalWeeks; }
            set
            {
                if (value > 0)
                {
                    _autoCheckAndCleanRepeatIntervalWeeks = value;
                }
            }
        }

        /// <summary>
        /// Operator form of the same field; only a positive value restarts the check-and-clean
        /// countdown and raises PropertyChanged, so entering 0 changes nothing and raises no event.
        /// </summary>
        [QUARORIODisplayAttribute("Repeat Interval (Weeks)", "Automatic Maintenance Scheduler", "Frequency of Automatic Maintenance in weeks.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanRepeatIntervalInWeeks", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "", MaximumValueMethod = "MaxIntervalInWeeks", MinimumValueMethod = "MinIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoScheduledMaintenance" })]
        public int AutoCheckAndCleanRepeatIntervalInWeeksDisplay
        {
            get { return _autoCheckAndCleanRepeatIntervalWeeks; }
            set
            {
                if (value > 0)
                {
                    _autoCheckAndCleanRepeatIntervalWeeks = value;
                    AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                    AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Replacing the weekday set restarts the check-and-clean countdown and raises
        /// PropertyChanged; the given object is kept as the new selection.
        /// </summary>
        [QUARORIODisplayAttribute("Day of the Week", "Automatic Maintenance Scheduler", "Check and clean print heads on selected days.", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanDaysInWeek", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoScheduledMaintenance" })]
        public SelectedDaysInWeek SelectedDaysForCheckAndClean
        {
            get
            {
                return _selectedDaysForAutoCheckAndClean;
            }
            set
            {
                _selectedDaysForAutoCheckAndClean = value;
                AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Text form of the check-and-clean weekdays: the getter uses SelectedDaysInWeek.ToString
        /// and the setter builds a new SelectedDaysInWeek from the text, so the two must round-trip
        /// for saved weekdays to survive a reload.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "SelectedDaysForCheckAndCleanInWeek")]
        public string SelectedDaysForCheckAndCleanInWeek
        {
            get
            {
                return _selectedDaysForAutoCheckAndClean.ToString();
            }
            set
            {
                _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek(value);
            }

        }

        /// <summary>
        /// Reference point of the check-and-clean schedule, set to DateTime.Now by every
        /// check-and-clean operator setter.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanSchedulerStartTime")]
        public DateTime AutoCheckAndCleanSchedulerStartTime
        {
            get { return _autoCheckAndCleanSchedulerStartTime; }
            set { _autoCheckAndCleanSchedulerStartTime = value; }
        }

        /// <summary>
        /// Stored hour-minute text of the check-and-clean start. TryParseExact writes its out field
        /// directly, so text that fails to parse sets the start to DateTime.MinValue rather than
        /// keeping the old value.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartTime")]
        public string AutoCheckAndCleanStartTime
        {
            get { return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _autoCheckAndCleanStartDateTime); }
        }

        /// <summary>
        /// Output uses the single format from GetHourMinutesTimeFormat, while input may match any
        /// format from GetHourMinutesTimeFormats under the current culture, with surrounding white
        /// space allowed.
        /// </summary>
        [QUARORIODisplayAttribute("Start at (24 h Time Format)", "Automatic Maintenance Scheduler", "The time the Automatic Maintenance should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanStartTime", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoScheduledMaintenance" })]
        public string AutoCheckAndCleanStartTimeDisplay
        {
            get { return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    _autoCheckAndCleanStartDateTime = parsedTime;
                    AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                    AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Full DateTime form of the check-and-clean start, writing the same field as
        /// AutoCheckAndCleanStartTime; its DeserializationOrder is OverrideRegular.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartDateTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCheckAndCleanStartDateTime
        {
            get { return _autoCheckAndCleanStartDateTime; }
            set { _autoCheckAndCleanStartDateTime = value; }
        }

        /// <summary>
        /// Time of the last check-and-clean run; DateTime.MinValue is written whenever an operator
        /// setter restarts this schedule.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanLastExecutionTime")]
        public DateTime AutoCheckAndCleanLastExecutionTime
        {
            get { return _autoCheckAndCleanLastExecutionTime; }
            set { _autoCheckAndCleanLastExecutionTime = value; }
        }

        /// <summary>
        /// Raised by the operator setters of the three schedules and of the pre-check settings,
        /// always with this object as sender; the stored setters and the delta, constraint and
        /// outdated-action setters do not raise it.
        /// </summary>
        public event EventHandler PropertyChanged;
        #endregion

        #region IAutoCaliTimerable Members

        /// <summary>
        /// Read and written by whatever drives the automatic calibration timer; this class only
        /// holds the value.
        /// </summary>
        public DateTime NextExecutionTime
        {
            get { return _nextExecutionTime; }
            set { _nextExecutionTime = value; }
        }

        /// <summary>
        /// Starts true on every new instance and is only changed from outside this class.
        /// </summary>
        public bool FirstCheck
        {
            get { return _firstCheck; }
            set { _firstCheck = value; }
        }

        #endregion

        #region EpsonProprietary
        /// <summary>
        /// Handle auto cali actions
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliEnableAutoCaliPreCheck")]
        public bool AutoCaliEnablePreChk
        {
            get { return _enableAutoCaliPreCheck; }
            set { _enableAutoCaliPreCheck = value; }
        }

        /// <summary>
        /// Operator form of the pre-check flag; it shares _enableAutoCaliPreCheck with
        /// AutoCaliEnablePreChk and raises PropertyChanged, but unlike the schedule setters it does
        /// not restart the calibration countdown.
        /// </summary>
        [QUARORIODisplayAttribute("Enable Calibration Pre-Check", "Automatic Calibration Scheduler", "Enable Automatic Calibration Pre-Check.", Priority = 6, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliEnableAutoCaliPreCheck", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public bool AutoCaliEnableCaliPreCheck
        {
            get { return _enableAutoCaliPreCheck; }
            set
            {
                _enableAutoCaliPreCheck = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Stored pre-check threshold, assigned without clamping or rounding; a stored 0 or
        /// negative value makes AutoCaliPreCheckThreshold derive its value instead.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliPreCheckThreshold")]
        public double AutoCaliPreCheckThresholdVal
        {
            get { return _preCheckThreshold; }
            set
            {
                _preCheckThreshold = value;
            }
        }

        [QUARORIODisplayAttribute("Calibration Pre-Check Threshold", "Automatic Calibration Scheduler", "Calibration Pre-Check Threshold", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliPreCheckThreshold", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public double AutoCaliPreCheckThreshold
        {
            get 
            {
                // With no positive stored threshold, PrimaryGiven yields 1 and any other
                // constraint choice yields twice AverageDeltaE, for example 2 with the default
                // AverageDeltaE of 1, or 3 after AverageDeltaE is set to 1.5.
                if (_preCheckThreshold <= 0)
                {
                    if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PrimaryGiven)
                    {
                        return 1;
                    }

                    return AverageDeltaE * 2;
                }
                return _preCheckThreshold; 
            }
            set
            {
                // Clamps to 0.1–4 and rounds in-range values to one decimal: 5 becomes 4, 0.05
                // becomes 0.1, 2.34 becomes 2.3. A value set here is always positive, so
                // afterwards the getter returns it instead of deriving one.
                double shortenedValue = SetValue(value, MAX_PRE_CHECK_THRESHOLD, MIN_PRE_CHECK_THRESHOLD);
                _preCheckThreshold = shortenedValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Stored selection for automatic calibration; it is not checked against the pool until
        /// RetrieveCaliSets runs.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliDoAutoCali")]
        public Guid AutoCali
        {
            get { return _autoCali; }
            set { _autoCali = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerification")]
        public Guid CaliVerificationID
        {
            get { return _caliVerificationID; }
            set { _caliVerificationID = value; }
        }

        /// <summary>
        /// Options come from RetrieveCaliSets, named by SourceName; choosing one restarts the
        /// automatic calibration countdown and raises PropertyChanged.
        /// </summary>
        [QUARORIODisplayAttribute("Do Auto Calibration", "Automatic Calibration Scheduler", "Perform an auto calibration.", SourceName = "RetrieveCaliSets", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "DoAutoCalibration", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public Guid AutoCaliDisplay
        {
            get { return _autoCali; }
            set
            {
                _autoCali = value;
                AutoCaliSchedulerStartTime = DateTime.Now;
                AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Verification selection, offered from RetrieveCaliSetsForCaliVerification; choosing one
        /// restarts only the verification countdown.
        /// </summary>
        [QUARORIODisplayAttribute("Do Auto Calibration", "Calibration Verification Scheduler", "Perform an auto calibration.", SourceName = "RetrieveCaliSetsForCaliVerification", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "DoAutoCalibration", CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCaliVerification" })]
        public Guid AutoCaliVerificationDisplay
        {
            get { return _caliVerificationID; }
            set
            {
                _caliVerificationID = value;                
                CaliVerificationSchedulerStartTime = DateTime.Now;
                CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Stored automatic calibration interval; values below 1 are ignored and the previous value
        /// stays.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
        public int AutoCaliRepeatIntervalWeeks
        {
            get { return _autoCaliRepeatIntervalWeeks; }
            set
            {
                if (value > 0)
                {
                    _autoCaliRepeatIntervalWeeks = value;
                }
            }
        }

        /// <summary>
        /// Operator form; a positive value restarts the automatic calibration countdown, other
        /// values are dropped with no event.
        /// </summary>
        [QUARORIODisplayAttribute("Repeat interval (weeks)", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration in weeks.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public int AutoCaliRepeatIntervalWeeksDisplay
        {
            get { return _autoCaliRepeatIntervalWeeks; }
            set
            {
                if (value > 0)
                {
                    _autoCaliRepeatIntervalWeeks = value;
                    AutoCaliSchedulerStartTime = DateTime.Now;
                    AutoCaliLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Verification interval: a positive value is stored, restarts the verification countdown
        /// and raises PropertyChanged; zero or negative input changes nothing.
        /// </summary>
        [QUARORIODisplayAttribute("Repeat interval (weeks)", "Calibration Verification Scheduler", "Frequency of Calibration Verification in weeks.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "", MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCaliVerification" })]
        public int CaliVerificationRepeatIntervalWeeks
        {
            get { return _caliVerificationRepeatIntervalWeeks; }
            set
            {
                if (value > 0)
                {
                    _caliVerificationRepeatIntervalWeeks = value;
                    CaliVerificationSchedulerStartTime = DateTime.Now;
                    CaliVerificationLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Replacing the verification weekdays restarts only the verification countdown and leaves
        /// the automatic calibration schedule alone.
        /// </summary>
        [QUARORIODisplayAttribute("Day of the Week", "Calibration Verification Scheduler", "Frequency of Automatic Calibration inside one week.", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliDaysInWeek", CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCaliVerification" })]
        public SelectedDaysInWeek SelectedDaysForCaliVerification
        {
            get
            {
                return _selectedDaysForCaliVerification;
            }
            set
            {
                _selectedDaysForCaliVerification = value;
                CaliVerificationSchedulerStartTime = DateTime.Now;
                CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Replacing the automatic calibration weekdays restarts the automatic calibration
        /// countdown; the stored text form is the SelectedDaysInWeek string property.
        /// </summary>
        [QUARORIODisplayAttribute("Day of the Week", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration inside one week.", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliDaysInWeek", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public SelectedDaysInWeek SelectedDays
        {
            get
            {
                return _selectedDays;
            }
            set
            {
                _selectedDays = value;
                AutoCaliSchedulerStartTime = DateTime.Now;
                AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Text form of the automatic calibration weekdays, stored under AutoCaliSelectedDays;
        /// setting it rebuilds _selectedDays from the text without restarting the schedule.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
        public string SelectedDaysInWeek
        {
            get
            {
                return _selectedDays.ToString();
            }
            set
            {
                _selectedDays = new SelectedDaysInWeek(value);
            }

        }

        /// <summary>
        /// Text form of the verification weekdays, rebuilt into a new object on each set without
        /// restarting the schedule.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSelectedDays")]
        public string SelectedDaysInWeekForCaliVerification
        {
            get
            {
                return _selectedDaysForCaliVerification.ToString();
            }
            set
            {
                _selectedDaysForCaliVerification = new SelectedDaysInWeek(value);
            }
        }

        /// <summary>
        /// Reference point of the automatic calibration schedule; it stays DateTime.MinValue until
        /// loaded or reset by an operator setter.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSchedulerStartTime")]
        public DateTime AutoCaliSchedulerStartTime
        {
            get { return _autoCaliSchedulerStartTime; }
            set { _autoCaliSchedulerStartTime = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSchedulerStartTime")]
        public DateTime CaliVerificationSchedulerStartTime
        {
            get { return _caliVerificationSchedulerStartTime; }
            set { _caliVerificationSchedulerStartTime = value; }
        }

        /// <summary>
        /// Like AutoCheckAndCleanStartTime: unparseable text sets _startTime to DateTime.MinValue,
        /// because TryParseExact assigns its out argument even on failure.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
        public string AutoCaliStartTime
        {
            get { return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTime); }
        }

        /// <summary>
        /// Same parsing and failure behaviour as AutoCaliStartTime, for the verification start
        /// time.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTime")]
        public string CaliVerificationStartTime
        {
            get { return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTimeForCaliVerification); }
        }

        [QUARORIODisplayAttribute("Start at (24 h Time Format)", "Calibration Verification Scheduler", "The time the Calibration Verification should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliStartTime", CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCaliVerification" })]
        public string CaliVerificationStartTimeDisplay
        {
            get { return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    _startTimeForCaliVerification = parsedTime;
                    CaliVerificationSchedulerStartTime = DateTime.Now;
                    CaliVerificationLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        [QUARORIODisplayAttribute("Start at (24 h Time Format)", "Automatic Calibration Scheduler", "The time the Automatic Calibration should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliStartTime", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "ScheduledMaintenance" })]
        public string AutoCaliStartTimeDisplay
        {
            get { return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    _startTime = parsedTime;
                    AutoCaliSchedulerStartTime = DateTime.Now;
                    AutoCaliLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Full DateTime form of the automatic calibration start, sharing _startTime with
        /// AutoCaliStartTime and AutoCaliStartTimeDisplay.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder= (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCaliStartDateTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        /// <summary>
        /// Full DateTime form of the verification start, sharing _startTimeForCaliVerification with
        /// CaliVerificationStartTime and its operator form.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime CaliVerificationStartDateTime
        {
            get { return _startTimeForCaliVerification; }
            set { _startTimeForCaliVerification = value; }
        }

        /// <summary>
        /// Last automatic calibration run; reset to DateTime.MinValue by every automatic
        /// calibration operator setter.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliLastExecutionTime")]
        public DateTime AutoCaliLastExecutionTime
        {
            get { return _lastExecutionTime; }
            set { _lastExecutionTime = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationLastExecutionTime")]
        public DateTime CaliVerificationLastExecutionTime
        {
            get { return _lastCaliVerificationExecutionTime; }
            set { _lastCaliVerificationExecutionTime = value; }
        }

        /// <summary>
        /// Must be set before either RetrieveCaliSets method can list any calibration set, since
        /// RetrieveAvailableCalis returns an empty list while it is null.
        /// </summary>
        public PrinterBase Printer
        {
            get
            {
                return _printer;                
            }
            set
            {
                _printer = value;
            }
        }

        #region Pool
        /// <summary>
        /// Builds the automatic calibration options: first the not-activated entry with Guid.Empty,
        /// then each activated container in name order, then the calibrate-all entry only when at
        /// least two are activated. Example: A activated, B deactivated, C activated gives Not
        /// activated, A, C, Calibrate all.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, PropertyInfo property)
        {
            var results = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);

            int availableCount = 0;

            for (int i = 0; i < results.Count; i++)
            {
                CaliContainer caliContainer = results[i];
                if (caliContainer.ActivationStatus == ActivationStatus.Activated)
                {
                    _availableCalis.Add(caliContainer.Name, caliContainer.ID);
                    availableCount++;
                }
            }

            if (availableCount > 1)
            {
                _availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }

            // && binds tighter than ||: the selection falls back when it is the calibrate-all id
            // but fewer than two sets are activated, or when it is a specific id that is missing
            // or deactivated. A set that is neither activated nor deactivated is not offered but
            // still keeps an existing selection, because CheckIfExistsNotDeactivated only rejects
            // Deactivated.
            if (_autoCali == CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && availableCount <= 1 || _autoCali != CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(results, _autoCali))
            {
                // Writing the field directly, not through AutoCaliDisplay, means this fallback
                // neither restarts the calibration countdown nor raises PropertyChanged.
                _autoCali = Guid.Empty;
            }

            return _availableCalis;
        }

        /// <summary>
        /// Like RetrieveCaliSets, but only activated sets whose Creator is the standard QUARORIO
        /// creator id are offered for verification.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveCaliSetsForCaliVerification(object target, PropertyInfo property)
        {
            // Builds its entries like RetrieveCaliSets, but the count that decides the
            // calibrate-all entry covers only sets passing both filters.
            var results = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);

            int caliSetsForCaliVerification = 0;

            for (int i = 0; i < results.Count; i++)
            {
                CaliContainer caliContainer = results[i];
                if (caliContainer.ActivationStatus == ActivationStatus.Activated && caliContainer.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID)
                {
                    _availableCalis.Add(caliContainer.Name, caliContainer.ID);
                    caliSetsForCaliVerification++;
                }
            }

            if (caliSetsForCaliVerification > 1)
            {
                _availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }

            if (_caliVerificationID == CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && caliSetsForCaliVerification <= 1 || _caliVerificationID != CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(results, _caliVerificationID))
            {
                // The field is written directly, so this reset restarts no countdown and raises no
                // PropertyChanged.
                _caliVerificationID = Guid.Empty;
            }

            return _availableCalis;
        }

        /// <summary>
        /// Linear search for the first container with the given id whose status is anything but
        /// Deactivated; an empty list gives false.
        /// </summary>
        private bool CheckIfExistsNotDeactivated(List<CaliContainer> calis, Guid id)
        {
            bool result = false;
            int calisCount = calis.Count;
            for (int i = 0; i < calisCount; i++)
            {
                if (calis[i].ID == id && calis[i].ActivationStatus != ActivationStatus.Deactivated)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a new list of the pool's containers for _printer in CaliContainer.CompareNames
        /// order; it is empty when the pool, the printer or the pool's answer is null.
        /// </summary>
        private List<CaliContainer> RetrieveAvailableCalis()
        {
            List<CaliContainer> results = new List<CaliContainer>();

            if (_caliContainerPool != null && _printer != null)
            {
                List<CaliContainer> calis = _caliContainerPool.Get(_printer);
                if (calis != null)
                {
                    CaliContainer.CompareNames comparer = new CaliContainer.CompareNames();

                    // Sorts the list returned by the pool in place, then copies its entries into
                    // results.
                    calis.Sort(comparer);

                    int calisCount = calis.Count;
                    for (int i = 0; i < calisCount; i++)
                    {
                        CaliContainer caliContainer = calis[i];
                        results.Add(caliContainer);
                    }
                }

            }

            return results;
        }

        #endregion

        #region ICaliStatusChangedActions members

        /// <summary>
        /// Setting the choice also sets CalibrationRulesPreffered on _autoCaliConstraints: true
        /// only for RationallyGiven, false for PrimaryGiven or any other value. Options come from
        /// GetAutoCalibrationConstraintsFct.
        /// </summary>
        [QUARORIODisplayAttribute("prefer common auto cali thresholds", "Automatic Calibration Constraints", "prefer common auto cali thresholds instead of given by calibration set", SourceName = "GetAutoCalibrationConstraintsFct", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "PreferThisAutoCaliThresholds", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCalibrationConstraints" })]
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCalibrationConstraints")]
        public AutoCalibrationConstraints AutoCalibrationConstraintsForThisPrinterInstance 
        {
            get { return _autoCalibrationConstraintsForThisPrinterInstance; }
            set
            {
                _autoCalibrationConstraintsForThisPrinterInstance = value; 
                _autoCaliConstraints.CalibrationRulesPreffered = _autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.RationallyGiven ? true : false;
            }
        }
      
        /// <summary>
        /// Two fixed options, PrimaryGiven and RationallyGiven, with localized labels; the
        /// arguments are not used.
        /// </summary>
        public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection()
            {
                new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.PrimaryGiven),
                new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.RationallyGiven)
            };
        }

        /// <summary>
        /// Each delta setter clamps to 0–128, rounds in-range values to one decimal and writes the
        /// result both here and to the matching field of _autoCaliConstraints.CalibrationRules;
        /// 2.46 becomes 2.5 in both places.
        /// </summary>
        [QUARORIODisplayAttribute("average delta E", "Automatic Calibration Constraints", "average delta E if Auto Calibration Constraints are prefered", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCalibrationConstraints_Dependent" })]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
        public double AverageDeltaE
        {
            get
            {
                return _averageDeltaE;
            }
            set
            {
                double shortenedValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaE = shortenedValue;
                _autoCaliConstraints.CalibrationRules.AverageDeltaE = shortenedValue;
            }
        }

        /// <summary>
        /// Same clamping, rounding and mirroring as AverageDeltaE, for the average delta L rule.
        /// </summary>
        [QUARORIODisplayAttribute("average delta L", "Automatic Calibration Constraints", "average delta L if Auto Calibration Constraints are prefered", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCalibrationConstraints_Dependent" })]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
        public double AverageDeltaL
        {
            get
            {
                return _averageDeltaL;
            }
            set
            {
                double shortenedValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaL = shortenedValue;
                _autoCaliConstraints.CalibrationRules.AverageDeltaL = shortenedValue;
            }
        }

        /// <summary>
        /// Same clamping, rounding and mirroring as AverageDeltaE, for the maximum delta E rule.
        /// </summary>
        [QUARORIODisplayAttribute("max delta E", "Automatic Calibration Constraints", "max delta E if Auto Calibration Constraints are prefered", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCalibrationConstraints_Dependent" })]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
        public double MaxDeltaE
        {
            get
            {
                return _maxDeltaE;
            }
            set
            {
                double shortenedValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaE = shortenedValue;
                _autoCaliConstraints.CalibrationRules.MaxDeltaE = shortenedValue;
            }
        }

        /// <summary>
        /// Same clamping, rounding and mirroring as AverageDeltaE, for the maximum delta L rule.
        /// </summary>
        [QUARORIODisplayAttribute("max delta L", "Automatic Calibration Constraints", "max delta L if Auto Calibration Constraints are prefered", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutoCalibrationConstraints_Dependent" })]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
        public double MaxDeltaL
        {
            get
            {
                return _maxDeltaL;
            }
            set
            {
                double shortenedValue = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaL = shortenedValue;
                _autoCaliConstraints.CalibrationRules.MaxDeltaL = shortenedValue;
            }
        }

        /// <summary>
        /// Plain stored flag with no event; this class only holds it.
        /// </summary>
        [QUARORIODisplayAttribute("Start Automatic Calibration", "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"", "Start an automatic calibration if calibration is set to outdated.", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated", CategoryNameSearchValue = "AutomaticActions", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute(new string[] { "AutomaticActions" })]
        [QUARORIOXmlSerializeProperty(NodeName = "StartAutoCaliWizardForCalibrationOutdated")]
        public bool StartAutoCaliWizardForCalibrationOutdated
        {
            get { return _startAutoCaliWizardForCalibrationOutdated; }
            set { _startAutoCaliWizardForCalibrationOutdated = value; }
        }

        #endregion

        #region IAutoCalibrationSettings Members

        /// <summary>
        /// Answers from the constraint enum, while CalibrationRulesPreffered answers from
        /// _autoCaliConstraints; they agree after the constraint setter runs but can differ once
        /// CalibrationRulesPreffered is set directly.
        /// </summary>
        public bool AreCalibrationRulesPreffered()
        {
            if ( _autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.RationallyGiven)
            {
                return true;
            }
            return false;
        }

        public bool CalibrationRulesPreffered
        {
            get
            {
                return _autoCaliConstraints.CalibrationRulesPreffered;
            }
            set
            {
                _autoCaliConstraints.CalibrationRulesPreffered = value;
            }
        }

        /// <summary>
        /// Replacing the rules object does not copy the four delta fields into it; only later delta
        /// setters write their values to the new object.
        /// </summary>
        public ICalibrationRules CalibrationRules
        {
            get
            {
                return _autoCaliConstraints.CalibrationRules;
            }
            set
            {
                _autoCaliConstraints.CalibrationRules = value;
            }
        }
        #endregion

        #endregion

        #endregion

        #region Functions
        /// <summary>
        /// Named by MinimumValueMethod and MaximumValueMethod in the repeat-interval display
        /// attributes, each returning its bound as text: 1 and 52 weeks.
        /// </summary>
        public string MinIntervalInWeeks()
        {
            return MIN_REPEAT_INTERVAL_IN_WEEKS;
        }

        public string MaxIntervalInWeeks()
        {
            return MAX_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// Clamps to [minValue, maxValue]; a value outside the range returns the bound unrounded,
        /// so 200 gives 128 and -1 gives 0.
        /// </summary>
        private double SetValue(double value, double maxValue, double minValue)
        {
            double resultValue = value;
            if (resultValue > maxValue)
            {
                resultValue = maxValue;
            }
            else if (resultValue < minValue)
            {
                resultValue = minValue;
            }
            else
            {
                // Math.Round with one digit and no MidpointRounding argument rounds halves to the
                // even digit, so 0.25 becomes 0.2 and 2.46 becomes 2.5.
                resultValue = Math.Round(value, 1);
            }

            return resultValue;
        }
        #endregion
    }
}
