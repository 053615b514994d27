// Remoting.cs

using QUARORIO.ServiceTools;
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace QUARORIO.ServiceTools.Remoting
{
	// purpose: look at the status of the server
	public class StatusMonitor
	{
		#region Constructor

		// prepare for talking to the server
		public StatusMonitor() 
		{
			// A RemotingException from registering the client channel is swallowed, so
			// construction still succeeds. Any other exception clears the field and propagates.
			try
			{
				_clientChannel = new IpcClientChannel();
				ChannelServices.RegisterChannel(_clientChannel, false);
			}
			catch (RemotingException)
			{
			}
			catch
			{
				_clientChannel = null;
				throw;
			}
		}

		#endregion

		#region Methods

		// ask server for status
		public String GetStatus(string serverName, int processId) 
		{
			IStatusProvider statusProviderObject;
			// Activator.GetObject only builds a proxy. An unreachable server shows up as an
			// exception from the call below, and that exception is turned into a null result.
			statusProviderObject = GetStatusProviderObject(serverName, processId);
			string status = null;
			try 
			{
				status = statusProviderObject.GetStatus();
			}
			catch 
			{
				return null;
			}
			return status;
		}

		#endregion

		#region Private members

		private IStatusProvider GetStatusProviderObject(string serverName, int processId)
		{
			return (IStatusProvider)Activator.GetObject(
				typeof(IStatusProvider),
				string.Format("ipc://{0}_{1}/QUARORIO.ServiceTools.StatusProvider",
				serverName, processId
				)
				);
		}

		private IpcClientChannel _clientChannel;
		#endregion
	}

	// status in form of a string that can be provided to the remote client object
	public class StatusProvider: MarshalByRefObject, IStatusProvider, ISession
	{
		/// <summary>
		/// Opens this process's server channel if none exists yet. It then publishes a single
		/// shared instance under the URI that StatusMonitor and StatusSession connect to.
		/// </summary>
		public static void Create(string serverName)
		{
			ServerChannel.SetupChannel(serverName);

			RemotingConfiguration.RegisterWellKnownServiceType(
				typeof(StatusProvider), 
				"QUARORIO.ServiceTools.StatusProvider", 
				WellKnownObjectMode.Singleton);
		}

		/// <summary>
		/// All state is static, so the remote singleton and local callers share the same status,
		/// session marker and alarm. s_lock guards the status string and the client id.
		/// </summary>
		public static void SetStatus(string status)
		{
			lock (s_lock) 
			{
				s_status = status;
			}
		}

		/// <summary>
		/// An AutoResetEvent that is set on log in, log out and printer-change signals. Each Set
		/// releases one waiter and then resets itself.
		/// </summary>
		public static System.Threading.WaitHandle Alarm
		{
			get 
			{
				return s_alarm;
			}
		}

		/// <summary>
		/// Zero is the no-session value. LogIn stores the caller's id and LogOut puts zero back.
		/// </summary>
		public static bool IsInSession
		{
			get 
			{
				lock (s_lock) 
				{
					return s_clientProcessId != 0;
				}
			}
		}

		#region ISession Members

		string QUARORIO.ServiceTools.IStatusProvider.GetStatus()
		{
			string retStatus;
			lock (s_lock) 
			{
				retStatus = s_status;
			}
			return retStatus;
		}

		void QUARORIO.ServiceTools.ISession.LogIn(int processId)
		{
			lock (s_lock) 
			{
				// set a marker for being in session
				s_clientProcessId = processId;
			}
			s_alarm.Set();
		}

		void QUARORIO.ServiceTools.ISession.SignalPrinterChanges()
		{
			s_alarm.Set();
		}

		/// <summary>
		/// Clears the marker to zero without comparing the passed process id with the one that
		/// logged in.
		/// </summary>
		void QUARORIO.ServiceTools.ISession.LogOut(int processId)
		{
			lock (s_lock) 
			{
				// unset a marker for being in session
				s_clientProcessId = 0;
			}
			s_alarm.Set();
		}
		#endregion

		private static string					s_status;
		private static readonly object			s_lock = new object();
		private static readonly AutoResetEvent	s_alarm = new AutoResetEvent(false);
		private static int						s_clientProcessId = 0;
	}

	// purpose: goes into standby, waits for some client to take over
	public class StandByMode: IDisposable, IArgumentProvider
	{
		/// <summary>
		/// A strategy returns true to accept a take-over. The accepted argument then becomes this
		/// object's Argument.
		/// </summary>
		public delegate bool TakeOverDelegate(string argument);

		private class Standby : MarshalByRefObject, IStandby
		{
			/// <summary>
			/// Reports standby until any attached handler has accepted a take-over. This object is
			/// the one remote clients see.
			/// </summary>
			public bool IsInStandby
			{
				get 
				{
					return !Dispatcher.Used;
				}
			}

			public bool TakeOver(string arguments)
			{
				return Dispatcher.HandleTakeOverRequest(arguments);
			}
		}

		/// <summary>
		/// Process-wide state shared by every StandByMode. Attach resets the used flag, so a new
		/// standby can accept again.
		/// </summary>
		private static class Dispatcher
		{
			private static bool _used = false;

			public static void Attach(TakeOverDelegate d)
			{
				_used = false;
				_takeOverHandler += d;
			}

			public static void Detach(TakeOverDelegate d)
			{
				_takeOverHandler -= d;
			}

			/// <summary>
			/// Calls the handlers in attach order until one accepts. After that, every later
			/// request returns false without calling anyone.
			/// </summary>
			public static bool HandleTakeOverRequest(string argument)
			{
				bool handled = false;
				if ( !_used )
				{
					foreach (TakeOverDelegate d in _takeOverHandler.GetInvocationList()) 
					{
						handled = d(argument);
						if (handled) 
						{
							_used = handled;
							break;
						}
					}
				}

				return handled;
			}
			
			public static bool Used
			{
				get 
				{
					return _used;
				}
			}

			private static event TakeOverDelegate _takeOverHandler;
		}

		public StandByMode(string serverName) 
		{
			_serverName = serverName;
		}

		/// <summary>
		/// Blocks the calling thread until a take-over is accepted or the object is disposed. The
		/// channel is opened and the Standby object registered before the handler is attached, so
		/// requests have somewhere to arrive. Returns true only when a take-over was accepted. A
		/// wait ended by Dispose returns false.
		/// </summary>
		public bool GoToStandbyMode(TakeOverDelegate takeOverStrategy) 
		{
			try 
			{
				_takeOverStrategy = takeOverStrategy;
				ServerChannel.SetupChannel(_serverName);

				RemotingConfiguration.RegisterWellKnownServiceType(
					typeof(Standby), 
					"QUARORIO.ServiceTools.Standby", 
					WellKnownObjectMode.Singleton);

				Dispatcher.Attach(TakeOverHandler);
				
				// The finally block detaches the handler however the wait ends, so a finished
				// standby no longer answers requests.
				_released.WaitOne();
			}
			finally 
			{
				_takeOverStrategy = null;
				Dispatcher.Detach(TakeOverHandler);
			}

			return _used;
		}

		public void Dispose()
		{
			if (!_disposed) 
			{
				DoDispose();
			}
		}

		#region Argument provider interface

		public string Argument 
		{
			get 
			{
				return _argument;
			}
		}

		#endregion

		#region Implementation
		/// <summary>
		/// With no strategy, every request is accepted. When a request is accepted, this stores the
		/// argument, marks the object used and releases the waiting GoToStandbyMode.
		/// </summary>
		private bool TakeOverHandler(string argument)
		{
			bool handled = true;

			if (_takeOverStrategy != null) 
			{
				handled = _takeOverStrategy(argument);
			}
			if (handled) 
			{
				_argument = argument;
				_used = true;
				_released.Set();
			}
			
			return handled;
		}

		/// <summary>
		/// Setting _released wakes a thread still blocked in GoToStandbyMode, which then returns
		/// false.
		/// </summary>
		private void DoDispose()
		{
			_disposed = true;
			_takeOverStrategy = null;
			Dispatcher.Detach(TakeOverHandler);
			_released.Set();
		}

		~StandByMode() 
		{
			if (!_disposed) 
			{
				DoDispose();
			}
		}

		private ManualResetEvent _released = new ManualResetEvent(false);

		private string _serverName;
		private bool _disposed;
		private TakeOverDelegate _takeOverStrategy;
		private bool _used;
		private string _argument;
		#endregion
	}

	/// <summary>
	/// Holds at most one IPC server channel per process. Only the first SetupChannel call creates
	/// it, and later calls with another name are ignored.
	/// </summary>
	internal class ServerChannel
	{
		#region Public members

		// Setup single server channel 
		public static void SetupChannel(string serverName)
		{
			if (_instance == null) 
			{
				// If the ChannelInstance constructor throws, _instance stays null, so a later call
				// tries again.
				_instance = new ChannelInstance(serverName);
			}
		}

		public static bool IsActivated
		{
			get 
			{
				return (_instance != null && _instance.IsActivated);
			}
		}
		#endregion
        
		#region Implementation

		private class ChannelInstance
		{
			public ChannelInstance(string serverName)
			{
				_serverName = serverName;
				Process process = Process.GetCurrentProcess();

				// The port name is the server name plus "_" plus the process id. Client URLs are
				// built the same way, which is how a monitor reaches one specific process.
				string portName = _serverName+"_"+process.Id;
				try 
				{
					IDictionary props = new Hashtable();
					props["name"] = serverName;
					props["machineName"] = "localhost";
					props["portName"] = portName;
					props["typeFilterLevel"] = TypeFilterLevel.Low;
					// With exclusiveAddressUse false, the port is not claimed exclusively by this
					// channel.
					props["exclusiveAddressUse"] = false;


					IClientChannelSinkProvider clientConnectionSink = new BinaryClientFormatterSinkProvider();
					IServerChannelSinkProvider serverConnectionSink = new BinaryServerFormatterSinkProvider();
					((BinaryServerFormatterSinkProvider)serverConnectionSink).TypeFilterLevel = TypeFilterLevel.Low;

					_serverChannel = new IpcServerChannel(props, serverConnectionSink);
					ChannelServices.RegisterChannel(_serverChannel, false);
				}
				catch 
				{
					_serverChannel = null;
					throw;
				}
			}

			public bool IsActivated
			{
				get 
				{
					return _serverChannel != null;
				}
			}

			private string _serverName;
			private IpcServerChannel _serverChannel;
		}

		private static ChannelInstance _instance;

		#endregion
	}

	// purpose: prepare session, terminate session
	public class StatusSession
	{
		#region Constructor

		// prepare for talking to the server
		public StatusSession() 
		{
			try
			{
				_clientChannel = new IpcClientChannel();
				ChannelServices.RegisterChannel(_clientChannel, false);
			}
			catch (RemotingException)
			{
			}
			catch
			{
				_clientChannel = null;
				throw;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// True only after a LogIn that found a running pool server, and false again after a LogOut
		/// that found one.
		/// </summary>
		public bool IsLoggedIn 
		{
			get;
			private set;
		}

		// log in before using service
		public void LogIn()
		{
			// When no pool server is found, nothing is sent and IsLoggedIn keeps its old value.
			// The same holds for LogOut.
			ISession session = GetStatusProviderObject();
			if (session != null)
			{
				using (Process currentProcess = Process.GetCurrentProcess())
				{
					session.LogIn(currentProcess.Id);
					IsLoggedIn = true;
				}
			}
        }

        // log out when service is finished
        public void LogOut()
        {
            ISession session = GetStatusProviderObject();
            if (session != null)
            {
                session.LogOut(Process.GetCurrentProcess().Id);
                IsLoggedIn = false;
            }
        }

        // send message to signal changed printer configuration
        public void SignalPrinterChanges()
        {
            // Does nothing when no pool server is found.
            GetStatusProviderObject()?.SignalPrinterChanges();
        }

        /// <summary>
        /// Looks for a process named "pool" whose main module lives in the same directory as this
        /// assembly, comparing the paths without regard to case. Processes whose module cannot be
        /// read are skipped. Every inspected Process object is disposed. Returns null when no match
        /// is found.
        /// </summary>
        private ISession GetStatusProviderObject()
		{
			int processId = 0;
			// try find running pool server
			Process[] list = Process.GetProcessesByName("pool");
			if (list != null)
			{
				foreach (var process in list)
				{
					try
					{
						using (process)
						{
							using (ProcessModule mainModule = process.MainModule)
							{
								if (mainModule != null)
								{
									string sFileName = mainModule.FileName;
									if (!String.IsNullOrEmpty(sFileName))
									{
										string dirName = System.IO.Path.GetDirectoryName(sFileName);
										string executableDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
										if (executableDir.ToLower() == dirName.ToLower())
										{
											processId = process.Id;
											break;
										}
									}
								}
							}

						}
					}
					catch (Exception)
					{
					}
				}
			}

			if (processId != 0)
			{
				// ok found it
				return GetStatusProviderObject("Pool.exe", processId);
			}
			return null;
		}

		private ISession GetStatusProviderObject(string serverName, int processId)
		{
			return (ISession)Activator.GetObject(
				typeof(ISession),
				string.Format("ipc://{0}_{1}/QUARORIO.ServiceTools.StatusProvider",
				serverName, processId)
				);
		}

		private IpcClientChannel _clientChannel;
		#endregion
	}
}
