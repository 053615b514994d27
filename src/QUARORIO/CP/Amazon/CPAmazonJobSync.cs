/*
 * Mirrors local database jobs to the cloud sync layer. Starting queues a start task on the shared
 * dispatcher, and StartUpdates hooks the job update event so later changes reach the base class's
 * UpdateEntities. That base method asks this class for new, update or remove tasks by id. Jobs are
 * converted to AmazonJob records enriched with printer, workflow and image names, and any job that
 * cannot be converted becomes null. Stopping unhooks the event and clears the job cache shared
 * through a static generic base.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.QuarorioResult;
using System.Linq;
using QUARORIO.CPTypes.System;
using Elem = QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.Types;

namespace QUARORIO.CP.Amazon
{
	public class CPAmazonJobSync : AmazonAppSyncEntityBase, QUARORIO.CP.Amazon.Tasks.IAmazonEntitySyncEnv
	{
		#region ctor/dctor
		
		public CPAmazonJobSync(CpAmazonAppService cpAppSyncService) : base(cpAppSyncService)
		{
		}

		#endregion

		#region QUARORIO.CP.Amazon.Tasks.IAmazonEntitySyncEnv implementation

		protected override void StartInternal()
		{
			_cpAppSyncService.Dispatcher.AddTask(new StartJobSyncTask(this));
		}

		protected override void StopInternal()
		{
			_cpAppSyncService.System.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
			// The cache is static per entity type, so clearing it affects every task that uses
			// AmazonJob.
			AmazonCachedEntityTaskBase<AmazonJob>.ClearCache();
		}

		public void StartUpdates()
		{
			Trace(TraceLevels.Verbose, "StartUpdates");
			
			// Removing before adding keeps exactly one subscription however often StartUpdates
			// runs.
			_cpAppSyncService.System.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
			_cpAppSyncService.System.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
		}

		private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{
			UpdateEntities(updateIDs);
		}

		protected override List<Task> CreateNewEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new NewJobIdsTask(this, ids)
			};
		}

		public override List<Task> CreateRemoveEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new RemoveJobIdsTask(this, ids)
			};

		}

		protected override List<Task> CreateUpdateEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new UpdateJobIdsTask(this, ids)
			};
		}

		public List<IAmazonEntity> GetLocalEntities()
		{
			// Jobs that fail conversion are dropped. When not authorised every conversion returns
			// null, so the list comes back empty.
			return _cpAppSyncService.System.SystemDB.Entities.AmazonJob
					.Get()
					.ConvertAll<IAmazonEntity>(job => ConvertJob(job))
					.FindAll(i=>i!=null);
		}

		public IAmazonEntity GetLocalEntity(Guid id)
		{
			// ConvertJob throws NullReferenceException for a missing database job; that case is
			// turned into a null result here.
			try
			{
				return ConvertJob(_cpAppSyncService.System.SystemDB.Entities.AmazonJob.Get(id));
			}
			catch (NullReferenceException e)
			{
				this.Trace(e,"Job was not found in the database with jobId: "+id);
				return null;
			}
		}

		public List<Task> CreateUpdateEntityTask(List<IAmazonEntity> entities)
		{
			// Entries that are not AmazonJob become null through the as-cast here, whereas
			// CreateNewEntityTask filters them out first.
			return new List<Task> { new UpdateJobsTask(this, entities.ConvertAll(e => e as AmazonJob)) };
		}

		public List<Task> CreateNewEntityTask(List<IAmazonEntity> entities)
		{

			var newEntities = entities.FindAll(e => e is AmazonJob).ConvertAll(j => j as AmazonJob);
			
			return new List<Task>
			       {
					     new NewJobsTask(this, newEntities)
			       };
		}


		public void CacheExistingEntities(List<IAmazonEntity> entities)
		{
			AmazonCachedEntityTaskBase<AmazonJob>.FillCache(entities.ConvertAll(e => e as AmazonJob));
		}
		#endregion

		#region Private methods
		/// <summary>
		/// A null job throws, lack of authorisation returns null, and any other failure is logged
		/// and returns null. A missing printer therefore ends in null as well. WorkflowNames holds
		/// distinct names, or null when no workflow resolves: details pointing at workflows A, A
		/// and an unknown id give ["A"]. ImageNames keeps one entry per detail, duplicates
		/// included.
		/// </summary>
		private AmazonJob ConvertJob(AmazonDbJob jobBase)
		{
			if (jobBase == null)
				throw new NullReferenceException("Database job is null");

			if (!_cpAppSyncService.Auth.IsAuthorized)
			{
				this.Trace(TraceLevels.Error, "Not authorized");
				return null;
			}
				
			
			try
			{
				var generalJob = new AmazonJob(jobBase as AmazonJobBase);

				//fill printer
				var printer = _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(generalJob.PrinterID);

				var wfs = jobBase.Details.ConvertAll(d => _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(d.WorkflowId));
				wfs = wfs.FindAll(w => w != null);

				generalJob.cpId = _cpAppSyncService.Auth.AwsUserId;
				generalJob.Site = Environment.GetEnvironmentVariable("COMPUTERNAME");
				generalJob.Printer = printer.PrinterName;
				generalJob.PrinterType = printer.PrinterTypeName;
				generalJob.WorkflowNames = wfs.Count > 0 ? wfs.ConvertAll(w => w!=null ? w.Name : String.Empty).Distinct().ToList() : null;
				
				generalJob.ImageNames = jobBase.Details.ConvertAll(d => d.Name);

				return generalJob;
			}
			catch (Exception exception)
			{
				Logging.Log(exception);
				return null;
			}
		}
		
		public bool DeleteJobDir(Guid jobId)
		{
			try
			{
				// Builds a lower-cased per-user, per-job prefix such as job-detail/<user>/<job
				// guid>/. The listed keys are stripped of it and then re-prefixed for deletion.
				var additionalPrefix =  $"job-detail/{AmazonTaskEnvironment.Auth.AwsUserId.ToLower()}/{jobId.ToString().ToLower()}/";
				var objects = _cpAppSyncService.System.AmazonService.AmazonS3CpGo.GetKeys(additionalPrefix).ConvertAll(s => s.Replace(additionalPrefix, ""));
				
				var result = true;

				QuarorioResultFactory.GetSuccess();
				
				// Every file is tried even after one fails; a single failure makes the result
				// false.
				foreach (var filename in objects)
				{
					if (!_cpAppSyncService.System.AmazonService.AmazonS3CpGo.DeleteFile(additionalPrefix + filename).Succeeded)
					{
						result = false;
					}
				}

				//don't delete the folder key if at least one file was not deleted
				return result ? _cpAppSyncService.System.AmazonService.AmazonS3CpGo.DeleteFile(additionalPrefix).Succeeded : result;
			}
			catch (Exception)
			{
				// Failures in listing or deleting both give false.
				return false;
			}
		}
		
		#endregion
	}
}
