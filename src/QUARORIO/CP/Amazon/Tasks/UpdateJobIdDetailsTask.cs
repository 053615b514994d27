/*
 * Update-job task that carries only Ids and resolves them to local job details at run time, then
 * hands them to the cached update logic. Ids with no local entity are dropped, and equality checks
 * coverage against the Id list.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateJobIdDetailsTask : UpdateJobDetailsTask
    {
        List<Guid> _jobIds;
        public List<Guid> JobIds { get { return _jobIds; } }
        /// <summary>
        /// The base entity list stays null until ProcessInternal runs, so ToString and the
        /// membership test rely on _jobIds.
        /// </summary>
        public UpdateJobIdDetailsTask(CPAmazonJobDetailSync env, List<Guid> jobIDs) : base(env, null)
        {
            _jobIds = jobIDs;
        }

        public override string ToString()
        {
            return "UpdateJobIdDetailsTask " + _jobIds.Count.ToString();
        }

        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            _entities = new List<AmazonJobDetail>();
            _jobIds.ForEach(id => _entities.Add(((CPAmazonJobDetailSync)_entityEnv).GetLocalEntity(id) as AmazonJobDetail));
            // Drops Ids whose lookup returned null or a non-AmazonJobDetail object. For example,
            // Ids {A,B,C} with only C known locally pass one entity to the update.
            _entities = _entities.FindAll(e => e != null);
            return base.ProcessInternal();
        }

        public override bool Equals(object other)
        {
            if (!(other is UpdateJobDetailsTask t))
                return base.Equals(other);

            List<Guid> otherIds = new List<Guid>();
            if (t is UpdateJobIdDetailsTask)
                otherIds = (t as UpdateJobIdDetailsTask).JobIds;

            if (t.Entities != null)
                otherIds = t.Entities.ConvertAll(j => j.Id);

            if (otherIds.Count == 0)
                return false;

            foreach (var s in otherIds)
            {
                // Tested against the original Ids, so the result is the same before and after the
                // task resolves its entities.
                if (!_jobIds.Contains(s))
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
