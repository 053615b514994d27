/*
 * Holds a current value, reports whether it changed, and returns it while accepting changes.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IChangeTracker
  {
    object Current { get; set; }
    bool IsChanged { get; }
    object GetCurrentAndAcceptChanges();
  }
}
