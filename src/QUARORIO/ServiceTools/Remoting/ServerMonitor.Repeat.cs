/*
 * Starts a server program, or reuses one, and tracks its state through remoting. Start first
 * offers the arguments to any standby process with the same executable name, and only launches a
 * new process if none accepts. Check is meant to be polled. It finds the process when needed,
 * pings it through the Stoppable proxy and moves the status between Starting, Running, Terminating
 * and the failure states. Timeouts fire only during such a poll. Terminate asks the remote
 * Stoppable to stop, and the following Check calls watch for the process to disappear.
 */
using QUARORIO.ServiceTools;
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace QUARORIO.ServiceTools.Remoting
{
	// purpose: control and observe status of a server via remoting
	public class ServerMonitor: IServerMonitor
	{
		#region Construction
		// create control object
		public ServerMonitor(string serverProgramSpec, string serverName, string serverArguments) 
		{
			_serverProgramSpec = serverProgramSpec;
			_serverName = serverName;
			_serverArguments = serverArguments;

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

        #region Implementation

        // purpose: determines weather a process is lingering in standby and awaiting
        //    to be taken over by another one
        private bool SearchStandbyServer() 
		{
			// For each process with the executable's name, a take-over is tried up to twice with
			// 100 ms between attempts. Exceptions, such as a process with no standby object, count
			// as a failed attempt.
			string executableName = System.IO.Path.GetFileNameWithoutExtension(_serverProgramSpec);
			Process[] processesAlive = Process.GetProcessesByName(executableName);
			
			foreach (Process p in processesAlive) 
			{
				for (var i=0 ; i<2 ; ++i) 
				{
					try
					{
						IStandby standby = GetStandbyObject(p.Id);
						if (standby != null)
						{
							if (standby.TakeOver(_serverArguments)) 
							{
								_processId = p.Id;
								return true;
							}
						}
						else 
						{
							break;
						}
					}
					catch 
					{
						// continue trying...
					}
					System.Threading.Thread.Sleep(100);
				}
			}
			return false;
		}

		// purpose: determines process from executable name, if it is running
		private int GetRunningProcess(int parentProcessId)
		{
			int processId = 0;
			string executableName = System.IO.Path.GetFileNameWithoutExtension(_serverProgramSpec);
			Process[] processesAlive = Process.GetProcessesByName(executableName);
			if (processesAlive.Length >= 1) 
			{
				foreach (Process p in processesAlive) 
				{
					try
					{
						if ( parentProcessId == 0 
							|| global::BasicTools.NativeOSCalls.GetParentProcessIdForId(p.Id) == parentProcessId)
						{									
							processId = p.Id;
							break;
						}
					}
					catch 
					{}
				}
			}

			return processId;
		}

		private IStoppable GetStoppableObject(int processId)
		{
			return (IStoppable)Activator.GetObject(
				typeof(IStoppable),
				string.Format("ipc://{0}_{1}/QUARORIO.ServiceTools.Stoppable",
				_serverName, processId
				)
				);
		}

		private IStandby GetStandbyObject(int processId)
		{
			return (IStandby)Activator.GetObject(
				typeof(IStandby),
				string.Format("ipc://{0}_{1}/QUARORIO.ServiceTools.Standby",
				_serverName, processId)
				);
		}

		/// <summary>
		/// While no process is known, this searches once when there is no potential parent. When a
		/// launcher was started, it searches on every call until that launcher's child appears.
		/// </summary>
		private bool CheckConnection() 
		{
			if (_processId == 0) 
			{
				if (!_triedReconnect || _potentialParentId != 0) 
				{
					_processId = GetRunningProcess(_potentialParentId);
					_triedReconnect = true;
				}
			}
			return _processId != 0;
		}

		/// <summary>
		/// Returns false only when no process is known, and sets NotRunning in that case. Otherwise
		/// the status is updated and true is returned, even if the server is no longer alive.
		/// </summary>
		public bool Check()
		{
			// did we already find the server?
			if (!CheckConnection()) 
			{
				_status = ServerMonitorStatus.NotRunning;
				return false;
			}

			// check whether i can talk to it
			if (CheckAlive()) 
			{
				if (_status != ServerMonitorStatus.Terminating
					&& _status != ServerMonitorStatus.DidNotTerminate) 
				{
					_status = ServerMonitorStatus.Running;
				}
			}
			else if (_status  == ServerMonitorStatus.Running) 
			{
				// A process that was Running and no longer answers is reported as
				// UnexpectedlyTerminated, and its id is kept.
				_status = ServerMonitorStatus.UnexpectedlyTerminated;
			}
			else if (_status == ServerMonitorStatus.Terminating
				|| _status == ServerMonitorStatus.DidNotTerminate) 
			{
				// request exit now, check separately during loop
				try 
				{
					// GetProcessById throws ArgumentException once the process is gone. Only then
					// does a terminating server count as NotRunning.
					Process.GetProcessById(_processId);
				}
				catch (ArgumentException)
				{
					_status = ServerMonitorStatus.NotRunning;
				}
				catch 
				{}
			}
			else if (_status != ServerMonitorStatus.Starting
				&& _status != ServerMonitorStatus.DidNotStart) 
			{
				// Any other unreachable state forgets the process id, so the next Check searches
				// again. A non-remoting failure in CheckAlive has already set NotRunning, so it
				// lands here and not in UnexpectedlyTerminated.
				_status = ServerMonitorStatus.NotRunning;
				_processId = 0;
			}

			if (_status == ServerMonitorStatus.Starting) 
			{
				// Timeouts are in seconds from the last Start or Terminate. With the default of 3,
				// a server still Starting at a Check three or more seconds later becomes
				// DidNotStart.
				if (_beginTransientState.AddSeconds(_startUpTimeOut) <= DateTime.UtcNow) 
				{
					_status = ServerMonitorStatus.DidNotStart;
				}
			}
			else if (_status == ServerMonitorStatus.Terminating) 
			{
				if (_beginTransientState.AddSeconds(_shutDownTimeOut) <= DateTime.UtcNow) 
				{
					_status = ServerMonitorStatus.DidNotTerminate;
				}
			}
			return true;
		}

        public static bool IsProcessInStandby(string serverName, int processId)
        {
            // A temporary monitor is used only to build the proxy. If no standby object answers,
            // the remote call throws to the caller.
            ServerMonitor serverMonitor = new ServerMonitor(string.Empty, serverName, string.Empty);
            IStandby standby = serverMonitor.GetStandbyObject(processId);
            return standby != null && standby.IsInStandby;

        }
		// execute check for being alive: try remoting pingback
		private bool CheckAlive()
		{
			IStoppable stoppable = GetStoppableObject(_processId);
			
			bool bIsAlive = false;
			// retry 3 times in case of flickering remoting channel
			bool bDoRetry = true;
			int tryCount = 0;
			// Only RemotingException is retried, at most three times with 500 ms pauses, so one
			// call can block for about 1.5 s. Any other exception sets NotRunning directly.
			while (tryCount < 3 && bDoRetry) 
			{
				try
				{
					stoppable.IsAlive(ref bIsAlive);
					bDoRetry = false;
				}
				catch (RemotingException)
				{
					bIsAlive = false;
					++tryCount;
					System.Threading.Thread.Sleep(500);
				}
				catch 
				{
					_status = ServerMonitorStatus.NotRunning;
					return false;
				}

			};

			return bIsAlive; 
		}

		// start the server
		public bool Start() 
		{
            if (SearchStandbyServer()) 
			{
				// A standby server that accepted already has its id set by SearchStandbyServer.
				// Only the timer and status are started here.
				_potentialParentId = 0;
				_status = ServerMonitorStatus.Starting;
				_beginTransientState = DateTime.UtcNow;
			}
			else 
			{
				string executableName = System.IO.Path.GetFileNameWithoutExtension(_serverProgramSpec);
				try
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(_serverProgramSpec);
					startInfo.Arguments = _serverArguments;
					startInfo.UseShellExecute = false ;			// workaround for .NET bug
					Process process = Process.Start(startInfo);
					// If the started process has the expected name, it is the server. Otherwise it
					// is treated as a launcher, and CheckConnection later looks for its child.
					if (String.Compare(executableName, process.ProcessName, true) == 0) 
					{
						_processId = process.Id;
						_potentialParentId = 0;
					}
					else 
					{
						_processId = 0;
						_potentialParentId = process.Id;
					}
					_status = ServerMonitorStatus.Starting;
					_beginTransientState = DateTime.UtcNow;
				}
				catch 
				{
					_processId = 0;
					_potentialParentId = 0;
					return false;
				}
			}
			return true;
		}

		// terminate the process
		public bool Terminate()
		{
			IStoppable stoppable;
			// Uses the current process id. With id 0 the proxy points at a port no server uses, so
			// the call fails and false is returned.
			stoppable = GetStoppableObject(_processId);

			try 
			{
				stoppable.Terminate();
				_status = ServerMonitorStatus.Terminating;
				_beginTransientState = DateTime.UtcNow;
			}
			catch 
			{
				return false;
			}

			return true;
		}

		public ServerMonitorStatus Status
		{
			get 
			{
				return _status;
			}
		}

		/// <summary>
		/// Seconds that a server may stay in Starting before Check reports DidNotStart.
		/// </summary>
		public int StartUpTimeOut 
		{
			get 
			{
				return _startUpTimeOut;
			}
			set 
			{
				_startUpTimeOut = value;
			}
		}

		/// <summary>
		/// Seconds that a server may stay in Terminating before Check reports DidNotTerminate.
		/// </summary>
		public int ShutDownTimeOut 
		{
			get 
			{
				return _shutDownTimeOut;
			}
			set 
			{
				_shutDownTimeOut = value;
			}
		}

		public int ProcessID 
		{
			get 
			{
				return _processId;
			}
		}

		private IpcClientChannel _clientChannel;
		private string _serverProgramSpec;
		private string _serverName;
		private string _serverArguments;
		private ServerMonitorStatus _status = ServerMonitorStatus.NotRunning;
		private DateTime _beginTransientState;
		private int _processId = 0;
		private int _potentialParentId = 0;
		private bool _triedReconnect = false;

		// when timeout expires during check the service state was not reached yet
		private int _startUpTimeOut = 3;
		private int _shutDownTimeOut = 3;

		#endregion
	}
}
