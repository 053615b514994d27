/*
 * The x4x0s hardware device keeps all of the x400 device behaviour, including the job queue,
 * exclusive mode, control job and measure job. It only replaces the print and label jobs with
 * x4x0s versions.
 */
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnService.Driver.Canon.Ipf.x300s;
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Canon.Ipf.x400;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s
{
    public class CnHwDevice : Ipf.x400.CnHwDevice
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new CnHwPrintJob();
        }
        protected override IHwLabelJob DoCreateHwLabelJob()
        {
            // Within this namespace, CnHwLabelJob is the x4x0s subclass, not the x400 one.
            return new CnHwLabelJob();
        }
    }
}
