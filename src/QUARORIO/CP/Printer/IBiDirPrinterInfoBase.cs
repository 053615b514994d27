using System.Collections.Generic;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Bidirectional printer info.
    /// </summary>
    public interface IBiDirPrinterInfoBase
    {
        /// <summary>
        /// Gets the BiDir info status.
        /// </summary>
        BiDirInfoStatus          GetStatus();

        /// <summary>
        /// Gets the on line status.
        /// </summary>
        BiDirInfoOnlineStatus    GetOnLineStatus();

        /// <summary>
        /// Gets the list of inks.
        /// </summary>
        List<InkBiDirItem>       GetInks();

        /// <summary>
        /// Gets the list of paper paths.
        /// </summary>
        List<PaperPathBiDirItem> GetPaperPaths();

        /// <summary>
        /// Gets the list of print heads.
        /// </summary>
        List<PrintHeadBiDirItem> GetPrintHeads();

        /// <summary>
        /// Tries to establish the connection.
        /// </summary>
        void EstablishConnection();

        /// <summary>
        /// Gets or sets the printer init status.
        /// </summary>
        PrinterInitStatus InitStatus { get; set; }

        /// <summary>
        /// Gets printer error status.
        /// </summary>
        PrinterErrorStatus PrinterError { get; }

        /// <summary>
        /// Gets the printer status.
        /// </summary>
        PrinterStatusEnum PrintStatus { get; }

        /// <summary>
        /// Gets the printer medium, if any.
        /// </summary>
        string PrinterMedium { get; }

        /// <summary>
        /// Gets the printer serial number.
        /// </summary>
        string PrinterSerialNumber { get; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        string PrinterFirmwareVersion { get; }
    }
}
