/*
 * The remoting Registrar does nothing on register or unregister. The remoting Server opens the
 * process's IPC server channel during SetUp, after the base setup succeeds. Run serves only when
 * that channel is active. It then calls the service's SetUp, Serve and WrapUp in that order, and
 * WrapUp is skipped when SetUp fails.
 */
namespace QUARORIO.ServiceTools.Remoting
{
	// purpose: not there yet server
	public class Registrar : IRegistrar
	{

		// --- IRegistrar interface ---
		public void Register()
		{ // do nothing
		}

		public void Unregister()
		{ // do nothing
		}
	}

	// purpose: server that sets up the remoting channel before hooking up the service
	public class Server : QUARORIO.ServiceTools.Server
	{
		public Server(string serverName, ref IService service, IArgumentProvider argument) :
			base(ref service, argument)
		{
			_serverName = serverName;
		}

		override public bool SetUp()
		{
			if (!base.SetUp())
			{
				return false;
			}

			ServerChannel.SetupChannel(_serverName);
			return true;
		}

		// start server processing
		override public void Run()
		{
			// Returns silently when SetUp was never called or the channel could not be created.
			if (!ServerChannel.IsActivated)
			{
				return;
			}

			if (!_service.SetUp())
			{
				return;
			}

			_service.Serve();

			_service.WrapUp();
		}

		private string _serverName;
	}
}
