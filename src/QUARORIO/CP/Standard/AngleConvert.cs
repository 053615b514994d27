/*
 * Converts the angle enum to its resource display text and back, where ToEnum also accepts the
 * enum member name.
 */
namespace QUARORIO.CP.Standard
{
    public class AngleConvert
    {
        public static string ToString(QUARORIO.Types.Enums.Angle angle)
        {
            string var = string.Empty;
            switch (angle)
            {
                case QUARORIO.Types.Enums.Angle.TwoDegrees:
                    var = CPTypes.Properties.Resources.AngleType_Angle2;
                    break;
                case QUARORIO.Types.Enums.Angle.TenDegrees:
                    var = CPTypes.Properties.Resources.AngleType_Angle10;
                    break;
                // Any value other than the two members yields string.Empty.
                default:
                    break;
            }
            return var;
        }

        public static QUARORIO.Types.Enums.Angle ToEnum(string var)
        {
            if (var == QUARORIO.Types.Enums.Angle.TwoDegrees.ToString()
                || var == CPTypes.Properties.Resources.AngleType_Angle2)
            {
                return QUARORIO.Types.Enums.Angle.TwoDegrees;
            }
            // TenDegrees needs a match on its name or text; anything else, including null, falls
            // back to TwoDegrees, so ToEnum never fails.
            return (var == QUARORIO.Types.Enums.Angle.TenDegrees.ToString()
                || var == CPTypes.Properties.Resources.AngleType_Angle10)
                ? QUARORIO.Types.Enums.Angle.TenDegrees
                : QUARORIO.Types.Enums.Angle.TwoDegrees;
        }
    }
}
