/*
 * Declares a dialog controller contract for advanced media settings: it exposes a printer paper, a
 * printer type name, a name and a read-only flag, and can reset, save or close.
 */
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Controller
{
    public interface IAdvancedMediaDialogController : IDialogController
    {
        IPrinterPaper PrinterPaper { get; }
        string PrinterTypeName { get; }
        string OrigName { get; }
        bool IsAdvancedSettingsReadonly { get; }

        void ResetAdvancedPaperSettings();
        /// <summary>
        /// Callers receive the outcome as a MediaMgtResult value.
        /// </summary>
        MediaMgtResult SaveAdvancedMediaSettings();
        void Close();
    }
}
