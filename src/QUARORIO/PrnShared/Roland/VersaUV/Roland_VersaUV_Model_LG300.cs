/*
 * Registers the LG-300, LG-540 and LG-640 printers. Each installed-printer class is tied by its
 * Initialization attribute to a model type and the LG extender, and it fetches that model from
 * DriverFactory keyed by its own type. Each model derives from Rl2Model and only builds a new
 * RlLGPrinting from its model name, with the installed options applied.
 */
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
    /// The attribute names RLGModel_300, the same type that CreatePrinterModel casts the factory
    /// result to.
    /// </summary>
    [Serializable]
    [Initialization("D4830BC2-91F1-40AA-B97F-3B162AD66670", typeof(RLGModel_300),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_300InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if the factory holds a different model type for
        /// this installed-printer type.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_300)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_300InstalledPrinter));
        }
    }

    internal class RLGModel_300 : Rl2Model
    {
        /// <summary>
        /// The model name handed to each RlLGPrinting this class builds.
        /// </summary>
        private static string ModelNameConstStr = "LG-300";

        public RLGModel_300() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // A new capabilities instance is built on each call, so holders of earlier results
            // keep their installed options.
            RlLGPrinting pr = new RlLGPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("5148AF01-8D48-46ED-9248-F48C4F302B81", typeof(RLGModel_540), 
        "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_540InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// Uses the same lookup as the LG-300, keyed by RLGModel_540InstalledPrinter.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_540)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_540InstalledPrinter));
        }
    }

    internal class RLGModel_540 : Rl2Model
    {
        private static string ModelNameConstStr = "LG-540";

        public RLGModel_540() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The LG-540 builds a new RlLGPrinting from its model name on each call.
            RlLGPrinting pr = new RlLGPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("6C999C83-A0F5-48A8-86CA-D5363A2130E0", typeof(RLGModel_640),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.LG.RlInstalledPrinterExtender+Extender")]
    public class RLGModel_640InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// Looks up the model registered for RLGModel_640InstalledPrinter and casts it to
        /// RLGModel_640.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RLGModel_640)DriverFactory.ModelByInstalledPrinter(typeof(RLGModel_640InstalledPrinter));
        }
    }

    /// <summary>
    /// Differs from the other LG models only in its model name.
    /// </summary>
    internal class RLGModel_640 : Rl2Model
    {
        private static string ModelNameConstStr = "LG-640";

        public RLGModel_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // SetOption changes only the new instance, so callers with different installed
            // options keep their own settings.
            RlLGPrinting pr = new RlLGPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }
}
