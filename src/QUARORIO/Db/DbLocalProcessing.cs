/*
 * Serves a job-ticket COM client and a normalizer service by implementing their interfaces, mostly
 * as explicit members that each wrap a single call. DbLocalProcessingForJobTicket reuses the
 * print-service implementation it inherits through the Base alias, and converts printer XML to the
 * legacy layout for job-ticket callers. For its own reads and writes it opens a read-only access
 * or a transaction from the inherited _factory, inside a delegate passed to
 * TransactionRepeater.Run. Exceptions are logged and returned as false, 0 or null.
 * DbLocalProcessingForNormalizerService forwards IDbInfo calls to the transacted info helper built
 * on its own factory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db.RipRelated;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.PrinterRelated;
using BasicTools.Logging;

namespace QUARORIO.Db
{
    /// <summary>
    /// The fixed Guid identifies the class to COM. ClassInterfaceType.None means COM clients reach
    /// it only through the interfaces it implements, not through a generated class interface.
    /// </summary>
    [Guid("03F5F9A7-ED05-471e-B531-0B8804A4CA7A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DbLocalProcessingForJobTicket : DbLocalProcessingForPrintService, IDbCommonForJobTicketNG,
        IDbProcessing, IDbActionForJobTicket, IDbPool
    {
        #region Constructor

        /// <summary>
        /// COM creates objects through a public parameterless constructor, and this one uses a
        /// default QUARORIOConnectString.
        /// </summary>
        public DbLocalProcessingForJobTicket()
            : this(new QUARORIOConnectString())
        {
        }

        /// <summary>
        /// A null connection string throws ArgumentNullException before the base constructor runs.
        /// </summary>
        public DbLocalProcessingForJobTicket(ConnectionStringBase connectionString)
            : base(connectionString ?? throw new ArgumentNullException("connectionString is mandatory"))
        {
        }

        #endregion

        #region IDbActionForJobTicket Members

        bool IDbActionForJobTicket.GetAllPrinterActions(Guid printerId, ref string printerActions)
        {
            try
            {
                // Each run of the delegate opens a new transaction, so a repeated attempt starts
                // fresh. The transaction is committed even when the lookup fails, and only the
                // returned bool tells the caller whether actions were found.
                return TransactionRepeater.Run(false, ref printerActions, delegate(ref string localPrinterActions)
                {
                    // return the localPrinterActions
                    using (IDbCommitableModify accessor = _factory.BeginTransaction())
                    {
                        // No need to check for Actions if InvalidFeature
                        bool result = DoGetAllActionsForPrinter(accessor, printerId, ref localPrinterActions);
                        accessor.Commit();
                        return result;
                    }
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        #endregion

        #region IDbCommonForJobTicketNG Members

        bool IDbCommonForJobTicketNG.GetPrinter(Guid printerID, ref string printerXML)
        {
            try
            {
                // The output is cleared first, so a failed lookup hands back an empty string
                // rather than the caller's old value. The legacy transformation runs only when the
                // base call succeeds.
                printerXML = string.Empty;
                string printersXml = string.Empty;
                bool bRet = Base.GetPrinter(printerID, ref printersXml);
                if (bRet == true)
                {
                    // we need to deliver a legacy-printers-xml
                    printerXML = PrinterXmlProcessor.TransformXmlForLegacyPrinter(printersXml);
                }
                return bRet;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.GetAllPrinters(ref string printerXML)
        {
            try
            {
                // Same pattern as GetPrinter, applied to the XML for all printers.
                printerXML = string.Empty;
                string printersXml = string.Empty;
                bool bRet = Base.GetAllPrinters(ref printersXml);
                if (bRet == true)
                {
                    // we need to deliver a legacy-printers-xml
                    printerXML = PrinterXmlProcessor.TransformXmlForLegacyPrinter(printersXml);
                }
                return bRet;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Returns 1 whenever the read completes, because DoGetAllPrinterIds reports nothing else,
        /// and returns 0 only when an exception is caught.
        /// </summary>
        int IDbCommonForJobTicketNG.GetAllPrinterIds(ref string printerIdXML)
        {
            try
            {
                return TransactionRepeater.Run(0, ref printerIdXML, delegate(ref string localPrinterIdXML)
                {
                    using (IDbCustomizeableReadonly accessor = _factory.BeginReadOnlyAccess())
                    {
                        return DoGetAllPrinterIds(accessor, ref localPrinterIdXML);
                    }
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return 0;
            }
        }

        /// <summary>
        /// Passes straight through to the inherited print-service implementation; this wrapper only
        /// adds logging and returns false on an exception.
        /// </summary>
        bool IDbCommonForJobTicketNG.GetAllPrintersStatus(Guid printerTypeID, ref string statusesXML)
        {
            try
            {
                return Base.GetAllPrintersStatus(printerTypeID, ref statusesXML);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.SetOutputStatus(Guid outputID, int outputStatus, string outputMessage)
        {
            try
            {
                return Base.SetOutputStatus(outputID, outputStatus, outputMessage);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.RemovePrinter(Guid printerID)
        {
            try
            {
                return Base.RemovePrinter(printerID);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.UnregisterJobsFromRipService(int ripServicePID)
        {
            try
            {
                // Calls RipLoadBalancer in one transaction and commits only when it succeeds. On
                // failure, the using block disposes the transaction without Commit and the
                // delegate returns false.
                return TransactionRepeater.Run(false, delegate
                {
                    using (IDbCommitableModify accessor = _factory.BeginTransaction())
                    {
                        IQuarorioResult result = RipLoadBalancer.UnregisterJobsFromRipService(accessor, ripServicePID);
                        if (!result.Succeeded)
                        {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            // Reached only after an exception has been logged, because both paths in the delegate
            // return from inside the try.
            return false;
        }

        /// <summary>
        /// Marks each job that JobDbUtil reports as unexpectedly ended for this printer with
        /// PrintStatus.Error and the localized unexpected-end message. All jobs are updated in one
        /// transaction, committed once after the loop, and a null list commits with no changes. The
        /// method returns nothing, so an exception that reaches the catch is only logged.
        /// </summary>
        void IDbCommonForJobTicketNG.FinishAllJobsWithError(Guid printerID)
        {
            try
            {
                TransactionRepeater.Run(TransactionRepeater.SupressException, delegate
                {
                    using (IDbCommitableModify accessor = _factory.BeginTransaction())
                    {
                        List<Guid> jobsOfUnexpectedEndedPrinter = JobDbUtil.GetUnexpectedEndedJobsFromPrinter(accessor, printerID);
                        if (jobsOfUnexpectedEndedPrinter != null)
                        {
                            foreach (Guid jobID in jobsOfUnexpectedEndedPrinter)
                            {
                                SetJobState(accessor, jobID, (int)PrintStatus.Error, QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_Unexpected_End_Of_Job);
                            }
                        }

                        accessor.Commit();
                    }
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        bool IDbCommonForJobTicketNG.GetPrintStatus(Guid jobID, ref int status, ref string message)
        {
            try
            {
                return TransactionRepeater.Run(false, ref status, ref message, delegate(ref int localStatus, ref string localMessage)
                {
                    PrintStatus state;
                    using (IDbCustomizeableReadonly accessor = _factory.BeginReadOnlyAccess())
                    {
                        state = JobDbUtil.GetCurrentJobState(accessor, jobID, ref localMessage);
                    }

                    // The read-only access is already disposed when the state is converted to an
                    // int. The delegate always returns true, so false comes only from the
                    // exception path.
                    localStatus = (int)state;
                    return true;
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.GetJobCopiesParameter(Guid jobID, out int copies)
        {
            // copies starts at -1, and an empty job ID returns that value together with true,
            // meaning no value but no error.
            copies = -1;
            if (jobID == Guid.Empty)
            {
                return true; // true == Ok
            }
            try
            {
                return TransactionRepeater.Run(false, out copies, delegate(out int localCopies)
                {
                    using (IDbCustomizeableReadonly accessor = _factory.BeginReadOnlyAccess())
                    {
                        return JobDbUtil.GetJobCopiesParameter(accessor, jobID, out localCopies);
                    }
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.SetJobCopiesParameter(Guid jobID, int copies)
        {
            // Nothing is written for an empty job ID or a copy count of zero or below, yet true is
            // returned. For example, copies = 0 reports success and leaves the stored value
            // unchanged.
            if (jobID == Guid.Empty || copies <= 0)
            {
                return true; // true == Ok
            }
            try
            {
                return TransactionRepeater.Run(false, delegate
                {
                    using (IDbCommitableModify accessor = _factory.BeginTransaction())
                    {
                        // Commit runs only after JobDbUtil reports that the update succeeded;
                        // otherwise the transaction is disposed uncommitted.
                        if (!JobDbUtil.SetJobCopiesParameter(accessor, jobID, copies))
                        {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        bool IDbCommonForJobTicketNG.ReadDbInfo(string id, string key, out string value)
        {
            // The three info members forward to the transacted helper without their own try/catch,
            // so any exception the helper lets through reaches the caller.
            return UtilityFactory.GetDbInfoTransacted(_factory).ReadDbInfo(id, key, out value);
        }

        bool IDbCommonForJobTicketNG.FindDbInfo(string id, string valueToFind, out string key, out string value)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).FindDbInfo(id, valueToFind, out key, out value);
        }

        bool IDbCommonForJobTicketNG.WriteDbInfo(string id, string key, string value)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).WriteDbInfo(id, key, value);
        }

        bool IDbCommonForJobTicketNG.GetLastError(out string errorXml)
        {
            // Always reports success with an empty error document.
            errorXml = string.Empty;
            return true;
        }

        #endregion

        #region IDbPool members

        /// <summary>
        /// Reads pool printer data through read-only access. Any exception, including one raised
        /// while the returned list is converted to an array, is logged and gives null.
        /// </summary>
        public PoolPrinter[] GetPrinterData()
        {
            try
            {
                return TransactionRepeater.Run((List<PoolPrinter>)null, delegate
                {
                    List<PoolPrinter> printers;
                    using (IDbCustomizeableReadonly accessor = _factory.BeginReadOnlyAccess())
                    {
                        printers = PrinterDbUtilLight.GetPrinterDataFromDB(accessor);
                    }
                    return printers;
                }).ToArray();
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return null;
            }
        }

        #endregion

        #region private members

        //this alias was created for clear view
        private IDbCommonForPrintService Base { get { return this; } }

        /// <summary>
        /// Always returns 1. PrinterDbUtilLight fills the XML, and its outcome is not checked here.
        /// </summary>
        protected int DoGetAllPrinterIds(IDbReadonly selector, ref string printerIdXML)
        {
            PrinterDbUtilLight.GetPrinterIdXml(selector, ref printerIdXML);

            return 1;
        }

        /// <summary>
        /// Turns the IQuarorioResult from PrinterDbUtilLight into a bool, so the error detail it
        /// carries is dropped.
        /// </summary>
        protected bool DoGetAllActionsForPrinter(IDbCommitableModify selector, Guid printerId, ref string actionXML)
        {
            IQuarorioResult result = PrinterDbUtilLight.GetPrinterActionXml(selector, printerId, ref actionXML);

            if (result.Succeeded) { return true; }

            return false;
        }
        #endregion


    }

    /// <summary>
    /// Gives the normalizer service access to database info only. Each IDbInfo member forwards to
    /// the transacted helper created from _factory.
    /// </summary>
    [Log("Db")]
    public class DbLocalProcessingForNormalizerService : IDbInfo
    {
        protected readonly DbAccessFactory _factory;
        protected readonly QUARORIO.Util.Interfaces.IPathTranslate _pathTranslator;

        public DbLocalProcessingForNormalizerService(ConnectionStringBase connectionString)
        {
            _pathTranslator = UtilityFactory.GetPathTranslator(connectionString);
            // A null connection string makes this line throw ArgumentNullException before the
            // factory is assigned.
            _factory = new DbAccessFactory(connectionString ?? throw new ArgumentNullException("connectionString is mandatory"));
        }

        #region IDbInfo Members

        bool IDbInfo.ReadDbInfo(string id, string key, out string value)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).ReadDbInfo(id, key, out value);
        }

        bool IDbInfo.ReadAllDetails(string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).ReadAllDetails(key, out details, out ids);
        }

        bool IDbInfo.ReadAllTitles(out List<string> titles)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).ReadAllTitles(out titles);
        }

        bool IDbInfo.FindDbInfo(string id, string valueToFind, out string key, out string value)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).FindDbInfo(id, valueToFind, out key, out value);
        }

        bool IDbInfo.WriteDbInfo(string id, string key, string value)
        {
            return UtilityFactory.GetDbInfoTransacted(_factory).WriteDbInfo(id, key, value);
        }

        #endregion
    }
}
