/*
 * Carries a job ID, a job name and a message.
 */
using System;
namespace QUARORIO.CPTypes.JobManager
{
    public interface IJobManagerArgs
    {
        Guid JobId { get; set; }
        string Message { get; set; }
        string JobName { get; set; }
    }
}
