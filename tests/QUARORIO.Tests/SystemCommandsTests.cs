/*
 * Tests of system and database menu commands that build each system as an interface proxy
 * (EmptyAnswer here, WorkflowCommandTests.Answering from another test class) or on a database
 * created by DbSetupDatabase. Membership in the "DbSetup" collection makes xUnit run these tests
 * one after another with the other tests of that collection, never in parallel with them. Several
 * tests reach private fields and methods by their names through reflection, so renaming those
 * members in the dialogs or wizard breaks the tests at run time, not at compile time. The UI tests
 * create real WinForms dialogs and pump their messages themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;
using CPTools.Pools.Pools;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Wizard.UpdateCenter;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.BackupRestoreEntities;
using QUARORIO.Util.Interfaces;
using Xunit;

namespace QUARORIO.Tests
{
    // System and database menu commands: environment backup of the remote proofing settings on a system whose
    // folders were never set, the database check, the update wizard's first page for open colour updates, remove unused.
    [Collection("DbSetup")]
    public class SystemCommandsTests
    {
        // A system whose receiving settings are real and unset; every other member answers empty (an interface
        // member another such answer, a method returning its first argument's type that argument).
        private sealed class EmptyAnswer : RealProxy
        {
            /// <summary>
            /// Returned for every member typed as the receiving settings interface, so a test can
            /// read or change the folders that a backup or restore uses.
            /// </summary>
            private readonly CP05ReceivingProofJobsSettings _receiving;

            public EmptyAnswer(Type type, CP05ReceivingProofJobsSettings receiving) : base(type)
            {
                _receiving = receiving;
            }

            /// <summary>
            /// The checks are tried in a fixed order, and the first match wins. For example, a
            /// method returning bool gets false, one returning string gets null, and a receiving
            /// settings getter gets _receiving even when its first parameter has that type too. The
            /// echo of the first argument comes before the interface case, so a call such as a
            /// pass-through translation answers with its input.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // Every intercepted call is treated as a method, so property getters and setters
                // come through as their accessor methods.
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                ParameterInfo[] parameters = call.MethodBase.GetParameters();
                object result = type == typeof(void) ? null
                    : type == typeof(CPTypes.Interfaces.RemoteProofing.ICP05ReceivingProofJobsSettings) ? _receiving
                    : parameters.Length > 0 && parameters[0].ParameterType == type ? call.Args[0]
                    : type.IsInterface ? new EmptyAnswer(type, _receiving).GetTransparentProxy()
                    : type.IsValueType ? Activator.CreateInstance(type) : null;
                // No out arguments are given back (null and a count of 0). Passing the call binds
                // the reply to the invocation it answers.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void BackupOfSmartHotfolderRuleSetsLogsItsSuccess()
        {
            // Receiving settings created with null, leaving all their folders unset.
            var system = (ICPSystem)new EmptyAnswer(typeof(ICPSystem), new CP05ReceivingProofJobsSettings(null)).GetTransparentProxy();
            var task = new QuarorioBackupRestoreSmartHotfolderRuleSet(system, null);
            CPTypes.ExportImport.BackupRestoreLogItem log = null;
            // BackupFinished gives the log item; log stays null if the event is never raised, and
            // the assertion below then fails with a NullReferenceException.
            task.BackupFinished += (sender, e) => log = e.LogItem;

            Assert.NotNull(task.Backup());
            // Single requires exactly one log message, so a backup that logged several would fail
            // here too.
            Assert.DoesNotContain("failed", log.LogMessages.Single().Text);
        }

        // Environment backup of the channel mapping rule sets on a system whose database cannot be read: the task
        // ends as failed, so the backup is not reported as complete without them.
        [Fact]
        public void BackupOfUnreadableChannelMappingRuleSetsEndsAsFailed()
        {
            // A system proxy given no answers.
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem)).GetTransparentProxy();
            var task = new QuarorioBackupRestoreChannelMappingsRuleSet(system, null);
            CPTypes.ExportImport.BackupRestoreLogItem log = null;
            task.BackupFinished += (sender, e) => log = e.LogItem;

            // A failed backup returns no section, and the finished event still reports the task
            // result as an error.
            Assert.Null(task.Backup());
            Assert.True(log.TaskResult.IsError);
        }

        [Fact]
        public void BackupOfUnsetRemoteProofingFoldersRestoresThemUnset()
        {
            var receiving = new CP05ReceivingProofJobsSettings(null);
            var system = (ICPSystem)new EmptyAnswer(typeof(ICPSystem), receiving).GetTransparentProxy();
            var task = new QuarorioBackupRestoreRemoteProofing(system, null);

            // With both folders unset, the backup writes their elements with empty text rather
            // than leaving them out, which the two XPath lookups below depend on.
            XmlDocument section = task.Backup();
            Assert.Equal("", section.SelectSingleNode("RemoteProofing/DownloadFtpSettings/FtpDownloadHotFolderPath").InnerText);
            Assert.Equal("", section.SelectSingleNode("RemoteProofing/HotFolderSettings/HotFolderPath").InnerText);

            // A folder is set before the restore, so the null checks after it prove that the
            // restore overwrote it and didn't just keep an unset value.
            receiving.FtpDownloadHotFolderPath = new System.IO.DirectoryInfo(System.IO.Path.GetTempPath());
            XmlDocument backup = new XmlDocument();
            // Restore reads its section from inside an EnvironmentBackup root element, so the
            // section's XML is wrapped in one.
            backup.LoadXml("<EnvironmentBackup>" + section.DocumentElement.OuterXml + "</EnvironmentBackup>");
            Assert.True(task.Restore(backup));
            Assert.Null(receiving.FtpDownloadHotFolderPath);
            Assert.Null(receiving.ImportHotFolderPath);
        }

        [Fact]
        public void DatabaseCheckRunsEveryCheckInTurnAndListsWhatItFound()
        {
            // With null receiving settings, even the receiving settings interface answers null
            // here.
            var system = (ICPSystem)new EmptyAnswer(typeof(ICPSystem), null).GetTransparentProxy();
            using (var dlg = new QUARORIO.CP.Dialogs.ConsistencyCheckDlg(system))
            {
                // The dialog must be shown, because PerformClick does nothing on a button that
                // can't be selected, and a button on a hidden form can't be.
                dlg.Show();
                ((System.Windows.Forms.Button)dlg.Controls.Find("_start", true)[0]).PerformClick();
                var info = dlg.Controls.Find("_info", true)[0];
                // Polls for up to 60 seconds. DoEvents lets the dialog handle the updates it posts
                // while the check runs, and the 20 ms sleep keeps the loop from spinning.
                DateTime end = DateTime.Now.AddSeconds(60);
                while (info.Text != QUARORIO.Localized.Resources.Properties.Resources.ConsistencyCheck_CheckFinished && DateTime.Now < end)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.Equal(QUARORIO.Localized.Resources.Properties.Resources.ConsistencyCheck_CheckFinished, info.Text);
                var log = (System.Windows.Forms.ListBox)dlg.Controls.Find("_errorLog", true)[0];
                // The first log entry must contain the version message formatted with an empty
                // value.
                Assert.Contains(string.Format(QUARORIO.Localized.Resources.Properties.Resources.DatabaseConcistencyCheckVersion_Message, ""), log.Items[0].ToString());
            }
        }

        // Database > Consistency check, its spot colour check: a spot colour detail whose calibration set is missing
        // is counted and handed to the dialog's list like the other inconsistencies.
        [Fact]
        public void SpotColourCheckCountsADetailWithoutItsCalibrationSet()
        {
            var spot = new QUARORIO.CP.SpotColors.SpotColor { Name = "Red" };
            // A detail added without a calibration set, which is the inconsistency the check has
            // to find.
            spot.AddDetail(new QUARORIO.CP.SpotColors.SpotColorDetail(), null);
            // The result the spot colour activation answers with; its user message is the short
            // message the check passes on.
            var notFound = new QUARORIO.CPTypes.QuarorioResult.QuarorioResult(QUARORIO.CPTypes.QuarorioResult.QuarorioResultCategory.Error,
                QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.NotFound) { UserMessage = "Calibration set not found" };
            // The cast to object makes the array a single answer instead of spreading it into the
            // params arguments.
            var spots = new WorkflowCommandTests.Answering(typeof(ISpotColorPool), (object)new[] { spot }).GetTransparentProxy();
            var spotActivation = new WorkflowCommandTests.Answering(typeof(ISpotColorActivation), notFound).GetTransparentProxy();
            var activation = new WorkflowCommandTests.Answering(typeof(QUARORIO.CP.IEntityActivation), spotActivation).GetTransparentProxy();
            // Resolution chain: environment to spot colour pool and activation, activation to spot
            // colour activation, which answers with the not-found result.
            var environment = (QUARORIO.CP.ConsistencyCheck.IConsistencyCheckEnvironment)new WorkflowCommandTests.Answering(
                typeof(QUARORIO.CP.ConsistencyCheck.IConsistencyCheckEnvironment), spots, activation).GetTransparentProxy();

            var check = new QUARORIO.CP.ConsistencyCheck.SpotcolorCheck(environment);
            int inconsistencies = 0;
            var messages = new List<string>();
            // The check can finish on another thread, so the test blocks on this event instead of
            // assuming StartCheck returns after the work.
            var finished = new System.Threading.ManualResetEventSlim();
            // Only the last count reported is kept, while messages gather over every
            // InconsistentChanged event.
            check.InconsistentChanged += (s, e) => { inconsistencies = e.NumberOfInconsistentItems; messages.AddRange(e.InfoItems.ConvertAll(item => item.ShortMessage)); };
            check.CheckFinished += (s, e) => finished.Set();
            check.StartCheck();

            // Wait returns false after 60 s without CheckFinished, failing the test instead of
            // hanging it.
            Assert.True(finished.Wait(60000));
            Assert.Equal(1, inconsistencies);
            Assert.Equal(new[] { "Calibration set not found" }, messages);
        }

        // Database > Consistency check, its database check as the dialog starts it (ConsistencyCheckDlg: DatabaseCheck on
        // the started system's environment) on a database that DbSetup set up: its version step, the first, gives no
        // message (the repository step after it stops on this database's unset update folder).
        [Fact]
        public void DatabaseCheckTakesTheVersionOfANewDatabase()
        {
            using (var database = new DbSetupDatabase("v"))
            {
                // Product info whose members answer true.
                var productInfo = (IMainProductInfo)new WorkflowCommandTests.Answering(typeof(IMainProductInfo), true).GetTransparentProxy();
                var system = new QUARORIO.CP.CPSystem(productInfo, Application.StartupPath,
                    new QUARORIO.ExportImport.QuarorioExportImportEngine(new global::BasicTools.Version.VersionReader().ProductVersion),
                    new QUARORIO.ExportImport.BackupRestoreEngine(), null, database.ConnectionString);
                try
                {
                    // Init must succeed before the environment is built from the system; otherwise
                    // the check would run on a system that isn't started.
                    Assert.True(system.Init(false));
                    var check = new QUARORIO.CP.ConsistencyCheck.DatabaseCheck(new QUARORIO.CP.ConsistencyCheck.ConsistencyCheckEnvironment(system));
                    var messages = new List<string>();
                    var finished = new System.Threading.ManualResetEventSlim();
                    check.InconsistentChanged += (s, e) => messages.AddRange(e.InfoItems.ConvertAll(item => item.ShortMessage));
                    check.CheckFinished += (s, e) => finished.Set();
                    check.StartCheck();
                    Assert.True(finished.Wait(60000));
                    string version = QUARORIO.Localized.Resources.Properties.Resources.DatabaseConcistencyCheckVersion_Message;
                    // Only the fixed text before the first placeholder is matched, since the
                    // version value isn't known: for "Version {0}" the test looks for messages
                    // starting with "Version ". A resource without '{' would make Substring throw.
                    Assert.DoesNotContain(messages, m => m.StartsWith(version.Substring(0, version.IndexOf('{'))));
                }
                finally
                {
                    // Runs even when an assertion fails, so the system releases the database
                    // before DbSetupDatabase is disposed.
                    system.CleanUp();
                    system.DisposeForTest();
                }
            }
        }

        /// <summary>
        /// Minimal controller holding only an update source: Init hands itself to the view, model
        /// updates do nothing, and the progress events ignore handlers.
        /// </summary>
        private sealed class WizardController : IUpdateCenterWizardController
        {
            public WizardController(UpdateSource source)
            {
                Source = source;
            }

            public UpdateSource Source { get; }

            public void Init(IUpdateCenterWizardView view)
            {
                view.Init(this);
            }

            public void UpdateModelFromView(UpdateCenterWizardModel model)
            {
            }

            public event EventHandler<DownloadProgressChangedEventArgs> SearchForUpdatesProgressChanged { add { } remove { } }

            public event EventHandler<DownloadProgressChangedEventArgs> InstallUpdatesProgressChanged { add { } remove { } }
        }

        [Fact]
        public void OpenColorUpdatesStartOnTheServerPage()
        {
            using (var wizard = new UpdateCenterWizard())
            {
                // The controller's Init calls wizard.Init with it, which is where the wizard
                // builds its pages for the source.
                new WizardController(UpdateSource.OpenColor).Init(wizard);
                // The private page field is read by reflection and checked by type name.
                object first = typeof(UpdateCenterWizard).GetField("_pageSearchPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
                Assert.Equal("OpenColorServerPage", first.GetType().Name);
            }
        }

        // A file update search whose source cannot be read.
        private sealed class FailingSearch : IFileLoadServiceFileStrategy
        {
            /// <summary>
            /// Plain settable properties, so the test can read the cloud-source skip flag that the
            /// controller leaves after the failed search.
            /// </summary>
            public bool SkipAmazonS3CloudSource { get; set; }
            public bool UpdateInProgress { get; set; }
            public bool CancelInProgress { get; set; }
            public event EventHandler<StatusBarDownloadProgressChangedEventArgs> StatusBarChanged { add { } remove { } }
            public string GetDefaultSource() { return "updates"; }
            public void AutoSearchAndInstall(string sourcePath) { }
            /// <summary>
            /// Every search throws, so the controller's error path is the only one this test
            /// reaches.
            /// </summary>
            public SearchForUpdateResult SearchForUpdates(string sourcePath, EventHandler<DownloadProgressChangedEventArgs> progressHandler) { throw new System.IO.IOException("Source not readable"); }
            public string InstallUpdates(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler) { return string.Empty; }
            public void Cancel() { }
        }

        private sealed class WizardView : IUpdateCenterWizardView
        {
            /// <summary>
            /// Holds the model that the controller last pushed to the view.
            /// </summary>
            public UpdateCenterWizardModel Shown;
            public void Init(IUpdateCenterWizardController ctrl) { }
            public void UpdateViewFromModel(UpdateCenterWizardModel model) { Shown = model; }
        }

        // System > Update center, Next on the search page (UpdateCenterWizardController): a search that fails ends
        // with its message for the last page, and later searches take the cloud source again.
        [Fact]
        public void FailedUpdateSearchShowsItsMessage()
        {
            var search = new FailingSearch();
            // Chain: system to update entity, update entity to file load service, and file load
            // service to the failing search.
            var fileLoad = new WorkflowCommandTests.Answering(typeof(IFileLoadService), search).GetTransparentProxy();
            var update = new WorkflowCommandTests.Answering(typeof(QUARORIO.CP.IEntityUpdate), fileLoad).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), update).GetTransparentProxy();
            var controller = new UpdateCenterWizardController(new QUARORIO.CP.Controller.ControllerFactory(system), UpdateSource.Directory);
            var view = new WizardView();
            controller.Init(view);
            // The wizard runs the search on a pool thread; here it runs on the test's own thread.
            typeof(UpdateCenterWizardController).GetMethod("StartCheckForSearchFolderContent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { null });
            // The exception's message is handed to the view's model as the result's error message.
            Assert.Equal("Source not readable", view.Shown.Result.ErrorMessage);
            // The skip flag must be false after the failure, so the next search does not skip the
            // cloud source.
            Assert.False(search.SkipAmazonS3CloudSource);
        }

        // Remove unused asks the database what nothing uses: on a new database every printer type (none installed).
        [Fact]
        public void UnusedItemsOfANewDatabaseAreItsNotDeactivatedPrinterTypes()
        {
            using (var database = new DbSetupDatabase("u"))
            {
                Db.IActivationItemsHandle unused = null;
                // The handle is filled through the ref argument; the call must also return true.
                Assert.True(new Db.DbLocalGUI(database.ConnectionString).GetAllUnusedItems(ref unused));
                Assert.NotEmpty(unused.Printers);
                Assert.Empty(unused.Papers);
                Assert.Empty(unused.Calibrations);
            }
        }

        // Label templates kept in memory: none stored at first, the saved one kept.
        private sealed class LabelTemplates : Db.IDbLabelTemplate
        {
            /// <summary>
            /// Filled only by UpdateLabelTemplate; AddLabelTemplate returns false without storing,
            /// so the assertions below show that the dialog saves a new template through the update
            /// call.
            /// </summary>
            public LabelTemplateEntity Saved;
            public List<LabelTemplateEntity> GetLabelTemplates(bool userDefinedOnly) { return new List<LabelTemplateEntity>(); }
            public List<LabelTemplateEntity> GetLabelTemplatesByCategory(BasicTypes.Types.LabelCategoryType categoryType) { return new List<LabelTemplateEntity>(); }
            public LabelTemplateEntity GetSingleLabelTemplate(Guid id) { return null; }
            public LabelTemplateEntity GetDefaultQuarorioImageLabel() { return null; }
            public LabelTemplateEntity GetLabelTemplateByName(string name) { return null; }
            public LabelTemplateEntity GetDefaultQuarorioJobLabel() { return null; }
            public bool AddLabelTemplate(LabelTemplateEntity labelTemplate) { return false; }
            public bool RemoveLabelTemplate(Guid id) { return false; }
            public bool UpdateLabelTemplate(LabelTemplateEntity labelTemplate) { Saved = labelTemplate; return true; }
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null, and
        /// GetValue then throws a NullReferenceException instead of a clear failure.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // A click on an element's check box in the label template dialog ticks it at once: Save is offered and stores it.
        [Fact]
        public void LabelTemplateWithAClickedElementIsSaved()
        {
            var templates = new LabelTemplates();
            using (var dialog = new LabelTemplateEditDlg())
            {
                // Product info and path translation answer empty, or with the first argument where
                // its type matches the return type.
                dialog.Init((IProductInfo)new EmptyAnswer(typeof(IProductInfo), null).GetTransparentProxy(),
                    (IPathTranslate)new EmptyAnswer(typeof(IPathTranslate), null).GetTransparentProxy(), templates, null,
                    LabelTemplateDialogMode.New, new Dictionary<string, string>());
                Field<TextBox>(dialog, "tbLabelTemplateName").Text = "Lab T";
                var tree = Field<DataGridView>(dialog, "_labelTemplateTree");
                // Save starts disabled, and only the click below may enable it.
                Assert.False(Field<ToolStripItem>(dialog, "saveToolStripButton").Enabled);

                // Row 1's content type is read before the click, so the saved XML can be checked
                // for that element.
                string element = ((QUARORIO.Controls.QUARORIOPropertyNode)tree.Rows[1].Tag).LabelContentType.ToString();
                // The current cell is set first, because the dialog's click handling may act on
                // the current row. OnCellContentClick then raises CellContentClick for column 1,
                // row 1, as a mouse click on the check box would.
                tree.CurrentCell = tree.Rows[1].Cells[1];
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tree, new object[] { new DataGridViewCellEventArgs(1, 1) });
                Assert.True(Field<ToolStripItem>(dialog, "saveToolStripButton").Enabled);

                // The OK handler is called directly with a null sender.
                typeof(LabelTemplateEditDlg).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                Assert.Equal("Lab T", templates.Saved.Name);
                Assert.Contains("<LabelContentType>" + element + "</LabelContentType>", templates.Saved.LabelTemplateXml);
            }
        }

        // Exchange of the OpenColor server address in the multi-device standards: a connection written as host and port
        // gets the new address, and one that is empty or missing stays as it is instead of ending the whole exchange.
        [Fact]
        public void ServerAddressIsExchangedInAHostAndPortConnectionAndAnEmptyOneStays()
        {
            using (var dialog = new OCBatchIpUpdateDlg())
            {
                // Only the host part is replaced and the port after the colon is kept.
                Assert.Equal("10.0.0.7:8080", dialog.ReplaceIpAddressInConnection("192.168.1.5:8080", "192.168.1.5", "10.0.0.7"));
                // Empty and null connections come back unchanged, without throwing.
                Assert.Equal("", dialog.ReplaceIpAddressInConnection("", "192.168.1.5", "10.0.0.7"));
                Assert.Null(dialog.ReplaceIpAddressInConnection(null, "192.168.1.5", "10.0.0.7"));
            }
        }
    }
}
