namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Base class for concrete printer hw settings
  /// Used to create settings instances, which contain all the settings required for a print job
  /// but do not depend on any concrete correlations within the printer.
  /// 
  /// For example: IcpPrintJobSpreadElementHwSettings instance is supposed to define one paper and one quality
  /// and not more instances of those objects, which could be correlated to this special kind of printer.
  ///
  /// It is the task for the printer instance to create that corelation appropriate for the given printer.
  /// </summary>
  public interface IcpPrintJobHwSettings
  {
    /// <summary>
    /// Links the settings to a printer, which correlates them with its own capabilities.
    /// </summary>
    void MeetPrinter(IConfiguredPrinter printer);
    /// <summary>
    /// Settings for each page of the job.
    /// </summary>
    IcpPrintJobPageHwSettings[] HwPageSettings {get;}
  }
}
