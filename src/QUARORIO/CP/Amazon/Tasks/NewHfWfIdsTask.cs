/*
 * Defines tasks that add HfWf records through AppSync. NewHfWfTask sends one addHfWf mutation per
 * entity it was given; NewHfWfIdsTask holds only IDs and resolves them to local entities from the
 * workflow sync when it is processed, then hands off to the same per-item mutation. Both compare
 * as equal to another such task when every ID of the other task is in their own.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tasks
{

    internal class NewHfWfIdsTask : NewHfWfTask
    {
        /// <summary>
        /// Entities stay null until ProcessInternal, so this list is the task's identity before
        /// processing.
        /// </summary>
        private List<Guid> _ids;

        public List<Guid> Ids => _ids;

        public NewHfWfIdsTask(CPAmazonWorkflowSync env, List<Guid> ids) : base(env, null)
        {
            _ids = ids;
        }

        public override string ToString()
        {
            return $"{nameof(NewHfWfIdsTask)} {_ids.Count}";
        }

        protected override TaskResult ProcessInternal()
        {
            // IDs with no local entity, or whose entity is not an AmazonHfWf, become null and are
            // dropped before the base loop runs.
            _entities = _ids.ConvertAll(id => (_entityEnv as CPAmazonWorkflowSync).GetLocalEntity(id) as AmazonHfWf).FindAll(j => j != null);
            return base.ProcessInternal();
        }

        public override bool Equals(object other)
        {
            if (!(other is NewHfWfTask t))
            {
                return base.Equals(other);
            }

            // The other task's ID list is used unless it has entities, in which case their IDs
            // take precedence.
            List<Guid> oIds = new List<Guid>();
            if (t is NewHfWfIdsTask idsTask)
            {
                oIds = idsTask.Ids;
            }
            if (t.Entities != null)
            {
                oIds = t.Entities.ConvertAll(j => j.Id);
            }
            // A task with no IDs never compares equal.
            if (oIds.Count == 0) return false;

            // Matching goes against this task's raw IDs, so it works before entities are resolved.
            foreach (Guid guid in oIds)
            {
                if (!_ids.Contains(guid)) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class NewHfWfTask : AmazonEntityTaskBase<AmazonHfWf>
    {
        public NewHfWfTask(CPAmazonWorkflowSync env, List<AmazonHfWf> hfwfs) : base(env, hfwfs)
        {
        }

        public override string ToString()
        {
            return $"{nameof(NewJobsTask)} {_entities.Count}";
        }

        protected override bool ProcessItem(AmazonHfWf item)
        {
            // The item's key values become the mutation input, and its key names are requested
            // back in the result.
            var req = new GraphQLMutation
            {
                Command = "addHfWf",
                ParameterName = "input",
                Parameters = item.GetKeyValues(),
                ResultParameters = AmazonHfWf.GetKeys()
            };
            return _env.Auth.AppSyncRequest(req).Succeeded;
        }

        public override bool Equals(object other)
        {
            if (!(other is NewHfWfTask t))
            {
                return base.Equals(other);
            }

            List<Guid> oIds = new List<Guid>();
            if (t is NewHfWfIdsTask idsTask)
            {
                oIds = idsTask.Ids;
            }
            if (t._entities != null)
            {
                oIds = t._entities.ConvertAll(j => j.Id);
            }
            if (oIds.Count == 0) return false;

            foreach (Guid guid in oIds)
            {
                if (!_entities.ConvertAll(j => j.Id).Contains(guid)) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
