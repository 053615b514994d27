/*
 * Holds one printer instance's maintenance and scheduling settings and exposes each of them twice:
 * as plain properties that the XML serializer reads and writes, and as display properties that the
 * settings UI edits. Three schedules sit side by side: automatic calibration, calibration
 * verification and automatic check-and-clean. Each has selected weekdays, a repeat interval in
 * weeks, a start time of day, a scheduler start time and a last execution time. Display setters
 * store the value, restart that schedule (scheduler start time set to now, last execution time set
 * to DateTime.MinValue) and raise PropertyChanged, while serializer setters only store. The
 * calibration-set pickers build their choices from the container pool for the assigned Printer and
 * clear a stored selection that is no longer valid, and delta thresholds pass through SetValue
 * before reaching both local fields and the shared AutoCalibrationSettings object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP.LFP.Capabilities;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.DeviceCalibration;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
	/// <summary>
	/// The class is written under the node name "Maintenance". Properties without
	/// QUARORIOXmlSerializeProperty, such as FirstCheck, NextExecutionTime, Printer and the Display
	/// twins, carry no node name here.
	/// </summary>
	[QUARORIOXmlSerializable("Maintenance")]
	public class HPDJZ9Maintenance : PrinterMaintenanceBase, ICleanHeadJobCountable, INozzleTestJobCountable, IAutoCaliTimerable, IAutoCalibrationSettings, ICaliStatusChangedActions, IAutoCheckAndClean
	{
        /// <summary>
        /// These two strings are what MinIntervalInWeeks and MaxIntervalInWeeks return as the UI
        /// range for the repeat-interval fields. The interval setters themselves only reject values
        /// of zero or below and do not enforce the upper value.
        /// </summary>
        private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
        private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";

        ///////////// Auto Calibration Parameter /////////////////////
        private int _autoCaliRepeatIntervalWeeks = 1; //1 week standard
		private int _caliVerificationRepeatIntervalWeeks = 1; //1 week standard
		private int _autoCheckAndCleanRepeatIntervalWeeks = 1; //1 week standard
		/// <summary>
		/// Three independent weekday selections, one per schedule. AutoCheckAndCleanInUse looks
		/// only at the check-and-clean one.
		/// </summary>
		private SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
		private SelectedDaysInWeek _selectedDaysForCaliVerification = new SelectedDaysInWeek();
		private SelectedDaysInWeek _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek();

		/// <summary>
		/// Stored and returned unchanged through FirstCheck; this class itself never reads or
		/// changes it.
		/// </summary>
		private bool _firstCheck = true;

		/// <summary>
		/// The check-and-clean scheduler start time begins at construction time, while the two
		/// calibration scheduler start times begin at DateTime.MinValue. A loaded
		/// AutoCheckAndCleanSchedulerStartTime node replaces this initial value.
		/// </summary>
		private DateTime _autoCheckAndCleanSchedulerStartTime = DateTime.Now;
		/// <summary>
		/// Start-of-day times. Their getters print only hours and minutes with the single
		/// hour-minute format, and their setters accept any format from the hour-minute format
		/// list.
		/// </summary>
		private DateTime _autoCheckAndCleanStartDateTime;
		/// <summary>
		/// Last execution times start at DateTime.MinValue, the same value every display setter
		/// writes back when it restarts a schedule.
		/// </summary>
		private DateTime _autoCheckAndCleanLastExecutionTime = DateTime.MinValue;
		private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
		private DateTime _caliVerificationSchedulerStartTime = DateTime.MinValue;
		private DateTime _startTime;
		private DateTime _startTimeForCaliVerification;
		private DateTime _lastExecutionTime = DateTime.MinValue;
		private DateTime _lastCaliVerificationExecutionTime = DateTime.MinValue;
		private DateTime _nextExecutionTime;

		/// <summary>
		/// Bounds passed to SetValue: delta E and delta L values are held between 0 and 128, and
		/// the pre-check threshold between 0.1 and 4.0.
		/// </summary>
		private const double MAX_DELTA_VALUE = 128.0;
		private const double MIN_DELTA_VALUE = 0;
		private const double MIN_PRE_CHECK_THRESHOLD = 0.1;
		private const double MAX_PRE_CHECK_THRESHOLD = 4.0;

		/// <summary>
		/// Selected calibration-set IDs. Guid.Empty is the value listed under the not-activated
		/// label, and PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID is the value
		/// listed under the calibrate-all label.
		/// </summary>
		private Guid _autoCali;
		private Guid _caliVerificationID;
		/// <summary>
		/// _preCheckThreshold stays 0 until something sets it. While it is 0 or below, the
		/// AutoCaliPreCheckThreshold getter returns a fallback instead.
		/// </summary>
		private bool _enableAutoCaliPreCheck;
		private double _preCheckThreshold;

		/// <summary>
		/// The pool is taken from the adapter's environment in the constructor. _printer is
		/// assigned only through Printer, and RetrieveAvailableCalis returns an empty list while
		/// either of them is null.
		/// </summary>
		private ICaliContainerPool _caliContainerPool;
		private PrinterBase _printer;
		/// <summary>
		/// Both picker methods share this one collection. Each call clears it, refills it and
		/// returns the same instance, so a list handed out by one call changes on the next call of
		/// either method.
		/// </summary>
		private QUARORIOPropertyItemCollection _availableCalis;

		/// <summary>
		/// Receives the delta values and the preference flag from the setters below.
		/// CalibrationRules and CalibrationRulesPreffered read and replace its contents directly.
		/// </summary>
		private IAutoCalibrationSettings _autoCaliConstraints = new AutoCalibrationSettings();
		/// <summary>
		/// This is the same object the constructor passes to the base as a PrinterBase. It is kept
		/// here as AdapterBase to reach InstalledPrinter and the caliset environment.
		/// </summary>
		private AdapterBase _adapter;

		protected int _CleanHeadFrequency;
		protected int _NozzleTestFrequency;
		protected bool _nozzlePattern2;

		///////////// Auto Threshold Parameter /////////////////////
		AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;
		/// <summary>
		/// Starting thresholds. They do not pass through SetValue and are not copied into
		/// _autoCaliConstraints.CalibrationRules until the matching setter runs.
		/// </summary>
		double _averageDeltaE = 1;
		double _averageDeltaL = 1;
		double _maxDeltaE = 5;
		double _maxDeltaL = 5;

		///////////// Actions for status change Parameter /////////////////////

		private bool _startAutoCaliWizardForCalibrationOutdated;

		///////////// Deserialization Sequence /////////////////////
		protected enum DeserializationSequence
		{
			Regular = 0,
			/// <summary>
			/// OverrideRegular is the DeserializationOrder given to the V2 DateTime nodes. Those
			/// nodes write the same fields as the older hour-minute string nodes.
			/// </summary>
			OverrideRegular = 100,
		}

		/// <summary>
		/// Only the display setters raise this event, always with empty event args. Handlers learn
		/// that some setting changed, but not which one.
		/// </summary>
		public event EventHandler PropertyChanged;

		/// <summary>
		/// The adapter must also be usable as a PrinterBase, and its caliset environment must be an
		/// IPrinterModelCapabilitiesEnvironment. Otherwise the explicit casts throw
		/// InvalidCastException and no instance is created. InitData runs last, so both calibration
		/// selections start as Guid.Empty.
		/// </summary>
		public HPDJZ9Maintenance(AdapterBase adapter)
			: base((PrinterBase)adapter)
		{
			_adapter = adapter;
			PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment printerModelCapabilities = (PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)_adapter.CurrentInstanceConfigurationForCaliset.Environment;
			_caliContainerPool = printerModelCapabilities.CaliContainerPool;
			InitData();
		}

		private void InitData()
		{
			_autoCali = Guid.Empty;
			_caliVerificationID = Guid.Empty;
			// A new empty collection. It is filled only by RetrieveCaliSets and
			// RetrieveCaliSetsForCaliVerification.
			_availableCalis = new QUARORIOPropertyItemCollection();
		}

		public override string ToString()
		{
			// Returns the localized resource text rather than any setting value.
			return Resources.MaintenanceServices;
		}

		public override bool RunMaintenance(MaintenanceFunctions fct)
		{
			// Returns false for every function value and performs no action. Head cleaning and
			// nozzle checks are started through the CleanHeads and NozzleTest setters instead.
			return false;
		}

		/// <summary>
		/// CleanHeads works as a command. The getter always returns an empty string, any non-empty
		/// text written to it starts a head-clean job, and null or empty text does nothing.
		/// </summary>
		public string CleanHeads
		{
			get
			{
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					return;

				try
				{
					IInstalledPrinter printerManagement = _adapter.InstalledPrinter;
					// If the capabilities object is not an HPMaintenance, the as-cast yields null
					// and reading HeadClean throws. That exception, like any thrown while creating
					// or starting the job, is caught below and discarded, so the setter always
					// returns normally.
					ICapAvailableMaintenance cap = (printerManagement.GetMaintenanceCapabilities() as HPMaintenance).HeadClean;
					IcpMaintenance IcpMaintenanceAction = printerManagement.CreateMaintenanceJob(cap);
					printerManagement.BeginExecute(IcpMaintenanceAction);

					// The job state is read immediately after BeginExecute and sent to the trace
					// listeners. A failed attempt leaves no trace line, because the catch block is
					// empty.
					Trace.WriteLine(String.Format("Reached state '{0}'", IcpMaintenanceAction.State));
				}
				catch (Exception)
				{
				}
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "CleanHeadFrequency")]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public int CleanHeadFrequency
		{
			get
			{
				return _CleanHeadFrequency;
			}
			set
			{
				if (value < 0)
				{
					_CleanHeadFrequency = 0;
				}
				else
				{
					_CleanHeadFrequency = value;
				}
			}
		}

		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.Maintenance)]
		[QUARORIOView("QuarorioButtonViewControl", true, 20,
			 "Name=NozzleTest")]
		public string NozzleTest
		{
			get
			{
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					return;

				try
				{
					IInstalledPrinter printerManagement = _adapter.InstalledPrinter;
					ICapAvailableMaintenance cap = (printerManagement.GetMaintenanceCapabilities() as HPMaintenance).NozzleCheck;
					IcpMaintenance IcpMaintenanceAction = printerManagement.CreateMaintenanceJob(cap);
					printerManagement.BeginExecute(IcpMaintenanceAction);
					Trace.WriteLine(String.Format("Reached state '{0}'", IcpMaintenanceAction.State));
				}
				catch (Exception)
				{
				}
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "NozzleTestFrequency")]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public int NozzleTestFrequency
		{
			get
			{
				return _NozzleTestFrequency;
			}
			set
			{
				if (value < 0)
				{
					_NozzleTestFrequency = 0;
				}
				else
				{
					_NozzleTestFrequency = value;
				}
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "NozzlePattern2")]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public virtual bool NozzlePattern2
		{
			get { return _nozzlePattern2; }
			set { _nozzlePattern2 = value; }
		}

		/// <summary>
		/// True as soon as any weekday is selected for check-and-clean. The interval and the start
		/// time do not affect it.
		/// </summary>
		public bool AutoCheckAndCleanInUse
		{
			get
			{
				return _selectedDaysForAutoCheckAndClean.IsAnyDaySelected;
			}
		}

		/// <summary>
		/// Gets or sets the repeat interval in weeks.
		/// </summary>
		/// <value>The repeat interval in weeks.</value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanRepeatIntervalInWeeks")]
		public int AutoCheckAndCleanRepeatIntervalInWeeks
		{
			get
			{
				return _autoCheckAndCleanRepeatIntervalWeeks;
			}

			set
			{
				if (value <= 0)
					return;

				_autoCheckAndCleanRepeatIntervalWeeks = value;
			}
		}

		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoScheduledMaintenance)]
		public int AutoCheckAndCleanRepeatIntervalInWeeksDisplay
		{
			get
			{
				return _autoCheckAndCleanRepeatIntervalWeeks;
			}

			set
			{
				if (value <= 0)
					return;
				_autoCheckAndCleanRepeatIntervalWeeks = value;
				AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
				AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;

				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoScheduledMaintenance)]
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
					PropertyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Gets or sets the timer days.
		/// </summary>
		/// <value>The timer days.</value>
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

		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanSchedulerStartTime")]
		public DateTime AutoCheckAndCleanSchedulerStartTime 
		{ 
			get { return _autoCheckAndCleanSchedulerStartTime; } 
			set { _autoCheckAndCleanSchedulerStartTime = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartTime")]
		public string AutoCheckAndCleanStartTime
		{
			get { return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
			set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _autoCheckAndCleanStartDateTime); }
		}

		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoScheduledMaintenance)]
		public string AutoCheckAndCleanStartTimeDisplay
		{
			get
			{
				return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
			}
			set
			{
				// Only text that parses sets the start time, restarts the countdown and raises
				// PropertyChanged; other text leaves all of them unchanged.
				DateTime parsedTime;
				if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
					return;
				_autoCheckAndCleanStartDateTime = parsedTime;
				AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
				AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, EventArgs.Empty);
				}
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartDateTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
		public DateTime AutoCheckAndCleanStartDateTime
		{
			get { return _autoCheckAndCleanStartDateTime; }
			set { _autoCheckAndCleanStartDateTime = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanLastExecutionTime")]
		public DateTime AutoCheckAndCleanLastExecutionTime
		{
			get { return _autoCheckAndCleanLastExecutionTime; }
			set { _autoCheckAndCleanLastExecutionTime = value; }
		}

		/// <summary>
		/// Not serialized, and this class neither computes nor reads it; it only holds what callers
		/// set.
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
		/// Gets or sets a value indicating whether [automatic cali pre check].
		/// </summary>
		/// <value>
		///   <c>true</c> if [automatic cali pre check]; otherwise, <c>false</c>.
		/// </value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliEnableAutoCaliPreCheck")]
		public bool AutoCaliEnablePreChk
		{
			set
			{
				_enableAutoCaliPreCheck = value;
			}
			get
			{
				return _enableAutoCaliPreCheck;
			}
		}

		[QUARORIODisplay("Enable Calibration Pre-Check", "Automatic Calibration Scheduler", "Enable Automatic Calibration Pre-Check.", DisplayNameSearchValue = "AutoCaliEnableAutoCaliPreCheck", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 6)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public bool AutoCaliEnableCaliPreCheck
		{
			set
			{
				_enableAutoCaliPreCheck = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
			get
			{
				return _enableAutoCaliPreCheck;
			}
		}

		/// <summary>
		/// Gets or sets the automatic cali pre check threshold.
		/// </summary>
		/// <value>The automatic cali pre check threshold.</value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliPreCheckThreshold")]
		public double AutoCaliPreCheckThresholdVal
		{
			set
			{
				_preCheckThreshold = value;
			}
			get
			{
				return _preCheckThreshold;
			}
		}

		/// <summary>
		/// Gets or sets the automatic cali pre check threshold.
		/// </summary>
		/// <value>The automatic cali pre check threshold.</value>
		[QUARORIODisplay("Calibration Pre-Check Threshold", "Automatic Calibration Scheduler", "Calibration Pre-Check Threshold", DisplayNameSearchValue = "AutoCaliPreCheckThreshold", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 5)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public double AutoCaliPreCheckThreshold
		{
			set
			{
				double val = SetValue(value, MAX_PRE_CHECK_THRESHOLD, MIN_PRE_CHECK_THRESHOLD);
				_preCheckThreshold = val;
				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
			get
			{
				// Fallback used while no positive threshold is stored: 1 when thresholds come from
				// the calibration set, otherwise twice AverageDeltaE. The starting AverageDeltaE
				// of 1 gives 2.0, and 1.5 gives 3.0. The fallback is only returned and never
				// written back, so AutoCaliPreCheckThresholdVal still reads 0.
				if (_preCheckThreshold <= 0)
				{
					if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferThresholdsFromCaliSet)
						return 1;
					else
						return AverageDeltaE * 2.0;
				}
				return _preCheckThreshold;
			}
		}

		/// <summary>
		/// Gets or sets the calibration set used for automatic calibration.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliDoAutoCali")]
		public Guid AutoCali
		{
			set
			{
				_autoCali = value;
			}
			get
			{
				return _autoCali;
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "CaliVerification")]
		public Guid CaliVerificationID
		{
			set
			{
				_caliVerificationID = value;
			}
			get
			{
				return _caliVerificationID;
			}
		}

		/// <summary>
		/// Gets or sets the calibration set used for automatic calibration.
		/// </summary>
		[QUARORIODisplay("Do Auto Calibration", "Automatic Calibration Scheduler", "Perform an auto calibration.", DisplayNameSearchValue = "DoAutoCalibration", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "",
			SourceName = "RetrieveCaliSets", Priority = 4)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public Guid AutoCaliDisplay
		{
			set
			{
				_autoCali = value;
				AutoCaliSchedulerStartTime = DateTime.Now;
				AutoCaliLastExecutionTime = DateTime.MinValue;
				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
			get
			{
				return _autoCali;
			}
		}

		[QUARORIODisplay("Do Auto Calibration", "Calibration Verification Scheduler", "Perform an auto calibration.", DisplayNameSearchValue = "DoAutoCalibration", ResourceType = typeof(Resources), CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "",
			 SourceName = "RetrieveCaliSetsForCaliVerification", Priority = 4)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCaliVerification)]
		public Guid AutoCaliVerificationDisplay
		{
			set
			{
				_caliVerificationID = value;
				CaliVerificationSchedulerStartTime = DateTime.Now;
				CaliVerificationLastExecutionTime = DateTime.MinValue;
				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
			get
			{
				return _caliVerificationID;
			}
		}

		/// <summary>
		/// Gets or sets the repeat interval in weeks.
		/// </summary>
		/// <value>The repeat interval in weeks.</value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
		public int AutoCaliRepeatIntervalWeeks
		{
			get
			{
				return _autoCaliRepeatIntervalWeeks;
			}

			set
			{
				if (value <= 0)
					return;

				_autoCaliRepeatIntervalWeeks = value;
			}
		}

		/// <summary>
		/// Gets or sets the repeat interval in weeks.
		/// </summary>
		/// <value>The repeat interval in weeks.</value>
		[QUARORIODisplay("Repeat interval (weeks)", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration in weeks.", DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 3, MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
		public int AutoCaliRepeatIntervalWeeksDisplay
		{
			get
			{
				return _autoCaliRepeatIntervalWeeks;
			}

			set
			{
				if (value <= 0)
					return;
				_autoCaliRepeatIntervalWeeks = value;
				AutoCaliSchedulerStartTime = DateTime.Now;
				AutoCaliLastExecutionTime = DateTime.MinValue;

				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		[QUARORIODisplay("Repeat interval (weeks)", "Calibration Verification Scheduler", "Frequency of Calibration Verification in weeks.", DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", ResourceType = typeof(Resources), CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "", Priority = 3, MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCaliVerification)]
		public int CaliVerificationRepeatIntervalWeeks
		{
			get
			{
				return _caliVerificationRepeatIntervalWeeks;
			}

			set
			{
				if (value <= 0)
					return;

				_caliVerificationRepeatIntervalWeeks = value;
				CaliVerificationSchedulerStartTime = DateTime.Now;
				CaliVerificationLastExecutionTime = DateTime.MinValue;

				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		[QUARORIODisplay("Day of the Week", "Calibration Verification Scheduler", "Frequency of Automatic Calibration inside one week.", DisplayNameSearchValue = "AutoCaliDaysInWeek", ResourceType = typeof(Resources), CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "", Priority = 2)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCaliVerification)]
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
					PropertyChanged(this, new EventArgs());
			}
		}

		[QUARORIODisplay("Day of the Week", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration inside one week.", DisplayNameSearchValue = "AutoCaliDaysInWeek", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 2)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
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
					PropertyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Gets or sets the timer days.
		/// </summary>
		/// <value>The timer days.</value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
		public string SelectedDaysInWeek
		{
			get
			{
				return this._selectedDays.ToString();
			}

			set
			{
				this._selectedDays = new SelectedDaysInWeek(value);
			}
		}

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
		/// Gets or sets the timer start time.
		/// </summary>
		/// <value>The timer start time.</value>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
		public string AutoCaliStartTime
		{
			get { return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
			set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTime); }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTime")]
		public string CaliVerificationStartTime
		{
			get { return _startTimeForCaliVerification.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
			set { DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTimeForCaliVerification); }
		}

		[QUARORIODisplay("Start at (24 h Time Format)", "Calibration Verification Scheduler", "The time the Calibration Verification should start(24 hour clock).", DisplayNameSearchValue = "AutoCaliStartTime", ResourceType = typeof(Resources), CategoryNameSearchValue = "CaliVerificationScheduler", DisplayDescriptionSearchValue = "", Priority = 1)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCaliVerification)]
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
				if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
					return;
				_startTimeForCaliVerification = parsedTime;
				CaliVerificationSchedulerStartTime = DateTime.Now;
				CaliVerificationLastExecutionTime = DateTime.MinValue;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, EventArgs.Empty);
				}
			}
		}

		[QUARORIODisplay("Start at (24 h Time Format)", "Automatic Calibration Scheduler", "The time the Automatic Calibration should start(24 hour clock).", DisplayNameSearchValue = "AutoCaliStartTime", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", Priority = 1)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.ScheduledMaintenance)]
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
				if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))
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

		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
		public DateTime AutoCaliStartDateTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "CaliVerificationStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
		public DateTime CaliVerificationStartDateTime
		{
			get { return _startTimeForCaliVerification; }
			set { _startTimeForCaliVerification = value; }
		}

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
		/// This must be set before the pickers can list anything. The constructor does not assign
		/// it, even though it passes the adapter to the base as a PrinterBase.
		/// </summary>
		public PrinterBase Printer
		{
			get { return _printer; }
			set { _printer = value; }
		}

		/// <summary>
		/// Uses the picker callback signature named by SourceName; target and property are not
		/// read. The list is the not-activated entry (Guid.Empty), then every container whose
		/// status is notActivated in name order, then the calibrate-all entry. Example: A and B
		/// notActivated and C Deactivated give the list not-activated, A, B, calibrate-all.
		/// </summary>
		public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, PropertyInfo property)
		{
			var availableCalis = RetrieveAvailableCalis();
			_availableCalis.Clear();
			_availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);
			int availableCalisCount = 0;
			for (int i = 0; i < availableCalis.Count; i++)
			{
				CaliContainer caliContainer = availableCalis[i];
				if (caliContainer.ActivationStatus == ActivationStatus.notActivated)
				{
					_availableCalis.Add(caliContainer.Name, caliContainer.ID);
					availableCalisCount++;
				}
			}
			// Calibrate-all appears only when at least two sets were offered. In the reset below,
			// a single ID is checked against the full container list, not just the offered sets,
			// so it survives if any container with that ID is not Deactivated. In the example, a
			// stored C becomes Guid.Empty, and the reset neither restarts the schedule nor raises
			// an event.
			if (availableCalisCount > 1)
				_availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);

			//Check if AutoCali is still in the list, if not, Disable AutoCali
			if ((_autoCali == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && availableCalisCount <= 1) || (_autoCali != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(availableCalis, _autoCali)))
				_autoCali = Guid.Empty;

			return _availableCalis;
		}

		/// <summary>
		/// Same structure as RetrieveCaliSets, with the creator filter applied only to the offered
		/// sets. The reset check still scans every container, so a stored ID from another creator
		/// is kept when that container is not Deactivated.
		/// </summary>
		public QUARORIOPropertyItemCollection RetrieveCaliSetsForCaliVerification(object target, PropertyInfo property)
		{
			var availableCalis = RetrieveAvailableCalis();
			_availableCalis.Clear();
			_availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);
			int availableCalisCount = 0;
			for (int i = 0; i < availableCalis.Count; i++)
			{
				CaliContainer caliContainer = availableCalis[i];
				// Verification offers only notActivated sets whose Creator is QUARORIOCreatorID.
				// Sets from any other creator never appear in this list.
				if (caliContainer.ActivationStatus == ActivationStatus.notActivated && caliContainer.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID)
				{
					_availableCalis.Add(caliContainer.Name, caliContainer.ID);
					availableCalisCount++;
				}
			}
			// Calibrate-all needs at least two offered sets from the matching creator. With one
			// such set, a stored calibrate-all ID is reset to Guid.Empty below.
			if (availableCalisCount > 1)
				_availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);

			//Check if AutoCaliVerification is still in the list, if not, Disable AutoCaliVerification
			if ((_caliVerificationID == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && availableCalisCount <= 1) || (_caliVerificationID != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(availableCalis, _caliVerificationID)))
				_caliVerificationID = Guid.Empty;

			return _availableCalis;
		}


		/// <summary>
		/// A linear scan that stops at the first container whose ID matches and whose status is not
		/// Deactivated. An empty list returns false, and with duplicate IDs a later copy that is
		/// not Deactivated still yields true.
		/// </summary>
		private bool CheckIfExistsNotDeactivated(List<CaliContainer> calis, Guid id)
		{
			bool founded = false;
			for (int i = 0, len = calis.Count; i < len; i++)
			{
				if (calis[i].ID == id && calis[i].ActivationStatus != ActivationStatus.Deactivated)
				{
					founded = true;
					break;
				}
			}
			return founded;
		}

		/// <summary>
		/// Returns an empty list, never null, when the pool or printer is missing or the pool
		/// returns null. Otherwise it sorts the pool's result in place with CompareNames and copies
		/// the elements into a new list, which both pickers index.
		/// </summary>
		private List<CaliContainer> RetrieveAvailableCalis()
		{
			List<CaliContainer> availableCalis = new List<CaliContainer>();
			if (_caliContainerPool != null && _printer != null)
			{
				List<CaliContainer> caliContainers = _caliContainerPool.Get(_printer);
				if (caliContainers != null)
				{
					CaliContainer.CompareNames compareNames = new CaliContainer.CompareNames();
					caliContainers.Sort(compareNames);
					for (int i = 0, len = caliContainers.Count; i < len; i++)
					{
						CaliContainer container = caliContainers[i];
						availableCalis.Add(container);
					}
				}
			}
			return availableCalis;
		}

		/// <summary>
		/// Defines witch constraints should be use for auto calibration: the threshold from the printer instance, or the one from calibration set.
		/// </summary>
		/// <value></value>
		[QUARORIODisplay("prefer common auto cali thresholds", "Automatic Calibration Constraints", "prefer common auto cali thresholds instead of given by calibration set", DisplayNameSearchValue = "PreferThisAutoCaliThresholds", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "",
			 SourceName = "GetAutoCalibrationConstraintsFct", Priority = 5)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCalibrationConstraints)]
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
				_autoCaliConstraints.CalibrationRulesPreffered = (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferThresholdsFromPrinterInstance);
			}
		}
		/// <summary>
		/// Builds a new two-entry collection on every call. It is referenced by SourceName on the
		/// constraints property.
		/// </summary>
		public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, PropertyInfo property)
		{
			var calibrationConstraints = new QUARORIOPropertyItemCollection();
			calibrationConstraints.Add(new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.PreferThresholdsFromCaliSet));
			calibrationConstraints.Add(new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.PreferThresholdsFromPrinterInstance));
			return calibrationConstraints;
		}
		/// <summary>
		/// avg delta E to achieve by auto calibration
		/// </summary>
		[QUARORIODisplay("average delta E", "Automatic Calibration Constraints", "average delta E if Auto Calibration Constraints are prefered", DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "", Priority = 3)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCalibrationConstraints_Dependent)]
		[QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
		public double AverageDeltaE
		{
			get
			{
				return _averageDeltaE;
			}
			set
			{
				double temp = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
				_averageDeltaE = temp;
				_autoCaliConstraints.CalibrationRules.AverageDeltaE = temp;
			}
		}
		/// <summary>
		/// avg delta L to achieve by auto calibration
		/// </summary>
		[QUARORIODisplay("average delta L", "Automatic Calibration Constraints", "average delta L if Auto Calibration Constraints are prefered", DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "", Priority = 1)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCalibrationConstraints_Dependent)]
		[QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
		public double AverageDeltaL
		{
			get
			{
				return _averageDeltaL;
			}
			set
			{
				double temp = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
				_averageDeltaL = temp;
				_autoCaliConstraints.CalibrationRules.AverageDeltaL = temp;
			}
		}
		/// <summary>
		/// max delta E to achieve by auto calibration
		/// </summary>
		[QUARORIODisplay("max delta E", "Automatic Calibration Constraints", "max delta E if Auto Calibration Constraints are prefered", DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "", Priority = 4)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCalibrationConstraints_Dependent)]
		[QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
		public double MaxDeltaE
		{
			get
			{
				return _maxDeltaE;
			}
			set
			{
				double temp = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
				_maxDeltaE = temp;
				_autoCaliConstraints.CalibrationRules.MaxDeltaE = temp;
			}
		}
		/// <summary>
		/// max delta L to achieve by auto calibration
		/// </summary>
		[QUARORIODisplay("max delta L", "Automatic Calibration Constraints", "max delta L if Auto Calibration Constraints are prefered", DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "", Priority = 2)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutoCalibrationConstraints_Dependent)]
		[QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
		public double MaxDeltaL
		{
			get
			{
				return _maxDeltaL;
			}
			set
			{
				double temp = SetValue(value, MAX_DELTA_VALUE, MIN_DELTA_VALUE);
				_maxDeltaL = temp;
				_autoCaliConstraints.CalibrationRules.MaxDeltaL = temp;
			}
		}

		/// <summary>
		/// Behaviour if calibration is set to outdated. Either start an automatic calibration, or simply set current print instacne to not usable.
		/// </summary>
		/// <value></value>
		[QUARORIODisplay("Start Automatic Calibration", "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"", "Start an automatic calibration if calibration is set to outdated.", DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated", ResourceType = typeof(Resources), CategoryNameSearchValue = "AutomaticActions", DisplayDescriptionSearchValue = "", Priority = 5)]
		[QUARORIOEnumGroup(QUARORIOEnumGroupItem.AutomaticActions)]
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



		/// <summary>
		/// Reads the enum field, whereas CalibrationRulesPreffered reads _autoCaliConstraints.
		/// Setting CalibrationRulesPreffered directly changes only the latter, so the two can
		/// answer differently.
		/// </summary>
		public bool AreCalibrationRulesPreffered()
		{
			if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferThresholdsFromPrinterInstance)
				return true;
			return false;
		}

		public bool CalibrationRulesPreffered
		{
			get { return _autoCaliConstraints.CalibrationRulesPreffered; }
			set
			{
				_autoCaliConstraints.CalibrationRulesPreffered = value;
			}
		}

		/// <summary>
		/// Replacing the rules object does not refresh the local delta fields. The delta getters
		/// keep returning their old values until each setter runs again and writes into the new
		/// object.
		/// </summary>
		public ICalibrationRules CalibrationRules
		{
			get { return _autoCaliConstraints.CalibrationRules; }
			set
			{
				_autoCaliConstraints.CalibrationRules = value;
			}
		}

		/// <summary>
		/// Both methods are called by name through MinimumValueMethod and MaximumValueMethod in the
		/// repeat-interval display attributes.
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
		/// Clamps first and rounds only values inside the range, to one digit with Math.Round's
		/// default midpoint-to-even rule, so 0.25 becomes 0.2. A bound returned by clamping is used
		/// as it is. NaN fails both comparisons and comes back from Math.Round as NaN.
		/// </summary>
		private double SetValue(double value, double maxValue, double minValue)
		{
			double newValue = value;
			//set MaximumValue
			if (newValue > maxValue)
			{
				newValue = maxValue;
			}
			//set MinimumValue
			else if (newValue < minValue)
			{
				newValue = minValue;
			}
			//round value on 1 digit
			else
			{
				newValue = Math.Round(value, 1);
			}
			return newValue;
		}
	}
}
