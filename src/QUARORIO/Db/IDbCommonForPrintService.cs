using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// This interface is not derived from IDbCommon. FinishAllJobsWithError returns bool here but
    /// void in IDbCommonForJobTicketNG, so a class implementing both must implement at least one of
    /// them explicitly. GetPrinter, GetAllPrinters, GetAllPrintersStatus, SetOutputStatus and
    /// RemovePrinter match that interface's signatures, so a single method can satisfy both. The
    /// persistent state is held per printer type and per installed printer, and each is read
    /// through out and written as XML.
    /// </summary>
    public interface IDbCommonForPrintService
    {
        #region LOADING FUNCTIONS		
        /// <summary>
        /// Gets an specific printer
        /// </summary>
        /// <param name="printerID">The required printer id</param>
        /// <param name="printerXML">Serialized printer</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetPrinter(Guid printerID, ref string printerXML);

        /// <summary>
        /// Gets all printers
        /// </summary>
        /// <param name="printerXML">The XML descripcion of all printers</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetAllPrinters(ref string printerXML);

        /// <summary>
        /// Obtains the states of all printers
        /// </summary>
        /// <param name="printerTypeID">Id the the printer type of the requested printers</param>
        /// <param name="statusesXML">Set of printers</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetAllPrintersStatus(Guid printerTypeID, ref string statusesXML);
        #endregion

        #region GENERIC OPERATIONS     
        /// <summary>
        /// Sets an output status. 
        /// </summary>
        /// <param name="outputID">The ID of the output</param>
        /// <param name="outputStatus">The status</param>
        /// <param name="outputMessage">The message</param>
        /// <returns>True for success, False otherwise</returns>
        bool SetOutputStatus(Guid outputID, int outputStatus, string outputMessage);

        /// <summary>
        /// Removes a printer
        /// </summary>
        /// <param name="printerID">The ID of the printer</param>
        /// <returns>True for success, false otherwise</returns>
        bool RemovePrinter(Guid printerID);

        /// <summary>
        /// Gets persistent state of a printer type
        /// </summary>
        /// <param name="printerTypeID">The printer type ID</param>
        /// <param name="stateXML">The persistent state</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetPrinterModelPersistentState(Guid printerTypeID, out string stateXML);

        /// <summary>
        /// Sets persistent state of a printer type
        /// </summary>
        /// <param name="printerTypeID">The printer type ID</param>
        /// <param name="stateXML">The persistent state</param>
        /// <returns>True for success, false otherwise</returns>
        bool SetPrinterModelPersistentState(Guid printerTypeID, string stateXML);

        /// <summary>
        /// Gets persistent state of an installed printer
        /// </summary>
        /// <param name="printerID">The printer ID</param>
        /// <param name="stateXML">The persistent state</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetInstalledPrinterPersistentState(Guid printerID, out string stateXML);

        /// <summary>
        /// Sets persistent state of an installed printer
        /// </summary>
        /// <param name="printerID">The printer ID</param>
        /// <param name="stateXML">The persistent state</param>
        /// <returns>True for success, false otherwise</returns>
        bool SetInstalledPrinterPersistentState(Guid printerID, string stateXML);

        /// <summary>
        /// Finishes all jobs belonging to a printer with crashed status.
        /// </summary>
        /// <param name="printerID">Printer ID</param>
        bool FinishAllJobsWithError(Guid printerID);
        #endregion
    }
}
