/*
 * Gives the struct a fixed 72-byte opaque native layout: the Size in StructLayout pads its one
 * eight-byte field out to 72 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson.SCPxBase
{
    [UnsafeValueType]
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    internal struct _sallyPrintParameter
    {
        private long _storage;
    }
}
