using System;
using System.Text;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    /// <summary>
    /// Ready to wrap for setter and getter (and events) properties.
    /// </summary>
    /// <remarks>
    /// Key to the 0x19 identification as a knitting need not exist. We anyways have an assurance of end to end send.
    /// It is hoped to use an other mean of identification that stays in a lookup table .
    /// </remarks>
    public class EpsonJobIdManaged
    {
        /// <summary>
        /// Structure to carry job name, port or not, type W or D etc ... Not necessarily implemented as such.
        /// Uses a byte encoding. EpInfoServer is using a a utf16 incompatible conversion. Conversion back to
        /// .Net string will have to decode bytes according to this convention.
        /// </summary>
        /// <param name="src">
        /// A string bound to the Jd.JobName, the output of String._String_Str() with slice to JobNameLength chars
        /// and prefix of the job identifier with the job key.
        /// </param>
        public static byte[] ConvertJobName(string src)
        {
            // Truncates to JobNameLength bytes.
            return Convert(src, EpsonJobIdManaged.JobNameLength);
        }

        /// <summary>
        /// Dummy may be revised, replaces EpJobId struct.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="maxLength"></param>
        private static byte[] Convert(string src, int maxLength)
        {
            // Example: a 40-character name gives 40 ASCII bytes, cut to the first 32; "Job1" stays
            // 4 bytes with no padding.
            byte[] tmp1 = null;
            // Characters outside ASCII become '?', one byte each; a null src throws
            // ArgumentNullException.
            tmp1 = System.Text.Encoding.ASCII.GetBytes(src);
            if (tmp1 != null)
            {
                if (tmp1.Length > maxLength)
                {
                    // Resize keeps the leading bytes and drops the rest; no terminator is added.
                    System.Array.Resize<byte>(ref tmp1, maxLength);
                }
            }
            return tmp1;
        }

        /// <summary>
        /// The fixed length 32, comes from the EpsonMatrix ATL eprctl.h header file, EJPRT_MAX_JOBNAME_LEN.
        /// </summary>
        public static int JobNameLength = 32;

        /// <summary>
        /// The format of Status 0x19 jobname is 'W' plus 2 skip bytes.
        /// </summary>
        public static byte JobIdType = 2;

        /// <summary>
        /// The format of Status 0x19 jobname is 'W' plus 2 skip bytes.
        /// </summary>
        /// The meaning is unknown.
        public static UInt32 JobIdDword = 0;

        /// <summary>
        /// The format of Status 0x19 jobname is 'W' plus 2 skip bytes.
        /// </summary>
        public static int Status0x19nameOffset = 5;
    }
}
