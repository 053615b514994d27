/*
 * One checkable media exchange row: source and target media names, a paper type, and the printer
 * dialog model belonging to that row.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangeListItem
    {
        bool Checked { get; set; }

        string SourceMedia { get; }
        string TargetMedia { get; }
        Guid PaperTypeID { get; }
        IMediaExchangePrinterDialogModel PrinterDialogModel { get; }
        PaperTypeClass Tag { get;}
    }
}
