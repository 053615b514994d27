// Stand-in for the native readiness query of the HP measurement interface: the native engine is
// not part of this build, so the device never reports ready.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct HpMeasurementUnmanaged
    {
        /// <summary>
        /// Native HP measurement interface; only its address is kept.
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
