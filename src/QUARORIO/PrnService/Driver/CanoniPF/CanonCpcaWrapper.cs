using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    [StructLayout(LayoutKind.Sequential, Size = 512), NativeCppClass]
    public struct CanonCpcaWrapper
    {
        /// <summary>
        /// Native Canon CPCA job wrapper (512 bytes, see CanonCpcaManaged); managed code only
        /// holds its address.
        /// </summary>
        private long _storage;
    }
}
