namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// Receives the log messages of the native printer components, by severity.
  /// </summary>
  public interface IMixedLogger
  {
    void LogError(string message);

    void LogWarning(string message);

    void LogMessage(string message);

    void LogDetail(string message);
  }
}
