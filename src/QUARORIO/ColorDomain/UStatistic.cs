/*
 * Declares a device enum and a struct of fourteen doubles, in two namespaces.
 */
namespace QUARORIO.ColorDomain
{
    public enum DeviceType
    {
    XRGA,
    GMDI,
    XRDI,
    NIST, //NIST
    /// <summary>
    /// Numbering restarts at 100, so BARBIERI is 101 and sRGB is 105, while XRGA to NIST are 0 to
    /// 3.
    /// </summary>
    UNKNOWN = 100,
    BARBIERI,
    ERROR_UNDEFINED,
    OTHERS,
    DummyType,
    sRGB
    }
}

namespace QUARORIO.MeasureStep
{
    public struct t_Statistic
    {
        public double i_c;
        public double i_m;
        public double i_y;
        public double i_k;

        public double col_c;
        public double col_m;
        public double col_y;
        public double col_k;

        public double tar_l;
        public double tar_a;
        public double tar_b;

        public double cur_l;
        public double cur_a;
        public double cur_b;
    };
}
