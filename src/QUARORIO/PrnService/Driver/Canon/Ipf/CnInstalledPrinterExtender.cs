/*
 * Picks the device type for an installed printer. A TCP connection gets the hardware device and
 * any other connection type gets the spooler device, both through virtual hooks that
 * model-specific extenders override. Scheduling always uses PrinterSchedulerBase.
 */
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public abstract class CnInstalledPrinterExtender : CnInstalledPrinter
    {
        /// <summary>
        /// The private constructor leaves the abstract outer class as a container for the nested
        /// Extender.
        /// </summary>
        private CnInstalledPrinterExtender()
        {
        }
        public class Extender : CnInstalledPrinter.Extender
        {
            public Extender() { }
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                // Only an exact match with ConnectionFactory.TcpConnection leads to the hardware
                // device.
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                    return DoCreateHwDevice();
                return DoCreateSpoolerDevice();
            }
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }

            

            /// <summary>
            /// Derived extenders override this hook and DoCreateSpoolerDevice; CreateHwDevice keeps
            /// the connection-type choice.
            /// </summary>
            public virtual IHwDevice DoCreateHwDevice()
            {
                return new CnHwDevice();
            }
            public virtual IHwDevice DoCreateSpoolerDevice() 
            {
                return new CnSpoolerDevice();
            }
        }
    }

}
