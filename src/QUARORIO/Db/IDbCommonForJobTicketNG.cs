using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    /// <summary>
    /// Interface which gives access to the DB via COM Interop allowing code written
    /// in e.g. AS3 making use of the functionality of <see cref="QUARORIO.Db.IDbCommon"/>.
    /// </summary>
    /// <remarks>
    /// This interface can be disregarded for new programming tasks, i.e. any programming
    /// tasks executed after Proofing Flight 8. All necessary methods are provided through
    /// <see cref="QUARORIO.Db.IDbCommon"/>.
    /// </remarks>
    [GuidAttribute("4AAC7538-DEFB-4345-B85C-88B6E9AE883E")]
    [ComVisibleAttribute(true)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbCommonForJobTicketNG
    {
        #region LOADING FUNCTIONS		
        /// <summary>
        /// Obtains the IDs of the printers from the DB
        /// </summary>
        /// <param name="printerIdXML">Set of printer IDs</param>
        /// <returns>Printer count</returns>
        int GetAllPrinterIds(ref string printerIdXML);

        /// <summary>
        /// Obtains information of a specific printer
        /// </summary>
        /// <param name="printerID">The required printer</param>
        /// <param name="printerXML">Serialized printer</param>
        /// <returns>true for success, false otherwise</returns>
        bool GetPrinter(Guid printerID, ref string printerXML);

        /// <summary>
        /// Obtains the full set of printers
        /// </summary>
        /// <param name="printerXML">Set of printers</param>
        /// <returns>true for success, false otherwise</returns>
        bool GetAllPrinters(ref string printerXML);

        /// <summary>
        /// Obtains the states of a set of printers
        /// </summary>
        /// <param name="printerTypeID">Id of the printer type</param>
        /// <param name="statusesXML">Serialized printers</param>
        /// <returns>true for success, false otherwise</returns>
        bool GetAllPrintersStatus(Guid printerTypeID, ref string statusesXML);
        #endregion

        #region GENERIC OPERATIONS     
        /// <summary>
        /// Manages the update of an output status
        /// </summary>
        /// <param name="outputID">Id of the output</param>
        /// <param name="outputStatus">New status of the output</param>
        /// <param name="outputMessage">Associated processing message</param>
        /// <returns>true for success, false otherwise</returns>
        bool SetOutputStatus(Guid outputID, int outputStatus, string outputMessage);

        /// <summary>
        /// Performs the removal of a printer
        /// </summary>
        /// <param name="printerID">Id of the printer to remove</param>
        bool RemovePrinter(Guid printerID);

        /// <summary>
        /// Set the status to cancelled for all the printerjobs and jobstates related to the printers managed
        /// by a Rip Service process
        /// </summary>
        /// <param name="ripServicePID">Process id of the Rip Service</param>
        bool UnregisterJobsFromRipService(int ripServicePID);

        /// <summary>
        /// Reads the value of a parameter identified by its key which belongs to a specific identifier in
        /// the GMGDBinfo table of the QUARORIO Database.
        /// </summary>
        /// <param name="id">The identifier of the parameter to read</param>
        /// <param name="key">The key of the parameter to read</param>
        /// <param name="value">The parameter to be read</param>
        /// <returns>True for success, false otherwise</returns>
        bool ReadDbInfo(string id, string key, out string value);

        /// <summary>
        /// Finds the DB record which matches with a name based key with a given value
        /// </summary>
        /// <param name="id">Id of the source record</param>
        /// <param name="valueToFind">The value to be found in the rows with a same id</param>
        /// <param name="key">The key in the record which matches with the required name and value</param>
        /// <param name="value">The value associated to the key in the record found</param>
        /// <returns>True for success, false otherwise</returns>
        bool FindDbInfo(string id, string valueToFind, out string key, out string value);

        /// <summary>
        /// Writes in the DB a new record, or if it already exists, it replaces it.
        /// </summary>
        /// <param name="id">The id of the record</param>
        /// <param name="key">The name of the parameter</param>
        /// <param name="value">The value associated with the name of the parameter</param>
        /// <returns>True for success, false otherwise</returns>
        bool WriteDbInfo(string id, string key, string value);

        /// <summary>
        /// Gets the "copies" parameter of a QUARORIO job according to the text that Proofing has in the job.INF file (if exists):
        /// -1 - ":*:copies" or ":*:copies=auto", the matching output price will be calculated by the area of every component of the QUARORIO Job
        /// x - ":*:copies=x", the matching output price will be calculated by the area of every component of the QUARORIO Job * x
        /// 0 - copies not specified in the file, the matching output price = 0
        /// </summary>
        /// <param name="jobID">The ID of the job</param>
        /// <param name="copies">The copies parameter of the job</param>
        /// <returns>True for success, and false otherwise</returns>
        bool GetJobCopiesParameter(Guid jobID, out int copies);

        /// <summary>
        /// Sets the "copies" parameter of a QUARORIO job.
        /// </summary>
        /// <param name="jobID">The ID of the job</param>
        /// <param name="copies">The copies parameter of the job</param>
        /// <returns>True for success, and false otherwise</returns>
        bool SetJobCopiesParameter(Guid jobID, int copies);

        /// <summary>
        /// Gets the last error message as XML
        /// </summary>
        /// <param name="errorXml">XML encoded message</param>
        /// <returns>true for success, false otherwise</returns>
        bool GetLastError(out string errorXml);

        /// <summary>
        /// Gets the overall print status.
        /// </summary>
        /// <param name="jobID">ID of the job</param>
        /// <param name="status">The new status of the job</param>
        /// <param name="message">The processing message</param>
        /// <returns>True is success, and false otherwise</returns>
        bool GetPrintStatus(Guid jobID, ref int status, ref string message);

        /// <summary>
        /// Finishes all jobs in a job.
        /// </summary>
        /// <param name="printerID">The ID of the printer whose queue must be emptied before automatic detection messages (BraraNexPrintLoadingAutoDetect*) are restarted</param>
        void FinishAllJobsWithError(Guid printerID);
        #endregion
    }
}
