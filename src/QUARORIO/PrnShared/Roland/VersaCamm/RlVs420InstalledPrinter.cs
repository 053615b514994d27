/*
 * Installed printer type bound to RlModelVs by its Initialization attribute. CreatePrinterModel
 * fetches the model DriverFactory holds for this type and casts it with as, so a mismatched model
 * becomes null.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Intalled Printer for Versacamm 42"
    ///</summary>
    [Serializable]
    [Initialization("cc4207b1-c350-4a6b-9cac-f9a12f441610", typeof(RlModelVs), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs420InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs420InstalledPrinter)) as RlModelVs);
        }
    }
}
