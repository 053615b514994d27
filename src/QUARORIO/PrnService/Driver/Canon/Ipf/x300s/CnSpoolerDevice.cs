/*
 * Spooler device that differs from the shared Canon spooler device only in creating the x300s
 * print job.
 */
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x300s
{
  internal class CnSpoolerDevice : Canon.Spooler.CnSpoolerDevice
  {
    override protected IHwPrintJob DoCreateHwPrintJob()
    {
      return new CnHwPrintJob();
    }
  }
}
