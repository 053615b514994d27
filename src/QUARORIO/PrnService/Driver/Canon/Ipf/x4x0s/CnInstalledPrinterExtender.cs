/*
 * An x4x0s extender that overrides the two device hooks, so the inherited TCP-or-other choice
 * produces x4x0s devices.
 */
using QUARORIO.PrnService.Driver.Canon.Ipf;
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Ipf;
namespace QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s
{
    public abstract class CnInstalledPrinterExtender : CnInstalledPrinter
    {
        private CnInstalledPrinterExtender()
        {
        }
        /// <summary>
        /// The new modifier hides the base nested Extender.
        /// </summary>
        public new class Extender : Ipf.CnInstalledPrinterExtender.Extender
        {
            public Extender() { }
            public override IHwDevice DoCreateHwDevice()
            {
                return new CnHwDevice();
            }
            public override IHwDevice DoCreateSpoolerDevice()
            {
                // This resolves to the x4x0s CnSpoolerDevice in this namespace, not the Spooler
                // one.
                return new CnSpoolerDevice();
            }
        }
    }
}
