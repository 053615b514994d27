using System;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Thrown when the user cancels a running job element operation through its progress
    /// callback. It is an OperationCanceledException, so the handlers for cancelled operations
    /// catch it.
    /// </summary>
    [Serializable]
    public class JobElementOperationCanceledException : OperationCanceledException
    {
        public JobElementOperationCanceledException()
            : base("The job element operation was cancelled.")
        {
        }
    }
}
