namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// This interface addresses the common decoration issue
  /// </summary>
  public interface IInstalledPrinterContainer
  {
    /// <summary>
    /// Exposes the printer wrapped by a decorating object.
    /// </summary>
    IInstalledPrinter InstalledPrinter { get; }
  }
}
