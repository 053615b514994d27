using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ExtendedJobDesc
    {
        /// <summary>
        /// Native extended Epson job description; filled and read by native code only.
        /// </summary>
        private long _storage;
    }
}
