/*
 * Fixed FTP settings as compile-time constants: the URL prefix, passive binary transfers without
 * keep-alive, the retry count, timeouts in milliseconds and the buffer size.
 */
namespace BasicTools.Ftp
{
    internal class QuarorioFtpConstants
    {
        public const string FtpUrlStartFragment = "ftp://";
        public const bool FtpKeepAlive = false;
        public const bool FtpUseBinary = true;
        public const bool FtpUsePassive = true;
        public const int FtpRetries = 2;
		public const int FtpReadWriteTimeout = 900000; // 15 minutes
		public const int FtpTimeout = 60000; // 1 minute
		public const int FtpBuffLength = 32768; // 32K
    }
}
