// Service.cs


namespace QUARORIO.ServiceTools
{
	// the implementation base of an actual service
	public abstract class Service: IService
	{
		/// <summary>
		/// All three flags start false and are volatile. A flag set on one thread, such as a
		/// termination request that arrives through the server, is then seen by a serving loop
		/// polling it on another thread.
		/// </summary>
		public Service() 
		{
			_isTerminationRequested = false;
			_isRunning = false;
			_isTerminated = false;
		}

		public abstract bool SetUp();
		/// <summary>
		/// Only sets the flag. A Serve implementation has to poll IsTerminationRequested to stop.
		/// </summary>
		public void RequestTermination() 
		{
			IsTerminationRequested = true;
		}
		public abstract void Serve();
		public abstract void WrapUp();

		// active state
		public bool IsTerminationRequested 
		{
			get 
			{
				return _isTerminationRequested;
			}
			set 
			{
				_isTerminationRequested = value;
			}
		}

		public bool IsRunning 
		{
			get 
			{
				return _isRunning;
			}
			set 
			{
				_isRunning = value;
			}
		}

		public bool IsTerminated 
		{
			get 
			{
				return _isTerminated;
			}
			set 
			{
				_isTerminated = value;
			}
		}

		private volatile bool _isTerminationRequested;
		private volatile bool _isRunning;
		private volatile bool _isTerminated;
	}
}
