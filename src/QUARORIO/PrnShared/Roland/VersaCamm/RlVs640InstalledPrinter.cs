/*
 * Installed printer type bound to RlModelVs by the Initialization attribute. CreatePrinterModel
 * looks up this type's model in DriverFactory, and the as cast yields null if the model is of
 * another class.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Intalled Printer for Versacamm 64"
    ///</summary>
    [Serializable]
    [Initialization("cc640e57-5d29-4560-96c5-cd9dfa3f8770", typeof(RlModelVs), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs640InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs640InstalledPrinter)) as RlModelVs);
        }
    }
}
