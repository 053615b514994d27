namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Maintenance scheduling options that apply within a print job.
  /// </summary>
  public interface IcpPrintJobMaintenance
  {
    /// <summary>
    /// true if a nozzle check shall be performed immediately after a maintenance job finishes
    /// </summary>
    bool NozzleCheckAfter { get; }

    /// <summary>
    /// number of prints (cyklus) after automatic nozzle check should be performed
    /// </summary>
    int NozzleCheckFrequency { get; }

    /// <summary>
    /// number of prints (cyklus) after automatic head clean should be performed immediately
    /// </summary>
    int CleanHeadsFreqency { get; }
  }
}
