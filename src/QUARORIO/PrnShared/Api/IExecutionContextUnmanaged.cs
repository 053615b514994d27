using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IExecutionContextUnmanaged
    {
        /// <summary>
        /// Native interface of an execution context; managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
