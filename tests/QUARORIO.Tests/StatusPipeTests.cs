using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using QUARORIO.ServiceTools.Remoting;
using QUARORIO.ServiceTools.Remoting.Connection;
using Xunit;

namespace QUARORIO.Tests
{
    // A service's status pipe: the client's request reaches the server's handler whole and its answer comes back,
    // both longer than one read of the pipe.
    public class StatusPipeTests
    {
        [Fact]
        public void RequestAndAnswerCrossThePipe()
        {
            string pipeName = "QUARORIO.Tests_" + Guid.NewGuid().ToString("N");
            string status = new string('ä', 3000);
            using (var server = new PipeServer<StatusProviderMessage, string>(pipeName))
            {
                server.PipeMessage += request => new PipeResponse<string> { ResponseStatus = PipeResponseStatus.Success, ResponseMessage = request.Status + "!" };
                server.Listen();

                var response = new PipeClient<StatusProviderMessage, string>().Send(new StatusProviderMessage { actionType = ServerActionTypes.SetStatus, Status = status }, pipeName, 5000);

                Assert.Equal(PipeResponseStatus.Success, response.ResponseStatus);
                Assert.Equal(status + "!", response.ResponseMessage);
            }
        }

        // The pool status that the cloud uploads read their account from (PoolStatusMonitor) while no pool process runs:
        // no status, as the status monitor reports one it can't get, not an exception.
        [Fact]
        public void PoolStatusWithoutAPoolProcessIsNone()
        {
            Assert.Empty(Process.GetProcessesByName("Pool"));
            Assert.Null(new QUARORIO.ServiceTools.PoolStatusMonitor().GetStatus());
        }

        // A multi-instance monitor with the default start-up timeout of 3 s waits up to 2 s for a standby server that
        // opens its status pipe a moment after it is found.
        [Fact]
        public void MultiInstanceMonitorFindsStandbyServerStillOpeningItsPipe()
        {
            string serverName = "QUARORIO.Tests_" + Guid.NewGuid().ToString("N");
            string serverSpec = Path.Combine(Path.GetTempPath(), "qsm" + Guid.NewGuid().ToString("N").Substring(0, 8));
            File.Copy("/bin/sleep", serverSpec);
            Process process = Process.Start(new ProcessStartInfo(serverSpec, "30") { UseShellExecute = false });
            var server = new PipeServer<StatusProviderMessage, string>(serverName + "_" + process.Id);
            server.PipeMessage += request => new PipeResponse<string> { ResponseStatus = PipeResponseStatus.Success, ResponseMessage = "StandBy" };
            var opening = new Timer(_ => server.Listen(), null, 300, Timeout.Infinite);
            try
            {
                var monitor = new ServerMonitor(serverSpec, serverName, "", true);

                Assert.True(monitor.Check());
                Assert.Equal(process.Id, monitor.ProcessID);
            }
            finally
            {
                opening.Dispose();
                server.Dispose();
                process.Kill();
                File.Delete(serverSpec);
            }
        }
    }
}
