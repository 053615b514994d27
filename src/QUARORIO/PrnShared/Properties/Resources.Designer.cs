namespace QUARORIO.PrnShared.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The labels of the printer enums (QUARORIOLabel ResourceType) are read from Resources.resx beside it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUARORIO.PrnShared.Properties.Resources", typeof(Resources).Assembly);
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
    
        
        /// <summary>
        ///   Looks up a localized string similar to Please check the calibration set and the printer settings.
        /// </summary>
        internal static string ErrMsg_Advise {
            get {
                return ResourceManager.GetString("ErrMsg_Advise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid bit depth. {0}.
        /// </summary>
        internal static string ErrMsg_InvalidBitDepth {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidBitDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid number of input channels. {0}.
        /// </summary>
        internal static string ErrMsg_InvalidInputChannels {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidInputChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid print mode. {0}.
        /// </summary>
        internal static string ErrMsg_InvalidPrintMode {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidPrintMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid resolution. {0}.
        /// </summary>
        internal static string ErrMsg_InvalidResolution {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The job does not fit on the paper loaded in the printer.
        /// </summary>
        internal static string ErrMsg_PaperSize_WrongPaperSize {
            get {
                return ResourceManager.GetString("ErrMsg_PaperSize_WrongPaperSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong paper loaded in the printer.
        /// </summary>
        internal static string ErrMsg_Printer_WrongPaper {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_WrongPaper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no license for this printer.
        /// </summary>
        internal static string No_Printer_License {
            get {
                return ResourceManager.GetString("No_Printer_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid license.
        /// </summary>
        internal static string No_Valid_License {
            get {
                return ResourceManager.GetString("No_Valid_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer failure.
        /// </summary>
        internal static string PrinterFailure {
            get {
                return ResourceManager.GetString("PrinterFailure", resourceCulture);
            }
        }
    }
}
