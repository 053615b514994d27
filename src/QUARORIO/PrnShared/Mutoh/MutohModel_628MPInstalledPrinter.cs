/*
 * Installed printer for the VJ-628MP model class. The attribute ties an identifier, that model
 * type and an extender type name together, and CreatePrinterModel fetches the model from the
 * driver factory by this printer's type.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Mutoh;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh
{
    [Serializable]
    [Initialization("A5A4745F-9813-46C3-B877-CC79C573FCEA", typeof (VJModel_628MP),
        "QUARORIO.PrnService.Driver.Mutoh.MutohInstalledPrinterExtender+Extender")]
    public class MutohModel_628MPInstalledPrinter : MutohInstalledPrinter
    {
        public MutohModel_628MPInstalledPrinter()
        {
        }

        protected override IPrinterModel CreatePrinterModel()
        {
            // The cast throws InvalidCastException if the factory returns another model type,
            // while a null result passes through.
            return (VJModel_628MP) DriverFactory.ModelByInstalledPrinter(typeof(MutohModel_628MPInstalledPrinter));
        }
    }
}
