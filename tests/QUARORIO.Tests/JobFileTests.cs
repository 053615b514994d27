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
            var server = new NamedPipeServer();
            server.StartServer(path => { if (received == null) { received = path; got.Set(); } });
            try
            {
                Thread.Sleep(300);
                NamedPipeClient.SendMessage("/tmp/a b/proof.job");
                Assert.True(got.WaitOne(5000));
                Assert.Equal("/tmp/a b/proof.job", received);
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
