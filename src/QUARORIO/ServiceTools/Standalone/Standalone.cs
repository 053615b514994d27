// Standalone.cs


namespace QUARORIO.ServiceTools.Standalone
{
	// purpose: registrar for standalone application - does nothing
	public class Registrar : IRegistrar
	{
		#region Methods

		public void Register()
		{}	// do nothing

		public void Unregister() 
		{}	// do nothing

		#endregion
	}

	// purpose: standalone server does nothing but hooking up the service
	public class Server : QUARORIO.ServiceTools.Server
	{
		/// <summary>
		/// No channel is opened, so this server offers no remote stop or status and Run relies
		/// entirely on the service.
		/// </summary>
		public Server(ref IService service, IArgumentProvider argument) : 
			base(ref service, argument)
		{}

		// start server processing
		override public void Run()
		{
			// Runs on the calling thread. WrapUp is skipped when SetUp fails.
			if ( !_service.SetUp() ) 
			{
				return;
			}

			_service.Serve();

			_service.WrapUp();
		}
	}
}
