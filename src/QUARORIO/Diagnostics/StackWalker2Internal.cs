using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.Diagnostics
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct StackWalker2Internal
    {
        /// <summary>
        /// Native helper that walks the call stack for ExceptionStack; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
