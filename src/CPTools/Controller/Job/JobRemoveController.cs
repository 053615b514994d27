/*
 * Deletes selected jobs from the database and, if asked, their image files, rip temporary folders
 * and import folders. DoJobsDelete first drops jobs that cannot be cancelled. When files are to be
 * deleted, it maps every listed job to its image and proof files, then keeps only files that some
 * unselected job still references. Each job is then cancelled again, its unshared images are
 * deleted and its record is removed. For an imported job that is the last one in its context, the
 * context's standards, spot colors, strips and label templates are also removed. Failures are
 * collected in the out lists or logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BasicTools.JobTicketing;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Interfaces.Controller.Job;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Util.Interfaces;

namespace CPTools.Controller.Job
{
	public class JobRemoveController : IJobRemoveController
	{
		private readonly IJobTreeAccessor _jobAccessor;
		private readonly IDbGUI _dbGui;
		private readonly IPathTranslate _pathTranslate;
		private readonly IStripPool _stripPool;
		private readonly ISpotColorPool _spotColorPool;
		private readonly IStandardPool _standardPool;
		private readonly IDbLabelTemplate _labelTemplates;
		/// <summary>
		/// Parent folder searched for a per-job temporary subfolder named after the job Guid. If
		/// the folder does not exist, no temporary folders are deleted.
		/// </summary>
		private readonly string _ripOutputFolder;

		public JobRemoveController( IJobTreeAccessor jobAccessor, IDbGUI dbGui, 
			string ripOutputFolder,
			IPathTranslate pathTranslate,
			IStripPool stripPool,
			ISpotColorPool spotColorPool, 
			IStandardPool standardPool,
			IDbLabelTemplate labelTemplates)
		{
			_jobAccessor = jobAccessor;
			_dbGui = dbGui;
			_ripOutputFolder = ripOutputFolder;
			_pathTranslate = pathTranslate;
			_stripPool =stripPool;
			_spotColorPool = spotColorPool;
			_standardPool = standardPool;
			_labelTemplates = labelTemplates;
		}

		public void DoJobsDelete(
			List<Guid> selJobGuids, 
			bool deleteJobFilesFromFileSystem, 
			out List<string> notDeletedJobNames,
			out List<string> notDeletedFileNames,
			out List<string> notDeletedRipTempFolders,			
			ProgressCallbackDelegate progressCallback)
		{
			// Jobs the database refuses to cancel are removed from the caller's own list before
			// any work starts, so they are neither deleted nor counted in progress.
			selJobGuids.RemoveAll(x => _dbGui.CancelJob(x) == false);

			notDeletedJobNames = new List<string>();
			notDeletedFileNames = new List<string>();
			notDeletedRipTempFolders = new List<string>();

			// Stays empty when files are not deleted. Otherwise it maps lowercased file paths to
			// the jobs that reference them, minus files whose referencing jobs are all selected.
			var cachedFilesWithAllRelatedJobs = new Dictionary<string, List<IJob>>();
			var activeJobs = new Dictionary<Guid, IJob>();

			if (deleteJobFilesFromFileSystem)
			{
				Dictionary<IJob, List<string>> cachedJobFilesRelation;
				GetActiveJobsWithFrames(out cachedJobFilesRelation, out activeJobs);

				// Example: a.tif is used by J1 and J2. Selecting both removes a.tif from the map,
				// so it gets deleted. Selecting only J1 keeps the entry, so the file survives and
				// is reported.
				FilterMultiJobImagesIfAllJobsAreSelected(selJobGuids, cachedJobFilesRelation, out cachedFilesWithAllRelatedJobs);
			}

			var index = 0;
			foreach (var jobID in selJobGuids)
			{
				IJob job;
				if(_dbGui.ReadJob(jobID, out job) && job != null)
				{
					index++;
					// Only jobs that could be read advance the index. With three jobs, progress
					// goes 33.3, 66.7, 100.
					var progress = ((double)index / (double)selJobGuids.Count) * 100.0;
					var jobname = job.Name;
					if (string.IsNullOrEmpty(jobname))
					{
						jobname = string.Empty;
					}

					// Exceptions from the progress callback are logged and never stop the
					// deletion.
					try
					{
						if (progressCallback != null)
						{
							progressCallback(progress, jobname);
						}
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}

					// The job is cancelled a second time right before deletion. If this cancel
					// fails, the job is skipped but has already been counted in progress.
					if (_dbGui.CancelJob(jobID))
					{
						IJob jobToCheck;
						// Jobs already loaded while building the file map are reused. Without file
						// deletion the map is empty and the job is read from the database.
						if (activeJobs.ContainsKey(jobID))
						{
							jobToCheck = activeJobs[jobID];
						}
						else
						{
							jobToCheck = JobUtil.RetrieveJobWithoutFrames(jobID, _dbGui);
						}

						if (jobToCheck != null && deleteJobFilesFromFileSystem)
						{
							CheckJobFramesAndDeleteImagesIfPossible(jobToCheck, cachedFilesWithAllRelatedJobs, notDeletedJobNames, notDeletedFileNames);
						}

						// The count stays 0 for jobs that are not imported or have no context, so
						// they go through DeleteJobWithoutJobResources. Example: an imported
						// context shared by two jobs gives a count of 2, so its resources stay.
						var noOfConnectedJobs = 0;
						if (jobToCheck.IsImported && jobToCheck.ContextID != Guid.Empty)
						{
							List<Guid> jobs;
							_dbGui.GetAllJobsByContextID(jobToCheck.ContextID, out jobs);
							if (jobs != null)
							{
								noOfConnectedJobs = jobs.Count;
							}
						}
						
						if (noOfConnectedJobs == 1)
						{
							if (_dbGui.DeleteJob(jobID) == false)
							{
								Logging.LogMessage("DeleteJob failed");
							}
						}
						else if( _dbGui.DeleteJobWithoutJobResources(jobID) == false)
						{
							Logging.LogMessage("DeleteJobWithoutJobResources failed");
						}

						// Context-wide cleanup runs only when this job was the sole job of its
						// context.
						if (jobToCheck.IsImported && jobToCheck.ContextID != Guid.Empty && noOfConnectedJobs == 1)
						{
							_standardPool.RemoveContextStandardByContextID(jobToCheck.ContextID);
							_spotColorPool.RemoveContextSpotColorsByContextID(jobToCheck.ContextID);
							// Strip IDs are captured before the context's strip entries are
							// removed, so their chart data can still be deleted afterwards.
							var ids = _stripPool.GetStripIdsByContextId(jobToCheck.ContextID);
							_stripPool.RemoveStripIdByContextId(jobToCheck.ContextID);
							if (ids != null && ids.Count >0)
							{
								new ChartDataXML().DeleteStrips(ids, _pathTranslate);
							}
							RemoveLabelTemplateByContextId(jobToCheck.ContextID);
							
							DeleteTempFilesFromRipTemporaryFolder(jobID, notDeletedRipTempFolders);
						}

						// A job that is not imported always has its rip temporary folder removed.
						// An imported job has it removed only in the last-in-context branch above.
						if (jobToCheck.IsImported == false)
						{
							DeleteTempFilesFromRipTemporaryFolder(jobID, notDeletedRipTempFolders);
						}

						if (jobToCheck.IsImported && !string.IsNullOrWhiteSpace(jobToCheck.ImportPath)
							&& Directory.Exists(jobToCheck.ImportPath))
						{
							try
							{
								bool otherJobIsUsingImportFolder;
								// The import folder is deleted recursively only when the check
								// succeeds and reports that no other job uses that (trimmed) path.
								// Any exception is logged.
								if(_dbGui.IsImportedJobResourceFolderUsedByOther(
									jobID,
									jobToCheck.ImportPath.Trim(),
									out otherJobIsUsingImportFolder)
									&& otherJobIsUsingImportFolder == false)
								{
									Directory.Delete(jobToCheck.ImportPath, true);
								}
							}
							catch (Exception ex)
							{
								Logging.LogException(ex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the job list from the XML returned by GetJobList, reading each /Jobs/Job/ID. Each
		/// job is loaded once, and duplicate IDs are skipped. Then each job's image files are
		/// collected from its direct children, or from its frames' children when the job has none.
		/// </summary>
		private void GetActiveJobsWithFrames(out Dictionary<IJob, List<string>> jobFilesRelation, out Dictionary<Guid, IJob> activeJobs)
		{
			var t = string.Empty;
			activeJobs = new Dictionary<Guid, IJob>();
			jobFilesRelation = new Dictionary<IJob, List<string>>();
			_dbGui.GetJobList(string.Empty, true, ref t);
			var jobsXml = new XmlDocument();
			jobsXml.LoadXml(t);
			foreach (XmlNode n in jobsXml.DocumentElement.SelectNodes(@"/Jobs/Job/ID"))
			{
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					// The Guid constructor throws on text that is not a valid Guid. This aborts
					// the whole delete call.
					var jobId = new Guid(n.InnerText);
					IJob cachedJob = null;
					
					cachedJob = JobUtil.RetrieveJobWithoutFrames(jobId, _dbGui);

					if (cachedJob != null && activeJobs.ContainsKey(cachedJob.ID) == false)
					{
						activeJobs.Add(cachedJob.ID, cachedJob);
					}
				}
			}

			foreach (var job in activeJobs.Values)
			{
				if (job.ReadOnlyChildsList.Count > 0)
				{
					foreach (var jobElement in job.ReadOnlyChildsList)
					{
						AddJobFileRelations(jobElement, job, ref jobFilesRelation);
					}
				}
				else
				{
					Guid[] frames;
					_dbGui.GetFramesForJob(job.ID, out frames);
					if (frames != null)
					{
						foreach (var nFrame in frames)
						{
							IFrame frame;
							_dbGui.ReadFrame(nFrame, out frame);

							foreach (var jobElement in frame.ReadOnlyChildsList)
							{
								AddJobFileRelations(jobElement, job, ref jobFilesRelation);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the element tree depth-first. An element can both be an image (its files are
		/// recorded) and hold children (which are visited).
		/// </summary>
		private void AddJobFileRelations(IJobElement jobElement, IJob job, ref Dictionary<IJob, List<string>> cachedJobFilesRelation)
		{
			var image = jobElement as IImage;
			if (image != null)
			{
				if (cachedJobFilesRelation.ContainsKey(job) == false)
				{
					cachedJobFilesRelation.Add(job, new List<string>());
				}

				cachedJobFilesRelation[job].AddRange(GetImageFiles(image));
			}

            if (jobElement is IChilds)
			{
                foreach (var childElement in (jobElement as IChilds).ReadOnlyChildsList)
				{
					AddJobFileRelations(childElement, job, ref cachedJobFilesRelation);
				}
			}
		}

		/// <summary>
		/// Returns the image path first, followed by the proof file references that JobTicketTool
		/// finds for it.
		/// </summary>
		private IEnumerable<string> GetImageFiles(IImage image)
		{
			var result = new List<string> { image.FilePathName };

			result.AddRange(JobTicketTool.GetProofFileReferences(image.FilePathName, null));

			return result;
		}

		private void FilterMultiJobImagesIfAllJobsAreSelected(List<Guid> selectedJobIds, Dictionary<IJob, List<string>> cachedJobFilesRelation, out Dictionary<string, List<IJob>> cachedFilesWithAllRelatedJobs)
		{
			MakeDictionaryOfImageFilesWithAllConnectedJobs(cachedJobFilesRelation, out cachedFilesWithAllRelatedJobs);

			List<string> filesThatHaveAllJobsSelected;
			MakeListOfFilesThatHaveAllJobsSelected(selectedJobIds, cachedFilesWithAllRelatedJobs, out filesThatHaveAllJobsSelected);

			foreach (var file in filesThatHaveAllJobsSelected)
			{
				cachedFilesWithAllRelatedJobs.Remove(file);
			}
		}

		/// <summary>
		/// A file qualifies only if every job referencing it is in the selection. Each check is a
		/// linear List.Contains lookup.
		/// </summary>
		private void MakeListOfFilesThatHaveAllJobsSelected(List<Guid> selectedJobIds, Dictionary<string, List<IJob>> filesWithAllRelatedJobs, out List<string> filesThatHaveAllJobsSelected)
		{
			filesThatHaveAllJobsSelected = new List<string>();
			foreach (var file in filesWithAllRelatedJobs.Keys)
			{
				var allJobsSelected = true;
				foreach (var job in filesWithAllRelatedJobs[file])
				{
					if (selectedJobIds.Contains(job.ID) == false)
					{
						allJobsSelected = false;
						break;
					}
				}

				if (allJobsSelected)
				{
					filesThatHaveAllJobsSelected.Add(file);
				}
			}
		}

		/// <summary>
		/// Keys are lowercased, so paths that differ only in case count as one file. A job that
		/// references a file twice appears twice in its list.
		/// </summary>
		private void MakeDictionaryOfImageFilesWithAllConnectedJobs(Dictionary<IJob, List<string>> cachedJobFilesRelation, out Dictionary<string, List<IJob>> filesWithAllRelatedJobs)
		{
			filesWithAllRelatedJobs = new Dictionary<string, List<IJob>>();
			foreach (var item in cachedJobFilesRelation)
			{
				foreach (var file in item.Value)
				{
					if (filesWithAllRelatedJobs.ContainsKey(file.ToLowerInvariant()) == false)
					{
						filesWithAllRelatedJobs.Add(file.ToLowerInvariant(), new List<IJob>());
					}

					filesWithAllRelatedJobs[file.ToLowerInvariant()].Add(item.Key);
				}
			}
		}

		private void DeleteTempFilesFromRipTemporaryFolder(Guid id, List<string> notDeletedRipTempFolders)
		{
			if (Directory.Exists(_ripOutputFolder))
			{
				// A search pattern without wildcards matches only a top-level folder named exactly
				// as the Guid's default string form. Only the first match is deleted, and a
				// failure records that folder.
				var tempFilesFolder = Directory.GetDirectories(_ripOutputFolder, id.ToString(), SearchOption.TopDirectoryOnly);

				if (tempFilesFolder.Length != 0)
				{
					try
					{
						Directory.Delete(tempFilesFolder[0], true);
					}
					catch
					{
						notDeletedRipTempFolders.Add(tempFilesFolder[0]);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same traversal as GetActiveJobsWithFrames: direct children when present,
		/// otherwise frame children. This way it sees the same images the file map was built from.
		/// </summary>
		private void CheckJobFramesAndDeleteImagesIfPossible(
			IJob cachedJob, 
			Dictionary<string, List<IJob>> cachedFilesWithAllRelatedJobs, 
			List<string> notDeletedJobNames, 
			List<string> notDeletedFileNames)
		{
			if (cachedJob != null)
			{
				if (cachedJob.ReadOnlyChildsList.Count > 0)
				{
					foreach (var jobElement in cachedJob.ReadOnlyChildsList)
					{
						DeleteImageFiles(cachedJob, jobElement, cachedFilesWithAllRelatedJobs, notDeletedJobNames, notDeletedFileNames);
					}
				}
				else
				{
					Guid[] frames;
					_dbGui.GetFramesForJob(cachedJob.ID, out frames);
					if (frames != null)
					{
						foreach (var nFrame in frames)
						{
							IFrame frame;
							_dbGui.ReadFrame(nFrame, out frame);

							foreach (var jobElement in frame.ReadOnlyChildsList)
							{
								DeleteImageFiles(cachedJob, jobElement, cachedFilesWithAllRelatedJobs, notDeletedJobNames, notDeletedFileNames);
							}
						}
					}
				}
			}
		}

		private void DeleteImageFiles(IJob job, IJobElement jobElement, Dictionary<string, List<IJob>> cachedFilesWithAllRelatedJobs, List<string> notDeletedJobNames, List<string> notDeletedFileNames)
		{
			var image = jobElement as IImage;
			if (image != null)
			{
				var images = GetImageFiles(image);

				foreach (var imgPath in images)
				{
					// Missing files and files inside the suite's Testcharts folder are never
					// touched.
					if (File.Exists(imgPath) && PathContainsTestChartsFolder(imgPath) == false)
					{
							var jobName = job.Name;
							try
							{
								var deleteFile = false;
								// A file is kept when any job other than this one still references
								// it under its lowercased path. Kept files, and files whose delete
								// throws, are added to both report lists without duplicates.
								if (cachedFilesWithAllRelatedJobs.ContainsKey(imgPath.ToLowerInvariant()))
								{
									foreach (var relatedJob in cachedFilesWithAllRelatedJobs[imgPath.ToLowerInvariant()])
									{
										if (relatedJob.ID != job.ID)
										{
											deleteFile = true;
											break;
										}
									}
								}

								if (deleteFile == false)
								{
									File.Delete(imgPath);
								}
								else
								{
									if (notDeletedJobNames.Contains(jobName) == false)
									{
										notDeletedJobNames.Add(jobName);
									}
									if (notDeletedFileNames.Contains(imgPath) == false)
									{
										notDeletedFileNames.Add(imgPath);
									}
								}
							}
							catch
							{
								if (notDeletedJobNames.Contains(jobName) == false)
								{
									notDeletedJobNames.Add(jobName);
								}
								if (notDeletedFileNames.Contains(imgPath) == false)
								{
									notDeletedFileNames.Add(imgPath);
								}
							}
					}
				}
			}

			if (jobElement is IChilds)
			{
				foreach (var childElement in (jobElement as IChilds).ReadOnlyChildsList)
				{
					DeleteImageFiles(job, childElement, cachedFilesWithAllRelatedJobs, notDeletedJobNames, notDeletedFileNames);
				}
			}
		}
		
		/// <summary>
		/// Walks up from the file's folder, looking for a folder named Testcharts (ignoring case)
		/// whose parent is the suite's app data path. Example: with app data C:\Suite, the file
		/// C:\Suite\Testcharts\x\a.tif matches at the second step. Any exception gives false and is
		/// logged.
		/// </summary>
		private static bool PathContainsTestChartsFolder(string path)
		{
			var result = false;
			try
			{
				var file = new FileInfo(path);
				var directory = file.Directory;
				var root = directory.Root;
				var suiteAppDataPath =SoftwareSuiteEnvironment.GetAppDataPathForSuite();
				// A trailing backslash is dropped so the path compares equal to
				// DirectoryInfo.FullName of the parent.
				if (suiteAppDataPath.EndsWith(@"\"))
				{
					suiteAppDataPath = suiteAppDataPath.Remove(suiteAppDataPath.Length - 1, 1);
				}
				const string testCharts = @"Testcharts";
				while (true)
				{
					if (directory.Name.ToLowerInvariant() == testCharts.ToLowerInvariant() &&
					    directory.Parent.FullName.ToLowerInvariant() == suiteAppDataPath.ToLowerInvariant())
					{
						result = true;
						break;
					}
					directory = directory.Parent;
					// The walk stops at a folder whose name equals the root's name, or when no
					// parent exists.
					if (directory != null && directory.Name.ToLowerInvariant() == root.Name.ToLowerInvariant())
					{
						break;
					}
					if (directory == null)
					{
						break;
					}

				} 
			}
			catch (Exception ex)
			{
				result = false;
				Logging.LogException(ex);
			}

			return result;
		}

		/// <summary>
		/// An empty context ID is ignored. Otherwise every label template carrying this context ID
		/// is removed.
		/// </summary>
		private void RemoveLabelTemplateByContextId(Guid contextId)
		{
			if (contextId == Guid.Empty)
			{
				return;
			}

			var lstLabels = _labelTemplates.GetLabelTemplates(true);
			foreach (var lTemplate in lstLabels)
			{
				if (lTemplate.ContextId == contextId)
				{
					_labelTemplates.RemoveLabelTemplate(lTemplate.Id);
				}
			}
		}
	}
}
