using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Tools
{
    /// <summary>
    /// What the colour process of a workflow is chosen from: the proof standards and the
    /// installed printers.
    /// </summary>
    public static class WorkflowColorProcessTool
    {
        /// <summary>
        /// The installed printers, and the standards the installed printers support (all
        /// standards with allStandards).
        /// </summary>
        public static void GetStandardsAndInstalledPrinters(IStandardPool standardPool, IPrinterPool printerPool, bool allStandards,
            out IList<Standard.Standard> availableStandards, out IList<PrinterBase> installedPrinters)
        {
            IEnumerable<Standard.Standard> standards = allStandards ? standardPool.Get() : standardPool.GetStandardsForInstalledPrinters();
            availableStandards = (standards ?? Enumerable.Empty<Standard.Standard>()).ToList();
            installedPrinters = printerPool.GetAllInstalledPrinters() ?? new List<PrinterBase>();
        }
    }
}
