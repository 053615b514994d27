/*
 * Maintenance settings for a printer with an integrated measurement device. They hold a scheduled
 * automatic calibration (chosen calibration set, start time, weekly interval, weekdays, last and
 * next run), the thresholds auto calibration uses, and a flag for starting the wizard when a set
 * turns outdated. Persisted properties set fields with no side effects. Their Display twins are
 * the editable ones: each accepted edit restarts the schedule and raises PropertyChanged.
 * RetrieveCaliSets builds the set choices from the container pool for Printer. The threshold
 * properties mirror into an internal AutoCalibrationSettings object that backs the
 * IAutoCalibrationSettings members.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.DeviceCalibration;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.Adapter;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers.CanoniPF
{
    [QUARORIOXmlSerializable("Maintenance")]
    class CanoniPFx400WithInternalMdMaintenance : CanoniPFx400Maintenance, IAutoCaliTimerable, IAutoCalibrationSettings, ICaliStatusChangedActions
    {
        #region Members

        /// <summary>
        /// Guid.Empty means auto calibration is off;
        /// PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID selects every usable set;
        /// any other value is the ID of a single calibration set.
        /// </summary>
        private Guid _autoCali = Guid.Empty;
        /// <summary>
        /// Shared by the obsolete string properties and AutoCaliStartDateTime, so a value written
        /// through any of them is what the others return.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Starts at 1; both setters leave it unchanged for zero or negative input, so it stays
        /// positive.
        /// </summary>
        private int _autoCaliRepeatIntervalWeeks = 1;
        private SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
        private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
        /// <summary>
        /// Reset to DateTime.MinValue by every accepted Display edit, so the schedule counts from
        /// AutoCaliSchedulerStartTime again.
        /// </summary>
        private DateTime _lastExecutionTime = DateTime.MinValue;
        /// <summary>
        /// Nothing in this class computes it; it changes only through NextExecutionTime.
        /// </summary>
        private DateTime _nextExecutionTime;
        private ICaliContainerPool _caliContainerPool;
        private PrinterBase _printer;
        private bool _firstCheck = true;
        private QUARORIOPropertyItemCollection _availableCalis;
        /// <summary>
        /// Internal settings object that the threshold and constraint setters write into, and that
        /// CalibrationRulesPreffered and CalibrationRules read and replace.
        /// </summary>
        private IAutoCalibrationSettings _autoCaliConstraints = new AutoCalibrationSettings();
        private AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;
        /// <summary>
        /// These defaults live only in the fields; _autoCaliConstraints.CalibrationRules receives a
        /// value only when the matching property setter runs.
        /// </summary>
        private double _averageDeltaE = 1.0d;
        private double _averageDeltaL = 1.0d;
        private double _maxDeltaE = 5.0d;
        private double _maxDeltaL = 5.0d;
        private bool _startAutoCaliWizardForCalibrationOutdated;
        #endregion

        #region Constructors
        public CanoniPFx400WithInternalMdMaintenance(Adapter.AdapterBase adapter) : base(adapter)
        {
            // The pool is read once from the adapter's environment, cast to the capabilities
            // interface; RetrieveAvailableCalis returns an empty list while it is null.
            _caliContainerPool = ((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)adapter.CurrentInstanceConfigurationForCalisetCasted.Environment).CaliContainerPool;
            _availableCalis = new QUARORIOPropertyItemCollection();
        }
        #endregion

        #region IAutoCaliTimerable Members

        /// <summary>
        /// Raised only by the Display setters, with empty event args and no property name, so
        /// handlers must reread whatever they need.
        /// </summary>
        public event EventHandler PropertyChanged;

        public DateTime NextExecutionTime
        {
            get
            {
                return _nextExecutionTime;
            }
            set
            {
                _nextExecutionTime = value;
            }
        }

        public bool FirstCheck
        {
            get
            {
                return _firstCheck;
            }
            set
            {
                _firstCheck = value;
            }
        }

        /// <summary>
        /// Shares _autoCali with AutoCaliDisplay but has no side effects, so loading a saved value
        /// does not restart the schedule or raise PropertyChanged.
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
        /// The editor gets its choices from RetrieveCaliSets, which can also reset _autoCali to
        /// Guid.Empty when the stored set is no longer usable.
        /// </summary>
        [QUARORIODisplay("Do Auto Calibration", "Automatic Calibration Scheduler", "Perform an auto calibration.", ResourceType = typeof(Resources), DisplayNameSearchValue = "DoAutoCalibration", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 4, SourceName = nameof(RetrieveCaliSets))]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public Guid AutoCaliDisplay
        {
            get
            {
                return _autoCali;
            }
            set
            {
                _autoCali = value;
                // Any new choice, even the current value again, sets the scheduler start to now
                // and clears the last run, so the schedule starts over from this moment.
                AutoCaliSchedulerStartTime = DateTime.Now;
                AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
        public int AutoCaliRepeatIntervalWeeks
        {
            get
            {
                return _autoCaliRepeatIntervalWeeks;
            }
            set
            {
                // Input of 0 or -3 is dropped silently and the previous interval is kept.
                if (value > 0)
                {
                    _autoCaliRepeatIntervalWeeks = value;
                }
            }
        }

        [QUARORIODisplay("Repeat interval (weeks)", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration in weeks.", ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 3, MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public int AutoCaliRepeatIntervalWeeksDisplay
        {
            get
            {
                return _autoCaliRepeatIntervalWeeks;
            }
            set
            {
                // Invalid input skips the schedule reset and the event as well, not only the
                // assignment.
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

        [QUARORIODisplay("Day of the Week", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration inside one week.", ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliDaysInWeek", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 2)]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDays
        {
            get
            {
                return _selectedDays;
            }
            set
            {
                // Replaces the whole weekday object; the persisted SelectedDaysInWeek string is
                // derived from whatever object is stored here.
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
        /// String form for persistence: written through ToString and read back by building a new
        /// SelectedDaysInWeek from the text, which replaces the object the Display property
        /// returns.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
        public String SelectedDaysInWeek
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
        /// Reference point of the schedule; every accepted Display edit overwrites it with
        /// DateTime.Now.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSchedulerStartTime")]
        public DateTime AutoCaliSchedulerStartTime
        {
            get
            {
                return _autoCaliSchedulerStartTime;
            }
            set
            {
                _autoCaliSchedulerStartTime = value;
            }
        }

        #region Obsolete Property

        /// <remarks>
        /// auto-cali start-time can't be persistent as date-time combined to 
        /// an overall start time without having the correct referencing date as well
        /// </remarks>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
        public String AutoCaliStartTime
        {
            get
            {
                return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                // The parse result is ignored; on failure TryParseExact still writes
                // DateTime.MinValue into _startTime. AutoCaliStartDateTime is loaded later, so its
                // full value wins when both nodes are present.
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out _startTime);
            }
        }

        [QUARORIODisplay("Start Time (24h)", "Automatic Calibration Scheduler", "The time the Automatic Calibration should start(24 hour clock).", ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliStartTime", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 1)]
        [QUARORIOEnumGroup("ScheduledMaintenance")]
        public String AutoCaliStartTimeDisplay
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
                if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out parsedTime))
                    return;
                _startTime = parsedTime;
                AutoCaliSchedulerStartTime = DateTime.Now;
                AutoCaliLastExecutionTime = DateTime.MinValue;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// The start time as a full DateTime value. It is marked with deserialize-order 100 level,
        /// so the deserialization will be done after the deserialization of the regular parameter.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCaliStartDateTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                // Takes the full DateTime, date part included, with no schedule reset or event,
                // unlike AutoCaliStartTimeDisplay.
                _startTime = value;
            }
        }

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

        #endregion

        /// <summary>
        /// Must be set before RetrieveCaliSets can list any sets; while it is null, the list holds
        /// only the "not activated" entry.
        /// </summary>
        public PrinterBase Printer
        {
            set
            {
                _printer = value;
            }
            get
            {
                return _printer;
            }
        }

        /// <summary>
        /// Refills and returns the same cached collection on every call. Example with sets A and B
        /// NotDeactivated and C Deactivated: the list is "not activated" (Guid.Empty), A, B and
        /// "calibrate all". With only A usable there is no "calibrate all" entry.
        /// </summary>
        public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, System.Reflection.PropertyInfo property)
        {
            var cals = RetrieveAvailableCalis();

            _availableCalis.Clear();

            _availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);

            int notDeactivatedCalibrationSeetsCount = 0;

            for (int i = 0; i < cals.Count; i++)
            {
                CaliContainer cali = cals[i];
                if (cali.ActivationStatus == ActivationStatus.NotDeactivated)
                {
                    _availableCalis.Add(cali.Name, cali.ID);
                    notDeactivatedCalibrationSeetsCount++;
                }
            }

            if (notDeactivatedCalibrationSeetsCount > 1)
            {
                _availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia,
                    PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);
            }

            // A stored "calibrate all" choice is dropped when at most one set is usable, and a
            // single-set choice is dropped when that set is missing or Deactivated. Guid.Empty
            // passes through unchanged. The keep-check accepts any status other than Deactivated,
            // while the list shows only NotDeactivated sets.
            if ((_autoCali == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && notDeactivatedCalibrationSeetsCount <= 1) ||
                (_autoCali != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(cals, _autoCali)))
            {
                _autoCali = Guid.Empty;
            }

            return _availableCalis;
        }

        /// <summary>
        /// Returns true as soon as a set with this id is found whose status is not Deactivated; it
        /// returns false for an empty list or an unknown id.
        /// </summary>
        private bool CheckIfExistsNotDeactivated(List<CaliContainer> calis, Guid id)
        {
            bool isAutoCaliDeactived = false;

            for (int i = 0, count = calis.Count; i < count; i++)
            {
                if (calis[i].ID == id && calis[i].ActivationStatus != ActivationStatus.Deactivated)
                {
                    isAutoCaliDeactived = true;
                    break;
                }
            }

            return isAutoCaliDeactived;
        }

        /// <summary>
        /// Sorts the list the pool returns in place, by name, then copies its entries into a new
        /// list. The result is empty when the pool or Printer is null, or when the pool returns
        /// null.
        /// </summary>
        private List<CP.CaliContainers.CaliContainer> RetrieveAvailableCalis()
        {
            List<CP.CaliContainers.CaliContainer> cals = new List<CP.CaliContainers.CaliContainer>();

            if (_caliContainerPool != null && _printer != null)
            {
                var availableCalis = _caliContainerPool.Get(_printer);
                if (availableCalis != null)
                {
                    var compareNames = new CaliContainer.CompareNames();
                    availableCalis.Sort(compareNames);
                    for (int i = 0, n = availableCalis.Count; i < n; i++)
                    {
                        var label = availableCalis[i];
                        cals.Add(label);
                    }
                }
            }

            return cals;
        }

        #region IAutoCalibrationSettings Members

        /// <summary>
        /// Its choices come from GetAutoCalibrationConstraintsFct; setting it also rewrites
        /// CalibrationRulesPreffered in the internal settings.
        /// </summary>
        [QUARORIODisplay("prefer common auto cali thresholds", "Automatic Calibration Constraints", "prefer common auto cali thresholds instead of given by calibration set",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "PreferThisAutoCaliThresholds", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
            Priority = 5, SourceName = nameof(GetAutoCalibrationConstraintsFct))]
        [QUARORIOEnumGroup("AutoCalibrationConstraints")]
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
                // Only UsePrinterLevelThresholds gives true; any other value gives false.
                _autoCaliConstraints.CalibrationRulesPreffered = _autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.UsePrinterLevelThresholds;
            }
        }

        /// <summary>
        /// Builds a new two-entry collection on each call, one entry for each way of choosing
        /// thresholds.
        /// </summary>
        public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, System.Reflection.PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection()
                { 
                    new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.UseLevelThresholdOfCalibrationSet),
                    new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.UsePrinterLevelThresholds)
                };
        }

        [QUARORIODisplay("average delta E", "Automatic Calibration Constraints", "average delta E if Auto Calibration Constraints are prefered",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
            Priority = 3)]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
        public double AverageDeltaE
        {
            get
            {
                return _averageDeltaE;
            }
            set
            {
                _averageDeltaE = value;
                // Each threshold setter writes both the field and the internal rules object; the
                // getter returns the field.
                _autoCaliConstraints.CalibrationRules.AverageDeltaE = value;
            }
        }

        [QUARORIODisplay("average delta L", "Automatic Calibration Constraints", "average delta L if Auto Calibration Constraints are prefered",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
            Priority = 1)]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
        public double AverageDeltaL
        {
            get
            {
                return _averageDeltaL;
            }
            set
            {
                _averageDeltaL = value;
                _autoCaliConstraints.CalibrationRules.AverageDeltaL = value;
            }
        }

        [QUARORIODisplay("max delta E", "Automatic Calibration Constraints", "max delta E if Auto Calibration Constraints are prefered",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
            Priority = 4)]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
        public double MaxDeltaE
        {
            get
            {
                return _maxDeltaE;
            }
            set
            {
                _maxDeltaE = value;
                _autoCaliConstraints.CalibrationRules.MaxDeltaE = value;
            }
        }

        [QUARORIODisplay("max delta L", "Automatic Calibration Constraints", "max delta L if Auto Calibration Constraints are prefered",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
            Priority = 2)]
        [QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
        [QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
        public double MaxDeltaL
        {
            get
            {
                return _maxDeltaL;
            }
            set
            {
                _maxDeltaL = value;
                _autoCaliConstraints.CalibrationRules.MaxDeltaL = value;
            }
        }

        #endregion

        #region ICaliStatusChangedActions Members

        /// <summary>
        /// Plain stored flag; setting it neither restarts the schedule nor raises PropertyChanged.
        /// </summary>
        [QUARORIODisplay("Start Automatic Calibration", "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"", "Start an automatic calibration if calibration is set to outdated.",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated", CategoryNameSearchValue = "AutomaticActions", DisplayDescriptionSearchValue = "",
            Priority = 5)]
        [QUARORIOEnumGroup("AutomaticActions")]
        [QUARORIOXmlSerializeProperty(NodeName = "StartAutoCaliWizardForCalibrationOutdated")]
        public bool StartAutoCaliWizardForCalibrationOutdated
        {
            get
            {
                return _startAutoCaliWizardForCalibrationOutdated;
            }
            set
            {
                _startAutoCaliWizardForCalibrationOutdated = value;
            }
        }

        #endregion

        /// <summary>
        /// Reads the enum field, not the internal settings, so it can differ from
        /// CalibrationRulesPreffered after that property has been set directly.
        /// </summary>
        public bool AreCalibrationRulesPreffered()
        {
            if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.UsePrinterLevelThresholds)
            {
                return true;
            }

            return false;
        }

        #region IAutoCalibrationSettings Members

        /// <summary>
        /// Reads and writes the internal settings only; setting it leaves
        /// AutoCalibrationConstraintsForThisPrinterInstance unchanged.
        /// </summary>
        public bool CalibrationRulesPreffered
        {
            get
            {
                return _autoCaliConstraints.CalibrationRulesPreffered;
            }
            set
            {
                _autoCaliConstraints.CalibrationRulesPreffered =  value;
            }
        }

        /// <summary>
        /// Replacing the rules object swaps the target of the threshold setters; the four threshold
        /// fields keep their values and are not copied into the new object.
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

        /// <summary>
        /// OverrideRegular is the order given to AutoCaliStartDateTime, so the full start value is
        /// applied after the obsolete string node.
        /// </summary>
        protected enum DeserializationSequence { Regular = 0, OverrideRegular = 100 };
    }
}
