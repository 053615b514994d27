/*
 * Exposes a native C++ type as a public opaque 8-byte, non-CLS-compliant value.
 */
using System;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    [CLSCompliant(false)]
        public struct Wrap
    {
        private long dummy;
    }
}
