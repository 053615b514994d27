using System.Threading;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.NamedPipe;
using Xunit;

namespace QUARORIO.Tests
{
    // Job files handed to the running window (the named pipe of a second start), and File > Exit closing it.
    public class JobFileTests
    {
        // A second start sends the job file to the running instance's server until an import takes it; the given step
        // runs first in each import and may make it fail. Returns the path the import took.
        private static string SendToRunningInstance(string job, System.Action<string> beforeImport)
        {
            string received = null;
            var got = new ManualResetEvent(false);
            var server = new NamedPipeServer();
            server.StartServer(path =>
            {
                beforeImport(path);
                if (received == null) { received = path; got.Set(); }
            });
            try
            {
                // The server thread may not listen yet: the client gives up after 1 s, so it tries again.
                for (int i = 0; i < 10 && !got.WaitOne(0); i++)
                {
                    NamedPipeClient.SendMessage(job);
                    got.WaitOne(500);
                }
                Assert.True(got.WaitOne(0));
                return received;
            }
            finally
            {
                server.StopServer();
            }
        }

        [Fact]
        public void SecondStartHandsItsJobFileToTheRunningInstance()
        {
            string job = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "a b", "proof.job");
            Assert.Equal(job, SendToRunningInstance(job, path => { }));
        }

        [Fact]
        public void AJobFileThatFailsToImportDoesNotStopLaterOnes()
        {
            int calls = 0;
            string job = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "proof.job");
            Assert.Equal(job, SendToRunningInstance(job, path =>
            {
                if (Interlocked.Increment(ref calls) == 1)
                    throw new System.IO.IOException("import failed");
            }));
        }

        [Fact]
        public void ClosingTheWindowDisposesAPageAndItsViewOnce()
        {
            var view = new GUIWorking();
            view.TabPage = new GUIElementTabPage(view);
            view.TabPage.Dispose();
            Assert.True(view.IsDisposed);
        }
    }
}
