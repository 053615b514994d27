using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.XmlClasses.PrinterCali;
using QUARORIO.XmlClasses.PrinterCaliSingle;

namespace QUARORIO.CPTypes.System
{
    public interface IPrinterCalibrationPool 
    {
        /// <summary>
        /// Get Custom Printer Calibrations for the specified PrinterID
        /// </summary>
        /// <param name="printerID">Id of the Printer</param>        
        IQuarorioResult GetCustomPrinterCalisForPrinter(Guid printerID, out PrinterCaliColection printerCalis);

        /// <summary>
        /// Gets a Printer calibration by caliDetail.id and printer.id
        /// </summary>
        /// <param name="caliDetailID">Id of the caliDetail</param>
        /// <param name="printerID">Id of the printer</param>
        IQuarorioResult GetPrinterCaliByCaliDetailAndPrinter(Guid caliDetailID,Guid printerID, out PrinterCaliColection printerCalis);

        /// <summary>
        /// Two overloads for two printer calibration types. SetPrinterCalis below takes a whole
        /// collection.
        /// </summary>
        IQuarorioResult SetPrinterCali(QUARORIO.CP.Printer.PrinterCali printerCali);
        IQuarorioResult SetPrinterCali(PrinterCalibration printerCali);

        /// <summary>
        /// Add or update printerCalibrations
        /// </summary>
        /// <param name="printerCalis">General collection of Printer calibartions</param>        
        IQuarorioResult SetPrinterCalis(PrinterCaliColection printerCalis);

        /// <summary>
        /// Writes only the prelinearization part named by measuredPrelinPart.
        /// </summary>
        IQuarorioResult SetPrelinPrinterCaliPart(PrinterCalibration printerCalis, PreLinType measuredPrelinPart);
        #region PrinterCaliProperty
        /// <summary>
        /// Get returns the collection directly, while the per-printer lookups wrap it in an
        /// IQuarorioResult with an out value.
        /// </summary>
        PrinterCaliColection Get();
        PrinterCaliColection Get(CaliContainer caliContainer);
        IQuarorioResult GetPrinterCaliForPrinter(Guid printerID, out PrinterCaliColection printerCaliCollection);        
        /// <summary>
        /// The two GetPrinterCaliOrCustom overloads differ only in the out type, so the caller's
        /// variable type picks the overload.
        /// </summary>
        IQuarorioResult GetPrinterCaliOrCustom(Guid caliID, out QUARORIO.CP.Printer.PrinterCali printerCali);
        IQuarorioResult GetPrinterCaliOrCustom(Guid caliID, out PrinterCalibrations printerCali);
        IQuarorioResult RemovePrinterCalibration(Guid printerCali);
        /// <summary>
        /// Actually does its job only the first time this method is called.
        /// </summary>
        IQuarorioResult CleanUpUnusedPrinterCalies(IList<Guid> printerIDs);

        /// <summary>
        /// Removes the printer calibrations for the printer <paramref name="prnID"/>
        /// </summary>
        /// <param name="prnID">The printer id</param>
        IQuarorioResult RemovePrinterCalibrationsForPrinter(Guid prnID);

        IQuarorioResult Update();

        #endregion
    }
}
