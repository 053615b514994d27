namespace QUARORIO.Db.Properties
{
    /// <summary>
    /// The application settings of the database layer, with their default values. A value set in
    /// the program's configuration file takes precedence over the default.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The scaling method (a ScaleOption name) used when the system defaults name none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("stRepeatPixel")]
        public string ScaleType
        {
            get
            {
                return ((string)(this["ScaleType"]));
            }
        }

        /// <summary>
        /// The hotfolder post action also cleans up files that are left ready to combine.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WorkflowUseHotfolderPostactionForCanCombineState
        {
            get
            {
                return ((bool)(this["WorkflowUseHotfolderPostactionForCanCombineState"]));
            }
        }
    }
}
