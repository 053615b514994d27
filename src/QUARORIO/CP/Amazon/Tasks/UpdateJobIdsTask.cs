/*
 * Queues job updates by id and looks the jobs up only when the task runs. ProcessInternal resolves
 * each id to a local AmazonJob, drops ids with no local job, and hands the list to
 * UpdateJobsTask's processing. Equals treats another update-job task as a duplicate when all of
 * its job ids, taken from its entities or else its id list, are in this task's ids.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateJobIdsTask : UpdateJobsTask
    {
        private List<Guid> _jobIds;
        public List<Guid> JobIds
        {
            get { return _jobIds; }
        }
        public UpdateJobIdsTask(CPAmazonJobSync env, List<Guid> jobIDs)
            : base(env, null)
        {
            _jobIds = jobIDs;
        }

        public override string ToString()
        {
            return "UpdateJobIdsTask " + _jobIds.Count;
        }
        protected override TaskResult ProcessInternal()
        {
            _entities = _jobIds.ConvertAll( id => (_entityEnv as CPAmazonJobSync).GetLocalEntity(id) as AmazonJob).FindAll(j => j != null);
            return base.ProcessInternal();
        }

        public override bool Equals(object other)
        {
            var a = other as UpdateJobsTask;
            if (a == null)
                return base.Equals(other);

            var jobIDs = new List<Guid>();
            if (a is UpdateJobIdsTask)
                jobIDs = (a as UpdateJobIdsTask).JobIds;

            if (a.Entities != null)
                jobIDs = a.Entities.ConvertAll(j => j.Id);

            // An empty id set never matches; otherwise containment is one-way, so ids {A, B} here
            // match {A} but not {A, C}.
            if (jobIDs.Count == 0) return false;

            foreach (var id in jobIDs)
            {
                if (!_jobIds.Contains(id))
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
