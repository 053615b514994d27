/*
 * Links this installed printer type to RlModelVersaCammXi through the Initialization attribute.
 * CreatePrinterModel asks DriverFactory for the model of this type, and the as cast gives null for
 * any other model class.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Installed Printer for Versacamm XI 540
    ///</summary>
    [Serializable]
    [Initialization("9C7E0FF2-356A-4633-8440-03272389AFD3", typeof(RlModelVersaCammXi), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs540iInstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs540iInstalledPrinter)) as RlModelVersaCammXi);
        }
    }
}
