using System;
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// Average differences of measured against target colour: in L, a, b and as delta E.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct t_AvgStatistic
    {
        public double dAverage_L;
        public double dAverage_a;
        public double dAverage_b;
        public double dAverage_E;
    }
}
