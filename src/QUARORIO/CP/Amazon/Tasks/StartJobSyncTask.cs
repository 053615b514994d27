/*
 * Supplies the job entity sync base with cloud jobs page by page. GetAwsEntities issues a
 * listCpJobs query with the given limit and continuation token, and it returns the ListCpJobs
 * result, or null if the response or its data is missing.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class StartJobSyncTask : AmazonStartEntitySyncTaskBase
    {
        CPAmazonJobSync _jobEnv;
        public StartJobSyncTask(CPAmazonJobSync env)
            : base(env)
        {
            _jobEnv = env;
        }
        protected override IAmazonEntityList GetAwsEntities(int? limit , string nextToken = null)
        {
            var query = new GraphQLQuery
            {
                Command = "listCpJobs",
                InputParameter = GraphQLRequest.ToGraphQLInput(limit, nextToken),
                ParameterName = "nextToken, items",
                ResultParameters = AmazonJob.GetKeys()
            };
            return _env.Auth.AppSyncQuery<AmazonRootObject>(query)?.Data?.ListCpJobs;
        }
    }
}
