using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnService.Driver.Epson.HTM2Impl
{
    /// <summary>
    /// Ready to wrap for setter and getter (and events) properties.
    /// </summary>
    public sealed class EpsonSCSManaged : EpsonBaseManaged
    {
        /// <summary>
        /// These hide the base class fields of the same names, so access through EpsonBaseManaged
        /// still yields 16, not 62 or 32.
        /// </summary>
        public static int JobNameLen = 126;
        public static int OwnerNameLen = 62;
        public static int HostNameLen = 32;
        public static int HidSize = 63;
    }
}
