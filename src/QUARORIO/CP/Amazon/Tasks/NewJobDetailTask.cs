/*
 * Creates job details on the backend one item at a time with the addCpJobDetail mutation, after
 * first asking the sync environment to build the item's image preview. Equals treats another
 * new-job task as equal when all the Ids it covers are in this task, taken from its entity list
 * or, for an Id-only task, from its JobIds.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewJobDetailTask : AmazonEntityTaskBase<AmazonJobDetail>
    {
        public NewJobDetailTask(CPAmazonJobDetailSync env, List<AmazonJobDetail> jobs) : base(env, jobs)
        {
        }

        public override string ToString()
        {
            return "NewJobDetailTask " + _entities.Count.ToString();
        }

        protected override bool ProcessItem(AmazonJobDetail item)
        {
            ((CPAmazonJobDetailSync)_entityEnv).CreateImagePreview(item.Id);

            GraphQLJobDetailsRequest r = new GraphQLJobDetailsRequest(item)
            {
                Command = "addCpJobDetail",
                ParameterName = "input"
            };

            var res = _env.Auth.AppSyncRequest(r);
            return res.Succeeded;
        }

        public override bool Equals(object other)
        {
            if (!(other is NewJobDetailTask t))
                return base.Equals(other);

            List<Guid> otherIds = new List<Guid>();
            if (t is NewJobIdDetailsTask)
                otherIds = (t as NewJobIdDetailsTask).JobIds;

            // A non-null entity list takes precedence over JobIds, so an Id-only task that has
            // already resolved its entities is compared by those entities.
            if (t._entities != null)
                otherIds = t._entities.ConvertAll(j => j.Id);

            // A task that covers no Ids is never equal.
            if (otherIds.Count == 0)
                return false;

            // Example: this task {A,B} against another covering {A} returns true, while {A}
            // against {A,B} returns false.
            foreach (var s in otherIds)
            {
                if (!_entities.ConvertAll(j => j.Id).Contains(s))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
