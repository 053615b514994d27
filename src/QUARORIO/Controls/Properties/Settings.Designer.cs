namespace QUARORIO.Controls.Properties {
    
    
    /// <summary>
    /// User settings of the controls: whether the property editor shows the default values of the
    /// properties and of the property groups.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.11.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseDefaultPropertyEditorValues {
            get {
                return ((bool)(this["UseDefaultPropertyEditorValues"]));
            }
            set {
                this["UseDefaultPropertyEditorValues"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseDefaultPropertyEditorGroupValues {
            get {
                return ((bool)(this["UseDefaultPropertyEditorGroupValues"]));
            }
            set {
                this["UseDefaultPropertyEditorGroupValues"] = value;
            }
        }
    }
}
