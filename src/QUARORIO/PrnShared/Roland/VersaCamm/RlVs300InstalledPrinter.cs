/*
 * Ties this installed printer type to RlModelVs through the Initialization attribute.
 * CreatePrinterModel asks DriverFactory for the model matching this type and returns null if that
 * model is not an RlModelVs.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    [Serializable]
    [Initialization("cc300260-f6ef-4637-b038-0f49dc764315", typeof(RlModelVs), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class RlVs300InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (DriverFactory.ModelByInstalledPrinter(typeof(RlVs300InstalledPrinter)) as RlModelVs);
        }
    }
}
