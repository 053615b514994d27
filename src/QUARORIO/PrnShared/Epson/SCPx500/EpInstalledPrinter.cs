/*
 * Installed-printer classes for the SC-P7500 and SC-P9500 models, which share an abstract base
 * that fixes their scheduler weight. Each concrete class is serializable and carries an
 * Initialization attribute naming EpModelSCPx500 and an extender type given as a string. Each
 * builds its model by asking DriverFactory for the model registered under its own class and
 * casting the result to EpModelSCPx500.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.CPTypes.Printer;
using System.Xml.Serialization;
using QUARORIO.CPTypes;

namespace QUARORIO.PrnShared.Epson.SCPx500
{
    public abstract class EpModelSCPx500InstalledPrinter
        : EpInstalledPrinter
    {
        /// <summary>
        /// A constant 70 for every printer of both models; neither concrete class overrides it.
        /// </summary>
        public override int SchedulerPrintJobWeight
        {
            get { return 70; }
        }
    }

	[Serializable]
	[Initialization("71A7D908-5F77-4C04-849F-B543D59E72A0", 
		typeof(EpModelSCPx500), 
		"QUARORIO.PrnService.Driver.Epson.SCPx500.EpInstalledPrinterExtender+Extender")]
	public class EpModelSCP7500InstalledPrinter 
        : EpModelSCPx500InstalledPrinter 
    {
        #region IPrinter Members

        protected override IPrinterModel CreatePrinterModel()
        {
            // The explicit cast throws InvalidCastException if DriverFactory returns a model of
            // another class, while a null result passes through as null.
            return (EpModelSCPx500)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP7500InstalledPrinter));
        }

        #endregion

    }

	[Serializable]
	[Initialization("DCD701BC-10F3-4403-8FFB-F3EA3F0F3AF5", 
		typeof(EpModelSCPx500), 
		"QUARORIO.PrnService.Driver.Epson.SCPx500.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCP9500InstalledPrinter 
        : EpModelSCPx500InstalledPrinter 
    {
        #region IPrinter Members

        protected override IPrinterModel CreatePrinterModel()
        {
            // Same lookup as the 7500 class but keyed by this class's own type, with the result
            // cast to the same shared model class.
            return (EpModelSCPx500)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP9500InstalledPrinter));
        }

        #endregion

    }
}
