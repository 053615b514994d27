using System;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CP.DatabaseTab;

namespace QUARORIO.CPTypes.System 
{
    public interface IPrinterPaperPool
    {
        /// <summary>
        /// The list overload further down takes the same doPoolUpdate flag.
        /// </summary>
        bool UpdatePrinterPaper(PrinterPaper printerPaper, bool doPoolUpdate);
        PrinterPaper GetPrinterPaper(Guid paperType, Guid printer);
        PrinterTypePaper[] GetAllAdvancedPaperSettings();
        List<Guid> GetAllPrinterTypeIDsForPaperType(Guid paperType);
        List<Guid> GetAllPaperTypeIDsForPrinterType(Guid printerType);
        /// <summary>
        /// Needs both the printer type id and the printer id.
        /// </summary>
        List<IPrinterPaper> GetAllPrinterPapersForPrinterType(Guid printerType, Guid printer);
		
        /// <summary>
        /// Gets the Advanced Paper Settings for specified PaperType and PrinterType and their Printer Instances.
        /// </summary>
        /// <param name="paperType">the paper type</param>
        /// <param name="printerType">the printer type</param>
        /// <returns>the advanced paper settings or null</returns>
        PrinterTypePaper GetAdvancedPaperSettings(Guid paperType, Guid printerType);
        /// <summary>
        /// The printer-type-only overload returns a list, whereas the paper-plus-printer-type
        /// overload returns a single entry or null.
        /// </summary>
        List<PrinterTypePaper> GetAdvancedPaperSettings(Guid printerType);

        /// <summary>
        /// Gets the specified Printer Instance advance paper settings for the specified PrinterType and PaperType.
        /// </summary>
        /// <param name="paperType">the paper type</param>
        /// <param name="printerType">the printer type</param>
        /// <param name="printer">the printer</param>
        /// <returns>the advanced paper settings or null</returns>
        IPrinterPaper GetPrinterInstancePaper(Guid paperType, Guid printerType, Guid printer);

        /// <summary>
        /// Assing printer types to paper
        /// </summary>
        /// <param name="assignmentsToAdd">List of PrinterType Paper assignments to add. </param>        
        /// <param name="assignmentToRemove">List of PrinterType Paper assignments to remove. </param>
        /// <remarks>This methods should be only user from ColorAdmin</remarks>
        bool AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(
            IEnumerable<PrinterTypePaperAssignment> assignmentsToAdd,
            IEnumerable<PrinterTypePaperAssignment> assignmentToRemove);

        bool UpdatePrinterPaperPool();
        bool UpdatePrinterPaper(List<IPrinterPaper> printerPapers, bool doPoolUpdate);

        /// <summary>
        /// removePrinterTypePaper is a separate flag from the list of printer papers to remove.
        /// </summary>
        bool RemovePrinterPapers(List<IPrinterPaper> printerPapers, bool removePrinterTypePaper);
        
        /// <summary>
        /// Two change events: one with its own delegate type, and one using the
        /// EntityChangedEventArgs shape shared with IPaperPool.PaperPoolChanged.
        /// </summary>
        event PrinterTypePaperChangedEventHandler PrinterTypePaperChanged;
        event EventHandler<EntityChangedEventArgs> PrinterTypePaperPoolChanged;
    }
}
