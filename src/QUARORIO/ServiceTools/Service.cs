/*
 * Base for a service's SetUp, Serve and WrapUp lifecycle, with three flags that other threads can
 * read and set. RequestTermination only raises IsTerminationRequested, so stopping depends on
 * Serve checking that flag.
 */
namespace QUARORIO.ServiceTools
{
  public abstract class Service : IService
  {
    public Service()
    {
      _isTerminationRequested = false;
      _isRunning = false;
      _isTerminated = false;
    }

    public void RequestTermination()
    {
      IsTerminationRequested = true;
    }

    public abstract bool SetUp();

    public abstract void Serve();

    public abstract void WrapUp();

    public bool IsTerminationRequested
    {
      get
      {
        return _isTerminationRequested;
      }
      set
      {
        _isTerminationRequested = value;
      }
    }

    public bool IsRunning
    {
      get
      {
        return _isRunning;
      }
      set
      {
        _isRunning = value;
      }
    }

    public bool IsTerminated
    {
      get
      {
        return _isTerminated;
      }
      set
      {
        _isTerminated = value;
      }
    }
    /// <summary>
    /// Volatile so a write from one thread, such as a termination request, is seen by another
    /// thread polling the flag.
    /// </summary>
    private volatile bool _isTerminationRequested;
    private volatile bool _isRunning;
    private volatile bool _isTerminated;
  }
}
