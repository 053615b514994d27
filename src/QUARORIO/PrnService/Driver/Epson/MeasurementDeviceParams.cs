using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct MeasurementDeviceParams
    {
        /// <summary>
        /// Native parameters of the Epson measuring device; filled and read by native code only.
        /// </summary>
        private long _storage;
    }
}
