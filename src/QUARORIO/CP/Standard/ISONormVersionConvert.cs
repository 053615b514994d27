/*
 * Converts the ISO norm version enum to resource display text and back; only ISO12647_7_3 has a
 * text, and every other value maps to string.Empty.
 */
namespace QUARORIO.CP.Standard
{
    public class ISONormVersionConvert
    {
        public static string ToString(QUARORIO.Types.Enums.ISONormVersionEnum version)
        {
            string var = string.Empty;
            if (version == QUARORIO.Types.Enums.ISONormVersionEnum.ISO12647_7_3)
            {
                var = CPTypes.Properties.Resources.ISONormVersion_ISO12647_7_3;
            }
            return var;
        }

        public static QUARORIO.Types.Enums.ISONormVersionEnum ToEnum(string var)
        {
            if (var == QUARORIO.Types.Enums.ISONormVersionEnum.ISO12647_7_3.ToString()
                || var == CPTypes.Properties.Resources.ISONormVersion_ISO12647_7_3)
            {
                return QUARORIO.Types.Enums.ISONormVersionEnum.ISO12647_7_3;
            }
            // Input matching neither the member name nor its text, null included, yields None.
            return QUARORIO.Types.Enums.ISONormVersionEnum.None;
        }
    }
}
