/*
 * Reads option switches from the current user's registry and exposes fixed local paths for
 * external gradation and distortion files. Each switch reads the registry on every access, and a
 * missing value is treated as off.
 */
using System;
using System.IO;
using QUARORIO.Tools.Registry;

namespace QUARORIO.PrnShared.Utils
{
    /// <summary>
    /// Class with definitions of all registry keys
    /// </summary>
    public static class RegistryConfig
    {
        #region Constants

        private const string RegCommon = @"SOFTWARE\QUARORIO\Common";
        private const string RegQuarorioSection = @"SOFTWARE\QUARORIO\QUARORIO ColorProof\Common";
        private const string RegKeyPattern = @"DotProof_Pattern";
        private const string RegKeyExtGrad = @"External_Grads";
        private const string RegKeyDpCaliMode = @"DotProofCalibrationMode";
        /// <summary>
        /// These paths are constants, not registry values, so ExternalGradationDirectory and
        /// ExternalDistortionFile return the same text whatever the settings are.
        /// </summary>
        private const string DistortionFile = @"C:\QUARORIO_Dev_Gradations\Distortions.txt";
        private const string GradationDirectory = @"C:\QUARORIO_Dev_gradations\";
        #endregion

        public static string ExternalPatternFile => RegTool.ReadRegistryStringCurrentUser(RegQuarorioSection, RegKeyPattern, String.Empty);
        public static string ExternalGradationDirectory => GradationDirectory;
        public static string ExternalDistortionFile => DistortionFile;

        /// <summary>
        /// True when a registry value is set and the file exists
        /// </summary>
        public static bool IsExternalPatternActive
        {
            get
            {
                string path = RegTool.ReadRegistryStringCurrentUser(RegQuarorioSection, RegKeyPattern, String.Empty);
                // An empty or missing value gives false, and so does a value naming a file that
                // does not exist.
                if (String.IsNullOrEmpty(path))
                    return false;

                return File.Exists(path);
            }
        }

        /// <summary>
        /// True when registry value is set to YES
        /// </summary>
        public static bool IsExternalGradationActive
        {
            get
            {
                string path = RegTool.ReadRegistryStringCurrentUser(RegQuarorioSection, RegKeyExtGrad, String.Empty);
                if (String.IsNullOrEmpty(path))
                    return false;

                // The comparison ignores case, so "yes" or "Yes" count, while "Y" or "TRUE" do
                // not.
                return path.ToUpper() == "YES" ? true : false;
            }
        }

        /// <summary>
        /// True when registry value is set to YES
        /// </summary>
        public static bool IsDotProofCaliModeActive
        {
            get
            {
                string isOn = RegTool.ReadRegistryStringCurrentUser(RegQuarorioSection, RegKeyDpCaliMode, String.Empty);
                if (String.IsNullOrEmpty(isOn))
                    return false;

                return isOn.ToUpper() == "YES" ? true : false;
            }
        }
        
        /// <summary>
        /// Whether automatic data upload is disabled
        /// </summary>
        private const string RegKeyNoAutoDataUpload = @"NoAutoDataUpload";
        /// <summary>
        /// Reads from the common section, not the one the other switches use. An integer counts
        /// only when it is exactly 1. A string counts when it contains 1 anywhere, so "10" also
        /// disables upload. Any other type gives false.
        /// </summary>
        public static bool IsPrinterUploadDisabled
        {
            get
            {
                var value = RegTool.ReadRegistryObjectCurrentUser(RegCommon, RegKeyNoAutoDataUpload);
                if (value == null)
                    return false;
                if (value is int)
                    return (int) value == 1;
                return value is string && ((string) value).Contains("1");
            }
        }
    }
}
