/*
 * Sends one line of text to the local named pipe that NamedPipeServer listens on, waiting at most
 * one second to connect; empty messages are skipped, and failures are logged except for the
 * "stop_server" message sent during shutdown.
 */
using System;
using System.IO;
using System.IO.Pipes;

namespace QUARORIO.CP.NamedPipe
{
	class NamedPipeClient
	{
		public static void SendMessage(string message)
		{
			if (!string.IsNullOrEmpty(message))
			{
				try
				{
					using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(@"\\.\pipe\{e3162839-cc96-4285-88fe-9e29653e34f7}"))
					{
						pipeStream.Connect(1000);
						using (var sw = new StreamWriter(pipeStream))
						{
							sw.AutoFlush = true;
							sw.WriteLine(message);
						}
					}
				}
				catch (Exception ex)
				{
					if (message != "stop_server")
					{
						global::BasicTools.Logging.Logging.LogException(ex);
					}
				}
			}
		}
	}
}
