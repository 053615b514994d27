using System;

using QUARORIO.Db;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.WorkflowProtocol
{
    /// <summary>
    /// Handlers receive the protocol as XML text, together with the filter that selected it.
    /// </summary>
    public delegate IQuarorioResult WorkflowProtocolChangeNotificationHandler(Guid workflowID, WorkflowProtocolFilter filter, string workflowProtocolXML);

    public interface IWorkflowProtocolState : IWorkflowProtocol
    {
        IQuarorioResult SetWorkflowProtocolEntryWithStates(Guid workflowID, IQuarorioResult operationResult, DateTime time);

        IQuarorioResult GetWorkflowProtocolForStates(Guid workflowID, WorkflowProtocolFilter filter, out string workflowProtocolXML);

        IQuarorioResult DeleteWorkflowProtocolForStates(Guid workflowID);
    }

    public interface IWorkflowProtocolBase
    {
        /// <summary>
        /// This variant takes the result as a string and the time as a long, and returns a bool
        /// instead of IQuarorioResult.
        /// </summary>
        bool SetWorkflowProtocolEntry(Guid workflowID, string operationResult, long time);
    }
}
