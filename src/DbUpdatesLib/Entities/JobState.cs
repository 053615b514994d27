namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table JobState; the observer factory finds it by its class name.
    /// </summary>
    internal class JobState : TableEntityBase
    {
        public JobState() : base(TableName.JobState)
        {
        }
    }
}
