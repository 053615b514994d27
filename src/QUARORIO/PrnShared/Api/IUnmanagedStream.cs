using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IUnmanagedStream
    {
        /// <summary>
        /// Native output stream interface the driver's streams write through; managed code only
        /// passes its address.
        /// </summary>
        private long _storage;
    }
}
