/*
 * Binds this installed-printer type to its model. CreatePrinterModel asks DriverFactory for the
 * model registered for the installed-printer type and casts it to CanoniPF6400Model. That model
 * ignores the connection and the installed options. It gives every caller the same static printing
 * and maintenance capability objects.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable]
    [Initialization("CA640007-91BF-4546-B9BF-F7E9DA19F226", typeof(CanoniPF6400Model),
        "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6400InstalledPrinter : CnInstalledPrinter
    {
        /// <summary>
        /// If the factory returns a non-null object of another type, the cast throws
        /// InvalidCastException. A null result passes through unchanged.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel() { return (CanoniPF6400Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6400InstalledPrinter)); }
    }

    class CanoniPF6400Model : CnModel, IPrinterModel
    {
        /// <summary>
        /// These objects are created once per model type and are shared by every call, whatever the
        /// connection.
        /// </summary>
        static Cn6400CapPrinting s_printingCapabilities = new Cn6400CapPrinting();
        static CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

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
