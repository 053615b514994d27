using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Epson.SCP5300
{
    #region EpModelSCP5300InstalledPrinter

    /// <summary>
    /// Epson SC P5300 Driver Installed Printer class.
    /// </summary>
    [Serializable]
    [Initialization("6A9C9294-9E65-48BB-834A-E74941A015CC", typeof(EpModelSCP5300), "QUARORIO.PrnService.Driver.Epson.SCP5300.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCP5300InstalledPrinter : EpInstalledPrinter
    {
        #region overrides of EpInstalledPrinter

        protected override IPrinterModel CreatePrinterModel()
        {
            // The model comes from the driver factory keyed by this installed-printer type, not
            // from a new instance.
            return (EpModelSCP5300)DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP5300InstalledPrinter));
        }

        #endregion

        #region overrides of PrinterInstallation

        /// <summary>
        /// Higher numbers are more prio than lower.
        /// This value is used to decide what to do on simultaneous
        /// job started situations. 
        /// Other jobs are stopped or skipped of running ones.
        /// </summary>
        /// <returns>A value between 0 (lowest prio) and 100 (highest prio)</returns>
        public override int SchedulerPrintJobWeight
        {
            get
            {
                // Scheduling weight on the 0 to 100 scale; higher weights take priority when jobs
                // start at the same time.
                return 40;
            }
        }

        #endregion
    }

    #endregion
}
