/*
 * Runs the database layer against a fresh SQLite file for each test. It checks that settings are
 * written and read back, that hotfolders are saved, updated and removed, and that workflow
 * protocol entries are kept and filtered. It also covers smart hotfolder rule matching, FTP
 * hotfolder jobs, channel mapping rules and entity conversion relations. xUnit builds a new
 * instance for every test, so each test gets its own DbSetupDatabase and DbLocalHotFolder, and
 * Dispose drops that database. Tests in the "DbSetup" collection do not run in parallel with each
 * other.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CPTools.Pools;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.Workflow;
using QUARORIO.Types;
using QUARORIO.WorkflowProtocol;
using Xunit;

namespace QUARORIO.Tests
{
    // The program's databases (DbLocalGUI and the hotfolder service's DbLocalHotFolder, on DbLocal/DbBase with connections
    // from DbConnectionPoolManager) opened on a SQLite database created the way DbSetup creates it: hotfolders (HotfolderPool),
    // settings (DbInfo), the workflow protocol (WorkflowProtocolerFactory) and the standards smart hotfolder rules look up.
    [Collection("DbSetup")]
    public class DbLocalJobTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("t");
        private readonly DbLocalHotFolder _db;

        public DbLocalJobTests()
        {
            // DbLocalHotFolder uses the same connection string as the helper, so rows inserted
            // directly through _database.Sql are visible to it.
            _db = new DbLocalHotFolder(_database.ConnectionString);
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void SettingIsStoredAndReadBackAndAMissingOneIsReported()
        {
            // Setting values are stored as text under a section name and a key.
            Assert.True(_db.WriteDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", "False"));
            Assert.True(_db.ReadDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", out string value));
            Assert.Equal("False", value);
            // A key that was never written gives false instead of throwing; the value that comes
            // out is not checked.
            Assert.False(_db.ReadDbInfo("DefaultViewSettings", "NoSuchSetting", out value));
        }

        [Fact]
        public void HotfolderIsStoredUpdatedAndRemovedAsTheHotfolderPoolDoes()
        {
            // The GUI database opens the same file as _db. Hotfolders written here are read back
            // through IDbCommon on the same object.
            IDbGUI db = new DbLocalGUI(_database.ConnectionString);
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = "Coated";
            hotfolder.SetPath(Path.Combine(Path.GetTempPath(), "coated"));
            Assert.True(db.SetHotfolder(hotfolder.ID, hotfolder));
            hotfolder.Name = "Coated 2";
            // The second save uses the same ID, so it must replace the row. The single ID match
            // below shows that no duplicate was added.
            Assert.True(db.SetHotfolder(hotfolder.ID, hotfolder));

            string xml = null;
            Assert.True(((IDbCommon)db).GetHotfolders(ref xml));
            Assert.Single(Regex.Matches(xml, "<ID>" + hotfolder.ID + "</ID>"));
            Assert.Contains("<Name>Coated 2</Name>", xml);
            Assert.Contains("<Path>" + hotfolder.Path + "</Path>", xml);

            // After removal, GetHotfolder with the old ID gives false.
            Assert.True(db.RemoveHotfolder(hotfolder.ID, out _));
            xml = null;
            Assert.False(((IDbCommon)db).GetHotfolder(hotfolder.ID, ref xml));
        }

        [Fact]
        public void WorkflowProtocolKeepsEntriesByStateAndFiltersTheLastStatesErrors()
        {
            Guid workflow = Guid.NewGuid();
            DateTime time = new DateTime(2024, 5, 1, 8, 0, 0);
            // One protocoler per workflow state; each entry it writes is stored under its state
            // name.
            IWorkflowProtocol waiting = WorkflowProtocolerFactory.GetWorkflowProtocoler("Waiting", "Waiting");
            IWorkflowProtocol combining = WorkflowProtocolerFactory.GetWorkflowProtocoler("Combining", "Combining");
            // Entries go in one second apart: a Waiting error, then a Combining success, then a
            // Combining error. Combining is therefore the latest state.
            Assert.True(waiting.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetCustomError("old error"), time).Succeeded);
            Assert.True(combining.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetSuccess("combined"), time.AddSeconds(1)).Succeeded);
            Assert.True(combining.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetCustomError("no image"), time.AddSeconds(2)).Succeeded);

            Assert.True(waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.whole, out string xml).Succeeded);
            // The three results are grouped into one entry per state: Waiting holds one result and
            // Combining holds two.
            Assert.Equal(2, Regex.Matches(xml, "<Entry>").Count);
            Assert.Equal(3, Regex.Matches(xml, "<OperationResults>").Count);

            // The call goes through the Waiting protocoler, yet the filter keeps only the
            // workflow's latest state (Combining) and only its errors. So "no image" stays, while
            // the success "combined" and the older Waiting error are left out.
            Assert.True(waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.currentStateWithErrors, out xml).Succeeded);
            Assert.Contains("<State>Combining</State>", xml);
            Assert.Contains("no image", xml);
            Assert.DoesNotContain("combined", xml);
            Assert.DoesNotContain("old error", xml);

            Assert.True(waiting.DeleteWorkflowProtocol(_db, workflow).Succeeded);
            // The result is not checked here; the test only requires that no operation results
            // remain for the workflow.
            waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.whole, out xml);
            Assert.DoesNotContain("<OperationResults>", xml);
        }

        [Fact]
        public void RuleThatMatchesTheImageFindsNoProofStandardWhenTheDatabaseHasNone()
        {
            // With SearchProofStandard, the rule maps an image name to a proof standard whose name
            // matches the proof rule.
            var rules = new SmartHotfolderRuleEntity { Folder = Path.GetTempPath(), SearchType = SmartHotfolderRuleSearchType.SearchProofStandard };
            // The image rule matches names that begin with "ISO", and the proof rule looks for
            // standards containing "Coated".
            rules.RuleMappingDetails.Add(new SmartHotfolderRuleDetailsEntity { ImageRuleType = SmartHotfolderRuleSearchMatchImage.BeginsWith, ImageRuleValue = "ISO", ProofRuleType = SmartHotfolderRuleSearchMatchProof.Contains, ProofRuleValue = "Coated" });

            // ISO_1.tif begins with "ISO", so this detail matches. The fresh database has no proof
            // standards, though.
            CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(_db).ApplyRules(rules, rules.Folder, Path.Combine(rules.Folder, "ISO_1.tif"),
                out string proof, out SmartHotfolderRuleDetailsEntity used, out _, out string proofValue);
            // The matching detail is handed back as the same object from RuleMappingDetails, not
            // as a copy.
            Assert.Same(rules.RuleMappingDetails[0], used);
            Assert.Equal("Coated", proofValue);
            // A matching rule with no standard in the database gives an empty proof name rather
            // than null.
            Assert.Equal(string.Empty, proof);
        }

        [Fact]
        public void FtpHotfolderJobFromTheListIsUpdatedBack()
        {
            var job = new QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder(Guid.NewGuid(), "proof.pdf", new DateTime(2024, 5, 1, 8, 0, 0), 1024);
            // The job is first written from its own XML with the flag false.
            Assert.True(_db.UpdateJobInFTPHotfolder(job.GetXml(), false));
            string xml = null;
            Assert.True(_db.GetJobsInFTPHotfolder(ref xml));
            var list = new System.Xml.XmlDocument();
            list.LoadXml(xml);
            // The first child of the list that was read back must be accepted as input again, this
            // time with the flag true.
            Assert.True(_db.UpdateJobInFTPHotfolder(list.DocumentElement.FirstChild.OuterXml, true));
        }

        [Fact]
        public void ChannelMappingRuleWithAShortColourAliasKeepsItsActionTypeInTheDetail()
        {
            Guid id = Guid.NewGuid();
            var rule = new System.Xml.XmlDocument();
            // The detail's alias is a short colour value, and its ActionType is Alias.
            rule.LoadXml("<ChannelMappingRule><id>" + id + "</id><name>Rules</name><created>05/01/2024</created><ChannelMappingRuleDetails>"
                + "<ChannelMappingRuleDetail><id>" + Guid.NewGuid() + "</id><InputChannelName>Orange</InputChannelName><AliasName>C:0;M:60</AliasName>"
                + "<ActionType>Alias</ActionType></ChannelMappingRuleDetail></ChannelMappingRuleDetails></ChannelMappingRule>");
            Assert.True(_db.AddChannelMappingRuleSet(rule));
            string xml = null;
            Assert.True(_db.GetSingleChannelMapingRuleSet(id, ref xml));
            var read = new System.Xml.XmlDocument();
            read.LoadXml(xml);
            // After the set is stored and read back, the detail still carries Alias as its
            // ActionType.
            Assert.Equal("Alias", read.SelectSingleNode("//ChannelMappingRuleDetail/ActionType").InnerText);
        }

        [Fact]
        public void StoredEntityConversionRelationRuleIsRead()
        {
            Guid id = Guid.NewGuid();
            // The row is inserted with raw SQL and @p0 to @p3 parameters, bypassing the database
            // layer, so only the read path is under test.
            _database.Sql("INSERT INTO EntityConversionRelation (ID, Type, RelatedConversionID, SourceID, TargetID, Description) VALUES (@p0, 'Standard', @p1, @p2, @p3, 'Coated')",
                id.ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
            Assert.True(_db.GetEntityConversionRelationRules(out string xml));
            Assert.Contains("<ID>" + id + "</ID>", xml);
        }
    }
}
