/*
 * VG3 network device. It uses its own print job and replaces the ink-set request with one that
 * sets an ink mapping before reading.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
  class RlHwDevice : RlHwDeviceBase
  {
    protected override IHwPrintJob DoCreateHwPrintJob()
    {
      return new RlHwPrintJob();
    }

    protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
    {
      // Cached in the base's shared field. Every other request kind goes through the base lookup.
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
      {
        if (_hwInkSetStatusRequest == null)
        {
          _hwInkSetStatusRequest = new RlHwInkSetStatusRequest();
        }
        return _hwInkSetStatusRequest;
      }
      else
      {
        return base.DoCreateHwStatusRequest(job);
      }
    }
  }
}
