using System;
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// The channel values of one patch of a measuring chart: CMYK and up to four more channels
    /// (-1 where the colour has none), and the Lab values measured for it.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct t_labResult2
    {
        public double c;
        public double m;
        public double y;
        public double k;
        public double ch5;
        public double ch6;
        public double ch7;
        public double ch8;
        public double L;
        public double a;
        public double b;
    }
}
