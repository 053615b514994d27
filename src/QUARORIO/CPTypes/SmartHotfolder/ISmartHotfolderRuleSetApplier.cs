using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CPTypes.SmartHotfolder
{
    public interface ISmartHotfolderRuleSetApplier
    {
        /// <param name="ruleset">rule set to apply</param>
        /// <param name="hfPath">hotfolder path</param>
        /// <param name="pathToImage">the path to the image (without filename)</param>
        /// <param name="firstMatch">the rule that was first matched</param>
        /// <param name="usedDetail">detail that was used prior to ending the checking (match or reject)</param>
        void ApplyRules(SmartHotfolderRuleEntity ruleset,
                        string hfPath,
                        string pathToImage,
                        out string firstMatch,
                        out SmartHotfolderRuleDetailsEntity usedDetail,
                        out string imageRuleValueWithoutWildchards,
                        out string proofRuleValueWithoutWildchards);
    }
}
