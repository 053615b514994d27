using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Epson.SCS
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct EpDashboardUnmanaged
    {
        /// <summary>
        /// Native dashboard of an Epson printer; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
