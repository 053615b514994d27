/*
 * Registers the MO-180 and MO-240 printers. Each installed-printer class fetches its model from
 * DriverFactory by its own type, and each model builds a new RlMOPrinting from its name with the
 * installed options. Because RlMOPrinting implements ICapPrintingRotary, page settings that check
 * for rotary support receive rotary configurations for these models.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    [Serializable]
    [Initialization("95482BD5-8E3E-4C5A-AFD9-7958E4080992", typeof(RMOModel_180),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.MO.RlInstalledPrinterExtender+Extender")]
    public class RMOModel_180InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if the factory returns another model type for this
        /// key.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RMOModel_180)DriverFactory.ModelByInstalledPrinter(typeof(RMOModel_180InstalledPrinter));
        }
    }

    internal class RMOModel_180 : Rl2Model
    {
        /// <summary>
        /// The model name passed to RlMOPrinting, which hands it on to its Printing base.
        /// </summary>
        private static string ModelNameConstStr = "MO-180";

        public RMOModel_180() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // A new RlMOPrinting is built on each call, so SetOption sets the options of this
            // caller only.
            RlMOPrinting pr = new RlMOPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("15A949B1-1354-4331-A01B-AADA8186BD50", typeof(RMOModel_240),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.MO.RlInstalledPrinterExtender+Extender")]
    public class RMOModel_240InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RMOModel_240)DriverFactory.ModelByInstalledPrinter(typeof(RMOModel_240InstalledPrinter));
        }
    }

    /// <summary>
    /// Same as RMOModel_180 apart from the model name.
    /// </summary>
    internal class RMOModel_240 : Rl2Model
    {
        private static string ModelNameConstStr = "MO-240";

        public RMOModel_240() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // Each call builds a separate capabilities instance from this model's name.
            RlMOPrinting pr = new RlMOPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }
}
