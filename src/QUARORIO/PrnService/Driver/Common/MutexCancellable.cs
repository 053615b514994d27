using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct MutexCancellable
    {
        /// <summary>
        /// Native mutex whose wait can be cancelled; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
