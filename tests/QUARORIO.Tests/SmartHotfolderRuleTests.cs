/*
 * Tests how the smart hotfolder rule set is applied and how the import side-by-side view opens.
 * The first test runs image paths through the pooled rule set applier to see which rule each one
 * selects. The second test builds the import view for two rule sets whose matching details differ
 * only in their SpotSets list. The Rule helper fixes the proof match to Equals, so only the image
 * rule differs between rules. The Apply helper discards the applier's extra out values and keeps
 * only the first match and the rule used.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Builds one rule detail; ProofRuleValue carries the profile pattern the applier answers
        /// with when the image rule matches.
        /// </summary>
        private static SmartHotfolderRuleDetailsEntity Rule(int priority, SmartHotfolderRuleSearchMatchImage image, string imageValue, string profile)
        {
            return new SmartHotfolderRuleDetailsEntity { Priority = priority, ImageRuleType = image, ImageRuleValue = imageValue, ProofRuleType = SmartHotfolderRuleSearchMatchProof.Equals, ProofRuleValue = profile };
        }

        private static string Apply(SmartHotfolderRuleEntity rules, string image, out SmartHotfolderRuleDetailsEntity used)
        {
            // A new applier is made on every call, created with null, so nothing carries over from
            // one application to the next.
            ISmartHotfolderRuleSetApplier applier = CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(null);
            // The rule set's own Folder is passed along with the image path; the two discarded out
            // values play no part in these tests.
            applier.ApplyRules(rules, rules.Folder, image, out string firstMatch, out used, out _, out _);
            return firstMatch;
        }

        [Fact]
        public void FirstRuleByPriorityThatMatchesTheImageNamePicksTheProfile()
        {
            string hf = Path.Combine(Path.GetTempPath(), "hf");
            var rules = new SmartHotfolderRuleEntity { Folder = hf, SearchType = SmartHotfolderRuleSearchType.SearchCustomProfile };
            // The rules are added out of priority order (2, 1, 3), so the results show that
            // Priority, not list order, decides which rule applies.
            rules.RuleMappingDetails.Add(Rule(2, SmartHotfolderRuleSearchMatchImage.Contains, "*cover*", "contains.icc"));
            rules.RuleMappingDetails.Add(Rule(1, SmartHotfolderRuleSearchMatchImage.BeginsWith, "ISO", "iso*.icc"));
            rules.RuleMappingDetails.Add(Rule(3, SmartHotfolderRuleSearchMatchImage.InFolder, "news", "news.icc"));

            SmartHotfolderRuleDetailsEntity used;
            // "iso_cover.tif" matches priority 1 (it begins with ISO, in lower case) and priority
            // 2 (it contains cover); priority 1 wins, and the expected name is "iso.icc" although
            // that rule's proof value is "iso*.icc".
            Assert.Equal("iso.icc", Apply(rules, Path.Combine(hf, "iso_cover.tif"), out used));
            Assert.Equal(1, used.Priority);
            // "BackCOVER.pdf" does not begin with ISO and has COVER in capitals, so it reaches the
            // priority 2 rule through a match that ignores case.
            Assert.Equal("contains.icc", Apply(rules, Path.Combine(hf, "BackCOVER.pdf"), out used));
            // Only the "news" subfolder under the hotfolder can match here; the file name fits
            // neither of the other rules.
            Assert.Equal("news.icc", Apply(rules, Path.Combine(hf, "news", "page1.pdf"), out used));
            // When no rule matches, the first match is the empty string and the used rule is null.
            Assert.Equal(string.Empty, Apply(rules, Path.Combine(hf, "page1.pdf"), out used));
            Assert.Null(used);
        }

        // Importing a rule set that already exists opens the side-by-side view, which compares the details of both
        // sides; a detail that was exported without spot sets must not keep the view from opening.
        [Fact]
        public void ImportViewOpensForADetailWithoutSpotSets()
        {
            var productInfo = new QUARORIO.CPTools.ProductInfo.ProductInfo();
            productInfo.BeginInit(false);
            try
            {
                productInfo.EndInit();
                // The dialog gets a WorkflowCommandTests.Answering proxy for the system, built
                // around the initialised product info.
                var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), productInfo).GetTransparentProxy();
                Guid id = Guid.NewGuid();
                var existing = new SmartHotfolderRuleEntity { Name = "Rules", SearchType = SmartHotfolderRuleSearchType.SearchCustomProfile };
                SmartHotfolderRuleDetailsEntity existingDetail = Rule(1, SmartHotfolderRuleSearchMatchImage.Contains, "*cover*", "cover.icc");
                // Both details share one ID and the same rule values; the existing detail gets an
                // empty SpotSets list, while the imported one keeps whatever SpotSets the entity
                // starts with.
                existingDetail.ID = id;
                existingDetail.SpotSets = new List<SmartHotfolderRuleDetailSpotSetEntity>();
                existing.RuleMappingDetails.Add(existingDetail);
                var imported = new SmartHotfolderRuleEntity { Name = "Rules 2", SearchType = SmartHotfolderRuleSearchType.SearchCustomProfile };
                SmartHotfolderRuleDetailsEntity importedDetail = Rule(1, SmartHotfolderRuleSearchMatchImage.Contains, "*cover*", "cover.icc");
                importedDetail.ID = id;
                imported.RuleMappingDetails.Add(importedDetail);
                var compare = new QUARORIO.ExportImport.ComparerClasses.QuarorioImportCompareResult();
                // A single Name difference is reported, matching the imported set's new name.
                compare.DataTypeDifferences.Add(new KeyValuePair<string, string>("Name", "Rules 2"));

                // Constructing the dialog is the whole check: the test passes if the constructor
                // returns without throwing, and Dispose then frees the form.
                new QUARORIO.CP.ExportImportGUI.ChannelMapping.SmartHotfolderImportViewDialog(system, existing, imported, compare).Dispose();
            }
            finally
            {
                // Runs even when the dialog throws, so the product info set up by BeginInit and
                // EndInit is always cleaned up.
                productInfo.CleanUp();
            }
        }
    }
}
