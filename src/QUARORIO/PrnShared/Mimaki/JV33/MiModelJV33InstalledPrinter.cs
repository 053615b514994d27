/*
 * Registers the installed JV-33 printer: the Initialization attribute ties this type to
 * MiModelJV33 and to an extender named by string, and CreatePrinterModel asks DriverFactory for
 * the model and casts it, throwing InvalidCastException if another type comes back.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Mimaki.UJF706;

namespace QUARORIO.PrnShared.Mimaki.JV33
{
    [System.Serializable]
    [Initialization("39e1acf2-aef0-41ef-881f-e41b3cc2efda", typeof(MiModelJV33), @"QUARORIO.PrnService.Driver.Mimaki.JV33.MiJV33InstalledPrinterExtender+Extender")]
    public class MiModelJV33InstalledPrinter : MiInstalledPrinter
    {
        #region Overrides of InstalledPrinter
        protected override IPrinterModel CreatePrinterModel()
        {
            return (MiModelJV33) DriverFactory.ModelByInstalledPrinter(typeof(MiModelJV33InstalledPrinter));
        }
        #endregion Overrides of InstalledPrinter
    }
}
