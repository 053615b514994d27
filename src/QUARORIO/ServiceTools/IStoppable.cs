namespace QUARORIO.ServiceTools
{
  public interface IStoppable
  {
    /// <summary>
    /// requests termination of a loop (without waiting for conformation etc.)
    /// </summary>
    void Terminate(); // no futher properties or methods, as this is to be implemented within a "manually" managed thread that can be STOPPED when running even
    /// <summary>
    /// ref requires an initialized variable, and the liveness result is written into it.
    /// </summary>
    void IsAlive(ref bool outIsAlive);
  }
}
