// Server.cs


namespace QUARORIO.ServiceTools
{
	// purpose: the server object that provides the transport layer abstraction
	public abstract class Server: IServer
	{
		/// <summary>
		/// The argument text is read once here, so the provider must already hold its final
		/// argument.
		/// </summary>
		public Server(ref IService service, IArgumentProvider argument)
		{
			_service = service;
			_argument = argument.Argument;
		}

		protected string Argument 
		{
			get 
			{
				return _argument;
			}
		}

		public virtual bool SetUp()
		{
			return true;
		}

		public abstract void Run();

		public virtual void WrapUp() 
		{
		}

		/// <summary>
		/// Only forwards the request. The service decides when Serve returns.
		/// </summary>
		public void RequestTermination() 
		{
			_service.RequestTermination();
		}

		protected IService _service;
		private string _argument;
	}
}
