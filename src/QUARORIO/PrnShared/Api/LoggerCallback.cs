/*
 * Declares two native C++ logging types as opaque 8-byte values that managed code can hold without
 * seeing their members.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ILogSink
    {
        private long dummy;
    }

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LogSink
    {
        private long dummy;
    }
}
