/*
 * Runs a service as a pipe-controlled server that reports a status string and accepts control
 * messages. SetUp opens a pipe named after the server name and process id through ServerChannel.
 * MessageHandler answers status queries, stores status text, requests termination or confirms
 * liveness. Run starts the service only once that channel exists, then calls its SetUp, Serve and
 * WrapUp in order. Activate and StandBy set the status text that monitors read, and WrapUp
 * disposes the pipe before the base cleanup.
 */
using System;
using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.ServiceTools.Remoting
{
    public class Server: ServiceTools.Server
    {
        private readonly string _serverName;
        /// <summary>
        /// Status text returned for status requests; ServerMonitor treats the value "StandBy" as a
        /// process it may reuse.
        /// </summary>
        protected string _status = "Created";

        public Server(string serverName,
                      ref IService service,
                      IArgumentProvider argument)
            : base(ref service, argument)
        {
            _serverName = serverName;
        }

        public string ServerName
        {
            get { return _serverName; }
        }

         public string GetStatus()
         {
             return _status;
         }

         public override bool SetUp()
        {
            if (!base.SetUp())
                return false;

            ServerChannel.SetupChannel(_serverName);
            if (ServerChannel._instance != null)
            {
                // The handler is attached before Listen starts accepting messages.
                ServerChannel._instance._serverChannel.PipeMessage += MessageHandler;
                ServerChannel._instance._serverChannel.Listen();

                return true;
            }

        	return false;
        }

        private PipeResponse<string> MessageHandler(StatusProviderMessage request)
        {
            PipeResponseStatus res;
            string response = "";
            try
            {
                // Unknown action types and any exception in a branch give Failed; only the status
                // queries return text, and the other requests return an empty string.
                switch (request.actionType)
                {
                    case ServerActionTypes.SetStatus:
                        SetStatus(request.Status);
                        res = PipeResponseStatus.Success;
                        break;
                    case ServerActionTypes.GetServerStatus:
                    case ServerActionTypes.GetStatus:
                        response = GetStatus();
                        res = PipeResponseStatus.Success;
                        break;
                    case ServerActionTypes.Terminate:
                        RequestTermination();
                        res = PipeResponseStatus.Success;
                        break;
                    case ServerActionTypes.isAlive:
                        res = PipeResponseStatus.Success;
                        break;
                    default:
                        res = PipeResponseStatus.Failed;
                        break;
                }
            }
            catch (Exception)
            {
                res = PipeResponseStatus.Failed;
            }

            return new PipeResponse<string>() { ResponseStatus = res, ResponseMessage = response };
        }

        private void SetStatus(string actionType)
        {
            _status = actionType;
        }

        public override void Run()
        {
            // Without a channel from SetUp, the service is not run at all.
            if (!ServerChannel.IsActivated)
            {
                return;
            }

            if (!_service.SetUp())
                return;

            _service.Serve();
            _service.WrapUp();
        }

        public override void Activate()
        {
            _status = "Alive";
        }

        public override void StandBy()
        {
            _status = "StandBy";
        }

        public override void WrapUp()
        {
            if (ServerChannel._instance != null && ServerChannel._instance._serverChannel != null)
            {
                ServerChannel._instance._serverChannel.Dispose();
            }
            base.WrapUp();
        }
    }
}
