/*
 * Roland device reached through the spooler instead of the network. It uses the Roland executor
 * factory but answers status requests with spooler status objects.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
  class RlSpoolerDeviceBase : SpoolerDevice
  {
    #region SpoolerDevice
    protected override IExecutorFactory CreateExecutorFactory()
    {
      return new RlExecutorFactory();
    }

    protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
    {
      // Creates a new status object for each request, unlike the cached ones on the network
      // device. An unknown request type gets null.
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
      {
        return new SpoolerInkStatus();
      }

      if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
      {
        return new SpoolerPrintStatus();
      }
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
      {
        return new SpoolPaperTypeStatus();
      }
      return null;
    }
    #endregion
  }
}
