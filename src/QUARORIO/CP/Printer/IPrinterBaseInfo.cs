using System;

using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Interface for getting the printer base info.
    /// </summary>
    public interface IPrinterBaseInfo
    {   
        /// <summary>
        /// Gets the type id of the printer.
        /// </summary>
        Guid PrinterTypeID { get; }

        /// <summary>
        /// Gets the status of the printer.
        /// </summary>
        QueueStatus PrinterStatus { get; }

        /// <summary>
        /// Gets the name of the printer.
        /// </summary>
        string PrinterName { get; }

        /// <summary>
        /// Gets the type name of the printer.
        /// </summary>
        string PrinterTypeName { get; }

        /// <summary>
        /// Gets a description of the connection type e.g. "&lt;IP address&gt; : &lt;port&gt;" in case of TCP/IP SC6 printers.
        /// </summary>
        string GetConnectionDescription();
    }
}
