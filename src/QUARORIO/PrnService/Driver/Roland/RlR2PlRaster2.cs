using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Roland
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct RlR2PlRaster2
    {
        /// <summary>
        /// Native Roland converter for OR-merged rasters; only its address is kept.
        /// </summary>
        private long _storage;
    }
}
