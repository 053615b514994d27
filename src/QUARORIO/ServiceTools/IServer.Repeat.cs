namespace QUARORIO.ServiceTools
{
    /// <summary>
    /// RequestTermination can arrive on another thread while SetUp, Run or WrapUp is executing, so
    /// it must only set state that is visible across threads and must not throw. Run may end with
    /// or without a prior request.
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// invoked before server startup; must not spend longer than the appropriate startup timeout
        /// </summary>
        bool SetUp();

        /// <summary>
        /// invoked as soon as SetUp has succeeded; possibly returns after termination was requested
        /// *implicitly* via RequestTermination; if Run returns *expectedly* without termination request
        /// being issued beforehand, RequestTermination is called internally, to ensure shutdown state will
        /// be reached eventually.
        /// </summary>
        void Run();

        /// <summary>
        /// invoked within Run(), as soon as WrapUp should be called.
        /// </summary>
        void WrapUp();

        /// <summary>
        /// used to initiate graceful termination (clean shutdown), to interrupt whatever other method
        /// call is in progress, optionally indicating external request by means of argument; *must not*
        /// fail nor rely on indirect or service message based implementation - it is not (necessarily) 
        /// accessed within the service object thread!
        /// </summary>
        void RequestTermination();
    }
}
