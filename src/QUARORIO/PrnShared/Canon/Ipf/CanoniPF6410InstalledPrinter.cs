/*
 * Links the installed-printer type to CanoniPF6410Model, which is fetched from DriverFactory by
 * this type and cast. The model answers every capability query with one of two static objects. The
 * connection and installed-option arguments play no part in the answer.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable]
    [Initialization("92885A9A-E88A-4C60-A1F3-272BE73E5F51", typeof(CanoniPF6410Model),
        "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6410InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel() { return (CanoniPF6410Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6410InstalledPrinter)); }
    }

    class CanoniPF6410Model : CnModel, IPrinterModel
    {
        /// <summary>
        /// Only the printing capability type sets this model apart. Maintenance uses the same
        /// CanoniPFx400MaintenanceCapabilities type as the other x400 models, though each model has
        /// its own instance.
        /// </summary>
        static Cn6410CapPrinting s_printingCapabilities = new Cn6410CapPrinting();
        static CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        /// <summary>
        /// This is an explicit interface implementation, so callers reach it only through an
        /// IPrinterModel reference.
        /// </summary>
        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
    }
}
