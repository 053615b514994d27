/*
 * Lifecycle states of a side job; Initial is 0 and therefore the default value.
 */
namespace QUARORIO.CPTypes
{
  public enum SideJobStatus
  {
    Initial,
    ReadingCutInformation,
    ReadyForPrint,
    Canceled,
    Held,
    Closed,
    Error,
    WaitingForProcessing,
    Undefined,
    Unknown,
    WaitingForUserPreparation,        
  }
}
