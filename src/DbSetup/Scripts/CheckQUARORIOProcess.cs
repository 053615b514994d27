using System;
using System.Threading;

using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
	/// <summary>
	/// The Custom script class checks if the QUARORIO application is still running. Running applications cause clients were updated False
	/// </summary>
	internal class CheckQUARORIOProcess : ISriptMethodExecution
	{
		/// <summary>
		/// Checks if QUARORIO.exe is running.
		/// </summary>
		/// <param name="theScript">The current script object.</param>
		/// <returns>Returns 'true', since this function is only used 
		/// for evaluating the script state.</returns>
		bool ISriptMethodExecution.Execute(Script theScript, SetupStatus status)
		{
			try
			{
				// A global mutex name is visible across sessions, so an instance running in
				// another user session is detected as well.
				const string QuarorioMutex = @"Global\{F2AB963D-E6BE-43c9-845D-3228C01A2625}";

				// Creating the mutex with an initial-owner request and then waiting 50 ms detects
				// a holder. If the application holds it, the wait times out; if not, this process
				// takes it and releases it on dispose.
				using (Mutex mutex = new Mutex(true, QuarorioMutex))
				{
					if (!mutex.WaitOne(50, false))
					{
						throw new QuarorioExeIsRunning("!!! QUARORIO.exe is running please shutdown all quarorio processes !!!");
					}
				}

				return true;
			}
			catch (QuarorioExeIsRunning)
			{
				// Rethrown as is so the caller gets the dedicated return code instead of the
				// generic connection error below.
				throw;
			}
			catch (Exception ex)
			{
				status.AddInfo(ex);
				throw new DbConnectionException("Server connection test failed '" + theScript.SetupSettings.ServerName + "')");
			}
		}
	}
}
