using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IExclusiveUnmanagedStream
    {
        /// <summary>
        /// Native output stream of a printer connection that one job at a time may use; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
