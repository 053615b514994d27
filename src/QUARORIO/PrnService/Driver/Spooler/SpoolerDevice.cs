/*
 * Device base that maps each hardware job type to a spooler class. It supplies the executor
 * factory, print job, maintenance job, control job and printer status request. It is abstract, so
 * a concrete device class must derive from it.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Spooler
{
    abstract class SpoolerDevice : HwServerDeviceBase
    {
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new SpoolerExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new SpoolerPrintJob();
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new SpoolerMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new SpoolerControlJob();
        }

        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            return new SpoolerPrintStatus();
        }

    }

}
