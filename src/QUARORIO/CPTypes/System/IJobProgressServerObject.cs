/*
 * Checks a status and records a progress value for a job by its ID.
 */
using System;

namespace QUARORIO.CPTypes.System
{
    public interface IJobProgressServerObject
    {
        bool CheckStatus();
        void SetProgress(Guid jobID, int progress);
    }
}
