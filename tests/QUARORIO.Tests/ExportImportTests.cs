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
    }
}
