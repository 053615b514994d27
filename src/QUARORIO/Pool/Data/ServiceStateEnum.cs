namespace QUARORIO.Pool.Data
{
	/// <summary>
	/// Implicit values run 0 to 3, unlike the SDK codes, so convert by name, never by cast.
	/// </summary>
	public enum ServiceStateEnum
	{
		sStopped, // 	stopped		= Platform SDK: Svc_Stopped
		sCreated, // 	created	= Platform SDK:	Svc_create_pending, defined as startpending by configurator
		sStarted, // 	started		= Platform SDK: Svc_Start_pending
		sIsRunning, // 	isrunning	= Platform SDK: Svc_Running
	}
}
