/*
 * Exposes a single read-only argument string.
 */
namespace QUARORIO.ServiceTools
{
  public interface IArgumentProvider
  {
    string Argument { get; }
  }
}
