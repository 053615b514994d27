/*
 * Spooler-connected Roland device whose hardware print jobs are RlHwPrintJob.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV
{
  class RlSpoolerDevice : RlSpoolerDeviceBase
  {
    protected override IHwPrintJob DoCreateHwPrintJob()
    {
      return new RlHwPrintJob();
    }
  }
}
