using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    [StructLayout(LayoutKind.Sequential, Size = 152), NativeCppClass]
    public struct MimakiUsbDevice
    {
        /// <summary>
        /// Native Mimaki USB device; 152 bytes, as allocated by MimakiUsbDeviceFrontEnd.
        /// </summary>
        private long _storage;
    }
}
