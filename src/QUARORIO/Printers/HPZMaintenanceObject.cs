/*
 * Exposes an HPZ printer's maintenance actions and automatic-calibration schedule as attributed
 * properties, which a property view shows and an XML serializer saves and loads. Setting a
 * button-style string property to any non-empty text starts a remote printer operation through the
 * status manager and remote manager. Scheduling values come in pairs: the serialization-only
 * property stores the value as is, and the display property also restarts the countdown and raises
 * PropertyChanged. Threshold and constraint properties keep their own fields and also copy each
 * value into an internal AutoCalibrationSettings object, which the IAutoCalibrationSettings
 * members read. Tray choice and the calibration list depend on the Printer property; while it is
 * null, RetrieveAvailableCalis returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.HPZ_Series;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

using remoteAccess;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Saved under the XML node name "Maintenance"; each property marked
	/// QUARORIOXmlSerializeProperty becomes a child node under the name given in its attribute.
	/// </summary>
	[QUARORIOXmlSerializable("Maintenance")]
	public class HPZMaintenanceObject : PrinterMaintenanceBase, IAutoCaliTimerable, IAlignPrintHeadsJobCountable, IAutoCalibrationSettings, ICaliStatusChangedActions
    {
		/// <summary>
		/// Order values for the serializer. Both AutoCaliStartTime and AutoCaliStartDateTime write
		/// _startTime when settings are loaded, so the order value on AutoCaliStartDateTime decides
		/// which of the two loaded values is kept.
		/// </summary>
		protected enum DeserializationSequence
		{   
			Regular = 0,
			OverrideRegular = 100
		}

		#region members
		/// <summary>
		/// Name of the status item holding the key of the loaded media. It is read with a printer
		/// id of 1 or 2, chosen by printer type in the button setters.
		/// </summary>
		private const string TRAY_MEDIA_KEY_STR = "TRAYx-MEDIA-KEY";
		private const string ALIGNMENT_STR = "alignment";
		private const string ADVANCE_STR = "advance";

		private QUARORIO.CP.Printer.PrinterBase _printer;

		/// <summary>
		/// Remote management object for accessing printer remotely
		/// </summary>
		private CStatusImplementation mStatusManager;
		private CRemoteManagementImplementation mRemoteManager;
		private DateTime _nextExecutionTime;
		/// <summary>
		/// Defaults to one week. MinIntervalInWeeks and MaxIntervalInWeeks give the bounds 1 and 52
		/// to the view, but neither interval setter here limits the value it stores.
		/// </summary>
		private int _autoCaliRepeatIntervalWeeks = 1;
		private const string TIME_FORMAT = "t";
		private const string HOURS_MINUTES_FORMAT = "HH:mm";
		private const string HOURS_MINUTE_FORMAT = "HH:m";
		private const string HOUR_MINUTES_FORMAT = "H:mm";
		private const string HOUR_MINUTE_FORMAT = "H:m";
		private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
		private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";

		/// <summary>
		/// The setter keeps this at zero or above; a negative input is stored as 0.
		/// </summary>
		private int _PrintHeadAlignmentEveryJobs = 0;

		/// <summary>
		/// Guid.Empty is the "not activated" choice in RetrieveCaliSets;
		/// CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID is the "calibrate all" choice, and any other
		/// value is the ID of one calibration container.
		/// </summary>
		private Guid _autoCali;
		/// <summary>
		/// The same collection object is cleared, refilled and returned on each RetrieveCaliSets
		/// call.
		/// </summary>
		private QUARORIOPropertyItemCollection _availableCalis;
		private SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
		private DateTime _startTime;
		private ICaliContainerPool _caliContainerPool;
		/// <summary>
		/// Kept in step with _autoCaliConstraints.CalibrationRulesPreffered only through its own
		/// property setter.
		/// </summary>
		private AutoCalibrationConstraints _autoCalibrationConstraintsForThisPrinterInstance;
		/// <summary>
		/// Created at construction so that the threshold and constraint setters always have an
		/// object to write into.
		/// </summary>
		private IAutoCalibrationSettings _autoCaliConstraints = new AutoCalibrationSettings();

		private bool _firstCheck = true;
		/// <summary>
		/// Stays MinValue until a display setter restarts the countdown, or until a value is loaded
		/// from XML.
		/// </summary>
		private DateTime _autoCaliSchedulerStartTime = DateTime.MinValue;
		// stores last time, when an automatic calibration was executed
		private DateTime _lastExecutionTime = DateTime.MinValue;

		///<summary>Specifies whether a calibration wizard should start when inline calibration sets 'outdated' status </summary>
		private bool _startAutoCaliWizardForCalibrationOutdated;

		/// <summary>
		/// thresholds are stored on printer instance level
		/// </summary>
		private double _averageDeltaE = 1;
		/// <summary>
		/// These defaults reach _autoCaliConstraints.CalibrationRules only when the matching setter
		/// runs. Until then, CalibrationRules holds whatever AutoCalibrationSettings starts with,
		/// and the getters return these fields, not the rules.
		/// </summary>
		private double _averageDeltaL = 1;
		private double _maxDeltaE = 5;
		private double _maxDeltaL = 5;

		public event EventHandler PropertyChanged;
		#endregion

		#region constructor
		/// <summary>
		/// Passes parent to the base class and stores both remote managers. It does not set
		/// _printer; the Printer property has to be assigned separately before tray selection or
		/// calibration lists can use it.
		/// </summary>
		public HPZMaintenanceObject(QUARORIO.CP.Printer.PrinterBase parent, CStatusImplementation statusMgr, CRemoteManagementImplementation remoteMgr)
            : base(parent)
		{
			// init data
			this.InitData();

			// set mangement objects		
			this.mStatusManager = statusMgr;
			this.mRemoteManager = remoteMgr;

            // Direct cast, so construction throws InvalidCastException if the parent's caliset
            // environment does not implement IPrinterModelCapabilitiesEnvironment.
            _caliContainerPool = ((QUARORIO.CP.Printer.PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment) parent.CurrentInstanceConfigurationForCaliset.Environment).CaliContainerPool; 
        }
        
		/// <summary>
		/// Start initializing major data
		/// </summary>
		private void InitData()
		{
            // Starts with automatic calibration switched off.
            _autoCali = Guid.Empty;

			this._availableCalis = new QUARORIOPropertyItemCollection();
		}
		#endregion

		#region HPZ Methods

		/// <summary>
		/// Shown as a button. The getter always returns empty text, and any non-empty value written
		/// by the view starts the alignment.
		/// </summary>
		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=AlignPrintHeads")]
		[QUARORIODisplay("Align Print Heads", "Utilities", "Aligns the print heads.", ResourceType = typeof(Resources), DisplayNameSearchValue = "AlignPrintHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.AlignPrintHeads)]
		public string AlignPrintHeads
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				bool bReturn = true;

				// If either manager is null, for example after UpdateRemoteAccessMgr is called
				// with null, setting the value does nothing.
				if (mRemoteManager != null && mStatusManager != null)
				{
					String strMediaKey = string.Empty;

					// wait if printer is still printing a Job -> printer is not considered busy, but is still available meanwhile.
					DateTime ct = DateTime.Now;
					// Checks PrintStatus every 2 seconds for up to 5 minutes (about 150 checks)
					// and stops early once it is Idle. After the timeout the alignment still
					// starts, and the setter blocks the calling thread for the whole wait.
					TimeSpan tsTimeout = new TimeSpan(0, 5, 0); //Timeout = 5 Minutes

					while ((DateTime.Now - ct) < tsTimeout)
					{
						if (_printer.PrintStatus == PrinterStatusEnum.Idle)
							break;

						// wait for 2 seconds
						System.Threading.Thread.Sleep(2000);
					}

					// Any exception from reading the media key or from calibrate is caught here,
					// so the setter always returns normally and the view gets no error.
					try
					{
						int i = 0;
                        // The status id is 2 by default and 1 for HPZ6200; CaliPaperAdvance uses
                        // the same rule, and HPColorCalibration uses it for the tray index.
                        int printerID = 2;
                        
                        if (_printer is HPZ6200)
                        {
                            printerID = 1;
                        }

						/// get current key of currently loaded media from printer
						mStatusManager.getStatusInfoStringEx(TRAY_MEDIA_KEY_STR, printerID, ref strMediaKey);
						/// execute calibration
						mRemoteManager.calibrate(ref i, ((HPZSeriesBase)base.Parent).CutFirst2Chars(strMediaKey), ALIGNMENT_STR);
					}
					catch
					{
						bReturn = false;
					}
				}
			}
		}

		/// <summary>
		/// Same sequence as AlignPrintHeads, but with no wait for Idle, a starting value of 1
		/// instead of 0 for the by-reference counter, and the "advance" mode string.
		/// </summary>
		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CaliPaperAdvance")]
		[QUARORIODisplay("Calibrate Paper Advance", "Utilities", "Calibrate paper advance.", ResourceType = typeof(Resources), DisplayNameSearchValue = "CalibratePaperAdvance", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.CalibratePaperFeed)]
		public string CaliPaperAdvance
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				bool bReturn = true;

				// Without both managers the request is dropped without any notice.
				if (mRemoteManager != null && mStatusManager != null)
				{
					String strMediaKey = string.Empty;

					try
					{
						int i = 1;
                        int printerID = 2;

                        if (_printer is HPZ6200)
                        {
                            printerID = 1;
                        }

						/// get current key of currently loaded media from printer
						mStatusManager.getStatusInfoStringEx(TRAY_MEDIA_KEY_STR, printerID, ref strMediaKey);
						/// execute calibration
						mRemoteManager.calibrate(ref i, ((HPZSeriesBase)base.Parent).CutFirst2Chars(strMediaKey), ADVANCE_STR);
					}
					catch
					{
						bReturn = false;
					}
				}
			}
		}

		/// <summary>
		/// Builds a new HPZ_AdvancedColorCalibration from the current managers on every request and
		/// passes it a tray index chosen like the printer id above.
		/// </summary>
		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=HPColorCalibration")]
		[QUARORIODisplay("Color Calibration", "Utilities", "Calibrates the printer color system", ResourceType = typeof(Resources), DisplayNameSearchValue = "HPColorCalibration", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.ColorCalibration)]
		public string HPColorCalibration
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				bool bReturn = true;

				if (mRemoteManager != null && mStatusManager != null)
				{

					// Created before the try block, so only errors from StartColorCalibration are
					// caught.
					HPZ_AdvancedColorCalibration colorCali = new HPZ_AdvancedColorCalibration(this.mRemoteManager, this.mStatusManager);
					try
					{
						int trayIndex = 2;

                        if (_printer is HPZ6200)
                        {
                            trayIndex = 1;
                        }

						colorCali.StartColorCalibration(trayIndex);
					}
					catch
					{
						bReturn = false;
					}
				}
			}
		}
		
		/// <summary>
		/// This property is only used for serialization, but not available in user interface
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliDoAutoCali")]
		public Guid AutoCali
		{
			get
			{
				return _autoCali;
			}
			// Loading from XML goes through this setter, which does not restart the countdown, so
			// a saved AutoCaliLastExecutionTime is kept.
			set
			{
				_autoCali = value;
			}
		}

		/// <summary>
		/// The view fills the choices by calling RetrieveCaliSets, named in SourceName, which can
		/// also reset _autoCali.
		/// </summary>
		[QUARORIODisplay("Do Auto Calibration", "Automatic Calibration Scheduler", "Perform an auto calibration.", SourceName = "RetrieveCaliSets", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "DoAutoCalibration", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		public Guid AutoCaliDisplay
		{
			get { return _autoCali; }
			set
			{
				// A change made in the view restarts the schedule: the scheduler start becomes
				// now, and MinValue removes any record of an earlier run.
				_autoCali = value;

				// if calibration is changed, restart counting
				AutoCaliSchedulerStartTime = DateTime.Now;
				AutoCaliLastExecutionTime = DateTime.MinValue;

				// Raised only after all three fields are updated, so listeners see the new
				// selection and the reset countdown together.
				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// This property is only used for serialization, but not available in user interface
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliRepeatIntervalInWeeks")]
		public int AutoCaliRepeatIntervalWeeks
		{
			get
			{
				return _autoCaliRepeatIntervalWeeks;
			}
			// Used when loading from XML, so the countdown fields read from the same file stay as
			// saved.
			set
			{
				_autoCaliRepeatIntervalWeeks = value;
			}
		}

		/// <summary>
		/// MinimumValueMethod and MaximumValueMethod name the methods by string, so renaming
		/// MinIntervalInWeeks or MaxIntervalInWeeks breaks the bounds lookup.
		/// </summary>
		[QUARORIODisplay("Repeat interval (weeks)", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration in weeks.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliRepeatIntervalInWeeks", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "", MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		public int AutoCaliRepeatIntervalWeeksDisplay
		{
			get { return _autoCaliRepeatIntervalWeeks; }

			set
			{
				_autoCaliRepeatIntervalWeeks = value;

				// if calibration frequency is changed, restart counting
				AutoCaliSchedulerStartTime = DateTime.Now;
				AutoCaliLastExecutionTime = DateTime.MinValue;

				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Only assigning a new SelectedDaysInWeek restarts the countdown; changing the returned
		/// object in place does not run this setter.
		/// </summary>
		[QUARORIODisplay("Day of the Week", "Automatic Calibration Scheduler", "Frequency of Automatic Calibration inside one week.", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliDaysInWeek", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		public SelectedDaysInWeek SelectedDays
		{
			get
			{
				return _selectedDays;
			}
			set
			{
				_selectedDays = value;

				// if calibration frequency is changed, restart counting
				AutoCaliSchedulerStartTime = DateTime.Now;
				AutoCaliLastExecutionTime = DateTime.MinValue;

				if (PropertyChanged != null)
					PropertyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// This property is only used for serialization, but not available in user interface
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliSelectedDays")]
		public string SelectedDaysInWeek
		{
			// Saved as text: ToString writes the value and the string constructor of
			// SelectedDaysInWeek reads it back.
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
		/// This property is only used for serialization, but not available in user interface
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

		/// <summary>
		/// This property is only used for serialization, but not available in user interface
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTime")]
		public string AutoCaliStartTime
		{
			get
			{
				return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
			}
			set
			{				
                // The result of TryParseExact is ignored. On text that does not parse, the out
                // parameter leaves _startTime as default(DateTime). On success, the date part is
                // today, because the formats carry only hours and minutes.
                DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out _startTime);                
			}
		}

		[QUARORIODisplay("Start Time (24h)", "Automatic Calibration Scheduler", "The time the Automatic Calibration should start(24 hour clock).", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliStartTime", CategoryNameSearchValue = "AutomaticCalibrationScheduler", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		public string AutoCaliStartTimeDisplay
		{
			// Shows only hours and minutes, in the format from TimeFormatsFactory.
			get { return _startTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
			// Only text that parses sets the start time, restarts the countdown and raises
			// PropertyChanged; other text leaves all of them unchanged.
			set
			{
				DateTime parsedTime;
				// Parsing into a local variable leaves _startTime unchanged when the text does not
				// parse, unlike the serialization setter AutoCaliStartTime.
				if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsedTime))                
				{
					_startTime = parsedTime;
					//changing settings have to reset countdown
					AutoCaliSchedulerStartTime = DateTime.Now;
					AutoCaliLastExecutionTime = DateTime.MinValue;
					if (PropertyChanged != null)
						PropertyChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// This property is only used for serialization, but not available in user interface
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AutoCaliStartTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
		public DateTime AutoCaliStartDateTime
		{
			get
			{
				return _startTime;
			}
			// Keeps the full DateTime, date included, which the hour-and-minute string form loses.
			set
			{
				_startTime = value;
			}
		}

		/// <summary>
		/// This property is only used for serialization, but not available in user interface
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
		/// Plain storage with no serialization attribute, so its value is not saved with the other
		/// settings.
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
		/// Plain flag, true at construction; nothing in this class reads or changes it.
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

		#region Print head alignment service

		[QUARORIODisplay("Align Print Heads Frequency (in Jobs)", "Automatic Service", "Frequency of print head alignments in jobs.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AlignFrequency", CategoryNameSearchValue = "AutomaticService", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "PrintHeadAlignmentEveryJobs")]
		public int PrintHeadAlignmentEveryJobs
		{
			get
			{
				return this._PrintHeadAlignmentEveryJobs;
			}
			// Applies to both view input and XML loading, because one property serves both: -3 is
			// stored as 0, and 7 stays 7.
			set
			{
				if (value < 0)
				{
					this._PrintHeadAlignmentEveryJobs = 0;
					return;
				}
				this._PrintHeadAlignmentEveryJobs = value;
			}
		}


		#endregion

		/// <summary>
		/// primarily used for queries to PrinterCapabilities
		/// </summary>
		public QUARORIO.CP.Printer.PrinterBase Printer
		{
			// Used to pick the status id and tray index and to ask the calibration pool for this
			// printer's containers.
			get { return _printer; }
			set { _printer = value; }
		}

		[QUARORIODisplay("prefer common auto cali thresholds", "Automatic Calibration Constraints", "prefer common auto cali thresholds instead of given by calibration set", SourceName = "GetAutoCalibrationConstraintsFct", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "PreferThisAutoCaliThresholds", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutoCalibrationConstraints")]
		[QUARORIOXmlSerializeProperty(NodeName= "AutoCalibrationConstraints")]
		public AutoCalibrationConstraints AutoCalibrationConstraintsForThisPrinterInstance
		{
			get { return _autoCalibrationConstraintsForThisPrinterInstance; }
			// Sets CalibrationRulesPreffered to true only for PreferRulesFromPrinter. Setting
			// CalibrationRulesPreffered directly later changes only the settings object, so it can
			// then differ from AreCalibrationRulesPreffered, which reads this enum field.
			set {
				_autoCalibrationConstraintsForThisPrinterInstance = value;
				_autoCaliConstraints.CalibrationRulesPreffered = (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferRulesFromPrinter) ? true : false;
			}
		}

		/// <summary>
		/// Called by the view through SourceName; it builds a new two-item list each time: first
		/// the caliset choice, then the printer choice.
		/// </summary>
		public QUARORIOPropertyItemCollection GetAutoCalibrationConstraintsFct(object target, PropertyInfo property)
		{
			QUARORIOPropertyItemCollection col = new QUARORIOPropertyItemCollection();
            col.Add(new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromCaliSet, AutoCalibrationConstraints.PreferRulesFromCaliSet));
			col.Add(new QUARORIOPropertyItem(Resources.AutoCalibrationConstraints_PreferThresholdsFromPrinter, AutoCalibrationConstraints.PreferRulesFromPrinter));
			return col;
		}


		[QUARORIODisplay("average delta E", "Automatic Calibration Constraints", "average delta E if Auto Calibration Constraints are prefered", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
		[QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaE")]
		public double AverageDeltaE
		{
			get { return this._averageDeltaE; }
			set
			{
				// Stores the value in the field and in the current CalibrationRules object. If
				// CalibrationRules is replaced later, the new object gets only values set after
				// that.
				_averageDeltaE = value;
				_autoCaliConstraints.CalibrationRules.AverageDeltaE = value;
			}
		}

		[QUARORIODisplay("average delta L", "Automatic Calibration Constraints", "average delta L if Auto Calibration Constraints are prefered", Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_AverageDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
		[QUARORIOXmlSerializeProperty(NodeName = "AverageDeltaL")]
		public double AverageDeltaL
		{
			get { return this._averageDeltaL; }
			set
			{
				// Same field-plus-rules write as AverageDeltaE.
				_averageDeltaL = value;
				_autoCaliConstraints.CalibrationRules.AverageDeltaL = value;
			}
		}

        [QUARORIODisplay("max delta E", "Automatic Calibration Constraints", "max delta E if Auto Calibration Constraints are prefered", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaE", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
		[QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaE")]
		public double MaxDeltaE
		{
			get { return this._maxDeltaE; }
			set
			{
				// Same field-plus-rules write as AverageDeltaE.
				_maxDeltaE = value;
				_autoCaliConstraints.CalibrationRules.MaxDeltaE = value;
			}
		}

        [QUARORIODisplay("max delta L", "Automatic Calibration Constraints", "max delta L if Auto Calibration Constraints are prefered", Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCaliWizard_MaxDeltaL", CategoryNameSearchValue = "AutoCalibrationConstraints", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutoCalibrationConstraints_Dependent")]
		[QUARORIOXmlSerializeProperty(NodeName = "MaxDeltaL")]
		public double MaxDeltaL
		{
			get { return this._maxDeltaL; }
			set
			{
				// Same field-plus-rules write as AverageDeltaE.
				_maxDeltaL = value;
				_autoCaliConstraints.CalibrationRules.MaxDeltaL = value;
			}
		}

		/// <summary>
		/// returns true if AutoCalibrationConstraints are being used.
		/// </summary>
		/// <returns></returns>
		public bool AreCalibrationRulesPreffered()
		{
			// Reads the enum field, not _autoCaliConstraints.CalibrationRulesPreffered.
			if (_autoCalibrationConstraintsForThisPrinterInstance == AutoCalibrationConstraints.PreferRulesFromPrinter)
				return true;

			return false;
		}

		#endregion //HPZ methods

        #region IAutoCalibrationSettings Members
		public bool CalibrationRulesPreffered
		{
			// Passes straight through to the internal settings object, without touching
			// _autoCalibrationConstraintsForThisPrinterInstance.
			get { return _autoCaliConstraints.CalibrationRulesPreffered; }
			set { _autoCaliConstraints.CalibrationRulesPreffered = value; }
		}

		public QUARORIO.DeviceCalibration.ICalibrationRules CalibrationRules
		{
			// Returns the live rules object that the four threshold setters write into.
			get { return _autoCaliConstraints.CalibrationRules; }
			set { _autoCaliConstraints.CalibrationRules = value; }
		}

		#endregion

        /// <summary>
        /// Replaces both managers at once; the button setters use whatever pair is current when
        /// they run.
        /// </summary>
        public void UpdateRemoteAccessMgr(CStatusImplementation statusMgr, CRemoteManagementImplementation remoteMgr)
        {
            mStatusManager = statusMgr;
            mRemoteManager = remoteMgr;
        }
		

		#region auto calibration methods

		/// <summary>
		/// Rebuilds the choice list. Example: with containers B (Activated), A (Activated) and C
		/// (Deactivated), the list is "not activated", A, B and then "calibrate all", added because
		/// two are activated. With one activated container, "calibrate all" is left out, and a
		/// stored "calibrate all" choice is reset to Guid.Empty. This reset does not restart the
		/// countdown or raise PropertyChanged.
		/// </summary>
		public QUARORIOPropertyItemCollection RetrieveCaliSets(object target, PropertyInfo property)
		{
			List<QUARORIO.CP.CaliContainers.CaliContainer> calis = RetrieveAvailableCalis();
			_availableCalis.Clear();
			_availableCalis.Add(Resources.AutoCalibration_NotActivated, Guid.Empty);
			int nbrNotDeactivatedCalis = 0;
			for (int i = 0; i < calis.Count; i++)
			{
				QUARORIO.CP.CaliContainers.CaliContainer currentCali = calis[i];
				if (currentCali.ActivationStatus == ActivationStatus.Activated)
				{
					_availableCalis.Add(currentCali.Name, currentCali.ID);
					nbrNotDeactivatedCalis++;
				}
			}
			// Counts only containers whose status is Activated, even though the name speaks of not
			// deactivated ones.
			if (nbrNotDeactivatedCalis > 1)
				_availableCalis.Add(Resources.AutoCalibration_CalibrateAllCalibrationsForMedia, CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID);

			// A single selected container is kept as long as its status is anything but
			// Deactivated, which is a looser check than the Activated test used to build the list.
			if ((_autoCali == CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && nbrNotDeactivatedCalis <= 1) ||
				(_autoCali != CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID && !CheckIfExistsNotDeactivated(calis, _autoCali)))
				_autoCali = Guid.Empty;

			return _availableCalis;
		}

		/// <summary>
		/// Linear search by ID; it returns false for an empty list or an ID that is not present.
		/// </summary>
		private bool CheckIfExistsNotDeactivated(List<QUARORIO.CP.CaliContainers.CaliContainer> calis, Guid id)
		{
			bool found = false;
			for (int i = 0, count = calis.Count; i < count; i++)
			{
				if (calis[i].ID == id && calis[i].ActivationStatus != ActivationStatus.Deactivated)
				{
					found = true;
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// Sorts the list returned by the pool in place by name, then copies its entries into a new
		/// list. Without a pool, a printer or a result, it returns an empty list.
		/// </summary>
		private List<QUARORIO.CP.CaliContainers.CaliContainer> RetrieveAvailableCalis()
		{
			List<QUARORIO.CP.CaliContainers.CaliContainer> calis = new List<QUARORIO.CP.CaliContainers.CaliContainer>();
			if (_caliContainerPool != null && _printer != null)
			{
				List<QUARORIO.CP.CaliContainers.CaliContainer> printerCalis = _caliContainerPool.Get(_printer);
				if (printerCalis != null)
				{
					QUARORIO.CP.CaliContainers.CaliContainer.CompareNames compare = new QUARORIO.CP.CaliContainers.CaliContainer.CompareNames();
					printerCalis.Sort(compare);
					for (int i = 0, count = printerCalis.Count; i < count; i++)
					{
						QUARORIO.CP.CaliContainers.CaliContainer cali = printerCalis[i];
						calis.Add(cali);
					}
				}
			}
			return calis;
		}

		/// <summary>
		/// Returns a fixed localized label, so the view shows this object by name instead of by its
		/// contents.
		/// </summary>
		public override string ToString()
		{
			return Resources.MaintenanceServices;
		}

		#endregion

		[QUARORIODisplay("Start Automatic Calibration", "Automatic Actions when Calibration Set Status is Changed to \"Not Calibrated\"", "Start an automatic calibration if calibration is set to outdated.", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated", CategoryNameSearchValue = "AutomaticActions", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("AutomaticActions")]
		[QUARORIOXmlSerializeProperty(NodeName = "StartAutoCaliWizardForCalibrationOutdated")]
		public bool StartAutoCaliWizardForCalibrationOutdated
		{
			// Plain flag; this class stores and saves it but acts on it nowhere.
			get { return this._startAutoCaliWizardForCalibrationOutdated; }
			set { _startAutoCaliWizardForCalibrationOutdated = value; }
		}

		/// <summary>
		/// Returned as a string because the display attribute on AutoCaliRepeatIntervalWeeksDisplay
		/// looks up this method by name for its lower bound of 1.
		/// </summary>
		public string MinIntervalInWeeks()
		{
			return MIN_REPEAT_INTERVAL_IN_WEEKS;
		}

		/// <summary>
		/// Upper bound of 52 weeks, found by name through MaximumValueMethod.
		/// </summary>
		public string MaxIntervalInWeeks()
		{
			return MAX_REPEAT_INTERVAL_IN_WEEKS;
		}
	}

}
