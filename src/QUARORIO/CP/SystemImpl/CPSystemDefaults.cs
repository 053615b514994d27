/*
 * Holds the system-wide defaults in memory and keeps them in step with the database info table and
 * the application configuration file. Every constructor reduces database access to two delegates,
 * _read and _write, so LoadFromDb and the Update* methods never depend on the concrete database
 * type. Values are read through Read, ReadBool, ReadInt and ReadEnum, which fall back to the value
 * already in the property, so a missing or unparsable entry leaves the current value in place.
 * Each Update* method sets its properties first and then writes every entry through Write, which
 * turns values into invariant-culture text. File locations and fixed limits come from the
 * configuration's app settings, made absolute by the path translator.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ICCDefaults;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.SystemImpl
{
    /// <summary>
    /// The system-wide defaults: kept in the database info table (title key / detail key), with
    /// file locations and fixed limits taken from the application configuration. The values are
    /// read when the object is made and again by Init; the Update* methods write a group of values
    /// and keep them.
    /// </summary>
    public class CPSystemDefaults : ICPSystemDefaults
    {
        /// <summary>
        /// Title keys of the info table, one per group of related entries; other groups below use
        /// literal titles, which must match between LoadFromDb and the Update* methods.
        /// </summary>
        private const string SystemDefaultsKey = "SystemDefaults";
        private const string CleanupKey = "DefaultCleanupSettings";
        private const string UpdateCenterKey = "ColorProofUpdateCenter";
        /// <summary>
        /// Fallback for MaxImagesInJob when the setting is absent or not an integer.
        /// </summary>
        private const int DefaultMaxImagesInJob = 60;
        /// <summary>
        /// Starting value of HistoryCenterCleanupPeriodWeeks, kept while the info table has no
        /// usable entry.
        /// </summary>
        private const int DefaultHistoryCenterCleanupPeriodWeeks = 4;

        /// <summary>
        /// Takes a title and a key and gives the stored text, or null when the read fails.
        /// </summary>
        private readonly Func<string, string, string> _read;
        /// <summary>
        /// Takes a title, a key and the text and reports success; the IDbReadonly constructor's
        /// version returns false without writing when the selector is not an IDbModify.
        /// </summary>
        private readonly Func<string, string, string, bool> _write;
        private readonly IPathTranslate _pathTranslator;
        /// <summary>
        /// Set by Init and cleared by CleanUp; while it is null, UpdateDefaultUnits skips the
        /// UnitID entry.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Opened on demand by Config; CleanUp clears it so the next access opens the configuration
        /// again.
        /// </summary>
        private Configuration _config;
        /// <summary>
        /// A backing field lets LoadFromDb set the value without raising
        /// OnAutomaticallyInstallUpdates, which the property setter would do.
        /// </summary>
        private bool _automaticallyInstallUpdates;

        /// <summary>
        /// Delegates to the IDbCommon constructor, using the database's DBCommon.
        /// </summary>
        public CPSystemDefaults(ICPDatabase db, IPathTranslate pathTranslator, IProductInfo productInfo)
            : this(db.DBCommon, pathTranslator)
        {
        }

        /// <summary>
        /// A failed ReadDbInfo is mapped to null, which Read treats as a missing entry; writes go
        /// straight to WriteDbInfo.
        /// </summary>
        public CPSystemDefaults(IDbCommon db, IPathTranslate pathTranslator)
            : this(pathTranslator,
                   (id, key) => db.ReadDbInfo(id, key, out string value) ? value : null,
                   db.WriteDbInfo)
        {
        }

        /// <summary>
        /// Reads through DbUtil.ReadInfo with null as its second argument; writes happen only when
        /// the selector also implements IDbModify, otherwise every Write returns false and nothing
        /// is kept.
        /// </summary>
        public CPSystemDefaults(IDbReadonly selector, IPathTranslate pathTranslator)
            : this(pathTranslator,
                   (id, key) => DbUtil.ReadInfo(selector, null, id, key, out string value) ? value : null,
                   (id, key, value) => selector is IDbModify modify && DbUtil.WriteInfo(modify, id, key, value))
        {
        }

        private CPSystemDefaults(IPathTranslate pathTranslator, Func<string, string, string> read, Func<string, string, string, bool> write)
        {
            // The delegates must be assigned before LoadFromDb runs, because it reads everything
            // through _read.
            _pathTranslator = pathTranslator;
            _read = read;
            _write = write;
            // Loading here makes the values usable before Init; entries that are not found keep
            // the initializers, for example millimetres, dpi and lpi.
            LoadFromDb();
        }

        /// <summary>
        /// Raised only by the automatic-install setter below, and only when its value actually
        /// changes; LoadFromDb never raises it.
        /// </summary>
        public event EventHandler<PropertyValueChangedEventArgs> OnAutomaticallyInstallUpdates;

        public event EventHandler<EventArgs> OCBatchIpUpdateEditInvoked;

        /// <summary>
        /// Keeps the owning system and reads the stored values again.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            // Kept for UpdateDefaultUnits, which needs the system's unit pool to write the UnitID
            // entry.
            _cpSystem = cpSystem;
            // Reloading picks up entries written since construction; current values act as
            // fallbacks, so missing entries keep what is already set.
            LoadFromDb();
        }

        public void CleanUp()
        {
            // With _config cleared, Config reopens the configuration on next use; with _cpSystem
            // cleared, UnitID is no longer written.
            _config = null;
            _cpSystem = null;
        }

        #region Reading and writing

        private string Read(string id, string key)
        {
            string value = _read(id, key);
            // Empty text counts as a missing entry, so every reader falls back to the current
            // value; a stored empty LoggerFilePath, for example, keeps the old path.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private bool ReadBool(string id, string key, bool current)
        {
            // Only a case-insensitive true or false is accepted; anything else, or null, returns
            // current unchanged.
            return bool.TryParse(Read(id, key), out bool value) ? value : current;
        }

        private int ReadInt(string id, string key, int current)
        {
            // Parsed with the invariant culture to match Write: "12" gives 12, while "1,000" or a
            // number beyond int range fails and keeps current.
            return int.TryParse(Read(id, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : current;
        }

        private T ReadEnum<T>(string id, string key, T current) where T : struct
        {
            // Names are matched case-insensitively; a numeric string also parses, even one that
            // matches no defined member, and is returned as that value.
            return Enum.TryParse(Read(id, key), true, out T value) ? value : current;
        }

        private bool Write(string id, string key, object value)
        {
            // Enums and non-formattable values such as bool go through Convert.ToString, so an
            // enum is stored by name, as ReadEnum expects, and a bool as True or False; numbers
            // use invariant formatting, so 2.5 is stored as "2.5" in any locale.
            string text = value is IFormattable formattable && !(value is Enum)
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            // Null text is stored as empty text, which Read later treats as missing, so the
            // property keeps its value on the next load.
            return _write(id, key, text ?? string.Empty);
        }

        private void LoadFromDb()
        {
            // On the first call the fallbacks are the initializers and type defaults; on later
            // calls they are the values already in memory.
            DefaultUnit = ReadEnum(SystemDefaultsKey, "Unit", DefaultUnit);
            DefaultResolutionUnit = ReadEnum(SystemDefaultsKey, "ResolutionUnit", DefaultResolutionUnit);
            DefaultScreenUnit = ReadEnum(SystemDefaultsKey, "ScreenUnit", DefaultScreenUnit);
            ScaleType = ReadEnum(SystemDefaultsKey, "ScalingMethod", ScaleType);
            SendUserStatistics = ReadBool(SystemDefaultsKey, "SendUserStatistics", SendUserStatistics);

            // Logger entries share the SystemDefaults title with the unit settings.
            LoggerEntriesMethod = ReadEnum(SystemDefaultsKey, "DeleteEntriesMethod", LoggerEntriesMethod);
            LoggerFilePath = Read(SystemDefaultsKey, "LoggerFilePath") ?? LoggerFilePath;
            LoggerMaxNumberOfEntries = ReadInt(SystemDefaultsKey, "MaxNumberOfEntries", LoggerMaxNumberOfEntries);
            LoggerTime = ReadInt(SystemDefaultsKey, "LoggerTime", LoggerTime);
            LoggerTimeUnits = ReadEnum(SystemDefaultsKey, "LoggerTimeUnits", LoggerTimeUnits);
            LoggerEnableBackup = ReadBool(SystemDefaultsKey, "LoggerEnableBackup", LoggerEnableBackup);

            // Cleanup entries have their own title; TempCleanupValue is stored under the key
            // CleanupTempValue.
            JobCleanupMode = ReadEnum(CleanupKey, "JobCleanupMode", JobCleanupMode);
            CleanupCountValue = ReadInt(CleanupKey, "CleanupCountValue", CleanupCountValue);
            CleanupTimeValue = ReadInt(CleanupKey, "CleanupTimeValue", CleanupTimeValue);
            CleanupTimeUnit = ReadEnum(CleanupKey, "CleanupTimeUnit", CleanupTimeUnit);
            TempCleanupValue = ReadInt(CleanupKey, "CleanupTempValue", TempCleanupValue);
            IsTempCleanupEnabled = ReadBool(CleanupKey, "IsTempCleanupEnabled", IsTempCleanupEnabled);

            IsAnalyticsEnabled = ReadBool("Defaults", "IsAnalyticsEnabled", IsAnalyticsEnabled);
            IsUpdateEnabled = ReadBool("Defaults", "IsUpdateEnabled", IsUpdateEnabled);

            // String values use ?? so a missing or empty entry keeps the current text.
            ColorProofUpdateCenterFileUpdateSourceFolder = Read(UpdateCenterKey, "ColorProofUpdateCenterFileUpdateSourceFolder") ?? ColorProofUpdateCenterFileUpdateSourceFolder;
            ColorProofUpdateCenterFTPAddress = Read(UpdateCenterKey, "ColorProofUpdateCenterFTPAddress") ?? ColorProofUpdateCenterFTPAddress;
            ColorProofUpdateCenterFTPUsername = Read(UpdateCenterKey, "ColorProofUpdateCenterFTPUsername") ?? ColorProofUpdateCenterFTPUsername;
            ColorProofUpdateCenterFTPPassword = Read(UpdateCenterKey, "ColorProofUpdateCenterFTPPassword") ?? ColorProofUpdateCenterFTPPassword;
            SyncOpenColorServer = Read(UpdateCenterKey, "SyncOpenColorServer") ?? SyncOpenColorServer;
            SyncOpenColorKeywords = Read(UpdateCenterKey, "SyncOpenColorKeywords") ?? SyncOpenColorKeywords;
            SyncUseEnhancedProfilingGlobal = ReadBool(UpdateCenterKey, "SyncUseEnhancedProfilingGlobal", SyncUseEnhancedProfilingGlobal);
            ColorProofUpdateCenterAutomaticallySearchUpdates = ReadBool(UpdateCenterKey, "ColorProofUpdateCenterAutomaticallySearchUpdates", ColorProofUpdateCenterAutomaticallySearchUpdates);
            // Set through the field rather than the property, so loading never raises
            // OnAutomaticallyInstallUpdates.
            _automaticallyInstallUpdates = ReadBool(UpdateCenterKey, "ColorProofUpdateCenterAutomaticallyInstallUpdates", _automaticallyInstallUpdates);
            string days = Read(UpdateCenterKey, "ColorProofUpdateCenterSelectedDays");
            // The selected days are replaced only when text is stored; otherwise the existing
            // SelectedDaysInWeek object stays.
            if (days != null)
                ColorProofUpdateCenterSelectedDays = new SelectedDaysInWeek(days);

            HistoryCenterCleanupPeriodWeeks = ReadInt("HistoryCenter", "HistoryCenterCleanupPeriodWeeks", HistoryCenterCleanupPeriodWeeks);
            IsMeasurementOutputDataCleanupEnabled = ReadBool("MeasurementOutputDataFolder", "EnableMeasurementOutputDataCleanup", IsMeasurementOutputDataCleanupEnabled);
            MeasurementOutputDataCleanupPeriodDays = ReadInt("MeasurementOutputDataFolder", "MeasurementOutputDataCleanupPeriodDays", MeasurementOutputDataCleanupPeriodDays);
            IsAutoReassignPrinterOn = ReadBool("Productivity", "IsAutoReassignPrinterOn", IsAutoReassignPrinterOn);
            IsHoldOnDuplicateOn = ReadBool("Productivity", "IsHoldOnDuplicateOn", IsHoldOnDuplicateOn);
            ActivateProofReport = ReadBool("ProofReport", "ActivateProofReport", ActivateProofReport);
            OutputFormat = Read("ProofReport", "OutputFormat") ?? OutputFormat;
            ShowWarningsAboutNetworkQualityToUser = ReadBool("ShowWarningsToUserSettings", "ShowWarningsAboutNetworkQualityToUser", ShowWarningsAboutNetworkQualityToUser);

            // ICCDefaults has no initializer and is null while the constructor runs, so the engine
            // is applied only by a later Init, after ICCDefaults has been set.
            if (ICCDefaults != null)
                ICCDefaults.ICCEngine = ReadEnum("ICCDefaults", "ICCEngine", ICCDefaults.ICCEngine);
        }

        #endregion

        #region Files and configuration

        public string GetOSandSP()
        {
            // The text includes the service pack when there is one.
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// The configuration setting named typeString holds the defaults file; typeString +
        /// "Custom" the file of the user's own entries, whose absolute path goes to customFile.
        /// </summary>
        public string GetDefaultsFromFile(string typeString, ref string customFile)
        {
            string path = GetLabelTemplateAbsolutePath(typeString, ref customFile);
            // A missing setting, an empty path or an absent file gives an empty string; customFile
            // is still filled when configured, even if the defaults file does not exist.
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public string GetLabelTemplateAbsolutePath(string typeString, ref string customfile)
        {
            // customfile is overwritten only when the Custom setting exists; otherwise the
            // caller's value stays.
            if (GetConfigAppSetting(typeString + "Custom", out string custom))
                customfile = ToAbsolutePath(custom);
            // A missing setting gives an empty string; a path the translator cannot resolve is
            // returned as configured.
            return GetConfigAppSetting(typeString, out string path) ? ToAbsolutePath(path) : string.Empty;
        }

        public string LoadHotfolderReferenceXml()
        {
            string customFile = string.Empty;
            // Only the defaults text is returned; the custom path goes into a local and is not
            // passed back.
            return GetDefaultsFromFile("HotfolderReference", ref customFile);
        }

        public AnchorStyles GetLabelPosFromDefault()
        {
            // A missing or unparsable setting gives bottom-left; names match case-insensitively
            // and can be combined with commas, for example "Top, Right".
            return GetConfigAppSetting("LabelPosition", out string value) && Enum.TryParse(value, true, out AnchorStyles position)
                ? position
                : AnchorStyles.Bottom | AnchorStyles.Left;
        }

        private string ToAbsolutePath(string path)
        {
            // Without a translator, or for null or empty input, the path passes through unchanged.
            if (_pathTranslator == null || string.IsNullOrEmpty(path))
                return path;
            string absolute = string.Empty;
            PathType pathType = PathType.Invalid;
            // If translation fails, the original path is returned, so callers always get the input
            // back rather than an empty result.
            return _pathTranslator.TranslateToAbsolutePath(path, ref absolute, ref pathType) ? absolute : path;
        }

        private string FileSystemPath
        {
            // If the token cannot be translated, the token text itself is returned, and the
            // repository and profile folders below are built on it.
            get { return ToAbsolutePath("*FileSystem*") ?? string.Empty; }
        }

        public Configuration Config
        {
            get
            {
                // Opened from the executable's configuration on first use; a value given to the
                // setter is used instead until CleanUp clears it.
                if (_config == null)
                    _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                return _config;
            }
            set { _config = value; }
        }

        public bool GetAppConfigObject(string typeString, out object configObject)
        {
            bool found = GetConfigAppSetting(typeString, out string value);
            // The object is always the setting's raw string, empty when the setting is missing; no
            // conversion is made.
            configObject = value;
            return found;
        }

        public bool GetConfigAppSetting(string key, out string value)
        {
            // Every configuration lookup in this class goes through this indexer, which gives null
            // for an unknown key.
            KeyValueConfigurationElement element = Config.AppSettings.Settings[key];
            value = element != null ? element.Value : string.Empty;
            return element != null;
        }

        public bool GetConfigAppSetting(string key, out bool value)
        {
            value = false;
            // The result is false both for a missing setting and for text other than true or
            // false; value is then false as well.
            return GetConfigAppSetting(key, out string text) && bool.TryParse(text, out value);
        }

        #endregion

        #region Updates

        public bool UpdateDefaultUnits(LengthUnit lengthUnit, ResolutionUnit resolutionUnit, ScreenSizeUnit screenSizeUnit)
        {
            // Properties change before any write, so memory shows the new units even if a write
            // fails; only the return value signals the failure.
            DefaultUnit = lengthUnit;
            DefaultResolutionUnit = resolutionUnit;
            DefaultScreenUnit = screenSizeUnit;
            bool ok = Write(SystemDefaultsKey, "Unit", lengthUnit);
            // The UnitID entry under Defaults is written only after Init has supplied the system;
            // before that, only the three unit names are stored.
            if (_cpSystem != null)
                ok &= Write("Defaults", "UnitID", _cpSystem.SystemPools.Units.GetLengthUnitID(lengthUnit));
            ok &= Write(SystemDefaultsKey, "ResolutionUnit", resolutionUnit);
            // No write is skipped after a failure, because each Write runs first and is then
            // combined with ok; the result is true only if every write succeeded.
            return Write(SystemDefaultsKey, "ScreenUnit", screenSizeUnit) && ok;
        }

        public bool UpdateProductivity(bool isAutoReassignPrinterOn, bool isHoldOnDuplicateOn)
        {
            IsAutoReassignPrinterOn = isAutoReassignPrinterOn;
            IsHoldOnDuplicateOn = isHoldOnDuplicateOn;
            // The non-short-circuit & makes both entries be written even if the first fails, where
            // && would skip the rest.
            return Write("Productivity", "IsAutoReassignPrinterOn", isAutoReassignPrinterOn)
                & Write("Productivity", "IsHoldOnDuplicateOn", isHoldOnDuplicateOn);
        }

        public bool UpdateHistoryCenterSettings(int historyCenterCleanupPeriodWeeks)
        {
            HistoryCenterCleanupPeriodWeeks = historyCenterCleanupPeriodWeeks;
            return Write("HistoryCenter", "HistoryCenterCleanupPeriodWeeks", historyCenterCleanupPeriodWeeks);
        }

        public bool UpdateImagePlacement(double distanceX, double distanceY, double imageMovementStep)
        {
            // These values are only written, never loaded into properties here; all three doubles
            // use invariant formatting.
            return Write("ImagePlacement", "DistanceX", distanceX)
                & Write("ImagePlacement", "DistanceY", distanceY)
                & Write("ImagePlacement", "ImageMovementStep", imageMovementStep);
        }

        public bool UpdateColorProofUpdateCenter(string fileUpdateSourceFolder, string ftpAddress, string ftpUsername, string ftpPassword,
                                                 string syncOpenColorServer, string syncOpenColorKeywords, bool syncUseEnhancedProfiling,
                                                 bool automaticallySearchUpdates, bool automaticallyInstallUpdate, SelectedDaysInWeek selectedDays)
        {
            ColorProofUpdateCenterFileUpdateSourceFolder = fileUpdateSourceFolder;
            ColorProofUpdateCenterFTPAddress = ftpAddress;
            ColorProofUpdateCenterFTPUsername = ftpUsername;
            ColorProofUpdateCenterFTPPassword = ftpPassword;
            SyncOpenColorServer = syncOpenColorServer;
            SyncOpenColorKeywords = syncOpenColorKeywords;
            SyncUseEnhancedProfilingGlobal = syncUseEnhancedProfiling;
            ColorProofUpdateCenterAutomaticallySearchUpdates = automaticallySearchUpdates;
            // Assigning through the property rather than the field raises
            // OnAutomaticallyInstallUpdates when the value changes.
            ColorProofUpdateCenterAutomaticallyInstallUpdates = automaticallyInstallUpdate;
            ColorProofUpdateCenterSelectedDays = selectedDays;

            // Every Write runs regardless of earlier failures; selectedDays is stored through
            // Convert.ToString and read back by the SelectedDaysInWeek string constructor in
            // LoadFromDb.
            return Write(UpdateCenterKey, "ColorProofUpdateCenterFileUpdateSourceFolder", fileUpdateSourceFolder)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterFTPAddress", ftpAddress)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterFTPUsername", ftpUsername)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterFTPPassword", ftpPassword)
                & Write(UpdateCenterKey, "SyncOpenColorServer", syncOpenColorServer)
                & Write(UpdateCenterKey, "SyncOpenColorKeywords", syncOpenColorKeywords)
                & Write(UpdateCenterKey, "SyncUseEnhancedProfilingGlobal", syncUseEnhancedProfiling)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterAutomaticallySearchUpdates", automaticallySearchUpdates)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterAutomaticallyInstallUpdates", automaticallyInstallUpdate)
                & Write(UpdateCenterKey, "ColorProofUpdateCenterSelectedDays", selectedDays);
        }

        public bool UpdateUserStatistics(bool sendUserStatistics)
        {
            SendUserStatistics = sendUserStatistics;
            return Write(SystemDefaultsKey, "SendUserStatistics", sendUserStatistics);
        }

        public bool UpdateMeasurementOutputDataFolderSettings(bool isCleanupEnabled, int cleanupPeriod)
        {
            IsMeasurementOutputDataCleanupEnabled = isCleanupEnabled;
            MeasurementOutputDataCleanupPeriodDays = cleanupPeriod;
            // The period is stored as given, without a range check, so zero or negative days are
            // kept as they are.
            return Write("MeasurementOutputDataFolder", "EnableMeasurementOutputDataCleanup", isCleanupEnabled)
                & Write("MeasurementOutputDataFolder", "MeasurementOutputDataCleanupPeriodDays", cleanupPeriod);
        }

        public bool UpdateProofReportSettings(bool activateProofReport, string outputFormat)
        {
            ActivateProofReport = activateProofReport;
            OutputFormat = outputFormat;
            return Write("ProofReport", "ActivateProofReport", activateProofReport)
                & Write("ProofReport", "OutputFormat", outputFormat);
        }

        public bool UpdateDefaultCleanUpSettings(JobCleanupMode cleanupMode, int cleanupCount, int cleanupTime, DayTimeUnit dayTimeUnit)
        {
            JobCleanupMode = cleanupMode;
            CleanupCountValue = cleanupCount;
            CleanupTimeValue = cleanupTime;
            CleanupTimeUnit = dayTimeUnit;
            return Write(CleanupKey, "JobCleanupMode", cleanupMode)
                & Write(CleanupKey, "CleanupCountValue", cleanupCount)
                & Write(CleanupKey, "CleanupTimeValue", cleanupTime)
                & Write(CleanupKey, "CleanupTimeUnit", dayTimeUnit);
        }

        public bool UpdateIccEngine(ICCEngine iccEngine)
        {
            // The engine is stored even when no ICCDefaults object is attached, so a later Init
            // applies it once one is set.
            if (ICCDefaults != null)
                ICCDefaults.ICCEngine = iccEngine;
            return Write("ICCDefaults", "ICCEngine", iccEngine);
        }

        public bool UpdateScalingMethod(ScaleOption scaleOption)
        {
            ScaleType = scaleOption;
            return Write(SystemDefaultsKey, "ScalingMethod", scaleOption);
        }

        #endregion

        #region Properties

        public EntriesMethod LoggerEntriesMethod { get; set; }

        public string LoggerFilePath { get; set; }

        public int LoggerMaxNumberOfEntries { get; set; }

        public int LoggerTime { get; set; }

        public TimeUnits LoggerTimeUnits { get; set; }

        public bool LoggerEnableBackup { get; set; }

        /// <summary>
        /// Used when the info table has no Unit entry; DefaultAreaUnit follows from it.
        /// </summary>
        public LengthUnit DefaultUnit { get; set; } = LengthUnit.mm;

        /// <summary>
        /// Square feet with inches, square metres with every other length unit.
        /// </summary>
        public AreaUnit DefaultAreaUnit
        {
            get { return DefaultUnit == LengthUnit.inch ? AreaUnit.FeetSq : AreaUnit.MeterSq; }
        }

        public ResolutionUnit DefaultResolutionUnit { get; set; } = ResolutionUnit.dpi;

        public ScreenSizeUnit DefaultScreenUnit { get; set; } = ScreenSizeUnit.lpi;

        public IRipProperties RipProperties { get; set; }

        public ScaleOption ScaleType { get; set; }

        public IICCDefaults ICCDefaults { get; set; }

        /// <summary>
        /// The configuration setting MaxImagesInJob, else 60.
        /// </summary>
        public int MaxImagesInJob
        {
            get
            {
                // Read from the configuration on every get, without caching: a setting of "100"
                // gives 100, while "abc" gives 60.
                return GetConfigAppSetting("MaxImagesInJob", out string value) && int.TryParse(value, out int max)
                    ? max
                    : DefaultMaxImagesInJob;
            }
        }

        public JobCleanupMode JobCleanupMode { get; set; }

        public int CleanupCountValue { get; set; }

        public int CleanupTimeValue { get; set; }

        public int TempCleanupValue { get; set; }

        public bool IsTempCleanupEnabled { get; set; }

        public bool IsAnalyticsEnabled { get; set; }

        public bool IsUpdateEnabled { get; set; }

        public DayTimeUnit CleanupTimeUnit { get; set; }

        public string DefaultGamutFile { get; set; }

        public string OpenColorProfilesReservedFolderPath
        {
            // Rebuilt from the translated file system folder each time it is read.
            get { return Path.Combine(FileSystemPath, "OpenColorProfiles"); }
        }

        public bool IsAutoReassignPrinterOn { get; set; }

        public bool IsHoldOnDuplicateOn { get; set; }

        public string DefaultRepositoryPath
        {
            get { return Path.Combine(FileSystemPath, "Repository"); }
        }

        public string ColorProofUpdateCenterFileUpdateSourceFolder { get; set; }

        /// <summary>
        /// A change is announced through OnAutomaticallyInstallUpdates.
        /// </summary>
        public bool ColorProofUpdateCenterAutomaticallyInstallUpdates
        {
            get { return _automaticallyInstallUpdates; }
            set
            {
                // The old value is kept so the event can carry both values and be skipped when
                // nothing changes; setting true twice raises it once.
                bool old = _automaticallyInstallUpdates;
                _automaticallyInstallUpdates = value;
                if (old != value)
                    OnAutomaticallyInstallUpdates?.Invoke(this, new PropertyValueChangedEventArgs(nameof(ColorProofUpdateCenterAutomaticallyInstallUpdates), value, old));
            }
        }

        /// <summary>
        /// Starts as an empty object so it is not null before loading; UpdateColorProofUpdateCenter
        /// stores whatever it is passed.
        /// </summary>
        public SelectedDaysInWeek ColorProofUpdateCenterSelectedDays { get; set; } = new SelectedDaysInWeek();

        public string StartAt { get; set; }

        public DateTime ColorProofUpdateCenterLastExecuteDate { get; set; }

        public int RepeatWeekInterval { get; set; }

        public DateTime ColorProofUpdateCenterStartSchedulerDate { get; set; }

        public bool ColorProofUpdateCenterAutomaticallySearchUpdates { get; set; }

        public string SyncOpenColorServer { get; set; }

        public string SyncOpenColorKeywords { get; set; }

        public bool SyncUseEnhancedProfilingGlobal { get; set; }

        public bool IsEnhancedProfilingAllowed { get; set; }

        public string ColorProofUpdateCenterFTPAddress { get; set; }

        public string ColorProofUpdateCenterFTPUsername { get; set; }

        public string ColorProofUpdateCenterFTPPassword { get; set; }

        public bool ActivateProofReport { get; set; }

        /// <summary>
        /// Events older than this many weeks are removed at the start; 4 until the general
        /// settings store another value.
        /// </summary>
        [QUARORIODisplay("Cleanup period (weeks)", "HistoryCenter", "Application events older than this are removed at the start",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorName",
            CategoryNameSearchValue = "SystemSettings_HistoryCenter_PropertyEditorGroupName",
            DisplayDescriptionSearchValue = "SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorDescrption")]
        [QUARORIOEnumGroup("HistoryCenter")]
        public int HistoryCenterCleanupPeriodWeeks { get; set; } = DefaultHistoryCenterCleanupPeriodWeeks;

        public string OutputFormat { get; set; }

        public bool IsMeasurementOutputDataCleanupEnabled { get; set; }

        public int MeasurementOutputDataCleanupPeriodDays { get; set; }

        public bool SendUserStatistics { get; set; }

        public bool ShowWarningsAboutNetworkQualityToUser { get; set; }

        #endregion
    }
}
