/*
 * Wraps job printing operations around one job-access helper built from the same system object. A
 * duplicate print goes straight to that helper with its flag set to true. A reprint from history
 * first asks the job manager for a cached clone with the given frames, then reprints the clone
 * with the flag set to false. Print status is passed through unchanged. Loading a job reads it and
 * its frames from the database and attaches the frames to it.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using System;

namespace QUARORIO.CP
{
    public class JobFactory : IJobFactory
    {
        private ICPSystem _system;
        private Job.JobAccess _jobAccess;

        public JobFactory(ICPSystem system)
        {
            _system = system;
            _jobAccess = new Job.JobAccess(system);
        }

        public IQuarorioResult DuplicateAndPrintJob(IJob job, List<IFrame> frames)
        {
            return _jobAccess.ReprintJob(job, frames, true);
        }

        public IQuarorioResult ReprintJobFromHistory(IJob job, List<IFrame> frames)
        {
            IJob clonedJob;
            // The clone is reprinted rather than the passed job; a failed clone result is returned
            // unchanged to the caller.
            var result = _system.JobManager.CloneCachedJobWithFrames(job, frames, out clonedJob);
            if (!result.Succeeded)
            {
                return result;
            }

            // The clone call can report success yet produce no job, so this case gets its own
            // error result.
            if (clonedJob == null)
            {
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("jfc_OnJobReadyForHistoryPrintResult: No copy available.");
            }

            return _jobAccess.ReprintJob(clonedJob, frames, false);
        }

        public bool GetPrintStatus(System.Guid jobID, out QUARORIO.CPTypes.PrintStatus printStatus, out string message)
        {
            return _jobAccess.GetPrintStatus(jobID, out printStatus, out message);
        }

        public void GetJobAndFrames(Guid id, out IJob job, out List<IFrame> frames)
        {
            // Frames start as an empty list, so a caller still gets an empty, non-null list when
            // the job is missing.
            frames = new List<IFrame>();

            _system.SystemDB.DBGUI.ReadJob(id, out job);
            if (job == null)
                return;

            // Frames are attached only when the read succeeds and returns at least one frame.
            if (_system.SystemDB.Entities.Frames.ReadFrames(id, out frames) && (frames.Count > 0))
                _system.JobAccessor.AddFramesToJob(job, frames);
        }
    }
}
