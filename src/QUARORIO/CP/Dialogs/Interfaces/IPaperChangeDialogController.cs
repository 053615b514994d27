/*
 * Exposes to the paper change dialog the printer and printer paper being edited, collections of
 * papers and paper sizes, read-only state flags and settable choices (paper type, size, portrait,
 * old names). It also offers actions: save the printer and get an IQuarorioResult, close, update
 * or reset advanced paper settings, and check paper type support or custom media.
 */
using System;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IPaperChangeDialogController : IDialogController
    {
        bool IsOldNamesInUse { get; set; }
        bool IsOldNamesInUseEnabled { get; }
        bool IsLoadedMediaAvailable { get; }
        bool IsPaperMismatch { get; }
        bool IsPortrait { get; set; }
        bool IsRollPaper { get; }
        QUARORIOPropertyItemCollection PaperCollection { get;}
        PaperOrientation PaperOrientation { get; }
        Guid PaperSize { get; set; }
        QUARORIOPropertyItemCollection PaperSizeCollection { get;}
        Guid PaperTypeID { get; set; }
        PrinterBase Printer { get;}
        string PrinterName { get;}
        IPrinterPaper PrinterPaper { get; }
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult SavePrinter();
        void Close();
        void UpdateAdvancedPaperSettings();
        void ResetPaperAdvancedSettings();
        bool IsResetAdvancedSettingsAvailable();
        bool IsPaperTypeSupported(Guid paperTypeId);
        bool IsCustomMedia();
    }
}
