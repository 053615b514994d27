/*
 * Sends workflow updates through the cached entity base. ProcessItem defers to ProcessCacheItem,
 * and ProcessUnknownItem is the hook that sends an updateHfWf mutation with the workflow's key
 * values and reports whether AppSync accepted it.
 */
using System.Collections.Generic;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateWorkflowTask : AmazonCachedEntityTaskBase<AmazonHfWf>
    {
        public UpdateWorkflowTask(CPAmazonWorkflowSync env, List<AmazonHfWf> hfwfs)
            : base(env, hfwfs)
        {
        }

        public override string ToString()
        {
            return "UpdateWorkflowTask " + _entities.Count;
        }
        protected override bool ProcessItem(AmazonHfWf item)
        {
            return ProcessCacheItem(item);
        }

        protected override bool ProcessUnknownItem(AmazonHfWf item)
        {
            var query = GetQuery(item);
            if (!_env.Auth.AppSyncRequest(query).Succeeded)
                return false;
            return true;
        }

        private IGraphQLMessage GetQuery(AmazonHfWf item)
        {
            // The mutation sends the workflow's key values as input and asks for the AmazonHfWf
            // key fields in the result.
            GraphQLMutation graphQLMessage = new GraphQLMutation
            {
                Command = "updateHfWf",
                ParameterName = "input",
                Parameters = item.GetKeyValues(),
                ResultParameters = AmazonHfWf.GetKeys()
            };
            return graphQLMessage;
        }
    }
}
