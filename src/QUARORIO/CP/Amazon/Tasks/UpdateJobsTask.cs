/*
 * Sends each queued job to the cloud through the updateCpJob GraphQL mutation. Equals decides
 * whether another job update task is already covered by this one, based on job ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using CPTools.Pools.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateJobsTask : AmazonGraphQLEntityTaskBase<AmazonJob>
    {
        #region ctor
        public UpdateJobsTask(CPAmazonJobSync env, List<AmazonJob> jobs) : base(env, jobs) { }
        #endregion

        #region AmazonCacheActionBase : CacheJobsTask

        /// <summary>
        /// Builds one mutation per job: the job's key values go in as "input", and all job keys are
        /// requested back.
        /// </summary>
        protected override Interfaces.IGraphQLMessage GetQuery(AmazonJob item)
        {
            return new GraphQLMutation
            {
                Command = "updateCpJob",
                ParameterName = "input",
                Parameters = item.GetKeyValues(),
                ResultParameters = AmazonJob.GetKeys(),
            };
        }
        #endregion

        /// <summary>
        /// Another UpdateJobsTask counts as equal when every id it carries is among this task's
        /// entity ids. For example, this {A,B} against other {A} is true, but the reverse is false.
        /// An empty id list is false, and any other type falls back to base.Equals.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherTask = other as UpdateJobsTask;
            if (otherTask == null)
            {
                return base.Equals(other);
            }
            
            var jIds = new List<Guid>();
            if (otherTask is UpdateJobIdsTask)
            {
                jIds = (otherTask as UpdateJobIdsTask).JobIds;
            }
            // When the other task has Entities, their ids take precedence over JobIds.
            if (otherTask.Entities != null)
            {
                jIds = otherTask.Entities.ConvertAll(j => j.Id); ;
            }
            
            if (jIds.Count == 0)
            {
                return false;
            }

            foreach (var jId in jIds)
            {
                if (!_entities.ConvertAll(j => j.Id).Contains(jId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The hash comes from base and ignores the job ids that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    } // class UpdateJobsTask
} // namespaces
