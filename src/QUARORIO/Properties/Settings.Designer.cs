
namespace QUARORIO.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator"
        , "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("sptScreen")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string DefaultSpotColorScreenState
        {
            get
            {
                return ((string)(this["DefaultSpotColorScreenState"]));
            }
            set
            {
                this["DefaultSpotColorScreenState"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public double DefaultSpotColorScreenAngle
        {
            get
            {
                return ((double)(this["DefaultSpotColorScreenAngle"]));
            }
            set
            {
                this["DefaultSpotColorScreenAngle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public double DefaultSpotColorScreenFreq
        {
            get
            {
                return ((double)(this["DefaultSpotColorScreenFreq"]));
            }
            set
            {
                this["DefaultSpotColorScreenFreq"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("lpcm")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string DefaultSpotColorScreenSizeUnit
        {
            get
            {
                return ((string)(this["DefaultSpotColorScreenSizeUnit"]));
            }
            set
            {
                this["DefaultSpotColorScreenSizeUnit"] = value;
            }
        }
    }
}
