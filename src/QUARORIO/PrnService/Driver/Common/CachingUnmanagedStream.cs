using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 208), NativeCppClass]
    public struct CachingUnmanagedStream
    {
        /// <summary>
        /// Native caching stream in front of an exclusive printer stream (208 bytes, see
        /// CachingDualStream); managed code only holds its address.
        /// </summary>
        private long _storage;
    }
}
