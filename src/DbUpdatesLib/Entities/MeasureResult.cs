namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table MeasureResult; the observer factory finds it by its class name.
    /// </summary>
    internal class MeasureResult : TableEntityBase
    {
        public MeasureResult() : base(TableName.MeasureResult)
        {
        }
    }
}
