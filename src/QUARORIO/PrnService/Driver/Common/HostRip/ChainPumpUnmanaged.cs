using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ChainPumpUnmanaged
    {
        /// <summary>
        /// Native pump that moves image lines through a processing chain; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
