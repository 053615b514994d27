/*
 * Registers the VG3-540 and VG3-640 printers. Each installed-printer class is tied by its
 * Initialization attribute to a model type and the VG3 extender, and its CreatePrinterModel asks
 * DriverFactory for the model under its own type. Each model derives from Rl2Model and builds a
 * new RlVG3Printing from its name, with the installed options applied.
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
    [Serializable]
    [Initialization("A03303B8-B474-4EE7-A278-2B37147572BA", typeof(RVG3Model_540),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.VG3.RlInstalledPrinterExtender+Extender")]
    public class RVG3Model_540InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if the factory returns another model type for this
        /// key.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RVG3Model_540)DriverFactory.ModelByInstalledPrinter(typeof(RVG3Model_540InstalledPrinter));
        }
    }

    internal class RVG3Model_540 : Rl2Model
    {
        /// <summary>
        /// The model name passed to each RlVG3Printing built by GetPrintingCapabilities.
        /// </summary>
        private static string ModelNameConstStr = "VG3-540";

        public RVG3Model_540() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The returned object is a new instance whose options are the installed set.
            RlVG3Printing pr = new RlVG3Printing(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("6ACC6401-B1F2-4994-9378-910A6D93B0DB", typeof(RVG3Model_640),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.VG3.RlInstalledPrinterExtender+Extender")]
    public class RVG3Model_640InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// Uses the same lookup as the VG3-540, keyed by RVG3Model_640InstalledPrinter.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RVG3Model_640)DriverFactory.ModelByInstalledPrinter(typeof(RVG3Model_640InstalledPrinter));
        }
    }

    /// <summary>
    /// Differs from RVG3Model_540 only in its model name.
    /// </summary>
    internal class RVG3Model_640 : Rl2Model
    {
        private static string ModelNameConstStr = "VG3-640";

        public RVG3Model_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // Each call uses its own instance, so the options of different printers never mix.
            RlVG3Printing pr = new RlVG3Printing(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }
}
