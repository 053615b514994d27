namespace QUARORIO.ServiceTools
{
	/// <summary>
	/// IsRunning and IsTerminated are read from another thread, so they must be cheap, must not
	/// throw and must be safe to read concurrently. At the 200 ms polling rate a change can go
	/// unnoticed for up to 200 ms, so a 1000 ms limit allows about five checks.
	/// </summary>
	public interface IService
	{
    /// <summary>
    /// invoked before actual service start; must not spend longer than the appropriate startup timeout
    /// </summary>
		bool SetUp(); 

    /// <summary>
    /// invoked after successful setup; possibly returns after termination was requested *implicitly*
    /// via RequestTermination; if Serve returns *expectedly* without termination request being issued
    /// beforehand, RequestTermination is called internally, to ensure shutdown state will be reached
    /// eventually.
    /// </summary>
		void Serve(); 

    /// <summary>
    /// used to wrap up after service has terminated - correct monitoring of IsRunning and IsTerminated
    /// properties presumed.
    /// </summary>
		void WrapUp(); 

    /// <summary>
    /// used to initiate graceful termination (clean shutdown) or even abortion, to interrupt whatever
    /// other method call is in progress, optionally indicating external request by argument; *must not*
    /// fail nor rely on indirect or service message based implementation - it is not (necessarily) 
    /// accessed within the service object thread!
    /// </summary>
		void RequestTermination(); 

    /// <summary>
    /// properly either returns true, or false, if external IService implementation uses internal actor
    /// this property will be checked all 200ms by external Win service actor
    /// </summary>
		bool IsRunning { get; }

    /// <summary>
    /// properly either returns true, or false, if external IService implementation uses internal actor
    /// this property will be checked all 200ms by external Win service actor; if so, wether or not the
    /// external Win service actor will then call WrapUp, is defined by  serverWrapUptIsTerminationCheck.
    /// </summary>
		bool IsTerminated { get; } 
	}
}
