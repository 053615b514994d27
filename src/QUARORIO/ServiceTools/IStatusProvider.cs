/*
 * Declares a single call that returns a status as a string.
 */
namespace QUARORIO.ServiceTools
{
  interface IStatusProvider
  {
    string GetStatus();
  }
}
