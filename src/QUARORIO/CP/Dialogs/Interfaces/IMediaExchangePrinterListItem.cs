/*
 * One checkable printer row: its display name, printer ID and the PrinterBase object carried in
 * Tag.
 */
using System;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangePrinterListItem
    {
        bool Checked { get; set; }
        string Name { get; }
        Guid PrinterID { get; }
        PrinterBase Tag { get; }
    }
}
