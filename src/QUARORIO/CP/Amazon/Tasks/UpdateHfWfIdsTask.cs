/*
 * Workflow update task that carries only workflow Ids and resolves them to local AmazonHfWf
 * entities at run time, before the inherited update logic runs. Ids with no local entity, or whose
 * entity is of another type, are dropped.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateHfWfIdsTask : UpdateWorkflowTask
    {
        List<Guid> _wfIds;
        public List<Guid> WorkflowIds { get { return _wfIds; } }
        public UpdateHfWfIdsTask(CPAmazonWorkflowSync env, List<Guid> wfIds) : base(env, null)
        {
            _wfIds = wfIds;
        }
        public override string ToString()
        {
            return "UpdatHfWfIdTask " + _wfIds.Count.ToString();
        }
        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            // Rebuilt on every run, so the entities reflect local state when the task executes
            // rather than when it was queued.
            _entities =
                _wfIds.ConvertAll(id => (_entityEnv as IAmazonEntitySyncEnv).GetLocalEntity(id) as AmazonHfWf).FindAll(j => j != null);
            return base.ProcessInternal();
        }
    }
}
