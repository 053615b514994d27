/*
 * Maintenance object for this printer family, serialized to XML under the node name "Maintenance".
 * Setting a button-style string property to any non-empty text triggers a maintenance action. Auto
 * clean sends a command over the bidirectional link, and calibration asks the printer pool to
 * record an action. The scheduler part stores the selected days, the repeat interval, the start
 * time and two timestamps. Setters meant for the user interface restart the countdown, by setting
 * the scheduler start to now and clearing the last execution, and then raise PropertyChanged. The
 * XML-serialized counterparts only store their values, so loading saved settings does not restart
 * the schedule.
 */
using System;
using System.IO;


using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;

using QUARORIO.Localized.Resources.Properties;


using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Printers
{
    [QUARORIOXmlSerializable("Maintenance")]
    public class ESCPx0000Maintenance : EpsonMaintenanceObject, QUARORIO.CPTypes.Scheduler.IAutoCheckAndClean
    {
        #region Event Handler

        /// <summary>
        /// Raised when a scheduler property changes
        /// </summary>
        public event EventHandler PropertyChanged;

        #endregion Event Handler

        #region Members

        /// <summary>
        /// Kept as strings because the MinIntervalInWeeks and MaxIntervalInWeeks methods hand them
        /// back as text.
        /// </summary>
        private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
        private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";

        /// <summary>
        /// Starts at 1 week; both interval setters refuse values of zero or less, so it never drops
        /// below 1.
        /// </summary>
        private int _autoCheckAndCleanRepeatIntervalWeeks = 1;
        private QUARORIO.CPTypes.Scheduler.SelectedDaysInWeek _selectedDays = new SelectedDaysInWeek();
        private QUARORIO.CPTypes.Scheduler.SelectedDaysInWeek _selectedDaysForAutoCheckAndClean = new SelectedDaysInWeek();
        /// <summary>
        /// Holds default(DateTime) until a start time is parsed or deserialized; only its time of
        /// day is displayed.
        /// </summary>
        private DateTime _autoCheckAndCleanStartDateTime;
        /// <summary>
        /// MinValue marks that no run has been recorded since the schedule was last reset.
        /// </summary>
        private DateTime _autoCheckAndCleanLastExecutionTime = DateTime.MinValue;
        /// <summary>
        /// Initialized when the object is constructed, so a new object's countdown starts from its
        /// creation.
        /// </summary>
        private DateTime _autoCheckAndCleanSchedulerStartTime = DateTime.Now;
        private PrinterBase _printer;
        #endregion Members

        /// <summary>
        /// All arguments go to the base class; the scheduler fields start from their initializers.
        /// </summary>
        public ESCPx0000Maintenance(PrinterBase parent, IPrinterPool pool, QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote biDiObj)
            : base(parent, pool, biDiObj)
        {
            // nothing to do
        }

        #region IMaintenance Member

        /// <summary>
        /// Always reports false and silently ignores writes.
        /// </summary>
        public override bool NozzlePattern1
        {
            get { return false; }

            set { return; }
        }

        /// <summary>
        /// Automatically checks and cleans the print heads.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
        [QUARORIODisplay("Automatic Nozzle Clean", "Utilities", "Automatically check and clean the print heads.", ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoNozzleClean", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.CheckClean)]
        public override string CheckCleanHeads
        {
            // Reads return an empty string, which a button-style property uses as its idle value.
            get
            {
                return String.Empty;
            }
            set
            {
                // Null or empty text does nothing; any other text triggers the clean, whatever the
                // text says.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                bool res = true;
                // Without a bidirectional access object no command is sent and the setter returns
                // quietly.
                if (_biDiAccessObj != null)
                {
                    try
                    {
                        // The auto-clean command XML comes from the parent printer, which must be
                        // an EpsonBase for this cast to succeed.
                        string xmlPls = ((EpsonBase)base.Parent).GetCommandXML(AUTO_CLEAN_STR, null);
                        _biDiAccessObj.sendCmd(ref xmlPls, true, false, null, 5000);
                    }
                    catch (Exception)
                    {
                        // Any exception thrown while building or sending the command is caught
                        // here, so the property setter itself returns normally.
                        res = false;
                    }
                }
            }
        }

        /// <summary>
        /// Checks and cleans the print head if necessary(NOT used)
        /// </summary>
        [Maintenance(MaintenanceFunctions.CheckClean1)]
        public string CheckCleanHeads1
        {
            get
            {
                return String.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                bool res = true;
                // Same sequence as CheckCleanHeads: the command is built, sent, and any exception
                // is caught.
                if (_biDiAccessObj != null)
                {
                    try
                    {
                        string xmlPls = ((EpsonBase)base.Parent).GetCommandXML(AUTO_CLEAN_STR, null);
                        _biDiAccessObj.sendCmd(ref xmlPls, true, false, null, 5000);
                    }
                    catch (Exception)
                    {
                        res = false;
                    }
                }
            }
        }
        /// <summary>
        /// Calibrates the heads
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CalibrateHeads")]
        [QUARORIODisplay("Calibrate Print Heads", "Utilities", "Calibrate print heads.", ResourceType = typeof(Resources), DisplayNameSearchValue = "CalibratePrintHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = (ushort)2)]
        [QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.CalibratePrintHeads)]
        public string CalibrateHeads
        {
            get
            {
                return String.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // A false result from the pool is turned into an InvalidOperationException without
                // a message, so the caller learns of the failure only through the exception type.
                if (!_pool.SetPrinterAction(base.Parent.PrinterID, PrinterActionType.Calibration, ""))
                {
                    throw new InvalidOperationException();
                }
            }
        }
        #endregion Main Device

        #region IAutoCheckAndClean Members

        /// <summary>
        /// Gets the Bool Value to be used for Auto Check and Clean 
        /// </summary>
        public bool AutoCheckAndCleanInUse
        {
            // Active exactly when at least one day is selected; the interval and start time do not
            // affect this.
            get { return _selectedDaysForAutoCheckAndClean.IsAnyDaySelected; }
        }

        /// <summary>
        /// Gets or sets the Auto Check and Clean Repeat Interval in Weeks
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanRepeatIntervalInWeeks")]
        public int AutoCheckAndCleanRepeatIntervalInWeeks
        {
            get { return _autoCheckAndCleanRepeatIntervalWeeks; }
            set
            {
                // Zero or negative values are ignored. For example, setting 0 keeps the current
                // interval of 1.
                if (value <= 0)
                {
                    return;
                }
                _autoCheckAndCleanRepeatIntervalWeeks = value;
            }
        }

        /// <summary>
        /// Gets or Sets the Repeat Interval in Auto Check and Clean; Min/Max Values will be controlled from this function
        /// </summary>
        [QUARORIODisplay("Repeat Interval (Weeks)", "Automatic Maintenance Scheduler", "Frequency of Automatic Maintenance in weeks.", Priority = (ushort)3, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanRepeatIntervalInWeeks", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "",
            MaximumValueMethod = "MaxIntervalInWeeks", MinimumValueMethod = "MinIntervalInWeeks")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public int AutoCheckAndCleanRepeatIntervalInWeeksDisplay
        {
            // Shares its storage with AutoCheckAndCleanRepeatIntervalInWeeks. The UI bounds come
            // from the Min/Max methods named in the attribute, not from checks in this setter.
            get { return _autoCheckAndCleanRepeatIntervalWeeks; }
            set
            {
                if (value <= 0)
                {
                    return;
                }
                _autoCheckAndCleanRepeatIntervalWeeks = value;
                // The countdown is restarted before PropertyChanged is raised, so handlers see the
                // new interval together with a reset schedule.
                AutoCheckAndCleanSchedulerStartTime = DateTime.Now;
                AutoCheckAndCleanLastExecutionTime = DateTime.MinValue;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Days of the Week to Start the Auto Check and Clean (User Interface)
        /// </summary>
        [QUARORIODisplay("Day of the Week", "Automatic Maintenance Scheduler", "Check and clean print heads on selected days.", Priority = (ushort)2, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanDaysInWeek", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public SelectedDaysInWeek SelectedDaysForCheckAndClean
        {
            get { return _selectedDaysForAutoCheckAndClean; }
            set
            {
                // Stores the reference as given, so later changes to that object change the
                // schedule without raising any event.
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
        /// Gets or Sets the Scheduler Start Time
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanSchedulerStartTime")]
        public DateTime AutoCheckAndCleanSchedulerStartTime
        {
            get { return _autoCheckAndCleanSchedulerStartTime; }
            set
            {
                _autoCheckAndCleanSchedulerStartTime = value;
            }
        }

        // <summary>
        // Gets or Sets the Time of the Day to Start the Check and Clean (User Interface)
        // </summary>
        [QUARORIODisplay("Start at (24 h Time Format)", "Automatic Maintenance Scheduler", "The time the Automatic Maintenance should start(24 hour clock).", Priority = (ushort)1, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutoCheckAndCleanStartTime", CategoryNameSearchValue = "AutomaticCheckAndCleanScheduler", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("AutoScheduledMaintenance")]
        public string AutoCheckAndCleanStartTimeDisplay
        {
            // Only hours and minutes are shown; the date part of the stored value is ignored.
            get { return _autoCheckAndCleanStartDateTime.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat()); }
            set
            {
                // Only text that parses sets the start time, restarts the countdown and raises
                // PropertyChanged; other text leaves all of them unchanged.
                DateTime parsedTime;
                // Accepts any of the hour-minute formats in the current culture and tolerates
                // surrounding whitespace. If the matched format has no date part, .NET fills in
                // the current date.
                if (DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(), System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out parsedTime))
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

        // <summary>
        // Gets or Sets a Second Time Style for Previously Saved Settings
        // </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanStartDateTimeV2", DeserializationOrder = (int)DeserializationSequence.OverrideRegular)]
        public DateTime AutoCheckAndCleanStartDateTime
        {
            // Serialized under its own node with DeserializationOrder set to OverrideRegular
            // (100), which is above Regular (0). The setter stores the value directly, with no
            // countdown reset and no event.
            get { return _autoCheckAndCleanStartDateTime; }
            set { _autoCheckAndCleanStartDateTime = value; }
        }

        // <summary>
        // Gets or Sets the Last Execution Time
        // </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "AutoCheckAndCleanLastExecutionTime")]
        public DateTime AutoCheckAndCleanLastExecutionTime
        {
            // Set to MinValue whenever the schedule is reset by a UI setter.
            get { return _autoCheckAndCleanLastExecutionTime; }
            set
            {
                _autoCheckAndCleanLastExecutionTime = value;
            }
        }

        /// <summary>
        /// The values are cast to int for the DeserializationOrder attribute argument.
        /// </summary>
        protected enum DeserializationSequence
        {
            Regular = 0,
            OverrideRegular = 100,
        }

        /// <summary>
        /// Gets the MinIntervalInWeeks Method
        /// </summary>
        public string MinIntervalInWeeks()
        {
            // Named by MinimumValueMethod on AutoCheckAndCleanRepeatIntervalInWeeksDisplay; it
            // returns the bound as text.
            return MIN_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// Gets the Maximum IntervalInWeeks MEthod
        /// </summary>
        public string MaxIntervalInWeeks()
        {
            // Named by MaximumValueMethod, giving an upper bound of 52 weeks as text.
            return MAX_REPEAT_INTERVAL_IN_WEEKS;
        }

        /// <summary>
        /// Backed by its own field, which the constructor does not set; the maintenance actions use
        /// base.Parent instead.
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

        #endregion
    }
}
