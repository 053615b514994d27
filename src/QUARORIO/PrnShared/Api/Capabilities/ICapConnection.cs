namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// One connection type a printer model supports.
  /// </summary>
  public interface ICapConnection
  {
    /// <summary>
    /// Supports QUARORIO2 Printer instructions
    /// </summary>
    bool IsBiDi { get; }

    /// <summary>
    /// Host is able to prepare jobs for parallel printing
    /// </summary>
    bool SupportParallelCommunication { get; }

    /// <summary>
    /// Host is able to queue jobs for parallel printing
    /// </summary>
    bool SupportParallelPrinting { get; }

    /// <summary>
    /// Creates the settings object stored in IInstalledPrinter.ConnectionSettings.
    /// </summary>
    IConnectionSettings CreateSettingsInstance();
  }
}
