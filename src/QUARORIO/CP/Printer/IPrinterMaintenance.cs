using System.Collections.Generic;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Types of actions that can be requested of the printer..
    /// </summary>
    public enum PrinterActionType
    {
        /// <summary>
        /// Send the nozzle pattern with a default message.
        /// </summary>
        NozzlePattern = 0,

        /// <summary>
        /// Send the nozzle pattern known as 'normal', optimized for faster results.
        /// </summary>
        NozzlePatternBefore = 1,

        /// <summary>
        /// Send the nozzle pattern known as 'detailed' which is the default pattern so can be set as the only returned item back to the user.
        /// </summary>
        NozzlePatternAfter = 2,

        /// <summary>
        /// Do cleaning of the heads.
        /// </summary>
        HeadCleaning = 3,

        /// <summary>
        /// 2nd level head cleaning.
        /// </summary>
        PowerCleaning = 4,

        /// <summary>
        /// Do logic internal to the printer.
        /// </summary>
        AutoCleaning = 5,

        /// <summary>
        /// 3rd level head cleaning.
        /// </summary>
        CalibrateHeads = 6,
        CheckCleanHeads = 7,
        Calibration = 8
    }


    /// <summary>
    /// Handles printer maintenance tasks.
    /// </summary>
    public interface IPrinterMaintenance
    {
        /// <summary>
        /// Gets or sets the maintenance list.
        /// </summary>
        List<PrinterMaintenanceBase> MaintenanceList { get; set; }

        /// <summary>
        /// Determines whether the printer supports maintenance.
        /// </summary>
        bool IsMaintenanceSupported();
    }
}
