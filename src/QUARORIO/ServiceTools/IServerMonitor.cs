using System;

namespace QUARORIO.ServiceTools
{
	/// <summary>
	/// Monitors state of an internally or externally hosted server.
	/// </summary>
	public interface IServerMonitor
	{
    /// <summary>
    /// checks if server responds to external call; log on error
    /// </summary>
    bool Check();

    /// <summary>
    /// attempts to start server and awaits startup - * must not fail *
    /// </summary>
    bool Start();

    /// <summary>
    /// attemps to await graceful termination in advance (requires Start to have been called before)
    /// </summary>
    bool Terminate();

    /// <summary>
    /// obtains status of monitored server
    /// </summary>
    ServerMonitorStatus Status { get; }
    /// <summary>
    /// Bound how long Start and Terminate wait; the unit is defined by the implementation.
    /// </summary>
    int StartUpTimeOut { get; set; }
    int ShutDownTimeOut { get; set; }

  }

  /// <summary>
  /// Starting and Terminating are transient; the last three record outcomes that differ from an
  /// ordinary NotRunning.
  /// </summary>
  public enum ServerMonitorStatus
  {
    NotRunning,
    Running,
    Starting,
    Terminating,
    UnexpectedlyTerminated,
    DidNotStart,
    DidNotTerminate
  }
}
