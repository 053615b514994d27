/*
 * Records and reads a per-job protocol of operation results in the JobProtocol table. A write
 * first reads the job's current print state from JobState. It then asks IsNewEntryNeeded whether
 * the 500-row cap is reached or the entry would only repeat the latest row, serializes the result
 * to XML and inserts a row stamped with that state. Reads fetch a job's rows and either group them
 * into Entry elements by stored state, or also pass that document through an XSLT loaded once in
 * the constructor. New entries are not written while a DisableJobProtocoller setting, read once
 * from a .config file, is true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.JobProtocol
{
    [global::BasicTools.Logging.Log("Db")]
    public sealed class JobProtocoler : global::BasicTools.TraceBase<JobProtocoler>, IJobProtocolIntern
    {
        /// <summary>
        /// Row cap per job checked by IsNewEntryNeeded: with 499 stored rows one more is written,
        /// with 500 or more the new entry is skipped and a warning is traced.
        /// </summary>
        private const int MaxProtocolEntries = 500;
        /// <summary>
        /// Used only by SetJobProtocolEntryAsSeparateTransaction to open an accessor of its own.
        /// </summary>
        private readonly DbAccessFactory _factory;
        #region public methods

        /// <summary>
        /// Compiles the JobProtocol2XMLTree resource as the stylesheet for the
        /// currentStateWithOperationResults filter. A load failure is only traced, so the object is
        /// still built, but the transform field stays null and CreateJobProtocolXML4TreeView then
        /// returns an error.
        /// </summary>
        public JobProtocoler(DbAccessFactory factory)
        {
            _factory = factory;
            try
            {
                XslCompiledTransform transformer = new XslCompiledTransform();
                using (var aTextReader = new StringReader(Db.Properties.Resources.JobProtocol2XMLTree))
                {
                    using (XmlTextReader aXmlReader = new XmlTextReader(aTextReader))
                    {
                        transformer.Load(aXmlReader);
                    }
                }
                _xsltForFilterCurrentStateWithOperationResults = transformer;
            }
            catch (Exception ex)
            {
                this.Trace(ex, "JobProtocoler");
            }
        }

        /// <summary>
        /// Writes one entry in a transaction of its own: a fresh accessor is taken from the
        /// factory, SetJobProtocolEntryInternal runs in it, and the accessor is disposed when the
        /// using block ends.
        /// </summary>
        IQuarorioResult IJobProtocol.SetJobProtocolEntryAsSeparateTransaction(Guid jobID, IQuarorioResult operationResult, DateTime time)
        {
            if (_disableJobProtocoller.Value)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            return  // Try it as long the recursion depth limit of transaction reacher is reached.
                TransactionRepeater.Run(TransactionRepeater.ExceptionBehaviour<IQuarorioResult>.CreateForResult(null),() => {
                        using(var accessor = _factory.BeginToDo()) {
                            IQuarorioResult result = SetJobProtocolEntryInternal(accessor, jobID, operationResult, time);
                            // Commits only a succeeded result, so a failed write is never
                            // committed here; a skipped entry also counts as success and commits
                            // an empty transaction.
                            if(result.Succeeded)
                                accessor.Commit();
                            return result;
                        }});
        }


        /// <summary>
        /// Writes within the caller's accessor; committing is left to the caller.
        /// </summary>
        IQuarorioResult IJobProtocol.SetJobProtocolEntry(IDbModify accessor, Guid jobID, IQuarorioResult operationResult, DateTime time)
        {
            if (_disableJobProtocoller.Value)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            return SetJobProtocolEntryInternal(accessor, jobID, operationResult, time);
        }

      /// <summary>
      /// Renders all protocol rows of the job according to filter: whole gives the grouped Entry
      /// document, and currentStateWithOperationResults gives that document after the XSLT. A
      /// failed step is nested inside a FunctionGetJobProtocolFailed result; an exception becomes
      /// an error result directly. On any failure jobProtocolXML is empty.
      /// </summary>
      IQuarorioResult IJobProtocol.GetJobProtocol(
            IDbReadonly selector, 
            Guid jobID,
            JobProtocolFilter filter,
            out string jobProtocolXML)
        {
            jobProtocolXML = string.Empty;
            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".GetJobProtocol()");

                IQuarorioResult globalResult = QuarorioResultFactory.GetCustomError(
                     String.Format(Db.Properties.Resources.FunctionGetJobProtocolFailed, this.ToString()));

                // An empty job ID is rejected before any query with a plain UnknownError, not the
                // nested global error.
                if (jobID.Equals(Guid.Empty))
                {
                    Trace(global::BasicTools.Logging.TraceLevels.Error, "Parameter jobID is empty.");
                    return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
                }

                DataSet aJobProtocolDataSet;

                IQuarorioResult opResult = GetAllJobProtocolEntriesForJob(selector, jobID, out aJobProtocolDataSet);
                if (!opResult.Succeeded)
                {
                    globalResult.NestedResults.Add(opResult);
                    return globalResult;
                }

                string localJobProtocolXML = string.Empty;

                // Item1 of FieldCast converts raw field values to model types and is handed to
                // both XML builders.
                IDbField2Model converter = selector.Adaption.FieldCast.Item1;

                switch (filter)
                {
                    case JobProtocolFilter.currentStateWithOperationResults:
                        opResult = CreateJobProtocolXML4TreeView(converter, jobID, aJobProtocolDataSet, out localJobProtocolXML);
                        break;

                    case JobProtocolFilter.whole:
                        opResult = CreateJobProtocolXML(converter, jobID, aJobProtocolDataSet, out localJobProtocolXML);
                        break;

                    // Any other filter leaves opResult null, which the check below lets through,
                    // so the caller gets success with an empty XML string.
                    default:
                        opResult = null;
                        break;
                } // switch

                if (opResult != null &&
                        !opResult.Succeeded)
                {
                    globalResult.NestedResults.Add(opResult);
                    return globalResult;
                }

                jobProtocolXML = localJobProtocolXML;
                return QuarorioResultFactory.GetSuccess();

            }
            catch (Exception ex)
            {
                jobProtocolXML = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }


        /// <summary>
        /// Removes every JobProtocol row of the job through the caller's accessor. The disable
        /// setting is not consulted, and the outcome of Delete is not inspected; only an exception
        /// yields an error.
        /// </summary>
        IQuarorioResult IJobProtocol.DeleteJobProtocol(IDbModify accessor, Guid jobID)
        {
            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".DeleteJobProtocol()");

                QUARORIOTable aTable = new QUARORIOTable("JobProtocol");

                aTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);

                accessor.Delete(aTable);

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }


        /// <summary>
        /// Collects the ID column of the job's protocol rows; with no table or no rows the list is
        /// empty and the result still succeeds. The list is created before the try, so it is never
        /// null, even when an error is returned.
        /// </summary>
        IQuarorioResult IJobProtocol.GetJobProtocolEntriesForJob(IDbReadonly selector, Guid jobID, out IList<Guid> entryCollection)
        {
            entryCollection = new List<Guid>();
            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".GetJobProtocolEntriesForJob()");

                QUARORIOTable aSelectTable = new QUARORIOTable("JobProtocol");

                aSelectTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
                aSelectTable.AddStringColumn("ID");

                DataSet aResult = selector.Select(aSelectTable);
                if (aResult.Tables.Count > 0 && aResult.Tables[0].Rows.Count > 0)
                {
                    IDbField2Model converter = selector.Adaption.FieldCast.Item1;

                    foreach (DataRow aRow in aResult.Tables[0].Rows)
                    {
                        entryCollection.Add(converter.Cast<Guid>(aRow["ID"]));
                    }
                }
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// The first access anywhere triggers the one-time config file lookup.
        /// </summary>
        bool IJobProtocol.IsJobProtocolDisabled()
        {
            return _disableJobProtocoller.Value;
        }

        bool IJobProtocolIntern.SetJobProtocolEntryForCOM(Guid jobID, string operationResult, long time)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".SetJobProtocolEntry()");
            return true;
        }

        /// <summary>
        /// Adds a ProtocollPrintStatusChanged trace entry when the state stored in JobState differs
        /// from newState. A job without a JobState row is ignored. A failed write is only traced,
        /// so the method succeeds unless the state lookup fails or throws.
        /// </summary>
        IQuarorioResult IJobProtocolIntern.ChangeOperationResultsForPrintStatusChange(
                IDbModify accessor,
                Guid jobID,
                PrintStatus newState)
        {
            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, "ChangeOperationResultsForPrintStatusChange()");

                IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);


                result = GetCurrentPrintState(accessor, jobID, out var found, out var curPrintState);
                if (!result.Succeeded)
                {
                    return result;
                }

                if (!found)
                {

                    // job isn't in job database, don't log any messages
                    return QuarorioResultFactory.GetSuccess();
                }

                if (curPrintState != newState)
                {
                    // This entry still goes through the row cap and the duplicate check in
                    // SetJobProtocolEntryInternal, so it can be skipped.
                    IQuarorioResult printStatusEntry = QuarorioResultFactory.GetTrace(QuarorioResultType.ProtocollPrintStatusChanged);
                    printStatusEntry.UserMessage = "try PrintStatus changed.";
                    result = SetJobProtocolEntryInternal(accessor, jobID, printStatusEntry, DateTime.Now);

                    if (!result.Succeeded)
                    {
                        Trace(result);
                    }
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception exc)
            {
                return QuarorioResultFactory.GetErrorFromException(exc);
            }
        }
        #endregion


        #region private methods

        /// <summary>
        /// Core write for the entry paths: read the print state, ask IsNewEntryNeeded, serialize
        /// operationResult to XML, then insert the row. Step failures are nested in a
        /// FunctionSetJobProtocolEntryFailed result, while a skipped entry returns plain success.
        /// </summary>
        private IQuarorioResult SetJobProtocolEntryInternal(
                IDbModify accessor,
                Guid jobID,
                IQuarorioResult operationResult,
                DateTime time)
        {
            // Checked again here because ChangeOperationResultsForPrintStatusChange reaches this
            // method without a check of its own.
            if (_disableJobProtocoller.Value)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".SetJobProtocolEntry: " + operationResult.UserMessage);

                IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                IQuarorioResult globalResult = QuarorioResultFactory.GetCustomError(
                        String.Format(Db.Properties.Resources.FunctionSetJobProtocolEntryFailed, this.ToString()));

                // jobFoundInDB later decides whether StateBeforeResult gets the state's name or an
                // empty string.
                result = GetCurrentPrintState(accessor, jobID, out bool jobFoundInDB, 
                                                                out var curPrintState);
                if (!result.Succeeded)
                {
                    globalResult.NestedResults.Add(result);
                    return globalResult;
                }


                result = IsNewEntryNeeded(
                            accessor,
                            jobID,
                            curPrintState,
                            operationResult,
                            out bool newEntryNeeded);

                if (!result.Succeeded)
                {
                    globalResult.NestedResults.Add(result);
                    return globalResult;
                }

                if (!newEntryNeeded)
                {
                    // no new entry needed, but be successful
                    return QuarorioResultFactory.GetSuccess();
                }

                // The shared serializer is tried first; only when it fails is the local
                // OperationResults format used, so stored rows may hold either XML shape.
                Interfaces.QuarorioResult.IQuarorioResult xmlResult = Tools.QuarorioResult.QuarorioResultFactory.GetResultXml(operationResult, out var xml);
                if (!xmlResult.Succeeded)
                {
                    xmlResult = CreateOperationResultXML(
                                operationResult,
                                out xml);
                    if (!xmlResult.Succeeded)
                    {
                        globalResult.NestedResults.Add(xmlResult);
                        return globalResult;
                    }
                }

                result = MakeNewJobProtoclEntryInDB(
                                accessor,
                                jobID,
                                xml,
                                time,
                                curPrintState,
                                jobFoundInDB);

                if (!result.Succeeded)
                {
                    globalResult.NestedResults.Add(result);
                    return globalResult;
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception exc)
            {
                return QuarorioResultFactory.GetErrorFromException(exc);
            }
        }

        /// <summary>
        /// Inserts one row with a new random ID. StateBeforeResult gets curPrintState.ToString(),
        /// or an empty string when the job had no JobState row; IsNewEntryNeeded and
        /// CreateJobProtocolXML read this column back. An insert reporting zero or fewer rows
        /// becomes UnknownError.
        /// </summary>
        private IQuarorioResult MakeNewJobProtoclEntryInDB(
            IDbModify accessor,
            Guid jobID,
            string xml,
            DateTime time,
            PrintStatus curPrintState,
            bool jobFoundInDB)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".MakeNewJobProtoclEntryInDB()");

            QUARORIOTable aTable = new QUARORIOTable("JobProtocol");

            aTable.AddStringColumn("ID", Guid.NewGuid());
            aTable.AddStringColumn("Job", jobID);
            aTable.AddStringColumn("OperationResult", xml);
            aTable.AddDateTimeColumn("Time", time);
            aTable.AddStringColumn("StateBeforeResult", jobFoundInDB ? curPrintState.ToString() : String.Empty);

            int rows = accessor.Insert(aTable);
            if (rows <= 0)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            }

            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Reads the State column of the job's JobState row. A null DataSet is an error with state
        /// Undefined. An empty first table is success with jobFoundInDB false and Undefined.
        /// Otherwise the first row's value is converted to PrintStatus and any further rows are
        /// ignored.
        /// </summary>
        private IQuarorioResult GetCurrentPrintState(
            IDbReadonly selector,
            Guid jobID,
            out bool jobFoundInDB,
            out PrintStatus printState)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".GetCurrentPrintState()");

            //find out which print state the job has on all printers
            QUARORIOTable aSelectTable = new QUARORIOTable("JobState");

            aSelectTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
            aSelectTable.AddStringColumn("State");


            DataSet aJobDataSet = selector.Select(aSelectTable);

            if (aJobDataSet == null)
            {
                jobFoundInDB = false;
                printState = PrintStatus.Undefined;
                return QuarorioResultFactory.GetCustomError("Internal Error: Failed to retrieve status of job: " + jobID.ToString());
            }

            PrintStatus aPrintState = PrintStatus.Undefined;
            bool found = false;
            if (aJobDataSet.Tables[0].Rows.Count > 0)
            {
                DataRow aRow = aJobDataSet.Tables[0].Rows[0];
                aPrintState = selector.Adaption.FieldCast.Item1.Cast<PrintStatus>(aRow["State"]);
                found = true;
            }

            jobFoundInDB = found;
            printState = aPrintState;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// isEntryNeeded starts true and turns false in two cases: the job already has 500 or more
        /// rows, or the latest row holds an equal result and its stored state matches printState or
        /// is empty. An unreadable count or unparsable previous XML is returned as an error, with
        /// isEntryNeeded still true.
        /// </summary>
        private IQuarorioResult IsNewEntryNeeded(
                IDbReadonly selector,
                Guid jobID,
                PrintStatus printState,
                IQuarorioResult operationResult,
                out bool isEntryNeeded)
        {
            isEntryNeeded = true;

            IQuarorioResult globalResult;
            globalResult = GetNumberOfEntries(selector, jobID, out int entryCount);

            if (globalResult.IsError)
            {
                return globalResult;
            }

            if (entryCount >= MaxProtocolEntries)
            {
                Trace(global::BasicTools.Logging.TraceLevels.Warning, "Too much protocoll entries " + MaxProtocolEntries.ToString());
                isEntryNeeded = false;
                return QuarorioResultFactory.GetSuccess();
            }

            // No previous row means there is nothing to compare, so the entry is needed.
            DataSet ds = GetLatestEntries(selector, jobID, 1);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }


            IDbField2Model converter = selector.Adaption.FieldCast.Item1;

            string prevOperationResult = converter.Cast<string>(
                                                ds.Tables[0].Rows[0]["OperationResult"]);

            string prevPrintState = converter.Cast<string>(
                                      ds.Tables[0].Rows[0]["StateBeforeResult"]);

            Trace(global::BasicTools.Logging.TraceLevels.Verbose, 
                    "Print States: " + printState.ToString() + " " + prevPrintState);

            // True when the stored state text equals printState's name or is empty. Example:
            // printState Undefined against stored "Undefined" or "" gives true; against any other
            // stored name it gives false, and the entry is then written even for an identical
            // result.
            bool printStateChanged = (printState.ToString() == prevPrintState) || String.IsNullOrEmpty(prevPrintState);

            // The previous row's XML is parsed back into a result object so it can be compared
            // with operationResult.
            var result = Tools.QuarorioResult.QuarorioResultFactory.GetResult(prevOperationResult, out var oldOR);

            if (!result.Succeeded) 
            {
                return QuarorioResultFactory.GetResult(result);
            }

            // Both conditions must hold; a differing result alone is enough to write the entry.
            if (printStateChanged && oldOR.Equals(operationResult))
            {
                // equal to last entry - entry not needed
                isEntryNeeded = false;
                return QuarorioResultFactory.GetSuccess();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Local fallback serializer. Example: a result with two nested results gives
        /// OperationResults &gt; OperationResult holding UserMessage, Category and Type, followed
        /// by two child OperationResult elements.
        /// </summary>
        private IQuarorioResult CreateOperationResultXML(
                IQuarorioResult operationResult,
                out string resultXML)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".CreateOperationResultXML()");

            StringBuilder resultStringBuilder = new StringBuilder();
            XmlWriter aXMLRWriter = XmlWriter.Create(resultStringBuilder);

            aXMLRWriter.WriteStartElement("OperationResults");

            IQuarorioResult result = WriteNestedOperationResultNodes(
                                        operationResult,
                                        aXMLRWriter);

            if (!result.Succeeded)
            {
                resultXML = string.Empty;
                return result;
            }

            aXMLRWriter.WriteEndElement();
            aXMLRWriter.Close();


            resultXML = resultStringBuilder.ToString();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Recurses depth first into NestedResults, so nesting in the XML mirrors nesting in the
        /// result objects. ResultObject is written only when Result is not null. The first failing
        /// child stops the walk.
        /// </summary>
        private IQuarorioResult WriteNestedOperationResultNodes(
                IQuarorioResult operationResult,
                XmlWriter aXmlWriter)
        {
            aXmlWriter.WriteStartElement("OperationResult");
            aXmlWriter.WriteElementString("UserMessage", operationResult.UserMessage);
            aXmlWriter.WriteElementString("Category", operationResult.Category.ToString());
            aXmlWriter.WriteElementString("Type", operationResult.ResultType.ToString());

            if (operationResult.Result != null)
            {
                aXmlWriter.WriteElementString("ResultObject", operationResult.Result.ResultArgs.ToString());
            }

            if (operationResult.NestedResults.Count > 0)
            {
                foreach (IQuarorioResult nestedResult in operationResult.NestedResults)
                {
                    IQuarorioResult result = WriteNestedOperationResultNodes(
                                                nestedResult,
                                                aXmlWriter);

                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }

            aXmlWriter.WriteEndElement();
            return QuarorioResultFactory.GetSuccess();
        }



        /// <summary>
        /// Selects every column the XML builders read, sorted on Time so that consecutive rows can
        /// be grouped by state. Always reports success; ds is whatever Select returns.
        /// </summary>
        private IQuarorioResult GetAllJobProtocolEntriesForJob(IDbReadonly selector, Guid jobID, out DataSet ds)
        {
            QUARORIOTable aTable = new QUARORIOTable("JobProtocol");

            aTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);

            aTable.AddSortingColumn("Time", true);

            aTable.AddStringColumn("ID");
            aTable.AddStringColumn("Job");
            aTable.AddStringColumn("OperationResult");
            aTable.AddDateTimeColumn("Time");
            aTable.AddStringColumn("StateBeforeResult");

            ds = selector.Select(aTable);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// IsNewEntryNeeded passes 1 here and reads the first returned row as the previous entry.
        /// </summary>
        private DataSet GetLatestEntries(IDbReadonly selector, Guid jobID, int entryCount)
        {
            DataSet ds = selector.Select
                (ExtraDAL.GetLatestJobProtocolEntries(selector.Adaption, jobID, entryCount));
            return ds;
        }

        /// <summary>
        /// entryCount stays -1 when nothing could be read, and an error is returned then.
        /// </summary>
        private IQuarorioResult GetNumberOfEntries(IDbReadonly selector, Guid jobID, out int entryCount)
        {
            entryCount = -1;
            DataSet ds = selector.Select
                (ExtraDAL.GetNumerOfJobProtocolEntries(selector.Adaption, jobID));
            // Every level is checked so that a null or empty query result leaves entryCount at -1
            // and yields an error instead of a count.
            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0] != null 
                && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
            {
                IDbField2Model converter = selector.Adaption.FieldCast.Item1;
                entryCount = converter.Cast<int>(ds.Tables[0].Rows[0]["NumberOfEntries"]);
                return QuarorioResultFactory.GetSuccess();
            }
            return QuarorioResultFactory.GetCustomError("Unable to read number of entries");
        }

        /// <summary>
        /// Builds a JobProtocol root with Version 0 and JobID, then one Entry per run of
        /// consecutive rows with the same StateBeforeResult. Each Entry has State and Results;
        /// Results holds each stored result XML followed by its Time. Example: states A, A, B give
        /// Entry A (r1, Time, r2, Time) and Entry B (r3, Time). With no rows, one Entry with empty
        /// State and empty Results is written.
        /// </summary>
        private IQuarorioResult CreateJobProtocolXML(
                IDbField2Model db2model,
                Guid jobID,
                DataSet ds,
                out string localJobProtocolXML)
        {
            localJobProtocolXML = string.Empty;

            StringBuilder resultStringBuilder = new StringBuilder();
            XmlWriter aXMLRWriter = XmlWriter.Create(resultStringBuilder);

            aXMLRWriter.WriteStartElement("JobProtocol");

            int version = 0;
            aXMLRWriter.WriteElementString("Version", version.ToString());


            aXMLRWriter.WriteElementString("JobID", jobID.ToString());

            string prevPrintState = String.Empty;
            // Seeding with the first row's state keeps the loop from closing the first Entry at
            // once.
            if (ds.Tables[0].Rows.Count > 0)
            {
                prevPrintState =  db2model.Cast<string>(ds.Tables[0].Rows[0]["StateBeforeResult"]);
            }

            aXMLRWriter.WriteStartElement("Entry");
            aXMLRWriter.WriteElementString("State", prevPrintState);
            aXMLRWriter.WriteStartElement("Results");

            foreach (DataRow aRow in ds.Tables[0].Rows)
            {
                string xmlResult = db2model.Cast<string>(aRow["OperationResult"]);


                XmlDocument aResultDoc = new XmlDocument();
                // A malformed stored value makes LoadXml throw; the exception is caught in
                // GetJobProtocol.
                aResultDoc.LoadXml(xmlResult);
                XPathNavigator aDocNav = aResultDoc.CreateNavigator();
                aDocNav.MoveToRoot();

                DateTime opResultTime = db2model.Cast<DateTime>(aRow["Time"]);

                string curPrintState = db2model.Cast<string>(aRow["StateBeforeResult"]);

                // A state change closes the open Results and Entry and opens new ones for the new
                // state.
                if (prevPrintState != curPrintState)
                {
                    aXMLRWriter.WriteEndElement();
                    aXMLRWriter.WriteEndElement();

                    aXMLRWriter.WriteStartElement("Entry");
                    aXMLRWriter.WriteElementString("State", curPrintState);
                    aXMLRWriter.WriteStartElement("Results");
                    prevPrintState = curPrintState;
                }

                // Copies the whole stored result document into the current Results element.
                aXMLRWriter.WriteNode(aDocNav, false);
                // DateTime.ToString() uses the current culture, so the time text depends on the
                // machine's settings.
                aXMLRWriter.WriteElementString("Time", opResultTime.ToString());
            }
            // Closes the last Results and Entry.
            aXMLRWriter.WriteEndElement();
            aXMLRWriter.WriteEndElement();
            aXMLRWriter.Close();

            localJobProtocolXML = resultStringBuilder.ToString();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Errors from building the whole document are returned unchanged; a missing stylesheet or
        /// a transform exception becomes an error result.
        /// </summary>
        private IQuarorioResult CreateJobProtocolXML4TreeView(
                        IDbField2Model db2model,
                        Guid jobID,
                        DataSet ds,
                        out string localJobProtocolXML)
        {
            localJobProtocolXML = string.Empty;

            var result = CreateJobProtocolXML(db2model, jobID, ds, out var xml);

            if (!result.Succeeded)
            {
                return result;
            }


            // Null when the constructor could not load the stylesheet.
            XslCompiledTransform aTransformer = GetXSLTransformer(JobProtocolFilter.currentStateWithOperationResults);
            if (aTransformer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(
                    new Exception("JobProtocoler.CreateJobProtocolXML4TreeView. No xslt transformer availalbe "));
            }

            try
            {
                XPathDocument xPathdoc = new XPathDocument(new StringReader(xml));
                StringBuilder resultStringBuilder = new StringBuilder();
                XmlWriter aXMLRWriter = XmlWriter.Create(resultStringBuilder);

                aTransformer.Transform(xPathdoc, aXMLRWriter);
                aXMLRWriter.Close();

                localJobProtocolXML = resultStringBuilder.ToString();

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception exc)
            {
                return QuarorioResultFactory.GetErrorFromException(exc);
            }
        }

        /// <summary>
        /// Evaluated on first access and cached for the instance's lifetime, so later edits to the
        /// config file are not seen by an existing JobProtocoler.
        /// </summary>
        private readonly Lazy<bool> _disableJobProtocoller = new Lazy<bool>(GetDisableJobProtocoller);
        private readonly XslCompiledTransform _xsltForFilterCurrentStateWithOperationResults;

        /// <summary>
        /// Only currentStateWithOperationResults has a stylesheet; any other filter gives null.
        /// </summary>
        XslCompiledTransform GetXSLTransformer(JobProtocolFilter filter)
        {
            if (filter == JobProtocolFilter.currentStateWithOperationResults)
            {
                return _xsltForFilterCurrentStateWithOperationResults;
            }

            return null;
        }

        /// <summary>
        /// Looks for DisableJobProtocoller first in the .config file beside the process executable,
        /// then in the one beside this assembly. The first file with a parsable value decides. No
        /// file, no setting or any exception means false, so entries keep being written.
        /// </summary>
        private static bool GetDisableJobProtocoller()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                if (currentProcess == null || currentProcess.MainModule == null
                    || string.IsNullOrEmpty(currentProcess.MainModule.FileName))
                {
                    return false;
                }

                if (TryGetDisableJobProtocoller(currentProcess.MainModule.FileName, out var value))
                {
                    return value;
                }

                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                if (currentAssembly != null && !String.IsNullOrEmpty(currentAssembly.Location))
                {
                    if (TryGetDisableJobProtocoller(currentAssembly.Location, out value))
                    {
                        return value;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a setting named DisableJobProtocoller holds a value that
        /// Boolean.TryParse accepts, which is then placed in value.
        /// </summary>
        private static bool TryGetDisableJobProtocoller(string moduleFileName, out bool value)
        {
            value = false;
            var processInfo = new FileInfo(moduleFileName);
            if (processInfo == null || string.IsNullOrEmpty(processInfo.DirectoryName))
            {
                return false;
            }

            // Example: a module Host.exe gives Host.exe.config in the same directory.
            var configPath = Path.Combine(processInfo.DirectoryName, processInfo.Name + ".config");
            if (string.IsNullOrEmpty(configPath) || !File.Exists(configPath))
            {
                return false;
            }

            var configXmlDoc = new XmlDocument();
            configXmlDoc.Load(configPath);

            var configNodes = configXmlDoc.DocumentElement.SelectNodes("applicationSettings/QUARORIO.CP.Properties.Settings/setting");
            if (configNodes == null)
            {
                return false;
            }

            foreach (XmlNode node in configNodes)
            {
                // Only a setting node's first attribute is compared, so the name must be its first
                // attribute.
                if (node.Attributes != null && node.Attributes.Count > 0 &&
                    node.Attributes[0].Value == "DisableJobProtocoller")
                {
                    var searchNode = node.SelectSingleNode("value");
                    if (searchNode != null)
                    {
                        // Stops at the first matching setting; an unparsable value such as "yes"
                        // returns false, and the caller moves on to the next file.
                        return Boolean.TryParse(searchNode.InnerText, out value);
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
