using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CPTools.Controller.LogsProcessing;
using QUARORIO.CPTypes.ErrorReporting;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using Xunit;

namespace QUARORIO.Tests
{
    // Help menu: "Export error report" packs the logs with LogsProcessingController.DoErrorReportPacking (plus the About
    // check that QuarorioAssemblyAbout writes), "Reset system log files" empties the log folders, "About" lists the host
    // in the About box. The log folders here are the test's own; without workflows the packing reads no database.
    public class ToolsHelpTests : IDisposable
    {
        // Answers every call of an interface with an empty value ("" for text): the database, pools and product
        // info that the log packing only hands on.
        public class Answers : DispatchProxy
        {
            public static T Of<T>() { return DispatchProxy.Create<T, Answers>(); }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.ReturnType == typeof(string)) return string.Empty;
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "toolshelp" + Guid.NewGuid().ToString("N"));

        public ToolsHelpTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "logs"));
            Directory.CreateDirectory(Path.Combine(_dir, "setup"));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private LogsProcessingController Logs()
        {
            return new LogsProcessingController(Answers.Of<IDbGUI>(), Answers.Of<IWorkflowPool>(), Answers.Of<IHotfolderPool>(),
                new QuarorioAssemblyAbout(new quarorio.CpuCapabilities(), Answers.Of<IProductInfo>()),
                Path.Combine(_dir, "logs"), new[] { Path.Combine(_dir, "missing"), Path.Combine(_dir, "setup") });
        }

        private string Log(string folder, string name, int hoursOld)
        {
            string path = Path.Combine(_dir, folder, name);
            File.WriteAllText(path, name);
            File.SetLastWriteTime(path, DateTime.Now.AddHours(-hoursOld));
            return path;
        }

        [Fact]
        public void ErrorReportHoldsTheNewestLogsAndTheAboutCheck()
        {
            Log("logs", "old.log", 5);
            Log("logs", "new.log", 1);
            Log("setup", "setup.log", 2);
            string archive = Path.Combine(_dir, "report.zip");

            Logs().DoErrorReportPacking(archive, TypeOfErrorReporting.Count, 2, 0, null);

            using (ZipArchive zip = ZipFile.OpenRead(archive))
            {
                string[] names = zip.Entries.Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "AboutCheck.xml", "WorkflowsLog.xml", "ZipProtocol.xml", "new.log", "setup.log" }, names);
                using (StreamReader about = new StreamReader(zip.GetEntry("AboutCheck.xml").Open()))
                    Assert.Contains("Tool_OperatingSystem", about.ReadToEnd());
            }
        }

        [Fact]
        public void ResetEmptiesTheSetupLogFolderThoughAnotherIsMissing()
        {
            string setupLog = Log("setup", "setup.log", 1);

            Logs().DoAdditionalLogsCleanup();

            Assert.False(File.Exists(setupLog));
        }

        [Fact]
        public void AboutListsTheOperatingSystemAndTheCpu()
        {
            using (var dlg = new QUARORIO.Dialogs.QUARORIOAboutBoxDlg.QUARORIOAboutBoxDlg())
            {
                dlg.CpuCapabilities = new quarorio.CpuCapabilities();
                typeof(QUARORIO.Dialogs.QUARORIOAboutBoxDlg.QUARORIOAboutBoxDlg).GetMethod("StartToolCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null);

                ListView environment = (ListView)dlg.Controls.Find("_environmentListView", true).Single();
                string[] rows = environment.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Assert.Contains(QUARORIO.Localized.Resources.Properties.Resources.Tool_OperatingSystem, rows);
                Assert.Contains(QUARORIO.Localized.Resources.Properties.Resources.About_CPU_SIMD_capabilities, rows);
            }
        }

        // The name of a system that the list of Windows versions doesn't know (this one) is its own version string.
        [Fact]
        public void UnlistedSystemIsNamedByItsVersionString()
        {
            Assert.Equal(Environment.OSVersion.VersionString, global::BasicTools.OSTool.WindowsVersionString);
        }
    }
}
