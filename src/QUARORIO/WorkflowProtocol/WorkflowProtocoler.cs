/*
 * Stores one row per workflow step in the WorkflowProtocol table and builds protocol XML from
 * those rows. SetWorkflowProtocolEntry serialises the result tree with WriteOperationResult under
 * an OperationResults root and inserts it together with the two state texts fixed at construction.
 * GetWorkflowProtocol reads the workflow's rows sorted on Time and can keep only the final run of
 * one state, and only its error rows. It then groups consecutive rows with the same
 * StateBeforeResult into Entry elements and copies each stored XML into them. IsError reads the
 * element WriteOperationResult wrote, so both must keep the same layout and boolean format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.WorkflowProtocol
{
    /// <summary>
    /// Writes and reads the protocol of a workflow (table WorkflowProtocol): each entry holds the
    /// operation result as XML, the state texts before and after it and its time. The protocol
    /// XML has the form of the job protocol: WorkflowProtocol with Version, WorkflowID and one
    /// Entry (State, Results) per run of entries with the same state.
    /// </summary>
    public sealed class WorkflowProtocoler : IWorkflowProtocol
    {
        private readonly string _stateBeforeResult;
        private readonly string _stateAfterResult;

        public WorkflowProtocoler(string stateBeforeResult, string stateAfterResult)
        {
            // Null state texts are stored as empty strings, so the state columns never hold null
            // and grouping by state compares plain strings.
            _stateBeforeResult = stateBeforeResult ?? string.Empty;
            _stateAfterResult = stateAfterResult ?? string.Empty;
        }

        public IQuarorioResult SetWorkflowProtocolEntry(IDbModify accessor, Guid workflowID, IQuarorioResult operationResult, DateTime time)
        {
            var builder = new StringBuilder();
            // The OperationResults root is where IsError's path
            // OperationResults/OperationResult/IsError starts.
            using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("OperationResults");
                WriteOperationResult(writer, operationResult);
                writer.WriteEndElement();
            }

            var table = new QUARORIOTable("WorkflowProtocol");
            // Every entry gets its own new Guid as key, so writing the same result twice gives two
            // rows.
            table.AddStringColumn("ID", Guid.NewGuid());
            table.AddStringColumn("Workflow", workflowID);
            table.AddStringColumn("OperationResult", builder.ToString());
            table.AddStringColumn("StateBeforeResult", _stateBeforeResult);
            table.AddStringColumn("StateAfterResult", _stateAfterResult);
            table.AddDateTimeColumn("Time", time);
            // Success only when the insert reports at least one row.
            return accessor.Insert(table) > 0
                ? QuarorioResultFactory.GetSuccess()
                : QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("WorkflowProtocol"));
        }

        /// <summary>
        /// whole and None give every entry; the current-state filters give the entries of the
        /// last state only (currentStateWithErrors: only those whose result is an error).
        /// </summary>
        public IQuarorioResult GetWorkflowProtocol(IDbReadonly selector, Guid workflowID, WorkflowProtocolFilter filter, out string workflowProtocolXML)
        {
            workflowProtocolXML = string.Empty;

            var table = new QUARORIOTable("WorkflowProtocol");
            table.AddStringColumn("OperationResult");
            table.AddStringColumn("StateBeforeResult");
            table.AddDateTimeColumn("Time");
            table.AddGuidCondition("Workflow", workflowID);
            table.AddSortingColumn("Time", true);
            // Rows come back sorted on Time; the filters below take the last row as holding the
            // current state.
            DataSet ds = selector.Select(table);
            if (ds == null)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("WorkflowProtocol"));

            // All column values are read through f2M's Cast.
            var f2M = selector.Adaption.FieldCast.Item1;
            var rows = new List<DataRow>();
            foreach (DataRow row in ds.Tables[0].Rows)
                rows.Add(row);

            // Walks back from the last row while the previous row has the same StateBeforeResult.
            // Example: with states A, A, B, A, A only the last two rows are kept, since B cuts off
            // the earlier A run.
            if (filter == WorkflowProtocolFilter.currentStateWithOperationResults || filter == WorkflowProtocolFilter.currentStateWithErrors)
            {
                if (rows.Count > 0)
                {
                    string lastState = f2M.Cast<string>(rows[rows.Count - 1]["StateBeforeResult"]);
                    int first = rows.Count - 1;
                    while (first > 0 && f2M.Cast<string>(rows[first - 1]["StateBeforeResult"]) == lastState)
                        first--;
                    rows = rows.GetRange(first, rows.Count - first);
                }
                // Only the top-level IsError of each stored result counts; a nested error inside a
                // result that is not itself an error does not keep the row.
                if (filter == WorkflowProtocolFilter.currentStateWithErrors)
                    rows = rows.FindAll(row => IsError(f2M.Cast<string>(row["OperationResult"])));
            }

            var builder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("WorkflowProtocol");
                writer.WriteElementString("Version", "0");
                writer.WriteElementString("WorkflowID", workflowID.ToString());

                // The first Entry is opened before the loop, so an empty row list still gives one
                // Entry with an empty State and empty Results.
                string prevState = rows.Count > 0 ? f2M.Cast<string>(rows[0]["StateBeforeResult"]) : string.Empty;
                writer.WriteStartElement("Entry");
                writer.WriteElementString("State", prevState);
                writer.WriteStartElement("Results");
                foreach (DataRow row in rows)
                {
                    string state = f2M.Cast<string>(row["StateBeforeResult"]);
                    // A change of state closes Results and Entry and opens new ones, so a state
                    // that comes back later gets a second Entry rather than joining the first.
                    if (state != prevState)
                    {
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteStartElement("Entry");
                        writer.WriteElementString("State", state);
                        writer.WriteStartElement("Results");
                        prevState = state;
                    }
                    // Each stored row is parsed and its OperationResults element copied whole,
                    // followed by a Time element in the current culture's default DateTime format.
                    var resultDoc = new XmlDocument();
                    resultDoc.LoadXml(f2M.Cast<string>(row["OperationResult"]));
                    resultDoc.DocumentElement.WriteTo(writer);
                    writer.WriteElementString("Time", f2M.Cast<DateTime>(row["Time"]).ToString());
                }
                // Closes Results, Entry and WorkflowProtocol in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            workflowProtocolXML = builder.ToString();
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult DeleteWorkflowProtocol(IDbModify accessor, Guid workflowID)
        {
            var table = new QUARORIOTable("WorkflowProtocol");
            table.AddGuidCondition("Workflow", workflowID);
            // Deleting no rows still counts as success; only a negative count from Delete is an
            // error.
            return accessor.Delete(table) >= 0
                ? QuarorioResultFactory.GetSuccess()
                : QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("WorkflowProtocol"));
        }

        /// <summary>
        /// One OperationResult element per result, nested results inside it.
        /// </summary>
        private static void WriteOperationResult(XmlWriter writer, IQuarorioResult operationResult)
        {
            writer.WriteStartElement("OperationResult");
            writer.WriteElementString("UserMessage", operationResult.UserMessage ?? string.Empty);
            // Category and ResultType are written through ToString, so the text is whatever those
            // types give.
            writer.WriteElementString("Category", operationResult.Category.ToString());
            writer.WriteElementString("Type", operationResult.ResultType.ToString());
            // XmlConvert writes "true" or "false", which IsError reads back with
            // XmlConvert.ToBoolean.
            writer.WriteElementString("IsError", XmlConvert.ToString(operationResult.IsError));
            if (operationResult.Result != null)
                writer.WriteElementString("ResultObject", operationResult.Result.ResultArgs.ToString());
            // NestedResults are typed by the IQuarorioResult of QUARORIO.Interfaces. Only those
            // that also implement the IQuarorioResult of QUARORIO.CPTypes.QuarorioResult are
            // written; all others are skipped.
            foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult nested in operationResult.NestedResults)
            {
                var nestedResult = nested as IQuarorioResult;
                if (nestedResult != null)
                    WriteOperationResult(writer, nestedResult);
            }
            writer.WriteEndElement();
        }

        private static bool IsError(string operationResultXml)
        {
            // A missing stored result counts as no error.
            if (string.IsNullOrEmpty(operationResultXml))
                return false;
            var doc = new XmlDocument();
            doc.LoadXml(operationResultXml);
            XmlNode isError = doc.SelectSingleNode("OperationResults/OperationResult/IsError");
            return isError != null && XmlConvert.ToBoolean(isError.InnerText);
        }
    }

    /// <summary>
    /// Makes the protocoler of a workflow task; the two texts are written as the state before and
    /// after each of its entries.
    /// </summary>
    public static class WorkflowProtocolerFactory
    {
        /// <summary>
        /// Each call returns a new, independent protocoler; nothing is cached.
        /// </summary>
        public static IWorkflowProtocol GetWorkflowProtocoler(string stateBeforeResult, string stateAfterResult)
        {
            return new WorkflowProtocoler(stateBeforeResult, stateAfterResult);
        }
    }
}
