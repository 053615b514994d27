/*
 * Each test works on a SQLite database of its own, created through DbSetupDatabase, and checks
 * round trips through the program's database classes: it stores through one call and reads back
 * through another, asserting on the returned XML strings or DTOs. _db, a DbLocalHotFolder on that
 * database, serves most tests. Other tests open DbLocalGUI or DbGalvaFen on the same connection
 * string. Some tests set private fields or call private methods through reflection, and pass
 * interfaces as transparent proxies from WorkflowCommandTests.Answering. Dispose deletes the
 * database after each test, and the "DbSetup" collection keeps these tests from running in
 * parallel with the other database tests.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CPTools.Pools;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.GalvaFen.DTO;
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
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh file named "t"
        /// plus eight hex digits.
        /// </summary>
        private readonly DbSetupDatabase _database = new DbSetupDatabase("t");
        private readonly DbLocalHotFolder _db;

        /// <summary>
        /// Field initializers run before this body, so the database file already exists when
        /// DbLocalHotFolder is opened on it.
        /// </summary>
        public DbLocalJobTests()
        {
            _db = new DbLocalHotFolder(_database.ConnectionString);
        }

        /// <summary>
        /// Deletes the file and clears the UtilityFactory singletons, so that the next test's
        /// database is not served by utilities bound to this one.
        /// </summary>
        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void SettingIsStoredAndReadBackAndAMissingOneIsReported()
        {
            Assert.True(_db.WriteDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", "False"));
            Assert.True(_db.ReadDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", out string value));
            Assert.Equal("False", value);
            // A missing key gives false rather than an exception; the out value is not checked
            // after a false return.
            Assert.False(_db.ReadDbInfo("DefaultViewSettings", "NoSuchSetting", out value));
        }

        [Fact]
        public void HotfolderIsStoredUpdatedAndRemovedAsTheHotfolderPoolDoes()
        {
            // A second database object on the same file, used for the hotfolder calls.
            IDbGUI db = new DbLocalGUI(_database.ConnectionString);
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = "Coated";
            hotfolder.SetPath(Path.Combine(Path.GetTempPath(), "coated"));
            Assert.True(db.SetHotfolder(hotfolder.ID, hotfolder));
            hotfolder.Name = "Coated 2";
            // The second SetHotfolder uses the same ID, so it must update the row; an insert would
            // make the single-match assertion below fail with two <ID> elements.
            Assert.True(db.SetHotfolder(hotfolder.ID, hotfolder));

            string xml = null;
            // GetHotfolders is reached through IDbCommon; the xml starts null and is filled by
            // reference.
            Assert.True(((IDbCommon)db).GetHotfolders(ref xml));
            Assert.Single(Regex.Matches(xml, "<ID>" + hotfolder.ID + "</ID>"));
            Assert.Contains("<Name>Coated 2</Name>", xml);
            // Compared with hotfolder.Path, as read back from the object, not with the string
            // given to SetPath.
            Assert.Contains("<Path>" + hotfolder.Path + "</Path>", xml);

            Assert.True(db.RemoveHotfolder(hotfolder.ID, out _));
            xml = null;
            // Once the hotfolder is removed, looking it up by its ID returns false.
            Assert.False(((IDbCommon)db).GetHotfolder(hotfolder.ID, ref xml));
        }

        [Fact]
        public void WorkflowProtocolKeepsEntriesByStateAndFiltersTheLastStatesErrors()
        {
            Guid workflow = Guid.NewGuid();
            DateTime time = new DateTime(2024, 5, 1, 8, 0, 0);
            // Each protocoler writes entries under its own state, "Waiting" or "Combining".
            IWorkflowProtocol waiting = WorkflowProtocolerFactory.GetWorkflowProtocoler("Waiting", "Waiting");
            IWorkflowProtocol combining = WorkflowProtocolerFactory.GetWorkflowProtocoler("Combining", "Combining");
            // Three results, one second apart, fix the order: a Waiting error at t, a Combining
            // success at t+1 and a Combining error at t+2.
            Assert.True(waiting.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetCustomError("old error"), time).Succeeded);
            Assert.True(combining.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetSuccess("combined"), time.AddSeconds(1)).Succeeded);
            Assert.True(combining.SetWorkflowProtocolEntry(_db, workflow, QuarorioResultFactory.GetCustomError("no image"), time.AddSeconds(2)).Succeeded);

            // Read through the Waiting protocoler, the result still holds Combining's entries, so
            // reading goes by workflow ID. Expected: 2 <Entry> elements (one per state) and 3
            // <OperationResults> (one per result).
            Assert.True(waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.whole, out string xml).Succeeded);
            Assert.Equal(2, Regex.Matches(xml, "<Entry>").Count);
            Assert.Equal(3, Regex.Matches(xml, "<OperationResults>").Count);

            // Only the latest state, Combining, counts, and only its errors: "no image" stays,
            // while the success "combined" and the earlier state's "old error" are dropped.
            Assert.True(waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.currentStateWithErrors, out xml).Succeeded);
            Assert.Contains("<State>Combining</State>", xml);
            Assert.Contains("no image", xml);
            Assert.DoesNotContain("combined", xml);
            Assert.DoesNotContain("old error", xml);

            Assert.True(waiting.DeleteWorkflowProtocol(_db, workflow).Succeeded);
            // The return value is not checked here; the test only requires that no result is left.
            waiting.GetWorkflowProtocol(_db, workflow, WorkflowProtocolFilter.whole, out xml);
            Assert.DoesNotContain("<OperationResults>", xml);
        }

        [Fact]
        public void RuleThatMatchesTheImageFindsNoProofStandardWhenTheDatabaseHasNone()
        {
            var rules = new SmartHotfolderRuleEntity { Folder = Path.GetTempPath(), SearchType = SmartHotfolderRuleSearchType.SearchProofStandard };
            // An image name beginning with "ISO" maps to a proof standard whose name contains
            // "Coated".
            rules.RuleMappingDetails.Add(new SmartHotfolderRuleDetailsEntity { ImageRuleType = SmartHotfolderRuleSearchMatchImage.BeginsWith, ImageRuleValue = "ISO", ProofRuleType = SmartHotfolderRuleSearchMatchProof.Contains, ProofRuleValue = "Coated" });

            // "ISO_1.tif" matches the BeginsWith rule. The matched detail and its proof value come
            // back even though no standard is found, so proof is the empty string, not null.
            CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(_db).ApplyRules(rules, rules.Folder, Path.Combine(rules.Folder, "ISO_1.tif"),
                out string proof, out SmartHotfolderRuleDetailsEntity used, out _, out string proofValue);
            // Same, not Equal: the detail object from the rule set itself is returned.
            Assert.Same(rules.RuleMappingDetails[0], used);
            Assert.Equal("Coated", proofValue);
            Assert.Equal(string.Empty, proof);
        }

        [Fact]
        public void FtpHotfolderJobFromTheListIsUpdatedBack()
        {
            var job = new QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder(Guid.NewGuid(), "proof.pdf", new DateTime(2024, 5, 1, 8, 0, 0), 1024);
            // The job is stored from its own XML.
            Assert.True(_db.UpdateJobInFTPHotfolder(job.GetXml(), false));
            string xml = null;
            Assert.True(_db.GetJobsInFTPHotfolder(ref xml));
            var list = new System.Xml.XmlDocument();
            list.LoadXml(xml);
            // The first child of the list's root, taken from GetJobsInFTPHotfolder, is accepted by
            // the update call, so the list's output and the update's input share a form.
            Assert.True(_db.UpdateJobInFTPHotfolder(list.DocumentElement.FirstChild.OuterXml, true));
        }

        [Fact]
        public void ChannelMappingRuleWithAShortColourAliasKeepsItsActionTypeInTheDetail()
        {
            Guid id = Guid.NewGuid();
            var rule = new System.Xml.XmlDocument();
            // One rule set with a single Alias detail.
            rule.LoadXml("<ChannelMappingRule><id>" + id + "</id><name>Rules</name><created>05/01/2024</created><ChannelMappingRuleDetails>"
                + "<ChannelMappingRuleDetail><id>" + Guid.NewGuid() + "</id><InputChannelName>Orange</InputChannelName><AliasName>C:0;M:60</AliasName>"
                + "<ActionType>Alias</ActionType></ChannelMappingRuleDetail></ChannelMappingRuleDetails></ChannelMappingRule>");
            Assert.True(_db.AddChannelMappingRuleSet(rule));
            string xml = null;
            Assert.True(_db.GetSingleChannelMapingRuleSet(id, ref xml));
            var read = new System.Xml.XmlDocument();
            read.LoadXml(xml);
            // The // path finds the detail at any depth; ActionType must come back as "Alias".
            Assert.Equal("Alias", read.SelectSingleNode("//ChannelMappingRuleDetail/ActionType").InnerText);
        }

        [Fact]
        public void StoredEntityConversionRelationRuleIsRead()
        {
            Guid id = Guid.NewGuid();
            // Inserted directly with SQL, with @p0 to @p3 bound in order; the related, source and
            // target IDs are random and match no row.
            _database.Sql("INSERT INTO EntityConversionRelation (ID, Type, RelatedConversionID, SourceID, TargetID, Description) VALUES (@p0, 'Standard', @p1, @p2, @p3, 'Coated')",
                id.ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
            Assert.True(_db.GetEntityConversionRelationRules(out string xml));
            Assert.Contains("<ID>" + id + "</ID>", xml);
        }

        // The GalvaFen download lists: the container list reads the stored containers, not the workflows.
        [Fact]
        public void GalvaFenContainerListHoldsTheStoredContainer()
        {
            IDbGalvaFen galvaFen = new QUARORIO.Db.GalvaFen.DbGalvaFen(new DbAccessFactory(_database.ConnectionString), null, null);
            var container = new DTOGalvaFenContainer { ID = Guid.NewGuid(), ContainerId = Guid.NewGuid(), Name = "Coated" };
            // A container and a workflow are stored through the same call,
            // AddOrUpdateGalvaFenItem.
            Assert.True(galvaFen.AddOrUpdateGalvaFenItem(container));
            Assert.True(galvaFen.AddOrUpdateGalvaFenItem(new DTOGalvaFenWorkflow { ID = Guid.NewGuid(), WorkflowId = Guid.NewGuid(), Name = "Proofs" }));

            Assert.True(galvaFen.GetGalvaFenContainers(out var containers));
            // Single fails if the workflow is listed as well; IsType checks that the item is a
            // container DTO.
            Assert.Equal(container.ContainerId, Assert.IsType<DTOGalvaFenContainer>(Assert.Single(containers)).ContainerId);
        }

        // A GalvaFen ticket stored by the cloud exchange is read back with its id and creation time.
        [Fact]
        public void GalvaFenTicketIsReadBackAsStored()
        {
            IDbGalvaFen galvaFen = new QUARORIO.Db.GalvaFen.DbGalvaFen(new DbAccessFactory(_database.ConnectionString), null, null);
            // DateTime equality compares ticks only, not Kind, so this checks that the time is
            // kept to the tick.
            var ticket = new DTOGalvaFenCancelTicket { ID = Guid.NewGuid(), Created = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local) };
            Assert.True(galvaFen.AddOrUpdateGalvaFenTicket(ticket));

            // A cancel ticket is stored and read back through the base DTOGalvaFenTicket type.
            Assert.True(galvaFen.GetGalvaFenTicket(ticket.ID, out DTOGalvaFenTicket stored));
            Assert.Equal(ticket.ID, stored.ID);
            Assert.Equal(ticket.Created, stored.Created);
        }

        // Workflows published to GalvaFen that the service does not accept are not stored as published, so they are sent again.
        [Fact]
        public void GalvaFenWorkflowsTheServiceRefusesAreNotStored()
        {
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            IDbGalvaFen galvaFen = new QUARORIO.Db.GalvaFen.DbGalvaFen(new DbAccessFactory(_database.ConnectionString), null, null);
            var controller = new QUARORIO.Cz.Publisher.Controller.CzSubControllerWorkflow();
            // _env is a private field of the generic base class, and GetField on the derived type
            // does not return a base class's private fields, so it is looked up on
            // CzSubControllerBase<CzWorkflowTask>.
            typeof(QUARORIO.Cz.Publisher.Controller.CzSubControllerBase<QUARORIO.Cz.Publisher.Dispatcher.CzWorkflowTask>).GetField("_env", Private)
                .SetValue(controller, new WorkflowCommandTests.Answering(typeof(QUARORIO.Cz.Publisher.Interfaces.IControllerEnvironment), galvaFen).GetTransparentProxy());
            var workflow = new DTOGalvaFenWorkflow { ID = Guid.NewGuid(), WorkflowId = Guid.NewGuid(), Name = "Proofs" };
            // The workflow is put into the controller's list of updated workflows before
            // Postprocessing runs.
            controller.GetType().GetField("_updatedWorkflows", Private).SetValue(controller, new System.Collections.Generic.List<DTOGalvaFenWorkflow> { workflow });

            // The result is LOGIN, which the test takes as the service not accepting the
            // workflows.
            controller.GetType().GetMethod("Postprocessing", Private).Invoke(controller, new object[] { null, new QUARORIO.Cz.Network.Data.CzResultData { Result = QUARORIO.Cz.Network.Data.CzResult.LOGIN } });

            Assert.True(galvaFen.GetGalvaFenWorkflowByWorkflowID(workflow.WorkflowId, out DTOGalvaFenItem stored));
            // The lookup succeeds (true) and yields null: no stored row.
            Assert.Null(stored);
        }

        // A GalvaFen job ticket whose files are uploading stays so when one file is processed and another is not yet.
        [Fact]
        public void GalvaFenTicketWithAFileNotProcessedStaysUploading()
        {
            IDbGalvaFen galvaFen = new QUARORIO.Db.GalvaFen.DbGalvaFen(new DbAccessFactory(_database.ConnectionString), null,
                (QUARORIO.Util.Interfaces.IPathTranslate)new WorkflowCommandTests.Answering(typeof(QUARORIO.Util.Interfaces.IPathTranslate)).GetTransparentProxy());
            // The ticket starts in FilesUploading.
            var ticket = new DTOGalvaFenJobTicket { ID = Guid.NewGuid(), State = QUARORIO.CPTypes.GalvaFen.JobTicketState.FilesUploading };
            Assert.True(galvaFen.AddOrUpdateGalvaFenTicket(ticket));
            var files = new System.Collections.Generic.List<Guid>();
            foreach (int status in new[] { 7, 1 })  // processed, still uploading
            {
                var file = new DTOFile { ID = Guid.NewGuid(), Url = "a" + status + ".tif", Created = DateTime.Now, LastModified = DateTime.Now, Status = status };
                Assert.True(galvaFen.AddDownloadedGalvaFenFileToDataBase(file));
                // The first call stores the file row; the second links that file to the ticket.
                Assert.True(galvaFen.AddOrUpdateGalvaFenFile(new DTOGalvaFenFile { ID = Guid.NewGuid(), FileId = file.ID, GalvaFenTicketId = ticket.ID }));
                files.Add(file.ID);
            }

            // A single status update, for files[0] only (status 7); the file with status 1 is left
            // unchanged.
            var handler = new QUARORIO.Cz.Publisher.Dispatcher.FileTableChangedHandler(new[] { new QUARORIO.CPTypes.System.UpdateItem(files[0], QUARORIO.CPTypes.System.UpdatesCollectorConsts.cUpdateStatus) }, galvaFen);
            handler.ProcessUpdateItems();

            // Empty means that no ticket changed state, since one file is not yet processed.
            Assert.Empty(handler.UpdatedJobtickets);
        }

        // A read access left undisposed is cleaned up by its finalizer; a cleanup that fails there (its pool refuses the
        // connection back) is logged and does not leave the finalizer, where it would end the program.
        [Fact]
        public void FinalizerOfAnUndisposedReadAccessWhoseCleanupFailsDoesNotThrow()
        {
            // GetNestedType with NonPublic finds the private nested type "Readonly".
            Type readonlyType = typeof(DbAccessFactory).GetNestedType("Readonly", System.Reflection.BindingFlags.NonPublic);
            var access = (IDbCustomizeableReadonly)Activator.CreateInstance(readonlyType, QUARORIO.BasicTools.Diagnostics.ColorProofProductProcess.Any, new RefusingPool(_database.ConnectionString));
            // A query runs first and must return a non-null result, so the access has been used
            // before its cleanup runs.
            Assert.NotNull(access.Select(("SELECT 1", new System.Data.Common.DbParameter[0])));

            // Reflection wraps a thrown exception in TargetInvocationException, so the test fails
            // if Finalize lets any exception out.
            readonlyType.GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(access, null);
        }

        // The database's pool, except that it refuses the connections given back.
        private sealed class RefusingPool : QUARORIO.CPTypes.Interfaces.Db.IDbConnectionPool
        {
            private readonly QUARORIO.CPTypes.Interfaces.Db.IDbConnectionPool _pool;
            /// <summary>
            /// The database's own pool from DbConnectionPoolManager, which DbSetupDatabase.Dispose
            /// disposes; every member but ReleaseConnection forwards to it.
            /// </summary>
            public RefusingPool(QUARORIO.CPTypes.DB.ConnectionStringBase connectionString) { _pool = QUARORIO.CPTypes.DB.DbConnectionPoolManager.GetPool(connectionString); }
            public string DataSource => _pool.DataSource;
            public QUARORIO.CPTypes.Interfaces.Db.IDbAdaption Adaption => _pool.Adaption;
            public System.Data.Common.DbConnection GetConnection() => _pool.GetConnection();
            /// <summary>
            /// Given-back connections are refused with this exception, which the finalizer's
            /// cleanup must handle.
            /// </summary>
            public void ReleaseConnection(System.Data.Common.DbConnection connection) => throw new InvalidOperationException("The pool is closed.");
            public void DisposeConnection(System.Data.Common.DbConnection connection) => _pool.DisposeConnection(connection);
            public System.Data.Common.DbDataAdapter CreateDataAdapter(EventHandler<System.Data.Common.RowUpdatedEventArgs> handlerRowUpdated) => _pool.CreateDataAdapter(handlerRowUpdated);
            public System.Data.Common.DbCommand CreateCommand() => _pool.CreateCommand();
        }
    }
}
