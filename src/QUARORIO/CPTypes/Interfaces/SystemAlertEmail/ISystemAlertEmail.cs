/*
 * Defines the contract for system alert email settings: one recipient address, a boolean switch
 * for each alert condition, Init, and a bulk update method, plus a delegate whose handlers receive
 * the name of the changed property.
 */
using System;
namespace QUARORIO.CPTypes.Interfaces.SystemAlertEmail
{
    /// <summary>
    /// Handlers receive the name of the changed property.
    /// </summary>
    public delegate void SystemAlertEmailChangedEvent(string propertyName);

    public interface ISystemAlertEmail
    {
        /// <summary>
        /// A plain string, so this contract enforces no address format.
        /// </summary>
        String ToEmailAddress { get; set; }
        bool ScheduledEnvironmentBackupFailed { get; set; }
        bool PrinterInStatusInkCartridgeEmpty { get; set; }
        bool PrinterInStatusMediaOut { get; set; }
        bool JobInStatusPrinterNotCalibrated { get; set; }
        bool JobInStatusError { get; set; }
        bool UnrecognizedFileInFolder { get; set; }
        /// <summary>
        /// UpdateSystemAlertEmail has no parameter for this flag, so it can be changed only through
        /// this property.
        /// </summary>
        bool CalibrationStatistics { get; set; }
        bool MediaMismatchBetweenPrinterAndJob { get; set; }
        bool ProofVerificationFailed { get; set; }
        bool ProofVerificationPassed { get; set; }

        void Init();
        /// <summary>
        /// The arguments follow the order of the boolean properties above.
        /// </summary>
        void UpdateSystemAlertEmail(string toEmailAddress, bool scheduledEnvironmentBackupFailed, bool printerInStatusInkCartridgeEmpty, bool printerInStatusMediaOut, bool jobInStatusPrinterNotCalibrated, bool jobInStatusError, bool unrecognizedFileInFolder, bool mediaMismatchBetweenPrinterAndJob, bool proofVerificationFailed, bool proofVerificationPassed);
    }
}
