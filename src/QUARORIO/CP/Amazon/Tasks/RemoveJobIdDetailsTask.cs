/*
 * Deletes job details on the backend by Id, sending one deleteCpJobDetail mutation per Id with the
 * signed-in AwsUserId as cpId. Each item succeeds or fails by the request's Succeeded flag.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class RemoveJobIdDetailsTask : AmazonEntityTaskBase<Guid>
    {
        /// <summary>
        /// Duplicates are removed first, so each detail is deleted once; for example, {A,A,B} sends
        /// two requests.
        /// </summary>
        public RemoveJobIdDetailsTask(CPAmazonJobDetailSync env, List<Guid> jobIDs) : base(env, jobIDs.Distinct().ToList())
        {
        }

        public override string ToString()
        {
            return "RemoveJobIdDetailsTask " + _entities.Count.ToString();
        }

        protected override bool ProcessItem(Guid item)
        {
            var m = new GraphQLMutation
            {
                Command = "deleteCpJobDetail",
                ParameterName = "input"
            };
            m.Parameters = new Dictionary<string, string>
            {
                { "id", item.ToString() },
                { "cpId", _env.Auth.AwsUserId }
            };
            // These are the fields the mutation asks the backend to return.
            m.ResultParameters = new List<string>
            {
                "cpId",
                "id"
            };
            var res = _env.Auth.AppSyncRequest(m);
            return res.Succeeded;


        }
    }
}
