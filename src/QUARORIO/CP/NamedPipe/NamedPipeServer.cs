/*
 * Runs a background thread that repeatedly opens the server end of the named pipe, waits for a
 * single client, and passes each line it reads to the callback given to StartServer; the pipe is
 * then recreated for the next client. StopServer clears the run flag and sends "stop_server"
 * through NamedPipeClient, which releases the blocked WaitForConnection; it then tears down the
 * stream and the thread.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Remoting;
using System.Threading;

namespace QUARORIO.CP.NamedPipe
{
	class NamedPipeServer
	{
		/// <summary>
		/// Set true before the thread starts and false by StopServer; the loop checks it after each
		/// connection.
		/// </summary>
		private bool _shouldWork = false;
		private Thread _thread = null;
		private NamedPipeServerStream _pipeStream = null;

		public delegate void StartImportFromExternalProcessDelegate(string filePath);

		#region Server creati
		private void ThreadStartServer(Object serverDelegateObject)
		{
			StartImportFromExternalProcessDelegate importFromExtFinished = serverDelegateObject as StartImportFromExternalProcessDelegate;
			try
			{
				while (_shouldWork)
				{
					// Disposes any stream left from the previous pass before a new server stream
					// with the same pipe name is created.
					DestroyPipeStream();
					NamedPipeServerStream pipeStream = _pipeStream = new NamedPipeServerStream(@"\\.\pipe\{e3162839-cc96-4285-88fe-9e29653e34f7}");

					try
					{
						_pipeStream.WaitForConnection();
						// When the stop message is what woke the wait, the loop exits here without
						// reading, so "stop_server" never reaches the callback.
						if (!_shouldWork) break;

						using (StreamReader reader = new StreamReader(_pipeStream))
						{
							string receivedMessage;
							// Reads until the client closes its end; each line becomes one
							// callback call, made on this server thread.
							while ((receivedMessage = reader.ReadLine()) != null)
							{
								importFromExtFinished(receivedMessage);
							}
						}
					}
					catch (Exception e)
					{
						global::BasicTools.Logging.Logging.LogException(e);
					}
					finally
					{
						if (pipeStream != null)
						{
							pipeStream.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				global::BasicTools.Logging.Logging.LogException(ex);
			}
		}

		public void StartServer(StartImportFromExternalProcessDelegate serverDelegateObject)
		{
			// A second call while a thread already exists does nothing.
			if (_thread == null)
			{
				try
				{
					_thread = new Thread(ThreadStartServer) { Name = "NamedPipeServerThread" };
					_shouldWork = true;
					_thread.Start(serverDelegateObject);
				}
				catch (Exception e)
				{
					global::BasicTools.Logging.Logging.LogException(e);
				}
			}
		}

		public void StopServer()
		{
			_shouldWork = false;

			NamedPipeClient.SendMessage("stop_server");

			DestroyPipeStream();

			if (_thread != null)
			{
				try
				{
					_thread.Join(1000);
					_thread.Abort();
					_thread = null;
				}
				catch (Exception e)
				{
					global::BasicTools.Logging.Logging.LogException(e);
				}
			}
		}

		private void DestroyPipeStream()
		{
			if (_pipeStream != null)
			{
				try
				{
					if (_pipeStream.IsConnected)
					{
						_pipeStream.Disconnect();
					}
					_pipeStream.Close();
					_pipeStream.Dispose();
				}
				catch (Exception e)
				{
					global::BasicTools.Logging.Logging.LogException(e);
				}
			}
		}
		#endregion
	}
}
