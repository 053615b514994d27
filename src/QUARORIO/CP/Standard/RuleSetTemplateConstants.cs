/*
 * Gathers fixed name strings for a rule-set template: header names (creator, name, wedge IDs,
 * quantile), analysis limits for maximum and average dE and their spot-colour variants, rules with
 * names, culture, type and criteria, per-channel fields, and a checksum.
 */
namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// Internal, so these names are visible only inside their own assembly.
    /// </summary>
    internal class RuleSetTemplateConstants
    {
        internal const string Standard_RuleSetTemplate = "RuleSetTemplate";
        internal const string Standard_Creator = "Creator";
        internal const string Standard_Name = "Name";
        internal const string Standard_WedgeIDs = "WedgeIDs";
        internal const string Standard_WedgeID = "WedgeID";
        internal const string Standard_Quantile = "Quantile";
        internal const string Standard_Analysis = "Analysis";
        internal const string Standard_Max_dE = "Max_dE";
        internal const string Standard_Avg_dE = "Avg_dE";
        internal const string SpotColor_Analysis = "SpotColor_Analysis";
        internal const string SpotColor_Max_dE = "SpotColor_Max_dE";
        internal const string Standard_Rules = "Rules";
        internal const string Standard_Rule = "Rule";
        internal const string Standard_RuleNames = "RuleNames";
        internal const string Standard_RuleName = "RuleName";
        internal const string Standard_Culture = "Culture";
        internal const string Standard_RuleType = "RuleType";
        internal const string Standard_Criteria = "Criteria";
        internal const string Standard_Fields = "Fields";
        internal const string Standard_Field = "Field";
        /// <summary>
        /// The four process channels use the single letters C, M, Y and K, while channels 5 to 8
        /// use "Channel_" followed by their number.
        /// </summary>
        internal const string Standard_Cyan = "C";
        internal const string Standard_Magenta = "M";
        internal const string Standard_Yellow = "Y";
        internal const string Standard_Black = "K";
        internal const string Standard_Channel5 = "Channel_5";
        internal const string Standard_Channel6 = "Channel_6";
        internal const string Standard_Channel7 = "Channel_7";
        internal const string Standard_Channel8 = "Channel_8";
        internal const string Standard_CheckSum = "Checksum";
    }
}
