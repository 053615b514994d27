/*
 * Client side of the session protocol. It finds running processes named "pool" whose executable
 * sits in this assembly's folder. It then sends log-in, log-out or printer-change messages,
 * carrying this process's id, to the pipe "Pool.exe_<id>" of the first such process. IsLoggedIn
 * changes only when a log-in or log-out gets a Success reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BasicTools.Logging;
using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.ServiceTools.Remoting
{
    public class StatusSession 
    {
        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// The process id is read once in the constructor and sent with every action.
        /// </summary>
        private readonly int _currentProcessId;

        #region Constructors..
        public StatusSession()
        {
            using (Process process = Process.GetCurrentProcess())
            {
                _currentProcessId = process.Id;
            }
        }
        #endregion

        #region Methods..
        /// <summary>
        /// Status changed Log in
        /// </summary>
        public void LogIn()
        {
            // A failed log-in leaves IsLoggedIn as it was.
            if (PerformRemoteAction(_currentProcessId, ServerActionTypes.LogIn))
            {
                IsLoggedIn = true;
            }
            
        }

        public void LogOut()
        {
            if (PerformRemoteAction(_currentProcessId, ServerActionTypes.LogOut))
            {
                IsLoggedIn = false;
            }
        }

        public void SignalPrinterChanges()
        {
            // The result is ignored, so a printer-change signal that fails goes unnoticed.
            PerformRemoteAction(_currentProcessId, ServerActionTypes.SignalPrinterChanges);
        }

        private bool PerformRemoteAction(int PId, ServerActionTypes AType)
        {
            // The path is lowercased so the folder comparison below ignores case. Separators and
            // the exact path form must still match.
            string baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).ToLower();
            List<int> listOfPool = new List<int>();
            var processlist = Process.GetProcessesByName("pool");
            if (processlist != null)
            {

                foreach (var process in processlist)
                {
                    try
                    {
                        using (process)
                        {
                            // Reading MainModule can throw, for example when access is denied. The
                            // catch below skips such processes.
                            using (ProcessModule module = process.MainModule)
                            {
                                string fileName = module?.FileName;

                                if (!string.IsNullOrEmpty(fileName))
                                {
                                    string currentPath = Path.GetDirectoryName(fileName);
                                    // Example: base folder "c:\app" matches a pool process at
                                    // "C:\App\pool.exe".
                                    if (baseDirectory == currentPath.ToLower())
                                    {
                                        listOfPool.Add(process.Id);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // mostly acess to path problem
                    }
                }

            }
            // The loop returns the first matching process's result, whether it succeeded or not.
            // Later processes are tried only if ChangeStatus throws.
            foreach (int PoolId in listOfPool)
            {
                try
                {
                    // Example: pool process 1234 is reached on the pipe "Pool.exe_1234".
                    return (ChangeStatus(string.Concat("Pool.exe_", PoolId.ToString()), AType, PId));
                }
                catch
                {
                    
                }
            }
            
            return false;
        }

        private bool ChangeStatus(string serverName, ServerActionTypes aType, int PId)
        {
            // The id is sent as decimal text, which StatusProvider's LogIn branch parses with
            // Convert.ToInt32.
            StatusProviderMessage message = new StatusProviderMessage { actionType = aType, Status = PId.ToString() };
            // A new client is created for each call, so no reconnect throttle carries over from
            // one action to the next.
            PipeClient<StatusProviderMessage, string> client = new PipeClient<StatusProviderMessage, string>();
            // The connect timeout is 1005 ms. On failure, Send returns a Failed response and does
            // not throw.
            PipeResponse<string> result = client.Send(message, serverName, 1005);
            if (result != null && result.ResponseStatus == PipeResponseStatus.Success)
            {
                return true;
            }

            return false;
        }
        #endregion

    }
}
