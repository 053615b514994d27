/*
 * Shared base of the installer and uninstaller. It holds the printer pool their Init methods set
 * and finds installed imposition proofers by printer type ID.
 */
namespace QUARORIO.CP.ImpositionProofer {
    using System;
    using System.Collections.Generic;
    using global::BasicTools;
    using global::BasicTools.Comparers;
    using QUARORIO.BasicTools;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
    using QUARORIO.CPTypes.System;

    [global::BasicTools.Logging.Log("ImpositionProofer")]
    public abstract class ImpositionProoferInstallerBase : TraceBase<ImpositionProoferInstallerBase> {
        /// <summary>
        /// ImpositionProoferColorManagement also compares printer types against this value.
        /// </summary>
        public static Guid ImpositionProoferTypeId = ImpositionProoferConstants.ImpositionProoferTypeId;
        internal IPrinterPool _printerPool;

        protected List<Guid> GetImpositionProofers() {
            var result = new List<Guid>();

            foreach (PrinterBase printer in _printerPool.GetAllInstalledPrinters()) {
                if (IsImpositionProofer(printer)) {
                    result.Add(printer.PrinterID);
                }
            }

            return result;
        }

        bool IsImpositionProofer(PrinterBase printer) {
            return printer.PrinterTypeID == ImpositionProoferTypeId;
        }

        /// <summary>
        /// Turns the proofer IDs into printers, drops inactive ones and sorts them by name with
        /// LogicalStringComparer. The installer reads the last entry to pick the next name number.
        /// </summary>
        protected List<PrinterBase> GetSortedImpositionPrinters() {
            var impositionPrinters = GetImpositionProofers()
                .ConvertAll(id => _printerPool.GetPrinter(id))
                .FindAll(p => p.PrinterStatus != BasicTypes.States.QueueStatus.Inactive);
            impositionPrinters.Sort((a, b) => LogicalStringComparer.Compare(a.PrinterName, b.PrinterName));

            return impositionPrinters;
        }
    }
}
