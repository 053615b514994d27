using System;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.WorkflowProtocol
{
    /// <summary>
    /// The fixed Guid gives this enum a stable COM identity, so its value names and numbers should
    /// stay as they are.
    /// </summary>
    [GuidAttribute("7C024C52-5845-4399-906B-7CB9C808A2C1")]
    public enum WorkflowProtocolFilter
    {
        whole = 0,                           /// the whole protocol. (default)
        currentStateWithOperationResults,  /// the protocol from last successful operation to end.
        currentStateWithErrors,
        None,             /// the protocol from last successful operation to end and the first error.	
    }

    public interface IWorkflowProtocol
    {
        /// <summary>
        /// Writes take IDbModify; reads need only IDbReadonly.
        /// </summary>
        IQuarorioResult SetWorkflowProtocolEntry(IDbModify accessor, Guid workflowID, IQuarorioResult operationResult, DateTime time);
        IQuarorioResult GetWorkflowProtocol(IDbReadonly selector, Guid workflowID, WorkflowProtocolFilter filter, out string workflowProtocolXML);
        IQuarorioResult DeleteWorkflowProtocol(IDbModify accessor, Guid workflowID);
    }
}
