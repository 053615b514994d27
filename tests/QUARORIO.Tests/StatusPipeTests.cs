using System;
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
    }
}
