namespace quarorio.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quarorio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ColorProofStartup_DatabaseVersionNotCompatible {
            get {
                return ResourceManager.GetString("ColorProofStartup_DatabaseVersionNotCompatible", resourceCulture);
            }
        }
        
        internal static string ColorProofStartup_DatabaseBackupFailed {
            get {
                return ResourceManager.GetString("ColorProofStartup_DatabaseBackupFailed", resourceCulture);
            }
        }
        
        internal static string DBCONNECTSERVICENAME {
            get {
                return ResourceManager.GetString("DBCONNECTSERVICENAME", resourceCulture);
            }
        }
        
        internal static string INFOLIBSERVICENAME {
            get {
                return ResourceManager.GetString("INFOLIBSERVICENAME", resourceCulture);
            }
        }
        
        internal static string App_System_Monitor {
            get {
                return ResourceManager.GetString("App_System_Monitor", resourceCulture);
            }
        }
        
        internal static string ApplicationNameForDialogs {
            get {
                return ResourceManager.GetString("ApplicationNameForDialogs", resourceCulture);
            }
        }
        
        internal static string BALLLOONTEXT {
            get {
                return ResourceManager.GetString("BALLLOONTEXT", resourceCulture);
            }
        }
        
        internal static string CloseCP {
            get {
                return ResourceManager.GetString("CloseCP", resourceCulture);
            }
        }
        
        internal static string ERRORMESSAGEBOXCAPTION {
            get {
                return ResourceManager.GetString("ERRORMESSAGEBOXCAPTION", resourceCulture);
            }
        }
        
        internal static string ERRORSTARTINGAPPLICATION {
            get {
                return ResourceManager.GetString("ERRORSTARTINGAPPLICATION", resourceCulture);
            }
        }
        
        internal static string LOADINGHINT {
            get {
                return ResourceManager.GetString("LOADINGHINT", resourceCulture);
            }
        }
        
        internal static string LOADINGHINT2 {
            get {
                return ResourceManager.GetString("LOADINGHINT2", resourceCulture);
            }
        }
        
        internal static string LicNotFound {
            get {
                return ResourceManager.GetString("LicNotFound", resourceCulture);
            }
        }
        
        internal static string PropForm_SystemMonitor_ServiceState_Running {
            get {
                return ResourceManager.GetString("PropForm_SystemMonitor_ServiceState_Running", resourceCulture);
            }
        }
        
        internal static string PropForm_SystemMonitor_ServiceState_Stopped {
            get {
                return ResourceManager.GetString("PropForm_SystemMonitor_ServiceState_Stopped", resourceCulture);
            }
        }
        
        internal static string PropForm_SystemMonitor_ServiceState_Unknown {
            get {
                return ResourceManager.GetString("PropForm_SystemMonitor_ServiceState_Unknown", resourceCulture);
            }
        }
        
        internal static string STARTING {
            get {
                return ResourceManager.GetString("STARTING", resourceCulture);
            }
        }
        
        internal static string About_ErrorSavingReport {
            get {
                return ResourceManager.GetString("About_ErrorSavingReport", resourceCulture);
            }
        }
        
        internal static string About_ExportDlg_Caption {
            get {
                return ResourceManager.GetString("About_ExportDlg_Caption", resourceCulture);
            }
        }
        
        internal static string About_ExportDlg_Filter {
            get {
                return ResourceManager.GetString("About_ExportDlg_Filter", resourceCulture);
            }
        }
        
        internal static string About_ProductInfoUnavailable {
            get {
                return ResourceManager.GetString("About_ProductInfoUnavailable", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon Icon1 {
            get {
                object obj = ResourceManager.GetObject("Icon1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon2 {
            get {
                object obj = ResourceManager.GetObject("Icon2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon3 {
            get {
                object obj = ResourceManager.GetObject("Icon3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon4 {
            get {
                object obj = ResourceManager.GetObject("Icon4", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon5 {
            get {
                object obj = ResourceManager.GetObject("Icon5", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon6 {
            get {
                object obj = ResourceManager.GetObject("Icon6", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon7 {
            get {
                object obj = ResourceManager.GetObject("Icon7", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ColorProofIcon {
            get {
                object obj = ResourceManager.GetObject("ColorProofIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon DOT {
            get {
                object obj = ResourceManager.GetObject("DOT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon DotProofIcon {
            get {
                object obj = ResourceManager.GetObject("DotProofIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon FlexoProofIcon {
            get {
                object obj = ResourceManager.GetObject("FlexoProofIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string ERRORSTARTINGAPPLICATION_CHECKPATH {
            get {
                return ResourceManager.GetString("ERRORSTARTINGAPPLICATION_CHECKPATH", resourceCulture);
            }
        }
        
        internal static string Start_App {
            get {
                return ResourceManager.GetString("Start_App", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap quarorio_icon_FlexoProof_32px {
            get {
                object obj = ResourceManager.GetObject("quarorio_icon_FlexoProof_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap quarorio_icon_DotProof_32px {
            get {
                object obj = ResourceManager.GetObject("quarorio_icon_DotProof_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap quarorio_icon_ColorProof_32px {
            get {
                object obj = ResourceManager.GetObject("quarorio_icon_ColorProof_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap state2_finish_32 {
            get {
                object obj = ResourceManager.GetObject("state2_finish_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TIP {
            get {
                object obj = ResourceManager.GetObject("TIP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Color_Manager_About {
            get {
                object obj = ResourceManager.GetObject("Color_Manager_About", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
