/*
 * Makes the native LicenseUi.dll loadable and forwards calls to its ShowLicenseUi export. The
 * constructor reads the local server path of a registered COM class, takes its directory and the
 * Plugins folder beneath it, and prepends both to this process's PATH. This lets the DLL and its
 * dependencies be found when the first call loads it. ShowDialog then passes its arguments
 * unchanged and returns the native result.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

namespace QUARORIO.CPTools.ProductInfo.LicenseUiExternal
{
    /// <summary>
    /// The class will need to control LicenseUi.dll which has its own
    /// way of handling settings. 
    /// </summary>
    class LicenseUiBridge
    {
        #region Consts 

        /// <summary>
        /// The default value of this key is expected to hold the server executable path wrapped in
        /// quote marks.
        /// </summary>
        private const string cAppServiceClassIdPath = @"HKEY_CLASSES_ROOT\WOW6432Node\CLSID\{30C4869E-BD8F-481E-91F6-74CE3EBE22A5}\LocalServer32\";
        #endregion


        /// <summary>
        /// Strings marshal as UTF-16 and each bool as a four-byte Win32 BOOL; SetLastError lets
        /// Marshal.GetLastWin32Error report the native error after a call.
        /// </summary>
        [DllImport("LicenseUi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int ShowLicenseUi(
                                                IntPtr parentHandle,
                                                string languageSuffix,
                                                bool initQt,
                                                bool disableParent,
                                                bool needsToShow,
                                                bool setTopmost,
                                                bool useInternal,
                                                string clientName,
                                                bool isDebug);

        public LicenseUiBridge()
        {
            SetupPaths();
        }

        #region Public Methods

        /// <summary>
        /// Add QUARORIO Install Folder and plugins folder files bath. 
        /// </summary>
        private void SetupPaths()
        {
            // Returns null when the key or value is missing, in which case the cast yields null
            // and the Substring call throws.
            object objPath = Registry.GetValue(
                                                cAppServiceClassIdPath, 
                                                String.Empty,
                                                null);

            string strPath = (string)objPath;
            // Drops the first and last characters, so the stored path must be quoted.
            strPath = strPath.Substring(1, strPath.Length - 2);
            string strDir = Path.GetDirectoryName(strPath);

            strDir += Path.DirectorySeparatorChar;

            string pluginsPath = strDir + "Plugins";
            pluginsPath += Path.DirectorySeparatorChar;

            string actualFolder = Environment.GetEnvironmentVariable("PATH");
            // Only this process's environment changes, and each new instance prepends the two
            // folders again.
            System.Environment.SetEnvironmentVariable("PATH", strDir + ';' + pluginsPath + ';' + actualFolder);
        }

        /// <summary>
        /// Wrapper for the external library dialog. 
        /// </summary>
        public int ShowDialog(
                              IntPtr parentHandle,
                              string languageSuffix,
                              bool initQt,
                              bool disableParent,
                              bool needsToShow,
                              bool setTopmost,
                              bool useInternal,
                              string clientName,
                              bool isDebug)
        {
            return ShowLicenseUi(
                                 parentHandle,
                                 languageSuffix,
                                 initQt,
                                 disableParent,
                                 needsToShow,
                                 setTopmost,
                                 useInternal,
                                 clientName,
                                 isDebug);
        }
        #endregion
    }
}
