using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IProgressUnmanaged
    {
        /// <summary>
        /// Native progress interface of a stream or job; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
