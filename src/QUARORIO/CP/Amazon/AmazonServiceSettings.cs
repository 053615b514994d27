/*
 * Persists and exposes the cloud-connection settings: the Enabled and Licensed flags, the web
 * portal pairing action and several URLs and version strings. Init or InitForTest stores the
 * database accessor and loads the Enabled flag from it, and Init also reloads whenever the update
 * collector reports updates. A change to either flag goes through SettingChanged, which writes
 * both flags back to the database and then raises Changed. The Enabled setter moves that
 * save-and-notify work onto a new thread when it runs on the GUI main thread.
 */
using System;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Amazon
{
    public class AmazonServiceSettings : AmazonServiceDynamicSettingsBase, IAmazonServiceSettings
    {
        /// <summary>
        /// Set only by Init or InitForTest; Load and Save dereference it, so one of those must run
        /// before any load, save or flag change.
        /// </summary>
        QUARORIO.Db.IDbCommon _dbCommon;
        // AmazonServiceSettings data base
        // -----------------------------
        private const string GUI_MAIN_THREAD_STR = "GUI Main Thread";
        public const string AmazonServiceSettingsName = "Settings";
        /// <summary>
        /// Section id under which Load reads and Save writes the two key constants that follow.
        /// </summary>
        public const string AmazonServiceSettingsId = "AmazonServiceSettings";
        public const string AmazonServiceSettingsEnabledKey = "Connect ColorProof";
        public const string AmazonServiceSettingsCpGoLicensedKey = "ColorProof GO Licensed";
        private DateTime _outDateTC = new DateTime(2019, 12, 31, 6, 0, 0);

        const string _userPoolID = "UserPool ID: ";
        const string _applicationID = "Application ID: ";
        const string _identityPoolId = "IdentityPool Id: ";
        const string _pairingCreateUri = "Pairing Create Uri: ";
        const string _remoteClientUri = "RemoteClient Uri: ";
        const string _jobSyncUri = "JobSync Uri: ";
        const string _profileBucketPrefix = "ProfileBucket Prefix: ";
        const string _profileBucket = "ProfileBucket: ";
        const string _region = "Region: ";
        const string _cpGoBucketPrefix = "CpGoBucket Prefix: ";
        const string _cpGoBucket = "CpGoBucket: ";

        // Construction/Destruction
        // ---------------------
        #region Construction / Destruction

        public AmazonServiceSettings()
            : base(new AmazonSerivceSettingsDataBase())
        {
        }

        /// <summary>
        /// Same as Init but without subscribing to update notifications.
        /// </summary>
        public void InitForTest(QUARORIO.Db.IDbCommon dbCommon)
        {
            _dbCommon = dbCommon;

            Load();
        }

        public void Init(ICPUpdatesCollector updateCollector, QUARORIO.Db.IDbCommon dbCommon)
        {
            _dbCommon = dbCommon;

            Load();

            // Every update notification reloads from the database whatever its arguments; a
            // changed Enabled value then triggers Save and Changed through SettingChanged.
            updateCollector.UpdatesInfoDetailsEvent += (QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh) =>
            {
                Load();
            };

            
        }

        #endregion //Construction / Destruction

        /// Changed
        /// -----------
        #region Changed

        public event EventHandler Changed = delegate { };

        /// <summary>
        /// Persists both flags before raising Changed, so a handler that reads the database sees
        /// the new values.
        /// </summary>
        private void SettingChanged()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Settings changed");

            Save();

            Changed(this, EventArgs.Empty);
        }

        #endregion //Changed

        // General
        // ------
        #region General

        public string GetInformationString()
        {
            // Yields the Stage value as text, or an empty string when reading Stage throws; the
            // exception is logged rather than passed on.
            var result = string.Empty;

            try
            {
                result += this.Stage;
            }
            catch (Exception exc)
            {
                result = string.Empty;
                global::BasicTools.Logging.Logging.LogException(exc);
            }

            return result;
        }

        #endregion //General

        // Enabled
        // -------
        #region Enabled

        [QUARORIODisplayAttribute("Connect ColorProof",
            "Settings",
            "Automatically connects your system to our cloud for remote access.",
            Priority = 20,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "AmazonSettings_Enabled",
            CategoryNameSearchValue = "AmazonSettings_Category",
            DisplayDescriptionSearchValue = "AmazonSettings_Enabled_description",
            ReadOnlySource = "IsCpGoLicensed")]
        [QUARORIOEnumGroupAttribute("Settings")]
        public override bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;

                    // On the thread with managed id 1 named as the GUI main thread, save and
                    // notification run on a new thread, so the setter returns without waiting;
                    // elsewhere they run synchronously. The field is updated first, so the getter
                    // shows the new value at once.
                    if (System.Threading.Thread.CurrentThread.ManagedThreadId == 1
                        && System.Threading.Thread.CurrentThread.Name == GUI_MAIN_THREAD_STR)
                    {
                        var t = new System.Threading.Thread(SettingChanged)
                        {
                            Name = "Update Settings"
                        };
                        t.Start();
                    }
                    else
                    {
                        SettingChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the product is not licensed; the display attributes on Enabled and
        /// WebPortalPairing name this method as their ReadOnlySource.
        /// </summary>
        public bool IsCpGoLicensed(object target, System.Reflection.PropertyInfo property)
        {
            return !_licensed;
        }

        #endregion //Enabled

        #region Licensed
        public override bool Licensed
        {
            get { return _licensed; }
            set
            {
                if (_licensed != value)
                {
                    _licensed = value;
                    // Unlike Enabled, saving and notification here always run on the calling
                    // thread.
                    SettingChanged();
                }
            }
        }

        #endregion //Licensed

        #region Open

        [QUARORIOView("QuarorioCustomButtonViewControl", true, 150,
            "Name=WebPortalPairing, IndentFromLeft=10, Text=Open",
            typeof(QUARORIO.Localized.Resources.Properties.Resources), "CpgoOpen_Btn_Text", "CpgoOpen_Btn_Text")]
        [QUARORIODisplay("Open",
            "Settings",
            "Opens your default browser and navigates you to the signin page of ColorProof GO. Please note that you need a QUARORIO Manage account for the user registration and a valid software update contract (SUC) to use ColorProof GO.",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue= "CpgoOpenDisplayName",
            CategoryNameSearchValue= "AmazonSettings_Category",
            DisplayDescriptionSearchValue= "CpgoOpenDescription",
            Priority = 10,
            ReadOnlySource = "IsCpGoLicensed")]
        [QUARORIOEnumGroup("Settings", Priority = 2)]
        public string WebPortalPairing
        {
            get
            {
                // The property carries no value: reading gives an empty string, and assigning
                // anything only raises WebPortalPairingInvoked with null event arguments.
                return string.Empty;
            }
            set
            {
                if (WebPortalPairingInvoked != null)
                {
                    WebPortalPairingInvoked(this, null);
                }
            }
        }
        public event EventHandler<EventArgs> WebPortalPairingInvoked;



        #endregion

        #region Load/Save
        public void Load()
        {
            bool changed = false;

            // Enabled
            String text;
            // Only Enabled is read back; Licensed is written by Save but not loaded. A missing or
            // empty entry leaves the flag unchanged, and text that is not a boolean makes
            // Boolean.Parse throw. Example: stored "True" while the field is false flips it to
            // true and calls SettingChanged.
            if (_dbCommon.ReadDbInfo(AmazonServiceSettingsId, AmazonServiceSettingsEnabledKey, out text)
                && !string.IsNullOrEmpty(text))
            {
                if (_enabled != Boolean.Parse(text))
                {
                    changed = true;
                    _enabled = !_enabled;
                }
            }

            if (changed)
                SettingChanged();
        }

        void Save()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Save Settings");
            // bool.ToString writes "True" or "False", which Boolean.Parse in Load reads back.
            _dbCommon.WriteDbInfo(AmazonServiceSettingsId, AmazonServiceSettingsEnabledKey, _enabled.ToString());
            _dbCommon.WriteDbInfo(AmazonServiceSettingsId, AmazonServiceSettingsCpGoLicensedKey, _licensed.ToString());
        }

        #endregion //Load/Save

        
        #region IAmazonServiceSettings

        WebPortalMode IAmazonServiceSettings.Stage
        {
            get
            {
                return this.Stage;
            }
        }

        bool IAmazonServiceSettings.ProdEnv
        {
            get
            {
                return this.ProdEnv;
            }
        }

        /// <summary>
        /// The patch information lies in the profile bucket beside the stage's config file.
        /// </summary>
        public string PatchInfoURL
        {
            // Plain concatenation, so the bucket URL needs its trailing separator for the file
            // name to land inside it.
            get { return AmazonProfileBucketURL + "PatchInfo.xml"; }
        }

        public string CurrentCPVersion
        {
            get
            {
                // Falls back to this class's assembly when no entry assembly is available.
                var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(AmazonServiceSettings).Assembly;
                return assembly.GetName().Version.ToString();
            }
        }

        #endregion
    }
}
