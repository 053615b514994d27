/*
 * Asks a status server for its current status over a pipe named after the server and its process
 * id. GetStatus does this synchronously through PipeClient, and GetStatusAsync blocks on
 * PipeClientAsync. Both return the reply's ResponseMessage, where StatusProvider puts the status
 * text. They return null if an exception escapes.
 */
using System;
using BasicTools.Logging;
using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.ServiceTools.Remoting
{
    public class StatusMonitor
    {
        private PipeClient<StatusProviderMessage, string> _clientChannel;
        private PipeClientAsync<StatusProviderMessage, string> _clientAsync;
        StatusProviderMessage message;
        public StatusMonitor()
        {
            try
            {
                _clientChannel = new PipeClient<StatusProviderMessage, string>();
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                _clientChannel = null;
                // The exception is logged and rethrown, so a StatusMonitor is never constructed
                // without its client.
                throw;
            }
        }

        public string GetStatus(string serverName, int processId)
        {
            try
            {
                // Recreates the client if it is null, so a later call still works.
                if (_clientChannel == null)
                {
                    _clientChannel = new PipeClient<StatusProviderMessage, string>();
                }
                message = new StatusProviderMessage{ Status = serverName, actionType = ServerActionTypes.GetStatus };
                // Example: server "Pool.exe" and process 4200 give the channel "Pool.exe_4200".
                string channelName = string.Format("{0}_{1}", serverName, processId);
                // The connect timeout is 1004 ms. When the call fails, PipeClient puts the error
                // text or "throttling reconnects" in ResponseMessage, so this returns that text
                // and not null.
                PipeResponse <string> response = _clientChannel.Send(message, channelName, 1004);
                return (response.ResponseMessage);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return null;
            }
        }

        public string GetStatusAsync(string serverName, int processId)
        {
            try
            {
                if (_clientAsync == null)
                {
                    _clientAsync = new PipeClientAsync<StatusProviderMessage, string>();
                }
                message = new StatusProviderMessage { Status = serverName, actionType = ServerActionTypes.GetStatus };
                string channelName = string.Format("{0}_{1}", serverName, processId);
                // This blocks the calling thread until the async send finishes. It uses
                // PipeClientAsync's default 1000 ms timeout and has no reconnect throttle.
                PipeResponse<string> response = _clientAsync.SendAsync(message, channelName).GetAwaiter().GetResult();
                return (response.ResponseMessage);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return null;
            }
        }

    }
}
