namespace QUARORIO.Rip.Service
{
    using SDK.RIP.RIPTypes;

    /// <summary>
    /// Holds a method used to start or stop the rip service.
    /// </summary>
    public interface IRipService
    {
        /// <summary>
        /// Gets or sets the current server.
        /// </summary>
        IRipServer RipServer { get; set; }

        /// <summary>
        /// Gets or sets the job fetcher.
        /// </summary>
        IJobFetcher JobFetcher { get; set; }
        /// <summary>
        /// Gets a value indicating whether the service is running or not.
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// Starts the rip service.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the rip service.
        /// </summary>
        void Stop();
    }
}
