using System;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// This interface describes the capabilities for action which inserts xmlCp05 in a print job.
  /// </summary>
  public interface IcpCp05XmlPrintJob : IcpPrintJob, Icp05JobXmlUser, IcpPrintJobMaintenance, IcpDbMeasurementUser, IcpExternalInkAmountsUser
  {
    /// <summary>
    /// Id of the job that the CP05 XML describes.
    /// </summary>
    Guid JobId { get; set; }
  }
}
