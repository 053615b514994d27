using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Roland
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct RlR2PlRaster
    {
        /// <summary>
        /// Native Roland raster-to-printer-language converter; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
