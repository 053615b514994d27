using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ExecutionContextUnmanaged
    {
        /// <summary>
        /// Native execution context (cancel state, logger) of a job; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
