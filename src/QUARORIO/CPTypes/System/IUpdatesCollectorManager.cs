namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Controls the collector's polling. CheckForUpdates takes sleepTime by ref, so the value the
    /// caller passes in may come back changed.
    /// </summary>
    public interface IUpdatesCollectorManager    
    {
        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Stop();

        /// <summary>
        /// Changes the updates period.
        /// </summary>
        /// <param name="sleepTime">The sleep time.</param>
        void ChangeUpdatesPeriod(int sleepTime);

        /// <summary>
        /// Checks for updates.
        /// </summary>
        /// <param name="sleepTime">The sleep time.</param>
        void CheckForUpdates(ref int sleepTime);
    }
}
