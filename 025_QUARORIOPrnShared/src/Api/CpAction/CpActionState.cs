namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Life cycle of an action; Processed, Cancelled and Failed end it, and Hold pauses until
  /// resumed.
  /// </summary>
  public enum CpActionState
  {
    Waiting,
    Processing,
    Processed,
    Cancelling,
    Cancelled,
    Failed,
    Hold
  }
}
