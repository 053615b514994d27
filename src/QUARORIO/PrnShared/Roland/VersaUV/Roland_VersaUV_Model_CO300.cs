using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    /// <summary>
    /// The GUID and the extender type name identify this installed printer; changing either stops
    /// existing registrations from resolving to this model.
    /// </summary>
    [Serializable]
    [Initialization("2916DCD8-68DA-4008-9A8F-2CD1754D5318", typeof (RCOModel_300) ,
         "QUARORIO.PrnService.Driver.Roland.VersaUV.CO.RlInstalledPrinterExtender+Extender")]
    public class RCOModel_300InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The model comes from DriverFactory keyed by this installed-printer type, and the cast
        /// fails if the factory maps it to a different model class.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RCOModel_300)DriverFactory.ModelByInstalledPrinter(typeof (RCOModel_300InstalledPrinter));
        }
    }

    internal class RCOModel_300 : Rl2Model
    {
        private static string ModelNameConstStr = "CO-300";

        public RCOModel_300() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // A new RlCOPrinting instance is built on each call, so options from the latest call
            // do not replace those set by any earlier call.
            RlCOPrinting pr = new RlCOPrinting(ModelNameConstStr);
            pr.SetOption( installed);

            return pr;
        }
    }

    [Serializable]
    [Initialization("A822A100-344E-4F2D-AB92-D003032A5120", typeof(RCOModel_640),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.CO.RlInstalledPrinterExtender+Extender")]
    public class RCOModel_640InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RCOModel_640)DriverFactory.ModelByInstalledPrinter(typeof(RCOModel_640InstalledPrinter));
        }
    }

    internal class RCOModel_640 : Rl2Model
    {
        private static string ModelNameConstStr = "CO-640";

        public RCOModel_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // Each call builds its own instance, so options set for one CO printer do not
            // affect another.
            RlCOPrinting pr = new RlCOPrinting(ModelNameConstStr);
            pr.SetOption(installed);

            return pr;
        }
    }
}
