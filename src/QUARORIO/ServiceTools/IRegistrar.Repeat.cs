namespace QUARORIO.ServiceTools
{
  /// <summary>
  /// Positive-statement interface, promising, that a server provides all those Win32-functions and other
  /// capabilities, required to be automatically configured and started.
  /// </summary>
  public interface IRegistrar
  {
    /// <summary>
    /// Neither takes arguments, so an implementation carries its own registration data.
    /// </summary>
    void Register();
    void Unregister();
  }
}
