/*
 * Installed-printer classes for the SCS line, each serializable and tagged with an Initialization
 * attribute that names its model type and an extender type given as a string. Each builds its
 * model by asking DriverFactory for the model registered under its own class and casting the
 * result.
 */
namespace QUARORIO.PrnShared.Epson.SCS
{
    using System;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Common;

    [Serializable]
    [Initialization("29694A1C-45B5-43D5-A812-C819C14773A8", typeof(EpModelSCS80600), "QUARORIO.PrnService.Driver.Epson.SCS.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCSInstalledPrinter : EpInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (EpModelSCS80600)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCSInstalledPrinter));
        }
    }

    [Serializable]
    [Initialization("2A5A72CC-E011-4559-8FFF-3E74C5391221", typeof(EpModelSCS9100), "QUARORIO.PrnService.Driver.Epson.SCS.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCS9100InstalledPrinter : EpModelSCSInstalledPrinter
    {
        /// <summary>
        /// Overrides the parent's lookup, so the 9100 class gets an EpModelSCS9100 instead of the
        /// parent's EpModelSCS80600.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (EpModelSCS9100)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCS9100InstalledPrinter));
        }
    }
}
