/*
 * Associates the installed-printer type with CanoniPF6460Model, which is obtained from
 * DriverFactory for this type and cast. The model's capability methods ignore their arguments.
 * They return static instances built once, when the model type is first used.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable]
    [Initialization("3CC8ACC8-BF7A-4A54-A59E-1015E5029A04", typeof(CanoniPF6460Model),
        "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6460InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel() { return (CanoniPF6460Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6460InstalledPrinter)); }
    }

    class CanoniPF6460Model : CnModel, IPrinterModel
    {
        /// <summary>
        /// The printing capabilities are specific to this model. The maintenance object below is of
        /// the type shared by the x400 models.
        /// </summary>
        static Cn6460CapPrinting s_printingCapabilities = new Cn6460CapPrinting();
        static CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        /// <summary>
        /// An explicit interface implementation, reached only when the model is used as
        /// IPrinterModel.
        /// </summary>
        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
    }
}
