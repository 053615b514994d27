using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct FileDeviceApi
    {
        /// <summary>
        /// Native device access that writes to a device file; 8 bytes, as allocated by MimakiUsbDeviceFrontEnd.
        /// </summary>
        private long _storage;
    }
}
