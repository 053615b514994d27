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
        /// Stand-in for the native readiness query: the native engine is not part of this build,
        /// so the device never reports ready.
        /// </summary>
        public bool isReady()
        {
            return false;
        }
    }
}
