namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table LabelTemplate; the observer factory finds it by its class name.
    /// </summary>
    internal class LabelTemplate : TableEntityBase
    {
        public LabelTemplate() : base(TableName.LabelTemplate)
        {
        }
    }
}
