/*
 * Holds one printer's maintenance settings for three schedules: automatic calibration, calibration
 * verification and automatic nozzle check-and-clean. Most settings appear twice, once as a plain
 * property bound to an XML node and once as a display property for the settings UI. Display
 * setters store the value, set that schedule's scheduler start time to now and its last execution
 * time to DateTime.MinValue, then raise PropertyChanged; the XML-bound setters only store. The
 * calibration choices come from RetrieveCaliSets and RetrieveCaliSetsForCaliVerification, which
 * read containers for the assigned Printer, rebuild one shared option list and drop a stored
 * selection that no longer matches. Delta and threshold values go through SetValue, which clamps
 * and rounds them, and the delta values are mirrored into an inner auto calibration settings
 * object.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.DeviceCalibration;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Summary description for Ex900Maintenance.
    /// </summary>
    [QUARORIOXmlSerializable("Maintenance")]
    public class Ex900Maintenance : EpsonMaintenanceObject, IAutoCaliTimerable, IAutoCalibrationSettings, ICaliStatusChangedActions, IAutoCheckAndClean
    {
        /// <summary>
        /// Bounds for the repeat intervals, kept as strings because MinIntervalInWeeks and
        /// MaxIntervalInWeeks return them as text to the display attributes. The interval setters
        /// themselves only reject values below 1.
        /// </summary>
        private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
        private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";
        /// <summary>
        /// Range that SetValue clamps every average and max delta value into. In-range values are
        /// then rounded to one decimal, so 200 becomes 128 and 3.46 becomes 3.5.
        /// </summary>
        private const double MAX_DELTA_VALUE = 128;
        private const double MIN_DELTA_VALUE = 0;
        /// <summary>
        /// Range for a threshold written through AutoCaliPreCheckThreshold, so a request of 0.05 is
        /// stored as 0.1 and 9 is stored as 4. The raw XML property AutoCaliPreCheckThresholdVal
        /// does not apply this range.
        /// </summary>
        private const double MIN_PRE_CHECK_THRESHOLD = 0.1 ;
        private const double MAX_PRE_CHECK_THRESHOLD = 4;

        /// <summary>
        /// Selected container ID for the automatic calibration schedule. Guid.Empty is the "not
        /// activated" entry and CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID is the calibrate-all entry
        /// offered by RetrieveCaliSets.
        /// </summary>
        private Guid _autoCali;
        /// <summary>
        /// Selected container ID for the calibration verification schedule, with the same two
        /// special values; RetrieveCaliSetsForCaliVerification checks it against the current
        /// containers.
        /// </summary>
        private Guid _caliVerificationID;
        /// <summary>
        /// Repeat intervals in weeks, one per schedule. Each starts at 1, and every setter leaves
        /// it unchanged for zero or negative input.
        /// </summary>
        private int _autoCaliRepeatIntervalWeeks = 1;
        private int _caliVerificationRepeatIntervalWeeks = 1;
		private int _autoCheckAndCleanRepeatIntervalWeeks = 1;
		/// <summary>
		/// Weekday selections for the three schedules. Setters and string deserializers replace the
		/// whole instance rather than changing the existing one.
		/// </summary>
		private SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
        private SelectedDaysInWeek _selectedDaysForCaliVerification = new SelectedDaysInWeek();
		private SelectedDaysInWeek _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek();
        /// <summary>
        /// Raw pre-check threshold. Its default of 0, or any value at or below 0, makes the
        /// AutoCaliPreCheckThreshold getter return a derived value instead.
        /// </summary>
        private double _preCheckThreshold;

        /// <summary>
        /// Times of day for the three schedules. The string properties write only what the
        /// hour-minute format produces, while the V2 DateTime properties carry the full value.
        /// </summary>
        private DateTime _startTime;
        private DateTime _startTimeForCaliVerification;
		private DateTime _autoCheckAndCleanStartDateTime;
        /// <summary>
        /// Plain storage with no XML binding, so each new instance starts at DateTime.MinValue.
        /// </summary>
        private DateTime _nextExecutionTime;
        /// <summary>
        /// Shared by AutoCaliEnablePreChk for XML and by AutoCaliEnableCaliPreCheck for the UI.
        /// </summary>
        private bool _enableAutoCaliPreCheck;
        /// <summary>
        /// Starts true for each new instance; in this class only the FirstCheck setter changes it.
        /// </summary>
        private bool _firstCheck = true;

        /// <summary>
        /// Resolved once in the constructor from the parent's calibration-set environment. While it
        /// is null, RetrieveAvailableCalis returns an empty list.
        /// </summary>
        private ICaliContainerPool _caliContainerPool;
        /// <summary>
        /// Set only through the Printer property and not by the constructor. Until it is assigned,
        /// both calibration option lists hold just the "not activated" entry.
        /// </summary>
        private PrinterBase _printer;

        /// <summary>
        /// One option collection reused by both RetrieveCaliSets methods. Each call clears and
        /// refills this same instance, so a collection returned by an earlier call changes with the
        /// next call.
        /// </summary>
        private QUARORIOPropertyItemCollection _availableCalis;

        /// <summary>
        /// Inner settings object that receives the delta values and the preference flag.
        /// CalibrationRulesPreffered and CalibrationRules read and write it directly.
        /// </summary>
        private IAutoCalibrationSettings _autoCaliConstraints = new QUARORIO.Printers.IntegratedMeasurementDevices.AutoCalibrationSettings();
        /// <summary>
        /// Holds the enum's default value until it is deserialized or set. Both the pre-check
        /// threshold fallback and AreCalibrationRulesPreffered branch on it.
        /// </summary>
        private AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;
        /// <summary>
        /// Local delta limits with their starting values. The field initializers do not write these
        /// numbers into _autoCaliConstraints; only the delta setters push values there.
        /// </summary>
        private double _averageDeltaE = 1;
        private double _averageDeltaL = 1;
        private double _maxDeltaE = 5;
        private double _maxDeltaL = 5;

        /// <summary>
        /// The other scheduler start times begin at DateTime.MinValue, but this one starts at the
        /// moment the instance is created unless XML overwrites it.
        /// </summary>
        private DateTime _autoCheckAndCleanSchedulerStartTime = DateTime.Now;
        /// <summary>
        /// DateTime.MinValue here means no run has been recorded since the schedule was last
        /// changed. Every display setter for a schedule writes its last execution time back to this
        /// value.
        /// </summary>
        private DateTime _autoCheckAndCleanLastExecutionTime = DateTime.MinValue;
        private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
        private DateTime _caliVerificationSchedulerStartTime = DateTime.MinValue;
        private DateTime _lastExecutionTime = DateTime.MinValue;
        private DateTime _lastCaliVerificationExecutionTime = DateTime.MinValue;

        /// <summary>
        /// Plain flag bound to XML; its setter raises no PropertyChanged.
        /// </summary>
        private bool _startAutoCaliWizardForCalibrationOutdated;

        /// <summary>
        /// Field initializers run first, then the base constructor, then this body. The parent's
        /// CurrentInstanceConfigurationForCaliset.Environment must implement
        /// IPrinterModelCapabilitiesEnvironment; otherwise the explicit cast throws
        /// InvalidCastException and InitData never runs.
        /// </summary>
        public Ex900Maintenance(PrinterBase parent, IPrinterPool pool, QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote biDiObj)  : base (parent, pool, biDiObj)
        {
            _caliContainerPool = ((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)parent.CurrentInstanceConfigurationForCaliset.Environment).CaliContainerPool; 
            InitData();
        }

        /// <summary>
        /// Puts both selected IDs back to Guid.Empty and creates a fresh option list. Because the
        /// constructor calls it, a new instance starts with both calibration schedules set to the
        /// "not activated" entry.
        /// </summary>
        private void InitData()
        {
            _autoCali = Guid.Empty;
            _caliVerificationID = Guid.Empty;
            _availableCalis = new QUARORIOPropertyItemCollection();
        }

        /// <summary>
        /// Reads always return false, and assigned values are discarded.
        /// </summary>
        public override bool NozzlePattern1
        {
            get
            {
                return false;
            }
            set
            {
            }

        }

        /// <summary>
        /// Shown as a button in the Utilities category. The getter always returns an empty string,
        /// so the property acts as a trigger rather than a stored value.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
        [QUARORIODisplay("Automatic Nozzle Clean",
            "Utilities",
            "Automatically check and clean the print heads.",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoNozzleClean",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("Maintenance")]
        [Maintenance(MaintenanceFunctions.AutomaticNozzleClean)]
        public override string CheckCleanHeads
        {
            get
            {
                return string.Empty;
            }

            set
            {
                // Null or empty input is ignored, so writing back the value the getter returned
                // sends nothing.
                if (string.IsNullOrEmpty(value)) return;

                bool bResult = true;

                // Without an access object the write does nothing. The command XML is built by the
                // parent, which must be an EpsonBase, and is sent with 5000 as the final sendCmd
                // argument.
                if (_biDiAccessObj != null)
                {
                    try
                    {
                        // The cast sits inside the try block, so a parent of another type ends up
                        // in the catch block like a failed send.
                        string commandXml = ((EpsonBase) Parent).GetCommandXML(AUTO_CLEAN_STR, null);
                        _biDiAccessObj.sendCmd(ref commandXml, true, false, null, 5000);
                    }
                    catch (Exception)
                    {
                        // Any exception from building or sending the command is caught here, so it
                        // never reaches the code that wrote the property.
                        bResult = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same command path as CheckCleanHeads but is registered under a second
        /// MaintenanceFunctions value and has no display attributes.
        /// </summary>
        [Maintenance(MaintenanceFunctions.AutomaticNozzleCleaning1)]
        public string CheckCleanHeads1
        {
            get
            {
                return string.Empty;
            }
            set
            {
                // Empty input is ignored here as well, so reading the property and writing the
                // result back sends no command.
                if (string.IsNullOrEmpty(value)) return;

                bool bResult = true;

                if (_biDiAccessObj != null)
                {
                    try
                    {
                        string commandXml = ((EpsonBase) Parent).GetCommandXML(AUTO_CLEAN_STR, null);
                        _biDiAccessObj.sendCmd(ref commandXml, true, false, null, 5000);
                    }
                    catch (Exception)
                    {
                        bResult = false;
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any weekday is selected; the repeat interval and start time play no
        /// part. Clearing all days is what turns this off.
        /// </summary>
        public bool AutoCheckAndCleanInUse
        {
            get
            {
                return _selectedDaysForAutoCheckAndClean.IsAnyDaySelected;
            }
        }
        
        /// <summary>
        /// XML binding for the check-and-clean interval. Unlike the display variant, it leaves the
        /// scheduler times and PropertyChanged alone, so loading settings does not reset the
        /// schedule.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanRepeatIntervalInWeeks")]
        public int AutoCheckAndCleanRepeatIntervalInWeeks
        {
            get
            {
                return _autoCheckAndCleanRepeatIntervalWeeks;
            }
            set
            {
                if(value > 0)
                {
                    _autoCheckAndCleanRepeatIntervalWeeks = value;
                }
            }
        }

        /// <summary>
        /// This function desribes the timeinterval in weeks which every check and clean will be executed, as visible property
        /// for the GUIs
        /// </summary>
        [QUARORIODisplay("Repeat Interval (Weeks)",
            "Automatic Maintenance Scheduler",
            "Frequency of Automatic Maintenance in weeks.",
            Priority = 3,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanRepeatIntervalInWeeks",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "",
            MaximumValueMethod = "MaxIntervalInWeeks",
            MinimumValueMethod = "MinIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute("AutoScheduledMaintenance")]
        public int AutoCheckAndCleanRepeatIntervalInWeeksDisplay
        {
            get
            {
                return _autoCheckAndCleanRepeatIntervalWeeks;
            }
            set
            {
                // Values of zero or less are ignored and raise no PropertyChanged. Values above 52
                // are accepted here, because the upper bound is only reported to the UI through
                // MaxIntervalInWeeks.
                if (value > 0)
                {
                    _autoCheckAndCleanRepeatIntervalWeeks = value;
                    // Resets the two times this schedule is reckoned from: the scheduler start
                    // becomes now and the last run goes back to DateTime.MinValue. This happens
                    // before PropertyChanged so handlers see the reset values.
                    AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                    AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// This function describes the days of the week on which the check and clean should be performed, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Day of the Week",
            "Automatic Maintenance Scheduler",
            "Check and clean print heads on selected days.",
            Priority = 2,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanDaysInWeek",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDaysForCheckAndClean
        {
            get { return _selectedDaysForAutoCheckAndClean; }
            // The given instance is stored by reference. It must not be null, because
            // AutoCheckAndCleanInUse and SelectedDaysForCheckAndCleanInWeek dereference it.
            set
            {
                _selectedDaysForAutoCheckAndClean = value;
                // Runs even when the same selection is assigned again, so any write through this
                // property resets the check-and-clean schedule.
                AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// This function describes the days of the week on wich the check and clean should be performed, as string for the xml serialisation
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "SelectedDaysForCheckAndCleanInWeek")]
        public string SelectedDaysForCheckAndCleanInWeek
        {
            // Round-trips the selection as text through SelectedDaysInWeek's string constructor.
            // Loading replaces the instance but, unlike SelectedDaysForCheckAndClean, does not
            // reset the schedule or raise an event.
            get { return _selectedDaysForAutoCheckAndClean.ToString(); }
            set { _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek(value); }
        }

		/// <summary>
		/// No access for GUI possible
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanSchedulerStartTime")]
		public DateTime AutoCheckAndCleanSchedulerStartTime
		{
			get
			{
				// Set to now by every check-and-clean display setter and otherwise only read or
				// written by XML.
				return _autoCheckAndCleanSchedulerStartTime;
			}
			set
			{
				_autoCheckAndCleanSchedulerStartTime = value;
			}
		}

        /// <summary>
        /// Start time for the auto check and clean as string, for the xml serialisation
        /// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartTime")]
		public string AutoCheckAndCleanStartTime
        {
            get
            {
                // Formats only the time-of-day pattern from TimeFormatsFactory, so the date part
                // of the field is not written to this node.
                return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
				// The field is passed as the out argument. On text that does not parse,
				// TryParseExact writes DateTime.MinValue into it, so the old start time is lost
				// rather than kept.
				DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _autoCheckAndCleanStartDateTime);
            }
        }

        /// <summary>
        /// This function describes the start time for the auto check and clean, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Start at (24 h Time Format)",
            "Automatic Maintenance Scheduler",
            "The time the Automatic Maintenance should start(24 hour clock).",
            Priority = 1,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCheckAndCleanStartTime",
            CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoScheduledMaintenance")]
        public string AutoCheckAndCleanStartTimeDisplay
        {
            get
            {
                // Same text as AutoCheckAndCleanStartTime, because both read the same field with
                // the same format.
                return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
				if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    // The countdown is reset only after a successful parse, unlike the XML string
                    // setter above, which resets nothing.
                    _autoCheckAndCleanStartDateTime = parsedTime;
                    this.AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                    this.AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Start time for the auto check and clean, as property that will be xml serialized
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartDateTimeV2", DeserializationOrder = 100)]
        public DateTime AutoCheckAndCleanStartDateTime
        {
            get { return _autoCheckAndCleanStartDateTime; }
            set { _autoCheckAndCleanStartDateTime = value; }
        }

        /// <summary>
        /// Last time the check and clean will be executed, for the xml serialisation
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanLastExecutionTime")]
        public DateTime AutoCheckAndCleanLastExecutionTime
        {
            get
            {
                return _autoCheckAndCleanLastExecutionTime;
            }
            set
            {
                _autoCheckAndCleanLastExecutionTime = value;
            }
        }


        /// <summary>
        /// Raised with plain EventArgs by the display setters after a change, and never by the
        /// XML-bound setters. Handlers get no property name, so they must re-read whatever they
        /// show.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Plain storage with no XML binding and no event; nothing in this class sets it except
        /// this setter.
        /// </summary>
        public DateTime NextExecutionTime
        {
            get { return _nextExecutionTime; }
            set { _nextExecutionTime = value; }
        }

        public bool FirstCheck
        {
            get { return _firstCheck; }
            set { _firstCheck = value; }
        }

        /// <summary>
        /// XML-bound twin of AutoCaliEnableCaliPreCheck that shares the same field. Writing it
        /// raises no event.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliEnableAutoCaliPreCheck")]
        public bool AutoCaliEnablePreChk
        {
            get
            {
                return _enableAutoCaliPreCheck;
            }
            set
            {
                _enableAutoCaliPreCheck = value;
            }
        }

        /// <summary>
        /// Enables the auto cali pre check
        /// </summary>
        [QUARORIODisplay("Enable Calibration Pre-Check",
            "Automatic Calibration Scheduler",
            "Enable Automatic Calibration Pre-Check.",
            Priority = 6,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliEnableAutoCaliPreCheck",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public bool AutoCaliEnableCaliPreCheck
        {
            get
            {
                return _enableAutoCaliPreCheck;
            }
            set
            {
                // Toggling the pre-check leaves the calibration scheduler times untouched, unlike
                // the schedule setters.
                _enableAutoCaliPreCheck = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raw threshold for XML. Any number is stored without clamping, so a loaded value outside
        /// 0.1 to 4 stays as loaded, and zero or less selects the getter fallback.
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

        /// <summary>
        /// Threshold for the auto cali pre check
        /// </summary>
        [QUARORIODisplay("Calibration Pre-Check Threshold",
            "Automatic Calibration Scheduler",
            "Calibration Pre-Check Threshold",
            Priority = 5,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliPreCheckThreshold",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public double AutoCaliPreCheckThreshold
        {
            get
            {
                // Fallback when no positive threshold is stored. With CalibrationSetIsPreffered
                // the result is a fixed 1; otherwise it is twice AverageDeltaE, so the default
                // delta E of 1 gives 2 and 1.5 gives 3. The fallback is computed on each read and
                // never stored.
                if (_preCheckThreshold <= 0)
                {
                    if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.CalibrationSetIsPreffered)
                        return 1;

                    return AverageDeltaE * 2;
                }
                return _preCheckThreshold;
            }
            set
            {
                // Clamps to 0.1 through 4 and rounds in-range values to one decimal: 5 becomes 4,
                // 0 becomes 0.1, 2.26 becomes 2.3. Since the result is always positive, a value
                // set here turns the getter fallback off.
                double valueToSet = this.SetValue(value, MAX_PRE_CHECK_THRESHOLD, MIN_PRE_CHECK_THRESHOLD);
                _preCheckThreshold = valueToSet;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// XML binding for the selected automatic calibration ID. It is not checked against the
        /// containers here; RetrieveCaliSets does that check on its next call.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliDoAutoCali")]
        public Guid AutoCali
        {
            get
            {
                return _autoCali;
            }
            set
            {
                _autoCali = value;
            }
        }

        /// <summary>
        /// XML binding for the selected verification ID; RetrieveCaliSetsForCaliVerification checks
        /// it on its next call.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerification")]
        public Guid CaliVerificationID
        {
            get
            {
                return _caliVerificationID;
            }
            set
            {
                _caliVerificationID = value;
            }
        }

        /// <summary>
        /// SourceName makes the UI take the selectable entries from RetrieveCaliSets, which may
        /// also reset a stale selection while building them.
        /// </summary>
        [QUARORIODisplay("Do Auto Calibration",
            "Automatic Calibration Scheduler",
            "Perform an auto calibration.",
            SourceName = "RetrieveCaliSets",
            Priority = 4,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "DoAutoCalibration",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public Guid AutoCaliDisplay
        {
            get
            {
                return _autoCali;
            }
            set
            {
                // Picking the same entry again still resets the calibration schedule and raises
                // PropertyChanged.
                _autoCali = value;
                this.AutoCaliSchedulerStartTime = DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Verification selection, filled from RetrieveCaliSetsForCaliVerification and listed under
        /// the AutoCaliVerification group.
        /// </summary>
        [QUARORIODisplay("Do Auto Calibration",
          "Calibration Verification Scheduler",
          "Perform an auto calibration.",
          SourceName = "RetrieveCaliSetsForCaliVerification",
          Priority = 4,
          ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
          DisplayNameSearchValue = "DoAutoCalibration",
          CategoryNameSearchValue = "CaliVerificationScheduler",
          DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCaliVerification")]
        public Guid AutoCaliVerificationDisplay
        {
            get
            {
                return _caliVerificationID;
            }
            set
            {
                // Every write, even of the unchanged ID, resets the verification schedule and
                // raises PropertyChanged.
                _caliVerificationID = value;
                this.CaliVerificationSchedulerStartTime = DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// XML binding for the calibration interval. Zero or negative values are ignored, and it
        /// neither resets the schedule nor raises an event.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
        public int AutoCaliRepeatIntervalWeeks
        {
            get
            {
                return _autoCaliRepeatIntervalWeeks;
            }
            set
            {
                if (value > 0)
                {
                    _autoCaliRepeatIntervalWeeks = value;
                }
            }
        }

        /// <summary>
        /// This function describes the timeinterval in weeks which every (cali) will be executed, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Repeat interval (weeks)",
            "Automatic Calibration Scheduler",
            "Frequency of Automatic Calibration in weeks.",
            Priority = 3,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "",
            MinimumValueMethod = "MinIntervalInWeeks",
            MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public int AutoCaliRepeatIntervalWeeksDisplay
        {
            get
            {
                return _autoCaliRepeatIntervalWeeks;
            }
            set
            {
                // Same rules as the check-and-clean interval: only positive values are taken, and
                // each one resets the calibration schedule before PropertyChanged.
                if (value > 0)
                {
                    _autoCaliRepeatIntervalWeeks = value;
                    this.AutoCaliSchedulerStartTime = DateTime.Now;
                    this.AutoCaliLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// This function describes the timeinterval in weeks which every (cali) will be executed, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Repeat interval (weeks)",
            "Calibration Verification Scheduler",
            "Frequency of Calibration Verification in weeks.",
            Priority = 3,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "",
            MinimumValueMethod = "MinIntervalInWeeks",
            MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroupAttribute("AutoCaliVerification")]
        public int CaliVerificationRepeatIntervalWeeks
        {
            get
            {
                return _caliVerificationRepeatIntervalWeeks;
            }
            set
            {
                // This interval has no separate XML-bound property in this class. Each positive
                // write resets the verification schedule.
                if (value > 0)
                {
                    _caliVerificationRepeatIntervalWeeks = value;
                    this.CaliVerificationSchedulerStartTime = DateTime.Now;
                    this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// This function describes the days of the week on which the (cali) should be performed, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Day of the Week",
            "Calibration Verification Scheduler",
            "Frequency of Automatic Calibration inside one week.",
            Priority = 2,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliDaysInWeek",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCaliVerification")]
        public SelectedDaysInWeek SelectedDaysForCaliVerification
        {
            get { return _selectedDaysForCaliVerification; }
            set
            {
                // Stored by reference without a null check; SelectedDaysInWeekForCaliVerification
                // dereferences it.
                _selectedDaysForCaliVerification = value;
                this.CaliVerificationSchedulerStartTime = DateTime.Now;
                this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// This function describes the days of the week on which the (cali) should be performed, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Day of the Week",
            "Automatic Calibration Scheduler",
            "Frequency of Automatic Calibration inside one week.",
            Priority = 2,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliDaysInWeek",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDays
        {
            get { return _selectedDays; }
            set
            {
                // Any write resets the automatic calibration schedule, even when the selection has
                // not changed.
                _selectedDays = value;
                this.AutoCaliSchedulerStartTime = DateTime.Now;
                this.AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                    PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// This function describes the days of the week on wich the (cali) should be performed, as string for the xml serialisation
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
        public string SelectedDaysInWeek
        {
            // Named like the type but typed string. It serializes the automatic calibration days
            // and rebuilds them from text without resetting the schedule.
            get { return _selectedDays.ToString(); }
            set { _selectedDays = new SelectedDaysInWeek(value); }
        }

        /// <summary>
        /// This function describes the days of the week on wich the (cali) should be performed, as string for the xml serialisation
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSelectedDays")]
        public string SelectedDaysInWeekForCaliVerification
        {
            // Text form of the verification days for XML; loading replaces the instance without
            // touching the verification schedule.
            get { return _selectedDaysForCaliVerification.ToString(); }
            set { _selectedDaysForCaliVerification = new SelectedDaysInWeek(value); }
        }

        /// <summary>
        /// This function holds the date and time of the last starting of the scheduler,
        /// needed to determine the next (cali) execution
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSchedulerStartTime")]
        public DateTime AutoCaliSchedulerStartTime
        {
            get
            {
                // Set to now by the calibration display setters after any schedule change; XML
                // restores it on load.
                return _autoCaliSchedulerStartTime;
            }
            set
            {
                _autoCaliSchedulerStartTime = value;
            }
        }

        /// <summary>
        /// This function holds the date and time of the last starting of the scheduler,
        /// needed to determine the next (caliVerification) execution
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationSchedulerStartTime")]
        public DateTime CaliVerificationSchedulerStartTime
        {
            get
            {
                // Same role for the verification schedule, set to now by its display setters.
                return _caliVerificationSchedulerStartTime;
            }
            set
            {
                _caliVerificationSchedulerStartTime = value;
            }
        }


        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
        public string AutoCaliStartTime
        {
            get
            {
                return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // As with the check-and-clean string, text that does not parse leaves
                // DateTime.MinValue in _startTime rather than the previous value.
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTime);
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTime")]
        public string CaliVerificationStartTime
        {
            get
            {
                return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Unparseable text leaves DateTime.MinValue in _startTimeForCaliVerification.
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTimeForCaliVerification);
            }
        }

        [QUARORIODisplay("Start at (24 h Time Format)",
            "Calibration Verification Scheduler",
            "The time the Calibration Verification should start(24 hour clock).",
            Priority = 1,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliStartTime",
            CategoryNameSearchValue = "CaliVerificationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCaliVerification")]
        public string CaliVerificationStartTimeDisplay
        {
            get
            {
                return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    // Only a successful parse replaces the verification start time and resets its
                    // schedule.
                    _startTimeForCaliVerification = parsedTime;
                    this.CaliVerificationSchedulerStartTime = DateTime.Now;
                    this.CaliVerificationLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This function describes the start time for the auto cali, as visible property for the GUIs
        /// </summary>
        [QUARORIODisplay("Start at (24 h Time Format)",
            "Automatic Calibration Scheduler",
            "The time the Automatic Calibration should start(24 hour clock).",
            Priority = 1,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliStartTime",
            CategoryNameSearchValue = "AutomaticCalibrationScheduler",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("ScheduledMaintenance")]
        public string AutoCaliStartTimeDisplay
        {
            get
            {
                return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                {
                    // Only a successful parse replaces the calibration start time and resets its
                    // schedule.
                    _startTime = parsedTime;
                    this.AutoCaliSchedulerStartTime = DateTime.Now;
                    this.AutoCaliLastExecutionTime = DateTime.MinValue;
                    if (PropertyChanged != null)
                        PropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Shares _startTime with both string properties. The last of them the serializer applies
        /// decides the value, and its order of 100 matches DeserializationSequence.OverrideRegular.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder = 100)]
        public DateTime AutoCaliStartDateTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        /// <summary>
        /// Shares _startTimeForCaliVerification with both verification string properties; it has
        /// the same order value as the other V2 nodes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTimeV2", DeserializationOrder = 100)]
        public DateTime CaliVerificationStartDateTime
        {
            get
            {
                return _startTimeForCaliVerification;
            }
            set
            {
                _startTimeForCaliVerification = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue after any calibration schedule change. Only this setter and the reset
        /// in the display setters write it here.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliLastExecutionTime")]
        public DateTime AutoCaliLastExecutionTime
        {
            get
            {
                return _lastExecutionTime;
            }
            set
            {
                _lastExecutionTime = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue after any verification schedule change; otherwise written only through
        /// this setter.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationLastExecutionTime")]
        public DateTime CaliVerificationLastExecutionTime
        {
            get
            {
                return _lastCaliVerificationExecutionTime;
            }
            set
            {
                _lastCaliVerificationExecutionTime = value;
            }
        }

        /// <summary>
        /// Must be set before either RetrieveCaliSets method can return real containers. Setting it
        /// does not re-check the stored selections.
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

        /// <summary>
        /// Builds the calibration options in order: the "not activated" entry with Guid.Empty, then
        /// each Activated container in name order, then calibrate-all when more than one was added.
        /// For example, with A and B Activated and C Deactivated the list is not activated, A, B,
        /// calibrate all; with only A it has no calibrate-all entry. The target and property
        /// arguments are not read.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, PropertyInfo property)
        {
            List<CaliContainer> availableCalis = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibration_NotActivated, Guid.Empty);

            // Calibrate all option only if there are more then one cali for given printer model
            int numberOfCalibrationsAvailable = 0;
            for (int i = 0; i < availableCalis.Count; i++)
            {
                CaliContainer caliContainer = availableCalis[i];
                if (caliContainer.ActivationStatus == ActivationStatus.Activated)
                {
                    _availableCalis.Add(caliContainer.Name, caliContainer.ID);
                    numberOfCalibrationsAvailable++;
                }
            }

            if (numberOfCalibrationsAvailable > 1)
            {
                _availableCalis.Add(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }

            // Because && binds tighter than ||, the selection resets when it is calibrate-all with
            // at most one offered container, or when it is a specific ID found among no
            // non-deactivated containers. A container whose status is neither Activated nor
            // Deactivated passes this check although it is not offered. The reset changes the
            // field directly, with no schedule reset and no event.
            if (_autoCali == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && numberOfCalibrationsAvailable <= 1 ||
                 (_autoCali != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(availableCalis, _autoCali)))
            {
                _autoCali = Guid.Empty;
            }

            return _availableCalis;
        }

        /// <summary>
        /// Differs from RetrieveCaliSets only in also requiring Creator to equal QUARORIOCreatorID.
        /// The count, and so the calibrate-all entry, depends on that narrower set.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveCaliSetsForCaliVerification(object target, PropertyInfo property)
        {
            List<CaliContainer> availableCalis = RetrieveAvailableCalis();
            _availableCalis.Clear();
            _availableCalis.Add(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibration_NotActivated, Guid.Empty);

            // Calibrate all option only if there are more then one cali for given printer model
            int numberOfCalibrationsAvailable = 0;
            for (int i = 0; i < availableCalis.Count; i++)
            {
                CaliContainer caliContainer = availableCalis[i];
                if (caliContainer.ActivationStatus == ActivationStatus.Activated &&
                    caliContainer.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID)
                {
                    _availableCalis.Add(caliContainer.Name, caliContainer.ID);
                    numberOfCalibrationsAvailable++;
                }
            }

            if (numberOfCalibrationsAvailable > 1)
            {
                _availableCalis.Add(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }

            // The existence check runs on the unfiltered container list, so a stored ID from
            // another creator that is not deactivated is kept even though it is missing from the
            // returned options.
            if (_caliVerificationID == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && numberOfCalibrationsAvailable <= 1 ||
                 (_caliVerificationID != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(availableCalis, _caliVerificationID)))
            {
                _caliVerificationID = Guid.Empty;
            }

            return _availableCalis;
        }

        /// <summary>
        /// Linear scan that returns true for the first container with the ID whose status is
        /// anything but Deactivated. An empty list or an unknown ID gives false.
        /// </summary>
        private bool CheckIfExistsNotDeactivated(List<CaliContainer> calis, Guid id)
        {
            bool exists = false;
            for (int i = calis.Count, j = 0; j < i; j++)
            {
                if (calis[j].ID == id && calis[j].ActivationStatus != ActivationStatus.Deactivated)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Returns a new list on each call. It is empty when the pool or the printer is unset or
        /// when the pool returns null. The list from Get is sorted in place with CompareNames and
        /// then copied, so callers see containers in name order.
        /// </summary>
        private List<CaliContainer> RetrieveAvailableCalis()
        {
            List<CaliContainer> availableCalis = new List<CaliContainer>();
            if (_caliContainerPool != null && _printer != null)
            {
                List<CaliContainer> calis = _caliContainerPool.Get(_printer);
                if (calis != null)
                {
                    QUARORIO.CP.CaliContainers.CaliContainer.CompareNames comparer = new QUARORIO.CP.CaliContainers.CaliContainer.CompareNames();
                    calis.Sort(comparer);
                    for (int i = calis.Count, j = 0; j < i; j++)
                    {
                        CaliContainer container = calis[j];
                        availableCalis.Add(container);
                    }
                }
            }
            return availableCalis;
        }

        [QUARORIODisplay("prefer common auto cali thresholds",
            "Automatic Calibration Constraints",
            "prefer common auto cali thresholds instead of given by calibration set",
            SourceName = "GetAutoCalibrationConstraintsFct",
            Priority = 5,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PreferThisAutoCaliThresholds",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCalibrationConstraints")]
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCalibrationConstraints")]
        public AutoCalibrationConstraints AutoCalibrationConstraintsForThisPrinterInstance
        {
            get
            {
                return _autoCalibrationConstraintsForThisPrinterInstance;
            }
            set
            {
                _autoCalibrationConstraintsForThisPrinterInstance = value;
                // Only PrinterIsPreffered sets the inner flag to true; CalibrationSetIsPreffered
                // and any other value set it to false.
                _autoCaliConstraints.CalibrationRulesPreffered = _autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PrinterIsPreffered ? true : false;
            }
        }

        /// <summary>
        /// Option source named by SourceName on the constraints property. It returns a new
        /// two-entry collection each call, with the calibration-set choice first and the printer
        /// choice second.
        /// </summary>
        public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection()
            {
                new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.CalibrationSetIsPreffered),
                new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.PrinterIsPreffered)
            };
        }

        [QUARORIODisplay("average delta E",
            "Automatic Calibration Constraints",
            "average delta E if Auto Calibration Constraints are prefered",
            Priority = 3,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
        public double AverageDeltaE
        {
            get
            {
                return _averageDeltaE;
            }
            set
            {
                // Clamped to 0 through 128 and rounded to one decimal, then written to both the
                // local field and the current CalibrationRules. AverageDeltaE also feeds the
                // pre-check threshold fallback, so changing it moves that derived value. If
                // CalibrationRules is later replaced, the local fields keep the old numbers.
                double valueToSet = this.SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaE = valueToSet;
                _autoCaliConstraints.CalibrationRules.AverageDeltaE = valueToSet;
            }
        }

        [QUARORIODisplay("average delta L",
            "Automatic Calibration Constraints",
            "average delta L if Auto Calibration Constraints are prefered",
            Priority = 1,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
        public double AverageDeltaL
        {
            get
            {
                return _averageDeltaL;
            }
            set
            {
                // Same clamping and rounding as AverageDeltaE, mirrored into
                // CalibrationRules.AverageDeltaL.
                double valueToSet = this.SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _averageDeltaL = valueToSet;
                _autoCaliConstraints.CalibrationRules.AverageDeltaL = valueToSet;
            }
        }

        [QUARORIODisplay("max delta E",
            "Automatic Calibration Constraints",
            "max delta E if Auto Calibration Constraints are prefered",
            Priority = 4,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
        public double MaxDeltaE
        {
            get
            {
                return _maxDeltaE;
            }
            set
            {
                // Same clamping and rounding, mirrored into CalibrationRules.MaxDeltaE; a value of
                // 5.04 is stored as 5.
                double valueToSet = this.SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaE = valueToSet;
                _autoCaliConstraints.CalibrationRules.MaxDeltaE = valueToSet;
            }
        }

        [QUARORIODisplay("max delta L",
            "Automatic Calibration Constraints",
            "max delta L if Auto Calibration Constraints are prefered",
            Priority = 2,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL",
            CategoryNameSearchValue = "AutoCalibrationConstraints",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
        public double MaxDeltaL
        {
            get
            {
                return _maxDeltaL;
            }
            set
            {
                // Same clamping and rounding, mirrored into CalibrationRules.MaxDeltaL.
                double valueToSet = this.SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
                _maxDeltaL = valueToSet;
                _autoCaliConstraints.CalibrationRules.MaxDeltaL = valueToSet;
            }
        }

        [QUARORIODisplay("Start Automatic Calibration",
            "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"",
            "Start an automatic calibration if calibration is set to outdated.",
            Priority = 5,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated",
            CategoryNameSearchValue = "AutomaticActions",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("AutomaticActions")]
        [QUARORIOXmlSerializeProperty(NodeName = "StartAutoCaliWizardForCalibrationOutdated")]
        public bool StartAutoCaliWizardForCalibrationOutdated
        {
            get
            {
                return _startAutoCaliWizardForCalibrationOutdated;
            }
            set
            {
                // Stored without raising PropertyChanged.
                _startAutoCaliWizardForCalibrationOutdated = value;
            }
        }

        /// <summary>
        /// Should the common auto cali thresholds be preffered against the ones given by the cali set?
        /// </summary>
        public bool AreCalibrationRulesPreffered()
        {
            // Reads the enum field, while CalibrationRulesPreffered reads the inner object. The
            // two agree after the enum setter runs, but a direct write to
            // CalibrationRulesPreffered changes only the inner flag.
            if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PrinterIsPreffered)
                return true;

            return false;
        }

        public bool CalibrationRulesPreffered
        {
            // Passes straight through to the inner settings object and does not update the enum
            // field.
            get { return _autoCaliConstraints.CalibrationRulesPreffered; }
            set { _autoCaliConstraints.CalibrationRulesPreffered = value; }
        }

        public ICalibrationRules CalibrationRules
        {
            // Replaces or returns the inner rules object. The delta setters write into whatever
            // object is current at the time of the write.
            get { return _autoCaliConstraints.CalibrationRules; }
            set { _autoCaliConstraints.CalibrationRules = value; }
        }

        /// <summary>
        /// Named by MinimumValueMethod on the interval display properties and returns "1" as text.
        /// </summary>
        public string MinIntervalInWeeks()
        {
            return MIN_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// Named by MaximumValueMethod and returns "52" as text.
        /// </summary>
        public string MaxIntervalInWeeks()
        {
            return MAX_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// Clamps first and rounds only in-range values, so the bounds themselves come back
        /// unrounded. Math.Round with one digit uses round-half-to-even, and NaN fails both
        /// comparisons and comes back as NaN.
        /// </summary>
        private double SetValue(double value, double maxValue, double minValue)
        {
            double valueToSet = value;
            if (valueToSet > maxValue)
            {
                valueToSet = maxValue;
            }
            else if (valueToSet < minValue)
            {
                valueToSet = minValue;
            }
			else
			{
                valueToSet = Math.Round(value, 1);
			}

			return valueToSet;
        }

        /// <summary>
        /// OverrideRegular has the same value, 100, as the DeserializationOrder on the three V2
        /// start-time properties.
        /// </summary>
        protected enum DeserializationSequence
        {
            Regular = 0,
            OverrideRegular = 100,
        }
    }
}
