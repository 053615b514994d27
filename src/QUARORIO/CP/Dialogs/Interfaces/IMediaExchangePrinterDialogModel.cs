/*
 * Holds the dialog's source and target media names and the list of checkable printer rows.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangePrinterDialogModel
    {
        string SourceMedia { get; }
        string TargetMedia { get; }
        IList<IMediaExchangePrinterListItem> Printers { get; }
        string ToString();
    }
}
