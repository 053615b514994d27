/*
 * Polls the file system on a background loop and reports, per job, when watched files appear or
 * disappear. Callers register paths per job GUID with AddWatch or ChangeWatch and drop them with
 * RemoveWatches. These calls and the scan loop share one dictionary, and every access locks on
 * that dictionary. StartWatching launches the loop and EndWatching blocks until it exits. Each
 * pass sleeps for the configured interval, copies the dictionary, calls File.Exists outside the
 * lock, writes the observed state back and raises OnJobFilesChanged on the scanning thread when a
 * known state flips.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Collections.Generic;

using QUARORIO.CPTypes.JobFileWatcher;
using QUARORIO.Db;
using BasicTools;
using BasicTools.Logging;
using System.IO;

namespace QUARORIO.CP.JobFileWatching
{
	[Log("DbLocalPostAction")]
	class JobFileWatcher : TraceBase<JobFileWatcher>, IDisposable
	{
		/// <summary>
		/// Handlers receive the paths checked for one job so far, split by whether each currently
		/// exists.
		/// </summary>
		public delegate void JobFilesChanged(Guid JobID, List<string> existingFiles, List<string> deletedFiles);
		public event JobFilesChanged OnJobFilesChanged;

		private bool _endWorkerThreadLoop;
		private IAsyncResult _iAsyncResult;
		private FileWatchWorkerThreadMethodType _method;
		private IJobFileWatcherSettings _iJobFileWatcherSettings;
		/// <summary>
		/// Maps job ID to normalized path to last known existence; null means not yet checked, so
		/// the first scan of that path only records a baseline and raises nothing.
		/// </summary>
		private Dictionary<Guid, Dictionary<string, bool?>> _jobID2FileNames = new Dictionary<Guid, Dictionary<string, bool?>>();

		private class JobFileInfo
		{
			public Guid _jobID;
			public bool? _existance;

			public JobFileInfo(Guid JobID)
			{
				_jobID = JobID;
				_existance = null;
			}
		}

		private delegate void FileWatchWorkerThreadMethodType();

		#region Public

		public JobFileWatcher(IJobFileWatcherSettings theIJobFileWatcherSettings)
		{
			_iJobFileWatcherSettings = theIJobFileWatcherSettings;
			_method = new FileWatchWorkerThreadMethodType(FileWatchWorkerThreadMethod);
		}

		public bool JobAlreadyWatched(Guid jobID)
		{
			lock (_jobID2FileNames)
			{
				return (_jobID2FileNames.ContainsKey(jobID));
			}
		}

		public void StartWatching()
		{
			Trace(TraceLevels.Verbose, "Start");
			// A second start is ignored while a loop is running, so at most one scan loop exists
			// per instance.
			if (_iAsyncResult == null)
			{
				_endWorkerThreadLoop = false;
				_iAsyncResult = _method.BeginInvoke(null, null);
			}
		}

		public void EndWatching()
		{
			Trace(TraceLevels.Verbose, "Stop");
			if (_iAsyncResult != null)
			{
				_endWorkerThreadLoop = true;
				// EndInvoke blocks until the loop sees the flag, which can take up to one sleep
				// interval plus a full scan.
				_method.EndInvoke(_iAsyncResult);
				_iAsyncResult = null;
			}
		}

		public void AddWatch(Guid jobID, string filePath, bool? filePathExistance)
		{
			Trace(TraceLevels.Verbose, "Add " + jobID.ToString() + " " + filePath);
			// Normalizing here keeps keys consistent with the lookups in ChangeWatch and
			// GetJobsFromFile, and blank or whitespace-only paths are not stored.
			filePath = NormalizePath(filePath);
			if (filePath.Length == 0)
				return;
			lock (_jobID2FileNames)
			{
				Dictionary<string, bool?> jobNames = null;
				if (_jobID2FileNames.TryGetValue(jobID, out jobNames))
				{
					// A path already watched for this job keeps its stored existence value instead
					// of being overwritten.
					if (!jobNames.ContainsKey(filePath))
					{
						jobNames.Add(filePath, filePathExistance);
					}
				}
				else
				{
					jobNames = new Dictionary<string, bool?>();
					jobNames.Add(filePath, filePathExistance);
					_jobID2FileNames.Add(jobID, jobNames);
				}
			}
		}

		public void ChangeWatch(Guid JobID, string OldFilePath, string NewFilePath)
		{
			Trace(TraceLevels.Verbose, "ChangeWatch " + JobID.ToString() + " " + OldFilePath + " -> " + NewFilePath);
			OldFilePath = NormalizePath(OldFilePath);
			lock (_jobID2FileNames)
			{
				Dictionary<string, bool?> jobNames;
				if (_jobID2FileNames.TryGetValue(JobID, out jobNames))
					jobNames.Remove(OldFilePath);
				// The lock is reentrant on the same thread, so the nested lock in AddWatch does
				// not block. NewFilePath is stored as existing, so if it is missing on the next
				// scan, an event is raised; a job with no entry gets a new one.
				AddWatch(JobID, NewFilePath, true);
			}
		}

		public void RemoveWatches(Guid JobID)
		{
			Trace(TraceLevels.Verbose, "RemoveWatches " + JobID.ToString());
			lock (_jobID2FileNames)
			{
				_jobID2FileNames.Remove(JobID);
			}
		}

		public List<Guid> GetJobsFromFile(string fileName)
		{
			// Returns every job whose watch list contains the path after the same normalization
			// AddWatch applies.
			fileName = NormalizePath(fileName);
			List<Guid> jobs = new List<Guid>();
			lock (_jobID2FileNames)
			{
				foreach (KeyValuePair<Guid, Dictionary<string, bool?>> iJobWatch in _jobID2FileNames)
				{
					if (iJobWatch.Value.ContainsKey(fileName) && !jobs.Contains(iJobWatch.Key))
						jobs.Add(iJobWatch.Key);
				}
			}
			return jobs;
		}

		#endregion

		#region Private

		private void FileWatchWorkerThreadMethod()
		{
			while (!_endWorkerThreadLoop)
			{
				try
				{
					// Falls back to one second if reading the configured interval throws.
					int sleepTime = 1000;
					try
					{
						sleepTime = _iJobFileWatcherSettings.PeriodicScanTimeInMilliSec;
					}
					catch (Exception e)
					{
						Log(e, "SleepTime");
					}
					Thread.Sleep(sleepTime);

					// We can't call File.Exists within the lock so we make a copy
					Dictionary<Guid, Dictionary<string, bool?>> jobID2FileNamesCopy = null;
					lock (_jobID2FileNames)
					{
						// Inner dictionaries are copied too, so the scan can iterate while other
						// threads add or remove watches.
						jobID2FileNamesCopy = new Dictionary<Guid, Dictionary<string, bool?>>();
						foreach (KeyValuePair<Guid, Dictionary<string, bool?>> iJobWatch in _jobID2FileNames)
						{
							Dictionary<string, bool?> fileInfos = new Dictionary<string, bool?>();
							foreach (KeyValuePair<string, bool?> iFile in iJobWatch.Value)
								fileInfos.Add(iFile.Key, iFile.Value);
							jobID2FileNamesCopy.Add(iJobWatch.Key, fileInfos);
						}
					}
					foreach (KeyValuePair<Guid, Dictionary<string, bool?>> iJobWatch in jobID2FileNamesCopy)
					{
						Guid JobID = iJobWatch.Key;
						List<string> deleted = new List<string>();
						List<string> existing = new List<string>();
						bool triggerEvent = false;
						foreach (KeyValuePair<string, bool?> iFile in new Dictionary<string, bool?>(iJobWatch.Value))
						{
							string fileName = iFile.Key;
							bool? prevExistance = iFile.Value;
							bool  currentExistance = File.Exists(fileName);
							if (currentExistance)
								existing.Add(fileName);
							else
								deleted.Add(fileName);
							lock (_jobID2FileNames)
							{
								Dictionary<string, bool?> jobNames = null;
								// State is written back only if the job and path are still
								// watched, so watches removed during the scan are not recreated.
								if (_jobID2FileNames.TryGetValue(JobID, out jobNames))
								{
									if (jobNames.ContainsKey(fileName))
										jobNames[fileName] = currentExistance;
								}
							}
							// For example, a stored true followed by a missing file gives false
							// and triggers the event; a stored null never does.
							if (prevExistance != null && prevExistance != currentExistance)
								triggerEvent = true;
							// Raised inside the per-file loop, so once set it fires again after
							// each remaining file of the job, each time with the lists gathered so
							// far.
							if (triggerEvent && OnJobFilesChanged != null)
							{
								OnJobFilesChanged(JobID, existing, deleted);
							}
						}
					}
				}
				catch (Exception e)
				{
					// Any failure is logged and the loop goes on with its next pass.
					Logging.LogException(e);
				}
			}
		}

		private string NormalizePath(string Path)
		{
			// Only backslash pairs after the first character collapse, so a UNC prefix survives:
			// "\\srv\a\\b" becomes "\\srv\a\b".
			Path = Path.Trim();
			if (Path.Length == 0)
				return Path;
			// Remove double backslash
			return (Path.Substring(0, 1) + Path.Substring(1).Replace(@"\\", @"\"));
		}

		#endregion

		#region IDispose
		public void Dispose()
		{
			try
			{
				// Errors while stopping are ignored, so Dispose does not throw.
				EndWatching();
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
