namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Job; the observer factory finds it by its class name.
    /// </summary>
    internal class Job : TableEntityBase
    {
        public Job() : base(TableName.Job)
        {
        }
    }
}
