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
    Hold,
    /// <summary>
    /// No state known (e.g. an action read back without one); such actions are not written to the pool.
    /// </summary>
    Unspecified
  }
}
