/*
 * Sends a message with its status set to true over the GMGEXE pipe channel, creating the pipe
 * client on first use.
 */
namespace quarorio
{
    using System;
    using BasicTools.Logging;
    using QUARORIO.ServiceTools.Remoting.Connection;
    using QUARORIO.ServiceTools.Remoting.Connection.Messages;

    class QUARORIOExeClient
    {
        PipeClient<GMGEXEMessage, String> _pipeClient;

        public QUARORIOExeClient()
        {

        }

        public void Start()
        {
            try
            {
                GMGEXEMessage exeMessage = new GMGEXEMessage();
                exeMessage.status = true;

                // The client created here is reused by later calls. Any failure while building or
                // sending is only logged and not rethrown, so callers get no sign of it.
                if (_pipeClient == null)
                {
                    _pipeClient = new PipeClient<GMGEXEMessage, string>();
                }

                _pipeClient.Send(exeMessage, PipeChannels.GMGEXE, 200);
            }
            catch (Exception ex)
            {
                Logging.Log("Sending the message is failed:" + ex);
            }
        }
    }
}
