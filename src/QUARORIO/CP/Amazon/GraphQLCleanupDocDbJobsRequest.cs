using System;
using System.Collections.Generic;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Mutation that removes a finished job of this station from the cloud document database.
    /// </summary>
    internal class GraphQLCleanupDocDbJobsRequest : GraphQLMutation
    {
        public GraphQLCleanupDocDbJobsRequest(Guid jobId, string cpId)
        {
            Parameters = new Dictionary<string, string> { { "jobId", jobId.ToString() }, { "cpId", cpId } };
            ResultParameters = new List<string> { "jobId" };
        }
    }
}
