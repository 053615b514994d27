using System;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// One page of a print job: its id, sizes in points, hardware settings and proof style.
  /// </summary>
  public interface IcpPage
  {
    /// <summary>
    /// The ID for the device to identify the page in the error dialog and others.
    /// </summary>
    Guid PageID { get; set; }
    /// <summary>
    /// a page rendering size in points
    /// </summary>
    PageSize Size { get; set; }

    /// <summary>
    /// ICL The whole media container - in points
    /// </summary>
    PageSize JobSize { get; set; }

    /// <summary>
    /// Hw settings for the page. Printer dependent.
    /// </summary>
    IcpPrintJobPageHwSettings HwPageSettings { get; set; }

    /// <summary>
    /// The enum controlling the way the image is presented to the driver.
    /// </summary>
    ProofType ProofStyle { get; set; }
  }
}
