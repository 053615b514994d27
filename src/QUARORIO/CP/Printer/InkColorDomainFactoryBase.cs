namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Base of the ink colour domain factories. ColorSpaceTypes names the output colour space of an
    /// MXC profile by the short letters of its inks (c, m, y, k, o, r, g, b, v), which
    /// InkColorDomainValidation compares with the printer inks; Unknown always fits.
    /// </summary>
    public abstract class InkColorDomainFactoryBase
    {
        public enum ColorSpaceTypes
        {
            Unknown,
            CMY,
            CMYK,
            CMYKO,
            CMYKR,
            CMYKG,
            CMYKB,
            CMYKV,
            CMYKOG,
            CMYKOV,
            CMYKRGB,
            CMYKOGV
        }
    }
}
