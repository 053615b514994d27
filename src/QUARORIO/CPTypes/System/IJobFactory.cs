/*
 * Declares job operations: print status queries, loading a job with its frames, and duplicating or
 * reprinting a job.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.System
{
    public interface IJobFactory
    {
        bool GetPrintStatus(Guid  jobID, out PrintStatus printStatus, out string message);
        /// <summary>
        /// Returns nothing directly: both the job and its frames come back only through out
        /// parameters.
        /// </summary>
        void GetJobAndFrames(Guid id, out IJob job, out List<IFrame> frames);

        IQuarorioResult DuplicateAndPrintJob(IJob copy, List<IFrame> frames);
        IQuarorioResult ReprintJobFromHistory(IJob copy, List<IFrame> frames);
    }
}
