using System;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Base class for concrete settings.
  /// See description at IcpPrintJobSpreadHwSettings.
  /// </summary>
  public interface IcpPrintJobPageHwSettings : ICloneable
  {
    /// <summary>
    /// Correlates the page settings with the given printer.
    /// </summary>
    void MeetPrinter(IConfiguredPrinter printer);

    /// <summary>
    /// Actual printer hw settings for the media used to print
    /// </summary>
    IcpPrintJobHwSettings HwJobSettings { get; set; }

    /// <summary>
    /// An optional setting, contains the correct printer settings for the caliset,
    /// also contains the printer media size for the caliset, also optional for web preflight use
    /// </summary>
    IcpPrintJobPageCalisetHwSettings HwCalisetSettings { get; set; }

    /// <summary>
    /// An optional setting, contains the physical paper size for the caliset,
    /// also contains the printer media size for the caliset, also optional for web preflight use
    /// </summary>
    PaperSize PaperSize { get; }

    /// <summary>
    /// An optional setting, contains the physical paper size for the caliset,
    /// also contains the printer media size for the caliset, also optional for web preflight use
    /// </summary>
    PageMargins PageMargins { get; }
    
    /// <summary>
    /// Paper feed path used for the page.
    /// </summary>
    string PaperPath { get; }
    
    QUARORIO.CP.Printer.PaperOrientation PaperOrientation { get; }

    /// <summary>
    /// True when the paper is user defined and not from the capability list.
    /// </summary>
    bool UserDefined { get; }

    /// <summary>
    /// For Canon only
    /// </summary>
    bool IsRoll { get; }
  }
}
