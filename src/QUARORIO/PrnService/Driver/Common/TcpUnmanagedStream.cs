using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct TcpUnmanagedStream
    {
        /// <summary>
        /// Native TCP output stream; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
