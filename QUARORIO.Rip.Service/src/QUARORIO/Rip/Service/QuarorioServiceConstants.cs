/*
 * Holds compile-time defaults for the RIP service: log file name parts, folder fragments,
 * colour-profile paths, numeric and boolean settings, and the labels for log levels.
 */
namespace QUARORIO.Rip.Service
{
    /// <summary>
    /// These are const fields, so their values are copied into every assembly that uses them at
    /// compile time. Changing one requires rebuilding those callers.
    /// </summary>
    public class QuarorioServiceConstants
    {
        public const string RipServiceLogFileName = "gmgrip.ripservice";
        public const string RipServiceLogFileExtension = "txt";
        /// <summary>
        /// The two folder values begin with a backslash, so they are fragments meant to be appended
        /// to a base path, not full paths.
        /// </summary>
        public const string DefaultTemporaryFolder = @"\temp";
        public const string DefaultCommonOutputFolder = @"\output";
        /// <summary>
        /// Unlike the folder fragments, these colour-profile values are absolute paths into the
        /// Windows system colour directory.
        /// </summary>
        public const string DefaultIccPath = @"C:\WINDOWS\system32\spool\drivers\color";
        public const string DefaultCmyk = @"C:\WINDOWS\system32\spool\drivers\color\Default CMYK.icm";
        public const string DefaultRgb = @"C:\WINDOWS\system32\spool\drivers\color\Default RGB.icm";
        public const string DefaultGray = @"C:\WINDOWS\system32\spool\drivers\color\Default Gray.icm";
        public const string DefaultIccEngine = "";
        public const int DefaultAntialiasingFactor = 4;
        public const int DefaultResolution = 360;
        public const int DefaultOneBitTiffResolution = 1700;
        public const int DefaultLogClearDays = 10;
        public const int DefaultLogClearJobs = 10;
        public const int DefaultMaxPreviewKb = 128;
        public const int DefaultMaxPreviewCache = 15;
        public const bool DefaultUseSystemFonts = true;
        public const bool DefaultForceParallelNormalizer = true;
        public const bool DefaultRunInFastMode = true;

        /// <summary>
        /// Label strings for the info, warning and error levels of the service log.
        /// </summary>
        public const string RipServiceLogInfo = "RIP SERVICE INFO";
        public const string RipServiceLogWarning = "RIP SERVICE WARNING";
        public const string RipServiceLogError = "RIP SERVICE ERROR";
    }
} 
