using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct EpR2PlRaster
    {
        /// <summary>
        /// Native Epson raster-to-printer-language converter; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
