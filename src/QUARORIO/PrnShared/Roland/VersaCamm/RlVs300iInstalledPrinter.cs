/*
 * Ties this installed printer type to RlModelVersaCammXi through the Initialization attribute.
 * CreatePrinterModel looks up the model in DriverFactory by this type; the as cast turns any other
 * model type into null, which PrinterType does not cache.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Installed Printer for Versacamm XI 300
    ///</summary>
    [Serializable]
    [Initialization("5B520C90-E0C5-4400-8E15-C931D7B1DD83", typeof(RlModelVersaCammXi), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs300iInstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs300iInstalledPrinter)) as RlModelVersaCammXi);
        }
    }
}
