// Stand-in for the native readiness query of the Epson measurement interface: the native engine is
// not part of this build, so the device never reports ready.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct EpsonMeasurementUnmanaged
    {
        /// <summary>
        /// Native Epson measurement interface; only its address is kept.
        /// </summary>
        private long _storage;

        /// <summary>
        /// The native readiness query.
        /// </summary>
        public bool isReady()
        {
            return false;
        }
    }
}
