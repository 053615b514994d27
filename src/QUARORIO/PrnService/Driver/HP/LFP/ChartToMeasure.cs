using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ChartToMeasure
    {
        /// <summary>
        /// Native description of a chart the HP printer measures; filled and read by native code only.
        /// </summary>
        private long _storage;
    }
}
