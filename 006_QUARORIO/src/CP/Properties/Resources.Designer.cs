namespace QUARORIO.CP.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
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
                    global::System.Resources.ResourceManager temp = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons ? new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-FlatIcons", typeof(Resources).Assembly) : new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-Default", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap ADDFOLD {
            get {
                object obj = ResourceManager.GetObject("ADDFOLD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CP05_icon_i_Information_Enabled {
            get {
                object obj = ResourceManager.GetObject("CP05_icon_i_Information_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap horicontalChainClosed {
            get {
                object obj = ResourceManager.GetObject("horicontalChainClosed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap horicontalChainClosedGrayish {
            get {
                object obj = ResourceManager.GetObject("horicontalChainClosedGrayish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap horicontalChainOpenIndesignGray
        {
            get
            {
                object obj = ResourceManager.GetObject("horicontalChainOpenIndesignGray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap horicontalChainOpenIndesignGrayGrayish
        {
            get
            {
                object obj = ResourceManager.GetObject("horicontalChainOpenIndesignGrayGrayish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }


        internal static System.Drawing.Bitmap Infostatus_cancelled_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_cancelled_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_finished_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_finished_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Property16 {
            get {
                object obj = ResourceManager.GetObject("Property16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TIP {
            get {
                object obj = ResourceManager.GetObject("TIP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
