/*
 * Hosts a named-pipe server that receives job progress messages and republishes them as
 * UpdateJobProgressEvent notifications. StartServer creates a PipeServerAsync, wires
 * MessageHandler to its PipeMessage event and listens, while StopServer disposes that channel;
 * _serverActive guards both against repeated calls. Each message with a non-empty job id goes
 * through SetProgress, which calls the subscribers one at a time and unsubscribes any that throws.
 * InvokeDelegate moves a call onto the subscriber's thread when its target implements
 * ISynchronizeInvoke and reports InvokeRequired.
 */
using System;
using System.ComponentModel;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.ServiceTools.Remoting.Connection;

namespace QUARORIO.CPTypes.JobProgressTracker
{
	[Log("JobProgressTracker")]
	public class JobProgressTracker: TraceBase<JobProgressTrackerClient>, IJobProgressTracker
	{

		private readonly string ServerName = PipeChannels.JobProgressTracker;
		private PipeServerAsync<JobProgressTrackerMessage, string> _serverChannel;
		private bool _serverActive;

		public bool StartServer()
		{
			return StartServer(ServerName);
		}

		public bool StartServer(string serverName)
		{
			// A repeated start reports success without creating a second channel.
			if (_serverActive)
			{
				GenericTrace.StaticTrace(this, TraceLevels.Info, "ProgressTracker already running");
				return true;
			}

			try
			{
				_serverChannel = new PipeServerAsync<JobProgressTrackerMessage, string>();
				_serverChannel.PipeMessage += MessageHandler;
				_serverChannel.Listen(serverName);

				// The flag is set only after Listen returns, so a failed start leaves it false and
				// a later call tries again.
				_serverActive = true;
				return true;
			}
			catch (Exception ex)
			{
				Logging.Log(ex);
			}
			
			return false;
		}

		private PipeResponse<string> MessageHandler(JobProgressTrackerMessage message)
		{
			try
			{
				// An empty job id is answered with Failed and raises no event.
				if (message.jobID != Guid.Empty)
				{
					var jobID = message.jobID;
					var progress = message.progress;
					SetProgress(jobID, progress);

					return new PipeResponse<string>() { ResponseStatus = PipeResponseStatus.Success };
				}

				return new PipeResponse<string>() { ResponseStatus = PipeResponseStatus.Failed };
			}
			catch (Exception)
			{
				return new PipeResponse<string>() { ResponseStatus = PipeResponseStatus.Failed };
			}
		}

		public bool StopServer()
		{
			if (!_serverActive)
			{
				GenericTrace.StaticTrace(this, TraceLevels.Info, "ProgressTracker already stopped");
				return true;
			}

			try
			{
				_serverChannel.Dispose();
				_serverActive = false;
				return true;
			}
			catch (Exception ex)
			{
				Logging.Log(ex);
			}

			return false;
		}

		public event UpdateDelegate<UpdateJobProgressItem> UpdateJobProgressEvent;
		public bool CheckStatus()
		{
			return _serverActive;
		}

		public void SetProgress(Guid jobID, int progress)
		{
			UpdateJobProgressItem[] netModifications = new UpdateJobProgressItem[] { new UpdateJobProgressItem(jobID, 8, progress) };
			// Copied to a local so the loop walks one fixed invocation list while failing
			// subscribers are removed from the event.
			var handlers = UpdateJobProgressEvent;
			
			if (handlers != null)
			{
				foreach (Delegate del in handlers.GetInvocationList())
				{
					try
					{
						InvokeDelegate(del, new object[] { netModifications, false});
					}
					catch (NullReferenceException)
					{
						// A subscriber that throws is removed, so it gets no later updates while
						// the other subscribers still do.
						UpdateJobProgressEvent -= (UpdateDelegate<UpdateJobProgressItem>)del;
					}
					catch (Exception ex)
					{
						UpdateJobProgressEvent -= (UpdateDelegate<UpdateJobProgressItem>)del;

						Logging.Log("SetProgress " + ex);
					}
				}
			}
		}


		private static void InvokeDelegate(Delegate del, object[] args)
		{
			ISynchronizeInvoke s = del.Target as ISynchronizeInvoke;

			if (s != null && s.InvokeRequired)
			{
				s.Invoke(del, args);
				return;
			}

			del.DynamicInvoke(args);
		}


	}
}
