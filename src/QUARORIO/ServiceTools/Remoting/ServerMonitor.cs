/*
 * Starts, watches and stops a server process from outside, talking to it over pipes named after
 * the server name and the process id. Start either reuses a running copy whose status is "StandBy"
 * or launches the program. If the launched process has a different name, it is kept as a possible
 * parent, and the real server is found later among its children. Each Check call locates the
 * process, probes it with isAlive messages and moves Status through Starting, Running, Terminating
 * and their timeout states. Terminate asks the server to stop, and Check then confirms the exit.
 * The pipe client is static and shared by all monitors.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using BasicTools;
using BasicTools.Logging;

using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.ServiceTools.Remoting
{
    public class ServerMonitor : IServerMonitor
    {
        /// <summary>
        /// Shared by every instance; the sending methods create it when it is missing, and
        /// SearchStandbyServer always replaces it.
        /// </summary>
        private static PipeClient<StatusProviderMessage, string> _pipeClient;
        private string _serverProgramSpec;
        private string _serverName;
        /// <summary>
        /// Seconds allowed to reach Running after Start before the status becomes DidNotStart.
        /// </summary>
        private int _startUpTimeOut = 3;
        /// <summary>
        /// Seconds allowed in Terminating before the status becomes DidNotTerminate.
        /// </summary>
        private int _shutDownTimeOut = 3;
        private string _serverArguments;
        private ServerMonitorStatus _status;
        /// <summary>
        /// UTC time the current Starting or Terminating phase began, compared with the matching
        /// timeout.
        /// </summary>
        private DateTime _beginTransientState;
        /// <summary>
        /// Id of the watched server process, or 0 while none is known.
        /// </summary>
        private int _processId;
        /// <summary>
        /// Id of a launched process whose name differs from the program's; GetRunningProcess looks
        /// for a child of it.
        /// </summary>
        private int _potentialParentId;
        /// <summary>
        /// Limits the lookup by name to one attempt, unless a parent id is known.
        /// </summary>
        private bool _triedReconnect;
        /// <summary>
        /// When set, a process that is found is adopted only if it reports StandBy.
        /// </summary>
        private bool _isMultiInstance;

        /// <summary>
        /// Returns true only for a Success reply whose text is "StandBy"; exceptions from Send are
        /// not caught here.
        /// </summary>
        public static bool IsProcessInStandby(string serverName, 
            int processId,
            int timeout)
        {
            StatusProviderMessage message = new StatusProviderMessage
            {
                actionType = ServerActionTypes.GetServerStatus
            };

            if (_pipeClient == null)
            {
                _pipeClient = new PipeClient<StatusProviderMessage, string>();
            }
            var response = _pipeClient.Send(message, serverName + "_" + processId.ToString(), timeout);
            if (response.ResponseStatus == PipeResponseStatus.Success &&
                response.ResponseMessage == "StandBy")
            {
                return true;
            }

            return false;
        }

        public ServerMonitor(string serverProgramSpec, string serverName, string serverArguments)
        {
            _serverProgramSpec = serverProgramSpec;
            _serverName = serverName;
            _serverArguments = serverArguments;
        }

        public ServerMonitor(string serverProgramSpec, string serverName, string serverArguments, bool isMultiInstance)
            : this(serverProgramSpec, serverName, serverArguments)
        {
            _isMultiInstance = isMultiInstance;
        }

        private bool SearchStandbyServer()
        {
	        Process[] processes =
		        Process.GetProcessesByName(Path.GetFileNameWithoutExtension(_serverProgramSpec));

	        // Replaces the shared client with a new one before probing the candidates.
	        _pipeClient = new PipeClient<StatusProviderMessage, string>();

	        foreach (Process process in processes)
	        {
				try
				{
					StatusProviderMessage message = new StatusProviderMessage() { actionType = ServerActionTypes.GetServerStatus };

					// A process whose pipe fails or times out is skipped, and the first one
					// answering StandBy is taken.
					var response = _pipeClient.Send(message, _serverName + "_" + process.Id.ToString(), 1001);

					if (response !=null && response.ResponseStatus == PipeResponseStatus.Success &&
						response.ResponseMessage == "StandBy")
					{
						_processId = process.Id;
						return true;
					}
				}
				catch
				{
					//Node was not in standby mode
				}
	        }

        	return false;
        }

		private int GetRunningProcess(int parentProcessId)
        {
			int processId = 0;
	        Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(_serverProgramSpec));
	        if (processes.Length >= 1)
	        {
		        foreach (var proc in processes)
		        {
			        try
			        {
				        // With no parent id, the first process with the program's name is taken;
				        // otherwise only a child of that parent qualifies, and an error reading a
				        // parent id skips that process.
				        if (parentProcessId == 0 || NativeOSCalls.GetParentProcessIdForId(proc.Id) == parentProcessId)
				        {
					        processId = proc.Id;
							break;
				        }
			        }
			        catch
			        {
				        //ignore
			        }
                }
            }
			return processId;
        }

        private bool CheckConnection()
        {
            // The lookup runs only while no process is known: once on the first try, or on every
            // try while a launched parent's child is still awaited.
            if (_processId == 0)
            {
                if (!_triedReconnect || _potentialParentId != 0)
                {
                    _processId = GetRunningProcess(_potentialParentId);
                    if (_isMultiInstance)
                    {
                        // StartUpTimeOut minus one, converted to milliseconds, is passed as the pipe
                        // timeout. For example, the default of 3 gives 2000.
                        if (!IsProcessInStandby(_serverName, _processId, (_startUpTimeOut - 1) * 1000))
                        {
                            // In multi-instance mode, a process that is not in standby is not
                            // adopted.
                            _processId = 0;
                        }
                    }
                    _triedReconnect = true;
                }
            }
            return _processId != 0;
        }

        public bool Check()
        {
            // After termination has been requested, a process id that no longer resolves means the
            // process has exited, so NotRunning is reported without probing the pipe.
            if (_status == ServerMonitorStatus.Terminating || _status == ServerMonitorStatus.DidNotTerminate)
            {
                try
                {
                    Process.GetProcessById(_processId);
                }
                catch (ArgumentException)
                {
                    _status = ServerMonitorStatus.NotRunning;
                    //Node is shut down
                    return true;
                }
                catch
                {
                    //Node is still alive 
                }
            }

            // When no process is found, the result is NotRunning and false; every later path
            // returns true.
            if (!CheckConnection())
            {
                _status = ServerMonitorStatus.NotRunning;
                return false;
            }

            if (CheckAlive())
            {
                // A live reply during shutdown keeps the termination state so its timeout can
                // still expire.
                if (_status != ServerMonitorStatus.Terminating && _status != ServerMonitorStatus.DidNotTerminate)
                {
                    _status = ServerMonitorStatus.Running;
                }
            }
            else
            {
                if (_status == ServerMonitorStatus.Running)
                {
                    // A process lost while Running is reported as UnexpectedlyTerminated, and its
                    // id is kept.
                    _status = ServerMonitorStatus.UnexpectedlyTerminated;
                }
                else if (_status == ServerMonitorStatus.Terminating || _status == ServerMonitorStatus.DidNotTerminate)
                {
                    try
                    {
                        Process.GetProcessById(_processId);
                    }
                    catch (ArgumentException)
                    {
                        _status = ServerMonitorStatus.NotRunning;
                        //Node is shut down
                    }
                    catch
                    {
                        //Node is still alive
                    }
                }
                else if (_status != ServerMonitorStatus.Starting && _status != ServerMonitorStatus.DidNotStart)
                {
                    // In other states a missing reply clears the process id so the next call
                    // searches again, while Starting and DidNotStart keep the id and wait.
                    _status = ServerMonitorStatus.NotRunning;
                    _processId = 0;
                }
            }

            if (_status == ServerMonitorStatus.Starting)
            {
                // For example, with StartUpTimeOut 3, a start at 10:00:00 UTC becomes
                // DidNotStart from 10:00:03 if Running has not been reached.
                if (_beginTransientState.AddSeconds(_startUpTimeOut) <= DateTime.UtcNow)
                {
                    _status = ServerMonitorStatus.DidNotStart;
                }
            }
            else if (_status == ServerMonitorStatus.Terminating)
            {
                // After ShutDownTimeOut seconds in Terminating, the status becomes
                // DidNotTerminate, and later Check calls still watch for the exit.
                if (_beginTransientState.AddSeconds(_shutDownTimeOut) <= DateTime.UtcNow)
                {
                    _status = ServerMonitorStatus.DidNotTerminate;
                }
            }
            return true;
        }

        private bool CheckAlive()
        {
            bool isAlive = false;

            // Without a process id there is nothing to probe.
            if (_processId == 0)
            {
                return isAlive;
            }
            try
            {
                StatusProviderMessage message = new StatusProviderMessage() { actionType = ServerActionTypes.isAlive };
                
                if (_pipeClient == null)
                {
                    _pipeClient = new PipeClient<StatusProviderMessage, string>();
                }

                var response = _pipeClient.Send(message, _serverName + "_" + _processId.ToString(), 1500);

                if (response != null && response.ResponseStatus == PipeResponseStatus.Success)
                {
                    isAlive = true;
                }
                else
                {
                    // A failed first probe is retried up to 20 times, one second apart, so a
                    // silent server costs about 20 s of sleep plus each probe's timeout before
                    // false is returned.
                    for (int i = 1; !isAlive && i <= 20; i++)
                    {
                        Thread.Sleep(1000);
                        response = _pipeClient.Send(message, _serverName + "_" + _processId.ToString(), 1500 + i);
                        if (response != null && response.ResponseStatus == PipeResponseStatus.Success)
                        {
                            isAlive = true;
                        }
                    }
                }
            }
            catch
            {
                // After an exception, one more probe is made after 5 seconds, but the status is
                // set to NotRunning and false is returned whatever that probe shows.
                try
                {
                    if (_pipeClient != null)
                    {
                        Thread.Sleep(5000);
                        StatusProviderMessage message = new StatusProviderMessage() { actionType = ServerActionTypes.isAlive };

                        var response = _pipeClient.Send(message, _serverName + "_" + _processId.ToString(), 1502);

                        if (response != null && response.ResponseStatus == PipeResponseStatus.Success)
                        {
                            isAlive = true;
                        }
                    }
                }
                catch
                {

                }
                _status = ServerMonitorStatus.NotRunning;
                return false;
            }

            return isAlive;
        }

        public bool Start()
        {
          // A running StandBy process is reused, taking its id from SearchStandbyServer instead of
          // launching a new process.
          if (SearchStandbyServer())
          {
              _potentialParentId = 0;
              _status = ServerMonitorStatus.Starting;
              _beginTransientState = DateTime.UtcNow;
          }
          else
          {
	          string baseName = Path.GetFileNameWithoutExtension(_serverProgramSpec);
   	          try
              {
                  var process = Process.Start(
                      new ProcessStartInfo(_serverProgramSpec)
                      {
                          Arguments = _serverArguments,
                          UseShellExecute = false
                      });
                  // Example: for program "Node.exe", a started process named "node" is the server
                  // itself (the match ignores case), while one named "launcher" is only a parent,
                  // and Check finds the server id later.
                  if (String.Compare(baseName, process.ProcessName, true) == 0)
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
                  // A failed launch clears both ids and returns false without changing Status.
                  _processId = 0;
                  _potentialParentId = 0;
                  return false;
              }
          }
          return true;
        }

        public bool Terminate()
        {
            try
            {
                StatusProviderMessage message = new StatusProviderMessage() { actionType = ServerActionTypes.Terminate };

                if (_pipeClient == null)
                {
                    _pipeClient = new PipeClient<StatusProviderMessage, string>();
                }

                // An exception from the send, or a missing or unsuccessful reply, gives false.
                var response = _pipeClient.Send(message, _serverName + "_" + _processId.ToString(), 1003);

				// Terminating starts only when the server acknowledges the request, and Check then
				// waits for the process to exit, within ShutDownTimeOut.
				if (response != null && response.ResponseStatus == PipeResponseStatus.Success)
				{
					_status = ServerMonitorStatus.Terminating;
					_beginTransientState = DateTime.UtcNow;
					return true;
				}

            	return false;
            }
            catch
            {
            	return false;
            }
        }

        public ServerMonitorStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Check reads this value on each call, so a change also applies to a start already in
        /// progress.
        /// </summary>
        public int StartUpTimeOut
        {
            get { return _startUpTimeOut; }
            set { _startUpTimeOut = value; }
        }

        public int ShutDownTimeOut
        {
            get { return _shutDownTimeOut; }
            set { _shutDownTimeOut = value; }
        }

        /// <summary>
        /// 0 while no server process is known.
        /// </summary>
        public int ProcessID
        {
            get
            {
                return _processId;
            }
        }
    }
}
