/*
 * Exposes a native C++ type as a public opaque 8-byte value that is not CLS-compliant.
 */
using System;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace QUARORIO.PrnShared.Api
{
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    [CLSCompliant(false)]
    public struct UnmanagedStreamWrap
    {
        private long dummy;
    }
}
