using System.Runtime.InteropServices;

namespace QUARORIO.DeviceCalibration
{
    [ComVisible(false)]
    public static class CalibrationRulesFactory
    {
        /// <summary>
        /// Creates a new ICalibrationRules object with values set to defaults.
        /// </summary>
        /// <returns>Instance of ICalibrationRules.</returns>
        public static ICalibrationRules CreateEx()
        {
            return Create();
        }

        /// <summary>
        /// Creates ICalibrationRules object from xml.
        /// </summary>
        /// <returns>Instance of ICalibrationRules.</returns>
        public static ICalibrationRules CreateEx(string ruleXml, string customizedRuleXml)
        {
            // Starts from defaults so that an empty pair of inputs still gives a usable object.
            CalibrationRules rules = Create();

            // Returns null when SetXml fails. That includes an empty ruleXml paired with a
            // non-empty customizedRuleXml.
            if (!string.IsNullOrEmpty(ruleXml) || !string.IsNullOrEmpty(customizedRuleXml))
            {
                if (!rules.SetXml(ruleXml, customizedRuleXml))
                {
                    return null;
                }
            }
            return rules;
        }

        /// <summary>
        /// The new object has no customer rule, so SetToDefaults writes the reference fields.
        /// </summary>
        private static CalibrationRules Create()
        {
            CalibrationRules newCalibrationRules = new CalibrationRules();

            newCalibrationRules.SetToDefaults();
            return newCalibrationRules;
        }
    }
}
