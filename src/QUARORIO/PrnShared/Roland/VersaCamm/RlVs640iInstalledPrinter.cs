/*
 * Binds this installed printer type to RlModelVersaCammXi through the Initialization attribute.
 * CreatePrinterModel fetches this type's model from DriverFactory, and the as cast yields null
 * when the model is of another class.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Installed Printer for Versacamm XI 640
    ///</summary>
    [Serializable]
    [Initialization("2E83A61A-BC87-4ADE-8A05-BA1CD1DC1E00", typeof(RlModelVersaCammXi), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs640iInstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs640iInstalledPrinter)) as RlModelVersaCammXi);
        }
    }
}
