using System;
using System.IO;
using System.Threading;
using QUARORIO.ExportImport;
using Xunit;

namespace QUARORIO.Tests
{
    // The import folders of the export/import engine are watched by QuarorioHotFolderListener (started and
    // terminated by QuarorioWfExportImportEngine when the folder is reset or the engine shuts down).
    public class ExportImportTests
    {
        // A terminated listener reports no file that arrives afterwards (its timer scans every 5 s).
        [Fact]
        public void TerminatedHotFolderListenerReportsNoNewFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ei" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            try
            {
                using (var listener = new QuarorioHotFolderListener(new DirectoryInfo(folder)) { SyncObject = new object() })
                {
                    int reported = 0;
                    listener.NewFileReceived += (s, e) => Interlocked.Add(ref reported, e.Files.Length);
                    Assert.True(listener.StartService());
                    listener.TerminateService();

                    File.WriteAllText(Path.Combine(folder, "job.zip"), "job");
                    Thread.Sleep(6500);

                    Assert.Equal(ServiceState.Terminated, listener.State);
                    Assert.Equal(0, reported);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The import of several exported files at once: a first file that fails and a later one that imports leave the
        // error standing, so OK aborts and cleans up instead of saving every file.
        [Fact]
        public void FailedFileOfAMultipleImportStaysAnError()
        {
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            Type type = typeof(QUARORIO.CP.ExportImportGUI.General.ExportImportMultiselectProgresDialog);
            object dialog = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(dialog);
            type.GetField("_buttonOK", Private).SetValue(dialog, new System.Windows.Forms.Button());
            type.GetField("_backgroundWorkerSaveInColorProofResetEvent", Private).SetValue(dialog, new AutoResetEvent(false));
            var finishTask = type.GetMethod("FinishTask", Private);

            finishTask.Invoke(dialog, new object[] { true });
            finishTask.Invoke(dialog, new object[] { false });

            Assert.True((bool)type.GetField("_errorOccurred", Private).GetValue(dialog));
        }

        // The view of an import beside the installed workflow: the LW conversion page of a workflow whose LW takes CT's
        // settings shows them without writing the LW entries' values over the CT entries.
        [Fact]
        public void ConversionViewLeavesTheCtSettingsOfALwAsCtWorkflow()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "WorkflowDefaults.xml");
            var workflow = (QUARORIO.Types.IWorkflow)QUARORIO.Workflow.WorkflowStructureFactory.Create(File.ReadAllText(file));
            workflow.ColorManagementSettings.UseLWasCT = true;
            workflow.ColorManagementSettings.LWPreprocessSet.CMYK.InUse = true;
            workflow.ColorManagementSettings.CTPreprocessSet.CMYK.InUse = false;
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem)).GetTransparentProxy();

            using (new QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement.WFConversionViewControl(workflow, true, system))
                Assert.False(workflow.ColorManagementSettings.CTPreprocessSet.CMYK.InUse);
        }

        // Filter templates come with workflow imports and environment restores and are kept as files: two whose names
        // differ only after a dot keep a file each, so both are there at the next start.
        [Fact]
        public void FilterTemplatesDifferingAfterADotKeepAFileEach()
        {
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem)).GetTransparentProxy();
            var pool = new QUARORIO.CP.SystemImpl.FilterTemplatePool(system);
            string name = "Filter" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(pool.UpdateFilterTemplatePool(new QUARORIO.Workflow.FilterTemplate { ID = Guid.NewGuid(), Name = name + ".v1" }).Succeeded);
                Assert.True(pool.UpdateFilterTemplatePool(new QUARORIO.Workflow.FilterTemplate { ID = Guid.NewGuid(), Name = name + ".v2" }).Succeeded);
                var started = new QUARORIO.CP.SystemImpl.FilterTemplatePool(system);
                Assert.NotNull(started.GetFilterTemplate(name + ".v1"));
                Assert.NotNull(started.GetFilterTemplate(name + ".v2"));
            }
            finally
            {
                pool.RemoveFilterTemplate(name + ".v1");
                pool.RemoveFilterTemplate(name + ".v2");
            }
        }
    }
}
