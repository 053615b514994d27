/*
 * Attribute that pairs a printer status with an error status, both fixed at construction and
 * exposed read-only. The parameterless form maps to Ready with NoError.
 */
using System;
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnShared.Printer
{
    /// <summary>
    /// Map statuses.
    /// </summary>
    public class StatusMapAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructors and exposed without setters, so an applied attribute cannot
        /// change its mapping.
        /// </summary>
        private PrinterStatusEnum _printerStatus;
        private PrinterErrorStatus _printerError;

        public StatusMapAttribute()
            : this(PrinterStatusEnum.Ready, PrinterErrorStatus.NoError)
        {
        }

        /// <summary>
        /// Maps to the given status with PrinterErrorStatus.NoError.
        /// </summary>
        public StatusMapAttribute(PrinterStatusEnum cpPrinterStatus)
            : this(cpPrinterStatus, PrinterErrorStatus.NoError)
        {
        }

        public StatusMapAttribute(PrinterStatusEnum cpPrinterStatus, PrinterErrorStatus cpPrinterError)
        {
            _printerStatus = cpPrinterStatus;
            _printerError = cpPrinterError;
        }

        public PrinterStatusEnum PrinterStatus
        {
            get { return _printerStatus; }
        }

        public PrinterErrorStatus PrinterError
        {
            get { return _printerError; }
        }
    }
}
