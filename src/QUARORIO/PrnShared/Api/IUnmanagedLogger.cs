using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IUnmanagedLogger
    {
        /// <summary>
        /// Native logger interface the unmanaged driver code writes to; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
