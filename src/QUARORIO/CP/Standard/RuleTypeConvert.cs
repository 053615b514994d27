using QUARORIO.CPTypes.Properties;
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Standard
{
    public class RuleTypeConvert
    {
        /// <summary>
        /// converts a display string to the enum, uses standard.resx
        /// </summary>
        public static RuleType ToEnum(string val)
        {
            // Any text other than the localized AVG resource string yields MAX, including null and
            // empty. Editing that resource changes what is accepted.
            if (val == Resources.RuleType_AVG)
            {
                return RuleType.AVG;
            }

            return RuleType.MAX;
        }

        /// <summary>
        /// converts an XML string to the enum, string should not change
        /// </summary>
        public static RuleType XMLToEnum(string val)
        {
            // Fixed, case-sensitive literal that does not depend on resources, so "avg" or null
            // yields MAX.
            if (val == "AVG")
            {
                return RuleType.AVG;
            }

            return RuleType.MAX;
        }
    }
}
