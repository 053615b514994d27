/*
 * Mirrors each local workflow to the cloud as an AmazonHfWf record that carries its hotfolder's
 * name and a derived standard name. Workflow update events flow through the base class's
 * UpdateEntities. Hotfolder update events are mapped to the workflows of each changed hotfolder
 * and queued directly as update tasks, because those records embed hotfolder data. StartUpdates
 * hooks both events with a remove-then-add pattern. Stopping unhooks them and clears the static
 * cache of AmazonHfWf entries.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QUARORIO.CP.Amazon
{
	public class CPAmazonWorkflowSync : AmazonAppSyncEntityBase, IAmazonEntitySyncEnv
	{
	#region ctor/dctor
		
		public CPAmazonWorkflowSync(CpAmazonAppService cpAppSyncService) : base(cpAppSyncService)
		{
		}

		#endregion
		protected override void StartInternal()
		{
			_cpAppSyncService.Dispatcher.AddTask(new StartWorkflowSyncTask(this));
		}

		protected override void StopInternal()
		{
			_cpAppSyncService.System.UpdatesCollector.UpdatesWorkflowEvent -= UpdatesCollector_UpdatesWorkflowEvent;
			_cpAppSyncService.System.UpdatesCollector.UpdatesHotfolderEvent -= UpdatesCollector_UpdatesHotfolderEvent;
			AmazonCachedEntityTaskBase<AmazonHfWf>.ClearCache();
		}

		public void StartUpdates()
		{
			Trace(TraceLevels.Verbose, "StartUpdates");
			
			_cpAppSyncService.System.UpdatesCollector.UpdatesWorkflowEvent -= UpdatesCollector_UpdatesWorkflowEvent;
			_cpAppSyncService.System.UpdatesCollector.UpdatesHotfolderEvent -= UpdatesCollector_UpdatesHotfolderEvent;

			_cpAppSyncService.System.UpdatesCollector.UpdatesWorkflowEvent += UpdatesCollector_UpdatesWorkflowEvent;
			_cpAppSyncService.System.UpdatesCollector.UpdatesHotfolderEvent += UpdatesCollector_UpdatesHotfolderEvent;
		}

		private void UpdatesCollector_UpdatesHotfolderEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{
			var wfIds = new List<Guid>();

			// Only updates that are neither inserts nor deletes are used. Each hotfolder id
			// expands to all of its workflows, whose ids are collected; a workflow reached through
			// two hotfolders is queued once after Distinct.
			GetDistinctUpdateIds(updateIDs, ui => !ui.IsActionInsert && !ui.IsActionDelete)
					.ConvertAll(u => _cpAppSyncService.System.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(u))
					.ForEach(wl => { wfIds.AddRange(wl.ConvertAll(w => w.ID)); });

			wfIds = new List<Guid>(wfIds).Distinct().ToList();
			// Nothing is queued when no workflow belongs to the changed hotfolders.
			if (wfIds.Count > 0)
			{
				var tasks = CreateUpdateEntityTask(wfIds);
				_cpAppSyncService.Dispatcher.AddTasks(tasks);
			}
		}

		public void CacheExistingEntities(List<IAmazonEntity> entities)
		{
			AmazonCachedEntityTaskBase<AmazonHfWf>.FillCache(entities.ConvertAll(e=>e as AmazonHfWf));
		}
		private void UpdatesCollector_UpdatesWorkflowEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{
			UpdateEntities(updateIDs);
		}

		protected override List<Task> CreateNewEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new NewHfWfIdsTask(this, ids)
			};
		}
		public override List<Task> CreateRemoveEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new RemoveHfWfIdsTask(this, ids)
			};

		}
		protected override List<Task> CreateUpdateEntityTask(List<Guid> ids)
		{
			return new List<Task>
			{
					new UpdateHfWfIdsTask(this, ids)
			};
		}

		public List<Task> CreateUpdateEntityTask(List<IAmazonEntity> entities)
		{
			// Entities that are not AmazonHfWf become null through the as-cast; this list is not
			// filtered.
			return new List<Task> {new UpdateWorkflowTask(this, entities.ConvertAll(e => e as AmazonHfWf))};
		}

		public List<Task> CreateNewEntityTask(List<IAmazonEntity> entities)
		{
			return new List<Task> {new NewHfWfTask(this, entities.ConvertAll(e => e as AmazonHfWf))};
		}

		public IAmazonEntity GetLocalEntity(Guid id)
		{
			var workflow = _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(id);
			
			// Yields null when the pool has no workflow with this id.
			return workflow == null ? null : Convert(workflow);
		}

		public List<IAmazonEntity> GetLocalEntities()
		{
			// Every workflow in the pool is converted; unlike jobs, there is no authorisation
			// check and no filtering of results.
			return new List<IWorkflow>(_cpAppSyncService.System.SystemPools.WorkflowPool.GetAllWorkflows()).ConvertAll(w => Convert(w));
		}
		
		/// <summary>
		/// Keeps the color process's standard name unless no proof standard is set. In that case it
		/// uses the file name of the first in-use profile: MX and MXN pick the dot-proof or contone
		/// profile by proof type, and ICC picks its input profile. For example, a contone MX
		/// profile at a path ending in x.icc gives "x.icc".
		/// </summary>
		private IAmazonEntity Convert(IWorkflow w)
		{
			var hotfolder = _cpAppSyncService.System.SystemPools.HotfolderPool.GetHotfolder(w.Hotfolder);
			var standardName = w.ColorManagementSettings.ColorProcess.StandardName;

			if (w.ColorManagementSettings.ProofStandardID == Guid.Empty)
			{
				// When no profile is in use, the standard name is left empty.
				var firstUsedProfile = w.ColorManagementSettings.ColorProcess.Profiles.FirstOrDefault(x => x.InUse);
				var isDotProof = w.ColorManagementSettings.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
				var firstUsedProfileName = String.Empty;

				// With no in-use profile, or any other profile type, no case matches and the name
				// stays empty.
				switch (firstUsedProfile?.ProfileType)
				{
					case ProfileType.MxProfile:
						firstUsedProfileName = isDotProof ? (firstUsedProfile as IMX).DotProofProfile : (firstUsedProfile as IMX).ContoneProfile;
						break;
					case ProfileType.ICCProfile:
						firstUsedProfileName = (firstUsedProfile as IICC).InputProfile;
						break;
					case ProfileType.MxnProfile:
						firstUsedProfileName = isDotProof ? (firstUsedProfile as IMXN).DotProofProfile : (firstUsedProfile as IMXN).ContoneProfile;
						break;
				}

				standardName = String.IsNullOrWhiteSpace(firstUsedProfileName) ? String.Empty : Path.GetFileName(firstUsedProfileName);
			}

			// Id and WorkflowId both carry the workflow id.
			return new AmazonHfWf
			       {
					       Id = w.ID,
					       cpId = _cpAppSyncService.Auth.AwsUserId,
					       HotfolderName = hotfolder.Name,
					       WorkflowName = w.Name,
					       StandardName = standardName,
					       WorkflowId = w.ID,
					       HotfolderId = w.Hotfolder
			       };
		}
	}
}
