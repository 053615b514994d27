using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    /// <summary>
    /// The extender is named by string, so renaming its class or namespace breaks registration
    /// without a compile error.
    /// </summary>
    [Serializable]
    [Initialization("D4830BC2-91F1-40AA-B97F-3B162AD66670", typeof(RLGModel_300),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_300InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The cast assumes DriverFactory returns an RLGModel_300 for this installed-printer type.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_300)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_300InstalledPrinter));
        }
    }

    internal class RLGModel_300 : Rl2Model
    {
        private static string ModelNameConstStr = "LG-300";

        private static readonly ICapPrinting s_printingCapabilities = new RlLGPrinting(ModelNameConstStr);

        public RLGModel_300() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The capabilities instance is static and shared, so each call overwrites the
            // installed options for every holder of the returned object.
            RlLGPrinting pr = (RlLGPrinting)s_printingCapabilities;
            pr.SetOption(installed);

            return pr;
        }
    }

    /// <summary>
    /// Each LG size has its own GUID but shares the same LG extender type name.
    /// </summary>
    [Serializable]
    [Initialization("5148AF01-8D48-46ED-9248-F48C4F302B81", typeof(RLGModel_540), 
        "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_540InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_540)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_540InstalledPrinter));
        }
    }

    internal class RLGModel_540 : Rl2Model
    {
        private static string ModelNameConstStr = "LG-540";

        private static readonly ICapPrinting s_printingCapabilities = new RlLGPrinting(ModelNameConstStr);

        public RLGModel_540() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The LG-540 keeps its own static RlLGPrinting, built from its model name, separate
            // from the other LG sizes.
            RlLGPrinting pr = (RlLGPrinting)s_printingCapabilities;
            pr.SetOption(installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("6C999C83-A0F5-48A8-86CA-D5363A2130E0", typeof(RLGModel_640),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_640InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_640)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_640InstalledPrinter));
        }
    }

    internal class RLGModel_640 : Rl2Model
    {
        private static string ModelNameConstStr = "LG-640";

        private static readonly ICapPrinting s_printingCapabilities = new RlLGPrinting(ModelNameConstStr);

        public RLGModel_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // SetOption mutates shared static state; concurrent callers with different installed
            // options can see each other's settings.
            RlLGPrinting pr = (RlLGPrinting)s_printingCapabilities;
            pr.SetOption(installed);

            return pr;
        }
    }
}
