namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table ProofControlEvaluation; the observer factory finds it by its class name.
    /// </summary>
    internal class ProofControlEvaluation : TableEntityBase
    {
        public ProofControlEvaluation() : base(TableName.ProofControlEvaluation)
        {
        }
    }
}
