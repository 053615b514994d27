namespace QUARORIO.Rip.Service
{
    /// <summary>
    /// COM control surface. IsAlive reports through a ref parameter rather than a return value.
    /// </summary>
    public interface IQuarorioRipserviceComManagement
    {
        /// <summary>
        /// Terminates the COM server
        /// </summary>
        void TerminateComServer();

        /// <summary>
        /// Indicates whether COM server is alive or not
        /// </summary>
        void IsAlive(ref bool isAlive);
    }
}
