using System;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Db
{
    /// <summary>
    /// One entry of a workflow's protocol, collected while hotfolder files are combined and
    /// written later through IWorkflowProtocol.SetWorkflowProtocolEntry.
    /// </summary>
    public class WorkflowProtocolEntry
    {
        public WorkflowProtocolEntry(DateTime time, Guid workflowID, IQuarorioResult result)
        {
            Time = time;
            WorkflowID = workflowID;
            Result = result;
        }

        public DateTime Time { get; }

        public Guid WorkflowID { get; }

        public IQuarorioResult Result { get; }
    }
}
