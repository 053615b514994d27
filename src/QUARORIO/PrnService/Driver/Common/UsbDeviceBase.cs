using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Common
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct UsbDeviceBase
    {
        /// <summary>
        /// Native USB printer device; managed code only holds its address.
        /// </summary>
        private long _storage;
    }
}
