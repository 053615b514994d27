/*
 * Queues new jobs by id and looks them up only when the task runs. ProcessInternal resolves each
 * id to a local AmazonJob, drops ids with no local job, and hands the list to NewJobsTask's add
 * processing. Equals lets the dispatcher treat another new-job task as a duplicate when all of its
 * job ids are already covered here.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewJobIdsTask : NewJobsTask
    {
        private List<Guid> _jobIds;
        public List<Guid> JobIds
        {
            get { return _jobIds; }
        }
        public NewJobIdsTask(CPAmazonJobSync env, List<Guid> jobIDs)
            : base(env, null)
        {
            _jobIds = jobIDs;
        }

        public override string ToString()
        {
            return "NewJobIdsTask " + _jobIds.Count;
        }
        protected override TaskResult ProcessInternal()
        {
            _entities = _jobIds.ConvertAll(id => (_entityEnv as CPAmazonJobSync).GetLocalEntity(id) as AmazonJob).FindAll(j => j != null);
            return base.ProcessInternal();
        }

        public override bool Equals(object other)
        {
            var a = other as NewJobsTask;
            if (a == null)
                return base.Equals(other);

            var jobIDs = new List<Guid>();
            if (a is NewJobIdsTask)
                jobIDs = (a as NewJobIdsTask).JobIds;

            if (a.Entities != null)
                jobIDs = a.Entities.ConvertAll(j => j.Id);

            if (jobIDs.Count == 0) return false;

            // Containment is one-way: with ids {A, B} here, a task for {A} matches but a task for
            // {A, C} does not.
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
