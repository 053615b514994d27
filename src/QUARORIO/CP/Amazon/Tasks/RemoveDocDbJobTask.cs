/*
 * Asks the DocDb AppSync endpoint to run cleanupFinishedJobs for each job ID, tagged with the
 * user's AWS ID; duplicate IDs are removed once at construction.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class RemoveDocDbJobTask : RemoveJobIdsTask
    {
        public RemoveDocDbJobTask(AmazonAppSyncEntityBase env, List<Guid> jobIDs) : base(env, jobIDs.Distinct().ToList())
        {
        }

        protected override bool ProcessItem(Guid item)
        {
            var req = new GraphQLCleanupDocDbJobsRequest(item, _env.Auth.AwsUserId) { Command = "cleanupFinishedJobs", ParameterName = "input" };
            return _env.Auth.DocDbAppSyncRequest(req).Succeeded;
        }
    }
}
