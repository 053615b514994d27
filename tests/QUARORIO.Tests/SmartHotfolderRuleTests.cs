using System.IO;
using CPTools.Pools;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.SmartHotfolder;
using Xunit;

namespace QUARORIO.Tests
{
    // A smart hotfolder picks the proof for each incoming image by its rule set (SmartHotfolderRuleSetApplier,
    // made by CPToolsPoolsFactory for the hotfolder service's FilesCombinerEnvironment and the rule dialog).
    public class SmartHotfolderRuleTests
    {
        private static SmartHotfolderRuleDetailsEntity Rule(int priority, SmartHotfolderRuleSearchMatchImage image, string imageValue, string profile)
        {
            return new SmartHotfolderRuleDetailsEntity { Priority = priority, ImageRuleType = image, ImageRuleValue = imageValue, ProofRuleType = SmartHotfolderRuleSearchMatchProof.Equals, ProofRuleValue = profile };
        }

        private static string Apply(SmartHotfolderRuleEntity rules, string image, out SmartHotfolderRuleDetailsEntity used)
        {
            ISmartHotfolderRuleSetApplier applier = CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(null);
            applier.ApplyRules(rules, rules.Folder, image, out string firstMatch, out used, out _, out _);
            return firstMatch;
        }

        [Fact]
        public void FirstRuleByPriorityThatMatchesTheImageNamePicksTheProfile()
        {
            string hf = Path.Combine(Path.GetTempPath(), "hf");
            var rules = new SmartHotfolderRuleEntity { Folder = hf, SearchType = SmartHotfolderRuleSearchType.SearchCustomProfile };
            rules.RuleMappingDetails.Add(Rule(2, SmartHotfolderRuleSearchMatchImage.Contains, "*cover*", "contains.icc"));
            rules.RuleMappingDetails.Add(Rule(1, SmartHotfolderRuleSearchMatchImage.BeginsWith, "ISO", "iso*.icc"));
            rules.RuleMappingDetails.Add(Rule(3, SmartHotfolderRuleSearchMatchImage.InFolder, "news", "news.icc"));

            SmartHotfolderRuleDetailsEntity used;
            Assert.Equal("iso.icc", Apply(rules, Path.Combine(hf, "iso_cover.tif"), out used));
            Assert.Equal(1, used.Priority);
            Assert.Equal("contains.icc", Apply(rules, Path.Combine(hf, "BackCOVER.pdf"), out used));
            Assert.Equal("news.icc", Apply(rules, Path.Combine(hf, "news", "page1.pdf"), out used));
            Assert.Equal(string.Empty, Apply(rules, Path.Combine(hf, "page1.pdf"), out used));
            Assert.Null(used);
        }
    }
}
