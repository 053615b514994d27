namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// Severity of a message from the native printer components.
  /// </summary>
  public enum LogType
  {
    Error,
    Warning,
    Message,
    Detail
  }
}
