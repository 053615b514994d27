/*
 * Pushes job details to the backend with updateCpJobDetail, using the shared job-detail cache to
 * skip any detail identical to the last one pushed. Equals treats another update task as equal
 * when every Id it covers is in this task.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateJobDetailsTask : AmazonCachedEntityTaskBase<AmazonJobDetail>
    {
        public UpdateJobDetailsTask(CPAmazonJobDetailSync env, List<AmazonJobDetail> jobs) : base(env, jobs)
        {
        }

        protected override bool ProcessItem(AmazonJobDetail item)
        {
            ((CPAmazonJobDetailSync)_entityEnv).CreateImagePreview(item.Id);
            return ProcessCacheItem(item);
        }
        protected override bool ProcessUnknownItem(AmazonJobDetail item)
        {
            GraphQLJobDetailsRequest r = new GraphQLJobDetailsRequest(item)
            {
                Command = "updateCpJobDetail",
                ParameterName = "input"
            };

            var res = _env.Auth.AppSyncRequest(r);
            return res.Succeeded;
        }

        public override bool Equals(object other)
        {
            if (!(other is UpdateJobDetailsTask t))
                return base.Equals(other);

            List<Guid> otherIds = new List<Guid>();
            if (t is UpdateJobIdDetailsTask)
                otherIds = (t as UpdateJobIdDetailsTask).JobIds;

            // A non-null entity list takes precedence over JobIds, so an Id-only task that has
            // already run is compared by its resolved entities.
            if (t.Entities != null)
                otherIds = t.Entities.ConvertAll(j => j.Id);

            // Another task that covers no Ids, such as an empty update list, is never equal.
            if (otherIds.Count == 0)
                return false;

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
