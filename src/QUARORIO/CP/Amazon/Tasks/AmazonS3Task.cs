/*
 * Uploads cloud job records to S3 one at a time: each job is serialized to JSON and stored under a
 * key built from the user's AWS ID and the job ID, and failed uploads are traced. Equals treats
 * another S3 task as equal when all of its job IDs are present in this task.
 */
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CPTypes.Interfaces;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class AmazonS3Task : AmazonEntityTaskBase<IJsonCpGoJob>
    {
        private readonly ICPAmazonS3 _s3Client;

        public AmazonS3Task(AmazonAppSyncEntityBase env, IList<IJsonCpGoJob> jobs, ICPAmazonS3 s3Client) : base(env, jobs.ToList())
        {
            _s3Client = s3Client;
        }

        protected override bool ProcessItem(IJsonCpGoJob item)
        {
            // Starts as a failure, so an XmlException, or any other exception that escapes, still
            // leaves a failed result for the log in finally and for the false return.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.S3, QuarorioResultType.Failure);
            try
            {
                result = SendJob(item.JobID, item.ToJson());
            }
            catch (System.Xml.XmlException ex)
            {
                Trace(ex, $"CreateXMLforJobID-{item.JobID}");
            }
            finally
            {
                LogError(result, item.JobID);
            }
            return result.Succeeded;
        }

        protected virtual IQuarorioResult SendJob(Guid jobID, string json)
        {
            string cpId = _env.Auth.AwsUserId;
            // Example: user ID abc and job ID g give the key abc/g.json.
            string remoteIdentifierJobFile = $"{cpId}/{jobID}.json";
            return _s3Client.UploadFileContent(remoteIdentifierJobFile, json);
        }

        private void LogError(IQuarorioResult result, Guid jobId)
        {
            if (!result.Succeeded)
            {
                System.Diagnostics.Trace.TraceError($"{nameof(AmazonS3Task)}: uploading {jobId.ToString()} failed: {result.UserMessage}");
            }
        }

        public override bool Equals(object other)
        {
            if (!(other is AmazonS3Task t))
            {
                return base.Equals(other);
            }

            // A null Entities list on the other task is treated as empty, which makes the tasks
            // unequal.
            List<Guid> oIds = new List<Guid>();
            if (t.Entities != null)
            {
                oIds = t.Entities.ConvertAll(j => j.JobID);
            }
            if (oIds.Count == 0) return false;

            var eIds = _entities.ConvertAll(j => j.JobID);
            // Subset test: a task holding {A,B} equals one holding {A}, but {A} does not equal
            // {A,B}.
            foreach (Guid guid in oIds)
            {
                if (!eIds.Contains(guid)) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
