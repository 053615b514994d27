/*
 * Registers the installed UJF-706 printer: the Initialization attribute links this type to
 * MiModelUJF706 and a string-named extender, and CreatePrinterModel casts the DriverFactory
 * result, throwing if it is not a MiModelUJF706.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    [System.Serializable]
    [Initialization("716FFB07-CA83-4fcf-A89F-2AE85C53B8EE", typeof(MiModelUJF706), @"QUARORIO.PrnService.Driver.Mimaki.UJF706.MiUJF706InstalledPrinterExtender+Extender")]
    public class MiModelUJF706InstalledPrinter : MiInstalledPrinter
    {
        #region Overrides of InstalledPrinter
        protected override IPrinterModel CreatePrinterModel()
        {
            return (MiModelUJF706)DriverFactory.ModelByInstalledPrinter(typeof(MiModelUJF706InstalledPrinter));
        }
        #endregion Overrides of InstalledPrinter
    }
}
