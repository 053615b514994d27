/*
 * Removes printers from the cloud side by id, deduplicating the ids in the constructor so each
 * printer is sent once. Each id becomes a deleteCpPrinter mutation keyed by printerId, with the
 * caller's AwsUserId as cpId. Ids whose request fails stay in the list for the inherited retry.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class RemovePrinterIdsTask : AmazonEntityTaskBase<Guid>
    {
        public RemovePrinterIdsTask (CPAmazonPrinterSync env, List<Guid> ids)
            : base(env, ids.Distinct().ToList())
        {
        }

        public override string ToString()
        {
            return "RemovePrinterIdsTask " + _entities.Count;
        }

        protected override bool ProcessItem(Guid item)
        {
            var query = new GraphQLMutation
            {
                Command = "deleteCpPrinter",
                ParameterName = "input",
                Parameters = new Dictionary<string, string> { { "printerId", item.ToString() }, { "cpId", _env.Auth.AwsUserId } },
                ResultParameters = new List<string> { "cpId", "printerId" }
            };
            return _env.Auth.AppSyncRequest(query).Succeeded;
        }

    }
}
