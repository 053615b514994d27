namespace QUARORIO.Db.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns a cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUARORIO.Db.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Could not serialize the XML.
        /// </summary>
        internal static string CouldNoSerializeXml {
            get {
                return ResourceManager.GetString("CouldNoSerializeXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not write the table to the database.
        /// </summary>
        internal static string CouldNotWriteTableToDB {
            get {
                return ResourceManager.GetString("CouldNotWriteTableToDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not read the colour conversion policy table from the database.
        /// </summary>
        internal static string DbLocalGUIReadColorConversionPolicyCouldNotReadTableFromDB {
            get {
                return ResourceManager.GetString("DbLocalGUIReadColorConversionPolicyCouldNotReadTableFromDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A database error occurred.
        /// </summary>
        internal static string Error_DatabaseError {
            get {
                return ResourceManager.GetString("Error_DatabaseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not read the measurement result from the database.
        /// </summary>
        internal static string Error_GettingMeasurementResult {
            get {
                return ResourceManager.GetString("Error_GettingMeasurementResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not write the measurement result to the database.
        /// </summary>
        internal static string Error_InsertingMeasurementResult {
            get {
                return ResourceManager.GetString("Error_InsertingMeasurementResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No measurement result found for {0}.
        /// </summary>
        internal static string Error_NoMeasurementResult {
            get {
                return ResourceManager.GetString("Error_NoMeasurementResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: reading the job protocol failed.
        /// </summary>
        internal static string FunctionGetJobProtocolFailed {
            get {
                return ResourceManager.GetString("FunctionGetJobProtocolFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: writing the job protocol entry failed.
        /// </summary>
        internal static string FunctionSetJobProtocolEntryFailed {
            get {
                return ResourceManager.GetString("FunctionSetJobProtocolEntryFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;?xml version="1.0" encoding="utf-8"?&gt;
        /// </summary>
        internal static string JobProtocol2XMLTree {
            get {
                return ResourceManager.GetString("JobProtocol2XMLTree", resourceCulture);
            }
        }
    }
}
