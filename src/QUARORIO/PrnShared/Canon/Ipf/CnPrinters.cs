/*
 * Registers the Canon iPF x300 printer types: 6300, 6350, 8300 and 8310. Each public
 * installed-printer class is tagged with its model type and an extender name, looks up its model
 * through DriverFactory, and casts the result to its concrete model. Each internal model returns
 * one static printing-capabilities object for every query, whatever connection or options are
 * passed.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Printer;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    #region x300 series 

    /// <summary>
    /// Canon PF-6300 class, describes disposition, capabilities, etc.
    /// </summary>
    [Serializable, Initialization("5DD09988-3A4D-447b-A8C2-19C9CCEAF644", typeof (CanoniPF6300Model), "QUARORIO.PrnService.Driver.Canon.Ipf.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6300InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            // The cast throws InvalidCastException if the factory hands back a model of another
            // type; null passes through unchanged.
            return (CanoniPF6300Model) DriverFactory.ModelByInstalledPrinter(typeof (CanoniPF6300InstalledPrinter));
        }
    }

    /// <summary>
    /// Canon iPF6300 Printer Model
    /// </summary>
    class CanoniPF6300Model : CnModel
    {
        /// <summary>
        /// Typed as the CnPrinting base rather than Cn6300CapPrinting, though it holds a
        /// Cn6300CapPrinting instance; the getter returns it as ICapPrinting either way.
        /// </summary>
        private static readonly CnPrinting s_printingCapabilities = new Cn6300CapPrinting();

        /// <summary>
        /// The connection and installed options are not consulted, so every caller gets the same
        /// object whatever arguments it passes.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    /// <summary>
    /// Canon PF-6350 class, describes disposition, capabilities, etc.
    /// </summary>
    [Serializable, Initialization("E1A5E9E0-6B2F-4142-BD29-343B4B9D7329", typeof (CanoniPF6350Model), "QUARORIO.PrnService.Driver.Canon.Ipf.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF6350InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF6350Model) DriverFactory.ModelByInstalledPrinter(typeof (CanoniPF6350InstalledPrinter));
        }
    }

    /// <summary>
    /// Canon iPF6350 Printer Model
    /// </summary>
    class CanoniPF6350Model : CnModel
    {
        private static readonly Cn6350CapPrinting s_printingCapabilities = new Cn6350CapPrinting();

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    /// <summary>
    /// Canon PF-8300 class, describes disposition, capabilities, etc.
    /// </summary>
    [Serializable, Initialization("E690EFCD-0F07-414d-8C4C-96F081D7496C", typeof (CanoniPF8300Model), "QUARORIO.PrnService.Driver.Canon.Ipf.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8300InstalledPrinter : CnInstalledPrinter
    {
        /// <summary>
        /// All four x300 printers name the same extender type, which is not the one named by the
        /// x300S or x400 printers.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8300Model) DriverFactory.ModelByInstalledPrinter(typeof (CanoniPF8300InstalledPrinter));
        }
    }

    /// <summary>
    /// Canon iPF8300 Printer Model
    /// </summary>
    class CanoniPF8300Model : CnModel
    {
        private static readonly Cn8300CapPrinting s_printingCapabilities = new Cn8300CapPrinting();

        /// <summary>
        /// Returns the shared static instance, so any change one caller makes to it is seen by
        /// every other user of this model.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }

    /// <summary>
    /// Canon PF-8310 class, describes disposition, capabilities, etc.
    /// </summary>
    [Serializable, Initialization("511FDBDC-1047-40e9-8DD8-CC9C4309564D", typeof (CanoniPF8310Model), "QUARORIO.PrnService.Driver.Canon.Ipf.CnInstalledPrinterExtender+Extender")]
    public class CanoniPF8310InstalledPrinter : CnInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (CanoniPF8310Model) DriverFactory.ModelByInstalledPrinter(typeof (CanoniPF8310InstalledPrinter));
        }
    }

    /// <summary>
    /// Canon iPF8310 Printer Model
    /// </summary>
    class CanoniPF8310Model : CnModel
    {
        private static readonly Cn8310CapPrinting s_printingCapabilities = new Cn8310CapPrinting();

        /// <summary>
        /// Like the other x300 models, returns one static object created once for the type and
        /// never replaced.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
    }
    #endregion
}
