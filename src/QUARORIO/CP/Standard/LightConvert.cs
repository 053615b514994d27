/*
 * Converts the light enum to and from its member name, without any resource text.
 */
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Standard
{
    public class LightConvert
    {
        public static string ToString(Light var)
        {
            if (var == Light.D50) return Light.D50.ToString();
            else if (var == Light.D65) return Light.D65.ToString();
            else return null;
        }

        public static Light ToEnum(string var)
        {
            // Names other than D50 and D65, and null, fall back to D50.
            if (var == Light.D50.ToString()) return Light.D50;
            else if (var == Light.D65.ToString()) return Light.D65;
            else return Light.D50;
        }
    }
}
