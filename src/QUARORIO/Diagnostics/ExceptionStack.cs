using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.Diagnostics
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ExceptionStack
    {
        /// <summary>
        /// Native record of the call stack captured when an unmanaged exception was raised; only its address is passed on.
        /// </summary>
        private long _storage;
    }
}
