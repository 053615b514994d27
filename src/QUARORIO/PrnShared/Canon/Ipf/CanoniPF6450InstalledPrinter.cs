/*
 * Ties the installed-printer type to CanoniPF6450Model, which DriverFactory looks up by the
 * installed-printer type. The model returns one static Cn6450CapPrinting and one static
 * maintenance object for any connection and any installed options. Repeated calls therefore yield
 * the same references.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable]
    [Initialization("CA6450E9-BC82-4580-B7DC-F23AA7047ABD", typeof(CanoniPF6450Model),
        "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6450InstalledPrinter : CnInstalledPrinter
    {
        /// <summary>
        /// A non-null factory result of another model type makes this cast throw
        /// InvalidCastException.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel() { return (CanoniPF6450Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6450InstalledPrinter)); }
    }

    class CanoniPF6450Model : CnModel, IPrinterModel
    {
        static Cn6450CapPrinting s_printingCapabilities = new Cn6450CapPrinting();
        static CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

        /// <summary>
        /// The arguments are not read, so installed options cannot change the capabilities
        /// reported.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
    }
}
