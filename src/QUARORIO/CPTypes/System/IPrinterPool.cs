using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Members take the implicit values 0 to 3 in declaration order, and NoFilter, being 0, is also
    /// the value of an unset field. Inserting or reordering members changes the number behind every
    /// name.
    /// </summary>
    public enum PrinterTypeFilter { NoFilter, OnlyLicensed, OnlyInstalled, OnlyNonDevelopment,
        ADD_PRINTER,
        OPEN_PRINTER,
        InkjetPrintersOnlyAndDevices,
        AllActivatedRegular,
        AllActivatedProof,
        ExcludeImpositionProofer,
        WithMpsPrinters,
        Physical,
        PrintingColor,
        ActiveStates,
        AllSelected,
        UserDefined,
        BuildIn,
        QUARORIOPrinters,
        ReturnSimulatedAndStandardPrinterTypes,
        TypesWithPapaers,
        Activated,
        NoSubPrinters,
        PrinterWithoutMonitorStation,
        Processing,
        WithSupportedDeviceType,
 };
    /// <summary>
    /// Contract for the shared printer pool: creating, cloning and removing printers, lookups by ID
    /// or name, calibration checks, status and job counts, and network discovery. Refresh has the
    /// same signature as IPrinterTypePool.Refresh and IStandardPool.Refresh. A class implementing
    /// several of these interfaces answers all of them with one public Refresh() unless it
    /// implements them explicitly.
    /// </summary>
    public interface IPrinterPool    
    {
        /// <summary>
        /// Gets a value determining whether any printers are installed
        /// </summary>
        bool HasInstalledPrinters { get; }

        /// <summary>
        /// Creates a printer with the given ID from a printer type.
        /// </summary>
        /// <param name="printerID">The ID of the new printer.</param>
        /// <param name="typeID">The ID of the printer type.</param>
        /// <param name="checkLicenses"></param>
        PrinterBase CreatePrinter(Guid printerID, Guid typeID, bool checkLicenses);

        /// <summary>
        /// Creates a new printer from a printer type.
        /// </summary>
        /// <param name="typeID">The ID of the printer type to create the new printer from.</param>
        PrinterBase CreateNewPrinter(Guid typeID, bool checkLicenses);

        /// <summary>
        /// Creates a new printer from a printer type.
        /// </summary>
        /// <param name="typeName">The name of the printer type to create the new printer from.</param>
        PrinterBase CreateNewPrinter(string typeName, bool checkLicenses);
        /// <summary>
        /// Creates a new printer from an existing printer using the printer settings.
        /// </summary>
        /// <param name="prnSource">The source printer.</param>
        PrinterBase ClonePrinter(PrinterBase prnSource);
        /// <summary>
        /// Creates a new printer from an existing printer using the printer settings.
        /// </summary>
        /// <param name="printerID">The id of the source printer.</param>
        PrinterBase ClonePrinter(Guid printerID);

        /// <summary>
        /// Copies the spooler settings of a printer.
        /// </summary>
        /// <param name="origPrinter">The printer to copy.</param>
        PrinterBase DuplicatePrinter(PrinterBase origPrinter);

        /// <summary>
        /// Gets the printer paper for a printer paper ID.
        /// </summary>
        /// <param name="printerPaperId">The printer paper ID.</param>
        /// <returns>Returns the printer paper.</returns>
        IPrinterPaper GetPrinterPaper(Guid printerPaperId);

        void Refresh();

        /// <summary>
        /// Removes a printer from the pool.
        /// </summary>
        /// <param name="prnID">The ID of the printer.</param>
        /// <returns>true if successful, otherwise false.</returns>
        bool RemovePrinter(Guid prnID);

        /// <summary>
        /// Updates a printer in the printer pool.
        /// </summary>
        /// <param name="printer">The printer to update.</param>
        /// <returns>Returns a result.</returns>
        IQuarorioResult UpdatePrinterPool(PrinterBase printer);

        /// <summary>
        /// Updates only the printer in the printer pool.
        /// </summary>
        /// <param name="printer">The printer to update.</param>
        /// <returns>Returns a result.</returns>
        IQuarorioResult UpdatePrinterPoolOnly(PrinterBase printer);

        /// <summary>
        /// Determines whether the printer has a calibration.
        /// </summary>
        bool HasCalibration(PrinterBase printer);

        /// <summary>
        /// Determines whether the printer has a calibration for the given cali container.
        /// </summary>
        bool HasCalibration(Guid caliContainerID, PrinterBase printer);

        /// <summary>
        /// Checks if printer has calibration and output process has active standards
        /// </summary>
        bool HasCalibration(IColorProcessCalibration process, Guid printerId);

        /// <summary>
        /// Checks if printer has calibration and output process has active standards
        /// </summary>
        bool HasCalibration(CaliContainer caliContainer, PrinterBase printerId);

        /// <summary>
        /// Gets the default LenghtUnit.
        /// </summary>
        LengthUnit GetDefaultLenghtUnit();

        /// <summary>
        /// Gets the all activated printer types.
        /// </summary>
        /// <param name="printerTypeFilter">The printer type filter.</param>
        KeyValuePair<string, Guid>[] GetAllActivatedPrinterTypes(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// Gets the IDs of all papers in installed printers
        /// </summary>
        List<Guid> GetAllPapersInInstalledPrinters();

        /// <summary>
        /// Gets the all InstalledPrinters.
        /// </summary>
        List<PrinterBase> GetAllInstalledPrinters();

        /// <summary>
        /// Gets the all activated printer types IDs.
        /// </summary>
        /// <param name="printerTypeFilter">The printer type filter.</param>
        Guid[] GetAllActivatedPrinterTypeIDs(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// Gets the all activated printer types.
        /// </summary>
        /// <param name="printerTypeFilter">The printer type filter.</param>
        string[] GetAllActivatedPrinterTypeNames(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// Gets all names for printers which are in the pool.
        /// </summary>
        string[] GetNamesFromAllPrinter();

        ///<summary>
        /// Gets all printers which are in the pool.
        ///</summary>
        PrinterBase[] GetAllPrinters();

        ///<summary>
        /// Gets all printers which are in the pool by printerTypeIDs.
        ///</summary>
        PrinterBase[] GetAllPrinters(IEnumerable<Guid> printerTypeIDs);

        /// <summary>
        /// Gets a printer for a given GUID.
        /// </summary>
        /// <param name="printerID">The GUID for which a printer shall be searched for.</param>
        /// <returns>Returns a printer.</returns>
        PrinterBase GetPrinter(Guid printerID);

        /// <summary>
        /// Gets a printer for a given name.
        /// </summary>
        /// <param name="printerName">The name for which a printer shall be searched for.</param>
        /// <returns>Returns a printer.</returns>
        PrinterBase GetPrinter(string printerName);

        /// <summary>
        /// Gets the name of a printer for a printer ID.
        /// </summary>
        /// <param name="printerID">The GUID of the printer.</param>
        /// <returns>The name of the printer.</returns>
        string GetPrinterName(Guid printerID);

        /// <summary>
        /// Gets the printer typ ID for a printer ID.
        /// </summary>
        /// <param name="printerID">The GUID of the printer.</param>
        /// <returns>The GUID of the printer type.</returns>
        Guid GetPrinterTypeID(Guid printerID);

        /// <summary>
        /// Checks if the given printer type ID is in use.
        /// </summary>
        /// <param name="printerTypeID">The printer type ID.</param>
        /// <returns>Returns true if the given printer type ID is in use by a printer.</returns>
        bool IsPrinterTypeInUse(Guid printerTypeID);

        /// <summary>
        /// Get custom widths for each printer paper based on printer type settings
        /// </summary>
        /// <param name="printerID"></param>
        /// <param name="actualPaperSizeSettings"></param>
        /// <param name="printerTypeSettings"></param>
        /// <param name="printHorBorderless"></param>
        /// <param name="printVerBorderless"></param>
        bool GetPaperSizes(Guid printerID, ref PaperSizeSettings actualPaperSizeSettings, ref PrinterTypeSettings printerTypeSettings, ref bool printHorBorderless, ref bool printVerBorderless);

        /// <summary>
        /// Set the status with one of the warning states and the message or clear the status (NoWarning) and make the printer available again
        /// </summary>
        /// <param name="printerID">Printer id</param>
        /// <param name="status">Warning state. States1/2/3 are user-state message states.<see cref="PrinterBase.PrinterState"/></param>
        /// <param name="message">Any message or empty string</param>
        /// <returns>true if success, false if failure</returns>
        bool SetPrinterStatus(Guid printerID, int status, string message);

        /// <summary>
        /// Set the printer action 
        /// </summary>
        /// <param name="printerID">Printer id</param>
        /// <param name="action">Printer action to be performed</param>
        /// <param name="actionXml">Xml string containing necessary parameters</param>
        /// <returns>true if success, false if failure</returns>
        bool SetPrinterAction(Guid printerID, PrinterActionType action, string actionXml);

        /// <summary>
        /// Gets the default printer cali file path name.
        /// </summary>
        string GetDefaultCaliFilePathName();

        /// <summary>
        /// Gets printer calibration file and PrinterICC file for Binding in.
        /// </summary>
        bool GetPrinterCalibrationFile(Guid printerID, Guid caliContainerID, out string printerCaliFile, out string printerICC);

        /// <summary>
        /// Gets printer calibration for the Binding.
        /// </summary>
        bool GetPrinterCalibration(Guid printerID, CaliContainer.Binding binding, out PrinterCali printerCali);

        /// <summary>
        /// Creates default printer cali.
        /// </summary>
        /// <param name="printerID">The printer ID.</param>
        void CreateDefaultPrinterCali(Guid printerID);

        /// <summary>
        /// Creates default printer cali.
        /// </summary>
        /// <param name="newCaliCont">The caliContainer.</param>
        void CreateDefaultPrinterCali(CaliContainer newCaliCont);

        /// <summary>
        /// Initializes printers timer for new non processing observations of its connection.
        /// </summary>
        void InitPrinterConnections();

        /// <summary>
        /// Gets Count of active jobs for the given printer.
        /// </summary>
        /// <param name="iPrinterId"><see cref="Guid"/></param>
        /// <returns>count of active jobs for the given printer</returns>
        int GetPrinterJobCount(Guid iPrinterId);

        /// <summary>
        /// Sets Count of active jobs for the given printer.
        /// </summary>
        /// <param name="iPrinterId"><see cref="Guid"/></param>
        /// <param name="iJobCount"><see cref="Int32"/></param>
        void SetPrinterJobCount(Guid iPrinterId, int iJobCount);

        /// <summary>
        /// Gets list of printer or printer type names which use the given paperId.
        /// </summary>
        /// <param name="paperId"><see cref="Guid"/></param>
        /// <returns>list of printer or printer type names which use the given paperId.</returns>
        IList<string> InUsePaper(Guid paperId);

        /// <summary>
        /// Gets list of printer or printer type names which use the given stripId.
        /// </summary>
        /// <param name="stripId"><see cref="Guid"/></param>
        /// <returns>list of printer or printer type names which use the given stripId.</returns>
        IList<string> InUseStrip(Guid stripId);

        /// <summary>
        /// Only a getter is declared here, so callers can read the flag but cannot set it through
        /// this interface.
        /// </summary>
        bool HasPrintersWithLowNetworkQuality { get; }

        /// <summary>
        /// Uses the standard EventHandler pattern. If the implementation uses a field-like event,
        /// the pool keeps each subscriber alive until the subscriber unsubscribes.
        /// </summary>
        event EventHandler<PrinterErrorMessageEventArgs> PrinterErrorStateChanged;
        /// <summary>
        /// Plain EventArgs carries no data, so a handler learns only that something changed and has
        /// to read HasPrintersWithLowNetworkQuality itself.
        /// </summary>
        event EventHandler<EventArgs> NetworkQualityChanged;

        /// <summary>
        /// Returns printer IDs rather than printer objects. Turn them into printers with
        /// GetPrinter(Guid).
        /// </summary>
        List<Guid> GetPrintersForThisType(Guid printerTypeID);
        /// <summary>
        /// Unlike GetPrintersForThisType, this returns PrinterBase instances, as an array.
        /// </summary>
        PrinterBase[] GetPrintersForPaperType(Guid paperType);
        string GetTypeName(Guid id);

        /// <summary>
        /// Returns IPrinterBaseInfo descriptions, not PrinterBase instances.
        /// </summary>
        IPrinterBaseInfo[] GetNetworkDiscoveredPrinters();
        void StopNetworkDiscoveryService();
    }
}
