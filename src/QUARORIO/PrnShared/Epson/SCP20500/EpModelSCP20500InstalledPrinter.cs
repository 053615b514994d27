/*
 * Installed-printer type for the model. The Initialization attribute ties it to EpModelSCP20500
 * and an extender type name, and CreatePrinterModel fetches the model from DriverFactory by this
 * type.
 */
using System;

using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;

using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500
{
    [Serializable, Initialization( "7851157E-2BA3-4F71-A680-0AD1BE686894", typeof( EpModelSCP20500 ), "QUARORIO.PrnService.Driver.Epson.SCP20500.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCP20500InstalledPrinter: EpInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            // The cast throws if the factory returns a model of another type.
            return (EpModelSCP20500)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP20500InstalledPrinter));
        }

        public override int SchedulerPrintJobWeight { get { return 40; } }
    }
}
