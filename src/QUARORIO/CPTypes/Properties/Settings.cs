/*
 * A generated settings class: each property reads one application-scoped value, looked up by the
 * property's own name, with the default given in its DefaultSettingValue attribute. All reads go
 * through one shared synchronized instance reached through Default.
 */
namespace QUARORIO.CPTypes.Properties
{
    /// <summary>
    /// The application settings of the CPTypes component, with their default values. A value set
    /// in the program's configuration file takes precedence over the default.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Created once, when the class is first used; Synchronized wraps it so that access from
        /// several threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Every call returns the same instance.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Switches pre-linearization off for every printer model.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisablePrelin
        {
            // Application-scoped settings have no setter here, so the value cannot be changed
            // through this class at run time.
            get
            {
                return ((bool)(this["DisablePrelin"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableSoftProof
        {
            // Defaults to False; the property only returns the stored value and does nothing
            // further.
            get
            {
                return ((bool)(this["EnableSoftProof"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExpandAllEntriesInJobList
        {
            // Defaults to False; the job list and the history list each have their own flag.
            get
            {
                return ((bool)(this["ExpandAllEntriesInJobList"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExpandAllEntriesInHistoryList
        {
            get
            {
                return ((bool)(this["ExpandAllEntriesInHistoryList"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CloseAutoCaliWizardOnSuccess
        {
            get
            {
                return ((bool)(this["CloseAutoCaliWizardOnSuccess"]));
            }
        }

        /// <summary>
        /// The preview quality level (Minimum, Low, Medium, High, Maximum).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Medium")]
        public string ImagePreviewQuality
        {
            get
            {
                // The text is returned as configured; nothing here checks that it names one of the
                // five levels.
                return ((string)(this["ImagePreviewQuality"]));
            }
        }

        /// <summary>
        /// The five level values default to 150, 250, 350, 500 and 700 from Minimum to Maximum;
        /// nothing here enforces that order when they are configured.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int MinimumImagePreviewQuality
        {
            get
            {
                return ((int)(this["MinimumImagePreviewQuality"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int LowImagePreviewQuality
        {
            get
            {
                return ((int)(this["LowImagePreviewQuality"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350")]
        public int MediumImagePreviewQuality
        {
            get
            {
                return ((int)(this["MediumImagePreviewQuality"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int HighImagePreviewQuality
        {
            get
            {
                return ((int)(this["HighImagePreviewQuality"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        public int MaximumImagePreviewQuality
        {
            get
            {
                return ((int)(this["MaximumImagePreviewQuality"]));
            }
        }

        /// <summary>
        /// The colour engine for ICC conversions (an ICCEngine name).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GMGICC")]
        public string ICCEngine
        {
            get
            {
                // Returned as configured, with no check that it is a known engine name.
                return ((string)(this["ICCEngine"]));
            }
        }
    }
}
