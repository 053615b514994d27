namespace DbSetup.Properties {
    using System;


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
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DbSetup.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string RollbackSettings {
            get {
                return ResourceManager.GetString("RollbackSettings", resourceCulture);
            }
        }

        internal static string SpotColorDb3Sizes_5_3_1 {
            get {
                return ResourceManager.GetString("SpotColorDb3Sizes_5_3_1", resourceCulture);
            }
        }

        internal static string SqlCompact_ColorProof_5_6_0_2_script1 {
            get {
                return ResourceManager.GetString("SqlCompact_ColorProof_5_6_0_2_script1", resourceCulture);
            }
        }

        internal static string SqlCompact_ColorProof_5_6_0_2_script2 {
            get {
                return ResourceManager.GetString("SqlCompact_ColorProof_5_6_0_2_script2", resourceCulture);
            }
        }

        internal static string SqlCompact_ColorProof_5_6_0_2_script3 {
            get {
                return ResourceManager.GetString("SqlCompact_ColorProof_5_6_0_2_script3", resourceCulture);
            }
        }

        internal static string StartSetupProcess {
            get {
                return ResourceManager.GetString("StartSetupProcess", resourceCulture);
            }
        }

        internal static string StopSetupProcess {
            get {
                return ResourceManager.GetString("StopSetupProcess", resourceCulture);
            }
        }
    }
}
