/*
 * Holds one process-wide pipe server for status messages, named after the server name and the
 * current process id. SetupChannel replaces any earlier instance with a new one, and IsActivated
 * reports whether a channel exists.
 */
using System.Diagnostics;
using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.ServiceTools.Remoting
{
    internal class ServerChannel
    {
        public class ChannelInstance
        {
            private string _serverName;
            public PipeServer<StatusProviderMessage, string> _serverChannel;

            public ChannelInstance(string serverName)
            {
                _serverName = serverName;
                Process process = Process.GetCurrentProcess();
			    // Example: server name "Svc" in process 4120 gives pipe "Svc_4120", which
			    // ServerMonitor builds the same way.
			    var pipeName = _serverName + "_" + process.Id.ToString();

				try
				{
					_serverChannel = new PipeServer<StatusProviderMessage, string>(pipeName);
				}
                catch
				{
					_serverChannel = null;
					throw;
				}
			}

	        public bool IsActivated
	        {
				get { return _serverChannel != null; }
	        }
        }

        public static ChannelInstance _instance;

        public static ChannelInstance SetupChannel(string serverName)
        {
            if (_instance != null)
            {
                _instance = null;
            }

            _instance = new ChannelInstance(serverName);

            return _instance;
        }

        public static bool IsActivated
        {
            get { return _instance != null && _instance.IsActivated; }
        }
    }

	
}
