namespace QUARORIO.CacheStructure.Properties
{
    /// <summary>
    /// Application settings of the job cache: the rip defaults of new images (antialiasing, its
    /// quality, the Photoshop EPS option and the resolution in dpi) and the colour name of the
    /// placeholder spot channels of image strips; and whether MXN profiles are checked against
    /// printer families, media and print modes.
    /// </summary>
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

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Antialiasing
        {
            get { return ((bool)(this["Antialiasing"])); }
            set { this["Antialiasing"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int AntialiasingQuality
        {
            get { return ((int)(this["AntialiasingQuality"])); }
            set { this["AntialiasingQuality"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DontRipPhotoshopEps
        {
            get { return ((bool)(this["DontRipPhotoshopEps"])); }
            set { this["DontRipPhotoshopEps"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public double Resoulution
        {
            get { return ((double)(this["Resoulution"])); }
            set { this["Resoulution"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Free Spot Color")]
        public string FreeSpotColor
        {
            get { return ((string)(this["FreeSpotColor"])); }
            set { this["FreeSpotColor"] = value; }
        }

        /// <summary>
        /// When set, an MXN profile is not checked against the printer families, media and print
        /// modes it names.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SupressMxnValidationOfPrinterMediaPrintmode
        {
            get { return ((bool)(this["SupressMxnValidationOfPrinterMediaPrintmode"])); }
        }
    }
}
