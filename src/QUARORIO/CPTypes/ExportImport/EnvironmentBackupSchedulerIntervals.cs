/*
 * Holds the settings of the automatic environment backup scheduler and persists each one under the
 * "EnvBackup" section through IDbCommon. Most getters load lazily: they read the database, fall
 * back to the config app setting from ICPSystemDefaults when that is empty, parse, and cache the
 * result. A cache field holding its sentinel (null, -1, empty or DateTime.MinValue) counts as not
 * yet loaded. Each setter writes only when the value differs from the cache. Enabling automatic
 * backup or changing the folder runs a write probe on the folder, which can switch automatic
 * backup off in memory and raise BackupFolderErrorOccurred; when the flag stays on, the scheduler
 * dates are restarted.
 */
using System;
using System.Globalization;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using System.ComponentModel;
using QUARORIO.CPTypes.Scheduler;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using BasicTools.Logging;
using QUARORIO.Db;

using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ExportImport
{
    public class EnvironmentBackupSchedulerIntervals : IEnvironmentBackupSchedulerIntervals
    {
        /// <summary>
        /// RepeatWeekInterval's setter rejects values below MinRepeatIntervalInWeeks.
        /// MinIntervalInWeeks and MaxIntervalInWeeks also return both bounds as invariant strings.
        /// </summary>
        public const int MinRepeatIntervalInWeeks = 1;
        public const int MaxRepeatIntervalInWeeks = 52;

        #region Fields

        private readonly IDbCommon _dbCommon;
        private readonly ICPSystemDefaults _systemDefaults;
        private readonly IMainProductInfo _productInfo;
        /// <summary>
        /// Null until the getter first loads the setting. ResetBackupFolder may set it to false
        /// directly without writing to the database.
        /// </summary>
        private bool? _automaticCreationOfEnvironmentBackup;

        /// <summary>
        /// -1 marks the interval as not yet loaded, so the getter reads the stored value on first
        /// access.
        /// </summary>
        private int _repeatInterval = -1;
        /// <summary>
        /// Shared cache for StartAt and NonLocalizedStartAt; DateTime.MinValue means not loaded. A
        /// failed parse leaves it at MinValue, so the store is read again on the next get.
        /// </summary>
        private DateTime _startAt = DateTime.MinValue;
        /// <summary>
        /// Null until first read; the getter always replaces null with a new instance and the
        /// setter ignores null, so once loaded it stays non-null.
        /// </summary>
        private SelectedDaysInWeek _selectedDaysInWeek = null;
        /// <summary>
        /// Empty means not loaded. An empty stored folder also leaves it empty, so the getter keeps
        /// re-reading the store until a non-empty folder turns up.
        /// </summary>
        private string _backupFolder = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks both scheduler dates as not loaded. An empty or unparsable
        /// stored value keeps them at MinValue, and they are re-read on every get.
        /// </summary>
        private DateTime _startSchedulerDate = DateTime.MinValue;
        private DateTime _lastExecuteDate = DateTime.MinValue;

        #endregion

        #region Events

        /// <summary>
        /// Raised by ResetBackupFolder when the backup folder is empty or the test write into it
        /// throws.
        /// </summary>
        public event EventHandler<QuarorioExportImportErrorOcuredEventArgs> BackupFolderErrorOccurred;

        /// <summary>
        /// Raise BackupFolderErrorOccurred event
        /// </summary>
        /// <param name="exportImportErrorOccurredEventArgs"></param>
        private void OnBackupFolderErrorOccurred(QuarorioExportImportErrorOcuredEventArgs exportImportErrorOccurredEventArgs)
        {
            // Does nothing when no handler is subscribed.
            if (BackupFolderErrorOccurred != null)
                BackupFolderErrorOccurred(this, exportImportErrorOccurredEventArgs);
        }
        #endregion
        #region Constructors

        public EnvironmentBackupSchedulerIntervals(ICPSystemDefaults systemDefaults, IDbCommon dbCommon, IMainProductInfo productInfo)
        {
            // Any null dependency is rejected with an ArgumentNullException that names no
            // parameter.
            if (systemDefaults == null || dbCommon == null || productInfo == null ) throw new ArgumentNullException();

            _systemDefaults = systemDefaults;
            _dbCommon = dbCommon;
            _productInfo = productInfo;
        }

        #endregion

        #region CPTypes.ImportExport Interface Implementation

        [QUARORIODisplayAttribute("Automatic Creation Of Environment Backup", "Environment Backup Scheduler", "Enable Automatic Environment Backup Scheduler",
         ResourceType = typeof(Resources), DisplayNameSearchValue = "EnvironmentBackupScheduler_AutomaticCreationOfEnvironmentBackupDisplayName",
         CategoryNameSearchValue = "EnvironmentBackupScheduler_EnvironmentBackupSchedulerIntervals",
         DisplayDescriptionSearchValue = "EnvironmentBackupScheduler_AutomaticCreationOfEnvironmentBackupDescription", Priority = 4)]
        [QUARORIOEnumGroupAttribute("Environment Backup Scheduler", Priority = 1)]
        public bool AutomaticCreationOfEnvironmentBackup
        {
            // Reads the flag from the database, falls back to the config setting when that is
            // empty, and treats a missing or non-boolean value as false. The result is cached, so
            // later changes to the stored value are not picked up by this instance.
            get
            {
                if (_automaticCreationOfEnvironmentBackup == null)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "AutomaticCreationOfEnvironmentBackup", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("AutomaticCreationOfEnvironmentBackup", out value);
                    }

                    bool boolValue = false;

                    // Boolean.TryParse ignores case and surrounding whitespace, so it reads back
                    // the "True" or "False" that the setter writes through bool.ToString().
                    if (Boolean.TryParse(value, out boolValue))
                    {
                        _automaticCreationOfEnvironmentBackup = boolValue;
                    }
                    else
                    {
                        _automaticCreationOfEnvironmentBackup = false;
                    }
                }

                return _automaticCreationOfEnvironmentBackup.Value;
            }
            set
            {
                // A null cache compares unequal to either bool, so a set before any get always
                // writes to the database, even when the stored value already matches.
                if (_automaticCreationOfEnvironmentBackup != value)
                {
                    _automaticCreationOfEnvironmentBackup = value;

                    // Enabling runs the folder probe first. If the probe fails it resets the cache
                    // to false, and the database write below then persists false instead of true.
                    if (value)
                    {
                        ResetBackupFolder();
                    }

                    _dbCommon.WriteDbInfo("EnvBackup", "AutomaticCreationOfEnvironmentBackup", _automaticCreationOfEnvironmentBackup.Value.ToString());

                    // Reads the cached value again, so after a failed probe the dates are left
                    // alone; disabling also leaves them unchanged. Example: enabling at 10:00 sets
                    // StartSchedulerDate to now and LastExecutedDate to 10:00 on the previous day.
                    if (AutomaticCreationOfEnvironmentBackup)
                    {
                        this.StartSchedulerDate = DateTime.Now;
                        this.LastExecutedDate = this.StartSchedulerDate.AddDays(-1);
                    }
                }
            }
        }

        [QUARORIODisplayAttribute("Repeat Week Interval", "Environment Backup Scheduler", "Repeat Week Interval for Environment Backup Scheduler",
          ResourceType = typeof(Resources), DisplayNameSearchValue = "EnvironmentBackupScheduler_RepeatWeekIntervalDisplayName",
          CategoryNameSearchValue = "EnvironmentBackupScheduler_EnvironmentBackupSchedulerIntervals",
          DisplayDescriptionSearchValue = "EnvironmentBackupScheduler_RepeatWeekIntervalDescription",
          MinimumValueMethod = "MinIntervalInWeeks", MaximumValueMethod = "MaxIntervalInWeeks", Priority = 3)]
        [QUARORIOEnumGroupAttribute("Environment Backup Scheduler", Priority = 1)]
        public int RepeatWeekInterval
        {
            // Loads the interval like the other settings. An empty or non-numeric value gives 2,
            // while any parsable number is returned as is; for example, a stored "0" yields 0.
            get
            {
                if (_repeatInterval == -1)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerRepeatWeekInterval", out value);

                    if (string.IsNullOrEmpty(value)) 
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerRepeatWeekInterval", out value);
                    }

                    // On failure int.TryParse writes 0 into the field, which the next line
                    // replaces with 2.
                    if (!int.TryParse(value, out  _repeatInterval))
                    {
                        _repeatInterval = 2;

                    }
                }
                return _repeatInterval;
            }
            set
            {
                // Values below MinRepeatIntervalInWeeks are dropped without notice. While the
                // cache is still -1, any accepted value counts as a change and is written.
                if (_repeatInterval != value && value >= MinRepeatIntervalInWeeks )
                {
                    _repeatInterval = value;

                    _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerRepeatWeekInterval", value.ToString());
                }
            }
        }

        [QUARORIODisplayAttribute("Selected Days In Weeks", "Environment Backup Scheduler", "Selected Days In Weeks",
         ResourceType = typeof(Resources), DisplayNameSearchValue = "EnvironmentBackupScheduler_SelectedDaysDisplayName",
         CategoryNameSearchValue = "EnvironmentBackupScheduler_EnvironmentBackupSchedulerIntervals",
         DisplayDescriptionSearchValue = "EnvironmentBackupScheduler_SelectedDaysDescription", Priority = 2)]
        [QUARORIOEnumGroupAttribute("Environment Backup Scheduler", Priority = 1)]

        public SelectedDaysInWeek SelectedDays
        {
            // The stored text, or the config setting when the stored text is empty, goes unparsed
            // to the SelectedDaysInWeek constructor. The setter writes
            // SelectedDaysInWeek.ToString(), and that string is what this constructor receives on
            // a later load.
            get
            {
                if (_selectedDaysInWeek == null)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "DaysOfTheWeek", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("DaysOfTheWeek", out value);
                    }

                    _selectedDaysInWeek = new SelectedDaysInWeek(value);
                }

                return _selectedDaysInWeek;
            }
            set
            {
                // Ignores null and any value that AreEqual reports as equal to the cache. The
                // comparison reads the field rather than the getter, so the cache may still be
                // null here.
                if (value!=null && SelectedDaysInWeek.AreEqual(_selectedDaysInWeek, value) != true)
                {
                    _selectedDaysInWeek = value;

                    _dbCommon.WriteDbInfo("EnvBackup", "DaysOfTheWeek", _selectedDaysInWeek.ToString());
                }
            }
        }

        [QUARORIODisplayAttribute("Start at (24h Time Format)", "Environment Backup Scheduler", "Start Time for Environment Backup Scheduler",
         ResourceType = typeof(Resources), DisplayNameSearchValue = "EnvironmentBackupScheduler_StartAtDisplayName",
         CategoryNameSearchValue = "EnvironmentBackupScheduler_EnvironmentBackupSchedulerIntervals",
         DisplayDescriptionSearchValue = "EnvironmentBackupScheduler_StartAtDescription", Priority = 1)]
        [QUARORIOEnumGroupAttribute("Environment Backup Scheduler", Priority = 1)]

        public string StartAt
        {
            // Parses the stored time with the invariant formats and culture first, as both setters
            // write it, then with the current-culture formats. If both fail it only logs, leaving
            // _startAt at MinValue. The result is formatted with GetHourMinutesTimeFormat under
            // the current culture.
            get
            {
                if (_startAt == DateTime.MinValue)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerStartAt", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerStartAt", out value);
                    }

                    // The second TryParseExact is the body of this if, so it runs only when the
                    // invariant parse fails.
                    if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetInvariantHourMinutesTimeFormats(), 
                                                       CultureInfo.InvariantCulture, 
                                                       DateTimeStyles.AllowWhiteSpaces, 
                                                       out _startAt))
                    if(!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(),
                                                       CultureInfo.CurrentCulture,
                                                       DateTimeStyles.AllowWhiteSpaces,
                                                       out _startAt))
                    { Logging.LogMessage("Environment Backup Scheduler - StartAt from DB cannot be parsed"); }
                }
                // When neither parse succeeded, this formats DateTime.MinValue, whose time is
                // midnight, rather than returning an empty string.
                return _startAt.ToString(TimeFormatsFactory.GetHourMinutesTimeFormat());
            }
            set
            {
                try
                {
                    // TryParseExact always overwrites this initial value and sets
                    // DateTime.MinValue on failure.
                    DateTime newStartAt = _startAt;

                    // Accepts only the current-culture formats, the same ones the getter displays;
                    // unparsable input is logged and ignored.
                    if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(),
                                                           CultureInfo.CurrentCulture,
                                                           DateTimeStyles.AllowWhiteSpaces,
                                                           out newStartAt))
                    {
                        Logging.LogMessage("Environment Backup Scheduler - StartAt cannot be parsed");
                        return;
                    }
                    if (_startAt != newStartAt)
                    {
                        _startAt = newStartAt;

                        // Stored in the invariant format, which the getters try first when reading
                        // it back.
                        _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerStartAt", _startAt.ToString(TimeFormatsFactory.GetInvariantHourMinutesTimeFormat(), DateTimeFormatInfo.InvariantInfo));
                    }
                }
                catch (Exception e)
                {
                    // Any exception, for example from the database write, is logged and swallowed.
                    // The caller gets no error, and the cache may already hold the new time.
                    Logging.LogException(e);
                }
            }
        }

        /// <summary>
        /// Shares _startAt with StartAt and loads the same way, but the getter returns the
        /// invariant format. The setter tries the current-culture formats before the invariant
        /// ones, so either form of input is accepted.
        /// </summary>
        public string NonLocalizedStartAt
        {
            get
            {
                if (_startAt == DateTime.MinValue)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerStartAt", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerStartAt", out value);
                    }
                    if(!DateTime.TryParseExact(value, TimeFormatsFactory.GetInvariantHourMinutesTimeFormats(),
                                                       CultureInfo.InvariantCulture,
                                                       DateTimeStyles.AllowWhiteSpaces,
                                                       out _startAt))
                     if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(),
                                                           CultureInfo.CurrentCulture,
                                                           DateTimeStyles.AllowWhiteSpaces,
                                                           out _startAt))
                   { Logging.LogMessage("Environment Backup Scheduler - NonLocalizedStartAt from DB cannot be parsed"); }
                }
                return _startAt.ToString(TimeFormatsFactory.GetInvariantHourMinutesTimeFormat());
            }
            set
            {
                try
                {
                    DateTime newStartAt = _startAt;
                    // The invariant parse is nested inside this if, so it runs only after the
                    // current-culture parse fails.
                    if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetHourMinutesTimeFormats(),
                                                           CultureInfo.CurrentCulture,
                                                           DateTimeStyles.AllowWhiteSpaces,
                                                           out newStartAt))

                        if (!DateTime.TryParseExact(value, TimeFormatsFactory.GetInvariantHourMinutesTimeFormats(),
                                                           CultureInfo.InvariantCulture,
                                                           DateTimeStyles.AllowWhiteSpaces,
                                                           out newStartAt))
                        {
                            Logging.LogMessage("Environment Backup Scheduler - NonLocalizedStartAt cannot be parsed");
                            return;
                        }

                    if (_startAt != newStartAt)
                    {
                        _startAt = newStartAt;
                        _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerStartAt", _startAt.ToString(TimeFormatsFactory.GetInvariantHourMinutesTimeFormat(), DateTimeFormatInfo.InvariantInfo));
                    }
                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                }
            }
        }

        [QUARORIODisplayAttribute("Backup Folder", "Environment Backup Scheduler", "Backup Folder for Environment Backup Scheduler",
         ResourceType = typeof(Resources), DisplayNameSearchValue = "EnvironmentBackupScheduler_BackupFolderDisplayName",
         CategoryNameSearchValue = "EnvironmentBackupScheduler_EnvironmentBackupSchedulerIntervals",
         DisplayDescriptionSearchValue = "EnvironmentBackupScheduler_BackupFolderDescription", Priority = 0)]
        [QUARORIOEnumGroupAttribute("Environment Backup Scheduler", Priority = 1)]
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        public string BackupFolder
        {
            // An empty cache means not loaded. Setting an empty folder writes empty, so the next
            // get falls back to the config setting and returns that instead.
            get
            {
                if (string.IsNullOrEmpty(_backupFolder))
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerBackupFolder", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerBackupFolder", out value);
                    }

                    _backupFolder = value;
                }

                return _backupFolder;
            }
            set
            {
                if (_backupFolder != value)
                {
                    // The cache is updated before the probe because ResetBackupFolder builds the
                    // test path from _backupFolder.
                    _backupFolder = value;

                    // An empty folder skips the probe, so this setter never disables automatic
                    // backup for that case. A failed probe sets the automatic flag to false only
                    // in memory, because this setter never writes that flag.
                    if (!string.IsNullOrEmpty(value))
                    {
                        ResetBackupFolder();
                    }           
                    _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerBackupFolder", value.ToString());
                    // Restarts the scheduler dates only while automatic backup is still on, that
                    // is, when the probe did not fail. Reading the property here may first load
                    // the flag from the database.
                    if (AutomaticCreationOfEnvironmentBackup)
                    {
                        this.StartSchedulerDate = DateTime.Now;
                        this.LastExecutedDate = this.StartSchedulerDate.AddDays(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Parsed with the invariant culture, matching the setter's
        /// value.ToString(CultureInfo.InvariantCulture). An empty value stays MinValue with no log
        /// entry; an unparsable one is logged.
        /// </summary>
        public DateTime StartSchedulerDate
        {
            get
            {
                if (_startSchedulerDate == DateTime.MinValue)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerStartDate", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerStartDate", out value);
                    }

                    if (!string.IsNullOrEmpty(value) && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _startSchedulerDate))
                        Logging.LogMessage("StartSchedulerDate cannot be parsed.");
                }

                return _startSchedulerDate;
            }
            set
            {
                if (_startSchedulerDate != value)
                {
                    _startSchedulerDate = value;

                    // The invariant general format keeps only whole seconds, so a new instance
                    // reads the value back without its fraction of a second.
                    _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerStartDate", value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
        /// <summary>
        /// Loaded, parsed and written exactly like StartSchedulerDate, under its own key. Both
        /// setters above set it to one day before StartSchedulerDate.
        /// </summary>
        public DateTime LastExecutedDate
        {
            get
            {
                if (_lastExecuteDate == DateTime.MinValue)
                {
                    string value = string.Empty;
                    _dbCommon.ReadDbInfo("EnvBackup", "EnvBackupSchedulerLastExecutionDate", out value);

                    if (string.IsNullOrEmpty(value))
                    {
                        _systemDefaults.GetConfigAppSetting("EnvBackupSchedulerLastExecutionDate", out value);
                    }

                    if (!string.IsNullOrEmpty(value) && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _lastExecuteDate))
                        Logging.LogMessage("LastExecutedDate cannot be parsed.");
                }

                return _lastExecuteDate;
            }
            set
            {
                if (_lastExecuteDate != value)
                {
                    _lastExecuteDate = value;

                    _dbCommon.WriteDbInfo("EnvBackup", "EnvBackupSchedulerLastExecutionDate", value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Builds a new file name on every call from the product version, today's local date and,
        /// when positive, the serial number. Example: month 3 and day 7 give "3-7", since the
        /// numbers are not zero-padded; a serial of 0 drops the trailing underscore part.
        /// </summary>
        public string EnvBackupName
        {
            get
            {
                var version = new global::BasicTools.Version.VersionReader().ProductVersionStr;
                var date = DateTime.Now;

                if (_productInfo != null && _productInfo.UintSerNumber > 0)
                {
                    return string.Format("CP{0}_{1}-{2}-{3}_{4}.env", version, date.Year, date.Month, date.Day, _productInfo.UintSerNumber);
                }
                else
                {
                    return string.Format("CP{0}_{1}-{2}-{3}.env", version, date.Year, date.Month, date.Day);
                }
            }
        }

        /// <summary>
        /// Checks that the folder is writable by creating test.txt in it, writing the text "True",
        /// then deleting the file. An empty folder, or any exception while writing, sets the cached
        /// automatic-backup flag to false and raises BackupFolderErrorOccurred with
        /// GeneralException. The flag is not written to the database here.
        /// </summary>
        private void ResetBackupFolder()
        {
            try
            {
                // Goes through the BackupFolder getter, which may load the folder from the
                // database or config. The lines below then use _backupFolder, which that getter
                // has just filled.
                if (!string.IsNullOrEmpty(BackupFolder))
                {
                    global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(_backupFolder + @"\test.txt");
                    writer.Write(true);
                    writer.Close();
                }
                else
                {
                    _automaticCreationOfEnvironmentBackup = false;
                    OnBackupFolderErrorOccurred(new QuarorioExportImportErrorOcuredEventArgs(
                        string.Format(Resources.ImportHotFolderInaccessibleMsg_Formater, Resources.BackupFolderInaccessibleMsg),
                        QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException));
                }
            }
            catch (Exception)
            {
                _automaticCreationOfEnvironmentBackup = false;
                OnBackupFolderErrorOccurred(new QuarorioExportImportErrorOcuredEventArgs(
                   string.Format(Resources.ImportHotFolderInaccessibleMsg_Formater, Resources.BackupFolderInaccessibleMsg),
                   QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException));
            }

            // The cleanup runs even after a failed probe, and any error while deleting the file is
            // only logged.
            try
            {
                if (!string.IsNullOrEmpty(_backupFolder))
                {
                    if (global::System.IO.File.Exists(_backupFolder + @"\test.txt"))
                    {
                        global::System.IO.File.Delete(_backupFolder + @"\test.txt");
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        #endregion

        /// <summary>
        /// MinimumValueMethod and MaximumValueMethod on RepeatWeekInterval's display attribute name
        /// these two methods; each returns its constant as an invariant-culture string.
        /// </summary>
        public String MinIntervalInWeeks() {
            return MinRepeatIntervalInWeeks.ToString(CultureInfo.InvariantCulture);
        }

        public String MaxIntervalInWeeks() {
            return MaxRepeatIntervalInWeeks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
