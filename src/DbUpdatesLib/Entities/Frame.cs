namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Frame; the observer factory finds it by its class name.
    /// </summary>
    internal class Frame : TableEntityBase
    {
        public Frame() : base(TableName.Frame)
        {
        }
    }
}
