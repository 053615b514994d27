/*
 * Deletes jobs on the cloud side by id, deduplicating the ids in the constructor so each job is
 * sent once. Each id becomes a deleteCpJob mutation with the caller's AwsUserId as cpId. Equals
 * only matches a task of exactly the same type whose ids are all contained in this one.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class RemoveJobIdsTask : AmazonEntityTaskBase<Guid>
    {
        public RemoveJobIdsTask(AmazonAppSyncEntityBase env, List<Guid> jobIDs)
            :base(env, jobIDs.Distinct().ToList())
        {
        }

        public override string ToString()
        {
            return "RemoveJobIdsTask " + _entities.Count;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object other)
        {
            var a = other as RemoveJobIdsTask;
            if (a == null)
                return false;
            if(GetType() != other.GetType())
                return false;

            return a.Entities.All(x => Entities.Contains(x));
        }

        protected override bool ProcessItem(Guid item)
        {
            var query = new GraphQLMutation
            {
                Command = "deleteCpJob",
                ParameterName = "input",
                Parameters = new Dictionary<string, string> {{"id", item.ToString()}, { "cpId", _env.Auth.AwsUserId}},
                ResultParameters =  new List<string> { "cpId", "id" }
            };
            // The && short-circuit deletes the local job directory only after the cloud delete
            // succeeds; if either step fails, the id stays in the list for the retry.
            return _env.Auth.AppSyncRequest(query).Succeeded && (_entityEnv as CPAmazonJobSync).DeleteJobDir(item);
        }

    }
}
