/*
 * Registers the Canon iPF x400S, x300S and x400 printer types as pairs. Each pair has a public
 * installed-printer class, whose Initialization attribute names its model type and an extender by
 * type name, and an internal model class. The installed printer gets its model from
 * DriverFactory.ModelByInstalledPrinter and casts it to the concrete model. The model answers
 * capability queries with static objects created once per model type. Only the 6400S and 6410S
 * models give their own maintenance capabilities; the others define no maintenance member of their
 * own.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Printer;
using System.Collections.Generic;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable, Initialization("067CD496-F6CE-4690-9EC4-E6F5A8EAD80C", typeof(CanoniPF6400SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6400SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            // The explicit cast throws InvalidCastException if the factory returns any other model
            // type for this printer. A null result passes through, and PrinterType keeps retrying
            // until it gets a non-null one.
            return (CanoniPF6400SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6400SInstalledPrinter));
        }
    }

    /// <summary>
    /// Declaring IPrinterModel again makes the explicit GetMaintenanceCapabilities below replace
    /// the inherited interface mapping for that member.
    /// </summary>
    class CanoniPF6400SModel : CnModel, IPrinterModel
    {
        /// <summary>
        /// Static, so one capability object is shared by every instance of this model and is built
        /// when the type is first initialized.
        /// </summary>
        private static readonly Cn6400SCapPrinting s_printingCapabilities = new Cn6400SCapPrinting();
        private static readonly CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

        /// <summary>
        /// Ignores the connection and installed options and returns the same object whatever is
        /// passed, null included.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        /// <summary>
        /// Reachable only through an IPrinterModel reference, because an explicit implementation is
        /// not visible on the class itself.
        /// </summary>
        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
    }

    [Serializable, Initialization("3F439AA1-A0B0-45D9-8E55-4CBE49AA0086", typeof(CanoniPF6410SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6410SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF6410SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF6410SInstalledPrinter));
        }
    }

    class CanoniPF6410SModel : CnModel, IPrinterModel
    {
        private static readonly Cn6410SCapPrinting s_printingCapabilities = new Cn6410SCapPrinting();
        /// <summary>
        /// Same maintenance capabilities type as the 6400S model, but a separate instance owned by
        /// this model.
        /// </summary>
        private static readonly CanoniPFx400MaintenanceCapabilities s_maintenanceCapabilities = new CanoniPFx400MaintenanceCapabilities();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
    }

    [Serializable, Initialization("CA830026-7F38-4C69-995E-EC8EE6673AC8", typeof(CanoniPF8300SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x300s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8300SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8300SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8300SInstalledPrinter));
        }
    }

    /// <summary>
    /// Unlike the 6400S and 6410S models, this one does not re-declare IPrinterModel, so its
    /// maintenance capabilities come from CnModel.
    /// </summary>
    class CanoniPF8300SModel : CnModel
    {
        private static readonly Cn8300SCapPrinting s_printingCapabilities = new Cn8300SCapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    [Serializable, Initialization("CA831017-435F-4CC4-B805-91B4B47DA36A", typeof(CanoniPF8310SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x300s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8310SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8310SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8310SInstalledPrinter));
        }
    }

    class CanoniPF8310SModel : CnModel
    {
        private static readonly Cn8310SCapPrinting s_printingCapabilities = new Cn8310SCapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    /// <summary>
    /// The x400 printers name an extender in a different namespace from the one named by the x400S
    /// printers.
    /// </summary>
    [Serializable, Initialization("CA8400C5-3523-42EE-AA56-007DF388C7D0", typeof(CanoniPF8400Model), "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8400InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8400Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8400InstalledPrinter));
        }
    }

    class CanoniPF8400Model : CnModel
    {
        private static readonly Cn8400CapPrinting s_printingCapabilities = new Cn8400CapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    [Initialization("CA8410CE-C341-4F45-972E-071F4176317E", typeof(CanoniPF8410Model), "QUARORIO.PrnService.Driver.Canon.Ipf.x400.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8410InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8410Model)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8410InstalledPrinter));
        }
    }

    class CanoniPF8410Model : CnModel
    {
        private static readonly Cn8410CapPrinting s_printingCapabilities = new Cn8410CapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    [Serializable, Initialization("93CBA9B2-F7A0-4489-98EA-41325B3C8A3D", typeof(CanoniPF8400SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8400SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8400SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8400SInstalledPrinter));
        }
    }

    /// <summary>
    /// Re-declares IPrinterModel but adds no explicit member, so the interface maps to the members
    /// it inherits from CnModel.
    /// </summary>
    class CanoniPF8400SModel : CnModel, IPrinterModel
    {
        private static readonly Cn8400SCapPrinting s_printingCapabilities = new Cn8400SCapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    /// <summary>
    /// Names the same x4x0s extender as the 6400S, 6410S and 8400S printers.
    /// </summary>
    [Serializable, Initialization("E7559976-EA28-4F63-9516-F6233AAA3397", typeof(CanoniPF8410SModel), "QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8410SInstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8410SModel)DriverFactory.ModelByInstalledPrinter(typeof(CanoniPF8410SInstalledPrinter));
        }
    }

    /// <summary>
    /// Shares the printing-capability pattern of the other models: one static Cn8410SCapPrinting is
    /// returned for every query.
    /// </summary>
    class CanoniPF8410SModel : CnModel, IPrinterModel
    {
        private static readonly Cn8410SCapPrinting s_printingCapabilities = new Cn8410SCapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }
}
