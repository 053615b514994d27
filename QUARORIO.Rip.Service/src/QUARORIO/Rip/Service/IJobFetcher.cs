namespace QUARORIO.Rip.Service
{
    using System;

    /// <summary>
    /// Holds methods used to get new jobs added in the database.
    /// </summary>
    public interface IJobFetcher
    {
        /// <summary>
        /// Starts checking for new jobs in the database. 
        /// </summary>
        void Start();

        /// <summary>
        /// Stops checking for new jobs in the database.
        /// </summary>
        void Stop();

        /// <summary>
        /// An event raised when new jobs are added in the database.
        /// </summary>
        event EventHandler<JobsEventArgs> NewJobsAdded;

        /// <summary>
        /// An event raised when jobs are deleted from the database.
        /// </summary>
        event EventHandler<JobsEventArgs> JobsDeleted;

        /// <summary>
        /// An event raised when jobs are canceled.
        /// </summary>
        event EventHandler<JobsEventArgs> JobsCanceled;
    }
}
