using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct IDeviceApi
    {
        /// <summary>
        /// Native device access interface a USB device is built on; only its address is passed on.
        /// </summary>
        private long _storage;
    }
}
