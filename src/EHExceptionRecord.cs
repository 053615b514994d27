/*
 * Describes a native C++ type as an opaque, sequential 64-byte value block.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct EHExceptionRecord
{
    private long dummy;
}
