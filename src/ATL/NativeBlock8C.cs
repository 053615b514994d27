using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// An 8-byte block of native memory, as NativeStateHandle hands it back on release.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeBlock8C
    {
        private long dummy;
    }
}
