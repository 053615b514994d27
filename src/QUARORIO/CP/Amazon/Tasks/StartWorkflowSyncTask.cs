using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    /// <summary>
    /// Full comparison of the local workflows (with their hotfolders) against the cloud list.
    /// </summary>
    public class StartWorkflowSyncTask : AmazonStartEntitySyncTaskBase
    {
        public StartWorkflowSyncTask(CPAmazonWorkflowSync env) : base(env)
        {
        }

        /// <summary>
        /// Fetches one page of listHfWfs; null when the response or its data is missing.
        /// </summary>
        protected override IAmazonEntityList GetAwsEntities(int? limit, string nextToken = null)
        {
            var query = new GraphQLQuery
            {
                Command = "listHfWfs",
                InputParameter = GraphQLRequest.ToGraphQLInput(limit, nextToken),
                ParameterName = "nextToken, items",
                ResultParameters = AmazonHfWf.GetKeys()
            };
            return _env.Auth.AppSyncQuery<AmazonRootObject>(query)?.Data?.ListHfWfs;
        }
    }
}
