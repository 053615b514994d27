using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Imposition
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImpR2PlRaster
    {
        /// <summary>
        /// Native imposition raster converter; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
