/*
 * Sends job progress to the tracker's pipe server, rejects invalid input and thins out rapid
 * updates. SetProgress refuses an empty job id or negative progress. For progress other than 0 and
 * 100, it skips an update for the same job as the last send when fewer than SkipProgressForMS
 * milliseconds have passed. A sent message waits synchronously up to 1000 ms for the reply, and
 * success means the server answered Success. JobProgressTrackerClientEx fixes the job id at
 * construction so callers pass only the progress.
 */
using System;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.ServiceTools.Remoting.Connection;
using System.Diagnostics;


namespace QUARORIO.CPTypes.JobProgressTracker
{
	[Log("JobProgressTracker")]
	public class JobProgressTrackerClient : TraceBase<JobProgressTrackerClient>
	{
		/// <summary>
		/// Job id of the last sent update, compared with the next id to decide whether throttling
		/// applies.
		/// </summary>
		protected Guid _jobID = new Guid();
		public string ServerName = PipeChannels.JobProgressTracker;
		private PipeClientAsync<JobProgressTrackerMessage, string> _clientChannel = new PipeClientAsync<JobProgressTrackerMessage, string>();
		protected readonly Stopwatch _sw = new Stopwatch();
		public int SkipProgressForMS = 300;
		private readonly IDictionary<Guid, int> _jobProcessList = new Dictionary<Guid,int>();

		public JobProgressTrackerClient(string serverName)
		{
			_sw.Start();
			ServerName = serverName;
		}

		public JobProgressTrackerClient()
		{
			_sw.Start();
		}

		public bool SetProgress(Guid jobID, int progress)
		{
			if (jobID == Guid.Empty)
			{
				Trace(TraceLevels.Info, "Progress for empty jobid");
				return false;
			}

			if (progress < 0)
			{
				Trace(TraceLevels.Info,"Progress is negative");
				return false;
			}

			try
			{
				if (_clientChannel == null)
				{
					_clientChannel = new PipeClientAsync<JobProgressTrackerMessage, string>();
				}
			}
			catch (Exception ex)
			{
				Trace(TraceLevels.Info, "ProgressTracker not available: " + ex.Message);
				return false;
			}


			switch (progress)
			{
				case 0:
				case 100:
					break;
				default:
					// Example: with the default 300, a second 50% update for the same job 120 ms
					// after the last send is skipped, while one at 350 ms, or one for another job,
					// is sent.
					if (jobID == _jobID && _sw.ElapsedMilliseconds < SkipProgressForMS)
					{
						Trace(TraceLevels.Verbose,"Process Skipped: "+progress);
						return false;
					}
					break;
			}

			// The timer restarts and the job id is stored before sending, so a send that then
			// fails still counts for throttling.
			_sw.Restart();
			_jobID = jobID;

			try
			{
				var message = new JobProgressTrackerMessage {jobID = jobID, progress = progress};
				var response = new PipeResponse<string>();
				response = _clientChannel.SendAsync(message, ServerName, 1000).GetAwaiter().GetResult();
				return response.ResponseStatus == PipeResponseStatus.Success;
			}
			catch (Exception ex)
			{
				Trace(TraceLevels.Info, "ProgressTracker not available: " + ex.Message);
				return false;
			}
		}
	}

	public class JobProgressTrackerClientEx : JobProgressTrackerClient
	{
		public JobProgressTrackerClientEx(Guid jobID, string serverUri)
		{
			_jobID = jobID;
			ServerName = serverUri;
		}
	  
		public JobProgressTrackerClientEx(Guid jobID)
		{
			_jobID = jobID;
		}

		public bool SetProgress(int progress)
		{
			try
			{
				SetProgress(_jobID, progress);
				return true;
			}
			catch (Exception ex)
			{
				TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, "ProgressTracker not available: " + ex.Message);
			}

			return false;
		}
	}

	public class JobProgressTrackerMessage
	{
		public Guid jobID { get; set; }
		public int progress { get; set; }
	}
}
