/*
 * Installed printer type linked to RlModelVs by its Initialization attribute. CreatePrinterModel
 * returns the DriverFactory model for this type, or null when that model is not an RlModelVs.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Intalled Printer for Versacamm 54"
    ///</summary>
    [Serializable]
    [Initialization("cc5402c0-f7fc-4622-8e48-434bb915f94b", typeof(RlModelVs), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs540InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs540InstalledPrinter)) as RlModelVs);
        }
    }
}
