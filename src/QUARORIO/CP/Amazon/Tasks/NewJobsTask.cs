/*
 * Adds local jobs to the cloud side one at a time as an AmazonEntityTaskBase over AmazonJob. Each
 * job becomes an addCpJob mutation that carries its key values, and the inherited loop removes
 * jobs whose request succeeded, so a retry resends only the rest. Equals treats another new-job
 * task as a duplicate when every job id it carries is among this task's jobs; those ids come from
 * its entities, or else from its id list.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewJobsTask : AmazonEntityTaskBase<AmazonJob>
    {

        public NewJobsTask(CPAmazonJobSync env, List<AmazonJob> jobs)
            : base(env, jobs)
        {
        }

        public override string ToString()
        {
            return "NewJobsTask " + _entities.Count;
        }
        protected override bool ProcessItem(AmazonJob item)
        {
            var query = new  GraphQLMutation
            {
                Command = "addCpJob",
                ParameterName = "input",
                Parameters = item.GetKeyValues(),
                ResultParameters = AmazonJob.GetKeys()
            };
            return _env.Auth.AppSyncRequest(query).Succeeded;
        }

        /// <summary>
    /// overriding equals is required to be used in dispatcher.ContainsTask(task).
    /// </summary>
        public override bool Equals(object other)
        {
            var a = other as NewJobsTask;
            if (a == null)
                return base.Equals(other);

            var jobIDs = new List<Guid>();
            if (a is NewJobIdsTask)
                jobIDs = (a as NewJobIdsTask).JobIds;
            
            if (a._entities != null)
                jobIDs = a._entities.ConvertAll(j => j.Id);

            // An empty id set never matches, so a task with nothing resolved is not counted as a
            // duplicate.
            if (jobIDs.Count == 0) return false;

            foreach (var id in jobIDs)
            {
                if (!_entities.ConvertAll(j => j.Id).Contains(id))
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
