using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Raster2PrnLanguageBase
    {
        /// <summary>
        /// Native raster-to-printer-language converter base; the managed frontends only hold its address.
        /// </summary>
        private long _storage;
    }
}
