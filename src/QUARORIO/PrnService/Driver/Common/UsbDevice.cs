using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 152), NativeCppClass]
    public struct UsbDevice
    {
        /// <summary>
        /// Native generic USB printer device (152 bytes, see UsbDeviceFrontEnd.CreateDevice);
        /// managed code only holds its address.
        /// </summary>
        private long _storage;
    }
}
