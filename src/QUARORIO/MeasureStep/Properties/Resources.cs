using System;
using System.ComponentModel;
using System.Text;

namespace QUARORIO.MeasureStep.Properties
{
    /// <summary>
    /// Resources class with simplified access to resource keys at code view, via intellisense
    /// </summary>
    /// <description>
    /// Chooses the flat icon resources or the default resources depending on the current product palette.
    /// </description>
    class Resources
    {
        /// <summary>
        /// Cached manager for whichever resource set was chosen on first access; it is never
        /// rebuilt afterward.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null means lookups use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Every member is static, so no instance is needed.
        /// </summary>
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The palette check runs only on the first access, so a palette change after that
                // still leaves every lookup on the set chosen first.
                if ((resourceMan == null))
                {
                    // The flat and default sets must hold the same keys, because the properties
                    // below look up either set by the same names.
                    global::System.Resources.ResourceManager temp;
                    // If the product palette is not ready yet, the first resource access fails
                    // here, so callers must not read these properties before the palette exists.
                    if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons)
                        temp = new global::System.Resources.ResourceManager("QUARORIO.MeasureStep.Properties.Resources-FlatIcons", typeof(Resources).Assembly);
                    else
                        temp = new global::System.Resources.ResourceManager("QUARORIO.MeasureStep.Properties.Resources-Default", typeof(Resources).Assembly);
                    // No lock is taken; two threads racing here could pick different sets if the
                    // palette changes between their checks.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // The culture set here is static and applies to every later lookup on all threads.
                resourceCulture = value;
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Black.
        /// </summary>
        internal static string Black {
            get {
                // Returns null when the key is in neither the requested culture nor the neutral
                // resources.
                return ResourceManager.GetString("Black", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linearization cannot be performed with this target space because no suitable Pre-lin file exists..
        /// </summary>
        internal static string CaliWizard_NoPreLinFile {
            get {
                return ResourceManager.GetString("CaliWizard_NoPreLinFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        internal static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colors.
        /// </summary>
        internal static string Colors {
            get {
                return ResourceManager.GetString("Colors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comparison.
        /// </summary>
        internal static string Comparasion {
            get {
                return ResourceManager.GetString("Comparasion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Values.
        /// </summary>
        internal static string CurrentValues {
            get {
                return ResourceManager.GetString("CurrentValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyan.
        /// </summary>
        internal static string Cyan {
            get {
                return ResourceManager.GetString("Cyan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta a.
        /// </summary>
        internal static string DeltaA {
            get {
                return ResourceManager.GetString("DeltaA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta b.
        /// </summary>
        internal static string DeltaB {
            get {
                return ResourceManager.GetString("DeltaB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta E.
        /// </summary>
        internal static string DeltaE {
            get {
                return ResourceManager.GetString("DeltaE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delta L.
        /// </summary>
        internal static string DeltaL {
            get {
                return ResourceManager.GetString("DeltaL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        internal static System.Drawing.Bitmap fail {
            get {
                // The icon comes from the set chosen by the palette, so flat and classic builds
                // show different images under the same key.
                object obj = ResourceManager.GetObject("fail", resourceCulture);
                // An absent key gives a null Bitmap and no exception; callers drawing it should
                // expect null.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Index.
        /// </summary>
        internal static string Index {
            get {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L*.
        /// </summary>
        internal static string Lab_A {
            get {
                // Key names are shifted against their texts: Lab_A gives "L*", Lab_B gives "a*",
                // Lab_L gives "b*".
                return ResourceManager.GetString("Lab_A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to a*.
        /// </summary>
        internal static string Lab_B {
            get {
                return ResourceManager.GetString("Lab_B", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to b*.
        /// </summary>
        internal static string Lab_L {
            get {
                return ResourceManager.GetString("Lab_L", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} / {1} / {2}.
        /// </summary>
        internal static string LineSplitSentenceFormat {
            get {
                // Needs three arguments, for example string.Format(LineSplitSentenceFormat, 1, 2,
                // 3) gives "1 / 2 / 3".
                return ResourceManager.GetString("LineSplitSentenceFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magenta.
        /// </summary>
        internal static string Magenta {
            get {
                return ResourceManager.GetString("Magenta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A server login needs to be performed in order to update the Neutral Density Correction Table.
        /// </summary>
        internal static string MeasureStep_FailedLoginForUpdates {
            get {
                return ResourceManager.GetString("MeasureStep_FailedLoginForUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        internal static System.Drawing.Bitmap ok {
            get {
                object obj = ResourceManager.GetObject("ok", resourceCulture);
                // Each access deserializes a new Bitmap instance.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        internal static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Values.
        /// </summary>
        internal static string TargetValues {
            get {
                return ResourceManager.GetString("TargetValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to White.
        /// </summary>
        internal static string White {
            get {
                return ResourceManager.GetString("White", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yellow.
        /// </summary>
        internal static string Yellow {
            get {
                return ResourceManager.GetString("Yellow", resourceCulture);
            }
        }
    }
}
