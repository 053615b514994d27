using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Api
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IRasterDataSink
    {
        /// <summary>
        /// Native sink the raster lines of a page are written to (the printer-language converter);
        /// managed code only passes its address.
        /// </summary>
        private long _storage;
    }
}
