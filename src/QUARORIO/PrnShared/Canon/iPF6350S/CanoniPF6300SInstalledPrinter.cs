/*
 * Binds the installed-printer type to CanoniPF6300SModel, which is fetched from DriverFactory by
 * this type and cast. The model overrides only GetPrintingCapabilities, returning one static
 * Cn6300SCapPrinting for any connection and options. Unlike the x400 models, it does not implement
 * GetMaintenanceCapabilities itself.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnShared.Canon.iPF6350S
{
    [Serializable]
    [Initialization("CA635424-A3F4-4036-B0B5-838591AF38C4", typeof(CanoniPF6300SModel),
        "QUARORIO.PrnService.Driver.Canon.Ipf.x300s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6300SInstalledPrinter : CnInstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if the factory returns a non-null object of a
        /// different type.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel() { return (CanoniPF6300SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6300SInstalledPrinter)); }
    }

    class CanoniPF6300SModel : CnModel
    {
        static Cn6300SCapPrinting s_printingCapabilities = new Cn6300SCapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }
}
