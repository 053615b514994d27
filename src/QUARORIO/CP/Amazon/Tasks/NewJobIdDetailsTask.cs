/*
 * A new-job task that carries only job Ids and resolves them to local job details at run time,
 * just before the inherited processing creates them remotely. Ids with no local entity are
 * dropped. Equality is checked against the Id list rather than the resolved entities.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewJobIdDetailsTask : NewJobDetailTask
    {
        /// <summary>
        /// Set once in the constructor. The base entity list starts null and is filled only in
        /// ProcessInternal.
        /// </summary>
        List<Guid> _jobIds;
        public List<Guid> JobIds { get { return _jobIds; } }
        public NewJobIdDetailsTask(CPAmazonJobDetailSync env, List<Guid> jobIDs) : base(env, null)
        {
            _jobIds = jobIDs;
        }

        public override string ToString()
        {
            return "NewJobIdDetailsTask " + _jobIds.Count.ToString();
        }

        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            _entities = new List<AmazonJobDetail>();
            _jobIds.ForEach(id => _entities.Add(((CPAmazonJobDetailSync)_entityEnv).GetLocalEntity(id) as AmazonJobDetail));
            // Drops Ids whose lookup returned null or a non-AmazonJobDetail object. For example,
            // Ids {A,B} with only A known locally leave one entity.
            _entities = _entities.FindAll(e => e != null);
            return base.ProcessInternal();
        }

        public override bool Equals(object other)
        {
            if (!(other is NewJobDetailTask t))
                return base.Equals(other);

            List<Guid> otherIds = new List<Guid>();
            if (t is NewJobIdDetailsTask)
                otherIds = (t as NewJobIdDetailsTask).JobIds;

            if (t.Entities != null)
                otherIds = t.Entities.ConvertAll(j => j.Id);

            if (otherIds.Count == 0)
                return false;

            foreach (var s in otherIds)
            {
                // Membership is tested against the original Ids, so the result does not depend on
                // whether this task has already run.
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
