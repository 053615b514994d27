/*
 * Holds the system-wide general settings that the settings dialog shows, and loads them from the
 * application config at startup. Init calls Load, which reads each configured key through the
 * shared system defaults object. Load turns file settings into absolute paths and parses the enum,
 * integer and Boolean values. Most displayed properties forward to that same defaults object, so
 * edits land there directly, while SetRefresh and the timer collapse bursts of changes into one
 * asynchronous SettingsChanged event. Pages rebuilds the property page list on each read from
 * admin mode, a license check and the current cleanup and logger modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

using BasicTools.Logging;
using BasicTools.Files;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTools;
using QUARORIO.Util.Interfaces;

using QUARORIO.CPTypes.Interfaces.ExportImport;
using Licenses = QUARORIO.CPTypes.ProductInfo.Licenses;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.DefaultViewSettings;
using QUARORIO.CPTypes.CaliWizard;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.JobFileWatcher;
using QUARORIO.CPTypes.ICCDefaults;
using QUARORIO.CPTypes.Interfaces.SystemAlertEmail;
using QUARORIO.CPTypes;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Properties;
using QUARORIO.Caching.Interfaces;

using EventsHelper = QUARORIO.Tools.EventsHelper;
using Timer = System.Timers.Timer;

namespace QUARORIO.CP
{
    /// <summary>
    ///// General Settings of the system.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = @"General")]
    public class GeneralSettings : IGeneralSettings
    {
        #region Constants

        /// <summary>
        /// Upper bound for CleanupCountValue. The setter rejects larger values with a message box
        /// and keeps the old count. Load writes the count to the defaults object directly, so a
        /// larger value from the config is not checked against this bound.
        /// </summary>
        private int MAX_JOBCOUNT = 2000;

        #endregion
        #region Constructor
        //Init the system settings
        public GeneralSettings(ICPSystem cpSystem, bool isPasswordProtected)
        {
            // The system and its defaults object are captured here. Every forwarding property
            // below reads and writes through the defaults field, so a change made in the dialog is
            // visible to anything else holding that object.
            this._cpSystem = cpSystem;
            this._systemDefaults = cpSystem.SystemDefaults;
            // Only Load reads this flag, where a true value forces admin mode off.
            this._isPasswordProtected = isPasswordProtected;
            
        }

        #endregion

        private ICPSystem _cpSystem;
        /// <summary>
        /// Created only in Init, so it is null before then. Both SetRefresh and the elapsed handler
        /// check for null, which makes calls made before Init do nothing.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Rebuilt from scratch by CheckPropertyPage on every read of Pages; no earlier array is
        /// reused.
        /// </summary>
        private QUARORIOPropertyPage[] _pages;

        private bool _isPasswordProtected;

        /// <summary>
        /// These subsystem settings objects are assigned through the public setters below, not
        /// created here. CheckPropertyPage places each one on its own page and dereferences
        /// RipProperties to reach AdvancedRipProperties, so RipProperties must be set before Pages
        /// is read.
        /// </summary>
        private IExportImportEngine _exportImportEngine;
        private IRipProperties _ripProperties;
        private ICPSystemDefaults _systemDefaults;
        private IDefaultViewSettings _defaultViewSettings;
        private IRemoteCaliWizardSettings _defaultRemoteCaliWizardSettings;
        private ImagePlacement _imagePlacement;
        private IJobFileWatcherSettings _iJobFileWatcherSettings;
        private IICCDefaults _iccDefaults;
        private ISystemAlertEmail _systemAlertEmail;

        private string ConfigFile
        {
            // The application's own config file sits next to the executable with ".config"
            // appended, e.g. an executable at C:\App\X.exe gives C:\App\X.exe.config. Init backs
            // it up after a good load and copies it aside after a failed one.
            get { return Application.ExecutablePath + @".config"; }
        }

        private string ConfigBackupFile
        {
            // Fixed backup name under the suite's app data path. Init overwrites it after each
            // successful load, and a failed load writes the same name with ".corrupt" appended.
            get { return SoftwareSuiteEnvironment.GetAppDataPathForSuite() + "ColorProof.exe.backup.config"; }
        }

        #region Public Properties


        /// <summary>
        /// Gets the path of the Default ICC profiles directory.
        /// </summary>
        public string Default_ICC_Profiles_path
        {
            // Read straight from the application settings store, not from the config keys that
            // Load reads.
            get { return Settings.Default.Default_ICC_Profiles_path; }
        }

        /// <summary>
        /// Gets the path of the Default Proof profiles directory.
        /// </summary>
        public string Default_Proof_Profiles_Path
        {
            // Like the ICC path, this comes from the settings store on each read and has no
            // setter.
            get { return Settings.Default.Default_Proof_Profiles_Path; }
        }

        public ISystemAlertEmail SystemAlertEmail
        {
            // Plain holder with no validation on set. The object is placed on the alert e-mail
            // page by CheckPropertyPage.
            get { return _systemAlertEmail; }
            set { _systemAlertEmail = value; }
        }

        public IExportImportEngine ExportImportEngine
        {
            get { return _exportImportEngine; }
            set { _exportImportEngine = value; }
        }
        public IRipProperties RipProperties
        {
            get { return _ripProperties; }
            set { _ripProperties = value; }
        }
        public ICPSystemDefaults SystemDefaults
        {
            get { return this._systemDefaults; }
            set { this._systemDefaults = value; }
        }
        public IDefaultViewSettings DefaultViewSettings
        {
            get { return _defaultViewSettings; }
            set { _defaultViewSettings = value; }
        }
        public IRemoteCaliWizardSettings DefaultRemoteCaliwizardSettings
        {
            get { return _defaultRemoteCaliWizardSettings; }
            set { _defaultRemoteCaliWizardSettings = value; }
        }
        public ImagePlacement ImagePlacement
        {
            get { return _imagePlacement; }
            set { _imagePlacement = value; }
        }
        public IJobFileWatcherSettings JobFileWatcherSettings
        {
            get { return _iJobFileWatcherSettings; }
            set { _iJobFileWatcherSettings = value; }
        }
        public IICCDefaults ICCDefaults
        {
            get { return _iccDefaults; }
            set { _iccDefaults = value; }
        }

        /// <summary>
        /// Each read rebuilds the page array, so two reads return different arrays. Changes to
        /// admin mode, licensing, cleanup mode or logger mode show up on the next read without
        /// further calls.
        /// </summary>
        public QUARORIOPropertyPage[] Pages
        {
            get
            {
                CheckPropertyPage();
                return _pages;
            }
        }

        //Post Process Default File

        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Post Processing", "Defaults",
            "Xml file with post processing info.", ResourceType = typeof(Resources),
            DisplayNameSearchValue = "PostProcessing",
            CategoryNameSearchValue = "Defaults",
            DisplayDescriptionSearchValue = "PostProcessXmlFile",
        FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "PostProcessingXml")]
        public string PostProcessDefault
        {
            // Its attributes show this setting as an XML file picker in the Basic group and name
            // the Defaults/PostProcessingXml node for serialization. Load fills the backing field
            // with an absolute path taken from the PostProcess config key.
            get { return _postProcessDefault; }
            set { _postProcessDefault = value; }
        }

        /// <summary>
        /// Stays empty when the PostProcess key is absent, because Load only writes it when the key
        /// exists.
        /// </summary>
        private string _postProcessDefault = string.Empty;

        // Settings File

        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Default Job Templates", "Defaults",
                       "Xml file with default job configuration", ResourceType = typeof(Resources),
                       DisplayNameSearchValue = "DefaultJobTemplates",
                       CategoryNameSearchValue = "Defaults",
                       DisplayDescriptionSearchValue = "DefaultJobConfigXmlFile",
        FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "DefaultJobTemplateXml")]
        public string DefaultJobTemplate
        {
            // Load fills the backing field from the DefaultJobTemplates config key after
            // translating it to an absolute path.
            get { return _defaultJobTemplate; }
            set { _defaultJobTemplate = value; }
        }

        /// <summary>
        /// Stays empty when the DefaultJobTemplates key is absent.
        /// </summary>
        private string _defaultJobTemplate = string.Empty;

        // Cali Job File

        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Calibration Job Templates", "Defaults",
            "Xml file with calibration job configuration.", ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CalibrationJobTemplates",
            CategoryNameSearchValue = "Defaults",
            DisplayDescriptionSearchValue = "CaliJobConfigXmlFile",
            FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "CaliJobTemplateXml")]
        public string CaliJobTemplate
        {
            // Load fills the backing field from the CalibrationJobTemplates config key.
            get { return _caliJobTemplate; }
            set { _caliJobTemplate = value; }
        }
        private string _caliJobTemplate = string.Empty;
        
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Calibration Job Chart Nesting Templates", "Defaults",
            "Xml file with calibration job chart nesting configuration.", ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CalibrationJobChartNestingTemplates",
            CategoryNameSearchValue = "Defaults",
            DisplayDescriptionSearchValue = "CaliJobChartNestingConfigXmlFile",
            FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "CaliJobChartNestingTemplateXml")]
        public string CaliJobChartNestingTemplate
        {
            // Load fills the backing field from the CalibrationJobChartNestingTemplates config
            // key.
            get { return _caliJobChartNestingTemplate; }
            set { _caliJobChartNestingTemplate = value; }
        }
        private string _caliJobChartNestingTemplate = string.Empty;
        // Workflow File


        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Workflow Defaults", "Defaults",
                       "Xml file with default workflow configuration.", ResourceType = typeof(Resources),
                       DisplayNameSearchValue = "WorkflowDefaults",
                       CategoryNameSearchValue = "Defaults",
                       DisplayDescriptionSearchValue = "DefaultWorkflowConfigXmlFile",
        FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "WorkflowDefaultXml")]
        public string WorkflowDefaults
        {
            // Load fills the backing field from the WorkflowDefaults config key.
            get { return _workflowDefaults; }
            set { _workflowDefaults = value; }
        }
        private string _workflowDefaults = string.Empty;

        private string _labelTemplates = string.Empty;


        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Spot Colors", "Defaults",
                       "Xml file with info about spot color databases and sets.", ResourceType = typeof(Resources),
                       DisplayNameSearchValue = "Main_System_SpotColorTab",
                       CategoryNameSearchValue = "Defaults",
                       DisplayDescriptionSearchValue = "SpotColorXmlFile",
        FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "SpotColorXml")]
        public string SpotColorsDefault
        {
            // Load fills the backing field from the SpotColors config key.
            get { return _spotColorsDefault; }
            set { _spotColorsDefault = value; }
        }
        private string _spotColorsDefault = string.Empty;

        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Color Management", "Defaults",
                    "Xml file with info about color management settings.", ResourceType = typeof(Resources),
                       DisplayNameSearchValue = "SystemSettingsDefaultSettingsColorManagement",
                       CategoryNameSearchValue = "Defaults",
                       DisplayDescriptionSearchValue = "ColorManagementXmlFile",
        FileFilter = "XML Files | *.xml")]
        [QUARORIOEnumGroup("Basic", Priority = 2)]
        [QUARORIOXmlSerializeProperty(NodePath = "Defaults", NodeName = "ColorManagementXml")]
        public string ColorManagementDefault
        {
            // Load fills the backing field from the ColorManagement config key.
            get { return _colorManagementDefault; }
            set { _colorManagementDefault = value; }
        }

        //Area where we do default file assignments

        private string _defaultGamutFile = string.Empty;
        /// <summary>
        /// Stays empty when the ColorManagement key is absent.
        /// </summary>
        private string _colorManagementDefault = string.Empty;

        /// <summary>
        /// When setting to 'True' automatic tracking will be activated.
        /// </summary>
        /// <value>
        /// 'True' if user wants the settings to be on, 'False' otherwise.
        /// </value>
        [QUARORIODisplay("Allow Anonymous Usage Data","Default", "Activate automatic tracking.", Priority = 2,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "SystemSettingsDefaultSettingsRevulytics",
            CategoryNameSearchValue = "Defaults",
            DisplayDescriptionSearchValue = "SystemSettingsDefaultSettingsRevulyticsDescription",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Basic", Priority = 2)]
        public bool IsAnalyticsEnabled
        {
            // Forwards to the shared defaults. Load overwrites this value from the application
            // settings store on every load, not from a config key.
            get { return _systemDefaults.IsAnalyticsEnabled; }
            set { _systemDefaults.IsAnalyticsEnabled = value; }
        }

        /// <summary>
        /// When setting to 'True' automatic update will be activated.
        /// </summary>
        /// <value>
        /// 'True' if user wants the setting to be on, 'False' otherwise.
        /// </value>
        [QUARORIODisplay("Check For Updates","Default", "Automatic setup installation.", Priority = 100,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "SystemSettingsDefaultSettingsAutoUpdate",
            CategoryNameSearchValue = "Defaults",
            DisplayDescriptionSearchValue = "SystemSettingsDefaultSettingsAutoUpdateDescription",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Basic", Priority = 2)]
        public bool IsUpdateEnabled
        {
            // Same pattern as analytics: Load sets this from the application settings store, and
            // the dialog reads and writes the shared defaults.
            get { return _systemDefaults.IsUpdateEnabled; }
            set { _systemDefaults.IsUpdateEnabled = value; }
        }

        /// <summary>
        /// The way the old jobs are deleted.
        /// </summary>
        /// <value>
        /// Value of <see cref="JobCleanupMode"/>.
        /// </value>
        [QUARORIODisplay("Delete Jobs Method", "Default Cleanup Settings", "Method by which jobs will be deleted.", Priority = 3,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "DeleteJobsMethod",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "MethodJobsAreDeleted",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Settings", Priority = 2)]
        public JobCleanupMode JobCleanupMode
        {
            // Picks which cleanup group CheckPropertyPage adds. JobCount shows the count group;
            // any other mode shows the time group. Setting it does not rebuild pages; the next
            // read of Pages does.
            get { return _systemDefaults.JobCleanupMode; }
            set { _systemDefaults.JobCleanupMode = value; }
        }
        /// <summary>
        /// The number of jobs to accumulate before old jobs will be purged.
        /// </summary>
        /// <value>
        /// Value of type int.
        /// </value>
        [QUARORIODisplay("Job Count", "Default Cleanup Settings", "Number of jobs to accumulate before old jobs will be purged.", Priority = 2,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "JobCount",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "JobsToAccumulate",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Count Settings", Priority = 2)]
        public int CleanupCountValue
        {
            get { return _systemDefaults.CleanupCountValue; }
            set
            {
                // Out-of-range input is reported in a message box and dropped, not clamped. For
                // example, -1 or 2001 both leave the earlier count in place.
                if (value < 0)
                {
                    MessageBox.Show(Resources.ErrMsg_ValueLessThanZero);
                    return;
                }

                // Together with the check above, only 0 through MAX_JOBCOUNT inclusive are stored.
                if (value > MAX_JOBCOUNT)
                {
                    MessageBox.Show(String.Format(Resources.ErrMsg_OutOfMaxHistoryJobs, MAX_JOBCOUNT.ToString()));
                    return;
                }

                _systemDefaults.CleanupCountValue = value;
            }
        }

        /// <summary>
        /// The way the temps are deleted.
        /// </summary> 
        /// <value>
        /// Value of type int.
        /// </value>
        [QUARORIODisplay("Log File Cleanup Period [Days]", "Default Cleanup Settings", "Method by which temp files will be deleted.", Priority = 1,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "TempCleanupValue",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "MethodTempsAreDeleted",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Settings", Priority = 1)]
        public int TempCleanupValue
        {
            get { return _systemDefaults.TempCleanupValue; }
            set
            {
                // Only negative values are rejected. Zero is accepted, and there is no upper bound
                // here.
                if (value < 0)
                {
                    MessageBox.Show(Resources.ErrMsg_ValueLessThanZero);
                    return;
                }


                _systemDefaults.TempCleanupValue = value;
            }
        }
        /// <summary>
        /// The way the temps are deleted.
        /// </summary> 
        /// <value>
        /// Value of <see cref="bool"/>.
        /// </value>
        [QUARORIODisplay("Enable Log File Cleanup", "Default Cleanup Settings", "Activate Automatic Log File Cleanup", Priority = 2,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "IsTempCleanupEnabled",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "IsTempCleanupEnabledDescription",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Settings", Priority = 2)]
        public bool IsTempCleanupEnabled
        {
            // Load sets this from the application settings store rather than from a config key,
            // like the analytics and update flags.
            get { return _systemDefaults.IsTempCleanupEnabled; }
            set
            {
                _systemDefaults.IsTempCleanupEnabled = value;
            }
        }
        /// <summary>
        /// The number of days or months to accumulate before old jobs will be purged.
        /// </summary>
        /// <value>
        /// Value of type int.
        /// </value>
        [QUARORIODisplay("Time Limit", "Default Cleanup Settings", "How long before old jobs will be purged.", Priority = 1,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "GeneralSettings_CleanupTimeLimit_DisplayValue",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "CleanupTimeout",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Time Settings", Priority = 2)]
        public int CleanupTimeValue
        {
            get { return _systemDefaults.CleanupTimeValue; }
            set
            {
                if (value < 0)
                {
                    MessageBox.Show(Resources.ErrMsg_ValueLessThanZero);
                    return;
                }

                // The upper bound depends on the current unit through GetMaxTimeValue. With Days
                // the limit is 24, so 30 is rejected and the old value kept; a unit outside the
                // switch gives a limit of 0, so every positive value is rejected.
                if (value > GetMaxTimeValue())
                {
                    // The message receives the current limit and the current unit as its format
                    // arguments.
                    MessageBox.Show(String.Format(Resources.ErrMsg_OutOfMaxHistoryJobTime, GetMaxTimeValue(), CleanupTimeUnit));
                    return;
                }

                _systemDefaults.CleanupTimeValue = value;
            }
        }

        /// <summary>
        /// The time unit 
        /// </summary>
        /// <value>
        /// Value of <see cref="DayTimeUnit"/>.
        /// </value>
        [QUARORIODisplay("Time Unit", "Default Cleanup Settings", "How long before old jobs will be purged.", Priority = 0,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "GeneralSettings_CleanupTimeUnit_DisplayValue",
            CategoryNameSearchValue = "DefaultCleanupSettings",
            DisplayDescriptionSearchValue = "CleanupTimeout",
            ContainsDefaultValue = true),
        QUARORIOEnumGroup("Default Cleanup Time Settings", Priority = 2)]
        public DayTimeUnit CleanupTimeUnit
        {
            get { return _systemDefaults.CleanupTimeUnit; }
            set
            {
                // The new unit is stored first so that GetMaxTimeValue uses it. An existing value
                // above the new limit is then clamped instead of rejected, e.g. 300 with a change
                // from Month to Days becomes 24.
                _systemDefaults.CleanupTimeUnit = value;

                if (_systemDefaults.CleanupTimeValue > GetMaxTimeValue())
                {
                    _systemDefaults.CleanupTimeValue = GetMaxTimeValue();
                }
            }
        }

        /// <summary>
        /// Holds the logger path translated by Load. It is copied to the defaults only when the
        /// translation reports success.
        /// </summary>
        private string _loggerFilePath = string.Empty;
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the system settings.
        /// </summary>
        public void Init()
        {
            // Must run before SetRefresh can do anything, since the timer is created only after a
            // successful load.
            try
            {
                Load();
            }
            catch (Exception ex)
            {
                // The exception is logged before the file copy below. If that copy also throws,
                // its exception replaces this one, but the original failure is already in the log.
                Logging.LogException(ex);

                //just make a copy of the config file that failed to load 
                System.IO.File.Copy(ConfigFile, (ConfigBackupFile + ".corrupt"), true);

                //we need to crash to not overwrite the config file
                throw;
            }

            //just make a dummy copy of the current config file. It seems that loading the file generates 
            //this file if not present but not sure if this mechanism is reliable
            System.IO.File.Copy(ConfigFile, ConfigBackupFile, true);

            // The interval is 100 ms and the timer is not started here; only SetRefresh starts it.
            // The handler stops the timer on each tick, so each restart raises at most one event.
            _timer = new Timer(100);
            _timer.Elapsed += this._timer_Elapsed;
        }


        #region Settings Changed Event

        /// <summary>
        /// Event that artificially throttles properties changed event handler calls
        /// </summary>
        public event EventHandler<EventArgs> SettingsChanged;

        #endregion

        /// <summary>
        /// Each setting is read only when its key exists in the app config, so absent keys leave
        /// current values untouched. Strings are cast and parsed directly, so a malformed Boolean,
        /// enum name or integer throws; Init logs that and fails startup. Enum settings read
        /// through the converter are skipped when it returns null.
        /// </summary>
        private void Load()
        {
            object ob = null;

            //admin mode
            if (_systemDefaults.GetAppConfigObject("Adminmode", out ob))
            {
                // A password-protected install never gets admin mode. Otherwise the Adminmode
                // value decides: "True" gives admin mode and "False" does not. Boolean.Parse
                // throws on any other text, such as "1".
                _cpSystem.AdminMode = Boolean.Parse((string) ob) && !_isPasswordProtected;
            }
            else
            {
                // Without the key, admin mode is on unless password protection is set.
                _cpSystem.AdminMode = !_isPasswordProtected;
            }

            //unit
            if (_systemDefaults.GetAppConfigObject("Unit", out ob))
            {
                // Enum.Parse is case-sensitive in this overload, so a name that does not match a
                // LengthUnit member exactly throws.
                _systemDefaults.DefaultUnit = (LengthUnit) Enum.Parse(typeof (LengthUnit), ((string) ob));
            }

            //resolution unit
            if (_systemDefaults.GetAppConfigObject("ResolutionUnit", out ob))
            {
                _systemDefaults.DefaultResolutionUnit = (ResolutionUnit) Enum.Parse(typeof (ResolutionUnit), ((string) ob));
            }

            //screen unit
            if (_systemDefaults.GetAppConfigObject("ScreenUnit", out ob))
            {
                _systemDefaults.DefaultScreenUnit =  (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), ((string)ob));
            }
            // Every file setting below is turned into an absolute path by this translator.
            IPathTranslate pathTranslate = _cpSystem.PathTranslator;

            //Default settings
            //post process
            PathType pathType = PathType.AppResourcePath;
            // One PathType variable is passed by ref to every translation below, so whatever one
            // call leaves in it is passed into the next.
            bool isValid = false;
            if (_systemDefaults.GetAppConfigObject("PostProcess", out ob))
            {
                    // The translated path goes straight into the property's backing field by ref;
                    // the returned flag is stored in isValid but does not decide the assignment.
                    isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _postProcessDefault, ref pathType);
            }
            //settings
            if (_systemDefaults.GetAppConfigObject("DefaultJobTemplates", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _defaultJobTemplate, ref pathType);
            }
            //cali job
            if (_systemDefaults.GetAppConfigObject("CalibrationJobTemplates", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _caliJobTemplate, ref pathType);
            }
            //cali job chart nesting
            if (_systemDefaults.GetAppConfigObject("CalibrationJobChartNestingTemplates", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _caliJobChartNestingTemplate, ref pathType);
            }


            //WorkflowDefaults
            if (_systemDefaults.GetAppConfigObject("WorkflowDefaults", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _workflowDefaults, ref pathType);
            }


            //Spot Colors
            if (_systemDefaults.GetAppConfigObject("SpotColors", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _spotColorsDefault, ref pathType);
            }

            //Color Management
            if (_systemDefaults.GetAppConfigObject("ColorManagement", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _colorManagementDefault, ref pathType);
            }


            //Refresh tracking

            //revulytics
            _systemDefaults.IsAnalyticsEnabled = Settings.Default.IsAnalyticsEnabled;

            //auto update
            _systemDefaults.IsUpdateEnabled = Settings.Default.IsUpdateEnabled;

            //job cleanup
            if (_systemDefaults.GetAppConfigObject("JobCleanupMode", out ob))
            {
                // The converter returns null for a name it cannot map, and the current cleanup
                // mode is then kept.
                object oValue = QUARORIOEnumConverter.GetEnumValue(typeof(JobCleanupMode), (string)ob);
                if (oValue != null)
                    this._systemDefaults.JobCleanupMode = (JobCleanupMode)oValue;
            }
            if (_systemDefaults.GetAppConfigObject("CleanupCountValue", out ob))
            {
                // XmlConvert parses culture-invariant integers and throws on anything else. The
                // value goes straight to the defaults, so the range checks in the
                // CleanupCountValue setter do not apply to loaded values.
                _systemDefaults.CleanupCountValue = XmlConvert.ToInt32((string)ob);
            }
            if (_systemDefaults.GetAppConfigObject("CleanupTimeValue", out ob))
            {
                // This also bypasses the unit-based limit. The unit is read after the value, so no
                // clamping happens at load time either.
                _systemDefaults.CleanupTimeValue = XmlConvert.ToInt32((string)ob);
            }
            if (_systemDefaults.GetAppConfigObject("CleanupTimeUnit", out ob))
            {
                // An unmappable unit name leaves the current unit in place.
                object oValue = QUARORIOEnumConverter.GetEnumValue(typeof(DayTimeUnit), (string)ob);
                if (oValue != null)
                    this._systemDefaults.CleanupTimeUnit = (DayTimeUnit)oValue;
            }
            if (_systemDefaults.GetAppConfigObject("TempCleanupValue", out ob))
            {
                // Written directly, so a negative value from the config is not rejected here as it
                // would be in the setter.
                _systemDefaults.TempCleanupValue = XmlConvert.ToInt32((string)ob);
            }
            // Taken from the application settings store, not from a config key.
            _systemDefaults.IsTempCleanupEnabled = Settings.Default.IsTempCleanupEnabled;

            #region HistoryCenter

            //logger settings
            if (_systemDefaults.GetAppConfigObject("DeleteEntriesMethod", out ob))
            {
                // The logger entry method picks which job report groups CheckPropertyPage shows;
                // an unmappable name keeps the current method.
                object oValue = QUARORIOEnumConverter.GetEnumValue(typeof(EntriesMethod), (string)ob);
                if (oValue != null)
                    this._systemDefaults.LoggerEntriesMethod = (EntriesMethod)oValue;
            }

            if (_systemDefaults.GetAppConfigObject("MaxNumberOfEntries", out ob))
            {
                // Parsed the same way as the cleanup integers; an invalid number throws and fails
                // Init.
                _systemDefaults.LoggerMaxNumberOfEntries = XmlConvert.ToInt32((string)ob);
            }

            if (_systemDefaults.GetAppConfigObject("LoggerTime", out ob))
            {
                _systemDefaults.LoggerTime = XmlConvert.ToInt32((string)ob);
            }

            if (_systemDefaults.GetAppConfigObject("LoggerTimeUnits", out ob))
            {
                // Minutes or Hours here add an extra job report group in CheckPropertyPage when
                // the entry method is not EntryCount.
                object oValue = QUARORIOEnumConverter.GetEnumValue(typeof(TimeUnits), (string)ob);
                if (oValue != null)
                    this._systemDefaults.LoggerTimeUnits = (TimeUnits)oValue;
            }

            if (_systemDefaults.GetAppConfigObject("LoggerFilePath", out ob) == true)
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _loggerFilePath, ref pathType);
                // Unlike the template paths, the logger path reaches the defaults only when
                // translation reports success; otherwise the defaults keep their previous path.
                if (isValid)
                {
                    _systemDefaults.LoggerFilePath = _loggerFilePath;
                }
            }

            if (_systemDefaults.GetAppConfigObject("LoggerEnableBackup", out ob) == true)
            {
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", unlike the
                // Boolean.Parse used for Adminmode.
                _systemDefaults.LoggerEnableBackup = XmlConvert.ToBoolean((string)ob);
            }


            #endregion

            #region Default Settings

            if (_systemDefaults.GetAppConfigObject("DefaultGamutFile", out ob))
            {
                isValid = pathTranslate.TranslateToAbsolutePath((string)ob, ref _defaultGamutFile, ref pathType);
                // Same rule as the logger path: the gamut file is copied to the defaults only when
                // the translator reports a valid path.
                if (isValid)
                {
                    _systemDefaults.DefaultGamutFile = _defaultGamutFile;
                }
            }
            #endregion
        }


        #region Events

        /// <summary>
        /// System.Timers raises this on a thread-pool thread, so the thread language is set before
        /// listeners run. Stopping first means each SetRefresh leads to one SettingsChanged, which
        /// is handed to EventsHelper.FireAsync.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_timer != null)
            {
                _timer.Stop();
                LanguageUtil.SetThreadLanguage();
                EventsHelper.FireAsync(SettingsChanged, this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Builds the page list in a fixed order. Each page pairs a one-element target array with a
        /// category array that chooses which attributed properties appear. The license flag adds
        /// the image placement and job report pages; admin mode adds the update center page and
        /// leaves out the exclusion argument. The current cleanup and logger modes choose which
        /// sub-groups appear.
        /// </summary>
        private void CheckPropertyPage()
        {
            // The license is checked once per rebuild, and both optional pages below use this
            // single result.
            bool bls_mpi_I = _cpSystem.ProductInfo.IsLicenseAvailable(Licenses.Is_mpi_I);

            // This 17-slot array is replaced at the end by one sized to the built list, so its
            // length does not limit the page count.
            _pages = new QUARORIOPropertyPage[17];

            object[] General = new object[1];
            object[] ClientReport = new object[1];
            object[] ProofingReport = new object[1];
            object[] ColorProofUpdateCenter = new object[1];
            object[] ProductivitySettings = new object[1];
            object[] SwitchSettingsSettings = new object[1];
            object[] SystemAlertEmailSettings = new object[1];
            object[] RipSettings = new object[1];
            object[] AdvancedRipSettings = new object[1];
            object[] SystemUnitSettings = new object[1];
            object[] PostProcessingSettings = new object[1];
            object[] DefaultViewSettings = new object[1];
            object[] RemoteCaliWizardSettings = new object[1];
            object[] ICCDefaults = new object[1];
            object[] ImagePlacement = new object[1];
            object[] FileWatcherSettings = new object[1];
            object[] LoggerSettings = new object[1];
            object[] EnvironmentBackupScheduler = new object[1];
            object[] ColorProofWarnings = new object[1];
            object[] ColorProofMeasurementOutputDataFolder = new object[1];

            // The general page targets this object itself, so its own attributed properties appear
            // there. Several other pages share the single defaults object and differ only by
            // category.
            General[0] = this;
            ClientReport[0] = _systemDefaults;
            ProofingReport[0] = _systemDefaults;
            ColorProofUpdateCenter[0] = _systemDefaults;
            ProductivitySettings[0] = _systemDefaults;
            SwitchSettingsSettings[0] = _exportImportEngine;
            SystemAlertEmailSettings[0] = _systemAlertEmail;
            RipSettings[0] = _ripProperties;
            // RipProperties must already be set, or this dereference throws.
            AdvancedRipSettings[0] = _ripProperties.AdvancedRipProperties;
            SystemUnitSettings[0] = _systemDefaults;
            PostProcessingSettings[0] = _systemDefaults;
            DefaultViewSettings[0] = _defaultViewSettings;
            ICCDefaults[0] = _iccDefaults;
            ImagePlacement[0] = _imagePlacement;
            FileWatcherSettings[0] = _iJobFileWatcherSettings;
            LoggerSettings[0] = _systemDefaults;
            // The backup scheduler page targets an object taken from the system, not from these
            // settings.
            EnvironmentBackupScheduler[0] = _cpSystem.EnvironmentBackupSchedulerIntervals;
            RemoteCaliWizardSettings[0] = _defaultRemoteCaliWizardSettings;
            ColorProofWarnings[0] = _systemDefaults;
            ColorProofMeasurementOutputDataFolder[0] = _systemDefaults;

            // Each category list is converted to string[]. The strings must match the group names
            // in the properties' attributes, e.g. "Default Cleanup Count Settings" matches the
            // group on CleanupCountValue.
            var proofingReportCategories = new ArrayList();
            proofingReportCategories.Add(@"ProofReport");
            var proofingReport = (string[])proofingReportCategories.ToArray(typeof(string));

            var historyCenterCategories = new ArrayList();
            historyCenterCategories.Add(@"HistoryCenter");
            var historyCenter = (string[])historyCenterCategories.ToArray(typeof(string));

            var basicCategories = new ArrayList();
            basicCategories.Add(@"Basic");
            var ArrayCategories = (string[])basicCategories.ToArray(typeof(string));

            var colorProofUpdateCenter = new ArrayList();
            colorProofUpdateCenter.Add(@"ColorProofUpdateCenter");
            // The automatic-updates sub-group is listed only while automatic searching is enabled,
            // so its options are hidden when that is off.
            if (_systemDefaults.ColorProofUpdateCenterAutomaticallySearchUpdates)
                colorProofUpdateCenter.Add(@"ColorProofUpdateCenter_AutomaticUpdates");
            var cpUpdateCenter = (string[])colorProofUpdateCenter.ToArray(typeof(string));

            var productivitySettings = new ArrayList();
            productivitySettings.Add(@"Productivity");
            var productivity = (string[])productivitySettings.ToArray(typeof(string));

            var switchSettingsSettings = new ArrayList();
            switchSettingsSettings.Add(@"Manual Import Folder");
            var switchSettings = (string[])switchSettingsSettings.ToArray(typeof(string));

            var systemAlertEmailSettings = new ArrayList();
            systemAlertEmailSettings.Add(@"System Alert Email");
            systemAlertEmailSettings.Add(@"System Alert Email Hidden");
            var systemAlertEmail = (string[])systemAlertEmailSettings.ToArray(typeof(string));

            var ripSettings = new ArrayList();
            ripSettings.Add(@"Rip Settings");
            var rip = (string[])ripSettings.ToArray(typeof(string));

            var AdvancedRipSettingseSettings = new ArrayList();
            AdvancedRipSettingseSettings.Add(@"Scaling");
            var AdvRip = (string[])AdvancedRipSettingseSettings.ToArray(typeof(string));

            var unitSettings = new ArrayList();
            unitSettings.Add(@"Units");
            var unit = (string[])unitSettings.ToArray(typeof(string));

            var statisticsSettings = new ArrayList();
            statisticsSettings.Add(@"Statistics");
            var statistics = (string[])statisticsSettings.ToArray(typeof(string));

            var cleanupCategories = new ArrayList();
            cleanupCategories.Add(@"Default Cleanup Settings");
            // Follows the group attributes above. JobCount adds the group holding
            // CleanupCountValue; any other mode adds the group holding CleanupTimeValue and
            // CleanupTimeUnit. The base group holds the mode and the log cleanup settings.
            if (JobCleanupMode == JobCleanupMode.JobCount)
                cleanupCategories.Add(@"Default Cleanup Count Settings");
            else
                cleanupCategories.Add(@"Default Cleanup Time Settings");
            var cleanup = (string[])cleanupCategories.ToArray(typeof(string));

            var defaultViewSettings = new ArrayList();
            defaultViewSettings.Add(@"Default View Settings");
            var defaultView = (string[])defaultViewSettings.ToArray(typeof(string));

            var remoteCaliWizardSettings = new ArrayList();
            remoteCaliWizardSettings.Add(@"Remote Caliwizard Settings");
            var remoteCaliWizard = (string[])remoteCaliWizardSettings.ToArray(typeof(string));

            var iccDefaults = new ArrayList();
            iccDefaults.Add(@"ICC Defaults");
            var iccDef = (string[])iccDefaults.ToArray(typeof(string));

            // Left null without the license. The page that uses it is added only under the same
            // flag, so a null array is never passed.
            string[] imagePlacement = null;
            if (bls_mpi_I)
            {
                var automaticImagePlacement = new ArrayList();
                automaticImagePlacement.Add(@"Automatic Image Placement");
                imagePlacement = (string[])automaticImagePlacement.ToArray(typeof(string));
            }

            var fileSystemWatcherSettings = new ArrayList();
            fileSystemWatcherSettings.Add(@"File System Watcher");
            var fileSystemWatcher = (string[])fileSystemWatcherSettings.ToArray(typeof(string));

            string[] loggerCategories = null;
            if (bls_mpi_I)
            {
                var loggerCategoriesList = new ArrayList();
                loggerCategoriesList.Add(@"Job Report Settings");
                // EntryCount shows the count group; any other method shows the time group, plus
                // one more group when the unit is Minutes or Hours. With Days, for example, only
                // the base group and the time group appear.
                if (this._systemDefaults.LoggerEntriesMethod == EntriesMethod.EntryCount)
                    loggerCategoriesList.Add(@"Job Report Count Settings");
                else
                {
                    loggerCategoriesList.Add(@"Job Report Time Settings");
                    if (this._systemDefaults.LoggerTimeUnits == TimeUnits.Minutes || this._systemDefaults.LoggerTimeUnits == TimeUnits.Hours)
                        loggerCategoriesList.Add(@"Job Report Time Settings Count");
                }

                loggerCategories = (string[])loggerCategoriesList.ToArray(typeof(string));
            }

            var colorProofWarningsSettings = new ArrayList();
            colorProofWarningsSettings.Add(@"ColorProofWarningsSettings_DisplayWarnings");
            var colorProofWarnings = (string[])colorProofWarningsSettings.ToArray(typeof(string));


            var environmentBackupSchedulerSettings = new ArrayList();
            environmentBackupSchedulerSettings.Add(@"Environment Backup Scheduler");
            var environmentBackupScheduler = (string[])environmentBackupSchedulerSettings.ToArray(typeof(string));


            var measurementOutputDataSettings = new ArrayList();
            measurementOutputDataSettings.Add(@"MeasurementOutputDataFolder");
            var measurementOutputData = (string[])measurementOutputDataSettings.ToArray(typeof(string));

            var list = new List<QUARORIOPropertyPage>();

            // Admin pages get no exclusion argument and include the update center page, which the
            // non-admin list does not add.
            if (_cpSystem.AdminMode)
            {
                list.Add(new QUARORIOPropertyPage(General, null, null, false, ArrayCategories));
                list.Add(new QUARORIOPropertyPage(ClientReport, null, null, false, proofingReport));
                list.Add(new QUARORIOPropertyPage(ProofingReport, null, null, false, historyCenter));
                list.Add(new QUARORIOPropertyPage(ColorProofUpdateCenter, null, null, false, cpUpdateCenter));
                list.Add(new QUARORIOPropertyPage(ProductivitySettings, null, null, false, productivity));
                list.Add(new QUARORIOPropertyPage(SwitchSettingsSettings, null, null, false, switchSettings));
                list.Add(new QUARORIOPropertyPage(SystemAlertEmailSettings, null, null, false, systemAlertEmail));
                list.Add(new QUARORIOPropertyPage(RipSettings, null, null, false, rip));
                list.Add(new QUARORIOPropertyPage(AdvancedRipSettings, null, null, false, rip));
                list.Add(new QUARORIOPropertyPage(SystemUnitSettings, null, null, false, unit));
                // The same defaults object feeds both the units page and the statistics page,
                // separated only by category.
                list.Add(new QUARORIOPropertyPage(SystemUnitSettings, null, null, false, statistics));
                // The post-processing page shows the Scaling category of the defaults object.
                list.Add(new QUARORIOPropertyPage(PostProcessingSettings, null, null, false, AdvRip));
                list.Add(new QUARORIOPropertyPage(DefaultViewSettings, null, null, false, defaultView));
                list.Add(new QUARORIOPropertyPage(RemoteCaliWizardSettings, null, null, false, remoteCaliWizard));
                list.Add(new QUARORIOPropertyPage(ICCDefaults, null, null, false, iccDef));
                if (bls_mpi_I)
                    list.Add(new QUARORIOPropertyPage(ImagePlacement, null, null, false, imagePlacement));
                list.Add(new QUARORIOPropertyPage(FileWatcherSettings, null, null, false, fileSystemWatcher));
                // A second page targets this object again, this time with the cleanup groups
                // instead of Basic.
                list.Add(new QUARORIOPropertyPage(General, null, null, false, cleanup));
                if (bls_mpi_I)
                    list.Add(new QUARORIOPropertyPage(LoggerSettings, null, null, false, loggerCategories));
                list.Add(new QUARORIOPropertyPage(EnvironmentBackupScheduler, null, null, false, environmentBackupScheduler));
                list.Add(new QUARORIOPropertyPage(ColorProofWarnings, null, null, false, colorProofWarnings));
                list.Add(new QUARORIOPropertyPage(ColorProofMeasurementOutputDataFolder, null, null, false, measurementOutputData));
            }
            else
            {
                // A single empty string is the exclusion list. It is passed to every non-admin
                // page except the warnings page.
                var adminPropertiesExclude = new String[] { string.Empty };
                list.Add(new QUARORIOPropertyPage(General, null, null, false, adminPropertiesExclude, ArrayCategories));
                list.Add(new QUARORIOPropertyPage(ClientReport, null, null, false, adminPropertiesExclude, proofingReport));
                list.Add(new QUARORIOPropertyPage(ProofingReport, null, null, false, adminPropertiesExclude, historyCenter));
                list.Add(new QUARORIOPropertyPage(ProductivitySettings, null, null, false, adminPropertiesExclude, productivity));
                list.Add(new QUARORIOPropertyPage(SwitchSettingsSettings, null, null, false, adminPropertiesExclude, switchSettings));
                list.Add(new QUARORIOPropertyPage(SystemAlertEmailSettings, null, null, false, adminPropertiesExclude, systemAlertEmail));
                list.Add(new QUARORIOPropertyPage(RipSettings, null, null, false, adminPropertiesExclude, rip));
                list.Add(new QUARORIOPropertyPage(AdvancedRipSettings, null, null, false, adminPropertiesExclude, rip));
                list.Add(new QUARORIOPropertyPage(SystemUnitSettings, null, null, false, adminPropertiesExclude, unit));
                list.Add(new QUARORIOPropertyPage(SystemUnitSettings, null, null, false, adminPropertiesExclude, statistics));
                list.Add(new QUARORIOPropertyPage(PostProcessingSettings, null, null, false, adminPropertiesExclude, AdvRip));
                list.Add(new QUARORIOPropertyPage(DefaultViewSettings, null, null, false, adminPropertiesExclude, defaultView));
                list.Add(new QUARORIOPropertyPage(RemoteCaliWizardSettings, null, null, false, adminPropertiesExclude, remoteCaliWizard));
                list.Add(new QUARORIOPropertyPage(ICCDefaults, null, null, false, adminPropertiesExclude, iccDef));
                if (bls_mpi_I)
                    list.Add(new QUARORIOPropertyPage(ImagePlacement, null, null, false, adminPropertiesExclude, imagePlacement));
                list.Add(new QUARORIOPropertyPage(FileWatcherSettings, null, null, false, adminPropertiesExclude, fileSystemWatcher));
                list.Add(new QUARORIOPropertyPage(General, null, null, false, adminPropertiesExclude, cleanup));
                if (bls_mpi_I)
                    list.Add(new QUARORIOPropertyPage(LoggerSettings, null, null, false, adminPropertiesExclude, loggerCategories));
                list.Add(new QUARORIOPropertyPage(EnvironmentBackupScheduler, null, null, false, adminPropertiesExclude, environmentBackupScheduler));
                list.Add(new QUARORIOPropertyPage(ColorProofWarnings, null, null, false, colorProofWarnings));
                list.Add(new QUARORIOPropertyPage(ColorProofMeasurementOutputDataFolder, null, null, false, adminPropertiesExclude, measurementOutputData));
            }

            // Copies the list into an array of exactly its size, which Pages returns directly.
            _pages = new QUARORIOPropertyPage[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                _pages[i] = list[i];
            }
        }

        /// <summary>
        /// Limit for CleanupTimeValue by unit: 60 for Minutes and for Hours, 24 for Days, 365 for
        /// Month. Any other unit yields 0, so every positive value is over the limit.
        /// </summary>
        private int GetMaxTimeValue()
        {
            switch (_systemDefaults.CleanupTimeUnit)
            {
                case DayTimeUnit.Minutes:
                    return 60;
                case DayTimeUnit.Hours:
                    return 60;
                case DayTimeUnit.Days:
                    return 24;
                case DayTimeUnit.Month:
                    return 365;
                default:
                    return 0;
            }
        }
        #endregion

        #region Internal Methods

        internal void SetRefresh()
        {
            // Each call restarts the 100 ms countdown, so calls spaced closer than that produce
            // one SettingsChanged, 100 ms after the last call. Before Init the timer is null and
            // nothing happens.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Start();
            }
        }

        #endregion
    }
}
