namespace QUARORIO.Evaluation.Properties
{
    /// <summary>
    /// User-adjustable settings of the evaluation (application settings with built-in defaults).
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// How strictly the filters of standard and measurement must match.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MSet_Complete")]
        public global::ProofControl.EvaluationBase.Enums.FilterEvaluatuationMode FilterEvaluatuationMode
        {
            get { return (global::ProofControl.EvaluationBase.Enums.FilterEvaluatuationMode)this["FilterEvaluatuationMode"]; }
        }
    }
}
