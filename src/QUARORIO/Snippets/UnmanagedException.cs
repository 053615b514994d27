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

        /// <summary>
        /// The native message text: a null-terminated wide string that follows the 8-byte header.
        /// </summary>
        public unsafe char* GetFormattedMessage()
        {
            fixed (long* header = &dummy)
            {
                return (char*)(header + 1);
            }
        }
    }
}
