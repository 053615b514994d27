namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table WorkflowProtocol; the observer factory finds it by its class name.
    /// </summary>
    internal class WorkflowProtocol : TableEntityBase
    {
        public WorkflowProtocol() : base(TableName.WorkflowProtocol)
        {
        }
    }
}
