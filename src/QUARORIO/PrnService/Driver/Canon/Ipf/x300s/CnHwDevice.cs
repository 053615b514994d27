/*
 * Hardware device for the x300s whose print jobs are the x300s CnHwPrintJob.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x300s
{
  public class CnHwDevice : Ipf.CnHwDevice
  {
    override protected IHwPrintJob DoCreateHwPrintJob()
    {
      return new CnHwPrintJob();
    }
  }
}
