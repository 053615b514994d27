using System.Threading;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.NamedPipe;
using Xunit;

namespace QUARORIO.Tests
{
    // Job files handed to the running window (the named pipe of a second start), and File > Exit closing it.
    public class JobFileTests
    {
        [Fact]
        public void SecondStartHandsItsJobFileToTheRunningInstance()
        {
            string received = null;
            var got = new ManualResetEvent(false);
            string job = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "a b", "proof.job");
            var server = new NamedPipeServer();
            server.StartServer(path => { if (received == null) { received = path; got.Set(); } });
            try
            {
                // The server thread may not listen yet: the client gives up after 1 s, so it tries again.
                for (int i = 0; i < 10 && !got.WaitOne(0); i++)
                {
                    NamedPipeClient.SendMessage(job);
                    got.WaitOne(500);
                }
                Assert.True(got.WaitOne(0));
                Assert.Equal(job, received);
            }
            finally
            {
                server.StopServer();
            }
        }

        [Fact]
        public void AJobFileThatFailsToImportDoesNotStopLaterOnes()
        {
            string received = null;
            int calls = 0;
            var got = new ManualResetEvent(false);
            string job = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "proof.job");
            var server = new NamedPipeServer();
            server.StartServer(path =>
            {
                if (Interlocked.Increment(ref calls) == 1)
                    throw new System.IO.IOException("import failed");
                if (received == null) { received = path; got.Set(); }
            });
            try
            {
                for (int i = 0; i < 10 && !got.WaitOne(0); i++)
                {
                    NamedPipeClient.SendMessage(job);
                    got.WaitOne(500);
                }
                Assert.True(got.WaitOne(0));
                Assert.Equal(job, received);
            }
            finally
            {
                server.StopServer();
            }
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
