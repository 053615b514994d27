/*
 * Registers LEJ printers on top of the VersaUV extender. Its Extender overrides only device
 * creation, choosing the LEJ TCP device or the LEJ spooler device, and leaves scheduler creation
 * to the VersaUV Extender.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Roland;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ
{
    public abstract class RlInstalledPrinterExtender : QUARORIO.PrnService.Driver.Roland.VersaUV.RlInstalledPrinterExtender
    {
        protected RlInstalledPrinterExtender()
        {
        }

        public new class Extender : QUARORIO.PrnService.Driver.Roland.VersaUV.RlInstalledPrinterExtender.Extender
        {
            public override QUARORIO.PrnShared.Api.IHwDevice CreateHwDevice(QUARORIO.PrnShared.Api.IInstalledPrinter printer)
            {
                if (printer.ConnectionSettings.ConnectionType == QUARORIO.PrnShared.Common.Capabilities.ConnectionFactory.TcpConnection)
                {
                    return new RlHwDevice();
                }

                return new RlSpoolerDevice();
            }
        }
    }
}
