/*
 * Collects fixed settings for manual RIP and normalizer runs: default ICC profile paths, page and
 * resolution values, log file names and labels, and forbidden ICC file names. It also has two
 * helpers, one checking that an int is a named member of an int-based enum and one normalising a
 * directory path.
 */
using System;
using System.Net.NetworkInformation;

namespace QUARORIO.Rip.Manual.Shared
{
    public class QuarorioManualConstants
    {
        public const int MaxWidth = 5;
        public const int MaxHeight = 5;
        public const string DefaultCmyk = @"C:\WINDOWS\system32\spool\drivers\color\Default CMYK.icm";
        public const string DefaultRgb = @"C:\WINDOWS\system32\spool\drivers\color\Default RGB.icm";
        public const string DefaultGray = @"C:\WINDOWS\system32\spool\drivers\color\Default Gray.icm";
        public const string PageScope = "0~-1";
        public const string DefaultFontName = "Courier";
        public const string ScaleFactor = "1.0";
        public const bool IgnoreSourceFile = true;
        public const bool AllowDefaultFont = false;
        public const bool AutoPositionEpsFiles = true;
        public const int PageXRes = 0;
        public const int PageYRes = 0;
        public const int ResolutionPreview = 100;
        public const int AntialiasingScaleFactor = 0;
        public const double Resolution = 360.0;
        public const string NormalizedPdfExtension = ".tm2";
        public const int NormalizierCleanupTime = 3600000; //1h

        public const string ManualRipLogFileName = "gmgrip.manualrip";
        public const string ManualRipLogFileExtension = "txt";
        public const string ManualNormalizerLogFileName = "gmgrip.manualnormalizer";
        public const string ManualNormalizerLogFileExtension = "txt";

        public const string FileFilterIcc = "*.icc";
        public const string ForbiddenFileIccAppleRgb = "AppleRGB.icc";
        public const string ForbiddenFileIccBlackWhite = "BlackWhite.icc";
        public const string ForbiddenFileIccAppleUSWebCoated = "USWebCoatedSWOP.icc";

        public const string XmlNodeNameJdf = "JDF";
        public const string XmlNodeNameResourcePool = "ResourcePool";

        public const string ManualNormalizerLogInfo = "MANUAL NORMALIZER INFO";
        public const string ManualNormalizerLogWarning = "MANUAL NORMALIZER WARNING";
        public const string ManualNormalizerLogError = "MANUAL NORMALIZER ERROR";
        public const string ManualRipLogInfo = "MANUAL RIP INFO";
        public const string ManualRipLogWarning = "MANUAL RIP WARNING";
        public const string ManualRipLogError = "MANUAL RIP ERROR";
    }

    public static class Helper
    {
        /// <summary>
        /// Returns true only for an enum whose underlying type is int and that has a member with
        /// exactly this value. The underlying type is checked first because Enum.IsDefined throws
        /// when given an int for, say, a byte-based enum. A non-enum type or null makes
        /// GetUnderlyingType throw, which becomes false. For a flags enum with members 1 and 2, the
        /// combination 3 returns false.
        /// </summary>
        public static bool IsEnumValueDefined(Type enumType, int enumValue)
        {
            bool result = false;
            try
            {
                result = Enum.GetUnderlyingType(enumType) == typeof(int) && Enum.IsDefined(enumType, enumValue);
            }
            catch (ArgumentNullException)
            {
                result = false;
            }
            catch (ArgumentException)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Null or empty input gives null. Otherwise forward slashes become backslashes and leading
        /// and trailing backslashes are trimmed, so '/in/jobs/' becomes 'in\jobs'.
        /// </summary>
        public static string GetFormatedPath(string path)
        {
            string strPath = null;

            if (!string.IsNullOrEmpty(path) )
            {
                // Remove slahes from beginning and end of the directory path
                strPath = path.Replace('/', '\\').Trim('\\').Trim('/');
            }

            return strPath;
        }
    }
}
