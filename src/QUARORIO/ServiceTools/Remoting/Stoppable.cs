/*
 * Exposes the remote stop-and-ping endpoint of a server process. During SetUp, StoppableServer
 * first opens the channel through its base class. It then stores itself in Stoppable's static
 * field and registers a singleton Stoppable. WrapUp clears that field, after which remote
 * Terminate calls do nothing.
 */
using System;
using System.Runtime.Remoting.Channels.Ipc;

namespace QUARORIO.ServiceTools.Remoting
{
	// purpose: implements remoting to control and observe server
	public class Stoppable: System.MarshalByRefObject, IStoppable
	{
		public Stoppable()
		{
		}

		#region Static members

		public static void SetServer(ref Server inServer)
		{
			s_server = inServer;
		}

		public static void ResetServer()
		{
			s_server = null;
		}

		#endregion

		#region IStoppable implementation

		public void Terminate()
		{
			if (s_server == null) 
			{
				return;
			}

			s_server.RequestTermination();
		}

		/// <summary>
		/// Always reports true. Any call that gets here proves the process is reachable, and a
		/// failed call surfaces as an exception on the monitor side.
		/// </summary>
		public void IsAlive(ref bool outIsAlive)
		{
			outIsAlive = true;
		}
		#endregion

		private static Server s_server;
	}

	// purpose: server interface for stoppable and registration
	public class StoppableServer: Server
	{
		public StoppableServer(string serverName, ref IService service, IArgumentProvider argument) :
			base(serverName, ref service, argument)
		{}

		// --- implementetion of Server abstractions ---
		override public bool SetUp()
		{
			if (!base.SetUp()) 
			{
				return false;
			}

			Server localServerReference = this;
			Stoppable.SetServer(ref localServerReference);
			System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(Stoppable), 
				"QUARORIO.ServiceTools.Stoppable", System.Runtime.Remoting.WellKnownObjectMode.Singleton);
			return true;
		}

		override public void WrapUp()
		{
			Stoppable.ResetServer();
			base.WrapUp();
		}
	}
}
