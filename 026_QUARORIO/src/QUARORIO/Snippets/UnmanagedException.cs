using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.Snippets
{
    /// <summary>
    /// Reserves 2104 bytes matching the native layout; the field is filler.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 2104)]
    [UnsafeValueType]
    public struct UnmanagedException
    {
        private long dummy;
    }
}
