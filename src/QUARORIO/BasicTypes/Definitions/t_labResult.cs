using System;
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// One measured patch: its Lab and the CMYK it was printed with.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct t_labResult
    {
        public double L;
        public double a;
        public double b;
        public double c;
        public double m;
        public double y;
        public double k;
    }
}
