/*
 * Deletes HfWf records through AppSync: duplicates are removed from the ID list, then each ID is
 * sent as a deleteHfWf mutation together with the user's AWS ID, and the item succeeds when the
 * request does.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tasks
{

    internal class RemoveHfWfIdsTask : AmazonEntityTaskBase<Guid>
    {
        public RemoveHfWfIdsTask(CPAmazonWorkflowSync env, List<Guid> ids) : base(env, ids.Distinct().ToList())
        {
        }

        public override string ToString()
        {
            return $"{nameof(RemoveHfWfIdsTask)} {_entities.Count}";
        }

        protected override bool ProcessItem(Guid item)
        {
            var req = new GraphQLMutation
            {
                Command = "deleteHfWf",
                ParameterName = "input",
                Parameters = new Dictionary<string, string>()
                {
                    {"id", item.ToString()},
                    {"cpId", _env.Auth.AwsUserId }
                },
                ResultParameters = new List<string>()
                {
                    "cpId",
                    "id"
                }
            };
            return _env.Auth.AppSyncRequest(req).Succeeded;
        }
    }
}
