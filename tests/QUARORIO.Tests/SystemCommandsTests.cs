using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;
using CPTools.Pools.Pools;
using QUARORIO.CP.Wizard.UpdateCenter;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.BackupRestoreEntities;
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
            private readonly CP05ReceivingProofJobsSettings _receiving;

            public EmptyAnswer(Type type, CP05ReceivingProofJobsSettings receiving) : base(type)
            {
                _receiving = receiving;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                ParameterInfo[] parameters = call.MethodBase.GetParameters();
                object result = type == typeof(void) ? null
                    : type == typeof(CPTypes.Interfaces.RemoteProofing.ICP05ReceivingProofJobsSettings) ? _receiving
                    : parameters.Length > 0 && parameters[0].ParameterType == type ? call.Args[0]
                    : type.IsInterface ? new EmptyAnswer(type, _receiving).GetTransparentProxy()
                    : type.IsValueType ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void BackupOfUnsetRemoteProofingFoldersRestoresThemUnset()
        {
            var receiving = new CP05ReceivingProofJobsSettings(null);
            var system = (ICPSystem)new EmptyAnswer(typeof(ICPSystem), receiving).GetTransparentProxy();
            var task = new QuarorioBackupRestoreRemoteProofing(system, null);

            XmlDocument section = task.Backup();
            Assert.Equal("", section.SelectSingleNode("RemoteProofing/DownloadFtpSettings/FtpDownloadHotFolderPath").InnerText);
            Assert.Equal("", section.SelectSingleNode("RemoteProofing/HotFolderSettings/HotFolderPath").InnerText);

            receiving.FtpDownloadHotFolderPath = new System.IO.DirectoryInfo("/tmp");
            XmlDocument backup = new XmlDocument();
            backup.LoadXml("<EnvironmentBackup>" + section.DocumentElement.OuterXml + "</EnvironmentBackup>");
            Assert.True(task.Restore(backup));
            Assert.Null(receiving.FtpDownloadHotFolderPath);
            Assert.Null(receiving.ImportHotFolderPath);
        }

        [Fact]
        public void DatabaseCheckRunsEveryCheckInTurnAndListsWhatItFound()
        {
            var system = (ICPSystem)new EmptyAnswer(typeof(ICPSystem), null).GetTransparentProxy();
            using (var dlg = new QUARORIO.CP.Dialogs.ConsistencyCheckDlg(system))
            {
                dlg.Show();
                ((System.Windows.Forms.Button)dlg.Controls.Find("_start", true)[0]).PerformClick();
                var info = dlg.Controls.Find("_info", true)[0];
                DateTime end = DateTime.Now.AddSeconds(60);
                while (info.Text != QUARORIO.Localized.Resources.Properties.Resources.ConsistencyCheck_CheckFinished && DateTime.Now < end)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.Equal(QUARORIO.Localized.Resources.Properties.Resources.ConsistencyCheck_CheckFinished, info.Text);
                var log = (System.Windows.Forms.ListBox)dlg.Controls.Find("_errorLog", true)[0];
                Assert.Contains(string.Format(QUARORIO.Localized.Resources.Properties.Resources.DatabaseConcistencyCheckVersion_Message, ""), log.Items[0].ToString());
            }
        }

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
                new WizardController(UpdateSource.OpenColor).Init(wizard);
                object first = typeof(UpdateCenterWizard).GetField("_pageSearchPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
                Assert.Equal("OpenColorServerPage", first.GetType().Name);
            }
        }

        // Remove unused asks the database what nothing uses: on a new database every printer type (none installed).
        [Fact]
        public void UnusedItemsOfANewDatabaseAreItsNotDeactivatedPrinterTypes()
        {
            using (var database = new DbSetupDatabase("u"))
            {
                Db.IActivationItemsHandle unused = null;
                Assert.True(new Db.DbLocalGUI(database.ConnectionString).GetAllUnusedItems(ref unused));
                Assert.NotEmpty(unused.Printers);
                Assert.Empty(unused.Papers);
                Assert.Empty(unused.Calibrations);
            }
        }
    }
}
