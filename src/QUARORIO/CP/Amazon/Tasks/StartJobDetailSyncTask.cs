/*
 * Job-detail form of the start-sync task. It supplies only the single-page job detail list query,
 * and the inherited logic handles paging and the comparison.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class StartJobDetailSyncTask : AmazonStartEntitySyncTaskBase
    {
        CPAmazonJobDetailSync _jobEnv;

        public StartJobDetailSyncTask(CPAmazonJobDetailSync env) : base(env)
        {
            _jobEnv = env;
        }

        protected override IAmazonEntityList GetAwsEntities(int? limit, string nextToken = null)
        {
            var entities = new GraphQListJobDetailsRequest(limit, nextToken);
            var jobQuery = _env.Auth.AppSyncQuery<AmazonRootObject>(entities);
            // Null when the query result or any part of it is missing, which the base treats as a
            // failed page.
            return jobQuery?.Data?.ListCpJobDetails;
        }
    }
}
