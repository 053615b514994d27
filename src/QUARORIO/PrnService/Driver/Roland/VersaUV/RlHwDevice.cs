/*
 * Network-connected Roland device whose hardware print jobs are RlHwPrintJob.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV
{
  class RlHwDevice : RlHwDeviceBase
  {
    protected override IHwPrintJob DoCreateHwPrintJob()
    {
      return new RlHwPrintJob();
    }
  }
}
